/*
 * Hosts an editor for one mobile encounter and carries it through saving and conversion into a
 * regular encounter. With an "EDIT" command the constructor loads the encounter's dataset from the
 * encounter broker, and OnLoadTask binds that dataset to the detail control and wires the
 * control's save, convert, cancel and patient events. Save and Convert both validate the
 * MOBILEENCOUNTER row and send the whole dataset back. Convert then has the broker create a
 * regular encounter and opens it in the "Encounter Detail" task. When that task returns, the
 * mobile encounter is either marked converted or the new encounter is deleted. The _result flag
 * set along the way is reported when the task unloads.
 */
#region

using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
	/// <summary>
	/// Summary description for MobileEncounterDetailTask.
	/// </summary>
	[TaskName("Mobile Encounter Detail")]
	[SoftwareFeatureRestriction(SoftwareFeature.Encounters)]
	public class MobileEncounterDetailTask:GenericTaskController
	{
		#region Member Variables

		/// <summary>
		/// -1 means no saved mobile encounter yet. It is set from the command argument when editing
		/// and overwritten by SaveEncounter with the broker's generated ID.
		/// </summary>
		private int _encounterID = -1;

		private MobileEncounterDetailControl _detail;
		private int _practiceID;
		private bool _editing;
		private bool _result;
		/// <summary>
		/// The one dataset shared by the detail control, validation, saving and patient selection.
		/// Patient fields live in the first row of its MOBILEENCOUNTER table.
		/// </summary>
		private DataSet _encounterData;
		/// <summary>
		/// Stays true unless the task was built with "EDIT". When false, OnLoadTask reads the
		/// patient name and ID for the title.
		/// </summary>
		private bool _blankEncounterData = true;

		private const string VALIDATION_ERROR_INVALID_DATA = "Invalid or no Data.";
		private const string VALIDATION_ERROR_MUST_HAVE_VALID_PATIENT = "You must select a valid patient.";
		private const string PatientSelectConfirmPrompt = "Selecting a patient will reset all fields; continue?";

		private const string _EncounterTable = "ENCOUNTER";
		private const string _MobileEncounterTable = "MOBILEENCOUNTER";
		private const string _DiagnosesTable = "ENCOUNTERDIAGNOSES";
		private const string _ProceduresTable = "ENCOUNTERPROCEDURES";
		/// <summary>
		/// ID of the regular encounter made by ConvertEncounter, or -1 when none is pending.
		/// ConvertedEncounterDetail_Result marks it as the target or deletes it.
		/// </summary>
		private int _convertedEncounterID = -1;

		#endregion

		/// <summary>
		/// Only "EDIT" loads data, and it does so here, before the task is loaded. If the fetch
		/// fails, _encounterData is left null.
		/// </summary>
		public MobileEncounterDetailTask(int practiceID, string commandName, object commandArgument):base()
		{
			_practiceID = practiceID;

			switch(commandName)
			{
				case "EDIT":
					_editing = true;
					_blankEncounterData = false;
					// An unboxing cast, so commandArgument must be a boxed int. Any other type
					// throws here.
					_encounterID = (int)commandArgument;
					_encounterData = FetchEncounterData(_encounterID);
					break;
				default:
					_encounterID = -1;
					_encounterData = null;
					break;
			}
		}

		#region Protected Methods

		public override void OnLoadTask()
		{
			#region Init Encounter Detail

			// Assigning _control too hands the same control to the base controller.
			_control = _detail = new MobileEncounterDetailControl();
			_detail.Editing = _editing;
            _detail._configuration = getConfiguration();
			_detail.OnLoadTask();

			_detail.Save += new EventHandler(Detail_Save);
			// Ctrl+S runs the same handler as the control's Save event.
			RegisterShortcut(new ShortcutEntry(new EventHandler(Detail_Save), Shortcut.CtrlS, typeof(Superbill.Windows.UI.Controls.SaveButton)));
			_detail.Convert += new EventHandler(Detail_Convert);
			_detail.Cancel += new EventHandler(Detail_Cancel);

			_detail.ShowPatientDetail += new EventHandler(Detail_ShowPatientDetail);
			_detail.ShowPatientSelect += new EventHandler(Detail_ShowPatientSelect);
			#endregion

			// With no loaded dataset the method stops here. Data, the title and base.OnLoadTask
			// are then left untouched.
			if (null == _encounterData)
			{
				return;
			}

			// set up detail
			_detail.Data = _encounterData;

			// Set up Title.
			string Name = "";
			int PatientID = -1;
			DataRow Row;

			if (!_blankEncounterData)
			{
				// A missing table, a missing row or a non-int PatientID is swallowed. The defaults
				// "" and -1 remain, giving a title of just "Edit Mobile Encounter".
				try
				{
					Row = _encounterData.Tables[_MobileEncounterTable].Rows[0];
					// Concatenating with "" turns DBNull into an empty string instead of throwing.
					Name = Row["PATIENTDISPLAYNAME"] + "";
					PatientID = (int)Row["PatientID"];
				}
				catch {}
			}

			UpdateTitle(Name, PatientID);

			#region Load Children Tasks
			base.OnLoadTask();

			#endregion
		}

		protected override void OnUnload()
		{
			// _result is true only after a successful save or a completed conversion.
			OnResult(new ResultObject(_result));
			base.OnUnload();
		}

		private void Detail_Cancel(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Validation comes before the broker call. A failure at either step leaves the task open
		/// with the error already reported.
		/// </summary>
		private void Detail_Save(object sender, EventArgs e)
		{
			if (!ValidateEncounterData(_encounterData))
			{
				return;
			}
			// On success, ref writes the broker's generated ID back into _encounterID.
			if (!SaveEncounter(_encounterData, ref _encounterID ))
			{
				return;
			}

			_result = true;
			Close();
		}

		private void Detail_Convert(object sender, EventArgs e)
		{
			// Cleared first so an ID left over from an earlier attempt is never marked or deleted
			// by the result handler.
			_convertedEncounterID = -1;
			// Save Encounter and refresh varaible if not success return
			if (!ValidateEncounterData(_encounterData))
			{
				return;
			}
			if (!SaveEncounter(_encounterData, ref _encounterID ))
			{
				return;
			}

			// ConvertEncounter returns -1 after reporting any failure, so there is nothing more to
			// do here.
			_convertedEncounterID = ConvertEncounter(_encounterID);
			if (_convertedEncounterID == -1)
			{
				return;
			}

			// Tells the "Encounter Detail" task to open the newly created encounter in edit mode.
			var generalParameters = new Domain.GeneralParameters();
			generalParameters.Add("EncounterCommand", EncounterCommand.Edit, true );
			generalParameters.Add("EncounterID", _convertedEncounterID, true );
		
            var taskrequest = new TaskRequest();
            taskrequest.TaskName = "Encounter Detail";
            taskrequest.RequestMode = RequestMode.Prompt;
            taskrequest.Parameters =  generalParameters;
            // ConvertedEncounterDetail_Result receives that task's result and decides whether to
            // keep the conversion.
            taskrequest.ResultHandler = new TaskResultHandler(ConvertedEncounterDetail_Result);
            base.OnSwitchTo(taskrequest);
		}

		/// <summary>
		/// A successful result keeps the conversion; anything else, including a null result, rolls
		/// it back.
		/// </summary>
		private void ConvertedEncounterDetail_Result(object sender, ResultEventArgs e )
		{
			// If we get here we want to delete the mobile encounter
			if (e.ResultObject != null
				&& e.ResultObject.Success == true)
			{
				IEncounterBroker encounterBroker;
				UpdateServiceResponse response;
				try
				{
                    Cursor.Current = Cursors.WaitCursor;
					encounterBroker = BrokerFactory.GetEncounterBroker();
					// Links the mobile encounter (_encounterID) to the regular encounter that
					// replaced it.
					response = encounterBroker.MarkConvertedMobileEncounter(_encounterID, _convertedEncounterID);

					if (!response.Success)
					{
                        ExceptionHandler.HandleServiceResponseError(response, "There was an error converting encounter.", false);
						// On failure _convertedEncounterID keeps its value and the task stays
						// open.
						return;
					}

					_convertedEncounterID = -1;
					_result = true;
					Close();
				}
				catch (Exception ex)
				{
                    ExceptionHandler.HandleException(ex);
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
			else
			{
				// If we get here the encounter was aborted for some reason, we delete the converted encounter
				if (_convertedEncounterID != -1)
				{
					try
					{
						IEncounterBroker encounterBroker;
						encounterBroker = BrokerFactory.GetEncounterBroker();
						encounterBroker.DeleteEncounter(_convertedEncounterID);
					}
					catch
					{
						// If we fail here, theres nothing we can really do
					}
					_convertedEncounterID = -1;
				}
			}
		}

		/// <summary>
		/// Reads PatientID from the control's current encounter row through its binding context. It
		/// then opens "Patient Detail" for that patient, whose result goes to
		/// Detail_ShowPatientDetail_Result.
		/// </summary>
		private void Detail_ShowPatientDetail(object sender, EventArgs e)
		{
			// A negative position means no current row.
			if (_detail.BindingContext[_detail.EncounterDataSource].Position < 0)
			{
				return;
			}
			DataRowView Row = _detail.BindingContext[_detail.EncounterDataSource].Current as DataRowView;

			if (Row != null)
			{
				int PatientID = 0;
				try
				{
					// A DBNull or non-int value makes the cast throw, and the method quietly
					// returns.
					PatientID = (int)Row["PatientID"];
				}
				catch 
				{
					//if this happens the patientid no longer exists
					return;
				}
                var taskrequest = new TaskRequest();
                taskrequest.TaskName = "Patient Detail";
                taskrequest.RequestMode = RequestMode.Prompt;
                taskrequest.Parameters    = new Domain.SimpleDetailParameters( PatientID , true );
                taskrequest.ResultHandler = new TaskResultHandler(Detail_ShowPatientDetail_Result);
                base.OnSwitchTo(taskrequest);
			}
		}

		private void Detail_ShowPatientSelect(object sender, EventArgs e)
		{
			DataRow Row = _encounterData.Tables[_MobileEncounterTable].Rows[0];

            var taskrequest = new TaskRequest();
            taskrequest.TaskName = "Patient Selector";
            taskrequest.RequestMode = RequestMode.Prompt;
            // The selector gets this task's name and the current encounter ID. Its result is
            // applied by Detail_ShowPatientSelector_Result.
            taskrequest.Parameters =  new Domain.SelectorParameters(TaskName , _encounterID );
            taskrequest.ResultHandler = new TaskResultHandler(Detail_ShowPatientSelector_Result);
            base.OnSwitchTo(taskrequest);
                
		}


		private void Detail_ShowPatientDetail_Result(object sender, Norvavo.Windows.Tasks.ResultEventArgs e)
		{
			try
			{
				// A result of another type, or none at all, throws here and is passed to
				// ExceptionHandler.
				Domain.DataRowViewResultObject DataRowViewResultObject = (Domain.DataRowViewResultObject) e.ResultObject;
				if (DataRowViewResultObject.Success)
				{
					_detail.UpdatePatient(DataRowViewResultObject.DataRowView);
				}
			}
			catch (Exception Ex)
			{
				ExceptionHandler.HandleException(Ex);
			}
		}

		/// <summary>
		/// Copies the chosen patient's PatientID, DisplayName and SSN into MOBILEENCOUNTER row 0,
		/// then refreshes the title. A cancelled or foreign result returns without changes.
		/// </summary>
		private void Detail_ShowPatientSelector_Result(object sender, Norvavo.Windows.Tasks.ResultEventArgs e)
		{
			try
			{

				Domain.DataRowViewResultObject DataRowViewResultObject = e.ResultObject as Domain.DataRowViewResultObject;
				if (DataRowViewResultObject == null || !DataRowViewResultObject.Success)
				{
					return;
				}

				int PatientID = (int)DataRowViewResultObject.DataRowView["PatientID"];
				string PatientName = (string)DataRowViewResultObject.DataRowView["DisplayName"];
				// ToString turns a DBNull SSN into "". The casts above instead throw on DBNull,
				// which the catch reports.
				string SSN = DataRowViewResultObject.DataRowView["SSN"].ToString();

				DataRow Row = _encounterData.Tables[_MobileEncounterTable].Rows[0];
				Row["SSN"] = SSN;
				Row["PATIENTDISPLAYNAME"] = PatientName;
				Row["PatientID"]	= PatientID;

				UpdateTitle(PatientName, PatientID);

			}
			catch (Exception Ex)
			{
				ExceptionHandler.HandleException(Ex);
			}
		}
		

		#endregion

		#region Database Methods

		/// <summary>
		/// Returns response.Data on success. It returns null on a failed response or an exception,
		/// both of which are reported. The finally block always restores the cursor.
		/// </summary>
		private DataSet FetchEncounterData(int encounterID)
		{
			DataSet retVal = null;
			try
			{
                Cursor.Current = Cursors.WaitCursor;

				IEncounterBroker encounterBroker;
				QueryServiceResponse response;
				encounterBroker = BrokerFactory.GetEncounterBroker();
				response = encounterBroker.GetMobileEncounterDetail(encounterID);
				if (!response.Success)
				{
                    ExceptionHandler.HandleServiceResponseError(response);
					return null;
				}
				retVal = response.Data;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return retVal;
		}
		/// <summary>
		/// Parses the string that LoadNamedResource returns for key and "ColumnDefinitions" as XML
		/// into a new DataSet.
		/// </summary>
		private DataSet FetchColumnData(string key)
		{
			string xmlColumns = (string)LoadNamedResource(key, "ColumnDefinitions");

			StringReader stringReader = new StringReader(xmlColumns);
			DataSet dataSet = new DataSet();
			dataSet.ReadXml(stringReader);

			return dataSet;
			}

		/// <summary>
		/// Same source string as FetchColumnData, loaded into an XmlDocument. LoadXml throws if the
		/// text is not well-formed XML.
		/// </summary>
		private XmlDocument FetchXmlColumnData(string key)	
		{
			string xmlColumns = (string)LoadNamedResource(key, "ColumnDefinitions");
			XmlDocument doc = new XmlDocument();

			doc.LoadXml(xmlColumns);

			return doc;
		}

		/// <summary>
		/// Returns true only for a successful response, after setting encounterID to
		/// response.GeneratedID. On a failed response or an exception it returns false and
		/// encounterID is unchanged.
		/// </summary>
		private bool SaveEncounter(DataSet encounterData, ref int encounterID)
		{
			try
			{
                Cursor.Current = Cursors.WaitCursor;

				IEncounterBroker encounterBroker;
				UpdateServiceResponse response;
				encounterBroker = BrokerFactory.GetEncounterBroker();
				response = encounterBroker.UpdateMobileEncounterDetail(encounterData);

				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response, "There was an error saving mobile encounter data.", false);
					return false;
				}
				encounterID = response.GeneratedID;
				return true;
			}
			catch (Exception ex)
			{
                ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return false;
		}


		/// <summary>
		/// Returns the EncounterID from the first ENCOUNTER row of response.BlankData, or -1 on
		/// failure. A missing table or row throws inside the try and also yields -1.
		/// </summary>
		private int ConvertEncounter(int encounterID)
		{
			int retval = -1;
			try
			{
                Cursor.Current = Cursors.WaitCursor;

				IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();
				CreateServiceResponse response = encounterBroker.ConvertMobileEncounter( encounterID );

				if (!response.Success)
				{
                    ExceptionHandler.HandleServiceResponseError(response, "There was an error converting encounter.", false);
					return -1;
				}

				retval = (int)response.BlankData.Tables[_EncounterTable].Rows[0]["EncounterID"];
				return retval;


			}
			catch (Exception ex)
			{
                ExceptionHandler.HandleException(ex);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return -1;
		}

		/// <summary>
		/// Requires a MOBILEENCOUNTER table with at least one row whose PatientID is a boxed int
		/// greater than 0. For example, 42 passes, while 0, DBNull or a long value fails with the
		/// patient message.
		/// </summary>
		private bool ValidateEncounterData(DataSet data)
		{
			try
			{
				if(data == null || 
					!data.Tables.Contains(_MobileEncounterTable) ||
					data.Tables[_MobileEncounterTable].Rows.Count < 1)
				{
					ExceptionHandler.HandleNoDataError();
					return false;
				}
				DataRow Row = data.Tables[_MobileEncounterTable].Rows[0];

				// There must be a patient
				object RowValue = Row["PatientID"];
				// DBNull is not null, but its type is not int, so an unset PatientID fails the
				// type check.
				if (RowValue == null 
					|| typeof(int) != RowValue.GetType()
					|| 0 >= (int)RowValue)
				{
                    ExceptionHandler.HandleValidationError(VALIDATION_ERROR_MUST_HAVE_VALID_PATIENT);
					return false;
				}

				return true;
			}
			catch(Exception ex)
			{
                ExceptionHandler.HandleException(ex);
				return false;
			}
		}
		#endregion

		#region General Methods

		private bool Confirm(string prompt)
		{
			DialogResult result;
			
			// Uses the active form's caption as the box title and returns true only for Yes.
			result = MessageBox.Show(prompt, Form.ActiveForm.Text, MessageBoxButtons.YesNo);
			if (DialogResult.Yes == result)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Builds "Edit" or "New Mobile Encounter", then adds the name and ID. For example, editing
		/// with name "X" and ID 17 gives "Edit Mobile Encounter  -  X (17)".
		/// </summary>
		private void UpdateTitle(string patientName, int patientID)
		{
			string Title = "";
		
			// add Edit or New
			if (_editing)
			{
				Title = "Edit Mobile Encounter";
			}
			else
			{
				Title = "New Mobile Encounter";
			}

			// add Patient Name
			if (patientName.Trim().Length > 0)
			{
				Title += "  -  " + patientName;
			}

			// add id in ()
			if (-1 != patientID)
			{
				Title += " (" + patientID.ToString() + ")";
			}

			// Update the title
			SetTitle(Title);
		}
		#endregion
	}
}
