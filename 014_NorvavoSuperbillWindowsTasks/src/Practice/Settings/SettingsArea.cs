/*
 * Builds the settings area for a single practice. The constructor registers the task types this
 * area can launch and reads two clearinghouse switches from the application configuration. It then
 * builds the menu and toolbar shortcuts, adding the two clearinghouse option entries only when
 * their switch is on. When a task is requested, StartTask matches the request's type name against
 * a fixed list of full names and constructs the matching controller. It usually passes that
 * controller the practice ID given at construction, plus any record ID, edit flag or parameter set
 * the request carries, and records the resulting description as running. The practice ID is the
 * only state the class keeps itself; task registration, shortcut registration and the running-task
 * list belong to AreaBase.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    /// <summary>
    /// The practice ID given to the constructor is fed into almost every task this area creates, so
    /// each instance works for the one practice it was built with.
    /// </summary>
    public class SettingsArea : AreaBase
    {
        /// <summary>
        /// Starts at -1 but is overwritten by the constructor before anything reads it. StartTask
        /// passes it to task constructors or adds it to GeneralParameters sets under the key
        /// "PracticeID".
        /// </summary>
        private int _practiceID = -1;

        #region Constructors
        public SettingsArea(int practiceID)
        {
            _practiceID = practiceID;

            // Each type registered here needs a matching case in StartTask whose string is its
            // full name, namespace included. A type name with no case ends in the
            // TypeLoadException thrown by the default branch.
            this.RegisterTask(typeof(SettingsHomeTask));
            this.RegisterTask(typeof(PracticeDetailTask));

            // Service locations and departments come as browser, selector and detail types. The
            // browser and selector get only the practice ID, while the detail task also receives a
            // record ID and an edit flag from the request.
            this.RegisterTask(typeof(ServiceLocationBrowserTask));
            this.RegisterTask(typeof(ServiceLocationSelectorTask));
            this.RegisterTask(typeof(ServiceLocationDetailTask));

            this.RegisterTask(typeof(DepartmentBrowserTask));
            this.RegisterTask(typeof(DepartmentSelectorTask));
            this.RegisterTask(typeof(DepartmentDetailTask));

            // Provider tasks differ from the groups above: their browser, selector and detail
            // tasks take a GeneralParameters set rather than separate arguments.
            this.RegisterTask(typeof(ProviderBrowserTask));
            this.RegisterTask(typeof(ProviderSelectorTask));

            this.RegisterTask(typeof(ProviderNumberDetailTask));

            // The insurance company and plan types come from the Payers namespace, so their
            // StartTask cases spell Practice.Payers rather than Practice.Settings.
            this.RegisterTask(typeof(InsuranceCompanySelectorTask));
            this.RegisterTask(typeof(InsuranceCompanyBrowserTask));
            this.RegisterTask(typeof(InsuranceCompanyDetailTask));
            this.RegisterTask(typeof(InsuranceCompanyDetailGalvatronTask));

            this.RegisterTask(typeof(PlanSelectorTask));
            this.RegisterTask(typeof(PlanBrowserTask));
            this.RegisterTask(typeof(PlanDetailTask));

            this.RegisterTask(typeof(GroupNumberBrowserTask));

            this.RegisterTask(typeof(ContractBrowserTask));
            this.RegisterTask(typeof(ContractSelectorTask));
            this.RegisterTask(typeof(SchedulingResourceBrowserTask));
            this.RegisterTask(typeof(ProviderDetailTask));
            this.RegisterTask(typeof(GroupNumberDetailTask));
            this.RegisterTask(typeof(SchedulingResourceDetailTask));
            this.RegisterTask(typeof(TemplateBrowserTask));
            this.RegisterTask(typeof(TemplateDetailTask));
            this.RegisterTask(typeof(ReportOptionsTask));
            this.RegisterTask(typeof(ClosingBooksTask));
            // Written with its namespace because this task lives under MedicalOffice.Calendar,
            // which is not imported at the top; its StartTask case compares against that same full
            // name.
            this.RegisterTask(typeof(Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.AppointmentOptionsTask));
            this.RegisterTask(typeof(ProviderTaxonomySelectorTask));
            this.RegisterTask(typeof(BusinessRuleBrowserTask));
            this.RegisterTask(typeof(BusinessRuleDetailTask));
            this.RegisterTask(typeof(PayerScenarioBrowserTask));
            this.RegisterTask(typeof(PayerScenarioDetailTask));

            // Stays false unless the configured value parses as a boolean.
            bool patientStatementEnabled = false;
            try
            {
                // Boolean.Parse accepts only "true" or "false" in any letter case, ignoring
                // surrounding whitespace. A missing key passes null and throws, as does a value
                // such as "1" or "yes". The empty catch turns every such failure into false, so
                // the feature stays off.
                patientStatementEnabled = Boolean.Parse(ConfigurationManager.AppSettings["Clearinghouse.PatientStatements.Enabled"]);
            }
            catch
            {}

            bool claimsEnabled = false;
            try
            {
                // Parsed the same way as the patient statement switch: "True" turns claims on,
                // while a missing or malformed value leaves them off.
                claimsEnabled = Boolean.Parse(ConfigurationManager.AppSettings["Clearinghouse.Claims.Enabled"]);
            }
            catch
            { }

            // The menu entries for these options are added in SetupShortcuts only when their task
            // is registered here.
            if (claimsEnabled)
            {
                // With the switch off, the electronic claims options controller is never
                // registered with the area.
                this.RegisterTask(typeof(PracticeElectronicClaimsOptionsTaskController));
            }

            if (patientStatementEnabled)
            {
                this.RegisterTask(typeof(PracticeElectronicPatientStatementsOptionsTaskController));
            }

            // Called after both switches are read, so the same two values decide which option
            // tasks are registered and which option menu entries are registered.
            this.SetupShortcuts(claimsEnabled, patientStatementEnabled);
        }
        #endregion

        #region AreaBase Methods
        /// <summary>
        /// Turns a task request into a running controller. The case is chosen by comparing the
        /// string form of request.Type against literal full type names, so renaming a task class or
        /// moving it to another namespace means updating its string here too. Each case reads
        /// request.Parameters with the as operator and expects one shape: SimpleDetailParameters
        /// for most detail tasks, GeneralParameters for provider and contract tasks, and
        /// MultiInputDataBoundDetailParameters for provider numbers.
        /// </summary>
        protected override TaskDescription StartTask(TaskRequest request)
        {
            // Every case that does not throw assigns a new controller, so this is replaced by
            // whatever GetTaskDescription returns for it.
            TaskDescription taskDesc = null;
            GenericTaskController t = null;

            // Shared by the cases that carry a record ID and an edit flag. Each case reads it
            // fresh from the current request, so no value carries over between calls.
            SimpleDetailParameters ps;
            // Holds the request's own parameter object, not a copy, since as only changes the
            // static type. Keys added to it below therefore stay on the request.
            GeneralParameters param;

            switch (request.Type.ToString())
            {
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.SettingsHomeTask":
                    // The home task receives only a true flag and no practice ID.
                    t = new SettingsHomeTask(true);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.PracticeDetailTask":
                    t = new PracticeDetailTask(_practiceID, true);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ServiceLocationBrowserTask":
                    t = new ServiceLocationBrowserTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ServiceLocationSelectorTask":
                    t = new ServiceLocationSelectorTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ServiceLocationDetailTask":
                    {
                        // Id selects the service location to open and Edit is forwarded unchanged;
                        // the practice ID comes from the area, not the request.
                        ps = request.Parameters as SimpleDetailParameters;
                        t = new ServiceLocationDetailTask(_practiceID, ps.Id, ps.Edit);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.DepartmentBrowserTask":
                    t = new DepartmentBrowserTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.DepartmentSelectorTask":
                    t = new DepartmentSelectorTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.DepartmentDetailTask":
                    {
                        ps = request.Parameters as SimpleDetailParameters;
                        t = new DepartmentDetailTask(_practiceID, ps.Id, ps.Edit);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProviderBrowserTask":
                    {
                        // A PracticeID already present in the caller's parameters is kept, and
                        // only a missing one is filled in. For example, a request carrying
                        // PracticeID 12 sent to an area built for 7 still browses with 12.
                        param = request.Parameters as GeneralParameters;
                        if (!param.ContainsKey("PracticeID"))
                        {
                            param.Add("PracticeID", _practiceID);
                        }
                        t = new ProviderBrowserTask(param);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProviderSelectorTask":
                    {
                        param = request.Parameters as GeneralParameters;
                        // Unlike the browser case, this adds the area's practice ID without first
                        // checking whether the caller's set already has that key.
                        param.Add("PracticeID", _practiceID);
                        t = new ProviderSelectorTask(param);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProviderDetailTask":
                    {
                        param = request.Parameters as GeneralParameters;
                        // Accepts two request shapes: a GeneralParameters set is used as it is,
                        // while SimpleDetailParameters are converted into a new set with
                        // ProviderID and Editing keys.
                        if (param == null)
                        {
                            SimpleDetailParameters p = request.Parameters as SimpleDetailParameters;
                            param = new GeneralParameters();
                            param.Add("ProviderID", p.Id, true);
                            param.Add("Editing", p.Edit);
                        }

                        // A set converted above never holds PracticeID, so on that path the area's
                        // ID is always added. For example, Id 42 with Edit true becomes ProviderID
                        // 42, Editing true and PracticeID equal to this area's value.
                        if (!param.ContainsKey("PracticeID"))
                        {
                            param.Add("PracticeID", _practiceID);
                        }
                        t = new ProviderDetailTask(param);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProviderNumberDetailTask":
                    {
                        MultiInputDataBoundDetailParameters mp = request.Parameters as MultiInputDataBoundDetailParameters;
                        // Only the first entry of InputView is passed on; the output view, context
                        // and edit flag go through unchanged.
                        t = new ProviderNumberDetailTask(_practiceID, mp.OutputView, mp.InputView[0], mp.Context, mp.Edit);
                    }
                    break;

                // Group numbers and scheduling resources follow the service location pattern. The
                // browser takes only the practice ID, and the detail task reads Id and Edit from
                // SimpleDetailParameters.
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.GroupNumberBrowserTask":
                    t = new GroupNumberBrowserTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.GroupNumberDetailTask":
                    {
                        ps = request.Parameters as SimpleDetailParameters;
                        t = new GroupNumberDetailTask(_practiceID, ps.Id, ps.Edit);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.SchedulingResourceBrowserTask":
                    t = new SchedulingResourceBrowserTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.SchedulingResourceDetailTask":
                    {
                        ps = request.Parameters as SimpleDetailParameters;
                        t = new SchedulingResourceDetailTask(_practiceID, ps.Id, ps.Edit);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.InsuranceCompanyBrowserTask":
                    t = new InsuranceCompanyBrowserTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.InsuranceCompanySelectorTask":
                    t = new InsuranceCompanySelectorTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.InsuranceCompanyDetailTask":
                    {
                        ps = request.Parameters as SimpleDetailParameters;
                        // The fourth argument is a feature setting looked up for this practice
                        // each time this case runs, not once when the area is built.
                        t = new InsuranceCompanyDetailTask(_practiceID, ps.Id, ps.Edit,
                            CustomerSettingsController.IsFeatureEnabled(_practiceID, "dark-feature.pm-insurance-all-practice-warning"));
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.PlanBrowserTask":
                    t = new PlanBrowserTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.PlanSelectorTask":
                    t = new PlanSelectorTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Payers.PlanDetailTask":
                    {
                        ps = request.Parameters as SimpleDetailParameters;
                        t = new PlanDetailTask(_practiceID, ps.Id, ps.Edit);
                    }
                    break;

                // The two clearinghouse option controllers keep their cases here whatever the
                // configuration says; whether their types were registered is decided by the
                // switches read in the constructor.
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.PracticeElectronicPatientStatementsOptionsTaskController":
                    t = new PracticeElectronicPatientStatementsOptionsTaskController(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.PracticeElectronicClaimsOptionsTaskController":
                    t = new PracticeElectronicClaimsOptionsTaskController(_practiceID);
                    break;

                // Templates follow the same browser and detail pattern, with the detail task
                // taking Id and Edit from SimpleDetailParameters.
                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.TemplateBrowserTask":
                    t = new TemplateBrowserTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.TemplateDetailTask":
                    {
                        ps = request.Parameters as SimpleDetailParameters;
                        t = new TemplateDetailTask(_practiceID, ps.Id, ps.Edit);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.AppointmentOptionsTask":
                    // MedicalOffice.Calendar is resolved against the enclosing
                    // Norvavo.Superbill.Windows.Tasks namespace, because C# looks up a partly
                    // qualified name by walking outward from the current namespace.
                    t = new MedicalOffice.Calendar.AppointmentOptionsTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ReportOptionsTask":
                    t = new ReportOptionsTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ClosingBooksTask":
                    t = new ClosingBooksTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ContractBrowserTask":
                    t = new ContractBrowserTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ContractSelectorTask":
                    {
                        param = request.Parameters as GeneralParameters;
                        // Like the provider selector, this writes PracticeID straight into the
                        // request's own GeneralParameters before handing them to the task.
                        param.Add("PracticeID", _practiceID);
                        t = new ContractSelectorTask(param);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.ProviderTaxonomySelectorTask":
                    // The taxonomy selector is built without any practice ID.
                    t = new ProviderTaxonomySelectorTask();
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.BusinessRuleBrowserTask":
                    t = new BusinessRuleBrowserTask(_practiceID);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.BusinessRuleDetailTask":
                    {
                        // Declares its own local p inside the braces, separate from ps and visible
                        // only within this case.
                        SimpleDetailParameters p = request.Parameters as SimpleDetailParameters;
                        t = new BusinessRuleDetailTask(_practiceID, p.Id, p.Edit);
                    }
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.PayerScenarioBrowserTask":
                    t = new PayerScenarioBrowserTask();
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Practice.Settings.PayerScenarioDetailTask":
                    {
                        SimpleDetailParameters p = request.Parameters as SimpleDetailParameters;

                        // A request without SimpleDetailParameters falls back to Id -1 with
                        // editing off.
                        if (p == null)
                        {
                            // The default is written back to request.Parameters, so the request
                            // afterwards carries the parameters the task was actually started
                            // with.
                            request.Parameters = p = new SimpleDetailParameters(-1, false);
                        }

                        // Unlike the other detail tasks here, the payer scenario detail task
                        // receives no practice ID.
                        t = new PayerScenarioDetailTask(p.Id, p.Edit);
                    }
                    break;

                default:
                    // Reached by any type whose full name has no case above. The message includes
                    // that name, so the missing case can be identified.
                    throw new TypeLoadException("Could not find or launch task of type " + request.Type.ToString());
            }

            if (t != null)
            {
                // The description built from the controller and the request is stored as the
                // request's RunningTask and added to _runningTasks. Both then refer to the same
                // object.
                taskDesc = this.GetTaskDescription(t, request);
                request.RunningTask = taskDesc;
                _runningTasks.Add(taskDesc);
            }

            // The caller receives the same description that was just recorded as running.
            return taskDesc;
        }

        /// <summary>
        /// Builds one ShortcutEntry per settings command, each wired to Event_StartTask with
        /// Shortcut.None, then registers them at the end. The two flags decide whether the patient
        /// statement and electronic claims option entries are registered. Each ShortcutLocation
        /// pairs a target with a key path; most entries sit under the practice and settings keys,
        /// and entries with a second "toolbar" location are placed there as well.
        /// </summary>
        private void SetupShortcuts(bool claimsEnabled, bool patientStatementEnabled)
        {
            //Settings Home
            ShortcutEntry settingsHomeEntry = new ShortcutEntry(
                "&Settings",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings" }),
                new ShortcutLocation("toolbar", new string[] { "settings" }));
            // The Tag holds the TaskRequest for this entry. It is built from a display name
            // string, not from the full type name that StartTask compares against.
            settingsHomeEntry.Tag = new TaskRequest("Settings Home");
            // The icon is loaded by resource name. Entries without an Icon assignment, such as
            // practice information or contracts, get no icon here.
            settingsHomeEntry.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("PracticeSettings");

            //Practice Detail
            ShortcutEntry practiceEntry = new ShortcutEntry(
                "Pr&actice Information...",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "contact-information" }));
            practiceEntry.Tag = new TaskRequest("Practice Detail");

            //Providers
            ShortcutEntry providerEntry = new ShortcutEntry(
                "&Providers",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "providers-find" }),
                new ShortcutLocation("toolbar", new string[] { "providers-find" }));
            // The provider request is the only one in this method built with parameters: a
            // GeneralParameters set that asks for no doctor filter. The provider browser case in
            // StartTask adds PracticeID to such a set when the set lacks it.
            TaskRequest providerRequest = new TaskRequest("Provider Browser");
            GeneralParameters providerInput = new GeneralParameters();
            providerInput.Add("DoctorFilterType", Norvavo.Superbill.BrokerServer.Definition.DoctorFilterType.None, true);
            providerRequest.Parameters = providerInput;
            providerEntry.Tag = providerRequest;
            providerEntry.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Provider_Find");

            //Contracts
            ShortcutEntry contractEntry = new ShortcutEntry(
                "Contr&acts",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "contracts-find" }));
            contractEntry.Tag = new TaskRequest("Contract Browser");

            //Service Locations
            ShortcutEntry serviceLocationEntry = new ShortcutEntry(
                "&Service Locations",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "service-locations-find" }));
            serviceLocationEntry.Tag = new TaskRequest("Service Location Browser");

            //Departments
            ShortcutEntry departmentEntry = new ShortcutEntry(
                "&Departments",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "departments-find" }),
                new ShortcutLocation("toolbar", new string[] { "departments-find" }));
            departmentEntry.Tag = new TaskRequest("Department Browser");

            //Group Numbers
            ShortcutEntry groupNumberEntry = new ShortcutEntry(
                "&Group Numbers",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "group-numbers-find" }));
            groupNumberEntry.Tag = new TaskRequest("Group Number Browser");

            //Insurance Companies
            ShortcutEntry insuranceCompanyEntry = new ShortcutEntry(
                "Ins&urance Companies",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "insurance-companies-find" }));
            insuranceCompanyEntry.Tag = new TaskRequest("Insurance Company Browser");
            insuranceCompanyEntry.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("InsuranceCompany_Find");

            //Insurance Plans
            ShortcutEntry insurancePlanEntry = new ShortcutEntry(
                "&Insurance Plans",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "insurance-plans-find" }));
            insurancePlanEntry.Tag = new TaskRequest("Insurance Plan Browser");
            insurancePlanEntry.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("InsurancePlan_Find");

            //Electronic Patient Statements Options
            ShortcutEntry epsOptionsEntry = new ShortcutEntry(
                "Patient Statement &Options",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "patient-statement-options" }));
            // Added only when the clearinghouse setting registered the task it leads to.
            epsOptionsEntry.Tag = new TaskRequest("Electronic Patient Statements Options Browser");

            //Electronic Claims Options
            ShortcutEntry ecOptionsEntry = new ShortcutEntry(
                "&Electronic Claims Options",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "electronic-claims-options" }));
            ecOptionsEntry.Tag = new TaskRequest("Electronic Claims Options Browser");

            //Templates
            ShortcutEntry templateEntry = new ShortcutEntry(
                "Encounter &Forms",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "encounter-forms" }));
            templateEntry.Tag = new TaskRequest("Template Browser");

            //Appointment Options
            ShortcutEntry appointmentOptionsEntry = new ShortcutEntry(
                "A&ppointment Options",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "appointment-options" }));
            appointmentOptionsEntry.Tag = new TaskRequest("Appointment Options");

            //Report Options
            ShortcutEntry reportOptionsEntry = new ShortcutEntry(
                "Repor&ting Options",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "reporting-options" }));
            reportOptionsEntry.Tag = new TaskRequest("Report Options");

            //Closing the Books
            ShortcutEntry closingBooksEntry = new ShortcutEntry(
                "Closing the &Books",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "closing-the-books" }));
            closingBooksEntry.Tag = new TaskRequest("Closing the Books");

            //Business Rules
            ShortcutEntry businessRuleEntry = new ShortcutEntry(
                "Business Ru&les",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "business-rules-find" }));
            businessRuleEntry.Tag = new TaskRequest("Business Rule Browser");

            //Employers
            ShortcutEntry employerEntry = new ShortcutEntry(
                "Emp&loyers",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "employer-find" }));
            // The employer, attorney and workers' compensation entries are built and registered
            // unconditionally, like the other general settings entries.
            employerEntry.Tag = new TaskRequest("Employer Browser");

            //Attorneys
            ShortcutEntry attorneyEntry = new ShortcutEntry(
                "Attorne&ys",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "attorney-find" }));
            attorneyEntry.Tag = new TaskRequest("Attorney Browser");

            //Workers Comp
            ShortcutEntry workersCompEntry = new ShortcutEntry(
                "&Workers' Compensation Offices",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "practice", "settings", "workers-comp-find" }));
            workersCompEntry.Tag = new TaskRequest("Workers Comp Contact Browser");

            //Payer Scenarios
            ShortcutEntry payerScenariosEntry = new ShortcutEntry(
                "Payer &Scenarios",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "settings", "payerscenarios" }));
            // This entry has no Tag. Its path, settings then payerscenarios, is the prefix of the
            // find and new entries below, and unlike the entries above it does not start at
            // practice.
            payerScenariosEntry.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("PracticeSettings");

            ShortcutEntry payerScenariosSearchEntry = new ShortcutEntry(
                "&Find Payer Scenarios",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "settings", "payerscenarios", "payerscenarios-find" }));
            payerScenariosSearchEntry.Tag = new TaskRequest("Payer Scenario Browser");
            payerScenariosSearchEntry.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("PracticeSettings");

            ShortcutEntry payerScenariosNewEntry = new ShortcutEntry(
                "&New Payer Scenario",
                new EventHandler(this.Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "settings", "payerscenarios", "payerscenarios-new" }));
            // No parameters are assigned to this request. StartTask's payer scenario detail case
            // supplies Id -1 with editing off whenever it finds no SimpleDetailParameters.
            payerScenariosNewEntry.Tag = new TaskRequest("Payer Scenario Detail");
            payerScenariosNewEntry.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("PracticeSettings");

            // Registration starts only after every entry is fully built, with its Tag and Icon
            // already set. The payer scenarios parent entry is registered before its two child
            // entries.
            RegisterShortcut(settingsHomeEntry);
            RegisterShortcut(practiceEntry);
            RegisterShortcut(providerEntry);
            RegisterShortcut(contractEntry);
            RegisterShortcut(serviceLocationEntry);
            RegisterShortcut(departmentEntry);
            RegisterShortcut(groupNumberEntry);
            RegisterShortcut(insuranceCompanyEntry);
            RegisterShortcut(insurancePlanEntry);
            RegisterShortcut(employerEntry);
            RegisterShortcut(attorneyEntry);
            RegisterShortcut(workersCompEntry);
            // Both option entries are still constructed when their flag is off; they are just
            // never registered.
            if (patientStatementEnabled)
                RegisterShortcut(epsOptionsEntry);
            if (claimsEnabled)
                RegisterShortcut(ecOptionsEntry);
            RegisterShortcut(templateEntry);
            RegisterShortcut(appointmentOptionsEntry);
            RegisterShortcut(reportOptionsEntry);
            RegisterShortcut(closingBooksEntry);
            RegisterShortcut(businessRuleEntry);
            RegisterShortcut(payerScenariosEntry);
            RegisterShortcut(payerScenariosSearchEntry);
            RegisterShortcut(payerScenariosNewEntry);
        }
        #endregion
    }
}
