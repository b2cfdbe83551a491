/*
 * Edits an existing adjustment code or creates a new one. The constructor keeps the code and the
 * editing flag, builds the detail control and wires Cancel, Save and Ctrl+S to their handlers.
 * OnLoadTask fetches either the stored record or a blank template holding one new row, loads the
 * adjustment reason drop-down, and binds a CurrencyManager to the ADJUSTMENT table's view. Save
 * validates the first row, commits the pending edit, sends the whole DataSet to the medical code
 * broker and closes only on success. OnUnload then reports _result, which is true only after such
 * a save, to the caller.
 */
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Forms ;
using Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls ;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    [ HelpTopicId("6")]
    [ TaskName("Adjustment Detail")]
    [ HelpTopicId("69", HelpTopicIdType.MDI)]
	public class AdjustmentDetailTask : GenericDetailTaskController
	{
        /// <summary>
        /// Name of the table used by binding, validation and the blank row.
        /// </summary>
        private const string _AdjustmentTable = "ADJUSTMENT";
        private AdjustmentDetailControl _detail;
		/// <summary>
		/// Stays false until a save succeeds, so Cancel and any other close without saving report
		/// false.
		/// </summary>
		private bool _result;
        
        private DataSet _adjustmentData;
        private BindingContext _bindingContext;
        /// <summary>
        /// Bound to the ADJUSTMENT default view in OnLoadTask, and stays null if loading failed.
        /// </summary>
        private CurrencyManager _adjustmentBM;
        private string _code = "";

        public AdjustmentDetailTask(string code, bool editing) 
        {
            _code = code ;
            _editing = editing; 
            // The same control serves both as the task's control and as _detail.
            _control = _detail = new AdjustmentDetailControl();
            
            //Add our custom event handlers.
            _detail.Cancel += new EventHandler(Event_Cancel);
            // The Save button and the Ctrl+S shortcut registered below reach the same handler.
            _detail.Save += new EventHandler(Event_Save);

            //Add the capability to use the save shortcut.
            RegisterShortcut(
				new ShortcutEntry(new EventHandler(Event_Save),
				                  System.Windows.Forms.Shortcut.CtrlS,
				                  typeof(SaveButton)));
        }

        public override void OnLoadTask()
        {
            _detail.Editing = _editing;
            // Editing loads the record for _code; otherwise the broker's blank template is loaded
            // with one new row.
            if(_editing)
            {
                _adjustmentData = this.FetchAdjustmentData(this._code);
            }
            else
            {
                _adjustmentData = 
                    FetchAdjustmentDataFromBlank();
            }
            
			// Reasons load even when the record fetch failed, and they are null if their own fetch
			// fails.
			_detail.AdjustmentReasonData 
                = this.FetchGeneralData();

			// Null means the fetch has already shown its error. The task stays open with no data
			// or binding, and Save later stops at validation's no-data check before it touches
			// _adjustmentBM.
			if(_adjustmentData == null)
			{
				return ;
			}

			_detail.Data = _adjustmentData ;
	
			//This is a necessary evil.
			//So far the data set is invalid until at least one Bindingmanager 
            //has been bound to it
			_bindingContext         = new BindingContext();
            // In Event_Save, EndCurrentEdit on this manager commits the pending edit of the bound
            // row before the DataSet is sent.
            _adjustmentBM  
                = (CurrencyManager) 
                _bindingContext[_adjustmentData.Tables[_AdjustmentTable].DefaultView];

            if ( _editing )
            {
                SetTitle("Edit Adjustment");
            }
            else
            {
                SetTitle("New Adjustment");
            }
			
        }
        
		/// <summary>
		/// Sets the task result and unloads the task.
		/// </summary>
		protected override void OnUnload()
		{
			// The result is sent before the base unloads the task.
			OnResult(new ResultObject(_result));

			base.OnUnload();
		}
	
		/// <summary>
		/// Causes the task to unload.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void Event_Cancel(object sender, EventArgs args)
		{
			Close();
			return;
		}

        /// <summary>
        /// Makes the User's edits permanent if they pass validation, then
        /// causes the task to unload.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
		private void Event_Save(object sender, EventArgs args)
		{
            // Invalid data leaves the task open; validation shows its own message.
            if(!ValidateAdjustmentData(this._adjustmentData))
            {
                return;
            }            
            
            //Process any changes made.
            _adjustmentBM.EndCurrentEdit();
			
			bool success ;
            
			// On failure the task stays open with the edits intact, and SaveAdjustmentData has
			// already shown the error.
			success = this.SaveAdjustmentData(_adjustmentData) ;

			if(!success)
			{
				return ;
			}

			_result = success;
			
			Close();
			return;			
		}
		
		/// <summary>
		/// Loads the Adjustments drop-down with data
		/// </summary>
		private DataView FetchGeneralData()
		{
            DataSet dsAdjustments;
            try
            {
                // The cursor is restored in finally on every path, before the display column is
                // built.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                IGeneralBroker broker;
                QueryServiceResponse response;
                broker = BrokerFactory.GetGeneralBroker();
                response = broker.GetAdjustmentReasons();
                // A failed response or an exception yields null, with the error already shown, and
                // no display column is added.
                if ( !response.Success )
                {
			    ExceptionHandler.HandleServiceResponseError(
                    response,"",false);
				    return null;
                }
                dsAdjustments = response.Data ;
            }
            catch(Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                return null;
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
        
            //Add display name column
            DataHelper.AddExpressionColumn(dsAdjustments.Tables[0],
                "DisplayName", 
                typeof(string), 
                "Code+' - '+Description"); 

            //Load ordered key/value-based collection of display names.
            Dictionary<String, String> refNameOrder =
                new Dictionary<String, String>();
            // DisplayName joins Code, " - " and Description, so code CO with description
            // Contractual shows as "CO - Contractual". Rows are walked in the default view's
            // order.
            foreach (DataRowView rowView in 
                dsAdjustments.Tables[0].DefaultView)
            {
                // Dictionary.Add throws ArgumentException on a repeated Code, and that exception
                // isn't caught here.
                refNameOrder.Add(
                    Convert.ToString(
                        rowView["Code"])
                        , Convert.ToString(
                            rowView["DisplayName"]));
            }


            //Create reference table and add none record.
            var refTable = DataHelper.CreateReferenceDataTable<string>(
                                     "AdjustmentReasons",
                                     "Code",
                                     "DisplayName",
                                     refNameOrder);

            // The None entry is given a null Code default and labeled "None".
            var defVals = new Dictionary<string, object>();
            defVals.Add("Code", null);
            return DataHelper.AddNoneRecord(refTable,
                "DisplayName",
                defVals,
                "Order",
                "None", new List<string>());
		}

        
		/// <summary>
		/// Gets a DataSet containing a ADJUSTMENT table and ID table.
		/// </summary>
		/// <param name="code">Specifies a key value by which to look up the record</param>
		/// <returns>If successful, a DataSet containing a ADJUSTMENT and ID table.</returns>
		private DataSet FetchAdjustmentData(string code)
		{
            // Assigned only after a successful response, so both a failed response and a caught
            // exception return null.
            DataSet adjustmentDataset = null ;
			try
			{
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                QueryServiceResponse response;
				IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker();
				response = broker.GetAdjustmentDetail(code);
				if ( !response.Success )
				{
					ExceptionHandler.HandleServiceResponseError(response,"",false);
					return null;
				}
                adjustmentDataset = response.Data ;
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            return adjustmentDataset ;
		}

        private DataSet FetchAdjustmentDataFromBlank()
        {
            DataSet adjustmentDataset = null ;
			try
			{
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                CreateServiceResponse response;
				IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker();
				response = broker.CreateAdjustmentDetail();
				if ( !response.Success )
				{
					ExceptionHandler.HandleServiceResponseError(response,"",false);
					return null;
				}
                // The template table gets exactly one row added below, and validation later reads
                // that row as Rows[0].
                adjustmentDataset = response.BlankData ;
                // SetNotNullableDefaults runs before NewRow, which fills each column from its
                // DefaultValue, so any defaults it sets reach the blank row.
                DataTable adjustmentTable = adjustmentDataset.Tables[_AdjustmentTable];
                //Set not nullable defaults from schema
                DataHelper.SetNotNullableDefaults( adjustmentTable );
			    //Add Blank Records
			    DataRow blankRow = adjustmentTable.NewRow();
			    blankRow.EndEdit();
			    // This added row is the only row in the view that the CurrencyManager binds.
			    adjustmentTable.Rows.Add(blankRow);
            }
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            return adjustmentDataset ;

        }
		/// <summary>
		/// Saves the current data to the database (based on the dataset's built-in change tracking).
		/// Displays a MessageBox if unsuccessful
		/// </summary>
		/// <param name="data">A DataSet containing ADJUSTMENT and ID tables</param>
		/// <returns>True if successful</returns>
		private bool SaveAdjustmentData(DataSet data)
		{
			try
			{
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
				UpdateServiceResponse response;
				IMedicalCodeBroker broker = BrokerFactory.GetMedicalCodeBroker();
				// The whole DataSet goes to the broker. True is returned only when the response
				// succeeds and nothing throws.
				response = broker.UpdateAdjustmentDetail(data);
				if ( !response.Success )
				{
					ExceptionHandler.HandleServiceResponseError(response,"",false);
					return false;
				}
			}
			catch(Exception ex)
			{
				ExceptionHandler.HandleException(ex);
				return false;
			}
            finally
            {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            return true;
		}

        private bool ValidateAdjustmentData( DataSet data )
        {
            // Null data, a missing ADJUSTMENT table or zero rows all count as no data.
            if( null == data 
                || !data.Tables.Contains( _AdjustmentTable )
                || 1 > data.Tables[_AdjustmentTable].Rows.Count )
            {
                ExceptionHandler.HandleNoDataError() ;
                return false;
            }

            // Only the first row is checked.
            DataRow adjustmentRow = data.Tables[_AdjustmentTable].Rows[0] ;

            object oVal = adjustmentRow[ "AdjustmentCode" ];
            // The code must be a non-empty string. DBNull fails the type check and "" fails the
            // length check, but a single space passes because nothing is trimmed.
            if( 
                null == oVal
                || typeof(string) != oVal.GetType()
                || 1 > ((string)oVal).Length 
                )
            {
                ExceptionHandler.HandleValidationError("Please provide a code");
                return false;
            }

            oVal = adjustmentRow["Description"];
            // The description must meet the same rule as the code.
            if ( 
                null == oVal
                || typeof(string) != oVal.GetType()
                || 1 > ((string)oVal).Length 
                )
            {
                ExceptionHandler.HandleValidationError("Please provide a description");
                return false;
            }
            return true;
        }
	}
}
