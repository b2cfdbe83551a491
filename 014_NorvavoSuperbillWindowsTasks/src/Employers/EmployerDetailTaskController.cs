/*
 * Runs the add and edit dialog for one employer. The constructor loads an existing employer by id,
 * or asks the broker for a blank data set and adds one new row. It then hosts the detail control,
 * wires Save, Cancel and Ctrl+S, and binds the EMPLOYER table. Saving commits pending edits and
 * validates row zero, where name errors block the save and address problems become warnings. It
 * then sends the data set to the broker and, for a new employer, writes back the generated id. On
 * unload, the result flag and first row view become the task's result.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Employers.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Employers {
	[TaskName("Employer Detail")]
	[HelpTopicId("13", HelpTopicIdType.Area)]
	[HelpTopicId("73", HelpTopicIdType.Edit)]
	public class EmployerDetailTaskController : GenericDetailTaskController {
		/// <summary>
		/// A multimap in which each key holds its values in insertion order and Add creates the
		/// list on first use. The indexer returns null for an absent key, so Save checks
		/// ContainsKey before reading.
		/// </summary>
		public class KeyValueListCollection<TKey, TValue> {
			private Dictionary<TKey, List<TValue>> _list = new Dictionary<TKey, List<TValue>>();

			public void Add(TKey key, TValue value) {
				if (!_list.ContainsKey(key))
					_list[key] = new List<TValue>();

				_list[key].Add(value);
			}

			public bool ContainsKey(TKey key) {
				return _list.ContainsKey(key);
			}

			public ICollection<TKey> Keys {
				get { return _list.Keys; }
			}
			public List<TValue> this[TKey key]
			{
				get { return (_list.ContainsKey(key)) ? _list[key] : null; }
				set { _list[key] = value; }
			}

			public bool Remove(TKey key) {
				return _list.Remove(key);
			}

			public ICollection<List<TValue>> Values {
				get { return _list.Values; }
			}
		}

		/// <summary>
		/// Errors stop the save; warnings alone are shown and the save goes ahead.
		/// </summary>
		protected enum ValidationErrorType {
			Error,
			Warning
		}

		private const string _EmployerTable = "EMPLOYER";
		private const string _ValidationError_InvalidData = "Invalid data";
		private const string _ValidationError_EmployerName = "Please provide the name of the employer.";
			
		EmployerDetailControl _detail;

		private int _employerId;
		private bool _result;
		private DataSet _employerData;		
		private string _employerName = "";

		/// <summary>
		/// When not editing, employerId is not used; the blank fetch supplies the new row's id
		/// through the ref argument.
		/// </summary>
		public EmployerDetailTaskController(int employerId, bool editing) { 
			_editing = editing;

			// If we are editing an existing employer, its data is fetched by id.
			if (_editing) {
				_employerId = employerId;
				_employerData = this.FetchEmployerData(_employerId);
			} else {
				_employerData = FetchEmployerDataFromBlank(ref _employerId);
			}

			// The frame control is an instance of a custom dialog box, whose content is then a custom control inside it.
			_control = _detail = new EmployerDetailControl(_editing);
			_detail.Editing = _editing;
			_detail.Cancel += new EventHandler(Detail_Cancel);
			_detail.Save += new EventHandler(Detail_Save);

			RegisterShortcut(new ShortcutEntry(new EventHandler(this.Detail_Save), Shortcut.CtrlS, typeof(SaveButton)));

			// If the fetch failed, the control and its events exist but no data is bound and no
			// title is set.
			if(_employerData == null) return;

			_detail.Data = new DataView(_employerData.Tables[_EmployerTable]);

			// Set the task name to reflect the item being edited/added by the user. 
			if (_editing) {
				// The title comes from row zero; for example, name "Acme" with id 42 gives "Edit
				// Employer - Acme (42)".
				DataRow dr = _employerData.Tables[_EmployerTable].Rows[0];
				_employerName = dr["EmployerName"].ToString() + " (" + dr["EmployerID"].ToString() + ")";
				SetTitle("Edit Employer - " + _employerName);
			} else {
				SetTitle("New Employer");
			}			
		}

		/// <summary>
		/// rowView stays null when no data was loaded; _result is true only after a save that also
		/// closed the task.
		/// </summary>
		protected override void OnUnload() {
		  DataRowView rowView = null;
			if (_employerData != null)
				rowView = _employerData.Tables[_EmployerTable].DefaultView[0];
			DataRowViewResultObject resultObject = new DataRowViewResultObject(this._result, rowView);
			base.OnResult(resultObject);

			base.OnUnload();
		}

		private void Detail_Cancel(object sender, System.EventArgs e) {
			_result = false;
			this.Close();
		}

		#region Fetch Data
		/// <summary>
		/// The wait cursor is restored in finally. A failed response is reported and gives null,
		/// and an exception is reported and also leaves null.
		/// </summary>
		private DataSet FetchEmployerData(int employerID) {
			DataSet ds = null;
			try {
				Cursor.Current = Cursors.WaitCursor;
				IEmployerBroker employerBroker = BrokerFactory.GetEmployerBroker();
				
				QueryServiceResponse response = employerBroker.GetEmployerDetail(employerID);
				if (!response.Success) {
					ExceptionHandler.HandleServiceResponseError(response);
					return null;
				}
				ds = response.Data;
			} catch (Exception ex) {
				ExceptionHandler.HandleException(ex);
			} finally {
				Cursor.Current = Cursors.Default;
			}
			return ds;
		}

		/// <summary>
		/// After getting the blank set, it adds the Address column, fills defaults for non-nullable
		/// columns and builds a new row. EmployerID is read from that row before it is added, so it
		/// is the value the table schema gives a new row; the real id arrives from the server on
		/// save.
		/// </summary>
		private DataSet FetchEmployerDataFromBlank(ref int employerID) {
			DataSet ds = null;
			try {
				Cursor.Current = Cursors.WaitCursor;
				IEmployerBroker employerBroker = BrokerFactory.GetEmployerBroker();
				CreateServiceResponse response = employerBroker.CreateEmployerDetail();
				if (!response.Success) {
					ExceptionHandler.HandleServiceResponseError(response);
					return null;
				}

				ds = response.BlankData;
				AddDataExpressions(ds);

				DataHelper.SetNotNullableDefaults(ds.Tables[_EmployerTable]);
				DataRow newRow = ds.Tables[_EmployerTable].NewRow();
				employerID = (int)newRow["EmployerID"];
				newRow.EndEdit();
				ds.Tables[_EmployerTable].Rows.Add(newRow);
			} catch (Exception ex) {
				ExceptionHandler.HandleException(ex);
			} finally {
				Cursor.Current = Cursors.Default;
			}
			return ds;
		}

		/// <summary>
		/// Only the blank-data path calls this, so an employer loaded for editing has no Address
		/// column added here.
		/// </summary>
		private void AddDataExpressions(DataSet data) {	
			data.Tables[_EmployerTable].Columns.Add("Address", typeof(string), DataHelper.AddressExpression);	

		}
		#endregion

		#region Save Employer Data
		/// <summary>
		/// Returns false without calling the broker when the user lacks EmployerUpdate, and this
		/// single check covers new employers too.
		/// </summary>
		private bool SaveEmployerData(DataSet data) {
			if (!SystemSettingsController.HasPermission(SecurityPermission.EmployerUpdate))
				return false;

			try {
				Cursor.Current = Cursors.WaitCursor;
				IEmployerBroker employerBroker = BrokerFactory.GetEmployerBroker();
				
				UpdateServiceResponse response = employerBroker.UpdateEmployerDetail(data);
				if (!response.Success) {
					ExceptionHandler.HandleServiceResponseError(response);
					return false;
				}
				// Makes EmployerID writable so the generated id can be stored; it is done for
				// edits as well and stays writable.
				data.Tables[_EmployerTable].Columns["EmployerID"].ReadOnly = false;

				if (!_editing) {
					data.Tables[_EmployerTable].Rows[0]["EmployerID"] = response.GeneratedID;
					_employerId = response.GeneratedID;
				}
			} catch (Exception ex) {
				ExceptionHandler.HandleException(ex);
				return false;
			} finally {
				Cursor.Current = Cursors.Default;
			}

			return true;
		}
		#endregion

		#region Save Event Handling
		/// <summary>
		/// Commits the bound fields first so validation reads what is on screen; Ctrl+S reaches
		/// this same handler.
		/// </summary>
		private void Detail_Save(object sender, EventArgs args) {	
			_detail.SaveEmployerDetail();
			Save(true);	
		}

		/// <summary>
		/// Example: two errors A and B plus warning W give "Error: A\nError: B\nW", which is shown
		/// in the panel, and the method returns false without saving. Warnings alone are joined
		/// without a prefix and shown through HandleValidationError, and saving then continues.
		/// Passing close false would save without closing.
		/// </summary>
		private bool Save(bool close) {
			
			KeyValueListCollection<ValidationErrorType, string> errorMessages = new KeyValueListCollection<ValidationErrorType, string>();
			string allMessages = "";
			ValidateEmployerData(_employerData, errorMessages, true, true);

			if (!errorMessages.ContainsKey(ValidationErrorType.Error) && errorMessages.ContainsKey(ValidationErrorType.Warning)) {
				foreach (string message in errorMessages[ValidationErrorType.Warning]) {
					if (allMessages != "") allMessages += "\n";
					allMessages += message;
				}
				ExceptionHandler.HandleValidationError(allMessages);
			} else if (errorMessages.ContainsKey(ValidationErrorType.Error) || errorMessages.ContainsKey(ValidationErrorType.Warning)) {
				if (errorMessages.ContainsKey(ValidationErrorType.Error)) {
					foreach (string message in errorMessages[ValidationErrorType.Error]) {
						if (allMessages != "") allMessages += "\n";
						allMessages += "Error: " + message;
					}
				}
				if (errorMessages.ContainsKey(ValidationErrorType.Warning)) {
					foreach (string message in errorMessages[ValidationErrorType.Warning]) {
						if (allMessages != "") allMessages += "\n";
						allMessages += message;
					}
				}

				_detail.ErrorMessage = allMessages;
				_result = false;
				return false;
			}			
			// Reached with no messages at all or with warnings only.
			if (!SaveEmployerData(_employerData)) return false;
			
			if (close) {
				_result = true;
				this.Close();
			}
			return true;
		}
		#endregion

		#region Validation
		private void ValidateEmployerData(DataSet data, KeyValueListCollection<ValidationErrorType, string> errorMessages, bool canPopup, bool validateAddress) {
			// A null set, a missing table or zero rows gives the single "Invalid data" error and
			// stops; only row zero is checked after that.
			if (data == null || !data.Tables.Contains(_EmployerTable) || 1 > data.Tables[_EmployerTable].Rows.Count) {
				errorMessages.Add(ValidationErrorType.Error, _ValidationError_InvalidData);
				return;
			}

			DataRow row = data.Tables[_EmployerTable].Rows[0];
			// Employer name must contain a valid string.
			object code = row["EmployerName"];
			// DBNull is not a string, so a null name counts as missing just like an empty one; the
			// special-character check runs only on a present name.
			if (code == null || code.GetType() != typeof(string) || ((string)code).Length < 1) {
				errorMessages.Add(ValidationErrorType.Error, _ValidationError_EmployerName);
			} else if (SpecialCharactersHelper.HasInvalidCharacters(row["EmployerName"].ToString())) {
				errorMessages.Add(ValidationErrorType.Error, SpecialCharactersHelper.ToErrorMessage("Employer's Name", false));
			}

			if (validateAddress) {
				ArrayList messages = new ArrayList();
				// Address failures are added as warnings, so they never block the save by
				// themselves.
				bool isValid = HelperPractice.validateAddressFields(row, messages, null, null, null, true);

				if (!isValid) {
					foreach (string message in messages) {
						errorMessages.Add(ValidationErrorType.Warning, message);
					}
				}
	
			}
		}
		#endregion
	}
}
