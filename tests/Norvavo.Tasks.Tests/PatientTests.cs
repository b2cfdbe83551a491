/*
 * Tests that drive the patients area's screens the way a user would, then read the results back
 * through the patient broker or the shared Store. Each test builds a Tasks wrapper over a
 * PatientsArea, starts a task by name, and fills its controls. Leave pushes the typed values into
 * the bound records before Save is clicked. Dialogs.Answer clicks a button while dialogs are
 * answered automatically; the tests compare its result with the expected dialog titles. The broker
 * factory and the Store are shared by all tests, so a test that changes either puts it back in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Implementation;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Admin.Payers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Payers;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Xunit;

/// <summary>
/// The patients area's tasks (find, add and edit a patient with its guarantor, alerts, cases and
/// policies), started through the area as its menus and screens ask for them, over the broker
/// stand-in's seeded practice (patient 1 Thomas Reyes, his case 1 with a policy on plan 1).
/// </summary>
public class PatientTests
{
    /// <summary>
    /// xUnit builds a new instance of the class for each test method, so this sign-in runs before
    /// every test.
    /// </summary>
    public PatientTests()
    {
        Session.SignIn();
    }

    /// <summary>
    /// Each test wraps this in a using block, so the Tasks and everything started through it are
    /// disposed when the test ends.
    /// </summary>
    private static Tasks PatientTasks()
    {
        return new Tasks(new PatientsArea(Session.PracticeId));
    }

    /// <summary>The browser's grid rows, once its background load is done.</summary>
    private static DataRowView[] Rows(GenericTaskController browser, string column = "DisplayName")
    {
        // The browser's control must be an AdvancedBrowserControl; any other control type makes
        // this cast throw InvalidCastException.
        PagingGrid grid = ((AdvancedBrowserControl)browser.Control).Grid;
        // The grid counts as loaded only once it is bound to a DataTable that has the named
        // column. The plan selector passes "PlanName", because its rows have no "DisplayName".
        Ui.WaitFor(() => grid.DataSource is DataTable && ((DataTable)grid.DataSource).Columns.Contains(column));
        // The rows are read through DefaultView, so they follow the view's current sort and filter
        // rather than the table's raw order.
        return ((DataTable)grid.DataSource).DefaultView.Cast<DataRowView>().ToArray();
    }

    private static DataRow StoredPatient(string lastName)
    {
        // The last name is the query, searched in the patient-name domain and capped at 20
        // records.
        QueryServiceResponse found = BrokerFactory.GetPatientBroker().GetPatientSummary(Session.PracticeId,
            new SearchCriteria { Query = lastName, QueryDomain = PatientSearchQueryDomain.PatientName.ToString(), MaxRecords = 20 });
        Assert.True(found.Success);
        // SingleOrDefault returns null when nothing matches, which DeletePatient relies on to
        // prove a removal. It throws if two patients match.
        return found.Data.Tables[0].Rows.Cast<DataRow>().SingleOrDefault();
    }

    private static DataSet StoredDetail(int patientId)
    {
        // The returned DataSet holds the PATIENT, PATIENTGUARANTOR and PATIENTALERTS tables that
        // the tests below read.
        QueryServiceResponse detail = BrokerFactory.GetPatientBroker().GetPatientDetail(patientId, Session.PracticeId);
        Assert.True(detail.Success);
        return detail.Data;
    }

    /// <summary>
    /// Writes what was typed into the records, as leaving each field does.
    /// </summary>
    private static void Leave(Control root)
    {
        // The tests set control properties directly, so no field is ever left. Without WriteValue,
        // Save would still see the old record values.
        foreach (Binding binding in root.DataBindings)
            binding.WriteValue();
        // Recursing through every child also reaches bindings inside nested user controls and tab
        // pages.
        foreach (Control child in root.Controls)
            Leave(child);
    }

    private static T Part<T>(GenericTaskController task) where T : Control
    {
        // Takes the first control of type T anywhere under the task's control. First throws if
        // there is none.
        return Ui.All<T>(task.Control).First();
    }

    /// <summary>
    /// Check Eligibility, as the patient's screen asks for it, opens the eligibility screen for
    /// Thomas Reyes (its service type list shows the codes offered by default).
    /// </summary>
    [Fact]
    public void EligibilityScreenOpensForThePatient()
    {
        using (Tasks tasks = PatientTasks())
        {
            // The parameter names and values form what the patient screen passes when it opens the
            // eligibility check.
            var parameters = new GeneralParameters();
            parameters.Add("Prepopulated", false);
            parameters.Add("PracticeID", Session.PracticeId);
            parameters.Add("PatientID", 1);
            GenericTaskController eligibility = tasks.Start("Eligibility Check Task", parameters);
            Assert.NotNull(eligibility);
            // The title is built as "Last, First Middle-initial (PatientID)".
            Assert.Equal("Check Patient Eligibility - Reyes, Thomas J (1)", eligibility.Title);
        }
    }

    /// <summary>
    /// Check Eligibility Now asks the eligibility service (the host's stand-in, as the public
    /// directory names it): Thomas Reyes's Prairie Health Mutual policy, held since 2023, answers
    /// eligible today and not eligible for a visit in 2022; Save keeps each answer, with its report,
    /// in the policy's history.
    /// </summary>
    [Fact]
    public void EligibilityCheckAnswersFromThePolicy()
    {
        PracticeSection.Open();
        // Points the public directory's "EligibilityService" entry at the Store's local service
        // address, so the check is answered in-process.
        PublicDirectoryServiceRepository.SetOverrides(new Dictionary<string, string> { { "EligibilityService", Store.ServiceAddress("EligibilityService") } });
        // The loop runs twice: today is expected to give status 1, and 1 June 2022, before the
        // policy began, is expected to give status 2.
        foreach (DateTime visit in new[] { DateTime.Today, new DateTime(2022, 6, 1) })
        {
            using (Tasks tasks = PatientTasks())
            {
                var parameters = new GeneralParameters();
                parameters.Add("Prepopulated", false);
                parameters.Add("PracticeID", Session.PracticeId);
                parameters.Add("PatientID", 1);
                // The date of service is set on the screen before the check button is clicked.
                var screen = (EligibilityCheckControl)tasks.Start("Eligibility Check Task", parameters).Control;
                screen.SelectedDateOfService = visit;
                Button check = Ui.Find<Button>(screen, "Check Eligibility Now");
                // Assert.Empty means that starting the check shows no dialog.
                Assert.Empty(Dialogs.Answer(DialogResult.OK, () => check.PerformClick()));
                // The button is off while the service is asked, and on again with its answer.
                Ui.WaitFor(() => check.Enabled);
                // Save writes the answer and its report into the policy's eligibility history,
                // with no dialog.
                Assert.Empty(Dialogs.Answer(DialogResult.OK, () => Ui.Find<SaveButton>(screen, "Save").PerformClick()));
            }
            // The row with the highest RequestID is the one this pass just saved, because both
            // passes add to the same history of policy 1.
            DataRow stored = BrokerFactory.GetPatientBroker().GetEligibilityCheckHistoryForInsurancePolicy(1).Data.Tables[0].Rows.Cast<DataRow>()
                .OrderBy(r => (int)r["RequestID"]).Last();
            // Only the date part of RequestDate is compared with the visit.
            Assert.Equal(visit, ((DateTime)stored["RequestDate"]).Date);
            // For example, today has a year above 2022 and expects 1; a visit on 2022-06-01
            // expects 2.
            Assert.Equal(visit.Year > 2022 ? 1 : 2, (int)stored["EligibilityStatus"]);
            Assert.Contains("Prairie Health Mutual", (string)stored["Response"]);
        }
    }

    [Fact]
    public void FindPatient()
    {
        using (Tasks tasks = PatientTasks())
        {
            // Before any search, the browser lists the practice's patients, and patient 1 must be
            // among them.
            GenericTaskController browser = tasks.Start("Patient Browser");
            Assert.Contains(Rows(browser), r => (int)r["PatientID"] == 1 && r["DisplayName"].ToString().Contains("Reyes"));

            AdvancedBrowserControl screen = (AdvancedBrowserControl)browser.Control;
            // Sets both the search domain and the text, as a user would pick them in the find
            // panel.
            screen.FindControl.Set(PatientSearchQueryDomain.PatientName.ToString(), "Reyes");
            Ui.Find<Button>(screen.FindControl, "&Find Now").PerformClick();
            // The unfiltered list also contains Reyes rows, so the wait also requires every row to
            // match. Otherwise it could pass before the search result arrives.
            Ui.WaitFor(() => Rows(browser).Length > 0 && Rows(browser).All(r => r["DisplayName"].ToString().Contains("Reyes")));
            // Only one seeded patient matches, so exactly one row must remain.
            Assert.Equal(1, (int)Assert.Single(Rows(browser))["PatientID"]);
        }
    }

    [Fact]
    public void AddPatient()
    {
        using (Tasks tasks = PatientTasks())
        {
            // Starting "Patient Detail New" must give the new-patient task, not the edit task.
            GenericTaskController task = tasks.Start("Patient Detail New");
            Assert.IsType<PatientDetailNewTask>(task);
            PatientDetailNewGeneral general = Part<PatientDetailNewGeneral>(task);
            general.GeneralInfoCtrl.FullName.FirstName = "Nora";
            general.GeneralInfoCtrl.FullName.LastName = "Quill";
            general.GeneralInfoCtrl.DOB.ObjectValue = new DateTime(1984, 6, 2);
            general.GeneralInfoCtrl.GenderComboBox.SelectedValue = "F";
            general.ContactInfoCtrl.Address.AddressStreetLine1 = "8 Lake Road";
            general.ContactInfoCtrl.Address.AddressCity = "Springfield";
            general.ContactInfoCtrl.Address.AddressState = "IL";
            general.ContactInfoCtrl.Address.AddressZipCode = "62704";

            // Without this step, the name, birth date and address would not reach the new record
            // when Save is clicked.
            Leave(general);
            // Saved without a payer scenario: a warning, answered "No" to save as is.
            var asked = Dialogs.Answer(DialogResult.No, () => Ui.Find<SaveButton>(task.Control, "Save").PerformClick());
            // Exactly one dialog appears, titled "Warning".
            Assert.Equal(new[] { "Warning" }, asked);
            // A closed task means the save went through after the warning.
            Assert.True(task.IsClosed);

            // The stored row is looked up again by last name to confirm birth date and gender.
            DataRow stored = StoredPatient("Quill");
            Assert.NotNull(stored);
            Assert.Equal(new DateTime(1984, 6, 2), (DateTime)stored["DOB"]);
            Assert.Equal("F", stored["Gender"]);
        }
    }

    [Fact]
    public void EditPatientGuarantorAndAlert()
    {
        using (Tasks tasks = PatientTasks())
        {
            // Opens patient 2 through SimpleDetailParameters.
            GenericTaskController task = tasks.Start("Patient Detail", new SimpleDetailParameters(2, true));
            PatientDetailTaskController detail = Assert.IsType<PatientDetailTaskController>(task);
            PatientDetailControl screen = (PatientDetailControl)detail.Control;
            PatientDetailGeneral general = Part<PatientDetailGeneral>(detail);
            Assert.Equal("Grace", general.GeneralInfoCtrl.FullName.FirstName);
            // Patient 2 starts with no alert shown above the screen.
            Assert.False(screen.DisplayAlertMessage);

            // Checking the box makes the guarantor a different person from the patient. It is
            // stored later as GUARANTORDIFFERENT.
            general.GuarantorCheckbox.Checked = true;
            general.GuarantorInfoCtrl.GuarantorName.FirstName = "Henrik";
            general.GuarantorInfoCtrl.GuarantorName.LastName = "Lindqvist";
            // "U" is the relationship value expected back in RELATIONTOPATIENT.
            general.GuarantorInfoCtrl.RelationshipToPatientComboBox.SelectedValue = "U";
            screen.SelectTab(PatientDetailControl._ALERTS_TAB_);
            // Handles the window messages pending from the tab change before the alerts control is
            // searched for.
            Application.DoEvents();
            PatientDetailAlerts alerts = Part<PatientDetailAlerts>(detail);
            Ui.All<TextBox>(alerts).Single(t => t.Name == "AlertMessageText").Text = "Prefers morning appointments.";
            Ui.All<CheckBox>(alerts).Single(c => c.Name == "ShowInAppointment").Checked = true;
            // Leave runs over the whole detail control, so the General and Alerts tabs are both
            // written.
            Leave(detail.Control);

            // Any question raised by Save is answered No.
            Dialogs.Answer(DialogResult.No, () => Ui.Find<SaveButton>(screen, "Save").PerformClick());
            Assert.True(detail.IsClosed);

            DataSet stored = StoredDetail(2);
            DataRow guarantor = stored.Tables["PATIENTGUARANTOR"].Rows[0];
            Assert.Equal("Henrik", guarantor["FirstName"]);
            Assert.Equal("U", guarantor["RELATIONTOPATIENT"]);
            Assert.True((bool)stored.Tables["PATIENT"].Rows[0]["GUARANTORDIFFERENT"]);
            // Assert.Single means the save stored exactly one alert row.
            DataRow alert = Assert.Single(stored.Tables["PATIENTALERTS"].Rows.Cast<DataRow>());
            Assert.Equal("Prefers morning appointments.", alert["AlertMessage"]);
            Assert.True((bool)alert["ShowInAppointmentFlag"]);
        }
    }

    private static T Named<T>(Control root, string name) where T : Control
    {
        // Single throws unless exactly one control of type T has this name under the root.
        return Ui.All<T>(root).Single(c => c.Name == name);
    }

    private static DataRow[] StoredCases(int patientId)
    {
        QueryServiceResponse cases = BrokerFactory.GetPatientBroker().GetPatientCaseDetail(patientId, Session.PracticeId);
        Assert.True(cases.Success);
        // The case rows come from the CASEDETAILS table of the case-detail response.
        return cases.Data.Tables["CASEDETAILS"].Rows.Cast<DataRow>().ToArray();
    }

    [Fact]
    public void AddCaseToPatient()
    {
        using (Tasks tasks = PatientTasks())
        {
            PatientDetailTaskController detail = Assert.IsType<PatientDetailTaskController>(tasks.Start("Patient Detail", new SimpleDetailParameters(2, true)));
            PatientDetailControl screen = (PatientDetailControl)detail.Control;
            screen.SelectTab(PatientDetailControl._CASES_TAB_);
            Application.DoEvents();
            // Several list controls can sit on the screen. The one bound to CasesDataSource is the
            // cases list, and its Add opens a case task on top of the patient.
            Ui.All<ListDetailControl>(screen).First(l => l.DataSource == screen.CasesDataSource).Add.PerformClick();

            // The new case task becomes the manager's current task, and the patient detail is
            // blocked while it is open.
            CaseDetailTask caseTask = Assert.IsType<CaseDetailTask>(tasks.Manager.CurrentTask.Task);
            Assert.True(detail.Blocked);
            Named<TextBox>(caseTask.Control, "NameTextbox").Text = "Back injury";
            // Payer scenario 5 is the value checked in the stored case at the end.
            Named<ComboBox>(caseTask.Control, "PayerScenarioCombobox").SelectedValue = 5;
            Leave(caseTask.Control);
            Ui.Find<SaveButton>(caseTask.Control, "Save").PerformClick();
            // If the case did not close, the assertion shows the control's ErrorMessage.
            Assert.True(caseTask.IsClosed, ((CaseDetailControl)caseTask.Control).ErrorMessage);
            Assert.False(detail.Blocked);
            // The new case is already listed on the patient screen, before the patient is saved.
            Assert.Contains(screen.CasesDataSource.Cast<DataRowView>(), r => (string)r["Name"] == "Back injury");

            // Saving the patient screen is what leads to the new case being read back from the
            // broker below.
            Dialogs.Answer(DialogResult.No, () => Ui.Find<SaveButton>(screen, "Save").PerformClick());
            Assert.True(detail.IsClosed);
            DataRow stored = StoredCases(2).Single(r => (string)r["Name"] == "Back injury");
            Assert.Equal(5, stored["PayerScenarioID"]);
            // A positive PatientCaseID shows that the store assigned the new case a real key.
            Assert.True((int)stored["PatientCaseID"] > 0);
        }
    }

    [Fact]
    public void EditInsurancePolicyOfCase()
    {
        using (Tasks tasks = PatientTasks())
        {
            CaseDetailTask caseTask = EditReyesDefaultCase(tasks);
            // The first orderable list on the case screen is its insurance policies. Edit opens
            // the policy at the list's current position.
            OrderableListDetailControl policies = Ui.All<OrderableListDetailControl>(caseTask.Control).First();
            policies.Edit.PerformClick();

            InsurancePolicyDetailTaskController policy = Assert.IsType<InsurancePolicyDetailTaskController>(tasks.Manager.CurrentTask.Task);
            InsurancePolicyDetailControl form = (InsurancePolicyDetailControl)policy.Control;
            // Policy number of the seeded policy 1, before the edit.
            Assert.Equal("PHM448812", form.Policy.Text);
            form.Policy.Text = "PHM448899";
            Leave(form);
            Ui.Find<SaveButton>(form, "Save").PerformClick();
            // The policy task closes on Save. The case is then saved too, before the stored number
            // is read.
            Assert.True(policy.IsClosed);

            Ui.Find<SaveButton>(caseTask.Control, "Save").PerformClick();
            Assert.True(caseTask.IsClosed);
            QueryServiceResponse stored = BrokerFactory.GetPatientBroker().GetInsurancePoliciesByPatientCase(1);
            Assert.Equal("PHM448899", stored.Data.Tables[0].Rows.Cast<DataRow>().Single(r => (int)r["InsurancePolicyID"] == 1)["PolicyNumber"]);
        }
    }

    /// <summary>Opens Thomas Reyes's Default Case (case 1) for editing.</summary>
    private static CaseDetailTask EditReyesDefaultCase(Tasks tasks)
    {
        // The parameters ask to edit case 1 of patient 1 and to load its data.
        GeneralParameters parameters = new GeneralParameters();
        parameters.Add("PatientCaseID", 1);
        parameters.Add("PatientID", 1);
        parameters.Add("Editing", true);
        parameters.Add("LoadData", true);
        return Assert.IsType<CaseDetailTask>(tasks.Start("Case Detail", parameters));
    }

    /// <summary>
    /// A case's insurance list lies in front of its "Insurance" heading: a click on the top of
    /// Add... meets the button, which opens a new policy for the case.
    /// </summary>
    [Fact]
    public void CaseInsuranceListShowsItsButtons()
    {
        using (Tasks tasks = PatientTasks())
        {
            CaseDetailTask caseTask = EditReyesDefaultCase(tasks);
            OrderableListDetailControl policies = Ui.All<OrderableListDetailControl>(caseTask.Control).First();
            // The point is in screen coordinates: the horizontal middle of Add, 4 pixels below its
            // top edge.
            System.Drawing.Point click = policies.Add.PointToScreen(new System.Drawing.Point(policies.Add.Width / 2, 4));
            Control hit = caseTask.Control;
            // Walks down from the case screen, one child at a time, to the deepest visible control
            // under the point. The point is converted into each control's own client coordinates
            // along the way.
            for (Control child; (child = hit.GetChildAtPoint(hit.PointToClient(click), GetChildAtPointSkip.Invisible)) != null; )
                hit = child;
            // The hit control is Add itself only if nothing, such as the heading, covers that
            // point.
            Assert.Same(policies.Add, hit);

            policies.Add.PerformClick();
            GenericTaskController policy = Assert.IsType<InsurancePolicyDetailTaskController>(tasks.Manager.CurrentTask.Task);
            // A policy opened through Add has the title "Add Insurance Policy".
            Assert.Equal("Add Insurance Policy", policy.Title);
        }
    }

    /// <summary>The case's Authorizations tab, chosen as a click on it does; answers its list.</summary>
    private static ListDetailControl Authorizations(CaseDetailTask caseTask)
    {
        // The tab is found by its text constant and selected through its parent TabControl, as a
        // click on it would do.
        TabPage tab = Ui.All<TabPage>(caseTask.Control).Single(p => p.Text == CaseDetailControl._AUTHORIZATIONS_TAB_);
        ((TabControl)tab.Parent).SelectedTab = tab;
        // Lets the tab change be handled so the list on the tab is in place before it is looked
        // up.
        Application.DoEvents();
        // Single throws unless the tab holds exactly one list control.
        return Ui.All<ListDetailControl>(tab).Single();
    }

    /// <summary>
    /// A case's authorizations, a list that is not paged, show no item count under their rows.
    /// </summary>
    [Fact]
    public void CaseAuthorizationsShowNoItemCount()
    {
        using (Tasks tasks = PatientTasks())
        {
            ListDetailControl authorizations = Authorizations(EditReyesDefaultCase(tasks));
            // The case has authorizations, so the list has rows to show a count for.
            Assert.NotEmpty((DataView)authorizations.DataSource);
            // No visible label ends with " items".
            Assert.DoesNotContain(Ui.All<Label>(authorizations), l => l.Visible && l.Text.EndsWith(" items"));
        }
    }

    /// <summary>
    /// The case's Authorizations, Add...: the case's policy, number AUTH-55120 and 12 visits, Save:
    /// the authorization is listed under the case with its policy's plan, and is stored once the
    /// case is saved (then taken out of the stand-in again).
    /// </summary>
    [Fact]
    public void AuthorizationAddedToTheCaseIsSaved()
    {
        using (Tasks tasks = PatientTasks())
        {
            // The finally block removes the added authorization even when an assertion fails, so
            // the shared Store is left as other tests expect.
            try
            {
                CaseDetailTask caseTask = EditReyesDefaultCase(tasks);
                ListDetailControl authorizations = Authorizations(caseTask);
                authorizations.Add.PerformClick();
                GenericTaskController detail = Assert.IsType<AuthorizationDetailTaskController>(tasks.Manager.CurrentTask.Task);
                AuthorizationDetailGeneral form = Ui.All<AuthorizationDetailGeneral>(detail.Control).Single();
                // The first entry in the policy list is policy 1, as the stored row asserts below.
                form.InsurancePolicy.SelectedIndex = 0;
                form.AuthorizationNumber.Text = "AUTH-55120";
                form.NumberOfVisits.Text = "12";
                Leave(form);

                // Saving the authorization raises no dialog.
                Assert.Empty(Dialogs.Answer(DialogResult.OK, () => Ui.Find<SaveButton>(detail.Control, "Save").PerformClick()));
                Assert.True(detail.IsClosed);
                // The new row is in the case's list before the case is saved, with its plan name
                // filled in from the policy.
                DataRowView listed = ((DataView)authorizations.DataSource).Cast<DataRowView>().Single(r => "AUTH-55120".Equals(r["AuthorizationNumber"]));
                Assert.Equal("Prairie Health Mutual PPO", listed["PlanName"]);
                Ui.Find<SaveButton>(caseTask.Control, "Save").PerformClick();
                Assert.True(caseTask.IsClosed);
                // The Store's tables are shared, so they are read only while holding Store.Sync.
                lock (Store.Sync)
                {
                    DataRow stored = Store.Table("INSURANCEPOLICYAUTHORIZATIONS").Select("AuthorizationNumber = 'AUTH-55120'").Single();
                    Assert.Equal(1, stored["InsurancePolicyID"]);
                    Assert.Equal(12, stored["AuthorizedNumberOfVisits"]);
                }
            }
            finally
            {
                lock (Store.Sync)
                {
                    DataTable stored = Store.Table("INSURANCEPOLICYAUTHORIZATIONS");
                    // Removes every row with this number, in case more than one was stored.
                    foreach (DataRow added in stored.Select("AuthorizationNumber = 'AUTH-55120'"))
                        stored.Rows.Remove(added);
                }
            }
        }
    }

    [Fact]
    public void AddInsurancePolicy()
    {
        // The payers area is registered alongside the patients area, because a new policy opens a
        // PlanSelectorTask.
        using (Tasks tasks = new Tasks(new PatientsArea(Session.PracticeId), new PayersArea { PracticeID = Session.PracticeId }))
        {
            GeneralParameters parameters = new GeneralParameters();
            // The new policy is for case 2.
            parameters.Add("PatientCaseID", 2);
            parameters.Add("PracticeID", Session.PracticeId);
            GenericTaskController policy = Assert.IsType<InsurancePolicyDetailNewTask>(tasks.Start("Insurance Policy Detail New", parameters));

            // A new policy starts with choosing its plan.
            policy.OnTaskActivated();
            GenericTaskController plans = Assert.IsType<PlanSelectorTask>(tasks.Manager.CurrentTask.Task);
            // The selector's grid may show its (empty) columns before its rows have come back.
            Ui.WaitFor(() => Rows(plans, "PlanName").Any(r => (int)r["InsuranceCompanyPlanID"] == 2));
            // The position of plan 2 in the grid's rows is the index selected next.
            int index = Rows(plans, "PlanName").ToList().FindIndex(r => (int)r["InsuranceCompanyPlanID"] == 2);
            ((AdvancedBrowserControl)plans.Control).Grid.SelectedIndex = index;
            // OK hands the chosen plan back to the policy form, whose InsurancePlanID becomes 2.
            Ui.Find<Button>(plans.Control, "OK").PerformClick();

            InsurancePolicyDetailControl form = (InsurancePolicyDetailControl)policy.Control;
            Assert.Equal(2, form.InsurancePlanID);
            form.Policy.Text = "PHM-20240";
            Leave(form);
            Ui.Find<SaveButton>(form, "Save").PerformClick();
            Assert.True(policy.IsClosed);

            DataRow stored = BrokerFactory.GetPatientBroker().GetInsurancePoliciesByPatientCase(2).Data.Tables[0].Rows.Cast<DataRow>()
                .Single(r => (string)r["PolicyNumber"] == "PHM-20240");
            Assert.Equal(2, stored["InsuranceCompanyPlanID"]);
            // The stored policy has precedence 2.
            Assert.Equal(2, stored["Precedence"]);
        }
    }

    [Fact]
    public void PatientAccount()
    {
        using (Tasks tasks = PatientTasks())
        {
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("PatientID", 1);
            // The patient name given here shows up in the task's title.
            parameters.Add("PatientName", "Thomas Reyes");
            GenericTaskController account = tasks.Start("Patient History", parameters);
            Assert.IsType<PatientHistoryTask>(account);
            // Activation sets the title to "Patient Account - " plus the given name and fills the
            // plugin panel.
            account.OnTaskActivated();
            Assert.Equal("Patient Account - Thomas Reyes", account.Title);
            // The plugin panel must contain at least one control once the task is active.
            Assert.NotEmpty(Ui.All<Control>(Ui.All<PatientHistoryGeneral>(account.Control).First().pluginPanel));
        }
    }

    [Fact]
    public void SaveRefusesShortSsnAndPhone()
    {
        using (Tasks tasks = PatientTasks())
        {
            GenericTaskController detail = tasks.Start("Patient Detail", new SimpleDetailParameters(3, true));
            PatientDetailGeneral general = Part<PatientDetailGeneral>(detail);
            // A five-digit SSN and a five-digit phone number are both too short.
            general.GeneralInfoCtrl.SSNTextBox.Text = "12345";
            general.ContactInfoCtrl.HomePhone.Text = "55501";
            Leave(general);

            var asked = Dialogs.Answer(DialogResult.OK, () => Ui.Find<SaveButton>(detail.Control, "Save").PerformClick());
            // Save shows one "Error" dialog and the form stays open.
            Assert.Equal(new[] { "Error" }, asked);
            Assert.False(detail.IsClosed);
            // The stored home phone is still patient 3's ten-digit number, so nothing was written.
            Assert.Equal("2175550122", StoredDetail(3).Tables["PATIENT"].Rows[0]["HomePhone"]);
        }
    }

    [Fact]
    public void SameNameAndBirthDateAsksFirst()
    {
        using (Tasks tasks = PatientTasks())
        {
            GenericTaskController task = tasks.Start("Patient Detail New");
            PatientDetailNewGeneral general = Part<PatientDetailNewGeneral>(task);
            // Same first name, last name and birth date as patient 2.
            general.GeneralInfoCtrl.FullName.FirstName = "Grace";
            general.GeneralInfoCtrl.FullName.LastName = "Lindqvist";
            general.GeneralInfoCtrl.DOB.ObjectValue = new DateTime(1984, 11, 2);
            general.GeneralInfoCtrl.GenderComboBox.SelectedValue = "F";
            general.ContactInfoCtrl.Address.AddressStreetLine1 = "77 Willow Lane";
            general.ContactInfoCtrl.Address.AddressCity = "Springfield";
            general.ContactInfoCtrl.Address.AddressState = "IL";
            general.ContactInfoCtrl.Address.AddressZipCode = "62702";
            Leave(general);

            // A warning; "Yes" goes back to the form and nothing is saved.
            var asked = Dialogs.Answer(DialogResult.Yes, () => Ui.Find<SaveButton>(task.Control, "Save").PerformClick());
            Assert.Equal(new[] { "Warning" }, asked);
            Assert.False(task.IsClosed);
            // Only one "Grace" is stored, so no duplicate patient was created.
            Assert.Single(BrokerFactory.GetPatientBroker().GetPatientSummary(Session.PracticeId,
                new SearchCriteria { Query = "Grace", QueryDomain = PatientSearchQueryDomain.PatientName.ToString(), MaxRecords = 20 }).Data.Tables[0].Rows.Cast<DataRow>());
        }
    }

    [Fact]
    public void ToolbarLookup()
    {
        // The area is kept in a variable because its Shortcuts hold the lookup entry.
        PatientsArea area = new PatientsArea(Session.PracticeId);
        using (Tasks tasks = new Tasks(area))
        {
            // The tool bar's lookup entry is found by its prompt text.
            ShortcutEntry lookup = area.Shortcuts.Single(s => s.Text == "Type a patient to find...");

            // One match opens the patient; several open the browser with that search.
            lookup.Handler(lookup, new MenuNode.ParametrizedMenuEventArgs("Reyes"));
            // "Reyes" matches one patient, so the patient's detail screen opens directly.
            PatientDetailControl reyes = (PatientDetailControl)Assert.IsType<PatientDetailTaskController>(tasks.Manager.CurrentTask.Task).Control;
            // His alert marked for the patient screen shows above it.
            Assert.True(reyes.DisplayAlertMessage);
            Assert.StartsWith("Allergic to penicillin", reyes.AlertMessage);

            // "Lindqvist" matches more than one patient, so the lookup opens the browser instead.
            lookup.Handler(lookup, new MenuNode.ParametrizedMenuEventArgs("Lindqvist"));
            GenericTaskController browser = tasks.Manager.CurrentTask.Task;
            Assert.IsType<PatientBrowserTaskController>(browser);
            Ui.WaitFor(() => Rows(browser).Length > 0);
            Assert.All(Rows(browser), r => Assert.Contains("Lindqvist", r["DisplayName"].ToString()));
        }
    }

    /// <summary>The tool bar lookup with Find Patient already open shows what it found there.</summary>
    [Fact]
    public void ToolbarLookupOverAnOpenFindPatient()
    {
        PatientsArea area = new PatientsArea(Session.PracticeId);
        using (Tasks tasks = new Tasks(area))
        {
            GenericTaskController browser = tasks.Start("Patient Browser");
            // Waits for the browser's first load to finish before the lookup runs.
            Rows(browser);
            ShortcutEntry lookup = area.Shortcuts.Single(s => s.Text == "Type a patient to find...");

            // The lookup is given the partial name "Lind" while Find Patient is open.
            DataRowView[] found = Tasks.Rows(browser, () => lookup.Handler(lookup, new MenuNode.ParametrizedMenuEventArgs("Lind")));
            // No new task opens: the same browser stays the current task.
            Assert.Same(browser, tasks.Manager.CurrentTask.Task);
            Assert.NotEmpty(found);
            Assert.All(found, r => Assert.Contains("Lindqvist", r["DisplayName"].ToString()));
        }
    }

    /// <summary>A patient with no records besides its own, stored through the patient broker.</summary>
    internal static void NewPatient(string firstName, string lastName)
    {
        IPatientBroker broker = BrokerFactory.GetPatientBroker();
        // Starts from the blank data set of a new patient detail and adds one PATIENT row that
        // holds only the names.
        DataSet data = broker.CreatePatientDetail(Session.PracticeId).BlankData;
        DataRow row = data.Tables["PATIENT"].NewRow();
        row["FirstName"] = firstName;
        row["LastName"] = lastName;
        data.Tables["PATIENT"].Rows.Add(row);
        // The new patient must be stored successfully, or the test calling this fails here.
        Assert.True(broker.UpdateNewPatientDetail(data).Success);
    }

    /// <summary>
    /// Delete in Find Patient: a patient with no records besides its own goes; one with
    /// encounters is refused with a message and stays.
    /// </summary>
    [Fact]
    public void DeletePatient()
    {
        // Ida Marsh is created first, so she has no records besides her own.
        NewPatient("Ida", "Marsh");
        using (Tasks tasks = PatientTasks())
        {
            GenericTaskController browser = tasks.Start("Patient Browser");
            PagingGrid grid = ((AdvancedBrowserControl)browser.Control).Grid;
            // Selects her row by its display name, "Last, First".
            grid.SelectedIndex = Rows(browser).ToList().FindIndex(r => r["DisplayName"].ToString() == "Marsh, Ida");
            // One confirmation dialog appears, answered Yes.
            Assert.Single(Dialogs.Answer(DialogResult.Yes, () => Ui.Find<Button>(browser.Control, "Delete").PerformClick()));
            // Waits until the reloaded list no longer shows her.
            Ui.WaitFor(() => Rows(browser).Length > 0 && Rows(browser).All(r => r["DisplayName"].ToString() != "Marsh, Ida"));
            Assert.Null(StoredPatient("Marsh"));

            grid.SelectedIndex = Rows(browser).ToList().FindIndex(r => (int)r["PatientID"] == 2);
            // Deleting patient 2 gives a confirmation first and then a second message saying the
            // patient cannot be deleted.
            List<string> asked = AdminTests.Messages(DialogResult.Yes, () => Ui.Find<Button>(browser.Control, "Delete").PerformClick());
            Assert.Contains("cannot be deleted", asked[1]);
            // Patient 2 is still stored under the same PatientID.
            Assert.Equal(2, StoredPatient("Grace")["PatientID"]);
        }
    }

    [Fact]
    public void CaseWithEncountersStays()
    {
        using (Tasks tasks = PatientTasks())
        {
            PatientDetailTaskController detail = Assert.IsType<PatientDetailTaskController>(tasks.Start("Patient Detail", new SimpleDetailParameters(1, true)));
            PatientDetailControl screen = (PatientDetailControl)detail.Control;
            screen.SelectTab(PatientDetailControl._CASES_TAB_);
            Application.DoEvents();
            ListDetailControl cases = Ui.All<ListDetailControl>(screen).First(l => l.DataSource == screen.CasesDataSource);
            // Moves the cases list's current position to case 1, which has encounters.
            cases.BindingManager.Position = screen.CasesDataSource.Cast<DataRowView>().ToList().FindIndex(r => (int)r["PatientCaseID"] == 1);

            // Remove shows one dialog, answered OK, and case 1 stays in the list.
            Assert.Single(Dialogs.Answer(DialogResult.OK, () => cases.Remove.PerformClick()));
            Assert.Contains(screen.CasesDataSource.Cast<DataRowView>(), r => (int)r["PatientCaseID"] == 1);
        }
    }

    /// <summary>The broker server out of reach when the patient broker is asked for.</summary>
    private sealed class PatientBrokerOutOfReach : Norvavo.Superbill.BrokerServer.Facade.LocalBrokerFactory
    {
        public override IPatientBroker GetPatientBroker()
        {
            // 10061 is the Winsock code for a refused connection, so asking for the patient broker
            // fails as if the server could not be reached.
            throw new System.Net.Sockets.SocketException(10061);
        }
    }

    /// <summary>
    /// An attorney's save that fails (the server out of reach) keeps the screen open; cancelled
    /// then, it tells its caller nothing was saved. (The practice's lists open the attorneys.)
    /// </summary>
    [Fact]
    public void AttorneyCancelledAfterAFailedSaveIsNotSaved()
    {
        // The attorney detail is started from the practice's lists area.
        using (Tasks tasks = new Tasks(new Norvavo.Superbill.Windows.Tasks.Practice.Settings.ListsArea()))
        {
            GenericTaskController detail = tasks.Start("Attorney Detail", new SimpleDetailParameters(1, true));
            bool? saved = null;
            // Records the Success value that the task reports to its caller through Result.
            detail.Result += (sender, e) => saved = e.ResultObject.Success;
            // The failing factory is installed only around Save. The finally block installs a new
            // LocalBrokerFactory, so later code reaches the broker again.
            BrokerFactory.SetInstance(new PatientBrokerOutOfReach());
            try
            {
                // The failed save shows exactly one dialog.
                Assert.Single(Dialogs.Answer(DialogResult.OK, () => Ui.Find<Button>(detail.Control, "Save").PerformClick()));
            }
            finally
            {
                BrokerFactory.SetInstance(new Norvavo.Superbill.BrokerServer.Facade.LocalBrokerFactory());
            }
            Assert.False(detail.IsClosed);
            // Cancel asks a question that is answered Yes, and the screen closes.
            Dialogs.Answer(DialogResult.Yes, () => Ui.Find<Button>(detail.Control, "Cancel").PerformClick());
            Assert.True(detail.IsClosed);
            // The result reported to the caller says nothing was saved.
            Assert.False(saved);
        }
    }

    /// <summary>The case browser, started for Thomas Reyes, lists his case 1.</summary>
    [Fact]
    public void CaseBrowserListsThePatientsCases()
    {
        using (Tasks tasks = PatientTasks())
        {
            GenericTaskController browser = Assert.IsType<CaseBrowserTask>(tasks.Start("Case Browser", new SimpleDetailParameters(1, false)));
            // Waits on the "PatientCaseID" column, because case rows have no "DisplayName".
            Assert.Contains(Rows(browser, "PatientCaseID"), r => (int)r["PatientCaseID"] == 1);
        }
    }
}
