/*
 * Lets the user add a new department to a practice or edit an existing one, then reports the saved
 * row to whoever opened the task. The constructor sets the editing flag before building the
 * control, so the title and the control's mode are right. It then wires the events and loads or
 * creates the data. `PopulateDetail` fills `_data` with the broker's DataSet and binds the control
 * to its DEPARTMENT view. Because of that binding, edits made in the control land directly in the
 * DataSet that `Event_Save` validates and sends back. `OnUnload` runs last and copies the
 * generated ID into the bound row.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel.Design;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	[HelpTopicId("11")]
	[HelpTopicId("48", HelpTopicIdType.ShortcutId)]
	[TaskName("Department Detail")]
	public class DepartmentDetailTask : GenericDetailTaskController
	{
		private const string ADD_TITLE = "New Department";
		private const string EDIT_TITLE = "Edit Department";
		private const string _ValidationError_InvalidData = "Invalid data";
		private const string _ValidationError_Name = "Please provide a department name.";
		/// <summary>
		/// The same instance is stored in the base `_control`, so the base controller hosts it
		/// while this class handles its events.
		/// </summary>
		private DepartmentDetailControl _detail;
		/// <summary>
		/// Holds the whole DataSet sent to `UpdateDepartmentDetail`, and `_departmentDV` is the
		/// default view of its DEPARTMENT table.
		/// </summary>
		private DataSet _data;
		private DataView _departmentDV;
		private int _practiceID;
		/// <summary>
		/// When editing, this is the ID to load. After a successful save it is replaced with the
		/// `GeneratedID` from the update response.
		/// </summary>
		private int _departmentID;
		/// <summary>
		/// Becomes true only after a successful update, and `OnUnload` returns a row only when it
		/// is true.
		/// </summary>
		private bool _result = false;
		/// <summary>
		/// Captured after the control is bound, so `OnUnload` can read the control's current row
		/// position.
		/// </summary>
		private BindingContext _bindingContext;
		
		public DepartmentDetailTask(int practiceID, int departmentID, bool editing)
		{
			_practiceID = practiceID;
			_departmentID = departmentID;
			// Must be set before `InitDetail`, which picks the add or edit title from it.
			_editing = editing;

			_control = _detail = new DepartmentDetailControl();
			_detail.Editing = _editing;

			InitDetail();
			PopulateDetail();
		}

		//------------------------------------------------------------------------
		protected override void OnUnload()
		{
			DataRowView result = null;
			if( _result )
			{
				// Takes the row the control is positioned on and writes the saved ID into it, so
				// the caller receives a row whose `DepartmentID` matches the database.
				result = _bindingContext[_departmentDV].Current as DataRowView;
				result.BeginEdit();
				result["DepartmentID"] = _departmentID;
				result.EndEdit();
			}

			// On cancel or a failed save, this reports `_result` false with a null row.
			DataRowViewResultObject rowResult = new DataRowViewResultObject(_result, result);
			OnResult(rowResult);
			base.OnUnload();
		}
		private void InitDetail()
		{
			_detail.Cancel += new EventHandler(Event_Cancel);
			_detail.Save += new EventHandler(Event_Save);
			// Ctrl+S runs the same handler as the Save button.
			RegisterShortcut(new ShortcutEntry(new EventHandler(Event_Save), Shortcut.CtrlS, typeof(SaveButton)));

			SetTitle(_editing ? EDIT_TITLE : ADD_TITLE);
		}
		//------------------------------------------------------------------------
		private void PopulateDetail()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IDoctorBroker doctorBroker = BrokerFactory.GetDoctorBroker();

				if( _editing )
				{
					QueryServiceResponse response = doctorBroker.GetDepartmentDetail(_departmentID);
					if (!response.Success)
					{
						ExceptionHandler.HandleServiceResponseError(response, "", false);
						// An early return leaves `_data` null, so a later save attempt fails
						// validation with "Invalid data" instead of calling the broker.
						return;
					}
					_data = response.Data;
					_departmentDV = response.Data.Tables["DEPARTMENT"].DefaultView; 
				}
				else
				{
					DataTable departmentTable = null;
					CreateServiceResponse createResponse = doctorBroker.CreateDepartmentDetail();
					if (!createResponse.Success)
					{
						ExceptionHandler.HandleServiceResponseError(createResponse, "", false);
						return;
					}
					_data = createResponse.BlankData;
					departmentTable = createResponse.BlankData.Tables["DEPARTMENT"];
					_departmentDV = departmentTable.DefaultView;

					//Assign new not null defaults
					DataHelper.SetNotNullableDefaults(departmentTable);

					// A new department starts as one row holding only the practice ID. Validation
					// reads this row as row 0.
					DataRow dr = departmentTable.NewRow();
					dr["PracticeID"] = _practiceID;
					departmentTable.Rows.Add(dr);
				}

				_detail.Data = _departmentDV;
				// Read after `Data` is assigned, so the context is the one the control uses for
				// this view.
				_bindingContext = _detail.BindingContext;
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(e);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		//------------------------------------------------------------------------
		private void Event_Save(object sender, EventArgs args)
		{
			// Pushes pending control edits into the bound row before validation reads it.
			_detail.SaveDepartmentDetail();

			ArrayList errorMessages;
			if (ValidateData(out errorMessages))
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					IDoctorBroker doctorBroker = BrokerFactory.GetDoctorBroker();
					UpdateServiceResponse response = doctorBroker.UpdateDepartmentDetail(_data);

					if (!response.Success)
						ExceptionHandler.HandleServiceResponseError(response, "", false);
					else
					{
						// Stored so that `OnUnload` can write it into the returned row.
						_departmentID = response.GeneratedID;
						_result = true;
						this.Close();
					}
				}
				catch (Exception e)
				{
					ExceptionHandler.HandleException(e);
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
			else
			{
				// Each message is followed by a newline. For example, a missing name shows "Please
				// provide a department name.\n".
				string messageString = "";
				foreach (string str in errorMessages)
				{
					messageString += str + "\n";
				}

				_detail.DisplayMessage = messageString;
			}
		}
		//------------------------------------------------------------------------
		private bool ValidateData(out ArrayList errorMessages)
		{
			ArrayList _errorMessages = new ArrayList();

			// Only row 0 of DEPARTMENT is validated. A missing table or an empty table counts as
			// invalid data.
			if(_data == null || !_data.Tables.Contains("DEPARTMENT") || _data.Tables["DEPARTMENT"].Rows.Count < 1)
			{
				ExceptionHandler.HandleNoDataError();
				_errorMessages.Add(_ValidationError_InvalidData);
				errorMessages = _errorMessages;
				return false;
			}
			DataRow dr = _data.Tables["DEPARTMENT"].Rows[0];

			object name = dr["Name"];
			// `DBNull` fails the type check, so a null column is reported the same way as an empty
			// string.
			if( name == null || typeof(string) != name.GetType() || ((string) name).Length < 1 )
			{
				_errorMessages.Add(_ValidationError_Name);
			}

		
			errorMessages = _errorMessages;
			if(_errorMessages.Count != 0)
				return false;
			return true;
		}
		//------------------------------------------------------------------------
		private void Event_Cancel(object sender, EventArgs args)
		{
			this.Close();
		}
		//------------------------------------------------------------------------
	}
}
