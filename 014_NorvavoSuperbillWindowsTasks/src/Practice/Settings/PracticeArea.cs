/*
 * Builds the practice-settings area of the desktop app and turns task requests into running tasks
 * for one practice. The constructor stores the customer and practice ids, registers each task type
 * the area may launch, reads two clearinghouse switches from the app config, and then builds the
 * menu and toolbar shortcuts, most of which carry a TaskRequest in their Tag. StartTask matches a
 * request's full type name, builds the task with the stored ids and adapts the request's parameter
 * object where needed, then records the task as running. A few shortcuts act directly instead:
 * opening the patient portal on a worker thread, switching to patient payments, starting
 * IExplore.exe, and changing printer alignment.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using System.Configuration;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.PatientPaymentPortal;
using System.Threading;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    /// <summary>
    /// Every type passed to RegisterTask in the constructor needs a matching case in StartTask,
    /// since an unmatched type name reaches the default branch and throws TypeLoadException when
    /// launched.
    /// </summary>
    public class PracticeArea : BaseAreaController
    {
        /// <summary>
        /// Built in SetupShortcuts but not registered there; only the ShowPracticeFusionShortcut
        /// setter adds it to or removes it from the menus.
        /// </summary>
        private ShortcutEntry _launchPracticeFusion;
        /// <summary>
        /// Both ids start at -1 and are always overwritten by the constructor, so every task built
        /// by StartTask receives the values supplied at construction.
        /// </summary>
        private int _practiceID = -1;
        private int _customerID = -1;

        /// <summary>
        /// Registration happens before SetupShortcuts runs. That way every shortcut built at the
        /// end of the constructor refers to task types that are already registered.
        /// </summary>
        public PracticeArea(int customerID, int practiceID)
        {
            _practiceID = practiceID;
            _customerID = customerID;

            RegisterTask(typeof(PracticeSettingsHomeTask));
            RegisterTask(typeof(OptionsHomeTask));
            RegisterTask(typeof(PracticeDetailTask));

            RegisterTask(typeof(ServiceLocationBrowserTask));
            RegisterTask(typeof(ServiceLocationSelectorTask));
            RegisterTask(typeof(ServiceLocationDetailTask));

            RegisterTask(typeof(DepartmentBrowserTask));
            RegisterTask(typeof(DepartmentSelectorTask));
            RegisterTask(typeof(DepartmentDetailTask));

            RegisterTask(typeof(EncounterOptionsDetailTask));

            RegisterTask(typeof(ProviderBrowserTask));
            RegisterTask(typeof(ProviderSelectorTask));
            RegisterTask(typeof(ProviderNumberDetailTask));

            RegisterTask(typeof(ReferringProviderBrowserTask));
            RegisterTask(typeof(ReferringProviderDetailTask));
            RegisterTask(typeof(ReferringProviderSelectorTask));

            RegisterTask(typeof(GroupNumberBrowserTask));

            RegisterTask(typeof(ContractBrowserTask));
            RegisterTask(typeof(ContractSelectorTask));

            RegisterTask(typeof(SchedulingResourceBrowserTask));

            RegisterTask(typeof(ProviderDetailTask));
            RegisterTask(typeof(GroupNumberDetailTask));
            RegisterTask(typeof(SchedulingResourceDetailTask));

            RegisterTask(typeof(TemplateBrowserTask));
            RegisterTask(typeof(TemplateDetailTask));

            RegisterTask(typeof(ReportOptionsTask));
            RegisterTask(typeof(ClosingBooksTask));

            RegisterTask(typeof(AppointmentOptionsTask));
            RegisterTask(typeof(EraSplittingOptionTask));
            RegisterTask(typeof(IntegrationOptionsTask));

            RegisterTask(typeof(BusinessRuleBrowserTask));
            RegisterTask(typeof(BusinessRuleDetailTask));

            RegisterTask(typeof(CategoryBrowserTask));
            RegisterTask(typeof(CategoryDetailTask));

            RegisterTask(typeof(ClaimSettingsTask));
            RegisterTask(typeof(PracticeMerchantTask));
            RegisterTask(typeof(PatientPaymentSettingsTask));
            
            bool patientStatementsEnabled = false;
            bool claimsEnabled = false;
            try
            {
                // bool.Parse accepts only "true" or "false", in any letter case and with
                // surrounding spaces. A missing key gives null and throws ArgumentNullException,
                // while a value such as "yes" throws FormatException. The empty catch turns either
                // failure into the default false, which keeps the feature off.
                patientStatementsEnabled = bool.Parse(ConfigurationManager.AppSettings["Clearinghouse.PatientStatements.Enabled"]);
            }
            catch { }

            try
            {
                // Uses the same parse-or-stay-false rule as the patient statements switch above. A
                // missing or malformed key therefore leaves electronic claims unregistered and
                // hides its menu shortcut.
                claimsEnabled = bool.Parse(ConfigurationManager.AppSettings["Clearinghouse.Claims.Enabled"]);
            }
            catch { }

            // These two tasks are registered only behind configuration, while StartTask still has
            // cases for both. Their menu shortcuts are registered in SetupShortcuts only when
            // the matching task is registered.
            if (claimsEnabled)
                RegisterTask(typeof(PracticeElectronicClaimsOptionsTaskController));

            if (patientStatementsEnabled)
            {
                RegisterTask(typeof(PracticeElectronicPatientStatementsOptionsTaskController));
                // This is a static field, so the value is shared by all instances and the most
                // recently constructed area with statements enabled sets it. It is written only
                // when the statements switch is on. Otherwise it keeps whatever value it already
                // held.
                PracticeElectronicPatientStatementsOptionsTaskController.isfeaturepatientcollectionsEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.patient-collections");
            }

            // The same two flags decide task registration above and shortcut registration here, so
            // a hidden option also has no registered task behind it.
            SetupShortcuts(claimsEnabled, patientStatementsEnabled);
        }

        /// <summary>
        /// The property has a setter only. It relies on _launchPracticeFusion, which the
        /// constructor has already built through SetupShortcuts. Setting true registers the entry
        /// and setting false unregisters it.
        /// </summary>
        public bool ShowPracticeFusionShortcut
        {
            set
            {
                if (value)
                    RegisterShortcut(_launchPracticeFusion);
                else
                    UnregisterShortcut(_launchPracticeFusion);
            }
        }

        /// <summary>
        /// Dispatches on the full namespace-qualified type name, so renaming or moving a task class
        /// silently sends it to the default branch. Most cases pass _practiceID into the task.
        /// Detail cases read Id and Edit from the request's parameter object.
        /// </summary>
        protected override TaskDescription StartTask(TaskRequest request)
        {
            TaskDescription taskDesc = null;
            GenericTaskController task = null;
            switch (request.Type.ToString())
            {
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.PracticeSettingsHomeTask":
                    task = new PracticeSettingsHomeTask();
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.OptionsHomeTask":
                    task = new OptionsHomeTask();
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.PracticeDetailTask":
                    task = new PracticeDetailTask(_practiceID, true);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ServiceLocationBrowserTask":
                    task = new ServiceLocationBrowserTask(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ServiceLocationSelectorTask":
                    task = new ServiceLocationSelectorTask(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ServiceLocationDetailTask":
                    // The as-cast yields null when Parameters is absent or of another type, so
                    // this case requires a SimpleDetailParameters. Every other
                    // SimpleDetailParameters case below follows the same rule.
                    SimpleDetailParameters slParams = request.Parameters as SimpleDetailParameters;
                    task = new ServiceLocationDetailTask(_practiceID, slParams.Id, slParams.Edit);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.DepartmentBrowserTask":
                    task = new DepartmentBrowserTask(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.DepartmentSelectorTask":
                    task = new DepartmentSelectorTask(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.DepartmentDetailTask":
                    SimpleDetailParameters depParams = request.Parameters as SimpleDetailParameters;
                    task = new DepartmentDetailTask(_practiceID, depParams.Id, depParams.Edit);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.EncounterOptionsDetailTask":
                    task = new EncounterOptionsDetailTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProviderBrowserTask":
                    GeneralParameters providerBrowserParams;
                    // This is the only browser case that tolerates missing parameters, and it
                    // creates an empty set. If Parameters is present but not a GeneralParameters,
                    // the as-cast gives null and the ContainsKey call fails.
                    if (request.Parameters == null)
                        providerBrowserParams = new GeneralParameters();
                    else
                        providerBrowserParams = request.Parameters as GeneralParameters;

                    // PracticeID is added only when it is absent, so a caller-supplied id wins.
                    // The Providers shortcut reuses one GeneralParameters object. On its first
                    // launch PracticeID is added to that shared object, and on later launches the
                    // key is already there and is left alone.
                    if (!providerBrowserParams.ContainsKey("PracticeID"))
                        providerBrowserParams.Add("PracticeID", _practiceID);

                    task = new ProviderBrowserTask(providerBrowserParams);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProviderSelectorTask":
                    GeneralParameters providerSelectorParams = request.Parameters as GeneralParameters;
                    // Unlike the browser cases, Add runs unconditionally here and changes the
                    // caller's own parameter object in place. Parameters must be a non-null
                    // GeneralParameters.
                    providerSelectorParams.Add("PracticeID", _practiceID);

                    task = new ProviderSelectorTask(providerSelectorParams);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProviderDetailTask":
                    // Accepts either parameter shape. A GeneralParameters object is used as is.
                    // Otherwise a SimpleDetailParameters is converted, with Id becoming
                    // "ProviderID" and Edit becoming "Editing", so the task always receives
                    // GeneralParameters.
                    GeneralParameters pParams = request.Parameters as GeneralParameters;
                    if (pParams == null)
                    {
                        SimpleDetailParameters sParams = request.Parameters as SimpleDetailParameters;
                        pParams = new GeneralParameters();
                        pParams.Add("ProviderID", sParams.Id, true);
                        pParams.Add("Editing", sParams.Edit);
                    }

                    // Runs after the conversion, so both parameter shapes end up carrying
                    // PracticeID unless the caller already supplied one.
                    if (!pParams.ContainsKey("PracticeID"))
                        pParams.Add("PracticeID", _practiceID);

                    task = new ProviderDetailTask(pParams);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ReferringProviderBrowserTask":
                    GeneralParameters refProviderBrowserParams = request.Parameters as GeneralParameters;
                    // Requires a non-null GeneralParameters. The Find Referring Physicians
                    // shortcut supplies one holding DoctorFilterType and TaskTitle, and PracticeID
                    // is added here on its first launch.
                    if (!refProviderBrowserParams.ContainsKey("PracticeID"))
                        refProviderBrowserParams.Add("PracticeID", _practiceID);

                    task = new ReferringProviderBrowserTask(refProviderBrowserParams);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ReferringProviderDetailTask":
                    // The New Referring Physician shortcut sends a GeneralParameters object with
                    // "Editing" false and "ProviderType", so the conversion branch is skipped and
                    // only PracticeID is added below. A SimpleDetailParameters request goes
                    // through the same Id-to-ProviderID mapping as the provider detail case.
                    GeneralParameters refProviderParams = request.Parameters as GeneralParameters;
                    if (refProviderParams == null)
                    {
                        SimpleDetailParameters sParams = request.Parameters as SimpleDetailParameters;
                        refProviderParams = new GeneralParameters();
                        refProviderParams.Add("ProviderID", sParams.Id, true);
                        refProviderParams.Add("Editing", sParams.Edit);
                    }

                    if (!refProviderParams.ContainsKey("PracticeID"))
                        refProviderParams.Add("PracticeID", _practiceID);

                    task = new ReferringProviderDetailTask(refProviderParams);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ReferringProviderSelectorTask":
                    GeneralParameters refProviderSelectorParams = request.Parameters as GeneralParameters;
                    // PracticeID is added without a ContainsKey check, which mirrors the provider
                    // selector case.
                    refProviderSelectorParams.Add("PracticeID", _practiceID);

                    task = new ReferringProviderSelectorTask(refProviderSelectorParams);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProviderNumberDetailTask":
                    MultiInputDataBoundDetailParameters numberParams = request.Parameters as MultiInputDataBoundDetailParameters;
                    // Only the first entry of InputView is passed, so the request needs at least
                    // one input view. OutputView, Context and Edit are passed through unchanged.
                    task = new ProviderNumberDetailTask(_practiceID, numberParams.OutputView, numberParams.InputView[0], numberParams.Context, numberParams.Edit);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.GroupNumberBrowserTask":
                    task = new GroupNumberBrowserTask(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.GroupNumberDetailTask":
                    SimpleDetailParameters groupParams = request.Parameters as SimpleDetailParameters;
                    task = new GroupNumberDetailTask(_practiceID, groupParams.Id, groupParams.Edit);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.SchedulingResourceBrowserTask":
                    task = new SchedulingResourceBrowserTask(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.SchedulingResourceDetailTask":
                    SimpleDetailParameters srParams = request.Parameters as SimpleDetailParameters;
                    task = new SchedulingResourceDetailTask(_practiceID, srParams.Id, srParams.Edit);
                    break;

                // The two electronic-options cases exist whether or not the constructor registered
                // their types. They are reachable only through requests for those types.
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.PracticeElectronicPatientStatementsOptionsTaskController":
                    task = new PracticeElectronicPatientStatementsOptionsTaskController(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.PracticeElectronicClaimsOptionsTaskController":
                    task = new PracticeElectronicClaimsOptionsTaskController(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.TemplateBrowserTask":
                    task = new TemplateBrowserTask(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.TemplateDetailTask":
                    SimpleDetailParameters tParams = request.Parameters as SimpleDetailParameters;

                    task = new TemplateDetailTask(_practiceID, tParams.Id, tParams.Edit);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ReportOptionsTask":
                    task = new ReportOptionsTask(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ClosingBooksTask":
                    task = new ClosingBooksTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.AppointmentOptionsTask":
                    task = new AppointmentOptionsTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.EraSplittingOptionTask":
                    // This is one of the few tasks that also receives the customer id stored at
                    // construction.
                    task = new EraSplittingOptionTask(_practiceID, this._customerID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ContractBrowserTask":
                    task = new ContractBrowserTask(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ContractSelectorTask":
                    GeneralParameters contractSelectorParams = request.Parameters as GeneralParameters;
                    contractSelectorParams.Add("PracticeID", _practiceID);

                    task = new ContractSelectorTask(contractSelectorParams);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProviderTaxonomySelectorTask":
                    task = new ProviderTaxonomySelectorTask();
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.IntegrationOptionsTask":
                    // Note the argument order here: customer id first, then practice id, which is
                    // the reverse of the EraSplittingOptionTask call above.
                    task = new IntegrationOptionsTask(_customerID, _practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.BusinessRuleBrowserTask":
                    task = new BusinessRuleBrowserTask(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.BusinessRuleDetailTask":
                    SimpleDetailParameters brParams = request.Parameters as SimpleDetailParameters;

                    task = new BusinessRuleDetailTask(_practiceID, brParams.Id, brParams.Edit);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.CategoryBrowserTask":
                    task = new CategoryBrowserTask(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.CategoryDetailTask":
                    SimpleDetailParameters cParams = request.Parameters as SimpleDetailParameters;

                    task = new CategoryDetailTask(_practiceID, cParams.Id, cParams.Edit);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ClaimSettingsTask":
                    ComplexDetailParameters cliParams = request.Parameters as ComplexDetailParameters;
                    // The "Data" entry must hold a DataSet. The "DoctorID" entry must hold a boxed
                    // int, because unboxing a long or a string here throws InvalidCastException.
                    // Id and Edit come from the ComplexDetailParameters itself.
                    task = new ClaimSettingsTask(cliParams.Edit, cliParams.Id, _practiceID,
                        (System.Data.DataSet)cliParams.Parameters["Data"],
                        (int)cliParams.Parameters["DoctorID"], 0);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.PracticeMerchantTask":
                    task = new PracticeMerchantTask(_practiceID);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.General.GenericHTML5Task":
                    {
                        var parameters = request.Parameters as GeneralParameters;
                        if (parameters != null && parameters.ContainsKey("Url"))
                        {
                            task = new GenericHTML5Task((string)parameters["Url"]);
                            break;
                        }
                        task = new GenericHTML5Task();
                        break;
                    }
                case "Norvavo.Superbill.Windows.Tasks.PatientPaymentPortal.PatientPaymentSettingsTask":
                    // The feature flag is read on every launch rather than once at construction,
                    // so a change takes effect the next time the task starts. Both branches use
                    // SystemSettingsController.CustomerId rather than the _customerID field.
                    var useNewTask = CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.converged-patient-payment-settings");
                    if (useNewTask)
                    {
                        task = new PatientPaymentSettingsTask(SystemSettingsController.CustomerId, _practiceID);
                    }
                    else
                    {
                        task = new PatientPaymentsTask_Legacy(SystemSettingsController.CustomerId, _practiceID);
                    }
                    break;

                default:
                    // The message carries the unmatched type name, so a registered type without a
                    // case is identified when it is launched.
                    throw new TypeLoadException("Could not find or launch task of type " + request.Type.ToString());
            }

            if (task != null)
            {
                // The description is linked back onto the request and added to the inherited
                // _runningTasks list. Because every case either assigns a new task or throws, this
                // block runs for every request that gets this far.
                taskDesc = this.GetTaskDescription(task, request);
                request.RunningTask = taskDesc;
                _runningTasks.Add(taskDesc);
            }

            return taskDesc;
        }
        
        private void Event_LaunchPortal(object sender, EventArgs e)
        {
            // StartSignup runs on a new thread, so the menu click returns without waiting for it.
            // The thread is a foreground thread by default, so the process keeps running until the
            // thread finishes. The delegate's object argument is unused; Start() with no argument
            // passes null.
            Thread thread = new Thread(delegate(object a)
            {
                string strUrl = PortalHelper.StartSignup(_practiceID);
                // A result beginning with "/" counts as the service being unavailable, so the user
                // gets a message box instead of a browser. Any other string is handed to
                // Process.Start to open.
                if (strUrl.StartsWith("/"))
                {
                    MessageBox.Show("Patient Portal is currently unavailable.  Please restart this app, or try again later.", "Patient Portal Unavailable", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                else
                    Process.Start(strUrl);
            });
            thread.Start();
        }

        private void Event_LaunchPaymentSettings(object sender, EventArgs e)
        {
            // The request names the area's patient payments entry and is passed to the inherited
            // OnSwitchTo, instead of being started through StartTask here.
            TaskRequest t = new TaskRequest("Patient Payments");
            OnSwitchTo(t);
        }

        #region Shortcut Setup

        /// <summary>
        /// Builds every shortcut, attaches a TaskRequest to each task-launching entry's Tag, and
        /// registers them at the end, some conditionally. The ampersand in each label marks the
        /// WinForms mnemonic letter, and Shortcut.None means no keyboard accelerator is assigned.
        /// Locations are paths of menu or toolbar node names.
        /// </summary>
        private void SetupShortcuts(bool claimsEnabled, bool patientStatementsEnabled)
        {
            ShortcutEntry contact = new ShortcutEntry("P&ractice Information", new EventHandler(Event_StartTask), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "contact-information"));
            contact.Tag = new TaskRequest("Practice Detail");
            ShortcutEntry providers = new ShortcutEntry("&Providers", new EventHandler(Event_StartTask), Shortcut.None,
                    new ShortcutLocation("menubar", "settings", "providers-find"),
                    new ShortcutLocation("toolbar", "providers-find"));

            // Added DoctorFilterType parameter to be able to filter doctors who are providers.
            TaskRequest pBrowse = new TaskRequest("Provider Browser"); 
            // This GeneralParameters object lives in the shortcut's Tag and is shared by every
            // launch from it. StartTask adds PracticeID to it once, on the first run.
            GeneralParameters generalParams = new GeneralParameters();
            generalParams.Add("DoctorFilterType", DoctorFilterType.Provider, true);
            pBrowse.Parameters = generalParams;

            providers.Tag = pBrowse;
            // Only this entry and the Departments entry also list a toolbar location, and only
            // this one sets an icon here.
            providers.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Provider_Find");
            ShortcutEntry serviceLoc = new ShortcutEntry("Service &Locations", new EventHandler(Event_StartTask), Shortcut.None,
                    new ShortcutLocation("menubar", "settings", "service-locations-find"));
            serviceLoc.Tag = new TaskRequest("Service Location Browser");
            ShortcutEntry depGroup = new ShortcutEntry("&Departments", new EventHandler(Event_StartTask), Shortcut.None,
                    new ShortcutLocation("menubar", "settings", "departments-find"),
                    new ShortcutLocation("toolbar", "departments-find"));
            depGroup.Tag = new TaskRequest("Department Browser");
            ShortcutEntry groups = new ShortcutEntry("&Group Numbers", new EventHandler(Event_StartTask), Shortcut.None,
                    new ShortcutLocation("menubar", "settings", "group-numbers-find"));
            groups.Tag = new TaskRequest("Group Number Browser");
            ShortcutEntry contracts = new ShortcutEntry("Contr&acts and Fees", new EventHandler(Event_StartTask), Shortcut.None,
                    new ShortcutLocation("menubar", "settings", "contracts-find"));
            contracts.Tag = new TaskRequest("Contract Browser");
            ShortcutEntry templates = new ShortcutEntry("Encounter &Forms", new EventHandler(Event_StartTask), Shortcut.None,
                    new ShortcutLocation("menubar", "settings", "encounter-forms"));
            templates.Tag = new TaskRequest("Template Browser");
            // These two entries use their own handlers rather than Event_StartTask, so they carry
            // no TaskRequest in their Tag.
            ShortcutEntry patientPortal = new ShortcutEntry("&Patient Portal", new EventHandler(Event_LaunchPortal), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "patient-payment-portal"));
            ShortcutEntry patientPayment = new ShortcutEntry("Patient Payments", new EventHandler(Event_LaunchPaymentSettings), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "patient-payments"));

            // The null handler means clicking this entry does nothing itself. Its
            // "settings-options" location is the parent path that the option entries below extend
            // with one more node.
            ShortcutEntry options = new ShortcutEntry("Op&tions", null, Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-options"));
            ShortcutEntry patientStatement = new ShortcutEntry("Patient Statement &Options", new EventHandler(Event_StartTask), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-options", "patient-statement-options"));
            patientStatement.Tag = new TaskRequest("Electronic Patient Statements Options Browser");
            ShortcutEntry merchant = new ShortcutEntry("&Merchant Integration", new EventHandler(Event_StartTask), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-options", "practice-merchant-options"));
            merchant.Tag = new TaskRequest("Practice Merchant Task");
            ShortcutEntry claims = new ShortcutEntry("&Electronic Claims Options", new EventHandler(Event_StartTask), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-options", "electronic-claims-options"));
            claims.Tag = new TaskRequest("Electronic Claims Options Browser");
            ShortcutEntry report = new ShortcutEntry("Repor&ting Options", new EventHandler(Event_StartTask), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-options", "reporting-options"));
            report.Tag = new TaskRequest("Report Options");
            ShortcutEntry encOptions = new ShortcutEntry("E&ncounter Options", new EventHandler(Event_StartTask), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-options", "encounter-options"));
            encOptions.Tag = new TaskRequest("Encounter Options");
            ShortcutEntry appOptions = new ShortcutEntry("A&ppointment Options", new EventHandler(Event_StartTask), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-options", "appointment-options"));
            appOptions.Tag = new TaskRequest("Appointment Options");
            ShortcutEntry eraSplitting = new ShortcutEntry("ERA &Splitting Options", new EventHandler(Event_StartTask), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-options", "era-splitting-option"));
            eraSplitting.Tag = new TaskRequest("ERA Splitting Option");
            ShortcutEntry closingBooks = new ShortcutEntry("Closing the &Books", new EventHandler(Event_StartTask), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-options", "closing-the-books"));
            closingBooks.Tag = new TaskRequest("Closing the Books");
            ShortcutEntry integration = new ShortcutEntry("&Integration Options", new EventHandler(Event_StartTask), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-options", "integration-options"));
            integration.Tag = new TaskRequest("Integration Options");
            // The third-level node "settings-otherlists" groups the referring physician and
            // category entries under one submenu path.
            ShortcutEntry referring = new ShortcutEntry("New &Referring Physician...", new EventHandler(Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-otherlists", "referring-physicians-new"));
            TaskRequest refProviderTaskRequest = new TaskRequest("Referring Provider Detail");
            GeneralParameters providerParams = new GeneralParameters();
            // With "Editing" false and no "ProviderID" in the parameters,
            // ReferringProviderDetailTask receives only Editing, ProviderType and the PracticeID
            // that StartTask adds.
            providerParams.Add("Editing", false, true);
            providerParams.Add("ProviderType", DoctorFilterType.ReferringProvider, true);
            refProviderTaskRequest.Parameters = providerParams;
            referring.Tag = refProviderTaskRequest;
            ShortcutEntry findReferring = new ShortcutEntry("&Find Referring Physicians...", new EventHandler(Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-otherlists", "referring-physicians-find"));
            TaskRequest refProviderSelectorTaskRequest = new TaskRequest("Referring Provider Browser");
            GeneralParameters selectorParams = new GeneralParameters();
            selectorParams.Add("DoctorFilterType", DoctorFilterType.ReferringProvider, true);
            selectorParams.Add("TaskTitle", "Find Referring Physician");
            refProviderSelectorTaskRequest.Parameters = selectorParams;
            findReferring.Tag = refProviderSelectorTaskRequest;
            ShortcutEntry findCategory = new ShortcutEntry("Find &Categories...", new EventHandler(Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-otherlists", "category-find"));
            findCategory.Tag = new TaskRequest("Category Browser");
            ShortcutEntry newCategory = new ShortcutEntry("New Cate&gory...", new EventHandler(Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-otherlists", "category-new"));
            TaskRequest catDetailTaskRequest = new TaskRequest("Category Detail");
            // The detail parameters hold id -1 and edit false. StartTask passes both straight into
            // CategoryDetailTask together with the practice id.
            catDetailTaskRequest.Parameters = new SimpleDetailParameters(-1, false);
            newCategory.Tag = catDetailTaskRequest;
            // The entry is assigned to the field but, unlike the others, is not registered below.
            // Its visibility is left to the ShowPracticeFusionShortcut setter.
            _launchPracticeFusion = new ShortcutEntry("Launch Practice &Fusion EHR...", new EventHandler(Event_LaunchPracticeFusion), Shortcut.None,
                new ShortcutLocation("menubar", "practice", "launch-practice-fusion"));

            RegisterShortcut(contact);
            RegisterShortcut(providers);
            RegisterShortcut(referring);
            RegisterShortcut(findReferring);
            RegisterShortcut(serviceLoc);
            RegisterShortcut(depGroup);
            RegisterShortcut(groups);
            RegisterShortcut(contracts);
            RegisterShortcut(templates);
            RegisterShortcut(options);
            // These two conditions match the constructor's RegisterTask checks, so each of these
            // shortcuts is registered only when its task type is.
            if (patientStatementsEnabled)
                RegisterShortcut(patientStatement);
            if (claimsEnabled)
                RegisterShortcut(claims);
            RegisterShortcut(report);
            RegisterShortcut(closingBooks);
            RegisterShortcut(appOptions);
            RegisterShortcut(eraSplitting);
            RegisterShortcut(integration);
            RegisterShortcut(encOptions);
            RegisterShortcut(findCategory);
            RegisterShortcut(newCategory);
            RegisterShortcut(merchant);
            RegisterShortcut(patientPortal);
            // This condition is evaluated once, during construction. The Patient Payments entry is
            // not added later if the result changes.
            if (PortalHelper.ShowCollectPatientPaymentButton())
                RegisterShortcut(patientPayment);
            // This entry is built inline because nothing else refers to it. It sits under the
            // options path and runs ChangePrinterAlignment directly.
            RegisterShortcut(new ShortcutEntry("Change P&rinter Alignment...", new EventHandler(ChangePrinterAlignment), Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-options", "printer-alignment")));
        }

        #endregion

        private void Event_LaunchPracticeFusion(object sender, EventArgs e)
        {
            try
            {
                // Starts IExplore.exe explicitly with the configured URL as its argument, rather
                // than opening the URL with the system's default handler.
                Process.Start(new ProcessStartInfo("IExplore.exe", SystemSettingsController.PracticeFusionURL));
            }
            catch{}
        }

        private void ChangePrinterAlignment(object sender, EventArgs e)
        {
            // A new controller is created on every click, so no alignment state is kept on this
            // area between uses.
            PrinterAlignmentController controller = new PrinterAlignmentController();
            controller.HandleAlignmentChange();
        }
    }
}
