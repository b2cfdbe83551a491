/*
 * Edits an existing electronic payer connection record or creates a new one. The editing flag
 * decides whether BindData loads an existing payer from the shared insurance plan broker or asks
 * it for a blank row filled with defaults. That one-row view then goes to the detail control,
 * along with several lookup lists. On Save, from the button or Ctrl+S, the control's values are
 * pushed into the row and ValidateData checks row 0. Only a valid row goes back to the broker, and
 * a successful save sets _result and closes the task. OnUnload reports _result, so a cancel or a
 * failed save reports false.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse
{
	/// <summary>
	/// Task used by the IA to edit clearinghouse payer details.
	/// </summary>
	[TaskName( "Clearinghouse Payer Detail" )]
	public class ClearinghousePayerDetailTask : GenericTaskController
	{
        #region Member Data
        private ClearinghousePayerDetailControl _detail;
		private bool _editing;
		/// <summary>
		/// Set true only after the broker accepts the update. OnUnload reports this value.
		/// </summary>
		private bool _result;

		private DataSet _data;
		/// <summary>
		/// One-row view of the payer being edited. It is bound to the control, read by validation,
		/// and its DataSet is what gets sent on save.
		/// </summary>
		private DataView _payerDV;
        private int _payerID = -1;
        #endregion

        #region Validation Errors
        private const string _ValidationError_Name = "Payer Name needs to be filled out.";
        private const string _ValidationError_Number = "Payer Number needs to be filled out.";
        private const string _ValidationError_TransmittedNameBlank = "Transmitted Name needs to be filled out.";
        private const string _ValidationError_TransmittedNameNotCapitalized = "Transmitted Name is not capitalized.";
        private const string _ValidationError_TransmittedNameNotAlphaNumeric = "Transmitted Name is not alphanumeric."; 
        #endregion

        #region Constructor / cleanup
        public ClearinghousePayerDetailTask( int payerID, bool editing)
        {
            _payerID = payerID;
			_editing = editing;

			_control = _detail = new ClearinghousePayerDetailControl();
			_detail.Save += new EventHandler( Event_Save );
			// Ctrl+S goes to the same handler as the control's Save event, so both follow the same
			// validate-then-save path.
			RegisterShortcut( new ShortcutEntry( new EventHandler( Event_Save ), Shortcut.CtrlS, typeof( SaveButton ) ) );
			_detail.Cancel += new EventHandler( Event_Cancel );

			BindData();

			if ( _editing )
			{
				// Falls back to the id passed in when loading failed and _payerDV is null.
				SetTitle( string.Format( "Edit Electronic Payer Connection ({0})", _payerDV != null ? Convert.ToString( _payerDV[0]["ClearinghousePayerID"] ) : Convert.ToString( _payerID ) ) );
			}
			else
			{
				SetTitle( "New Electronic Payer Connection" );
			}
		}

		private void BindData()
		{
			// Both branches leave _payerDV null when the broker call fails, after the error has
			// been shown.
			if ( _editing )
			{
				_payerDV = GetClearinghousePayerDetail();
			}
			else
			{
				_payerDV = CreateClearinghousePayerDetail();
			}
			
			_detail.ClearinghouseDataSource = GetClearinghouseData();
			_detail.ProxymedResponseLevelDataSource = GetProxymedResponseLevelData();
            _detail.ProxymedPayerTypeDataSource = GetProxymedPayerTypeData();
            _detail.ProxymedStateScopeDataSource = GetProxymedStateScopeData();
            _detail.EDIVersionsDataSource = GetEdiVersionData();
            _detail.ClearinghousePayerDataSource = _payerDV;
		}

        protected override void OnUnload()
        {
            // _result stays false unless SaveClearinghousePayerDetail succeeded, so closing or
            // cancelling reports false.
            OnResult(new ResultObject(_result));
            base.OnUnload();
        }
        #endregion

        #region Validation
        /// <summary>
        /// Collects every failed rule instead of stopping at the first, and returns true only when
        /// the list is empty. errorMessages is assigned on both outcomes.
        /// </summary>
        private bool ValidateData( out ArrayList errorMessages )
        {
            // Validate the control data
            ArrayList messages = new ArrayList();

            // Validate name
            if ( Convert.ToString( _payerDV[0]["Name"] ).Trim().Length == 0 )
            {
                messages.Add( _ValidationError_Name );
            }

            // Validate Payer Number
            if ( Convert.ToString( _payerDV[0]["PayerNumber"] ).Trim().Length == 0 )
            {
                messages.Add( _ValidationError_Number );
            }

            // Validate Transmitted Name is not blank
            if ( Convert.ToString( _payerDV[0]["NameTransmitted"] ).Trim().Length == 0 )
            {
                messages.Add( _ValidationError_TransmittedNameBlank );
            }

            // Validate Transmitted Name is capitalized
            if ( Convert.ToString( _payerDV[0]["NameTransmitted"] ) != Convert.ToString( _payerDV[0]["NameTransmitted"] ).ToUpper() )
            {
                // Compares the raw value with its upper-case form, so "Acme" fails while "ACME"
                // and "ACME 2" pass. An empty value passes this rule and is caught by the blank
                // check instead.
                messages.Add( _ValidationError_TransmittedNameNotCapitalized );
            }

            // Validate Transmitted Name has no special characters
            if ( Convert.ToString( _payerDV[0]["NameTransmitted"] ).Trim() != ConversionUtil.RemoveSpecialCharacters( Convert.ToString( _payerDV[0]["NameTransmitted"] ) ) )
            {
                // The trimmed name must equal what RemoveSpecialCharacters returns for the
                // untrimmed name. That helper decides which characters count as special.
                messages.Add( _ValidationError_TransmittedNameNotAlphaNumeric );
            }

            errorMessages = messages;

            if ( messages.Count != 0 )
            {
                return false;
            }

            return true;
        } 
        #endregion

        #region Broker methods
        /// <summary>
        /// Returns the default view of the query response's first table. If the broker reports
        /// failure or throws, it returns null after the error has been reported. The finally block
        /// restores the cursor on every path.
        /// </summary>
        private DataView GetClearinghousePayerDetail()
		{
			try 
			{
				Cursor.Current = Cursors.WaitCursor;
				ISharedInsurancePlanBroker broker = BrokerFactory.GetSharedInsurancePlanBroker();

				//Get the broker response
                QueryServiceResponse serviceResponse = broker.GetClearinghousePayerDetail( _payerID );
				if ( serviceResponse.Success == false )
				{
					ExceptionHandler.HandleServiceResponseError( serviceResponse );
					return null;
				}

				//grab the data
				_data = serviceResponse.Data;

				//return the dataview
				return _data.Tables[ 0 ].DefaultView;
			}
			catch ( Exception e )
			{
				ExceptionHandler.HandleException( e );
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return null;
		}

		/// <summary>
		/// Asks the broker for an empty schema, adds one row through the view and fills in its
		/// defaults. The defaults are written through index 0, which is the added row as long as
		/// the blank table arrives with no rows.
		/// </summary>
		private DataView CreateClearinghousePayerDetail()
		{
			try 
			{
				Cursor.Current = Cursors.WaitCursor;
				ISharedInsurancePlanBroker broker = BrokerFactory.GetSharedInsurancePlanBroker();

				//Get the broker response
				CreateServiceResponse serviceResponse = broker.CreateClearinghousePayerDetail();
				if ( serviceResponse.Success == false )
				{
					ExceptionHandler.HandleServiceResponseError( serviceResponse );
					return null;
				}

				//grab the data
				_data = serviceResponse.BlankData;
				
				//return the dataview
				DataView returnView = _data.Tables[ 0 ].DefaultView;

				//add a new row
				returnView.AddNew();

				// default values
				returnView[0]["ClearinghousePayerID"] = -1;
				returnView[0]["ClearinghouseID"] = 1;
				returnView[0]["ClearinghouseName"] = "";
				returnView[0]["Name"] = "";
				returnView[0]["PayerNumber"] = "";
				returnView[0]["PayerType"] = 0; //unknown
				returnView[0]["Notes"] = "";
				returnView[0]["IsParticipating"] = false;
				returnView[0]["IsEnrollmentRequired"] = false;
				returnView[0]["IsProviderIdRequired"] = false;
				returnView[0]["IsAuthorizationRequired"] = false;
				returnView[0]["IsTestRequired"] = false;
				returnView[0]["IsNewPayer"] = false;
				returnView[0]["ModifiedDate"] = DateTime.Now;
				returnView[0]["Active"] = true;
				returnView[0]["SupportsSecondaryElectronicBilling"] = 0;
				returnView[0]["SupportsCoordinationOfBenefits"] = 1;
				returnView[0]["SupportsPatientEligibilityRequests"] = 0;
				returnView[0]["ClaimEDIVersionID"] = 1;
				returnView[0]["RemitEDIVersionID"] = 1;
				returnView[0]["EligibilityEDIVersionID"] = 1;
				returnView[0]["EclaimsSupported"] = 1;
				returnView[0]["EraSupported"] = 0;
				
				//return the dataview
				return returnView;
			}
			catch ( Exception e )
			{
				ExceptionHandler.HandleException( e );
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return null;
		}

		/// <summary>
		/// Sends the whole DataSet that owns the payer table, so changes made through the bound
		/// view reach the broker. On failure the task stays open with _result false, so the user
		/// can correct the data and save again.
		/// </summary>
		private void SaveClearinghousePayerDetail()
		{
			try 
			{
				Cursor.Current = Cursors.WaitCursor;
				ISharedInsurancePlanBroker broker = BrokerFactory.GetSharedInsurancePlanBroker();

				//Get the broker response
				UpdateServiceResponse serviceResponse = broker.UpdateClearinghousePayerDetail( _payerDV.Table.DataSet );
				if ( serviceResponse.Success == false )
				{
					ExceptionHandler.HandleServiceResponseError( serviceResponse );
					return;
				}

				// Set before Close, so a successful save is what OnUnload reports.
				_result = true;
				Close();
			}
			catch ( Exception e )
			{
				ExceptionHandler.HandleException( e );
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private object GetProxymedResponseLevelData()
		{
			DataTable returnTable = new DataTable();
			// Columns added by name only are string columns, so the codes 0 to 3 are stored as the
			// strings "0" to "3". The same holds for the payer type list.
			returnTable.Columns.Add( "Code" );
			returnTable.Columns.Add( "Name" );

			returnTable.Rows.Add( new object[] {0, "Unknown"} );
			returnTable.Rows.Add( new object[] {1, "ProxyMed Acknowledgement"} );
			returnTable.Rows.Add( new object[] {2, "Payer Acknowledgement"} );
			returnTable.Rows.Add( new object[] {3, "Payer Claim Status"} );

			return returnTable;
		}

        /// <summary>
        /// Loads the clearinghouse list, passing the workers' comp feature setting to the broker.
        /// Returns the view of its first table, or null after reporting a failure.
        /// </summary>
        private object GetClearinghouseData()
        {
			try 
			{
				Cursor.Current = Cursors.WaitCursor;

				ISharedGeneralBroker broker = BrokerFactory.GetSharedGeneralBroker();
                QueryServiceResponse serviceResponse = broker.GetClearinghouses( EncountersArea.WorkersCompFeatureEnabled );
				if ( serviceResponse.Success == false )
				{
					ExceptionHandler.HandleServiceResponseError( serviceResponse );
					return null;
				}

				//grab the data
				_data = serviceResponse.Data;

				//return the dataview
				return _data.Tables[ 0 ].DefaultView;
			}
			catch ( Exception e )
			{
				ExceptionHandler.HandleException( e );
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			return null;
        }

		private object GetProxymedPayerTypeData()
		{
			DataTable returnTable = new DataTable();
			returnTable.Columns.Add( "Code" );
			returnTable.Columns.Add( "Name" );

			returnTable.Rows.Add( new object[] {0, "Unknown"} );
			returnTable.Rows.Add( new object[] {1, "Government"} );
			returnTable.Rows.Add( new object[] {2, "Commercial"} );
			
			return returnTable;
		}

		private object GetProxymedStateScopeData()
        {
            //create the combine table we'll build off
            DataTable tblComboList = new DataTable();
            tblComboList.Columns.Add( "Code" );
            tblComboList.Columns.Add( "Name" );
            // The leading "All states" row carries a null Code, which is stored as DBNull, ahead
            // of every state row.
            DataRowCollection rows = tblComboList.Rows;

            // add "All states" at the top
            rows.Add( new object[] { null, "All states" } );

            try
            {
                ISharedGeneralBroker broker = BrokerFactory.GetSharedGeneralBroker();
                QueryServiceResponse serviceResponse = broker.GetStateCodes();
                // If the broker reports failure, the list keeps only the "All states" row, and no
                // error is shown here.
                if ( serviceResponse.Success )
                {
                    DataSet data = serviceResponse.Data;
                    foreach ( DataRow row in data.Tables[ 0 ].Rows )
                    {
                        string code = ( string ) row["Code"];
                        string name = ( string ) row["LongName"];
                        // Rows with an empty code are skipped, so only non-empty state codes reach
                        // the list.
                        if ( code != null && code.Length > 0 )
                        {
                            tblComboList.Rows.Add( new object[] { code, name } );
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                // An exception is logged and shown, but the rows added up to that point are still
                // returned.
                ExceptionHandler.LogErrorAndShowExceptionDialog( ex );
            }

            return tblComboList;
        }

        private DataTable GetEdiVersionData()
        {
            try
            {
                ISharedGeneralBroker broker = BrokerFactory.GetSharedGeneralBroker();
                QueryServiceResponse serviceResponse = broker.GetEDIVersions();
                // Returns the broker's own first table, or null when the call fails or throws.
                if ( serviceResponse.Success )
                {
                    return serviceResponse.Data.Tables[0];
                }
            }
            catch ( Exception ex )
            {
                ExceptionHandler.LogErrorAndShowExceptionDialog( ex );
            }
            return null;
        } 
        #endregion

        #region Event Handling
        private void Event_Save(object sender, EventArgs e)
		{
			// Save data in control to the dataset
			_detail.SaveClearinghousePayerDetail();

            // Validate the dataset
            ArrayList validationMessage;
            // Only a valid row is saved. Otherwise the messages are joined with a newline after
            // each and shown while the task stays open. For example, with both fields blank the
            // text is "Payer Name needs to be filled out.\nPayer Number needs to be filled
            // out.\n".
            if ( ValidateData( out validationMessage ) == true )
            {
                //commit changes to the database
                SaveClearinghousePayerDetail();
            }
            else
            {
                // Show validation message
                string formattedMessage = "";
                foreach ( string s in validationMessage )
                {
                    formattedMessage += s + "\n";
                }

                ExceptionHandler.HandleValidationError( formattedMessage );
            }
        }            

		/// <summary>
		/// Closes without saving, so _result stays false for OnUnload.
		/// </summary>
		private void Event_Cancel(object sender, EventArgs e)
		{
			Close();
        } 
        #endregion
    }
}
