/*
 * Edits an existing procedure macro or builds a new one. The control is bound to the macro
 * DataSet, the types of service, the practice's doctors and a shared lookup DataSet. The
 * constructor first loads data, then blocks until the caller's lookup DataSet holds 10 tables, and
 * only then hands everything to `ProcedureMacroControl`. Saving commits the control's edits, lets
 * the control validate, sends the whole DataSet to the encounter broker and calls the caller's
 * reload callback. Picking a procedure or diagnosis switches to a selector task and blocks this
 * task. The selected dictionary ID is then passed back into the control. On unload, row 0 of the
 * macro table is reported together with the save flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
	[HelpTopicId("20")]
	[HelpTopicId("58", HelpTopicIdType.ShortcutId)]
	[TaskName("Procedure Macro Detail")]
	public class ProcedureMacroDetailTask : GenericDetailTaskController
	{
		/// <summary>
		/// Used both as the ICD mode table's name and as the name of its text column.
		/// </summary>
		private const string _ICDModeTable = "ICDMode";
		private const String _PROCEDUREMACRO_TABLE_NAME_ = "PROCEDUREMACRO";
		private const String _PROCEDUREMACRODETAIL_TABLE_NAME_ = "PROCEDUREMACRODETAIL";
		private int _practiceID = -1;
		private int _ProcedureMacroID = -1;
		private ProcedureMacroControl _detail;
		private bool _result = false;
		private DataSet _data = null;
		/// <summary>
		/// Shared with the caller, who may still be filling it. It is locked while its tables are
		/// counted.
		/// </summary>
		private DataSet _lookupData = null;
		private DataSet _doctors = null;
		private DataView _typeOfServiceCodeData = null;
		private string _caption;
		/// <summary>
		/// Caller's callback, invoked after a successful save so the caller can refresh its macro
		/// list.
		/// </summary>
		private EventHandler _ReloadMacros;

		/// <summary>
		/// Set by `AssignTables` from `_data`. It stays null when the macro could not be loaded.
		/// </summary>
		private DataTable _tblProcedureMacro = null;
		private DataTable _tblProcedureMacroDetail = null;
	
		public ProcedureMacroDetailTask(int practiceID, int ProcedureMacroID, bool editing,
			DataSet lookupData, EventHandler ReloadMacros)
		{
			_practiceID = practiceID;
			_ProcedureMacroID = ProcedureMacroID;
			_editing = editing;
			_lookupData = lookupData;
			_ReloadMacros = ReloadMacros;

			_control = _detail = new ProcedureMacroControl();

			LoadData();
			// Doctors are passed to the control only when the summary request succeeded and
			// returned tables.
			if (_doctors != null && _doctors.Tables.Count > 0)
				_detail.doctorData = _doctors;
			// Blocks the constructor, polling every 250 ms until the lookup DataSet reaches 10
			// tables.
			WaitForLookupData();

			_detail.Editing = _editing;

			_detail.Save += new EventHandler(Event_Save);
			RegisterShortcut(new ShortcutEntry(new EventHandler(Event_Save), Shortcut.CtrlS, typeof(SaveButton)));
			_detail.Cancel += new EventHandler(Event_Cancel);
			_detail.CaptionChanged += new Superbill.Windows.Tasks.Domain.StringEventHandler(Event_CaptionChanged);

			_detail.ProcedureBrowserRequested+= new EventHandler(Detail_SelectProcedure);
			_detail.DiagnosisBrowserRequested += new EventHandler(Detail_SelectDiagnosis);
			// The ICD mode list is built locally rather than fetched, giving the two choices from
			// `GetICDMode`.
			_detail.ICDMode = GetICDMode().DefaultView;
			_detail.data = _data;
			_detail.lookupData = _lookupData;
			_detail.TypeOfServiceCodeData = _typeOfServiceCodeData;
		}



		/// <summary>
		/// The title is set only when the caption actually changes. When editing, the caption "Flu"
		/// with ID 12 gives "Edit Procedure Macro - Flu (12)".
		/// </summary>
		protected string TaskTitle
		{
			get	{ return _caption; }
			set
			{
				if( value != _caption )
				{
					_caption = value;
					if (_editing)
						SetTitle("Edit Procedure Macro - " + (_caption == "" ? "" : _caption) + " (" + _ProcedureMacroID + ")");
					else
						SetTitle("New Procedure Macro");
				}
			}
		}

		public override void OnLoadTask()
		{
			// The control's load step runs before the base task's.
			_detail.OnLoadTask();
			base.OnLoadTask();
		}

		//------------------------------------------------------------------------
		protected override void OnUnload()
		{
			// Row 0 of the macro table is returned even on cancel. If LoadData failed or the
			// table is empty, no row is returned.
			DataRowView row = (_tblProcedureMacro != null && _tblProcedureMacro.DefaultView.Count > 0) ? _tblProcedureMacro.DefaultView[0] : null;
			DataRowViewResultObject result = new DataRowViewResultObject(_result, row);
			OnResult(result);
			base.OnUnload();
		}
		//------------------------------------------------------------------------
		private void LoadData()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				QueryServiceResponse response = null;
				IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();
				// Types of service are fetched first. If that call fails, the method returns
				// before loading the macro or the doctors.
				response = generalBroker.GetTypesOfService();

				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "", false);
					return;
				}
				else
				{
					// The table is copied so the view does not depend on the response's DataSet.
					_typeOfServiceCodeData = response.Data.Tables["TYPESOFSERVICE"].Copy().DefaultView;
				}

				IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();

				if (_editing)
				{
					response = encounterBroker.GetProcedureMacro(_ProcedureMacroID);
					// If this request fails, `_data` and both table fields stay null.
					if(response.Success)
					{
						_data = response.Data;
						AssignTables();
					}
				}
				else
				{
					CreateServiceResponse createResponse = encounterBroker.CreateProcedureMacro();
					if (createResponse.Success)
					{
						_data = createResponse.BlankData;
						AssignTables();
						// A new macro starts active, with an empty name, no doctor and
						// `DiagnosisMapSource` false, tied to this practice.
						DataRow dr = _tblProcedureMacro.NewRow();
						dr["PracticeID"] = _practiceID;
						dr["Active"] = 1;
						dr["Name"] = "";
						dr["DoctorID"] = DBNull.Value;
						dr["DiagnosisMapSource"] = false;
						_tblProcedureMacro.Rows.Add(dr);
					}
				}


				//Assign new not null defaults for macro and macrodetails
				DataHelper.SetNotNullableDefaults(_tblProcedureMacro);
				DataHelper.SetNotNullableDefaults(_tblProcedureMacroDetail);
				//These two fields have problems with having notnulltype data, resetting back
				_tblProcedureMacro.Columns["ProcedureMacroID"].AllowDBNull = true;
				_tblProcedureMacroDetail.Columns["ProcedureMacroDetailID"].AllowDBNull = true;
				IDoctorBroker doctorBroker = BrokerFactory.GetDoctorBroker();
				// An empty `SearchCriteria` is passed. If the request fails, `_doctors` stays
				// null.
				response = doctorBroker.GetDoctorSummary(_practiceID, new SearchCriteria());
				if (response.Success)
				{
					_doctors = response.Data;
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
		//------------------------------------------------------------------------
		private bool SaveData(out string Message)
		{
			Message = string.Empty;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();
				// The whole DataSet goes to the broker, including both the macro table and the
				// detail table.
				UpdateServiceResponse response = encounterBroker.UpdateProcedureMacro(_data);
				if (!response.Success)
				{
					// The broker's business violation text is returned so that `Event_Save` can
					// show it.
					Message = response.BusinessViolation;
					return false;
				}
				// The reload callback runs only after a successful update.
				if (_ReloadMacros != null)
					_ReloadMacros(this, EventArgs.Empty);
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(e);
				// An exception is already reported here, so `Message` stays empty and `Event_Save`
				// shows nothing more.
				return false;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}

			// Only a successful update reaches this line.
			return true;
		}

		//------------------------------------------------------------------------
		private void AssignTables()
		{
			_tblProcedureMacro = _data.Tables[_PROCEDUREMACRO_TABLE_NAME_];
			_tblProcedureMacroDetail = _data.Tables[_PROCEDUREMACRODETAIL_TABLE_NAME_];
		}

		//------------------------------------------------------------------------
		private void Event_Save(object sender, EventArgs arg)
		{
			// Commits pending control edits into `_data` before validation and saving.
			_detail.EndEditProcedureMacro();

			string message = string.Empty;
			List<string> errorMessages = new List<string>();
			errorMessages = ValidateData();
            // `SaveData` runs only when validation found no errors. Validation errors are joined
            // with newlines and shown. A failed save with a message shows that message, and the
            // task stays open in every failure case.
            if (errorMessages.Count == 0 && SaveData(out message))
            {
                _result = true;
                this.Close();
            }
            else if (errorMessages.Count > 0)
                ExceptionHandler.HandleValidationError(string.Join(Environment.NewLine, errorMessages.ToArray()));
            else if (!string.IsNullOrEmpty(message))
                ExceptionHandler.HandleValidationError(message);
		}
		//------------------------------------------------------------------------
		private void Event_Cancel(object sender, EventArgs arg)
		{
			// Reporting `_result` false makes `OnUnload` return row 0 with a failure flag.
			_result = false;
			this.Close();
		}

		//------------------------------------------------------------------------
		private void Event_CaptionChanged(string NewCaption)
		{
			// Routed through `TaskTitle` so the window title is rebuilt only on a real change.
			TaskTitle = NewCaption;
		}

		//------------------------------------------------------------------------
		private List<string> ValidateData()
		{
			List<string> _errorMessages = new List<string>();
            // The control appends its own validation messages to the list. An empty list means the
            // macro is valid.
            _detail.ValidateProcedureMacro(_errorMessages);
			return _errorMessages;
		}
		//------------------------------------------------------------------------
		private void Caption_Changed(object sender, String newCaption)
		{
			SetContractCaption(newCaption);
		}

		//------------------------------------------------------------------------
		private void SetContractCaption(String Caption)
		{
			if (_editing)
				SetTitle("Edit Contract - " + (Caption == "" ? "" : Caption));
			else
				SetTitle("New Contract");
		}
		//------------------------------------------------------------------------
		private void WaitForLookupData()
		{
			bool finished = false;
			while (!finished)
			{
				lock (_lookupData)
				{
					// The wait ends only when the table count is exactly 10.
					finished = _lookupData.Tables.Count == 10;
				}
				System.Threading.Thread.Sleep(250);
			}		
		}

		//------------------------------------------------------------------------
		private void Detail_SelectProcedure(object sender, EventArgs e)
		{
			TaskRequest procedureTask = new TaskRequest();
			procedureTask.TaskName = "Procedure Selector";
			procedureTask.RequestMode = RequestMode.SwitchTo;
			procedureTask.Parameters = new InitialStringSelectorParameters(_practiceID, "", this.TaskName, 0);
			procedureTask.ResultHandler = new TaskResultHandler(DetailShowProcedureSelector_Result);

			// `OnSwitchTo` returns true when the selector task was started. This task is then
			// blocked until the result handler runs.
			bool result = OnSwitchTo(procedureTask);

			if (result)
			{
				this.Blocked = true;
				this.BlockReason = "Please close the Select Procedure window first";
				this.BlockTask = procedureTask.RunningTask;
			}
		}
		private void DetailShowProcedureSelector_Result(object sender, ResultEventArgs e)
		{
			// The block is lifted whether or not a selection was made.
			this.Blocked = false;
			DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;

			if (result != null && result.Success)
			{
				object id;
				// If the selected row has no `ProcedureCodeDictionaryID` column, `DBNull.Value` is
				// passed to the control instead.
				try { id = (result.DataRowView["ProcedureCodeDictionaryID"]); }
				catch (Exception) { id = DBNull.Value; }
				_detail.SetCurrentValue(id);
			}
		}
		private void Detail_SelectDiagnosis(object sender, EventArgs e)
		{
			TaskRequest diagnosisTask = new TaskRequest();
			// Opens the ICD-10 diagnosis selector when the control's ICD mode text is "ICD-10",
			// and the default diagnosis selector otherwise.
			diagnosisTask.TaskName = (_detail.ProcedureMacroGeneral.ICDModeEdit.Text == "ICD-10" ? "Diagnosis Selector ICD10" : "Diagnosis Selector");
			diagnosisTask.RequestMode = RequestMode.SwitchTo;
			diagnosisTask.Parameters = new InitialStringSelectorParameters(_practiceID, "", this.TaskName, 0);
			diagnosisTask.ResultHandler = new TaskResultHandler(DetailShowDiagnosisSelector_Result);
			bool result = OnSwitchTo(diagnosisTask);
			if(result)
			{
				// Mirrors the procedure path: this task stays blocked until
				// `DetailShowDiagnosisSelector_Result` runs.
				this.Blocked = true;
				this.BlockReason = "Please close the Select Diagnosis window first";
				this.BlockTask = diagnosisTask.RunningTask;;
			}
		}
		private void DetailShowDiagnosisSelector_Result(object sender, ResultEventArgs e)
		{
			this.Blocked = false;
			DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;

			if (result != null && result.Success)
			{
				object id;
				// If the selected row has no `DiagnosisCodeDictionaryID` column, `DBNull.Value` is
				// passed to the control instead.
				try { id = (result.DataRowView["DiagnosisCodeDictionaryID"]); }
				catch (Exception) { id = DBNull.Value; }
				_detail.SetCurrentValue(id);
			}
		}


		/// <summary>
		/// Builds a two-row lookup table: id 0 is "ICD-9" and id 1 is "ICD-10". The text column
		/// shares the table's name.
		/// </summary>
		private DataTable GetICDMode()
		{
			// Create a new DataTable titled ICDMode.
			DataTable table = new DataTable();
			table.TableName = _ICDModeTable;
			// Declare DataColumns and add them to the DataTable.
			DataColumn idColumn = new DataColumn("id", typeof(System.Int32));
			DataColumn active = new DataColumn(_ICDModeTable, typeof(System.String));
			table.Columns.Add(idColumn);
			table.Columns.Add(active);
			table.Rows.Add(0, "ICD-9");
			table.Rows.Add(1, "ICD-10");
			//return the DataTable
			return table;
		}
	}	
}
