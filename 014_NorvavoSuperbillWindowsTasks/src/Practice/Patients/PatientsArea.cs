/*
 * Starts patient-related tasks on request and sets up the menu and toolbar entries that lead to
 * them. The constructor registers the task types this area handles, then builds shortcuts. Most
 * shortcuts carry a prebuilt TaskRequest in their Tag and are handled by Event_StartTask.
 * StartTask picks a branch by request.Type, builds the controller from request.Parameters and
 * records the result in _runningTasks. The toolbar lookup searches patients and then opens either
 * one patient's detail or the browser. PatientSelectorTask is a browser with OK/Cancel buttons
 * that does not load its data asynchronously.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.XtraEditors;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;
using System.Runtime.InteropServices;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings;
using Norvavo.Superbill.Windows.Tasks.Forms;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients;
using Norvavo.Superbill.Windows.Tasks.PatientPaymentPortal;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients
{
    /// <summary>
    /// PatientsArea contains all the tasks related to managing Patients.
    /// </summary>
    public class PatientsArea : BaseAreaController
    {

        /// <summary>
        /// Practice id given to the constructor; it is passed to most tasks built here and used for
        /// every feature check and the toolbar patient search.
        /// </summary>
        private int _practiceId;
        /// <summary>
        /// Static, so all PatientsArea instances share it; this class only ever sets it to true, in
        /// SetupShortcuts, and never back to false.
        /// </summary>
        public static bool EnableCardonFileFeature = false;
        public PatientsArea(int practiceId)
        {
            // Must be assigned before SetupShortcuts runs, because the feature check there reads
            // _practiceId.
            _practiceId = practiceId;

            // Every type registered here has its own branch in StartTask; a type with no branch
            // reaches the final else and throws TypeLoadException.
            RegisterTask(typeof(PatientBrowserTaskController));
            RegisterTask(typeof(PatientDetailTaskController));
            RegisterTask(typeof(PatientDetailNewTask));
            RegisterTask(typeof(InsurancePolicyDetailTaskController));
            RegisterTask(typeof(InsurancePolicyDetailNewTask));
            RegisterTask(typeof(EligibilityCheckTask));
            RegisterTask(typeof(EligibilityReportViewTask));
            RegisterTask(typeof(AuthorizationDetailTaskController));
            RegisterTask(typeof(PatientSelectorTask));
            RegisterTask(typeof(CaseDetailTask));
            RegisterTask(typeof(CaseBrowserTask));
            RegisterTask(typeof(CaseSelectorTask));
            RegisterTask(typeof(CaseToAttorneyDetailTask));
            RegisterTask(typeof(WorkersCompContactSelectorTask));
            RegisterTask(typeof(PatientHistoryTask));
            RegisterTask(typeof(AttorneySelectorTask));
            RegisterTask(typeof(Norvavo.Superbill.Windows.Tasks.Practice.Settings.ReferralSourceDetailTask));
            RegisterTask(typeof(Norvavo.Superbill.Windows.Tasks.Practice.Settings.ReferralSourceBrowserTask));
            RegisterTask(typeof(CollectPatientPaymentTask));


            // Shortcut setup depends on the practice id above, so it runs as the constructor's
            // last step.
            SetupShortcuts();
        }


        #region Starting a task

        /// <summary>
        /// Builds the controller for request.Type and returns its TaskDescription, or null when no
        /// task was made. Parameters are cast with 'as', so parameters of the wrong type become
        /// null. Most branches catch only ApplicationException, so a NullReferenceException from a
        /// null cast escapes to the caller. Several branches have no try at all.
        /// </summary>
        protected override TaskDescription StartTask(Norvavo.Windows.Tasks.TaskRequest request)
        {
            TaskDescription taskDescription = null;
            GenericTaskController newTask = null;

            if (typeof(PatientBrowserTaskController) == request.Type)
            {
                try
                {
                    // With no parameters, an empty GeneralParameters is written back onto the
                    // request, so later readers of request.Parameters do not see null.
                    if (request.Parameters == null)
                    {
                        request.Parameters = new GeneralParameters();
                        newTask = new PatientBrowserTaskController(_practiceId);
                    }
                    else
                    {
                        // If the parameters are some other type, param is null and is still handed
                        // to the two-argument constructor.
                        GeneralParameters param = request.Parameters as GeneralParameters;
                        newTask = new PatientBrowserTaskController(_practiceId, param);
                    }
                }
                catch (ApplicationException)
                {
                    newTask = null;
                }
            }
            else if (typeof(PatientDetailTaskController) == request.Type)
            {
                try
                {
                    PatientDetailTaskController newTaskController;

                    // Id is read from the SimpleDetailParameters cast before the
                    // ComplexDetailParameters check, so complex parameters only get this far if
                    // the cast above succeeds.
                    SimpleDetailParameters parameters = request.Parameters as SimpleDetailParameters;
                    int patientID = parameters.Id;
                    string defaultTab = string.Empty;
                    System.Guid patientGuid = Guid.Empty;

                    // Both keys are optional. For example, a dictionary holding only "DefaultTab"
                    // keeps patientGuid at Guid.Empty, and with no complex parameters the tab
                    // stays string.Empty.
                    if (request.Parameters is ComplexDetailParameters)
                    {
                        ComplexDetailParameters complexDetailParameters = request.Parameters as ComplexDetailParameters;
                        if (complexDetailParameters.Parameters.ContainsKey("DefaultTab"))
                            defaultTab = (string)complexDetailParameters.Parameters["DefaultTab"];
                        if (complexDetailParameters.Parameters.ContainsKey("PatientGuid"))
                            patientGuid = (Guid)complexDetailParameters.Parameters["PatientGuid"];
                    }
                    newTask = newTaskController = new PatientDetailTaskController(_practiceId, patientID, patientGuid);
                    // DefaultTab is not a constructor argument, so it is set on the new controller
                    // just after it is built.
                    newTaskController.DefaultTab = defaultTab;
                }
                catch (ApplicationException)
                {
                    newTask = null;
                }
            }
            else if (typeof(PatientDetailNewTask) == request.Type)
            {
                try
                {
                    // A missing or non-GeneralParameters value is replaced by an empty set, so the
                    // task always receives a non-null dictionary.
                    GeneralParameters parameters = request.Parameters as GeneralParameters;
                    if (parameters == null)
                        parameters = new GeneralParameters();

                    if (parameters != null)
                    {
                        // PracticeID is added only when absent, so a practice id supplied by the
                        // caller takes priority over _practiceId.
                        if (!parameters.ContainsKey("PracticeID"))
                            parameters.Add("PracticeID", _practiceId);

                        newTask = new PatientDetailNewTask(parameters);
                    }
                    else
                        throw new ApplicationException("Unable to create PatientDetailNewTask, GeneralParameters are undefined");
                }
                catch (Exception)
                {
                    // Unlike the ApplicationException-only branches, this catch swallows any
                    // Exception and returns no task.
                    newTask = null;
                }
            }
            else if (typeof(InsurancePolicyDetailTaskController) == request.Type)
            {
                try
                {
                    // The caller's output view, binding context, edit and read-only flags, and
                    // eligibility history go straight into the insurance policy controller.
                    DataBoundDetailParameters detailParams = request.Parameters as DataBoundDetailParameters;
                    DataView viewForOutput = detailParams.OutputView;
                    BindingContext contextForOutput = detailParams.Context;
                    bool isEdit = detailParams.Edit;
                    bool isReadOnly = detailParams.ReadOnly;

                    newTask = new InsurancePolicyDetailTaskController(viewForOutput, detailParams.EligibilityCheckHistoryData, contextForOutput, isEdit, isReadOnly);
                }
                catch (ApplicationException)
                {
                    newTask = null;
                }
            }
            else if (typeof(InsurancePolicyDetailNewTask) == request.Type)
            {
                try
                {
                    // gp may be null if other parameters were sent; the bare catch below turns any
                    // constructor failure into a null task.
                    GeneralParameters gp = request.Parameters as GeneralParameters;
                    newTask = new InsurancePolicyDetailNewTask(gp);
                }
                catch
                {
                    newTask = null;
                }
            }
            else if (typeof(EligibilityCheckTask) == request.Type)
            {
                try
                {
                    // If the parameters are not GeneralParameters, ContainsKey throws on null; the
                    // bare catch below absorbs that and no task starts.
                    GeneralParameters parameters = request.Parameters as GeneralParameters;
                    if(!parameters.ContainsKey("PracticeID"))
                        parameters.Add("PracticeID", _practiceId);
                    
                    newTask = new EligibilityCheckTask(parameters);
                }
                catch
                {
                    newTask = null;
                }
            }
            else if (typeof(EligibilityReportViewTask) == request.Type)
            {
                // No try here, so any exception from the constructor reaches StartTask's caller.
                GeneralParameters parameters = request.Parameters as GeneralParameters;
                newTask = new EligibilityReportViewTask(parameters);
            }
            else if (typeof(AuthorizationDetailTaskController) == request.Type)
            {
                try
                {
                    // Same shape as the insurance policy branch, but InputView is also passed as
                    // the parent view and there is no read-only flag.
                    DataBoundDetailParameters detailParams = request.Parameters as DataBoundDetailParameters;
                    DataView viewForOutput = detailParams.OutputView;
                    DataView viewForParent = detailParams.InputView;
                    BindingContext contextForOutput = detailParams.Context;
                    bool isEdit = detailParams.Edit;
                    newTask = new AuthorizationDetailTaskController(viewForOutput, viewForParent, contextForOutput, isEdit);
                }
                catch (ApplicationException)
                {
                    newTask = null;
                }
            }
            else if (typeof(PatientSelectorTask) == request.Type)
            {
                try
                {
                    // Two parameter shapes are accepted: SelectorParameters supplies a topic
                    // string, and anything else is cast to GeneralParameters (possibly null) for
                    // the other constructor.
                    if (request.Parameters is SelectorParameters)
                    {
                        SelectorParameters parameters = request.Parameters as SelectorParameters;
                        string topic = parameters.Topic;
                        newTask = new PatientSelectorTask(_practiceId, topic);
                    }
                    else
                    {
                        GeneralParameters parameters = request.Parameters as GeneralParameters;
                        newTask = new PatientSelectorTask(_practiceId, parameters);
                    }
                }
                catch (ApplicationException)
                {
                    newTask = null;
                }
            }
            else if (typeof(CaseDetailTask) == request.Type)
            {
                // No null check or try: PracticeID is added with Add, not guarded by ContainsKey
                // as in the other branches.
                GeneralParameters parameters = request.Parameters as GeneralParameters;
                parameters.Add("PracticeID", _practiceId);
                newTask = new CaseDetailTask(parameters);
            }
            else if (typeof(CaseBrowserTask) == request.Type)
            {
                try
                {
                    // Only the Id of the SimpleDetailParameters is passed to the case browser.
                    SimpleDetailParameters parameters = request.Parameters as SimpleDetailParameters;
                    newTask = new CaseBrowserTask(parameters.Id);
                }
                catch (ApplicationException)
                {
                    newTask = null;
                }
            }
            else if (typeof(CaseSelectorTask) == request.Type)
            {
                try
                {
                    // Both the topic and Id come from one SelectorParameters; any other parameter
                    // type fails on the null cast.
                    SelectorParameters parameters = request.Parameters as SelectorParameters;
                    string topic = parameters.Topic;
                    int patientId = parameters.Id;
                    newTask = new CaseSelectorTask(_practiceId, topic, patientId);
                }
                catch (ApplicationException)
                {
                    newTask = null;
                }
            }
            else if (typeof(AttorneyDetailTask) == request.Type)
            {
                try
                {
                    // Passes Id and Edit from the detail parameters to the attorney detail task.
                    SimpleDetailParameters parameters = request.Parameters as SimpleDetailParameters;
                    newTask = new AttorneyDetailTask(parameters.Id, parameters.Edit);
                }
                catch (ApplicationException)
                {
                    newTask = null;
                }
            }
            else if (request.Type == typeof(AttorneyBrowserTask))
            {
                try
                {
                    newTask = new AttorneyBrowserTask();
                }
                catch (ApplicationException)
                {
                    newTask = null;
                }
            }
            else if (request.Type == typeof(AttorneySelectorTask))
            {
                try
                {
                    newTask = new AttorneySelectorTask();
                }
                catch (ApplicationException)
                {
                    newTask = null;
                }
            }
            else if (request.Type == typeof(CaseToAttorneyDetailTask))
            {
                try
                {
                    DataBoundDetailParameters detailParams = request.Parameters as DataBoundDetailParameters;
                    DataView viewForOutput = detailParams.OutputView;
                    DataView viewForParent = detailParams.InputView;
                    BindingContext contextForOutput = detailParams.Context;
                    bool isEdit = detailParams.Edit;

                    newTask = new CaseToAttorneyDetailTask(viewForOutput, viewForParent, contextForOutput, isEdit);
                }
                catch (ApplicationException)
                {
                    newTask = null;
                }
            }
            else if (request.Type == typeof(WorkersCompContactSelectorTask))
            {
                // Request parameters are ignored; the selector always gets a fresh empty
                // GeneralParameters.
                newTask = new WorkersCompContactSelectorTask(new GeneralParameters());
            }
            else if (request.Type == typeof(PatientHistoryTask))
            {
                // Same defaulting as the new-patient branch: null becomes an empty set, and
                // PracticeID is added only if missing, but here without a try.
                GeneralParameters parameters = request.Parameters as GeneralParameters;
                if (parameters == null)
                    parameters = new GeneralParameters();
                if (!parameters.ContainsKey("PracticeID"))
                    parameters.Add("PracticeID", _practiceId);
                newTask = new PatientHistoryTask(parameters);
            }
            else if (request.Type == typeof(ReferralSourceDetailTask))
            {
                SimpleDetailParameters parameters = request.Parameters as SimpleDetailParameters;
                // A missing value becomes (-1, false) and is written back to the request, so the
                // request holds the same object the task was built from. This default matches the
                // New Referral Source shortcut.
                if (parameters == null)
                    parameters = (SimpleDetailParameters)( request.Parameters = new SimpleDetailParameters(-1, false));
                newTask = new ReferralSourceDetailTask(parameters.Edit, parameters.Id, _practiceId);
            }
            else if (request.Type == typeof(ReferralSourceBrowserTask))
            {
                // Needs only the practice id; any request parameters are ignored.
                newTask = new ReferralSourceBrowserTask(_practiceId);
            }
            else if (request.Type == typeof(CollectPatientPaymentTask))
            {
                GeneralParameters parameters = request.Parameters as GeneralParameters;
                // The feature is checked on every start. When it is off, the static call handles
                // the payment outside this framework and newTask stays null, so StartTask returns
                // null and nothing is added to _runningTasks.
                bool isDarkFeatureEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceId, "dark-feature.embedded-patient-payments");
                if (isDarkFeatureEnabled)
                {
                    newTask = new CollectPatientPaymentTask(parameters);
                }
                else
                {
                    CollectPatientPaymentTask.StartExternalPaymentsTask(parameters);
                }
            }
            else
                throw new TypeLoadException("Could not find or launch task type " + request.Type.ToString());

            // Only a built controller gets a description. It is linked back through
            // request.RunningTask and tracked in _runningTasks.
            if (newTask != null)
            {
                taskDescription = GetTaskDescription(newTask, request);
                request.RunningTask = taskDescription;
                _runningTasks.Add(taskDescription);
            }
            return taskDescription;
        }

        #endregion

        #region Shortcuts

        /// <summary>
        /// Builds each menu and toolbar entry and registers them. Each entry holds a label (&amp;
        /// marks the mnemonic), the click handler, an optional hotkey and one or more locations.
        /// For entries handled by Event_StartTask, the Tag holds the TaskRequest, which names its
        /// task by string rather than by Type.
        /// </summary>
        private void SetupShortcuts() {
            
                // Sets the shared static flag from the practice's setting each time an area is
                // constructed.
                if (CustomerSettingsController.IsFeatureEnabled(_practiceId, "dark-feature.cardonFile-enable"))
                {
                    EnableCardonFileFeature = true;
                }
           
            ShortcutEntry findpatients = new ShortcutEntry(
                "&Find Patients... ",
                Event_StartTask,
                ShortcutEntry.UniversalHotkey("patient-find"),
                new ShortcutLocation("menubar", "patients", "find"),
                new ShortcutLocation("toolbar", "patient-find"));
            Norvavo.Windows.Tasks.TaskRequest findPatientsTaskRequest = new Norvavo.Windows.Tasks.TaskRequest("Patient Browser");
            // A non-null GeneralParameters here sends StartTask down the browser's two-argument
            // constructor path, not the parameterless one.
            findPatientsTaskRequest.Parameters = new GeneralParameters();
            findpatients.Tag = findPatientsTaskRequest;
            findpatients.Icon =  ResourceLoader.LoadIconFromResourceAsIcon("Patient_Find");

            ShortcutEntry newPatient = new ShortcutEntry(
                "&New Patient... ",
                Event_StartTask,
                ShortcutEntry.UniversalHotkey("patient-new"),
                new ShortcutLocation("menubar", "patients", "new"),
                new ShortcutLocation("toolbar", "patient-new"));
            Norvavo.Windows.Tasks.TaskRequest newPatientTaskRequest = new Norvavo.Windows.Tasks.TaskRequest("Patient Detail New");
            // StartTask checks for PracticeID before adding it, so if this same object is used on
            // each click, the key is not added twice.
            newPatientTaskRequest.Parameters = new GeneralParameters();
            newPatient.Tag = newPatientTaskRequest;
            newPatient.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Patient_New");

            ShortcutEntry viewPatientAccount = new ShortcutEntry(
                "View Patient &Account... ",
                Event_StartTask,
                Shortcut.None,
                new ShortcutLocation("menubar", "patients", "patienthistory"));
            // The View Patient Account entry opens the "Patient History" task, whose StartTask
            // branch fills in PracticeID.
            Norvavo.Windows.Tasks.TaskRequest viewPatientAccountTaskRequest = new Norvavo.Windows.Tasks.TaskRequest("Patient History");
            viewPatientAccountTaskRequest.Parameters = new GeneralParameters();
            viewPatientAccount.Tag = viewPatientAccountTaskRequest;


            ShortcutEntry checkEligibility = new ShortcutEntry(
                "Check Patient &Eligibility... ",
                Event_StartTask,
                Shortcut.None,
                new ShortcutLocation("menubar", "patients", "check-eligibility"));
            Norvavo.Windows.Tasks.TaskRequest eligibilityCheckTaskRequest = new Norvavo.Windows.Tasks.TaskRequest("Eligibility Check Task");
            eligibilityCheckTaskRequest.Parameters = new GeneralParameters();
            ((GeneralParameters)eligibilityCheckTaskRequest.Parameters).Add("Prepopulated", false);
            checkEligibility.Tag = eligibilityCheckTaskRequest;

            ShortcutEntry newRef = new ShortcutEntry(
                "New Referral So&urce...",
                Event_StartTask,
                Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-otherlists", "referring-src-new"));
            Norvavo.Windows.Tasks.TaskRequest newRefTaskRequest = new Norvavo.Windows.Tasks.TaskRequest("Referral Source Detail");
            // Same (-1, false) pair that StartTask uses when referral source detail parameters are
            // missing.
            newRefTaskRequest.Parameters = new SimpleDetailParameters(-1, false);


            newRef.Tag = newRefTaskRequest;

            ShortcutEntry findRef = new ShortcutEntry(
                "Find Referr&al Source...",
                Event_StartTask,
                Shortcut.None,
                new ShortcutLocation("menubar", "settings", "settings-otherlists", "referring-src-find"));
            // No parameters are set, which is fine because the referral source browser branch
            // reads only _practiceId.
            findRef.Tag = new Norvavo.Windows.Tasks.TaskRequest("Referral Source Browser");


            // Shortcuts take effect only once registered; the six menu entries above are
            // registered in order here.
            RegisterShortcut(findpatients);
            RegisterShortcut(newPatient);
            RegisterShortcut(viewPatientAccount);
            RegisterShortcut(checkEligibility);
            RegisterShortcut(newRef);
            RegisterShortcut(findRef);


            // TOOLBAR Menu ITEMS

            ShortcutEntry findPatientShortcutEntry = new ShortcutEntry(
                    "Type a patient to find...",
                    Event_FindPatientFromToolbar,
                    Shortcut.None,
                    new ShortcutLocation("toolbar", "patient-lookup")
                );

            // The toolbar lookup entry has no Tag. Its handler reads the typed text from the event
            // args instead of a prebuilt request.
            RegisterShortcut(findPatientShortcutEntry);
        }
        
        /// <summary>
        /// Turns typed toolbar text into a patient search. Exactly one match opens Patient Detail;
        /// anything else opens Patient Browser with the same criteria.
        /// </summary>
        private void Event_FindPatientFromToolbar(object sender, EventArgs e)
        {
            // Events without ParametrizedMenuEventArgs carry no text, so they are ignored.
            Norvavo.Windows.UI.Controllers.MenuNode.ParametrizedMenuEventArgs a = e as Norvavo.Windows.UI.Controllers.MenuNode.ParametrizedMenuEventArgs;
            if (a != null)
            {
                IPatientBroker _patientBroker = BrokerFactory.GetPatientBroker();

                SearchCriteria search = new SearchCriteria();
                // Two records are enough to tell "exactly one match" from "several". For example,
                // a name matching five patients returns 2 rows and so goes to the browser.
                search.MaxRecords = 2;
                search.Query = a.Text;

                // Numeric text is searched as an exact patient id, so "1234" can yield at most one
                // row. Other text is searched by name, and ExactMatch is left unset.
                if (ConversionUtil.IsValidInteger(search.Query))
                {
                    //search patient id
                    search.QueryDomain = PatientSearchQueryDomain.PatientID.ToString();
                    search.ExactMatch = true;
                }
                else
                {
                    //search patient name
                    search.QueryDomain = PatientSearchQueryDomain.PatientName.ToString();
                }
                QueryServiceResponse response = _patientBroker.GetPatientSummary(_practiceId, search);
                // A failed call, no tables, zero rows or two rows all fall through to the browser
                // path below.
                if (response.Success && response.Data.Tables.Count > 0 && response.Data.Tables[0].Rows.Count == 1)
                {
                    // The PatientID column is cast directly to int; the first row is the only row
                    // at this point.
                    int patientID = (int)response.Data.Tables[0].Rows[0]["PatientID"];
                    Norvavo.Windows.Tasks.TaskRequest findRequest = new Norvavo.Windows.Tasks.TaskRequest("Patient Detail");
                    // StartTask's Patient Detail branch reads only Id from these parameters.
                    findRequest.Parameters = new SimpleDetailParameters(patientID, true);
                    OnSwitchTo(findRequest);
                }
                else
                {
                    Norvavo.Windows.Tasks.TaskRequest findRequest = new Norvavo.Windows.Tasks.TaskRequest("Patient Browser");
                    // The browser receives the criteria used above, including MaxRecords 2 and the
                    // chosen query domain, under the "SearchCriteria" key.
                    findRequest.Parameters = new GeneralParameters("SearchCriteria", search);
                    OnSwitchTo(findRequest);
                }
            }
        }

        #endregion
    }


    /// <summary>
    /// Selector form of the patient browser, registered under the "Patient Selector" task name;
    /// StartTask builds it from either constructor.
    /// </summary>
    [Norvavo.Windows.Tasks.TaskName("Patient Selector")]
    public class PatientSelectorTask : PatientBrowserTaskController, ISelectorBrowser
    {
        /// <summary>
        /// Label passed to AddButtons with the OK and Cancel buttons.
        /// </summary>
        private const string SHORTCUT_NAME = "Patient";
        public PatientSelectorTask(int practiceId, string taskName)
            : base(practiceId)
        {
            // Turns off the base browser's _getDataAsync flag for the selector.
            _getDataAsync = false;
        }

        public PatientSelectorTask(int practiceId, GeneralParameters parameters)
            : base(practiceId,parameters)
        {
            _getDataAsync = false;
        }

        protected override void InitBrowser()
        {
            // Buttons are added before base.InitBrowser(true) runs, replacing the base browser's
            // own InitBrowser override.
            AddButtons(BrowserButtons.OK | BrowserButtons.Cancel, SHORTCUT_NAME);
            base.InitBrowser(true);
        }


        protected override void OnProcessNewObject(DataRowView newObjectRow)
        {
            // Makes sure the new row's DisplayName is available through DataHelper.NameExpression
            // before the base processing of the new row.
            DataHelper.EnsureNameAvailable(newObjectRow.DataView, "DisplayName", DataHelper.NameExpression);
            base.OnProcessNewObject(newObjectRow);
        }
    }
}
