/*
 * Builds the reports area of the application: it registers the report task types, turns each start
 * request into a running task controller, and fills the "reports" menu bar from a local XML menu
 * file. The constructor fixes the menu file path and the accepted task types. SetupReportShortcuts
 * reads that file and registers one shortcut per category and report, each report shortcut
 * carrying a TaskRequest as its Tag. StartTask picks a controller by the full type name of a
 * request and injects the practice ID held in PracticeID. Both setup and task start read
 * PracticeID when they run, so it should be set first.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    public class ReportsV2Area : AreaBase
    {
        // xml defn
        private const string REPORT_PARAMETERS = "ReportParameters";
        /// <summary>
        /// Attribute names read from each Report and ReportCategory element of the menu file; ID
        /// also becomes the last segment of a shortcut's menu path.
        /// </summary>
        private const string REPORT_NAME = "Name";
        private const string REPORT_PATH = "ReportPath";
        private const string REPORT_ID = "ID";

        /// <summary>
        /// File name joined onto the per-user Reports folder in the constructor.
        /// </summary>
        private const string REPORT_MENU_DATA_FILE_NAME = "ReportMenuData.xml";
        private const string APP_SETTINGS_APPLICATION_NAME = "APPLICATION_NAME";

        /// <summary>
        /// Full path of the menu XML, fixed at construction and read again on every
        /// SetupReportShortcuts call.
        /// </summary>
        private string _reportMenuDataFilePath;
        /// <summary>
        /// Stays -1 until a caller sets PracticeID; the tasks built in StartTask, the feature
        /// checks and the menu filters all read the value current at call time.
        /// </summary>
        private int _practiceID = -1;


        #region methods
        //Constructor
        public ReportsV2Area()
        {
            // Takes the first AssemblyTitle attribute of the entry assembly; indexing [0] throws
            // IndexOutOfRangeException if that assembly has no title attribute.
            var assemblyTitle = (System.Reflection.AssemblyTitleAttribute)System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyTitleAttribute), false)[0];
            // Example: with an assembly title of App the folder becomes
            // <LocalApplicationData>\Norvavo\App\Reports, so each application title gets its own
            // menu file.
            var reportMenuFilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Norvavo\" + assemblyTitle.Title + @"\Reports";

            this._reportMenuDataFilePath = reportMenuFilePath + @"\" + REPORT_MENU_DATA_FILE_NAME;

            // Task types this area accepts; each one also needs a matching case in StartTask, or
            // starting it ends in TypeLoadException.
            this.RegisterTask(typeof(ReportsV2HomeTask));
            this.RegisterTask(typeof(ReportListTask));
            this.RegisterTask(typeof(ReportV2ViewerTask));
            this.RegisterTask(typeof(ReportCustomizeParametersTask));
            this.RegisterTask(typeof(MasterAuditLogTask));
            this.RegisterTask(typeof(ReportV3ViewerTask));
            this.RegisterTask(typeof(CustomReportsTask));
            this.RegisterTask(typeof(RevenueCyclePerformanceTask));
            this.RegisterTask(typeof(NewSavedReportTask));
            this.RegisterTask(typeof(SavedReportsTask));
            this.RegisterTask(typeof(IcdReadinessTask));
            this.RegisterTask(typeof(ReportPatientStatementsDelivery));
        }

        public int PracticeID
        {
            get { return this._practiceID; }
            set { this._practiceID = value; }
        }

        /// <summary>
        /// Builds a new controller for the request, gives it the practice ID where needed, and
        /// records its description as a running task; unknown type names throw instead of returning
        /// null.
        /// </summary>
        protected override TaskDescription StartTask(TaskRequest request)
        {
            TaskDescription taskDescription = null;
            GenericTaskController initialTask = null;

            // Matching on the type name string means that renaming or moving a task class drops it
            // to the default case.
            switch (request.Type.ToString())
            {
                case "Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.ReportsV2HomeTask":
                    initialTask = new ReportsV2HomeTask();
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.ReportListTask":

                    ReportListParameters rlp = request.Parameters as ReportListParameters;
                    // A list request titled exactly "Custom" (case-sensitive) opens the custom
                    // reports task instead of a category list; this is how the home page's Custom
                    // category reaches CustomReportsTask.
                    switch (rlp.Title)
                    {
                        case "Custom":
                            initialTask = new CustomReportsTask();
                            break;

                        default:
                            initialTask = new ReportListTask(this._practiceID, rlp.ReportCategoryID, rlp.Title);
                            break;
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.ReportV2ViewerTask":
                    GeneralParameters ps = request.Parameters as GeneralParameters;
                    // The caller's PracticeID wins, and this area's ID is added only when the key
                    // is absent; the parameter object is changed in place, so the request keeps
                    // the added key.
                    if (!ps.ContainsKey("PracticeID"))
                    {
                        ps.Add("PracticeID", this._practiceID);
                    }
                    initialTask = new ReportV2ViewerTask(ps);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.ReportCustomizeParametersTask":
                    Norvavo.Superbill.Windows.Tasks.Domain.ReportCustomizeParameters rcp = request.Parameters as Norvavo.Superbill.Windows.Tasks.Domain.ReportCustomizeParameters;
                    initialTask = new ReportCustomizeParametersTask(this._practiceID, rcp.Title, rcp.Parameters, rcp.CurrentParameters, rcp.OverrideHelpTopicID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.MasterAuditLogTask":
                    // The audit log always gets a fresh parameter set holding this area's practice
                    // ID, and any parameters on the request are ignored.
                    initialTask = new MasterAuditLogTask(new GeneralParameters("PracticeID", this._practiceID));
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.ReportV3ViewerTask":
                    var arrivalParms = request.Parameters as GeneralParameters;
                    // Same rule as the V2 viewer: an existing PracticeID entry is kept, and the
                    // area's ID is only filled in when missing.
                    if (!arrivalParms.ContainsKey("PracticeID"))
                    {
                        arrivalParms.Add("PracticeID", this._practiceID);
                    }
                    initialTask = new ReportV3ViewerTask(arrivalParms);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.CustomReportsTask":
                    initialTask = new CustomReportsTask();
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.ReportPatientStatementsDelivery":
                    initialTask = new ReportPatientStatementsDelivery(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.RevenueCyclePerformanceTask":
                    initialTask = new RevenueCyclePerformanceTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.NewSavedReportTask":
                    var generalParametersTask = request.Parameters as GeneralParameters;
                    initialTask = new NewSavedReportTask(_practiceID, generalParametersTask);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.SavedReportsTask":
                    var generalParameters = request.Parameters as GeneralParameters;
                    initialTask = new SavedReportsTask(_practiceID, generalParameters);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.IcdReadinessTask":
                    var taskParameters = request.Parameters as GeneralParameters;
                    initialTask = new IcdReadinessTask(_practiceID, taskParameters);
                    break;

                default:
                    throw new TypeLoadException("Could not find or launch task of type " + request.Type.ToString());
            }

            // Links the request to the task it started and adds the task to the area's running
            // list.
            if (initialTask != null)
            {
                taskDescription = GetTaskDescription(initialTask, request);
                request.RunningTask = taskDescription;
                this._runningTasks.Add(taskDescription);
            }

            return taskDescription;
        }

        /// <summary>
        /// Rebuilds the report menu from the XML file. True takes only elements marked
        /// IsPracticeSpecific=1 and adds the fixed practice entries, while false takes only those
        /// marked 0. Load throws if the file is missing or malformed, and nothing here catches it.
        /// </summary>
        public void SetupReportShortcuts(bool practiceSpecific)
        {
            XmlDocument configFile = new XmlDocument();
            configFile.Load(this._reportMenuDataFilePath);
            // Becomes an XPath predicate such as [@IsPracticeSpecific=1], applied alike to
            // categories, subcategories and reports, so an element without the attribute never
            // appears.
            string practiceSpecificFilter = "IsPracticeSpecific=" + (practiceSpecific ? "1" : "0");

            // Only top-level categories and one level of subcategories are read; a category nested
            // deeper is not turned into a menu.
            foreach (XmlElement reportCategory in configFile.SelectNodes("/MenuStructure/ReportCategory[@" + practiceSpecificFilter + "]"))
            {
                // Example: category ID 5 gives path {reports, 5}; its subcategory 9 gives
                // {reports, 5, 9}; and report 40 inside that gives {reports, 5, 9, 40}.
                string[] reportMenuLocation = new string[1] { "reports" };
                // The returned path lets the subcategories below nest under this category's menu.
                string[] elementPath = this.ProcessReportCategory(reportCategory, reportMenuLocation, practiceSpecificFilter);

                // sub menus
                foreach (XmlElement reportSubCategory in reportCategory.SelectNodes("ReportCategory[@" + practiceSpecificFilter + "]"))
                {
                    this.ProcessReportCategory(reportSubCategory, elementPath, practiceSpecificFilter);
                }
            }

            if (practiceSpecific)
            {
                this.RegisterShortcut(new ShortcutEntry("Master Audit Log", new EventHandler(this.Event_StartTask),
                    Shortcut.None,
                        new ShortcutLocation("menubar", new string[] { "reports", "audit-log" })) { Tag = new TaskRequest("Master Audit Log") });

                this.RegisterShortcut(new ShortcutEntry("C&ustom Reports", new EventHandler(this.Event_StartTask), Shortcut.None,
                    new ShortcutLocation("menubar", new string[] { "reports", "custom-reports" }))
                { Tag = new TaskRequest("Custom Reports") });

                // Unlike the category reports, this request carries an empty parameter set rather
                // than the report name and ID.
                TaskRequest savedReports = new TaskRequest("saved-reports-task");
                savedReports.Parameters = new GeneralParameters();
                ShortcutEntry savedReportOption = new ShortcutEntry("Sa&ved Reports", new EventHandler(this.Event_StartTask), Shortcut.None,
                    new ShortcutLocation("menubar", new string[] { "reports", "saved-reports" }))
                {
                    Tag = savedReports,
                    Icon = ResourceLoader.LoadIconFromResourceAsIcon("Report")
                };
                RegisterShortcut(savedReportOption);

                // Reports guide Task
                var reportsGuideRequest = new TaskRequest("Report V3 Viewer");
                // Opens the V3 viewer on a fixed report. PracticeID is stored here as a string
                // captured at setup time, and because the key is present, StartTask does not
                // replace it with the int value.
                var arrivalParms = new GeneralParameters();
                arrivalParms.Add("ReportName", "Reports Index");
                arrivalParms.Add("ReportId", "87");
                arrivalParms.Add("PracticeID", _practiceID.ToString());
                reportsGuideRequest.Parameters = arrivalParms;

                this.RegisterShortcut(new ShortcutEntry("Reports &Guide", new EventHandler(this.Event_StartTask), Shortcut.None,
                    new ShortcutLocation("menubar", new string[] { "reports", "Report V3 Viewer" }))
                { Tag = reportsGuideRequest });

                // Shown unless the disable flag is on for this practice, so the entry is visible
                // by default.
                if (!CustomerSettingsController.IsFeatureEnabled(this._practiceID, "dark-feature.disable-icd10-success"))
                {
                    var icd10SuccessTask = new TaskRequest("icd-readiness-task");
                    icd10SuccessTask.Parameters = new GeneralParameters();

                    var icd10SuccessShortcut = new ShortcutEntry("&ICD-10 Success", new EventHandler(this.Event_StartTask), Shortcut.None,
                        new ShortcutLocation("menubar", new string[] { "reports", "icd-readiness" }))
                    {
                        Tag = icd10SuccessTask,
                        Icon = ResourceLoader.LoadIconFromResourceAsIcon("CheckBox_16x16")
                    };

                    RegisterShortcut(icd10SuccessShortcut);
                }

                // Needs both the feature flag and the user's analytics authorization; this entry
                // runs Start_NorvavoAnalytics directly and carries no TaskRequest.
                if (CustomerSettingsController.IsFeatureEnabled(this._practiceID, "dark-feature.pm-enterprise-reporting")
                    && BrokerFactory.GetAuthenticationBroker().NorvavoAnalyticsUserAuthorization())
                {
                    RegisterShortcut(
                        new ShortcutEntry("Norvavo Analytics", Start_NorvavoAnalytics, Shortcut.None,
                            new ShortcutLocation("menubar", new string[] { "reports", "norvavo-analytics" })));
                }
            }
        }

        /// <summary>
        /// Registers a menu for one category, then one shortcut for each of its reports that passes
        /// the filter and feature checks, and returns the category's menu path for its
        /// subcategories.
        /// </summary>
        private string[] ProcessReportCategory(XmlElement category, string[] location, string practiceSpecificFilter)
        {
            string categoryId = category.GetAttribute(REPORT_ID);

            string[] elementPath = AddItemToArray(location, categoryId);

            // The category entry has no handler; it only serves as the parent menu that its
            // reports' paths sit under.
            this.RegisterShortcut(new ShortcutEntry(category.GetAttribute("MenuName"), null, Shortcut.None,
                new ShortcutLocation("menubar", elementPath)));

            foreach (XmlElement report in category.SelectNodes("Report[@" + practiceSpecificFilter + "]"))
            {
                var nextReportName = report.GetAttribute(REPORT_NAME);
                // Revenue Cycle Performance is hidden only when the user lacks both the
                // ViewOperations permission and the practice-health access flag; either one is
                // enough to show it.
                if(nextReportName == "Revenue Cycle Performance" &&
                    !Norvavo.Superbill.Windows.Tasks.Controllers.SystemSettingsController.HasPermission(SecurityPermission.ViewOperations) &&
                    !BrokerFactory.GetAuthenticationBroker().GetUserControllableFeatureAccessFlag(_practiceID, "practice-health"))
                {
                    continue;
                }
                // The statements delivery report is matched by task name, not display name, and
                // appears only when its feature flag is on.
                if(report.GetAttribute("TaskName") == "ReportPatientStatementsDelivery" &&
                    !CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.pm-statements-reports-galvatron"))
                {
                    continue;
                }

                string[] reportElementPath = AddItemToArray(elementPath, report.GetAttribute(REPORT_ID));

                ShortcutEntry shortcut = new ShortcutEntry(report.GetAttribute("MenuName"), new EventHandler(this.Event_StartTask), Shortcut.None,
                    new ShortcutLocation("menubar", reportElementPath));

                XmlDocument parametersXml = null;
                GeneralParameters parameters = new GeneralParameters();
                // A non-blank ReportParameters attribute holds an XML fragment. Such reports get
                // the parsed document, path, ReportTitle and ReportId, while others get only
                // ReportName and ReportId. Invalid XML throws XmlException out of the whole menu
                // setup.
                if (report.HasAttribute(REPORT_PARAMETERS) && report.GetAttribute(REPORT_PARAMETERS).Trim().Length > 0)
                {
                    string reportParameters = report.GetAttribute(REPORT_PARAMETERS);

                    parametersXml = new XmlDocument();
                    parametersXml.LoadXml(reportParameters);

                    parameters.Add(REPORT_PARAMETERS, parametersXml);
                    parameters.Add(REPORT_PATH, report.GetAttribute(REPORT_PATH));
                    parameters.Add("ReportTitle", report.GetAttribute(REPORT_NAME), true);
                    // int.Parse throws on a non-numeric ID, so each report's ID attribute must be
                    // an integer in both branches.
                    parameters.Add("ReportId", int.Parse(report.GetAttribute(REPORT_ID)));
                }
                else
                {
                    parameters.Add("ReportName", report.GetAttribute(REPORT_NAME), true);
                    parameters.Add("ReportId", int.Parse(report.GetAttribute(REPORT_ID)));
                }

                TaskRequest taskRequest = new TaskRequest();
                // The task is named by the element's TaskName attribute, so the menu file decides
                // which task a report opens.
                taskRequest.TaskName = report.GetAttribute("TaskName");
                taskRequest.Parameters = parameters;

                shortcut.Tag = taskRequest;

                this.RegisterShortcut(shortcut);
            }
            return elementPath;
        }

        /// <summary>
        /// Uses the practice ID current at click time, not the one current when the menu was built.
        /// </summary>
        private void Start_NorvavoAnalytics(object sender, EventArgs e)
        {
            new NorvavoAnalyticsController().Start(_practiceID);
        }

        /// <summary>
        /// Copies the old items and append the new item in the end.
        /// </summary>
        private string[] AddItemToArray(string[] input, string newItem)
        {
            // Example: {reports, 5} with 40 gives {reports, 5, 40}; the input is left unchanged,
            // so one category path can be extended for each of its reports.
            string[] output = new string[input.Length + 1];
            Array.Copy(input, output, input.Length);
            output[output.Length - 1] = newItem;
            return output;
        }
        #endregion methods
    }
}
