/*
 * Builds and wires the encounter detail screen when the task loads. It creates the detail control
 * and turns the documents, workflow tasks, audit log and ICD summary plugins on or off from
 * software features, permissions and the loaded procedures. It then subscribes controller handlers
 * to the control's events, fills the control's lookup views from the general dataset, and binds
 * the encounter data. Column-changing handlers on the encounter and procedure tables raise
 * _checkClosingDateOverridePermissions when an approved encounter posted on or before the closing
 * date is edited. OnUnload undoes the subscriptions, detaches the plugins, reports _result and
 * disposes the controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Norvavo.Data.Records;
using Norvavo.IO.OpenPackaging;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Superbill.Windows.Tasks.Plugins.Task;
using Norvavo.Superbill.Windows.Tasks.PublicDirectoryService;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Newtonsoft.Json;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    public partial class EncounterDetailTaskController : GenericDetailTaskController, IDisposable
    {
        public override void OnLoadTask()
        {
            // _control and _detail reference the same new instance, and the rest of the class uses
            // _detail for the encounter-specific members.
            _control = _detail = new EncounterDetailControl(_practiceID, _encounterOptions);

            // workerComp stays false unless the section is a PracticeController whose
            // WorkCompClaims feature is on, and a false value disables the documents tab below.
            bool workerComp = false;

            // Feature flags are read only from a PracticeController section. In any other section,
            // code check and appointments keep the control's defaults and _allowAppointments is
            // not assigned here.
            if (Section is PracticeController)
            {
                _detail.AllowCodeCheck   = (Section as PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.ClaimStatus);
                workerComp               = (Section as PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.WorkCompClaims);
                _allowAppointments       = (Section as PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.EncountersFromClinicalVisits);
                _detail.AllowAppointments = _allowAppointments;
            }

            // The documents tab is built only when all of these hold: the encounter is being
            // edited or the workers' comp enhancements switch is on, the user has
            // AddEditEncounterDocument, and WorkCompClaims is allowed. If any of them fails, both
            // else branches disable documents instead of leaving an empty tab.
            if ((_editing || EncountersArea.WorkersCompEnhancements) && SystemSettingsController.HasPermission(SecurityPermission.AddEditEncounterDocument))
            {
                if (workerComp)
                {
                    GeneralParameters dmsParameters = new GeneralParameters();
                    dmsParameters.Add("RecordType", DMSRecordType.Encounter);
                    dmsParameters.Add("RecordID", _encounterID);
                    dmsParameters.Add("PracticeID", _practiceID);

                    _documentContainer = new DocumentContainerPlugin(dmsParameters, _detail.TabControl, "Documents");
                    // Editing inside the container requires the same AddEditEncounterDocument
                    // permission that gated its creation.
                    _documentContainer.EditSecurityPermissions = new SecurityPermissions(SecurityPermission.AddEditEncounterDocument);
                    AttachPluginControl(_detail.DocumentControlPluginPanel, _documentContainer);
                }
                else
                {
                    _detail.DocumentsEnabled = false;
                }
            }
            else
            {
                _detail.DocumentsEnabled = false;
            }

            // Workflow tasks are attached only to an encounter that is being edited, and only for
            // users who may view workflow tasks. Otherwise the tab is disabled.
            if (_editing && SystemSettingsController.HasPermission(SecurityPermission.ViewWorkflowTasks))
            {
                GeneralParameters dmsParameters = new GeneralParameters();
                dmsParameters.Add("RecordType", DMSRecordType.Encounter);
                dmsParameters.Add("RecordID", _encounterID);
                dmsParameters.Add("PracticeID", _practiceID);

                _userTaskContainer = new UserTaskContainerPlugin(dmsParameters, _detail.TabControl, "Tasks");
                AttachPluginControl(_detail.UserTaskControlPluginPanel, _userTaskContainer);
            }
            else
            {
                _detail.UserTasksEnabled = false;
            }

            if (SystemSettingsController.HasPermission(SecurityPermission.ViewEncounterLog))
            {
                // Any exception while building the audit plugin is caught inside the helper, which
                // marks the HTML plugin as unavailable instead of failing the load.
                CreateEncounterLogHTMLPlugin();

            }
            // isEncounterWithDualcodes also writes CanAddICDHTMLPlugin. Because of the &&
            // short-circuit, it is not called for a new encounter, and that flag then keeps its
            // earlier value.
            if (_editing && isEncounterWithDualcodes(_encounterData))
            {
                CreateICDDiagnosisSummaryHTMLPlugin();
                   
            }

            // Mode flags are set before _detail.OnLoadTask so the control's own load sees editing,
            // read-only and status.
            _detail.Editing = _editing;
            _detail.ForceReadOnly = _readOnly;
            _detail.EncounterStatus = _status;

            _detail.OnLoadTask();

            _detail.Save += Detail_Save;
            _detail.ConvertCodes += Detail_ConvertCodes;
            // The charges grid's SelectDiagnosis is routed to the same handler as the
            // control-level SelectDiagnosis that is subscribed further down.
            _detail._generalView.encounterChargesControl.SelectDiagnosis += Detail_SelectDiagnosis;
            _detail.SaveAndRebill += Detail_SaveAndRebill;

            // These worker subscriptions are removed in OnUnload before the worker is disposed.
            _duplicateBackgroundWorker.DoWork += Event_DuplicateBackgroundWorker_DoWork;
            _duplicateBackgroundWorker.RunWorkerCompleted += Event_DuplicateBackgroundWorker_RunWorkerCompleted;

            // AddShortcuts chooses the Ctrl+S binding from _editing, so _editing must already be
            // final here.
            AddShortcuts();


            // The same _closingDT drives the closing-date checks in the column-changing handlers.
            _detail.ClosingDate = _closingDT;

            // Register events
            _detail.SaveForReview += Detail_SaveForReview;
            _detail.SaveAsDraft += Detail_SaveAsDraft;
            _detail.Approve += Detail_Approve;
            _detail.Unapprove += Detail_Unapprove;
            _detail.Reject += Detail_Reject;
            _detail.Cancel += Detail_Cancel;
            _detail.PerformCodeCheck += Detail_PerformCodeCheck;

            _detail.ShowClaims += Detail_ShowClaims;
            _detail.CreateMessage += Detail_CreateMessage;
            _detail.ShowPatientDetail += Detail_ShowPatientDetail;
            _detail.ShowPatientSelect += Detail_ShowPatientSelect;
            _detail.OnPatientCleared += Detail_OnPatientCleared;
            _detail.CaseCleared += Detail_CaseCleared;
            _detail.ShowAppointmentSelect += Detail_ShowAppointmentSelect;
            _detail.AssignAppointment += Detail_AssignAppointment;
            _detail.OnAppointmentCleared += Detail_OnAppointmentCleared;
            _detail.ShowAppointmentDetail += Detail_ShowAppointmentDetail;
            _detail.ShowCaseDetail += Detail_ShowCaseDetail;
            _detail.ValidateEligibility += Detail_ValidateEligibility;
            _detail.ShowEligibilityReportPrimary += Detail_ShowEligibilityReportPrimary;
            _detail.ShowEligibilityReportSecondary += Detail_ShowEligibilityReportSecondary;
            _detail.ShowCaseSelect += Detail_ShowCaseSelect;
            _detail.ShowAuthorizationDetail += Detail_ShowAuthorizationDetail;
            _detail.ShowAuthorizationSelect += Detail_ShowAuthorizationSelect;
            // Editing is assigned again with the same value it received above.
            _detail.Editing = _editing;
            _detail.AssignPatient += Detail_AssignPatient;
            _detail.SelectPatient += Detail_SelectPatient;
            _detail.RequestLastUsedDiagnoses += Detail_RequestLastUsedDiagnoses;
            _detail.FeeRequest += Detail_FeeRequest;
            _detail.SelectProcedure += Detail_SelectProcedure;
            _detail.SelectDiagnosis += Detail_SelectDiagnosis;
            _detail.ShowReferringPhysicianDetail   += Detail_ShowReferringPhysicianDetail;
            _detail.ShowSupervisingPhysicianDetail += Detail_ShowSupervisingPhysicianDetail;
            _detail.ShowReferringPhysicianSelector += Detail_ShowReferringPhysicianSelector;
            _detail.ShowSupervisingPhysicianSelector += Detail_ShowSupervisingPhysicianSelector;
            _detail.DateOfServiceChanged += Detail_DateOfServiceChanged;
            _detail.ProcedureDateOfServiceChanged += Detail_ProcedureDateOfServiceChanged;
            _detail.ShowPayment += Detail_ShowPayment;
            _detail.SelectTabPage += Event_SelectTabPage;

            // Professional lookups are set before the early return, so the control gets them even
            // when no encounter data is loaded.
            _detail.ProfessionalLookupData = _profLookupData;

            // With no encounter data the method stops here. Lookup views, data binding, the title,
            // the closing prompt, the column-changing handlers and base.OnLoadTask are all
            // skipped.
            if (_encounterData == null)
                return;

            _detail.PayerColumns = FetchColumnData("Encounter Payers");

            // Each lookup table is optional, and a missing table leaves the matching control
            // property unset.
            if (_generalData.Tables.Contains(_DoctorsTable))
            {
                _detail.Doctors = _generalData.Tables[_DoctorsTable].DefaultView;
            }
            if (_generalData.Tables.Contains(_SchedulingTable))
            {
                _detail.SchedulingDoctors = _generalData.Tables[_SchedulingTable].DefaultView;
            }
            if (_generalData.Tables.Contains(_PTATable))
            {
                _detail.PTADoctors = _generalData.Tables[_PTATable].DefaultView;
            }
            if (_generalData.Tables.Contains(_SupervizingTable))
            {
                _detail.Supervizing = _generalData.Tables[_SupervizingTable].DefaultView;
            }
            if (_generalData.Tables.Contains(_ServiceLocationsTable))
            {
                _detail.ServiceLocations =      _generalData.Tables[_ServiceLocationsTable].DefaultView;
            }

            if (_generalData.Tables.Contains(_ProcedureModifierTable))
            {
                _detail.ProcedureModifiers      = _generalData.Tables[_ProcedureModifierTable].DefaultView;
            }

            if (_generalData.Tables.Contains(_POSTable))
            {
                _detail.PlacesOfService =       _generalData.Tables[_POSTable].DefaultView;
            }

            if (_generalData.Tables.Contains(_ICDModeTable))
            {
                _detail.ICDmode = _generalData.Tables[_ICDModeTable].DefaultView;
            }

            if (_generalData.Tables.Contains(_PaymentMethodTable))
            {
                _detail.PaymentMethod = _generalData.Tables[_PaymentMethodTable].DefaultView;
            }
            
            if (_generalData.Tables.Contains(_CategoriesTable))
            {
                _detail.PaymentCategory = _generalData.Tables[_CategoriesTable].DefaultView;
            }

            if (_generalData.Tables.Contains(_EDINoteReferenceTypesTable))
            {
                // The table is copied so the added column and "None" row do not alter the table
                // held in _generalData.
                DataTable packaged = _generalData.Tables[_EDINoteReferenceTypesTable].Copy();

                // Only the None row is given SortOrder 1, so the SortOrder DESC views below list
                // it first. Code must accept nulls because that row carries DBNull as its code.
                packaged.Columns.Add("SortOrder", typeof(int));
                packaged.Columns["SortOrder"].DefaultValue = 0;
                packaged.Columns["Code"].AllowDBNull = true;

                DataRow none = packaged.NewRow();
                none["Code"] = DBNull.Value;
                none["Definition"] = "None";
                none["SortOrder"] = 1;
                // The None row is flagged for both claim forms, so it appears in both the CMS-1500
                // and UB-04 lists.
                none["DisplayCMS1500"] = 1;
                none["DisplayUB04"] = 1;

                packaged.Rows.Add(none);

                DataView result = new DataView(packaged);
                result.Sort = "SortOrder DESC";

                // Two separate views over one copied table give each editor its own sort and
                // position while sharing the same rows.
                DataView result2 = new DataView(packaged);
                result2.Sort = "SortOrder DESC";

                _detail.EDINoteReferenceTypeCMS1500 = result;
                _detail.EDINoteReferenceTypeUB04 = result2;


            }

            // Encounter modes are built locally rather than read from the general dataset.
            _detail.EncounterModes = CreateEncounterModesDataView();

            _detail.Data = _encounterData;

            // Update the window title

            string patientName          = String.Empty;
            string patientPronoun       = string.Empty;

            // For a blank encounter the title gets an empty name and pronoun, and PatientID is not
            // read from the data.
            if (!_blankEncounterData)
            {
                // Row 0 of the encounter table is treated as the encounter header, so the table
                // must hold at least one row here.
                DataRow row =           _encounterData.Tables[_EncounterTable].Rows[0];
                patientName =           (string) row["PATIENTDISPLAYNAME"];
                PatientID =             (int) row["PatientID"];
                // The date of birth is formatted with the invariant culture and zero-padded, so
                // month 3, day 7 gives "03/07/" followed by the four-digit year. A null DOB gives
                // an empty string.
                _patientDOB =           (!row.IsNull("patientDOB")) ? Convert.ToDateTime(row["patientDOB"]).ToString("MM/dd/yyyy",CultureInfo.InvariantCulture) : string.Empty;
                // The Pronoun column is optional. When it is absent or DBNull, the pronoun stays
                // empty.
                if (_encounterData.Tables[_EncounterTable].Columns.Contains("Pronoun"))
                {
                    if (!Convert.IsDBNull(row["Pronoun"]))
                        patientPronoun      = Convert.ToString(row["Pronoun"]);
                }
            }

            UpdateTitle(patientName, _patientID, patientPronoun, _patientDOB);


            // Alerts are shown only for a positive patient id, so an encounter with no patient
            // shows none.
            if (_patientID > 0)
            {
                DisplayPatientAlerts(_patientID);
            }

            // Ctrl+Tab and Ctrl+Shift+Tab step through the detail control's tabs, and both also
            // appear under the window menu.
            ShortcutEntry tabNext = new ShortcutEntry("Ne&xt Tab", new EventHandler(Event_TabNext), (Shortcut)(Keys.Control | Keys.Tab), new ShortcutLocation("menubar", "window", "next-tab"));
            ShortcutEntry tabPrevious = new ShortcutEntry("&Previous Tab", new EventHandler(Event_TabPrevious), (Shortcut)(Keys.Control | Keys.Shift | Keys.Tab), new ShortcutLocation("menubar", "window", "previous-tab"));

            base.RegisterShortcut(tabNext);
            base.RegisterShortcut(tabPrevious);

            // The filter is keyed by the upper-cased name "ENCOUNTER" and names the AddOns and
            // AmountPaid columns. It is handed to ClosingMessage together with the encounter,
            // diagnosis and procedure data sources.
            Dictionary<string, List<string>> tableFilter = new Dictionary<string, List<string>>
                                                          {
                                                              {"Encounter".ToUpper(), new List<string>(new[] {"AddOns", "AmountPaid"})}
                                                          };

            // The prompt caption uses the active form's title, or the application name when no
            // form is active.
            string formName = Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"];
            ClosingMessage closingMessage = new ClosingMessage(PROMP_CANCEL_TASK, formName, this.Control, DialogResult.Yes, new[] { _detail.EncounterDataSource, _detail.DiagnosisDataSource, _detail.ProcedureDataSource }, tableFilter);
            closingMessage.ShowMessage = true;

            // The save handlers set ShowMessage to false before calling Close, so this prompt is
            // skipped after a successful save.
            base.ClosingMessage = closingMessage;

            ShowHidePaymentInfo();
            _detail._generalView.encounterChargesControl.ResolveProcDescription = _encounterOptions.ShowProcedureDescription;
            _detail._generalView.encounterChargesControl.ResolveDiagnDescription = _encounterOptions.ShowDiagnosisDescription;
            _detail._generalView.encounterChargesControl.DefaultRevenueCodeID = _encounterOptions.DefaultRevenueCodeID;
            _detail._generalView.encounterChargesControl.PracticeID = _practiceID;
            _detail._generalView.encounterChargesControl.TimeFormat = _encounterOptions.EOTimeFormat;
            _detail.AutopopulateCopay = _encounterOptions.AutopopulateCopay;

            // The claim type row is visible when the option is on and either the encounter is
            // being edited or institutional billing is enabled. The &= keeps the editor disabled
            // whenever institutional billing is off. For example, a new encounter with billing off
            // hides the row, while an edited one shows it but disabled.
            bool claimTypeVisible = _encounterOptions.ClaimTypeVisible && (_editing || CustomerSettingsController.Instance.InstitutionalBillingEnabled);
            _detail._generalView.ClaimTypeEdit.Enabled &= CustomerSettingsController.Instance.InstitutionalBillingEnabled;
            _detail._generalView.ClaimTypeLayoutItem.Visibility = claimTypeVisible ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;

            // Medical-office notes behaviour is on only for the MedicalOffice dashboard type, and
            // HandleNotesFields applies it right after.
            _detail.BehaviorNotesFieldsMedicalOfficeBehavior = _encounterOptions.DashboardTypeID == (int) DashboardType.MedicalOffice;
            _detail.HandleNotesFields();

            // These handlers are subscribed after the data is bound. OnUnload removes them when
            // _encounterData is not null.
            _encounterData.Tables[_EncounterTable].ColumnChanging += EncounterTable_ColumnChanging;
            _encounterData.Tables[_ProceduresTable].ColumnChanging += EncounterProcedureTable_ColumnChanging;

            _detail.DeregisterReregisterEditValueChangedEvent();

            // The base load runs last, after the control is fully configured and wired.
            base.OnLoadTask();
        }

        /// <summary>
        /// The table holds two fixed rows, and the only difference between their Code and Name
        /// values is the hyphen in "In-Office".
        /// </summary>
        private DataView CreateEncounterModesDataView()
        {
            DataTable encounterModes = new DataTable() { TableName = "EncounterModes" };
            encounterModes.Columns.Add("Code", typeof(string));
            encounterModes.Columns.Add("Name", typeof(string));

            encounterModes.Rows.Add(new object[] { "In-Office", "In Office" });
            encounterModes.Rows.Add(new object[] { "Telehealth", "Telehealth" });

            return new DataView(encounterModes);
        }

        /// <summary>
        /// The audit page path is built from the customer, practice, audit type, encounter id and
        /// the local time zone's standard name, then wrapped in a login URL. GetAuthUrl is also
        /// handed to the plugin as a method group. Any exception clears CanAddHTMLPlugin and lets
        /// the form load without the log.
        /// </summary>
        private void CreateEncounterLogHTMLPlugin()
        {
            try
            {
                _auditEncounterLog = new LegacyHtml5Plugin(GetAuthUrl($"/audit/page/{SystemSettingsController.CustomerId}/{_practiceID.ToString()}/{_auditType}/{_encounterID}?TimeZone={TimeZone.CurrentTimeZone.StandardName}"), GetAuthUrl);
                _auditEncounterLog.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;

                AttachPluginControl(_detail.LogControlPluginPanel, _auditEncounterLog);
            }
            catch (Exception )
            {
                _detail.CanAddHTMLPlugin = false;
            }
        }

        private string GetAuthUrl()
        {
            // A null redirect is formatted by string.Format as an empty string, so the URL ends
            // with "Redirect=".
            return GetAuthUrl(null);
        }

        /// <summary>
        /// The base address comes from the directory entry named K3.Web.Audit. The token is the
        /// first cell of the first row of the broker's response, and the redirect is appended after
        /// "&amp;Redirect=". If the token request fails, the error goes to ExceptionHandler and the
        /// method returns null.
        /// </summary>
        private string GetAuthUrl(string redirect)
        {
            string url;
            new PublicDirectoryServiceRepository().TryGetServiceAddressByName("K3.Web.Audit", out url);

            string authUrlTemplate = url + "/login/index?Token={0}&Redirect={1}";
            IAuthenticationBroker broker = BrokerFactory.GetAuthenticationBroker();
            QueryServiceResponse serviceResponse = broker.GetAuthenticationToken();
            if (!serviceResponse.Success)
            {
                ExceptionHandler.HandleServiceResponseError(serviceResponse, string.Empty, false);
                return null;
            }
            string authToken = serviceResponse.Data.Tables[0].Rows[0][0].ToString();

            return string.Format(authUrlTemplate, authToken, redirect);
        }

        /// <summary>
        /// The ICD summary page is addressed by the encounter GUID. Success sets ICDTabAdded, and
        /// any exception clears both ICD flags so the control does not expect the tab.
        /// </summary>
        private void CreateICDDiagnosisSummaryHTMLPlugin()
        {
            try
            {
                string encdiagictcoummaryurl = string.Format("/icd-converter-ui/#/converter/summary/encounter/{0}", _encounterGuid);

                _icdDiagnosisSummary =
                    new GalvatronHtml5Plugin(_practiceID,
                        encdiagictcoummaryurl, false);
                _icdDiagnosisSummary.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;

                AttachPluginControl(_detail.ICDControlPluginPanel, _icdDiagnosisSummary);

                _detail.ICDTabAdded = true;
            }
            catch (Exception )
            {
                _detail.CanAddICDHTMLPlugin = false;
                _detail.ICDTabAdded = false;
            }
        }

        /// <summary>
        /// Returns true when at least one procedure row has both EncounterDiagnosisID1 and
        /// EncounterDiagnosisID5 set. A row with pointers 1 to 4 filled and 5 null does not count.
        /// The result is also stored in CanAddICDHTMLPlugin.
        /// </summary>
        public bool isEncounterWithDualcodes(DataSet encounterData)
        {
            var eligibleProcs = encounterData.Tables[_ProceduresTable].Select("EncounterDiagnosisID1 is NOT NULL AND EncounterDiagnosisID5 is NOT NULL");
            bool isEligible = eligibleProcs.Length > 0;
            _detail.CanAddICDHTMLPlugin = isEligible;
            return isEligible;
        }

        /// <summary>
        /// For a new encounter Ctrl+S saves a draft. When editing, Ctrl+S does a full save and
        /// Ctrl+D saves a draft. The remaining five shortcuts are registered in both cases.
        /// </summary>
        private void AddShortcuts()
        {
            if (_editing==false)
            {
                base.RegisterShortcut(new ShortcutEntry(Detail_SaveAsDraft,Shortcut.CtrlS,typeof(ShortcutButton)));
            }
            else
            {
                base.RegisterShortcut(new ShortcutEntry(Detail_Save, Shortcut.CtrlS, typeof(SaveButton)));
                base.RegisterShortcut(new ShortcutEntry(Detail_SaveAsDraft, Shortcut.CtrlD, typeof(ShortcutButton)));
            }
            base.RegisterShortcut(new ShortcutEntry(Detail_SaveForReview, Shortcut.CtrlR, typeof(ShortcutButton)));
            base.RegisterShortcut(new ShortcutEntry(Detail_Approve, Shortcut.CtrlA, typeof(ShortcutButton)));
            base.RegisterShortcut(new ShortcutEntry(Detail_PerformCodeCheck, Shortcut.CtrlK, typeof(ShortcutButton)));
            base.RegisterShortcut(new ShortcutEntry(Detail_SaveAndRebill, Shortcut.CtrlB, typeof(ShortcutButton)));
            base.RegisterShortcut(new ShortcutEntry(Detail_Unapprove, Shortcut.CtrlU, typeof(ShortcutButton)));
        }

        /// <summary>
        /// A change to any column of any procedure row is checked. The encounter header's posting
        /// date is compared by date only against the closing date. For an approved encounter, a
        /// posting date on the closing day sets the flag, while the day after does not.
        /// </summary>
        private void EncounterProcedureTable_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            DataRow row = _encounterData.Tables[_EncounterTable].Rows[0];

            if (_status == EncounterStatus.Approved && _closingDT.isSet)
            {
                if (Convert.ToDateTime(row["PostingDate"]).Date <= _closingDT.Date.Date)
                {
                    _checkClosingDateOverridePermissions = true;
                }
            }
        }

        /// <summary>
        /// Same closing-date test as the procedure handler, but only a change to AmountPaid counts.
        /// The column name is compared case-insensitively through ToUpper.
        /// </summary>
        private void EncounterTable_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            DataRow row = _encounterData.Tables[_EncounterTable].Rows[0];

            if (_status == EncounterStatus.Approved && _closingDT.isSet)
            {
                if (Convert.ToDateTime(row["PostingDate"]).Date <= _closingDT.Date.Date && e.Column.ColumnName.ToUpper() == "AMOUNTPAID")
                {
                    _checkClosingDateOverridePermissions = true;
                }
            }
        }

        /// <summary>
        /// Only the first row of the first table is read. A revenue code that does not parse as an
        /// int, including DBNull, becomes 0, and a DBNull EOCheckCodesOnApproval counts as false. A
        /// DBNull in any other cast column throws, is passed to ExceptionHandler, and leaves
        /// _encounterOptions unchanged, as does a failed response or null data.
        /// </summary>
        private void LoadEncounterOptionData(QueryServiceResponse encounterOptionResp)
        {
            try
            {
                if (encounterOptionResp.Success && encounterOptionResp.Data != null)
                {
                    DataRow encounterOption     = encounterOptionResp.Data.Tables[0].Rows[0];

                    int defaultRevenueCode;
                    if (!Int32.TryParse(encounterOption["EODefaultRevenueCodeID"].ToString(), out defaultRevenueCode))
                    {
                        defaultRevenueCode = 0;
                    }

                    _encounterOptions = new EncounterOptions(
                        encounterOption["EOSchedulingProviderID"],
                        encounterOption["EORenderingProviderID"],
                        encounterOption["EOSupervisingProviderID"],
                        encounterOption["EOServiceLocationID"],
                        encounterOption["PlaceOfServiceCode"],
                        (bool) encounterOption["EOShowProcedureDescription"],
                        (bool) encounterOption["EOShowDiagnosisDescription"],
                        (bool) encounterOption["EOPopulateCopay"],
                        (int) encounterOption["DashboardTypeID"],
                        (int) encounterOption["EOClaimTypeDefaultID"],
                        (bool) encounterOption["EOClaimTypeVisible"],
                        defaultRevenueCode,
                        encounterOption["SupervisingProviderDisplayName"].ToString(),
                        !Convert.IsDBNull(encounterOption["EOCheckCodesOnApproval"]) && (bool)encounterOption["EOCheckCodesOnApproval"],
                        (bool)encounterOption["EnableEligibilityInfoOnEncounter"],
                        (bool)encounterOption["EnableAutoEligibilityCheckOnEncounter"],
                        (int)encounterOption["EOTimeFormat"],
                        (bool)encounterOption["EOShowOrphanDxCode"]);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Teardown order: dispose the closing prompt, unhook and dispose the worker, remove the
        /// column handlers, detach the plugins, then report _result before disposing the controller
        /// and unloading the base.
        /// </summary>
        protected override void OnUnload()
        {
            base.ClosingMessage?.Dispose();
            _duplicateBackgroundWorker.DoWork                   -= Event_DuplicateBackgroundWorker_DoWork;
            _duplicateBackgroundWorker.RunWorkerCompleted       -= Event_DuplicateBackgroundWorker_RunWorkerCompleted;
            _duplicateBackgroundWorker.Dispose();
            if (_encounterData != null)
            {
                _encounterData.Tables[_EncounterTable].ColumnChanging -= EncounterTable_ColumnChanging;
                _encounterData.Tables[_ProceduresTable].ColumnChanging -= EncounterProcedureTable_ColumnChanging;
            }
            DetachPluginControl(_documentContainer);
            DetachPluginControl(_userTaskContainer);
            DetachPluginControl(_icdDiagnosisSummary);

            if (_auditEncounterLog != null)
            {
                _auditEncounterLog.SwitchTo -= OnSwitchTo;
            }

            OnResult(new ResultObject(_result));

            Dispose();
            base.OnUnload();
        }

        private void Event_TabNext(object sender, EventArgs args)
        {
            _detail.TabNext();
        }

        private void Event_TabPrevious(object sender, EventArgs args)
        {
            _detail.TabPrevious();
        }

        private void Detail_Cancel(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The user confirms first, and the encounter is saved with Reviewed status. Rebilling
        /// happens only after a successful save. A declined prompt or a failed save leaves the task
        /// open.
        /// </summary>
        private void Detail_SaveAndRebill(object sender, EventArgs e)
        {
            if (DialogResult.Yes != MessageBoxHelper.ShowMessage(PROMPT_REBILL_ENCOUNTER, MessageBoxIcon.Question, MessageBoxButtons.YesNo))
            {
                return;
            }

            if (!SaveEncounterDetail(EncounterStatus.Reviewed))
            {
                return;
            }

            RebillEncounter(_encounterID);

            if (base.ClosingMessage != null)
            {
                base.ClosingMessage.ShowMessage = false;
            }

            Close();
        }
        private void Detail_Save(object sender, EventArgs e)
        {
            // _isSaveClick is raised before saving, so SaveEncounterDetail runs with it set.
            _isSaveClick = true;
            if (!SaveEncounterDetail())
            {
                return;
            }

            // After a new encounter is saved, another new encounter detail task is started before
            // this one closes.
            if (!_editing)
            {
                StartNewEncounterDetailTask();
            }

            if (base.ClosingMessage != null)
            {
                base.ClosingMessage.ShowMessage = false;
            }

            Close();
        }

        /// <summary>
        /// Missing lower-level diagnosis codes stop the conversion with an error list. A new
        /// encounter is first saved as a draft with _isNewEncounterConvertCodes raised only around
        /// that call, and _result decides whether to switch to the conversion task.
        /// </summary>
        private void Detail_ConvertCodes(object sender, ResultEventArgs e)
        {
            // Check for missing diagnosis codes at the lower level and inform the user
            ArrayList missingFactors;
            ValidateDiagCodes(out missingFactors);

            if (missingFactors.Count > 0)
            {
                DisplayErrors(missingFactors);
                return;
            }
            if (_editing == false)
            {
                _isNewEncounterConvertCodes = true;
                Detail_SaveAsDraft(sender, e);
                _isNewEncounterConvertCodes = false;

                if (_result)
                {
                    SwitchToCodeConvertTask();
                }
            }
            else
            {
                SwitchToCodeConvertTask();
            }
        }

        /// <summary>
        /// Ignore refreshes the dataset and leaves isCancel false. Yes saves a draft for a new
        /// encounter, then switches and sets isCancel true; if the draft save fails it sets
        /// isCancel true without switching. Cancel sets isCancel true, and any other result leaves
        /// it false.
        /// </summary>
        public void ShowConvertCodes(out bool isCancel, Object sender, EventArgs e)
        {
            isCancel = false;
            using (ConverttoICD10Dialog dlg = new ConverttoICD10Dialog())
            {
                dlg.codeConversionMessage.Text = _detail.CodeConvertDiaglogMessage;

                dlg.ShowDialog();
                if (dlg.DialogResult == DialogResult.Ignore)
                {
                    _detail.UpdateDataSet();
                }
                if (dlg.DialogResult == DialogResult.Yes)
                {
                    if (_editing == false)
                    {
                        _isNewEncounterConvertCodes = true;
                        Detail_SaveAsDraft(sender, e);
                        _isNewEncounterConvertCodes = false;

                        if (!_result)
                        {
                            isCancel = true;
                            return;
                        }
                    }
                    SwitchToCodeConvertTask();
                    isCancel = true;
                }
                if (dlg.DialogResult == DialogResult.Cancel)
                    isCancel = true;
            }
        }

        /// <summary>
        /// The whole encounter dataset is sent to the broker, but only the procedures table accepts
        /// its changes. If the broker throws, AcceptChanges is skipped, the procedure rows stay
        /// pending, and the finally block still restores the cursor.
        /// </summary>
        public void SaveEncounterProcedure()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IEncounterBroker broker = BrokerFactory.GetEncounterBroker();
                broker.UpdateEncounterProcedure(_encounterData);
                _encounterData.Tables[_ProceduresTable].AcceptChanges();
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
    }
}
