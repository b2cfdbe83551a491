/*
 * Edits one attorney: it loads an existing attorney by ID, or a blank row for a new one, and binds
 * that single row to a detail control through a private BindingContext. The constructor loads data
 * before it creates and binds the control, because BindData hands the loaded view to the control.
 * Save commits the row edit, checks the name and address, and sends the whole DataSet to the
 * patient broker. OnUnload keeps or throws away the pending edit, depending on whether save
 * succeeded, and reports the row and the outcome to the caller.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;


using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Windows.Tasks;

using Infragistics.Win;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Exceptions;

using Norvavo.Superbill.Windows.Tasks.Extensions;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
	/// <summary>The Attorney Detail Task.</summary>
	[TaskName( "Attorney Detail" )]
	[HelpTopicId( "72", HelpTopicIdType.Edit )]
	[HelpTopicId( "7", HelpTopicIdType.New )]
	public class AttorneyDetailTask : GenericDetailTaskController
	{
		private const string _ValidationError_FullName = "Please provide an attorney name.";
		private const string _ValidationError_Address = "Please provide an address for the attorney.";

		#region Private fields
		private Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls.AttorneyDetailControl _detail;
		private DataView _data;
		private DataTable _tbl;
		private BindingContext _bindingContext;
		private bool _result;
		#endregion Private fields

		private DataRowView _rowView;
		private int _attorneyID = -1;
		/// <summary>
		/// Joins first and last name with a space and trims the result. A blank first name and a
		/// last name of "Lee" gives "Lee", and both blank gives "".
		/// </summary>
		private string AttorneyName
		{
			get
			{
				string attorneyName = _rowView["FirstName"].ToString() + " " + _rowView["LastName"].ToString();
				return attorneyName.Trim();
			}
		}

		#region Constructor with parameters

		/// <summary>
		/// AttorneyID is used to load a record only when Edit is true. A new attorney gets its key
		/// from the save response.
		/// </summary>
		public AttorneyDetailTask( int AttorneyID, bool Edit )
		{
			_attorneyID = AttorneyID;
			_editing = Edit;

			// If loading fails, the exception is handled and _data and _rowView stay null, yet
			// construction still goes on to bind.
			LoadData();
			_bindingContext = new BindingContext();
			_control = _detail = new Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls.AttorneyDetailControl();
			_detail.Editing = _editing;
			BindGeneral();
			BindData();

			_detail.Cancel += new EventHandler( Detail_Cancel );
			_detail.Save += new EventHandler( Detail_Save );
			RegisterShortcut( new ShortcutEntry( Detail_Save, Shortcut.CtrlS, typeof( SaveButton ) ) );
		}
		#endregion

		#region Private methods

		//load the attorney or a blank one for a new attorney
		private void LoadData()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IPatientBroker broker = BrokerFactory.GetPatientBroker();
				if ( _editing )
				{
					// return the attorney for editing
					QueryServiceResponse response = broker.GetAttorney( _attorneyID );
					// The first table of the response holds the attorney, and its first row
					// becomes the edited row below.
					_tbl = response.Data.Tables[0];
				}
				else
				{
					// return a new attorney for adding
					CreateServiceResponse response = broker.CreateAttorney();
					_tbl = response.BlankData.Tables[0];
					// Adds one row built from the blank schema, so the view has a row to bind and
					// edit. Prefix is set to DBNull explicitly.
					DataRow row = _tbl.NewRow();
                    row["Prefix"] = DBNull.Value;
				    _tbl.Rows.Add(row);
				}
				_data = _tbl.DefaultView;
				_rowView = _data[0];
			}
			catch ( Exception e )
			{
				ExceptionHandler.HandleException( e );
				return;
			}
			finally
			{
				// Resets the wait cursor on success and on failure alike.
				Cursor.Current = Cursors.Default;
			}
		}

		protected override void OnUnload()
		{
			// _result is set only after the broker update succeeds. EndCurrentEdit keeps the bound
			// controls' pending values, and CancelCurrentEdit rolls them back.
			if ( _result )
			{
				_bindingContext[_data].EndCurrentEdit();
			}
			else
			{
				_bindingContext[_data].CancelCurrentEdit();
			}

			// The caller gets the outcome and the row itself, so it can read the saved values,
			// including a newly generated AttorneyID.
			DataRowViewResultObject result = new DataRowViewResultObject( _result, _rowView );
			_detail.ClearBindings(); // set controls to a null DataView before dispose
			base.OnResult( result );
			base.OnUnload();
		}

		private void Detail_Cancel( object sender, EventArgs e )
		{
			Close();
		}

		private void Detail_Save( object sender, EventArgs e )
		{
			// Ends the row edit first, so validation and the update see the values the bound
			// controls pushed into the row.
			_rowView.EndEdit();
			if ( ValidateAttorneyData() )
			{
				try
				{
					IPatientBroker broker = BrokerFactory.GetPatientBroker();
					UpdateServiceResponse response = broker.UpdateAttorney( _tbl.DataSet );
					// A positive generated ID is written back into the row. For example, an insert
					// returning 57 sets AttorneyID to 57, while a zero or negative ID leaves the
					// row unchanged.
					if ( response.GeneratedID > 0 )
						_rowView["AttorneyID"] = response.GeneratedID;
					_result = true;
					Close();
				}
				catch ( Exception ex )
				{
					// On a failed update, _result stays false and the task remains open for
					// another try.
					ExceptionHandler.HandleException( ex );
					return;
				}
			}
		}

		/// <summary>
		/// Checks the supplied attorney data.
		/// </summary>
		private bool ValidateAttorneyData()
		{
			string errorMessage = "";
			bool valid = true;

			// Only fails when both names are blank, so a last name alone is enough. Messages build
			// up with newlines, so a missing name and a missing address are shown together.
			if ( _rowView["FirstName"].ToString() == "" && _rowView["LastName"].ToString() == "" )
			{	// name cannot be blank
				errorMessage += _ValidationError_FullName + "\n";
				valid = false;
			}

			if ( !HelperPractice.validateAddressFields( _rowView.Row, new ArrayList(), null, null, null, false ) )
			{	// an address is required
				errorMessage += _ValidationError_Address + "\n";
				valid = false;
			}

			if ( errorMessage.Length > 0 )
			{
				_detail.ErrorMessage = errorMessage;
				_detail.DisplayMessage = true;
			}
			return valid;
		}

		/// <summary>Binds the country codes to the attorney detail.</summary>
		private void BindGeneral()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
				QueryServiceResponse response = broker.GetCountryCodes();
				// The country list is set only on a successful response. A failed response leaves
				// it unset and shows nothing.
				if ( response.Success )
					_detail.Countries = new DataView( response.Data.Tables["COUNTRIES"] );
			}
			catch ( Exception e )
			{
				ExceptionHandler.HandleException( e );
				return;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

		}

		/// <summary>Binds the data and the binding context to the attorney detail.</summary>
		private void BindData()
		{
			try
			{
				_detail.BindingContext = _bindingContext;
				_detail.Data = _data;
				UpdateTitle();
			}
			catch ( Exception e )
			{
				MessageBox.Show( e.ToString() );
			}
		}

		/// <summary>Update the task title based on the attorney name</summary>
		private void UpdateTitle()
		{
			if ( _editing )
			{
				// Produces titles such as "Edit Attorney - Ann Lee (12)", using the trimmed name
				// and the ID passed to the constructor.
				SetTitle( "Edit Attorney - " + AttorneyName + " (" + _attorneyID + ")" );
			}
			else
				SetTitle( "New Attorney" );
		}

		private void Data_ColumnChanged( object sender, System.Data.DataColumnChangeEventArgs e )
		{
			// update the title's tab if the attorney's name changes
			if ( e.Column.ToString().Equals( "Prefix" )
				|| e.Column.ToString().Equals( "FirstName" )
				|| e.Column.ToString().Equals( "MiddleName" )
				|| e.Column.ToString().Equals( "LastName" )
				|| e.Column.ToString().Equals( "Suffix" ) )
				UpdateTitle();
		}

		#endregion
	}
}
