/*
 * Loads a practice's encounter options together with doctor, service location, time format, layout
 * type, claim type and revenue code lookups, binds them to an EncounterOptionDetailControl, and
 * writes the edited data set back through the encounter broker. The constructor wires the
 * control's Save and Cancel events and then calls LoadData, which fills _data and the lookups;
 * OnLoadTask arms a closing prompt over the same DataView. A successful save also refreshes three
 * per-practice eligibility flags held in EncountersArea dictionaries, sets _result and closes the
 * task, and OnUnload passes _result out as the task result.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Windows.Forms;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.BrokerServer.Definition.DTO;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
    using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Windows.Forms;
    using Norvavo.Windows.Tasks;
    using Norvavo.Windows.UI.Controllers;

    [TaskName("Encounter Options")]
    [HelpTopicId("85")]
    [SoftwareFeatureRestriction(SoftwareFeature.PracticeSettingsEncounterDetails)] 
    public class EncounterOptionsDetailTask : BaseTaskController
    {
        private const string EDIT_TITLE = "Edit Encounter Options";
        private const string _ValidationError_InvalidData = "Invalid data";
        private EncounterOptionDetailControl _detail;
        /// <summary>
        /// Whole data set returned by GetEncounterOption; Event_Save sends this same set back, so
        /// edits must reach its tables through _encounterOptionsDV before the update.
        /// </summary>
        private DataSet _data;
        private DataView _encounterOptionsDV;
        private int _practiceID;
        /// <summary>
        /// Stays false unless the broker update succeeded, so closing the task any other way
        /// reports a false result from OnUnload.
        /// </summary>
        private bool _result;
        
        public EncounterOptionsDetailTask(int practiceID)
        {
            _practiceID = practiceID;
            LoadTaskMessageInfo("Encounter Option Detail");
            // One control instance is stored as the content control, the base _control and the
            // typed _detail that the rest of this class uses.
            ContentControl = _control = _detail = new EncounterOptionDetailControl(_practiceID);
            // Handlers and the Ctrl+S shortcut are attached before any data is fetched; LoadData
            // does not depend on them.
            InitDetail();
            LoadData();
        }

        protected override void OnUnload()
        {
            // The result is raised before the base unload runs, carrying true only after a
            // successful save.
            base.OnResult(new ResultObject(_result));
            base.OnUnload();
        }

        private void InitDetail()
        {
            _detail.Cancel += new EventHandler(Event_Cancel);
            _detail.Save += new EventHandler(Event_Save);

            // Ctrl+S routes to the same Event_Save handler as the control's save button.
            RegisterShortcut(new ShortcutEntry(Event_Save, Shortcut.CtrlS, typeof(SaveButton)));
            SetTitle(EDIT_TITLE);
        }

        public override void OnLoadTask()
        {
            // The prompt watches _encounterOptionsDV, and its caption falls back to the
            // application name string when no form is active; if LoadData returned early, the
            // array holds a null entry.
            this.ClosingMessage = new ClosingMessage("You have made changes to the Encounter Options.\n" +
                                                     "Are you sure you want to cancel and abort your changes?",
                                                     Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], 
                                                      this.Control, DialogResult.Yes, new DataView[] { _encounterOptionsDV });
            this.ClosingMessage.ShowMessage = true;
        }

        private void LoadData()
        {
            DataRow row;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IEncounterBroker broker = BrokerFactory.GetEncounterBroker();
                QueryServiceResponse response = broker.GetEncounterOption(_practiceID);
                // On a failed option load the method returns before any lookup is fetched, so
                // _data, the control's Data and its LookupData all stay unset.
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, String.Empty);
                    return;
                }
                _data = response.Data;
                _encounterOptionsDV = response.Data.Tables["EncounterOption"].DefaultView;
                _detail.Data = _encounterOptionsDV;

                // Doctors, service locations and time formats are merged into this one set so the
                // control receives them as named tables of a single DataSet; a failed doctor or
                // location call just leaves that table out.
                DataSet lookupData = new DataSet();
                IDoctorBroker docBroker = BrokerFactory.GetDoctorBroker();
                response = docBroker.GetDoctorSummaryAbridged(_practiceID);
                if (response.Success && response.Data != null)
                {
                    lookupData.Merge(response.Data);
                    // The FullName expression column is added before the blank row is inserted, so
                    // the blank row's full name is computed from its empty name parts.
                    DataHelper.AddExpressionColumn(lookupData.Tables["Doctors"], "FullName", typeof(string), DataHelper.DoctorNameExpression);

                    // The key column is made nullable so that a leading blank row can carry DBNull
                    // as its DoctorID; without this the null key would be rejected.
                    lookupData.Tables["Doctors"].Columns["DoctorID"].AllowDBNull = true;
                    row = lookupData.Tables["Doctors"].NewRow();
                    row["DoctorID"] = DBNull.Value;
                    row["Prefix"] = "";
                    row["FirstName"] = "";
                    row["LastName"] = "";
                    row["MiddleName"] = "";
                    row["Suffix"] = "";
                    row["ActiveDoctor"] = true;
                    lookupData.Tables["Doctors"].Rows.InsertAt(row, 0);
                }

                IServiceLocationBroker locBroker = BrokerFactory.GetServiceLocationBroker();
                response = locBroker.GetPracticeServiceLocations(_practiceID);
                if (response.Success && response.Data != null)
                {
                    lookupData.Merge(response.Data);
                    // Service locations get the same blank-first row; it keeps the current
                    // practice ID so its PracticeID matches the other rows.
                    row = lookupData.Tables["ServiceLocations"].NewRow();

                    lookupData.Tables["ServiceLocations"].Columns["ServiceLocationID"].AllowDBNull = true;
                    row["ServiceLocationID"] = DBNull.Value;
                    row["Name"] = "";
                    row["PracticeID"] = _practiceID;
                    lookupData.Tables["ServiceLocations"].Rows.InsertAt(row, 0);
                }

                // Time formats are built locally rather than fetched and are merged under the
                // table name that GetTimeFormats assigns.
                DataSet timeFormatSet = GetTimeFormats();
                lookupData.Merge(timeFormatSet);

                // Layout types and claim types come back as typed Response values rather than data
                // sets and go straight to the control; on failure the control's property is left
                // untouched.
                var layoutTypesResponse = broker.GetEncounterLayoutTypes();
                if (layoutTypesResponse.Success && layoutTypesResponse.Response != null)
                {
                    _detail.EncounterLayoutTypes = layoutTypesResponse.Response;
                }

                var claimTypesBroker = broker.GetAllClaimTypes();
                if (claimTypesBroker.Success && claimTypesBroker.Response != null)
                {
                    _detail.ClaimTypeData = claimTypesBroker.Response;
                }

                response = broker.GetRevenueCodes();
                if (response.Success && response.Data != null)
                {
                    // Revenue codes get a top placeholder row before being handed over, but they
                    // go to their own control property instead of the merged lookup set.
                    var revenueCodeTable = response.Data.Tables["REVENUECODE"];
                    AddEmptyRevenueCodeRow(revenueCodeTable);
                    _detail.RevenueCodesTable = revenueCodeTable;
                }

                // LookupData is assigned only after all merges, so the control receives the
                // finished set in one assignment; an exception anywhere above skips this.
                _detail.LookupData = lookupData;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                // Restores the cursor on every path, including the early return and handled
                // exceptions.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// DataColumnCollection.Add(name) creates string columns, so Id holds "0" and "1" as
        /// strings; the rows are "12 Hour" at index 0 and "24 Hour" at index 1. The table is
        /// renamed so that Merge places it under "TimeFormats".
        /// </summary>
        private DataSet GetTimeFormats()
        {
            DataSet dataSet = new DataSet();
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("TimeFormat");
            dataTable.Columns.Add("Id");
            DataRow dataRow1 = dataTable.NewRow();
            dataRow1["TimeFormat"] = "12 Hour";
            dataRow1["Id"] = 0;
            dataTable.Rows.InsertAt(dataRow1, 0);
            DataRow dataRow2 = dataTable.NewRow();
            dataRow2["TimeFormat"] = "24 Hour";
            dataRow2["Id"] = 1;
            dataTable.Rows.InsertAt(dataRow2, 1);
            dataSet.Tables.Add(dataTable);
            dataSet.Tables[0].TableName = "TimeFormats";
            return dataSet;
        }

        /// <summary>
        /// Inserts a row with RevenueCodeId -1 and an empty Code at index 0, a non-null sentinel
        /// that needs no AllowDBNull change on the key column.
        /// </summary>
        private void AddEmptyRevenueCodeRow(DataTable table)
        {
            DataRow row = table.NewRow();
            row["RevenueCodeId"] = -1;
            row["Code"] = string.Empty;
            table.Rows.InsertAt(row, 0);
        }

        private void Event_Save(object sender, EventArgs args)
        {            
            // SaveDetail runs first so the control's pending edits are written out before
            // validation and before _data is sent to the server.
            _detail.SaveDetail();
            ArrayList messages;

            if (ValidateData(out messages))
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    IEncounterBroker broker = BrokerFactory.GetEncounterBroker();
                    // The whole data set goes to the broker in one update call.
                    UpdateServiceResponse response = broker.UpdateEncounterOption(_data);

                    if (response.Success)
                    {
                        // Flags are refreshed only after the server accepted the update, from the
                        // values now held in _data.
                        UpdateFeatureToggleForEligibilityEnhancementsPracticeSettings();
                        _result = true;
                        // The prompt is switched off so that Close does not ask about discarding
                        // changes that were just saved.
                        ClosingMessage.ShowMessage = false;
                        Close();
                    }

                    else
                    {
                        // On a failed update the task stays open with the edits intact, and
                        // _result stays false.
                        ExceptionHandler.HandleServiceResponseError(response, String.Empty);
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
                // Each message is followed by a newline, so ["A", "B"] is shown as "A\nB\n"; no
                // broker call is made on this path.
                string message = "";
                foreach (string entry in messages)
                    message = message + entry + "\n";
                _detail.DisplayMessage = message;
            }
        }

        private bool ValidateData(out ArrayList errorMessages)
        {
            ArrayList messages = new ArrayList();
            errorMessages = messages;
            if (messages.Count > 0)
            {
                return false;
            }
            return true;
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            // Cancel calls SaveDetail before Close but makes no broker update; whether the user is
            // prompted is left to the closing message set up in OnLoadTask.
            _detail.SaveDetail();
            Close();
        }

        /// <summary>
        /// Sets the patient eligibility check, automatic eligibility check and eligibility tracking
        /// flags for this practice in EncountersArea. When the practice-settings feature is on,
        /// each flag is the saved column value AND its customer feature key; for example,
        /// EnableEligibilityInfoOnEncounter true with the enhancements key on and the tracking key
        /// off gives check = true and tracking = false.
        /// </summary>
        private void UpdateFeatureToggleForEligibilityEnhancementsPracticeSettings()
        {
            if (PracticeController.EligibilityEnhancementsPracticeSettingsFeatureEnabled)
            {
                // Row 0 of the first table is read as the saved options row; the cast expects a
                // non-null boolean in the column.
                if ((bool)_data.Tables[0].Rows[0]["EnableEligibilityInfoOnEncounter"] &&
                    CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.kmb.patient-eligibility-enhancements"))
                {

                    // Contains-then-set-or-add writes each flag exactly once per save, replacing
                    // an earlier value or adding the practice on its first save.
                    if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                    {
                        EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID] = true;
                    }
                    else
                    {
                        EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.Add(_practiceID, true);
                    }
                }
                else
                {
                    if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                    {
                        EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID] = false;

                    }
                    else
                    {
                        EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.Add(_practiceID, false);
                    }
                }
                
                // The automatic check flag follows its own column,
                // EnableAutoEligibilityCheckOnEncounter, gated by a separate feature key.
                if ((bool)_data.Tables[0].Rows[0]["EnableAutoEligibilityCheckOnEncounter"] &&
                    CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.kmb.auto-eligibility-check"))
                {
                    if (EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                    {
                        EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices[_practiceID] = true;
                    }
                    else
                    {
                        EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.Add(_practiceID, true);
                    }
                }
                else
                {
                    if (EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                    {
                        EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices[_practiceID] = false;

                    }
                    else
                    {
                        EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.Add(_practiceID, false);
                    }
                }

                // Tracking reuses the EnableEligibilityInfoOnEncounter column that also drives the
                // check flag, but under a different feature key, so the two flags can differ.
                if ((bool)_data.Tables[0].Rows[0]["EnableEligibilityInfoOnEncounter"] &&
                    CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.kmb.patient-eligibility-tracking"))
                {
                    if (EncountersArea.EligibilityTrackingFeatureEnabledPractices.ContainsKey(_practiceID))
                    {
                        EncountersArea.EligibilityTrackingFeatureEnabledPractices[_practiceID] = true;
                    }
                    else
                    {
                        EncountersArea.EligibilityTrackingFeatureEnabledPractices.Add(_practiceID, true);
                    }
                }
                else
                {
                    if (EncountersArea.EligibilityTrackingFeatureEnabledPractices.ContainsKey(_practiceID))
                    {
                        EncountersArea.EligibilityTrackingFeatureEnabledPractices[_practiceID] = false;

                    }
                    else
                    {
                        EncountersArea.EligibilityTrackingFeatureEnabledPractices.Add(_practiceID, false);
                    }
                }
            }
            else
            {
                // With the practice-settings feature off, the saved columns are ignored and each
                // flag follows only its customer feature key.
                if (CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.kmb.patient-eligibility-enhancements"))
                {
                    if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                    {
                        EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID] = true;
                    }
                    else
                    {
                        EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.Add(_practiceID, true);
                    }
                }
                else
                {
                    if (EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                    {
                        EncountersArea.PatientEligibilityCheckFeatureEnabledPractices[_practiceID] = false;

                    }
                    else
                    {
                        EncountersArea.PatientEligibilityCheckFeatureEnabledPractices.Add(_practiceID, false);
                    }
                }

                if (CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.kmb.auto-eligibility-check"))
                {
                    if (EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                    {
                        EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices[_practiceID] = true;
                    }
                    else
                    {
                        EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.Add(_practiceID, true);
                    }
                }
                else
                {
                    if (EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.ContainsKey(_practiceID))
                    {
                        EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices[_practiceID] = false;

                    }
                    else
                    {
                        EncountersArea.AutomaticEligibilityCheckFeatureEnabledPractices.Add(_practiceID, false);
                    }
                }

                if (CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.kmb.patient-eligibility-tracking"))
                {
                    if (EncountersArea.EligibilityTrackingFeatureEnabledPractices.ContainsKey(_practiceID))
                    {
                        EncountersArea.EligibilityTrackingFeatureEnabledPractices[_practiceID] = true;
                    }
                    else
                    {
                        EncountersArea.EligibilityTrackingFeatureEnabledPractices.Add(_practiceID, true);
                    }
                }
                else
                {
                    if (EncountersArea.EligibilityTrackingFeatureEnabledPractices.ContainsKey(_practiceID))
                    {
                        EncountersArea.EligibilityTrackingFeatureEnabledPractices[_practiceID] = false;

                    }
                    else
                    {
                        EncountersArea.EligibilityTrackingFeatureEnabledPractices.Add(_practiceID, false);
                    }
                }
            }
        }
    }
}
