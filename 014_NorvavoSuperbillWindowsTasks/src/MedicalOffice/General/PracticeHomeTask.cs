/*
 * Builds and drives the medical office home dashboard. At load it picks an XSLT template by report
 * permission and fetches dashboard data from the broker into a cached DataSet whose "links" table
 * holds to-do, workflow and chart rows. It renders the result through either a legacy HTML control
 * or an HTML5 control, chosen in the constructor. Clicks on section:id links look up that cached
 * table to open a task or refuse access, and action:name links toggle the chart, refresh to-do
 * counts or handle the OS upgrade warning. Once the document completes, chart markup is captured
 * and the saved chart preference is applied. With report permission, a BackgroundWorker then
 * fetches key indicators and writes them into month, quarter and year panels.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Configuration;
using System.Drawing.Imaging;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Dashboard;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Superbill.Windows.Tasks.Extensions;
using Convert = System.Convert;
using Norvavo.Superbill.Windows.Tasks.Configuration;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.General
{
    /// <summary>
    /// Task controller that cannot be closed. It keeps per-instance permission flags, counts and
    /// the cached dashboard DataSet, and link handling depends on all of these. Most HTML reads and
    /// writes branch on which of the two renderer fields is set.
    /// </summary>
    [TaskName("Medical Office Practice Home")]
    public class PracticeHomeTask : GenericTaskController
    {
        /// <summary>
        /// Values written into the user's dashboard preference to record which chart is shown.
        /// LoadPreferences compares against them and SavePreferences stores one of them.
        /// </summary>
        private const string DASHBOARD_CHART_TYPE_DRO = "DRO";
        private const string DASHBOARD_CHART_TYPE_INCOME = "INCOME";
        /// <summary>
        /// Static, so the monitor taken in UpdateDashboardKeyIndicators is shared by every instance
        /// of this task, not just the current one.
        /// </summary>
        private static object locker = new object();

        /// <summary>
        /// Runs the slow key-indicator query off the UI thread. Its handlers are attached in
        /// InitDashboardBackgroundWorker and detached again in OnUnload.
        /// </summary>
        private BackgroundWorker _dashboardBackgroundWorker = new BackgroundWorker();
        private IDashboardBroker _broker = BrokerFactory.GetDashboardBroker();
        /// <summary>
        /// Path.GetTempFileName creates a zero-byte temp file and returns its path. Appending a
        /// GUID and .html gives a distinct per-instance path, which the LoadFromLocal option writes
        /// the rendered dashboard to and the finalizer deletes.
        /// </summary>
        private readonly string _localDashboardPath = Path.GetTempFileName() + Guid.NewGuid() + ".html";

        public override string Title
        {
            get { return "Practice Home"; }
        }

        /// <summary>
        /// Raised from HTML_LinkClicked just before the base class switches to the task that a
        /// to-do or workflow link points at.
        /// </summary>
        public EventHandler<ShortcutEntryEventArgs> ShortcutClicked;

        private int _practiceId;
        /// <summary>
        /// These permission flags are evaluated once in the constructor. They decide which to-do
        /// rows get created and whether each workflow row is stored as securityBlocked.
        /// </summary>
        private bool _reportsAllowed = false;
        private bool _dashboardReportsAllowed = false;
        private bool _enterContactInfoAllowed = false;
        private bool _addOneOrMoreProvidersAllowed = false;
        private bool _setupProvidersWithoutNumbersAllowed = false;
        private bool _setupGroupNumbersAllowed = false;
        private bool _findAppointmentsAllowed = false;
        private bool _submitDraftEncountersAllowed = false;
        private bool _reviewRejectedEncountersAllowed = false;
        private bool _processMobileEncountersAllowed = false;
        private bool _newPatientAllowed = false;
        private bool _findPatientAllowed = false;
        private bool _newAppointmentAllowed = false;
        private bool _readDailyCalendarAllowed = false;
        private bool _readWeeklyCalendarAllowed = false;
        private bool _readMonthlyCalendarAllowed = false;
        private bool _newEncounterAllowed = false;
        private bool _findEncounterAllowed = false;
        private bool _settingsAllowed = false;
        private bool _patientStatementsSendingAllowed = false;

        /// <summary>
        /// Set under the shared lock the first time key indicators are rendered, so any later
        /// completion leaves the panels and the links table unchanged.
        /// </summary>
        private bool _KILoaded = false;

        /// <summary>
        /// Written by GetDashboardData on first load and by UpdateToDoList on refresh, and read by
        /// RefreshToDoList. A count whose gating conditions fail is not reassigned and keeps its
        /// previous value, which starts at zero.
        /// </summary>
        private int _draftEncounterCount = 0;
        private int _rejectedEncounterCount = 0;
        private int _mobileEncounterCount = 0;
        private int _scheduledAppointmentCount = 0;
        private int _totalTasksCount = 0;
        private int _todayCount = 0;
        private int _overdueCount = 0;

        /// <summary>
        /// Normally only one of these is non-null. Methods branch on _htmlControl != null to choose
        /// the legacy DOM path or the HTML5 script path.
        /// </summary>
        private GenericHtmlControl _htmlControl = null;
        private GenericHtml5Control _html5Control = null;
        /// <summary>
        /// Chart markup captured from the page after the document completes, so SwitchToDROChart
        /// and SwitchToIncomeChart can restore the container they previously emptied.
        /// </summary>
        private string _dashboardChartDROHtml;
        private string _dashboardChartIncomeHtml;
        /// <summary>
        /// Image sources for the chart toggle button, set at the end of GetDashboardData: remote
        /// PNG images for the HTML5 control, extracted resource files for the legacy control.
        /// </summary>
        private string _chart_toggle_file1;
        private string _chart_toggle_file2;
        private int _eligibilityIssueEncounterCount = 0;
        private int _eligibilityIssueClaimCount = 0;
        private int _patientStatementsToSendCount;

        /// <summary>
        /// Chooses the renderer and evaluates every permission once. When the HTML5 dashboard
        /// setting is on, the HTML5 control is created with a callback that drops it and builds a
        /// legacy control instead.
        /// </summary>
        public PracticeHomeTask(int practiceId)
        {
            _practiceId = practiceId;
            SetCloseable(false);

            if (SystemSettingsController.UseHtml5Dashboard())
            {
                _html5Control = GenericHtml5Control.NewInstance(e => {
                    _html5Control = null;
                    _htmlControl = new GenericHtmlControl();
                });
            }
            else
            {
                _htmlControl = new GenericHtmlControl();
            }

            // _control takes whichever renderer is set at this moment. If the NewInstance callback
            // already ran, _html5Control is null here and the legacy control becomes the task's
            // control.
            _control = _html5Control != null ? _html5Control : (GenericControl)_htmlControl;
            // Reports count as allowed if any report permission is held, while the dashboard chart
            // and indicator area needs the single Reports permission. The two flags are used
            // separately later on.
            _reportsAllowed = SystemSettingsController.HasAnyPermission(SystemSettingsController.ReportPermissions);
            _dashboardReportsAllowed = SystemSettingsController.HasPermission(SecurityPermission.Reports);
            _enterContactInfoAllowed = SystemSettingsController.HasPermission(SecurityPermission.PracticeDetailModify);
            // Composite rules: adding providers needs both new-detail and browser-delete rights,
            // and setting up provider numbers needs new-detail plus number-update.
            _addOneOrMoreProvidersAllowed = SystemSettingsController.HasPermission(SecurityPermission.ProviderDetailNew) &&
                                            SystemSettingsController.HasPermission(SecurityPermission.ProviderBrowserDelete);
            _setupProvidersWithoutNumbersAllowed = SystemSettingsController.HasPermission(SecurityPermission.ProviderDetailNew) &&
                                                 SystemSettingsController.HasPermission(SecurityPermission.ProviderNumberBrowserUpdate);
            // Group numbers need view plus either update or accept. For example, view and accept
            // without update still allows the to-do row.
            _setupGroupNumbersAllowed = SystemSettingsController.HasPermission(SecurityPermission.GroupNumberBrowserView) &&
                                        (SystemSettingsController.HasPermission(SecurityPermission.GroupNumberBrowserUpdate) ||
                                         SystemSettingsController.HasPermission(SecurityPermission.GroupNumberBrowserAccept));
            _findAppointmentsAllowed = SystemSettingsController.HasPermission(SecurityPermission.AppointmentBrowserView);
            _submitDraftEncountersAllowed = SystemSettingsController.HasPermission(SecurityPermission.EncounterBrowserView) &&
                                            SystemSettingsController.HasPermission(SecurityPermission.EncounterBrowserSubmitDrafts);
            // Rejected and mobile encounter rows share the rejected-or-bounced review requirement.
            // The first is additionally gated by encounter browser view, the second by the
            // mobile-processing permission.
            _reviewRejectedEncountersAllowed = SystemSettingsController.HasPermission(SecurityPermission.EncounterBrowserView) &&
                                               (SystemSettingsController.HasPermission(
                                                   SecurityPermission.EncounterBrowserReviewRejected) ||
                                                SystemSettingsController.HasPermission(
                                                    SecurityPermission.EncounterBrowserReviewBounced));
            _processMobileEncountersAllowed = SystemSettingsController.HasPermission(SecurityPermission.EncounterBrowserProcessMobileEncounters) &&
                                              (SystemSettingsController.HasPermission(
                                                   SecurityPermission.EncounterBrowserReviewRejected) ||
                                                SystemSettingsController.HasPermission(
                                                    SecurityPermission.EncounterBrowserReviewBounced));
            _newPatientAllowed = SystemSettingsController.HasPermission(SecurityPermission.PatientDetailNew);
            _findPatientAllowed = SystemSettingsController.HasPermission(SecurityPermission.PatientBrowserView);
            _newAppointmentAllowed = SystemSettingsController.HasPermission(SecurityPermission.AppointmentDetailNew);
            _readDailyCalendarAllowed = SystemSettingsController.HasPermission(SecurityPermission.CalendarDailyView);
            _readWeeklyCalendarAllowed = SystemSettingsController.HasPermission(SecurityPermission.CalendarWeeklyView);
            _readMonthlyCalendarAllowed = SystemSettingsController.HasPermission(SecurityPermission.CalendarMonthlyView);
            _newEncounterAllowed = SystemSettingsController.HasPermission(SecurityPermission.EncounterBrowserNew);
            _findEncounterAllowed = SystemSettingsController.HasPermission(SecurityPermission.EncounterBrowserView);
            // Settings are reachable when the user holds any one of these view permissions.
            _settingsAllowed = SystemSettingsController.HasAnyPermission(new SecurityPermissions(SecurityPermission.AdminSystemConfigurationView,
                                                                                                 SecurityPermission.ProviderDetailViewGeneral,
                                                                                                 SecurityPermission.ProviderDetailViewServices,
                                                                                                 SecurityPermission.GroupNumberDetailView,
                                                                                                 SecurityPermission.HoursOfOperationDetailView,
                                                                                                 SecurityPermission.ClaimSettingsDetailView,
                                                                                                 SecurityPermission.InsuranceCompanyDetailView,
                                                                                                 SecurityPermission.VerificationSettingsView));
            _patientStatementsSendingAllowed = SystemSettingsController.HasPermission(new SecurityPermissions(SecurityPermission.PatientStatementsWizardSendPatientStatements,
                                                                                                              SecurityPermission.PatientStatementsWizardPreviewStatements));
        }

        /// <summary>
        /// Loads the template, prepares the data document and starts rendering. The base load is
        /// called afterwards even when the template could not be loaded.
        /// </summary>
        public override void OnLoadTask()
        {
            // The full template is used only with the Reports permission; every other user gets
            // the restricted template.
            XmlDocument templateDoc = LoadDocumentFromResource(this.GetType(), _dashboardReportsAllowed ? "PracticeHome.xslt" : "PracticeHomeRestricted.xslt");
            if (templateDoc != null)
            {
                //clean up template excuding elements and removing them from the transformed html
                if (CustomerSettingsController.IsQuestCustomer) {
                    XmlNode tagQuest = templateDoc.SelectSingleNode("//a[@href='https://helpme.velvato.com/Velvato_PM/03_Dashboard_Overview/Payment_Velocity_and_Dashboard_Charts']");
                    if (tagQuest != null)
                    {
                        // The cell after the anchor's container is centered before the container
                        // is emptied, because RemoveAll strips all children and attributes of the
                        // parent. The sibling must carry an align attribute for this assignment to
                        // work.
                        tagQuest.ParentNode.NextSibling.Attributes["align"].Value = "center";
                        //remove dashboard icon
                        tagQuest.ParentNode.RemoveAll();
                    }
                }

                // GetDashboardData returns null when the broker call fails before the DataSet is
                // created. An empty DataSet named dashboard is substituted so the XML still has a
                // root element for AddBrowserTypeToXml.
                DataSet bindingDoc = GetDashboardData();
                XmlDocument dataDoc = new XmlDocument();
                dataDoc.LoadXml((bindingDoc ?? new DataSet("dashboard")).GetXml());
                AddBrowserTypeToXml(dataDoc);
                LoadHtmlDashboardData(templateDoc, dataDoc);
            }
            else
            {
                // Without a template nothing is rendered; the failure is only logged silently.
                ExceptionHandler.HandleExceptionSilent(new ApplicationException("Couldn't load embedded resource. White screen will be shown."));
            }

            base.OnLoadTask();
        }

        /// <summary>
        /// Re-queries the broker and recomputes only the count fields, using the same permission
        /// and feature gates as GetDashboardData. Unlike first load, it adds no rows to the links
        /// table.
        /// </summary>
        private void UpdateToDoList()
        {
            DashboardMedicalOfficeDto dashboardData;
            DataTable toDoList;

            dashboardData = _broker.GetDashboardMedicalOffice(_practiceId, SystemSettingsController.UserId);
            toDoList = dashboardData.ToDoList;
            toDoList.DefaultView.Sort = "TodoType ASC";

            DataRowView row;

            //For demo mode, Turn this flag ON to display records in ToDo List which has Show flag false.
            bool isDashEnabled = false;

            bool scheduleFlag = false;
            bool mobileFlag = false;
            bool kFaxFlag = false;
            bool revenueCycleFlag = false;
            bool flaggedFlag = false;
            // The feature flags stay false when the section is not a PracticeController, which
            // suppresses every feature-gated count below.
            if (Section is Tasks.Practice.PracticeController)
            {
                scheduleFlag = ((Section as Tasks.Practice.PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.AppointmentOrScheduling));
                mobileFlag = ((Section as Tasks.Practice.PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.MobileClientHub));
                kFaxFlag = ((Section as Tasks.Practice.PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.kFax));
                revenueCycleFlag = ((Section as Tasks.Practice.PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.RevenueCycle));
                flaggedFlag = ((Section as Tasks.Practice.PracticeController).SoftwareFeatures.AllowFeature(SoftwareFeature.FlaggedMessages));
            }

		// The total is overdue plus due today; for example, 2 overdue and 3 today give 5. Despite
		// its name, totalTasksView holds the overdue row.
		if (SystemSettingsController.HasPermission(SecurityPermission.UserToDoList))
            {
                DataRowView totalTasksView = toDoList.DefaultView.FindRows("CountOverdueTasks")[0];
                DataRowView todayTasksView = toDoList.DefaultView.FindRows("CountTodayTasks")[0];

                _overdueCount = (int)totalTasksView["Count"];
                _todayCount = (int)todayTasksView["Count"];
                _totalTasksCount = _overdueCount + _todayCount;
            }

            // A count is taken only when the server marks the row Show and both the user's
            // permission and the practice feature allow it.
            row = toDoList.DefaultView.FindRows("CountPatientScheduledForAppointments")[0];
            if ((bool)row["Show"] || isDashEnabled)
            {
                if (_findAppointmentsAllowed)
                {
                    if (scheduleFlag)
                    {
                         _scheduledAppointmentCount = (int)row["Count"];
                    }
                }
            }

            row = toDoList.DefaultView.FindRows("CountDraftEncounters")[0];
            if ((bool)row["Show"] || isDashEnabled)
            {
                if (_submitDraftEncountersAllowed)
                {
                    if (revenueCycleFlag)
                    {
                         _draftEncounterCount = (int)row["Count"];
                    }
                }
            }

            row = toDoList.DefaultView.FindRows("CountRejectedEncounters")[0];
            if ((bool)row["Show"] || isDashEnabled)
            {
                if (_reviewRejectedEncountersAllowed)
                {
                    if (revenueCycleFlag)
                    {
                        _rejectedEncounterCount = (int)row["Count"];
                    }
                }
            }

            // Mobile encounters need both the mobile hub feature and the revenue cycle feature, in
            // addition to the processing permission.
            row = toDoList.DefaultView.FindRows("CountMobileEncounters")[0];
            if ((bool)row["Show"] || isDashEnabled)
            {
                if (_processMobileEncountersAllowed)
                {
                    if (mobileFlag)
                    {
                        if (revenueCycleFlag)
                        {
                             _mobileEncounterCount = (int)row["Count"];
                        }
                    }
                }
            }

            // Eligibility counts here depend only on Show and the revenue cycle feature.
            row = toDoList.DefaultView.FindRows("CountEligibilityIssueEncounters")[0];
            if ((bool)row["Show"] || isDashEnabled)
            {
                if (revenueCycleFlag)
                {
                     _eligibilityIssueEncounterCount = (int)row["Count"];
                }
            }

            row = toDoList.DefaultView.FindRows("CountEligibilityIssueClaims")[0];
            if ((bool)row["Show"] || isDashEnabled)
            {
                if (revenueCycleFlag)
                {
                     _eligibilityIssueClaimCount = (int)row["Count"];
                }
            }

            // Statement counts come from a second broker call to the business-manager dashboard.
            // That call is made only with sending permission, the flagged-messages feature and the
            // per-practice feature switch; the row itself also needs Show and revenue cycle.
            if (_patientStatementsSendingAllowed)
            {
                if (flaggedFlag && CustomerSettingsController.IsFeatureEnabled(_practiceId,"dark-feature.pmclient-medoffice-todo-statements"))
                {
                    DashboardBusinessManagerDto dashboardBusinessData = _broker.GetDashboardBusinessManager(_practiceId, SystemSettingsController.UserId);
                    DataTable dashboardBusinessDataToDoList = dashboardBusinessData.ToDoList;
                    dashboardBusinessDataToDoList.DefaultView.Sort = "TodoType ASC";

                    row = dashboardBusinessDataToDoList.DefaultView.FindRows("CountPatientStatementsToSend")[0];
                    if ((bool)row["Show"] || isDashEnabled)
                    {
                        if (_patientStatementsSendingAllowed)
                        {
                            if (flaggedFlag)
                            {
                                if (revenueCycleFlag)
                                {
                                    _patientStatementsToSendCount = (int)row["Count"];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Performs the get todo list update.
        /// </summary>
        private void RefreshToDoList()
        {
            
            // The counts are refreshed before the timestamp and script are built, because the
            // script reads the fields UpdateToDoList has just set.
            UpdateToDoList();
            ToDoListLastUpdatedDateAndTime();
            // Rewrites, by id, the text inside anchors created on first load, using jQuery in the
            // page. Most labels add "s" only above 1, so 0 drafts reads "0 Draft Encounter" and 2
            // reads "2 Draft Encounters". Statements add "s" unless the count is exactly 1, so 0
            // reads "0 Patient Statements".
            string script = string.Format(@"
                                        $('#usertaskanchor').html('{0}');
                                        $('#draftencounteranchor').html('{1}');
                                        $('#mobileencounterssanchor').html('{2}');
                                        $('#rejectedencountersanchor').html('{3}');
                                        $('#scheduledappointmentsanchor').html('{4}');
                                        $('#scheduleappointmentspan').html('{5}');
                                        $('#eligibilityissueencountersanchor').html('{6}');
                                        $('#eligibilityissueclaimsanchor').html('{7}');
                                        $('#patientstatementstosend').html('{8}');
                                        ",
                               _totalTasksCount.ToString() + (_totalTasksCount > 1 ? " tasks" : " task"),
                               _draftEncounterCount + " Draft Encounter" + (_draftEncounterCount > 1 ? "s": ""),
                               _mobileEncounterCount + " Mobile Encounter" + (_mobileEncounterCount > 1 ? "s": ""),
                               _rejectedEncounterCount + " Rejected Encounter" + (_rejectedEncounterCount > 1 ? "s": ""),
                               _scheduledAppointmentCount + " Patient" + (_scheduledAppointmentCount > 1 ? "s": ""),
                               "scheduled for " + (_scheduledAppointmentCount > 1 ? "appointments": "an appointment"),
                               _eligibilityIssueEncounterCount + " Encounter" + (_eligibilityIssueEncounterCount > 1 ? "s": ""),
                               _eligibilityIssueClaimCount + " Claim" + (_eligibilityIssueClaimCount > 1 ? "s": ""),
                               _patientStatementsToSendCount + " Patient Statement" + (1 == _patientStatementsToSendCount ? "": "s"));
            // Executed only through the HTML5 control; this method is reached from an
            // action:refreshtodolist link.
            _html5Control.ExecuteScript(script);

        }

        /// <summary>
        /// Opens the Windows EOL Help page.
        /// </summary>
        private void OpenWindowsEOLHelp()
        {
            // The help address comes from the PMClient configuration section and is opened with
            // the page's window.open.
            string script = string.Format(@"window.open('{0}')", PMClientSection.CurrentConfiguration.UnSupportedOsVersions.WarningHelpUrl);
            _html5Control.ExecuteScript(script);
        }

        /// <summary>
        /// Hides the upgrade warning.
        /// </summary>
        private void HideUpgradeWarning()
        {
            // Calls a script function defined by the dashboard page to hide the warning shown in
            // HtmlControl_DocumentCompleted.
            _html5Control.ExecuteScript("hideUpgradeWarning()");
        }

        /// <summary>
        /// Appends a browser element with type "chrome" for the HTML5 control or "ie" for the
        /// legacy one. It goes under the data document's first child, the dashboard root from
        /// DataSet.GetXml, so the template can branch on the renderer.
        /// </summary>
        private void AddBrowserTypeToXml(XmlDocument doc)
        {
            //adding browser type to xml
            XmlElement browserElm = doc.CreateElement("browser");
            XmlAttribute typeAttr = doc.CreateAttribute("type");
            typeAttr.Value = _html5Control != null ? "chrome" : "ie";
            browserElm.Attributes.Append(typeAttr);
            doc.FirstChild.AppendChild(browserElm);
        }
        /// <summary>
        /// Hands template and data to the active renderer. The legacy control transforms and
        /// renders itself and reports clicks through LinkClicked. The HTML5 path transforms to a
        /// string here, loads it later, and receives clicks through BeforeBrowse.
        /// </summary>
        private void LoadHtmlDashboardData(XmlDocument templateDoc, XmlDocument dataDoc)
        {
            if (_htmlControl != null)
            {
                // For the legacy renderer only, every template cell with width 276 is narrowed to
                // 269.
                XmlNodeList modifyTdNodes = templateDoc.SelectNodes("//td[@width='276']");
                foreach (XmlElement node in modifyTdNodes)
                {
                    node.Attributes["width"].Value = "269";
                }

                _htmlControl.TransformSource = templateDoc;
                _htmlControl.TransformData = dataDoc;
                _htmlControl.DocumentCompleted += new System.EventHandler(HtmlControl_DocumentCompleted);
                // DocumentCompleted and the render filter are attached before rendering starts, so
                // the completion of this render is observed.
                _htmlControl.RenderWithFilter(_htmlControl.GetRenderFilterHandler());

                _htmlControl.LinkClicked += new LinkClickedHandler(HTML_LinkClicked);
            }
            else
            {
                string document = HtmlXslTransformer.TransformDocumentData(templateDoc, dataDoc);
                // Image references in the transformed markup are rewritten for the web renderer
                // before loading.
                document = RenderFilter.TransformImagesOnWeb(document);

                // An empty transform result is only logged; loading continues with the empty
                // document.
                if (string.IsNullOrEmpty(document))
                {
                    ExceptionHandler.HandleExceptionSilent(new ApplicationException("Html transformation is returning empty so the screen won't be shown."));
                }

                // The markup is loaded when the control raises OnInitalized; the lambda captures
                // the transformed document string.
                EventHandler loadFromHtml = (s, args) => _html5Control.LoadHtml(document);

                _html5Control.OnInitalized += loadFromHtml;

                bool parsed;
                // If the Dashboard.LoadFromLocal app setting parses as true, the markup is written
                // to the per-instance temp path and navigated to. The init handler is then removed
                // so the page is not also loaded from the string. A missing or unparsable value
                // keeps the string load.
                if (bool.TryParse(ConfigurationManager.AppSettings["Dashboard.LoadFromLocal"], out parsed))
                {
                    if (parsed)
                    {
                        // AppendAllText creates the file when it does not exist yet; the GUID in
                        // the path keeps it per instance.
                        File.AppendAllText(_localDashboardPath, document);
                        _html5Control.Navigate(_localDashboardPath);
                        _html5Control.OnInitalized -= loadFromHtml;
                    }
                }

                _html5Control.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(HtmlControl_DocumentCompleted);
                _html5Control.BeforeBrowse += _html5Control_BeforeBrowse;
                // Popup requests are handed to the OS shell, with the popup data's string form as
                // what gets started.
                _html5Control.PopupClicked += (s, args) => { System.Diagnostics.Process.Start(args.Data.ToString()); };
            }
        }

        /// <summary>
        /// Only link-click navigations are intercepted. Two eligibility sections first record an
        /// analytics event, and the result is whether HTML_LinkClicked recognized the link; every
        /// other navigation type returns false.
        /// </summary>
        bool _html5Control_BeforeBrowse(object sender, IHtml5Request request,
                                        Html5NavigationType navigationType, bool isRedirect)
        {
            if (navigationType == Html5NavigationType.LinkClicked)
            {
                if (request.Url.Equals("section:eligibilityissueencounters"))
                    AmplitudeClient.Track(_practiceId, new AmplitudeEvent { EventType = "Billing: Viewing PM ToDo - Encounters" });
                if (request.Url.Equals("section:eligibilityissueclaims"))
                    AmplitudeClient.Track(_practiceId, new AmplitudeEvent { EventType = "Billing: Viewing PM ToDo - Claims" });

                return HTML_LinkClicked(request.Url);
            }

            return false;
        }

        /// <summary>
        /// Runs after the page finishes loading. With the HTML5 control the handler detaches itself
        /// first, so later page loads in the control do not repeat this setup.
        /// </summary>
        private void HtmlControl_DocumentCompleted(object sender, EventArgs e)
        {
            if (_html5Control != null)
            {
                _html5Control.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(HtmlControl_DocumentCompleted);
            }

            // The upgrade warning is shown only for customers without the customer-settings flag
            // checked in OnLoadTask, and only on an OS version the settings controller reports as
            // unsupported. The configured warning image is passed to the script.
            if(!CustomerSettingsController.IsQuestCustomer && SystemSettingsController.IsUnsupportedOSVersion())
            {
                CallFunction("showUpgradeWarning", PMClientSection.CurrentConfiguration.UnSupportedOsVersions.WarningImageUrl);
            }

            // Both chart containers are read before LoadPreferences runs. Switching charts empties
            // one container, and the captured markup is the only copy used to restore it.
            MethodInvoker showMe = delegate
            {
                this._dashboardChartDROHtml = GetHTML("chart_content_dro");
                this._dashboardChartIncomeHtml = GetHTML("chart_content_income");

                LoadPreferences();

                if (_dashboardReportsAllowed)
                {
                    // perform the call to reports grid in "lazy load" mode - call when real not empty data is needed;
                    InitDashboardBackgroundWorker();
                }
            };

            // The delegate is posted to the control's thread without flowing the current execution
            // context, and flow is restored right after posting.
            System.Threading.ExecutionContext.SuppressFlow();
            Control.BeginInvoke(showMe);
            System.Threading.ExecutionContext.RestoreFlow();
        }

        /// <summary>
        /// Releases whichever renderer exists and deletes the local dashboard file if the
        /// LoadFromLocal option wrote one.
        /// </summary>
        ~PracticeHomeTask()
        {
            if (_htmlControl != null)
            {
                _htmlControl.Dispose();
            }
            if (_html5Control != null)
            {
                _html5Control.Dispose();
            }
            if (File.Exists(_localDashboardPath))
            {
                File.Delete(_localDashboardPath);
            }
        }

        #region Load Resource
        /// <summary>
        /// Reads the embedded resource named by the type's namespace, then ".Data.", then the file
        /// name, so PracticeHome.xslt resolves under that namespace's Data folder. The text is
        /// rebranded and its style values translated before it is parsed as XML.
        /// </summary>
        private static XmlDocument LoadDocumentFromResource(Type type, string name)
        {
            // GetCallingAssembly is the assembly of the method that calls this one; for the call
            // in OnLoadTask that is the assembly containing this class.
            Assembly assembly = Assembly.GetCallingAssembly();
            using (StreamReader reader = new StreamReader(assembly.GetManifestResourceStream(type.Namespace + ".Data." + name)))
            {
                string content = reader.ReadToEnd();

                content = AppearanceManager.RebrandStringWithShortName(content);
                content = Norvavo.Windows.Styling.Controller.Instance.TranslateValues(content);

                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(new StringReader(content));
                return xmlDocument;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Returns true when the link was recognized, and false for unknown sections or actions.
        /// Section names are matched against the links table's primary key, so "section:usertask"
        /// finds the row added with id usertask.
        /// </summary>
        private bool HTML_LinkClicked(string link)
        {
            if (link.StartsWith("section:"))
            {
                string sectionName = link.Substring("section:".Length);
                // GetDashboardData returns the cached DataSet here. The lookup therefore sees rows
                // built on first load plus indicator rows added later by
                // UpdateDashboardKeyIndicators.
                DataRow row = GetDashboardData().Tables["links"].Rows.Find(sectionName);

                if (row != null)
                {
                    // A blocked row only shows a warning naming the row's description, titled with
                    // the active form's text or, when no form is active, the application name.
                    // Nothing is opened.
                    if ((bool)row["securityBlocked"])
                    {
                        MessageBox.Show(string.Format("Sorry you don't have access to {0}.", Convert.ToString(row["description"])),
                                        (Form.ActiveForm == null ? AppearanceManager.Strings["application.name"] : Form.ActiveForm.Text),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        TaskRequest request = new TaskRequest();
                        request.TaskName = row["taskname"].ToString();
                        // Forward mode with the row's task name. Rows added with only four values
                        // leave the parameters column as DBNull, so Parameters stays unset.
                        request.RequestMode = RequestMode.Forward;

                        object o = row["taskparameters"];
                        if ((o != null) && (o != DBNull.Value))
                        {
                            request.Parameters = (ParametersObject) o;
                        }

                        ShortcutEntryEventArgs args = new ShortcutEntryEventArgs("practice-home", request.TaskName, _practiceId);

                        // The switch is posted through the local BeginInvoke so it runs on the UI
                        // thread even if the click arrives on another thread.
                        MethodInvoker open = delegate
                        {
                            // Launching the statements wizard records an analytics event carrying
                            // the row's section. Any failure while tracking is swallowed so
                            // navigation still happens.
                            if (request.TaskName == "Patient Statements Submit Wizard")
                            {
                                try
                                {
                                    AmplitudeClient.Track(_practiceId, new AmplitudeEvent
                                    {
                                        EventType = "Billing: Patient Statements Wizard Launched",
                                        EventProperties = new Dictionary<string, object> { { "Source", "MedicalOfficeDashboard" }, { "Section", row["section"].ToString() } }
                                    });
                                }
                                catch
                                {
                                }
                            }

                            // Listeners are notified before the base class switches to the
                            // requested task.
                            OnShortcutClicked(args);
                            base.OnSwitchTo(request);
                        };
                        BeginInvoke(open);
                    }
                    return true;
                }
            }
            else if (link.StartsWith("action:"))
            {
                string action = link.Substring("action:".Length);
                // Actions are compared case-insensitively through ToUpper, so "action:SwitchChart"
                // and "action:switchchart" both toggle the chart.
                if (action.ToUpper() == "SWITCHCHART")
                {
                    BeginInvoke(new MethodInvoker(ToggleDashboardChart));
                    return true;
                }
                else if (action.ToUpper() == "REFRESHTODOLIST")
                {
                    BeginInvoke(new MethodInvoker(RefreshToDoList));
                    return true;
                }
                else if (action.ToUpper() == "SHOWWINDOWSEOLHELP")
                {
                    BeginInvoke(new MethodInvoker(OpenWindowsEOLHelp));
                    return true;
                }
                else if (action.ToUpper() == "HIDEUPGRADEWARNING")
                {
                    BeginInvoke(new MethodInvoker(HideUpgradeWarning));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Posts the action to the UI thread without flowing the execution context when called from
        /// another thread. On the UI thread it runs synchronously before this method returns.
        /// </summary>
        private void BeginInvoke(MethodInvoker action)
        {
            if (Control.InvokeRequired)
            {
                System.Threading.ExecutionContext.SuppressFlow();
                Control.BeginInvoke(action);
                System.Threading.ExecutionContext.RestoreFlow();
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Stamps the to-do list with the local current time in short date and time format, after
        /// the "Last Updated: " prefix.
        /// </summary>
        private void ToDoListLastUpdatedDateAndTime()
        {
            var dt = DateTime.Now;
            string dateAndTime = "Last Updated: " + dt.ToShortDateString() + " " + dt.ToShortTimeString();
            SetHTML("todolist-lastUpdatedDateTime", dateAndTime);
        }

        /// <summary>
        /// Does nothing when no handler is attached to ShortcutClicked.
        /// </summary>
        private void OnShortcutClicked(ShortcutEntryEventArgs args)
        {
            if (ShortcutClicked != null)
            {
                ShortcutClicked(this, args);
            }
        }
        #endregion

        /// <summary>
        /// Cache for GetDashboardData. Once it is non-null, later calls return it without
        /// contacting the broker, and UpdateDashboardKeyIndicators appends indicator link rows to
        /// its links table.
        /// </summary>
        private DataSet _ds = null;

        /// <summary>
        /// if dashboard data is cached return cached data
        /// otherwise pull it from the server
        /// and then cache it
        /// </summary>
        /// <returns></returns>
        private DataSet GetDashboardData()
        {
            // Both DRO values stay 0 when the server returns no DRO row, which selects the lowest
            // meter image.
            int daysRevenueOutstanding = 0;
            int benchmarkDRO = 0;

            if (_ds == null)
            {
                try
                {
                    DashboardMedicalOfficeDto dashboardData = _broker.GetDashboardMedicalOffice(_practiceId, SystemSettingsController.UserId);
                    DataTable toDoList = dashboardData.ToDoList;
                    DataTable providersWithoutNumber = dashboardData.ProvidersWithoutNumber;
                    DataTable daysRevenueOutstandingTable = dashboardData.DaysRevenueOutstanding;

                    #region Days Revenue Outstanding
                    if (daysRevenueOutstandingTable.Rows.Count > 0)
                    {
                        daysRevenueOutstanding = Convert.ToInt32(daysRevenueOutstandingTable.Rows[0]["DaysRevenueOutstanding"]);
                        benchmarkDRO = Convert.ToInt32(daysRevenueOutstandingTable.Rows[0]["benchmarkDRO"]);
                    }
                    #endregion

                    #region Chart File

                    // A temp .png path is always reserved. The legacy renderer points at it and
                    // the graphic is written there near the end of this method, while the HTML5
                    // renderer embeds the same bytes as a base64 data URI instead.
                    _chartFileName = ResourceLoader.GetTempFileName(".png");

                    string chartFileName = _html5Control != null
                            ? "data:image/png;base64," + Convert.ToBase64String(dashboardData.Graphic)
                            : _chartFileName;

                    #endregion


                    #region XML DataSet

                    _ds = new DataSet("dashboard");

                    DataTable dt = new DataTable("links");
                    dt.Columns.Add("id", typeof(string));
                    dt.Columns.Add("section", typeof(string));
                    dt.Columns.Add("description", typeof(string));
                    dt.Columns.Add("taskname", typeof(string));	// the task to call for details
                    dt.Columns.Add("taskparameters", typeof(object));	// the parameters for the call to the above task
                    dt.Columns.Add("securityBlocked", typeof(bool));
                    // Rows added with only four values get DBNull parameters and this default of
                    // false, so they are never blocked.
                    dt.Columns["securityBlocked"].DefaultValue = false;
                    // The primary key on id is what makes Rows.Find work in HTML_LinkClicked, and
                    // it makes adding a duplicate id throw.
                    dt.PrimaryKey = new DataColumn[] { dt.Columns["id"] };

                    #region ToDo List
                    // FindRows matches on the sort column, so this sort must be set before any
                    // FindRows call below.
                    toDoList.DefaultView.Sort = "TodoType ASC";
                    DataRowView row;

                    //for demo mode. Turn this flag ON to display records in ToDo List which has Show flag false.
                    bool isDashEnabled = false;

                    bool scheduleFeature = false;
                    bool mobileFeature = false;
                    bool kFaxFeature = false;
                    bool revenueCycleFeature = false;
                    bool flaggedFeature = false;
                    // Without a PracticeController section every feature flag stays false. That
                    // drops the feature-gated to-do rows and blocks the calendar, appointment and
                    // encounter workflow links.
                    var practiceController = Section as Tasks.Practice.PracticeController;
                    if (practiceController != null)
                    {
                        scheduleFeature = (practiceController.SoftwareFeatures.AllowFeature(SoftwareFeature.AppointmentOrScheduling));
                        mobileFeature = (practiceController.SoftwareFeatures.AllowFeature(SoftwareFeature.MobileClientHub));
                        kFaxFeature = (practiceController.SoftwareFeatures.AllowFeature(SoftwareFeature.kFax));
                        revenueCycleFeature = (practiceController.SoftwareFeatures.AllowFeature(SoftwareFeature.RevenueCycle));
                        flaggedFeature = (practiceController.SoftwareFeatures.AllowFeature(SoftwareFeature.FlaggedMessages));
                    }

                    //To display "Flagged Messages:" info in "You have ... that require"
                    row = toDoList.DefaultView.FindRows("FlaggedMessages")[0];
                    // Flagged messages are listed whenever the count is positive, with no
                    // permission or Show check. Example: 1 gives "1 Flagged Message that requires
                    // follow-up.", 3 gives "3 Flagged Messages that require follow-up."
                    int flaggedMessages = (int)row["Count"];
                    if (flaggedMessages > 0)
                    {
                        var searchParameters = new GeneralParameters();
                        searchParameters.Add("ConversationStateFilter", ConversationStateFilter.Flagged);

                        string rule = string.Format("You have <a id=\"flagged-messages-anchor\" href=\"section:flagged-messages\">{0} Flagged Message" +
                                                        (flaggedMessages > 1 ? "s" : "") + "</a> that require" + (flaggedMessages > 1 ? "" : "s") +
                                                        " follow-up.", flaggedMessages);
                        dt.Rows.Add(new object[] { "flagged-messages", "todo2", rule, "messages-task", searchParameters });
                    }

                    if (SystemSettingsController.HasPermission(SecurityPermission.UserToDoList))
                    {
                        DataRowView totalTasksView = toDoList.DefaultView.FindRows("CountOverdueTasks")[0];
                        DataRowView todayTasksView = toDoList.DefaultView.FindRows("CountTodayTasks")[0];

                        _overdueCount = (int)totalTasksView["Count"];
                        _todayCount = (int)todayTasksView["Count"];
                        _totalTasksCount = _overdueCount + _todayCount;

                        // The suffix follows the split between overdue and today: 2 overdue and 0
                        // today gives "2 tasks overdue.", 0 and 1 gives "1 task due today.", and
                        // both positive gives "overdue or due today."
                        string userTasksMessage = "You have"
                                                  + string.Format(" <a id=\"usertaskanchor\" href=\"section:usertask\">{0} {1}</a> ",
                                                                  _totalTasksCount,
                                                                  _totalTasksCount > 1 ? "tasks" : "task")

                                                  + ((_overdueCount > 0 && _todayCount > 0)
                                                         ? "overdue or due today."
                                                         : ((_overdueCount == 0 && _todayCount > 0)
                                                                ? "due today."
                                                                : ((_overdueCount > 0 && _todayCount == 0)
                                                                       ? "overdue."
                                                                       : "")));

                        // total task count > 0 also used as true and false for box display and no display.
                        var param = new SimpleDetailParameters(-1, false);
                        // The drop-down state passed to the task browser mirrors the suffix:
                        // Today_Overdue, Today or OnlyOverdue. With both counts zero the parameter
                        // stays -1.
                        if (_overdueCount > 0 && _todayCount > 0)
                        {
                            param = new SimpleDetailParameters((int) AppearanceController.TaskDropDownState.Today_Overdue, false);
                        }
                        if (_overdueCount == 0 && _todayCount > 0)
                        {
                            param = new SimpleDetailParameters((int)AppearanceController.TaskDropDownState.Today, false);
                        }
                        if (_overdueCount > 0 && _todayCount == 0)
                        {
                            param = new SimpleDetailParameters((int) AppearanceController.TaskDropDownState.OnlyOverdue, false);
                        }

                        if (_totalTasksCount > 0)
                            dt.Rows.Add(new object[] {"usertask", "todo2", userTasksMessage, "User Task Browser", param});
                    }

                    row = toDoList.DefaultView.FindRows("NeedContactInfo")[0];
                    if ((bool)row["Show"] || isDashEnabled)
                    {
                        if (_enterContactInfoAllowed)
                        {
                            dt.Rows.Add(new object[] { "entercontactinfo", "todo1", "Enter the <a href=\"section:entercontactinfo\">Practice Information</a> for the medical practice.", "Practice Detail" });
                        }
                    }
                    row = toDoList.DefaultView.FindRows("NeedProviders")[0];
                    if ((bool)row["Show"] || isDashEnabled)
                    {
                        if (_addOneOrMoreProvidersAllowed)
                        {
                            dt.Rows.Add(new object[] { "enterproviders", "todo1", "Add one or more <a href=\"section:enterproviders\">Providers</a> associated with the medical practice.", "Provider Browser" });
                        }
                    }

                    //one task per provider without provider numbers
                    row = toDoList.DefaultView.FindRows("NeedProviderNumbers")[0];
                    // Unlike the other rows, isDashEnabled does not apply here, and a null
                    // provider table skips the block. Providers get ids enterprovidernumbers0,
                    // enterprovidernumbers1 and so on, matching each row's href, and each opens
                    // Provider Detail for that provider's id.
                    if ((bool)row["Show"] && providersWithoutNumber != null)
                        if (_setupProvidersWithoutNumbersAllowed)
                        {
                            int index = 0;
                            foreach (DataRow providerRow in providersWithoutNumber.Rows)
                            {
                                string providerName = (string) providerRow["ProviderFullName"];
                                int providerId = (int) providerRow["ProviderID"];
                                dt.Rows.Add(new object[]
                                                {
                                                    "enterprovidernumbers" + index,
                                                    "todo1",
                                                    string.Format(
                                                        "Setup the <a href=\"section:enterprovidernumbers{0}\">Provider Numbers</a> for {1}",
                                                        index, providerName),
                                                    "Provider Detail",
                                                    new SimpleDetailParameters(providerId, true)
                                                });
                                index++;
                            }
                        }

                    row = toDoList.DefaultView.FindRows("NeedGroupNumber")[0];
                    if ((bool)row["Show"] || isDashEnabled)
                    {
                        if (_setupGroupNumbersAllowed)
                        {
                            dt.Rows.Add(new object[] { "entergroupnumbers", "todo1", "Setup the <a href=\"section:entergroupnumbers\">Group Numbers</a> for the medical practice.", "Group Number Browser" });
                        }
                    }

                    // The appointment count needs Show, browse permission and the scheduling
                    // feature. Example: 1 gives "1 Patient scheduled for an appointment today.", 4
                    // gives "4 Patients scheduled for appointments today."; the anchor and span
                    // ids let RefreshToDoList rewrite this text later.
                    row = toDoList.DefaultView.FindRows("CountPatientScheduledForAppointments")[0];
                    if ((bool)row["Show"] || isDashEnabled)
                    {
                        if (_findAppointmentsAllowed)
                        {
                            if (scheduleFeature)
                            {
                                _scheduledAppointmentCount = (int)row["Count"];
                                dt.Rows.Add(new object[] { "scheduledappointments", "todo2", "You have <a id=\"scheduledappointmentsanchor\" href=\"section:scheduledappointments\">" + _scheduledAppointmentCount + " Patient" + ((_scheduledAppointmentCount > 1) ? "s" : "") + "</a> <span id=\"scheduleappointmentspan\">scheduled for " + ((_scheduledAppointmentCount > 1) ? "appointments" : "an appointment") + "</span> today.", "Appointment Browser" });
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("CountDraftEncounters")[0];
                    if ((bool)row["Show"] || isDashEnabled)
                    {
                        if (_submitDraftEncountersAllowed)
                        {
                            if (revenueCycleFeature)
                            {
                                _draftEncounterCount = (int)row["Count"];
                                // The draft row opens the encounter browser on its drafts tab; the
                                // anchor id is the one RefreshToDoList targets.
                                dt.Rows.Add(new object[] { "draftencounters", "todo2", "You have <a id=\"draftencounteranchor\" href=\"section:draftencounters\">" + _draftEncounterCount + " Draft Encounter" + ((_draftEncounterCount > 1) ? "s" : "") + "</a> to submit to the Business Office.", "Encounter Browser", new GeneralParameters("DefaultTab", EncounterFilter.Drafts) });

                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("CountRejectedEncounters")[0];
                    if ((bool)row["Show"] || isDashEnabled)
                    {
                        if (_reviewRejectedEncountersAllowed)
                        {
                            if (revenueCycleFeature)
                            {
                                _rejectedEncounterCount = (int)row["Count"];
                                dt.Rows.Add(new object[] { "rejectedencounters", "todo2", "You have <a id=\"rejectedencountersanchor\" href=\"section:rejectedencounters\">" + _rejectedEncounterCount + " Rejected Encounter" + ((_rejectedEncounterCount > 1) ? "s" : "") + "</a> that require further review.", "Encounter Browser", new GeneralParameters("DefaultTab", EncounterFilter.Rejected) });
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("CountMobileEncounters")[0];
                    if ((bool)row["Show"] || isDashEnabled)
                    {
                        if (_processMobileEncountersAllowed)
                        {
                            if (mobileFeature)
                            {
                                if (revenueCycleFeature)
                                {
                                    _mobileEncounterCount = (int)row["Count"];
                                    // Mobile encounters need both the mobile hub and revenue cycle
                                    // features and open the mobile encounter browser with no
                                    // parameters.
                                    dt.Rows.Add(new object[] { "mobileencounters", "todo2", "You have <a id=\"mobileencounterssanchor\" href=\"section:mobileencounters\">" + _mobileEncounterCount + " Mobile Encounter" + ((_mobileEncounterCount > 1) ? "s" : "") + "</a> that require processing.", "Mobile Encounter Browser" });

                                }
                            }
                        }
                    }

                    // Eligibility rows are built only when this global feature switch is on.
                    // Encounters open the encounter browser on the all tab, searching for the
                    // eligibility-or-authorization issue type.
                    if (CustomerSettingsController.IsFeatureEnabled("dark-feature.kmb.patient-eligibility-tracking"))
                    {
                        row = toDoList.DefaultView.FindRows("CountEligibilityIssueEncounters")[0];
                        if ((bool)row["Show"] || isDashEnabled)
                        {
                            if (revenueCycleFeature)
                            {
                                _eligibilityIssueEncounterCount = (int)row["Count"];
                                var parameters = new GeneralParameters();
                                parameters.Add("DefaultTab",
                                               EncounterFilter.All);
                                parameters.Add("DefaultSearch",
                                               EncounterIssueTypes.EligibilityOrAuthorization.ToString());
                                dt.Rows.Add(new object[]
                                                {
                                                    "eligibilityissueencounters", "todo2",
                                                    "You have <a id=\"eligibilityissueencountersanchor\" href=\"section:eligibilityissueencounters\">" +
                                                    _eligibilityIssueEncounterCount + " Encounter" +
                                                    (_eligibilityIssueEncounterCount > 1 ? "s" : "") +
                                                    "</a> with eligibility issues.", "Encounter Browser",parameters
                                                });
                            }
                        }

                        row = toDoList.DefaultView.FindRows("CountEligibilityIssueClaims")[0];
                        if ((bool)row["Show"] || isDashEnabled)
                        {
                            if (revenueCycleFeature)
                            {
                                _eligibilityIssueClaimCount = (int)row["Count"];
                                // Claims open the claim browser with the same
                                // eligibility-or-authorization query, scoped to the
                                // encounter-issue search domain.
                                var parameters = new ClaimBrowserTaskParameters();
                                var searchparameters = new SearchCriteria();
                                searchparameters.Query = EncounterIssueTypes.EligibilityOrAuthorization.ToString();
                                searchparameters.QueryDomain = ClaimSearchQueryParameter.EncounterIssue.ToString();
                                parameters.Add("DashboardSearchCriteria",searchparameters);
                                dt.Rows.Add(new object[]
                                                {
                                                    "eligibilityissueclaims", "todo2",
                                                    "You have <a id=\"eligibilityissueclaimsanchor\" href=\"section:eligibilityissueclaims\">" +
                                                    _eligibilityIssueClaimCount + " Claim" +
                                                    (_eligibilityIssueClaimCount > 1 ? "s" : "") +
                                                    "</a> with eligibility issues.", "Claim Browser", parameters
                                                });
                            }
                        }
                    }

                    row = toDoList.DefaultView.FindRows("KFaxDnis")[0];
                    if ((bool)row["Show"] || isDashEnabled)
                    {
                        if (kFaxFeature)
                        {
                            // The fax number string needs at least ten characters and is split
                            // 3-3-4, so 5551234567 is shown as "(555) 123-4567." The row has an
                            // empty task name.
                            string kfax = row["StringValue"].ToString();
                            dt.Rows.Add(new object[] { "kfaxnumber", "todo2", "You can fax documents to " + "kFax # " + string.Format("({0}) {1}-{2}.", kfax.Substring(0, 3), kfax.Substring(3, 3), kfax.Substring(6, 4)), "" });
                        }
                    }

                    row = toDoList.DefaultView.FindRows("NeedReviewReports")[0];
                    if ((bool)row["Show"] || isDashEnabled)
                    {
                        if (_reportsAllowed)
                        {
                            dt.Rows.Add(new object[] { "monthlyreports", "todo3", "You should review monthly <a href=\"section:monthlyreports\">Reports</a> for omissions or errors.", "Reports Home" });
                        }
                    }

                    #region PM ToDo List Patient statements

                    // Statement rows use the second broker call described in UpdateToDoList. They
                    // open the statements wizard with no parameters, and HTML_LinkClicked records
                    // an analytics event when they are launched.
                    if (_patientStatementsSendingAllowed)
                    {
                        if (flaggedFeature && CustomerSettingsController.IsFeatureEnabled(_practiceId,"dark-feature.pmclient-medoffice-todo-statements"))
                        {
                            DashboardBusinessManagerDto dashboardBusinessData = _broker.GetDashboardBusinessManager(_practiceId, SystemSettingsController.UserId);
                            DataTable dashboardBusinessDataToDoList = dashboardBusinessData.ToDoList;
                            dashboardBusinessDataToDoList.DefaultView.Sort = "TodoType ASC";

                            row = dashboardBusinessDataToDoList.DefaultView.FindRows("CountPatientStatementsToSend")[0];
                            if ((bool)row["Show"] || isDashEnabled)
                            {
                                if (_patientStatementsSendingAllowed)
                                {
                                    if (flaggedFeature)
                                    {
                                        if (revenueCycleFeature)
                                        {
                                            _patientStatementsToSendCount = (int)row["Count"];
                                            dt.Rows.Add(new object[]
                                                {
                                                    "patientstatementstosend", 
                                                    "todo3", 
                                                    "You have <a id=\"patientstatementstosendanchor\" href=\"section:patientstatementstosend\">" +
                                                    _patientStatementsToSendCount + " Patient Statement" + (1 == _patientStatementsToSendCount ? "" : "s") +
                                                    "</a> to send.", "Patient Statements Submit Wizard"
                                                });
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #endregion

                    // Workflow rows are always added. Their last value is securityBlocked, the
                    // inverse of the permission (and of the feature, where one applies), so
                    // blocked rows still render but a click only shows the access warning.
                    dt.Rows.Add(new object[] { "newpatient", "workflow", "add a new patient", "Patient Detail New", new GeneralParameters(), !_newPatientAllowed });
                    dt.Rows.Add(new object[] { "findpatient", "workflow", "find a patient", "Patient Browser", new GeneralParameters(), !_findPatientAllowed });

                    GeneralParameters scheduleAppointmentParameters = new GeneralParameters();
                    // The appointment detail opens with Editing set to false and StartDate set to
                    // the current time.
                    scheduleAppointmentParameters.Add("Editing", false, true);
                    scheduleAppointmentParameters.Add("StartDate", DateTime.Now, true);

                    dt.Rows.Add(new object[] { "scheduleappointment", "workflow", "add a new appointment", "Appointment Details", scheduleAppointmentParameters, !_newAppointmentAllowed || scheduleFeature == false });

                    // Every calendar link opens the same Calendar task with a different selection
                    // type: day, work week or month, each with id -1.
                    Hashtable dcs = new Hashtable();
                    dcs.Add("CalendarSelectionType", DateSelectionType.Day);
                    ComplexDetailParameters cdp = new ComplexDetailParameters(-1, false, dcs);
                    dt.Rows.Add(new object[] { "dailycalendar", "workflow", "view the daily calendar", "Calendar", cdp, !_readDailyCalendarAllowed || scheduleFeature == false });

                    Hashtable wcs = new Hashtable();
                    wcs.Add("CalendarSelectionType", DateSelectionType.Workweek);
                    cdp = new ComplexDetailParameters(-1, false, wcs);
                    dt.Rows.Add(new object[] { "workweekcalendar", "workflow", "view the work week calendar", "Calendar", cdp, !_readWeeklyCalendarAllowed || scheduleFeature == false });

                    Hashtable mcs = new Hashtable();
                    mcs.Add("CalendarSelectionType", DateSelectionType.Month);
                    cdp = new ComplexDetailParameters(-1, false, mcs);
                    dt.Rows.Add(new object[] { "monthlycalendar", "workflow", "view the monthly calendar", "Calendar", cdp, !_readMonthlyCalendarAllowed || scheduleFeature == false });

                    dt.Rows.Add(new object[] { "newencounter", "workflow", "create a new encounter", "Encounter Detail", new GeneralParameters("EncounterCommand", EncounterCommand.Create, true), !_newEncounterAllowed || revenueCycleFeature == false });
                    dt.Rows.Add(new object[] { "trackencounterstatus", "workflow", "track encounter status", "Encounter Browser", null, !_findEncounterAllowed || revenueCycleFeature == false });
                    dt.Rows.Add(new object[] { "generatereports", "workflow", "view reports", "Reports Home", null, !_reportsAllowed });
                    dt.Rows.Add(new object[] { "practicesettings", "workflow", "modify settings", "Settings Home", null, !_settingsAllowed });

                    // The chart link opens Reports Home only with report permission; otherwise its
                    // task name is empty. Its value is the data URI or temp path chosen earlier.
                    if (_reportsAllowed)
                    {
                        dt.Rows.Add(new object[] { "chartlink", "chart", chartFileName, "Reports Home" });
                    }
                    else
                    {
                        dt.Rows.Add(new object[] { "chartlink", "chart", chartFileName, "" });
                    }
                    // The meter image token, the practice DRO and the benchmark go to the template
                    // as text rows.
                    dt.Rows.Add(new object[] { "dro_background", "dro_background", GetDROBackgroundImage(daysRevenueOutstanding), "Reports Home", null, !_reportsAllowed });
                    dt.Rows.Add(new object[] { "practice_dro", "chart_dro", daysRevenueOutstanding.ToString(), "Reports Home", null, !_reportsAllowed });
                    dt.Rows.Add(new object[] { "benchmark_dro", "benchmark_dro", benchmarkDRO.ToString(), "Reports Home", null, !_reportsAllowed });

                    // The DRO analysis report opens over the 90 days ending today, from today
                    // minus 90 days through today.
                    Hashtable droReportDateRange = new Hashtable();
                    droReportDateRange.Add("BeginDate", DateTime.Today.AddDays(-90));
                    droReportDateRange.Add("EndDate", DateTime.Today);

                    GeneralParameters droReportParameters = new GeneralParameters();
                    droReportParameters.Add("ReportName", "Day Revenue Outstanding Analysis");
                    droReportParameters.Add("ReportOverrideParameters", droReportDateRange);

                    dt.Rows.Add(new object[] { "dro_report", "dro_report", "", "Report V2 Viewer", droReportParameters, !_reportsAllowed });
                    // Placeholder row for the month indicator panel; its links are added later by
                    // UpdateDashboardKeyIndicators as Reports0, Reports1 and so on.
                    dt.Rows.Add(new object[] { "reports", "indicatorsM", "", "Reports Home" });
                    
                    // The links table joins the cached DataSet before the bitmap is saved, so a
                    // failure while saving still leaves a usable table.
                    _ds.Tables.Add(dt);

                    #endregion


                    #region Ensure file exists
                    // Decodes the graphic bytes from the broker as a bitmap and saves it as PNG to
                    // the reserved temp path; GDI+ save failures surface as ExternalException.
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream(dashboardData.Graphic))
                    {
					    Bitmap bitmap = new Bitmap(ms);
					    bitmap.Save(_chartFileName, ImageFormat.Png);
                        // Toggle images are remote for the HTML5 renderer and extracted resource
                        // files for the legacy one.
                        if (_html5Control != null)
                        {
                            _chart_toggle_file1 = "https://cdn.prd.cloud.velvato.com/pmstatic/img/client-dashboard/chart_toggle_01_newstyle_.png";
                            _chart_toggle_file2 = "https://cdn.prd.cloud.velvato.com/pmstatic/img/client-dashboard/chart_toggle_02_newstyle_.png";
                        }
                        else
                        {
                            _chart_toggle_file1 = ResourceLoader.GetTempResourceFile("MedicalOffice.General.Images.chart_toggle_01.gif");
                            _chart_toggle_file2 = ResourceLoader.GetTempResourceFile("MedicalOffice.General.Images.chart_toggle_02.gif");
                        }
                    }
                    #endregion
                }
                catch (System.Runtime.InteropServices.ExternalException ex2)
                {
                    // These errors are logged silently and any other exception goes through the
                    // standard handler. Either way, whatever _ds holds at that point is returned.
                    ExceptionHandler.HandleExceptionSilent(ex2);
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(ex);
                }

            }

            return _ds;
        }

        //called to set background images on first load
        //these numbers must pair up with images {25,45,50,75)
        //to be in the right place on the dashboard.
        private string GetDROBackgroundImage(int daysRevenueOutstanding)
        {
            // Maps DRO days to a meter image by threshold: up to 45 uses 25, 46 to 81 uses 45, 82
            // to 90 uses 50, and above 90 uses 75. For example, 60 days returns the token for
            // image 45, and negative values fall in the first band.
            string backgroundImage;

            if (daysRevenueOutstanding <= 45)
            {
                backgroundImage = Fmt(25);
            }
            else if (daysRevenueOutstanding <= 81)
            {
                backgroundImage = Fmt(45);
            }
            else if (daysRevenueOutstanding <= 90)
            {
                backgroundImage = Fmt(50);
            }
            else
            {
                backgroundImage = Fmt(75);
            }
            return backgroundImage;
        }

        private string Fmt(int days)
        {
            // Returns an image token in double brackets naming an embedded PNG resource, not a
            // file path; for 45 the resource name ends in dro_meter_newstyle_45.png.
            return string.Format("[[image[MedicalOffice.General.Images.dro_meter_newstyle_{0}.png]]]", days);
        }

        /// <summary>
        /// DBNull counts as 0. The value is parsed as a decimal, multiplied by 100 and truncated to
        /// int, with a plus sign only when positive: 0.125 gives "+12%", -0.05 gives "-5%" and 0
        /// gives "0%". Text that fails to parse yields an empty string.
        /// </summary>
        private string formatPercent(object percent)
        {
            if (percent == DBNull.Value) { percent = 0; }
            decimal value = 0;
            bool ok = false;
            try
            {
                value = decimal.Parse(percent.ToString());
                value = value * 100;
                ok = true;
            }
            catch (FormatException)
            {
            }

            if (!ok)
            {
                return String.Empty;
            }
            else
            {
                string prefix = "";
                if (value > 0) { prefix = "+"; }
                return string.Format("{0}{1}%", prefix, (int)value);
            }
        }
        /// <summary>
        /// DBNull counts as 0. Only text starting with a dollar sign gets commas, inserted by
        /// counting characters from the right: "$12345" becomes "$12,345", and "$1234567" becomes
        /// "$1234,567" and then "$1,234,567". Other text is returned as is.
        /// </summary>
        private string formatAmount(object amount)
        {
            if (amount == DBNull.Value) { amount = 0; }
            string dollars = "" + amount;
            if (dollars.StartsWith("$"))
            {
                if (dollars.Length > 4) { dollars = dollars.Substring(0, dollars.Length - 3) + "," + dollars.Substring(dollars.Length - 3, 3); }
                if (dollars.Length > 8) { dollars = dollars.Substring(0, dollars.Length - 7) + "," + dollars.Substring(dollars.Length - 7, 7); }
            }
            return dollars;
        }

        //indicators are a little different
        //they're loaded via a worker because its a slow query
        private void InitDashboardBackgroundWorker()
        {
            // DoWork runs on a thread-pool thread. RunWorkerCompleted is raised on the thread that
            // started the worker, here the UI thread reached through the posted delegate.
            _dashboardBackgroundWorker.DoWork += new DoWorkEventHandler(DashboardDataWorker_DoWork);
            _dashboardBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DashboardDataWorker_RunWorkerCompleted);

            _dashboardBackgroundWorker.RunWorkerAsync();
        }


        /// <summary>
        /// Errors are handled here, so e.Result stays null and the completion handler draws
        /// nothing.
        /// </summary>
        private void DashboardDataWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = GetMedicalOfficeKeyIndicators(_practiceId);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Cancelled runs do nothing. A worker error is rethrown into the local catch so it reaches
        /// the standard handler, and only a DataSet result is rendered.
        /// </summary>
        private void DashboardDataWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Cancelled) { return; }
                if (e.Error != null) { throw e.Error; }

                if (e.Result != null)
                {
                    DataSet result = e.Result as DataSet;
                    if (result != null)
                    {
                        UpdateDashboardKeyIndicators(result);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Builds an HTML table per period from the broker's key indicators and writes it into the
        /// matching panel. Each indicator cell links to a new section id that is registered in the
        /// cached links table to open Reports Home.
        /// </summary>
        private void UpdateDashboardKeyIndicators(DataSet data)
        {
            bool cs = false;
            object locking = locker;

            try
            {
                // Monitor.Enter with the ref flag sets cs only once the lock is actually taken, so
                // the finally block releases it only in that case.
                Monitor.Enter(locking, ref cs);

                // Only the first call per instance renders; later calls return while holding the
                // lock and release it in finally.
                if (this._KILoaded)
                {
                    return;
                }
                this._KILoaded = true;

                DataTable indicatorsMonth = data.Tables["KeyIndicatorsMonth"];
                DataTable indicatorsQuarter = data.Tables["KeyIndicatorsQuarter"];
                DataTable indicatorsYear = data.Tables["KeyIndicatorsYear"];


                // Indicator rows are appended to the cached links table so their section: links
                // resolve in HTML_LinkClicked. Without that table, the links render but match no
                // row.
                DataTable links = this._ds.Tables["links"];

                // count runs across all three periods so link ids stay unique. With 3 month
                // indicators and 2 quarter ones, month uses Reports0 to Reports2 and quarter uses
                // Reports3 and Reports4.
                int count = 0;
                System.Text.StringBuilder dataHtml = new System.Text.StringBuilder(500);

                #region Month
                // The loop skips each table's last row, so a table needs at least two rows to draw
                // a panel. The month table's last row carries the refresh time used below.
                if (indicatorsMonth.Rows.Count > 1)
                {
                    dataHtml.Append("<table class=\"indicators\" cellSpacing=\"6px\" border=\"0\">");
                    dataHtml.Append("<tr><th>Indicator</th><th><div width=\"100%\" align=\"right\">Amount</div></th><th width=\"45\"><div width=\"100%\" align=\"right\">% Last</div></th></tr>");
                    for (int currentRow = 0; currentRow < (indicatorsMonth.Rows.Count - 1); currentRow++)
                    {
                        DataRow odr = indicatorsMonth.Rows[currentRow];
                        string indicator = (string)odr["Indicator"];
                        string amount = this.formatAmount(odr["Amount"]);
                        string change = this.formatPercent(odr["PercentOfChange"]);
                        string linkname = "Reports" + count;

                        dataHtml.Append("<tr><td><a href=\"section:" + linkname + "\">" + indicator + "</a></td>");
                        dataHtml.Append("<td align=\"right\"><a href=\"section:" + linkname + "\">" + amount + "</a></td>");
                        dataHtml.Append("<td align=\"right\"><a href=\"section:" + linkname + "\">" + change + "</a></td></tr>");

                        if (links != null)
                        {
                            links.Rows.Add(new object[] { linkname, "indicatorsM", "", "Reports Home" });
                        }
                        count++;
                    }
                    dataHtml.Append("</table>");
                    this.SetHTML("panelMonth", dataHtml.ToString());
                }
                #endregion

                #region Quarter
                // The quarter panel starts a fresh builder and tags its link rows indicatorsQ,
                // continuing the shared counter.
                if (indicatorsQuarter.Rows.Count > 1)
                {
                    dataHtml = new System.Text.StringBuilder(500);
                    dataHtml.Append("<table class=\"indicators\" cellSpacing=\"6px\" border=\"0\">");
                    dataHtml.Append("<tr><th>Indicator</th><th><div width=\"100%\" align=\"right\">Amount</div></th><th width=\"45\"><div width=\"100%\" align=\"right\">% Last</div></th></tr>");
                    for (int currentRow = 0; currentRow < (indicatorsQuarter.Rows.Count - 1); currentRow++)
                    {
                        DataRow odr = indicatorsQuarter.Rows[currentRow];
                        string indicator = (string)odr["Indicator"];
                        string amount = this.formatAmount(odr["Amount"]);
                        string change = this.formatPercent(odr["PercentOfChange"]);
                        string linkname = "Reports" + count;

                        dataHtml.Append("<tr><td><a href=\"section:" + linkname + "\">" + indicator + "</a></td>");
                        dataHtml.Append("<td align=\"right\"><a href=\"section:" + linkname + "\">" + amount + "</a></td>");
                        dataHtml.Append("<td align=\"right\"><a href=\"section:" + linkname + "\">" + change + "</a></td></tr>");

                        if (links != null)
                        {
                            links.Rows.Add(new object[] { linkname, "indicatorsQ", "", "Reports Home" });
                        }
                        count++;
                    }
                    dataHtml.Append("</table>");
                    this.SetHTML("panelQuarter", dataHtml.ToString());
                }
                #endregion

                #region Year
                // The year panel starts a fresh builder and tags its link rows indicatorsY,
                // continuing the shared counter.
                if (indicatorsYear.Rows.Count > 1)
                {
                    dataHtml = new System.Text.StringBuilder(500);
                    dataHtml.Append("<table class=\"indicators\" cellSpacing=\"6px\" border=\"0\">");
                    dataHtml.Append("<tr><th>Indicator</th><th><div width=\"100%\" align=\"right\">Amount</div></th><th width=\"45\"><div width=\"100%\" align=\"right\">% Last</div></th></tr>");
                    for (int currentRow = 0; currentRow < (indicatorsYear.Rows.Count - 1); currentRow++)
                    {
                        DataRow odr = indicatorsYear.Rows[currentRow];
                        string indicator = (string)odr["Indicator"];
                        string amount = this.formatAmount(odr["Amount"]);
                        string change = this.formatPercent(odr["PercentOfChange"]);
                        string linkname = "Reports" + count;

                        dataHtml.Append("<tr><td><a href=\"section:" + linkname + "\">" + indicator + "</a></td>");
                        dataHtml.Append("<td align=\"right\"><a href=\"section:" + linkname + "\">" + amount + "</a></td>");
                        dataHtml.Append("<td align=\"right\"><a href=\"section:" + linkname + "\">" + change + "</a></td></tr>");
                        if (links != null)
                        {
                            links.Rows.Add(new object[] { linkname, "indicatorsY", "", "Reports Home" });
                        }
                        count++;
                    }
                    dataHtml.Append("</table>");
                    this.SetHTML("panelYear", dataHtml.ToString());
                }
                #endregion

                // this updates the last updated date which is the same time that the indicators were refreshed.
                DateTime dt = Convert.ToDateTime(indicatorsMonth.Rows[indicatorsMonth.Rows.Count - 1]["Amount"]);
                // The timestamp comes from the Amount of the month table's final row, not from the
                // client clock.
                string dateAndTime = "Last Updated: " + dt.ToShortDateString() + " " + dt.ToShortTimeString();
                this.SetHTML("lastUpdatedDateTime", dateAndTime);

                // Calls the page's switchPanelsM function once all panels are filled.
                CallFunction("switchPanelsM");
            }
            finally
            {
                if (cs)
                {
                    Monitor.Exit(locking);
                }
            }

        }

        /// <summary>
        /// Gets the key indicators to be displayed on the medical office dashboard.
        /// </summary>
        /// <returns>DataSet</returns>
        /// <param name="practiceId">The id of the active practice</param>
        private DataSet GetMedicalOfficeKeyIndicators(int practiceId)
        {
            // Returns null when the broker call throws, returns no response, or reports failure.
            // The worker then has no result and nothing is drawn.
            DataSet ds = null;

            try
            {
                QueryServiceResponse response = _broker.GetMedicalOfficeKeyIndicators(practiceId);
                if (response != null && response.Success)
                {
                    ds = response.Data;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }

            return ds;
        }

        /// <summary>
        /// Detaches the worker handlers so a later completion does not reach this task.
        /// base.OnUnload runs even if detaching throws.
        /// </summary>
        protected override void OnUnload()
        {
            try
            {
                _dashboardBackgroundWorker.DoWork -= new DoWorkEventHandler(DashboardDataWorker_DoWork);
                _dashboardBackgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(DashboardDataWorker_RunWorkerCompleted);
            }
            finally
            {
                base.OnUnload();
            }
        }

        /// <summary>
        /// Temp PNG path reserved and written by GetDashboardData for the legacy renderer.
        /// </summary>
        private string _chartFileName;

        /// <summary>
        /// The title text tells which chart is visible. "Payment Velocity" in any case means DRO is
        /// shown, so it switches to income; any other title switches to DRO. The resulting choice
        /// is then saved.
        /// </summary>
        private void ToggleDashboardChart()
        {
            string chartType = GetHTML("chart_title");
            if (chartType.ToUpper() == "PAYMENT VELOCITY")
            {
                SwitchToIncomeChart();
            }
            else
            {
                SwitchToDROChart();
            }

            SavePreferences();
        }

        /// <summary>
        /// The legacy path reads the element's InnerHtml and needs the element to exist. The HTML5
        /// path evaluates a jQuery html() call and returns an empty string when the script yields
        /// null.
        /// </summary>
        private string GetHTML(string id)
        {
            string html;
            if (_htmlControl != null)
            {
                html = _htmlControl.Document.GetElementById(id).InnerHtml;
            }
            else
            {
                var result = _html5Control.EvaluateScript(string.Format("$('#{0}').html();", id));
                return result != null ? (string)result : "";
            }

            return html;
        }

        /// <summary>
        /// For the HTML5 path the markup is embedded in a single-quoted script literal, so line
        /// breaks are removed and then backslashes and quotes are escaped: O'Neil becomes O\'Neil.
        /// Backslashes are doubled first so the escapes added for quotes are not doubled again.
        /// </summary>
        private void SetHTML(string id, string html)
        {
            if (_htmlControl != null)
            {
                _htmlControl.Document.GetElementById(id).InnerHtml = html;
            }
            else
            {
                html = ReduceMultiLineString(html);
                html = html.Replace("\\", "\\\\").Replace("'", "\\'");
                _html5Control.ExecuteScript(string.Format("$('#{0}').html('{1}');", id, html));
            }
        }

        /// <summary>
        /// The legacy path invokes the function through the DOM. The HTML5 path executes the text
        /// "name();", so the name must be a plain function identifier.
        /// </summary>
        private void CallFunction(string functionName)
        {
            if (_htmlControl != null)
            {
                _htmlControl.Document.InvokeScript(functionName);
            }
            else
            {
                _html5Control.ExecuteScript(functionName + "();");
            }
        }

        /// <summary>
        /// Argument passing is left to each control's own overload for invoking with arguments.
        /// </summary>
        private void CallFunction(string functionName, params object[] args)
        {
            if (_htmlControl != null)
            {
                _htmlControl.Document.InvokeScript(functionName, args);
            }
            else
            {
                _html5Control.ExecuteScript(functionName, args);
            }
        }

        /// <summary>
        /// Shows the DRO chart and empties the income container, restoring the saved DRO markup and
        /// the first toggle image. The title becomes "Payment Velocity", which ToggleDashboardChart
        /// and SavePreferences read back.
        /// </summary>
        private void SwitchToDROChart()
        {
            if (_htmlControl != null)
            {
                _htmlControl.Document.GetElementById("chart_title").InnerHtml = "Payment Velocity";
                _htmlControl.Document.GetElementById("chart_content_dro").InnerHtml = _dashboardChartDROHtml;
                _htmlControl.Document.GetElementById("chart_content_income").InnerHtml = "";
                _htmlControl.Document.GetElementById("toggle_chart_button").SetAttribute("src", _chart_toggle_file1);
            }
            else
            {
                // The HTML5 script inserts the stored markup in a single-quoted literal after
                // collapsing line breaks, since a raw line break would end the literal.
                string script = string.Format("$('#chart_title').text('Payment Velocity');\r\n" +
                                              "$('#chart_content_dro').html('{0}');\r\n" +
                                              "$('#chart_content_income').html('');\r\n" +
                                              "$('#toggle_chart_button').attr('src', '{1}');",
                                              ReduceMultiLineString(_dashboardChartDROHtml),
                                              _chart_toggle_file1);

                _html5Control.ExecuteScript(script);
            }
        }

        /// <summary>
        /// Mirror of SwitchToDROChart: the title becomes "Income Analysis", the DRO container is
        /// emptied, the saved income markup is restored and the second toggle image is shown.
        /// </summary>
        private void SwitchToIncomeChart()
        {
            if (_htmlControl != null)
            {
                _htmlControl.Document.GetElementById("chart_title").InnerHtml = "Income Analysis";
                _htmlControl.Document.GetElementById("chart_content_dro").InnerHtml = "";
                _htmlControl.Document.GetElementById("chart_content_income").InnerHtml = _dashboardChartIncomeHtml;

                _htmlControl.Document.GetElementById("toggle_chart_button").SetAttribute("src", _chart_toggle_file2);
            }
            else
            {
                string script = string.Format(@"
$('#chart_title').text('Income Analysis');
$('#chart_content_dro').html('');
$('#chart_content_income').html('{0}');
$('#toggle_chart_button').attr('src', '{1}');",
                                              ReduceMultiLineString(_dashboardChartIncomeHtml),
                                              _chart_toggle_file2);

                _html5Control.ExecuteScript(script);
            }
        }

        /// <summary>
        /// Drops every CR and LF and joins the pieces with nothing, so "a\r\nb\n" becomes "ab";
        /// spaces are kept.
        /// </summary>
        private string ReduceMultiLineString(string text)
        {
            return string.Join("", text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Loads user preferences pertinent to the medical office dashboard
        /// </summary>
        protected void LoadPreferences()
        {
            // Fetches the single dashboard setting through the list and switches to the saved
            // chart. A missing value or an unknown chart type falls back to DRO.
            var list = new List<PreferenceValue>();
            var setting = UserPreferencesHelper.PracticeHomeDashboardSettings;

            list.Add(setting);

            UserPreferencesController.Preferences.GetSettings(list);

            if (setting.Value != null)
            {
                DashboardSettings offlineDashboardSetting = DashboardSettings.CreateInstance(setting.Value);

                if (offlineDashboardSetting.ChartType == DASHBOARD_CHART_TYPE_DRO)
                {
                    SwitchToDROChart();
                }
                else if (offlineDashboardSetting.ChartType == DASHBOARD_CHART_TYPE_INCOME)
                {
                    SwitchToIncomeChart();
                }
                else
                {
                    SwitchToDROChart();
                }
            }
            else
            {
                SwitchToDROChart();
            }
        }

        /// <summary>
        /// Saves user preferences (specific to the medical office dashboard) to the database
        /// </summary>
        protected void SavePreferences()
        {
            // Derives the stored type from the title on the page, read after the toggle has run.
            // With the HTML5 control a "Payment Velocity" title stores INCOME and any other title
            // stores DRO; with the legacy control the mapping is reversed.
            var dashboardSetting = new DashboardSettings();

            string chartType = GetHTML("chart_title");
            if (chartType.ToUpper() == "PAYMENT VELOCITY")
            {
                dashboardSetting.ChartType = _html5Control != null ? DASHBOARD_CHART_TYPE_INCOME : DASHBOARD_CHART_TYPE_DRO;
            }
            else
            {
                dashboardSetting.ChartType = _html5Control != null ? DASHBOARD_CHART_TYPE_DRO : DASHBOARD_CHART_TYPE_INCOME;
            }

            PreferenceValue setting = UserPreferencesHelper.PracticeHomeDashboardSettings;

            setting.Value = dashboardSetting.ToString();

            // The serialized settings string replaces the stored practice-home dashboard
            // preference.
            UserPreferencesController.Preferences.SetSetting(setting);
        }
    }
}
