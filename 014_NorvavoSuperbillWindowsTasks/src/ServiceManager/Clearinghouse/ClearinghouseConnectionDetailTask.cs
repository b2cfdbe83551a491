using System;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse.Controls;

using System.Windows.Forms;
using System.Collections;
using System.Data;
using Norvavo.Superbill.DocumentManagementServer.Client;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Clearinghouse
{
	[TaskName( "Clearinghouse Connection Detail" )]
	public class ClearinghouseConnectionDetailTask : GenericTaskController
	{
		#region Constants
        /// <summary>
        /// Only the seven field checks in ValidateData use these messages; the claim login and
        /// password constants are not referenced.
        /// </summary>
        private const String _ValidationError_CName = "Clearinghouse Connection Name needs to be filled out.";
        private const String _ValidationError_SName = "Submitter Name needs to be filled out.";
        private const String _ValidationError_RName = "Receiver Name needs to be filled out.";
        private const String _ValidationError_SETIN = "Submitter ETIN needs to be filled out.";
        private const String _ValidationError_RETIN = "Receiver ETIN needs to be filled out.";
        private const String _ValidationError_SContactName = "Submitter Contact Name needs to be filled out.";
        private const String _ValidationError_SContactPhone = "Submitter Contact Phone needs to be filled out.";
        private const String _ValidationError_CLoginName = "Claim Login Name needs to be filled out.";
        private const String _ValidationError_CLoginPassword = "Claim Login Password needs to be filled out.";
		#endregion

		#region Member Variables
		ClearinghouseConnectionDetailControl _detail = null;

		bool _editing = false;
		// result to send back to the opening task
		bool _result = false;
		DataSet _data = null;
		DataView _clearinghouseConnectionDV = null;
        /// <summary>
        /// Minus one stands for a connection not yet saved, matching the default written into new
        /// rows.
        /// </summary>
        private int _clearinghouseConnectionID = -1;
		#endregion

		public ClearinghouseConnectionDetailTask( int clearinghouseConnectionID, bool editing )
		{
			this._clearinghouseConnectionID = clearinghouseConnectionID;
			this._editing = editing;
			this._control = this._detail = new ClearinghouseConnectionDetailControl();
			this._detail.Save += new EventHandler( Event_Save );
			RegisterShortcut( new ShortcutEntry( new EventHandler( Event_Save ), Shortcut.CtrlS, typeof( SaveButton ) ) );
			this._detail.Cancel += new EventHandler( Event_Cancel );
			// bind the datasources where the clearinghouse connection is new or current
			BindData();

			// use the clearinghouse connection id in the title
			if ( _editing )
				SetTitle( string.Format( "Edit Clearinghouse Connection ({0})", System.Convert.ToString( this._clearinghouseConnectionID ) ) );
			else
				SetTitle( "New Clearinghouse Connection" );
		}

		private void BindData()
		{
			// always passes on creation, there is no data to retrieve yet
			if ( _editing )
			{
				_clearinghouseConnectionDV = GetClearinghouseConnectionDetail();
			}
			else
			{
				_clearinghouseConnectionDV = CreatetClearinghouseConnectionDetail();
			}
			_detail.ClearinghouseConnectionDataSource = _clearinghouseConnectionDV;
		}

		protected override void OnUnload()
		{
			// if the task does anything after success, make sure it passed back 
			// a good result.
			OnResult( new ResultObject( this._result ) );
			base.OnUnload();
		}

		/// <summary>
		/// Validates the data using business rules the appropriate datasource(s)
		/// </summary>
		private bool ValidateData( out ArrayList errorMessages )
		{
			// Reads row 0 only; the view is expected to hold exactly the one connection being
			// edited.
			ArrayList messages = new ArrayList();
			// check the individual datasource fields
			if ( System.Convert.ToString( _clearinghouseConnectionDV[0]["ClearinghouseConnectionName"] ) == ""  )
                messages.Add(_ValidationError_CName);
			if ( System.Convert.ToString( _clearinghouseConnectionDV[0]["SubmitterName"] ) == "" )
                messages.Add(_ValidationError_SName);
			if ( System.Convert.ToString( _clearinghouseConnectionDV[0]["ReceiverName"] ) == "" )
                messages.Add(_ValidationError_RName);
            if (System.Convert.ToString(_clearinghouseConnectionDV[0]["SubmitterEtin"]) == "")
                messages.Add(_ValidationError_SETIN);
            if (System.Convert.ToString(_clearinghouseConnectionDV[0]["ReceiverEtin"]) == "")
                messages.Add(_ValidationError_RETIN);
            if (System.Convert.ToString(_clearinghouseConnectionDV[0]["SubmitterContactName"]) == "")
                messages.Add(_ValidationError_SContactName);
            if (System.Convert.ToString(_clearinghouseConnectionDV[0]["SubmitterContactPhone"]) == "")
                messages.Add(_ValidationError_SContactPhone); 				
				
			// perform any rules for multiple fields here
			errorMessages = messages;
			if ( messages.Count != 0 )
				return false;
			return true;
		}


		/// <summary>
		/// Gets the data and populates a dataview..
		/// </summary>
		private DataView GetClearinghouseConnectionDetail()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				ICustomerBroker customerBroker = BrokerFactory.GetCustomerBroker();
				QueryServiceResponse response = customerBroker.GetClearinghouseConnectionDetail( _clearinghouseConnectionID );
				if ( !response.Success )
				{
					ExceptionHandler.HandleServiceResponseError( response );
					return null;
				}
				_data = response.Data;
				return _data.Tables[0].DefaultView;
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

		// called when the data is blank.. and it needs to just populate a blank dataview
		// as oppossed to the above method called GetClearinghouseConnectionDetail which is a select
		private DataView CreatetClearinghouseConnectionDetail()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

				ICustomerBroker customerBroker = BrokerFactory.GetCustomerBroker();
				CreateServiceResponse response = customerBroker.CreateClearinghouseConnectionDetail();
				if ( !response.Success )
				{
					ExceptionHandler.HandleServiceResponseError( response );
					return null;
				}

				_data = response.BlankData;
				DataView returnDV = _data.Tables[0].DefaultView;
				// AddNew places the new row at index 0 of the otherwise empty blank table, which
				// the defaults below rely on.
				returnDV.AddNew();
				// set defaults
				returnDV[0]["ClearinghouseConnectionID"] = -1;
				returnDV[0]["ProductionFlag"] = 0;
				returnDV[0]["SubmitterName"] = "";
				returnDV[0]["SubmitterEtin"] = "";
				returnDV[0]["SubmitterContactName"] = "";
				returnDV[0]["SubmitterContactPhone"] = "";
				returnDV[0]["SubmitterContactEmail"] = "";
				returnDV[0]["SubmitterContactFax"] = "";
				returnDV[0]["ClearinghouseConnectionName"] = "";
				returnDV[0]["ReceiverName"] = "";
				returnDV[0]["ReceiverEtin"] = "";
				returnDV[0]["ClaimLogin"] = "";
				returnDV[0]["ClaimPassword"] = "";
				// Defaults are set so validation and binding do not meet DBNull in these columns.
				returnDV[0]["ModifiedDate"] = DateTime.Now;
				return returnDV;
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
		/// Saves the data in the dataview.  The data comes from a dataview that has the dataset
		/// attached in it.
		/// </summary>
		private void SaveClearinghouseConnectionDetail()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				ICustomerBroker customerBroker = BrokerFactory.GetCustomerBroker();
				// Sends the whole DataSet, including the pending new row, so the broker can tell
				// inserts from updates by row state.
				UpdateServiceResponse response = customerBroker.UpdateClearingConnectionDetail( _clearinghouseConnectionDV.Table.DataSet );
				if ( !response.Success )
				{
					ExceptionHandler.HandleServiceResponseError( response );
					return;
				}
				// Set before Close so OnUnload reports success to the opener.
				_result = true;
				this.Close();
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


		#region Events

		/// <summary>
		/// Event is signaled when the user presses save..
		/// </summary>
		private void Event_Save( object sender, EventArgs e )
		{
			// force the flushing of current datacontrol info to the datasources
			_detail.SaveClearinghouseConnectionDetail();
			ArrayList messages;
			// evaluate the filds
			// if the datasources are filled in
			if ( ValidateData( out messages ) )
			{
				// save the data
				SaveClearinghouseConnectionDetail();
			}
			else
			{
				// pop the error messges from the validation result
				string lineMessage = "";
				foreach ( string message in messages )
				{
					// All failing fields are shown together, one per line.
					lineMessage += message + "\n";
				}
				ExceptionHandler.HandleValidationError( lineMessage );
			}
		}

		// called when task is closing
		private void Event_Cancel( object sender, EventArgs e )
		{
			// the default value of result is false.. task is closing, just close
			this.Close();
		}
		#endregion Events
	}
}
