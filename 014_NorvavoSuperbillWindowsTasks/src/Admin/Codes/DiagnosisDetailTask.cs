/*
 * Edits or creates a single ICD-10 or ICD-9 diagnosis code record; the diagnosis browser opens it
 * with an ID, an editing flag and an ICD-10 flag. OnLoadTask reads the useSharedData behavior flag
 * into the control. PopulateDetail then loads either the existing record or a blank new row from
 * the shared or local broker and binds the DIAGNOSIS table to the control. Saving copies the
 * control's edits into the DataSet, validates the first row, sends it to the matching update call
 * and closes. OnUnload reports whether a save succeeded, and the browser uses that to decide
 * whether to drop its cached ICD-10 tables.
 */
using System;
using System.Windows.Forms;
using System.Data;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    /// <summary>
    /// Detail Task for Diagnosis. Edits Diagnosis.
    /// </summary>
    [TaskName("Diagnosis Detail")]
    [HelpTopicId("12")]
    [HelpTopicId("49", HelpTopicIdType.Docked)]
    public class DiagnosisDetailTask : GenericDetailTaskController
    {

        /// <summary>
        /// Parameter keys the browser task uses when it builds the GeneralParameters for this task.
        /// </summary>
        public const string ID = "id";
        public const string Editing = "editing";
        public const string ISICD10 = "isICD10Mode";

        private DiagnosisDetailControl _detail = null;
        /// <summary>
        /// Set to true only after a successful update; OnUnload reports it as the task result.
        /// </summary>
        private bool _result = false;
        private DataSet _data = null;
        private DataView _diagnosisDV = null;
        private readonly string _ReadOnlyNorvavoRecord = AppearanceManager.RebrandString("This record is read only as it is a Norvavo Subscribed record");
        private readonly string _ReadOnlyNorvavoRecordEditable = AppearanceManager.RebrandString("Only local settings are editable as this is a Norvavo Subscribed record");

        private int _diagnosisID = -1;
        /// <summary>
        /// The two-argument constructor leaves this at its default, so a task built that way works
        /// in ICD-10 mode.
        /// </summary>
        private bool _isICD10Mode = true;

        public DiagnosisDetailTask(GeneralParameters parameters)
        {
            // All three keys must be present with these types; the casts throw otherwise.
            _diagnosisID = (int)parameters[ID];
            _editing = (bool)parameters[Editing];
            _isICD10Mode = (bool)parameters[ISICD10];

            Control control = _control = _detail = new DiagnosisDetailControl();
            _detail.Save += new EventHandler(Event_Save);
            // Ctrl+S runs the same save handler as the control's Save event.
            RegisterShortcut(new ShortcutEntry(new EventHandler(Event_Save), Shortcut.CtrlS, typeof(Norvavo.Superbill.Windows.UI.Controls.SaveButton)));
            _detail.Cancel += new EventHandler(Event_Cancel);


        }

        public DiagnosisDetailTask(int diagnosisID, bool editing)
        {
            _diagnosisID = diagnosisID;
            _editing = editing;

            Control control = _control = _detail = new DiagnosisDetailControl();
            _detail.Save += new EventHandler(Event_Save);
            RegisterShortcut(new ShortcutEntry(new EventHandler(Event_Save), Shortcut.CtrlS, typeof(Norvavo.Superbill.Windows.UI.Controls.SaveButton)));
            _detail.Cancel += new EventHandler(Event_Cancel);


        }



        public override void OnLoadTask()
        {
            try
            {
                // Parse failures and missing settings fall back to local data, as in the browser
                // task.
                _detail.UseSharedData = bool.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData"));

            }
            catch
            {
                _detail.UseSharedData = false;
            }

            _detail.Editing = _editing;

            // Runs after UseSharedData and Editing are set on the control, since PopulateDetail
            // picks its broker from UseSharedData.
            PopulateDetail();

            if (_editing)
            {
                if (_isICD10Mode == true)
                    SetTitle("Edit ICD-10 Diagnosis");
                else
                    SetTitle("Edit Diagnosis");
            }
            else
            {
                if (_isICD10Mode == true)
                    SetTitle("New ICD-10 Diagnosis");
                else
                    SetTitle("New Diagnosis");
            }
        }

        protected override void OnUnload()
        {

            // Runs on every unload, including cancel and failed loads, with _result false unless
            // Event_Save succeeded; the browser's result handlers check Success.
            OnResult(new ResultObject(_result));
            base.OnUnload();
        }

        private void PopulateDetail()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                if (_editing)
                {
                    QueryServiceResponse response = null;

                    if (_detail.UseSharedData)
                    {
                        // The shared broker has one detail call for both ICD modes; only the local
                        // broker splits by mode.
                        ISharedDiagnosisBroker broker = BrokerFactory.GetSharedDiagnosisBroker();

                        response = broker.GetDiagnosisDetail(_diagnosisID);
                    }
                    else
                    {
                        IDiagnosisBroker broker = BrokerFactory.GetDiagnosisBroker();

                        if (_isICD10Mode == true)
                        {
                            response = broker.GetICD10DiagnosisDetail(_diagnosisID);
                        }
                        else {
                            response = broker.GetDiagnosisDetail(_diagnosisID);
                        }

                        // Only when the response succeeded, the first DIAGNOSIS row is checked;
                        // local records with NorvavoDiagnosisCodeDictionaryID set are made read
                        // only, and with AllowOverrideOfLocalData the message says only local
                        // settings stay editable.
                        if (response.Success && response.Data.Tables["DIAGNOSIS"].Rows[0]["NorvavoDiagnosisCodeDictionaryID"] != DBNull.Value)
                        {
                            if (_detail.AllowOverrideOfLocalData)
                            {
                                _detail.SetReadOnly(_ReadOnlyNorvavoRecordEditable);
                            }
                            else
                            {
                                _detail.SetReadOnly(_ReadOnlyNorvavoRecord);
                            }
                        }
                    }

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        // On failure the control gets no data source and _data stays null, so a
                        // later save stops at the no-data error in ValidateData.
                        return;
                    }

                    _data = response.Data;
                    _diagnosisDV = _data.Tables["DIAGNOSIS"].DefaultView;
                    _detail.DataSource = _diagnosisDV;
                }
                else
                {
                    CreateServiceResponse response = null;
                    if (_detail.UseSharedData)
                    {
                        ISharedDiagnosisBroker broker = BrokerFactory.GetSharedDiagnosisBroker();

                        response = broker.CreateDiagnosisDetail();
                    }
                    else
                    {
                        IDiagnosisBroker broker = BrokerFactory.GetDiagnosisBroker();

                        if (_isICD10Mode == true)
                        {
                            response = broker.CreateICD10DiagnosisDetail();
                        }
                        else {
                            response = broker.CreateDiagnosisDetail();
                        }
                    }

                    if (!response.Success)
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                        return;
                    }

                    _data = response.BlankData;
                    DataHelper.SetNotNullableDefaults(_data.Tables["DIAGNOSIS"]);
                    _diagnosisDV = _data.Tables["DIAGNOSIS"].DefaultView;

                    DataRowView row = _diagnosisDV.AddNew();
                    if (_isICD10Mode == true)
                    {
                        // The new row's key column differs by mode; its value replaces the -1
                        // passed in by the browser.
                        _diagnosisID = (int)row["ICD10DiagnosisCodeDictionaryID"];
                    }
                    else
                    {
                        _diagnosisID = (int)row["DiagnosisCodeDictionaryID"];
                    }

                    _detail.DataSource = _diagnosisDV;
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void Event_Save(object sender, EventArgs args)
        {
            // The control writes its field values into _data first; validating before this would
            // check the values from before the user's edits.
            _detail.SaveDiagnosisDetail();
            if (!ValidateData(_data))
            {
                return;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                UpdateServiceResponse response = null;
                if (_detail.UseSharedData)
                {
                    ISharedDiagnosisBroker broker = BrokerFactory.GetSharedDiagnosisBroker();

                    response = broker.UpdateDiagnosisDetail(_data);
                }
                else
                {
                    IDiagnosisBroker broker = BrokerFactory.GetDiagnosisBroker();

                    if (_isICD10Mode == true)
                    {
                        response = broker.UpdateICD10DiagnosisDetail(_data);
                    }
                    else {
                        response = broker.UpdateDiagnosisDetail(_data);
                    }
                }

                // A failed update leaves the task open with _result false, so the user can correct
                // and retry.
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return;
                }

                // Set before Close so the result reported on unload is a success.
                _result = true;
                Close();
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            Close();
        }

        ///<summary>
        ///Check that all fields are filled out in the detail
        ///</summary>
        private bool ValidateData(DataSet data)
        {
            // A null DataSet, a missing DIAGNOSIS table or a table with no rows all give the
            // generic no-data error.
            if (data == null || !data.Tables.Contains("DIAGNOSIS") || 1 > data.Tables["DIAGNOSIS"].Rows.Count)
            {
                ExceptionHandler.HandleNoDataError();
                return false;
            }

            DataRow row = data.Tables["DIAGNOSIS"].Rows[0];
            object value;

            value = row["DiagnosisCode"];
            // Only non-empty strings pass; DBNull.Value fails because its type is not string,
            // giving the "Please provide a diagnosis code" message.
            if (value == null || typeof(string) != value.GetType() || 1 > ((string)value).Length)
            {
                ExceptionHandler.HandleValidationError("Please provide a diagnosis code");
                return false;
            }

            value = row["DiagnosisName"];
            if (value == null || typeof(string) != value.GetType() || 1 > ((string)value).Length)
            {
                ExceptionHandler.HandleValidationError("Please provide a name for the diagnosis");
                return false;
            }
            return true;
        }
    }
}
