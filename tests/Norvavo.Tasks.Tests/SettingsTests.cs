using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.BrokerServer.Implementation;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Forms;
using Norvavo.Windows.Tasks;
using Xunit;
using static AdminTests;

/// <summary>
/// The practice's settings (providers, referring providers, service locations, contracts and
/// fees, procedure macros, encounter forms, the provider's user account, the report options),
/// each started from the practice's menus as the program starts them (PracticeSection), over the
/// broker stand-in's seeded practice.
/// </summary>
public class SettingsTests : IDisposable
{
    public SettingsTests()
    {
        PracticeSection.Open();
    }

    /// <summary>The practice's screens of the test are closed.</summary>
    public void Dispose()
    {
        PracticeSection.Open().CloseAllTasks();
    }

    /// <summary>Picks the practice menu's entry; answers the task it opened, shown.</summary>
    public static GenericTaskController Menu(string text)
    {
        PracticeController practice = PracticeSection.Open();
        practice.CloseAllTasks();
        Assert.Empty(Messages(DialogResult.OK, () => practice.Shortcuts.First(s => s.Text == text).Invoke()));
        return Now();
    }

    /// <summary>The task the practice shows now (put on a form when it is new).</summary>
    public static GenericTaskController Now()
    {
        GenericTaskController task = PracticeSection.Open().CurrentTask.Task;
        if (task.Control.Parent == null)
            PracticeSection.Show(task);
        return task;
    }

    private static DataRow Doctor(int id)
    {
        return BrokerFactory.GetDoctorBroker().GetDoctorDetail(id, true).Data.Tables[0].Rows[0];
    }

    /// <summary>Picks the specialty through the "..." selector, as a user does.</summary>
    private static void Specialty(GenericTaskController provider, string name)
    {
        Assert.Empty(Messages(DialogResult.OK, () => Field<Button>(provider, "_detail._general.SpecialtyBtn").PerformClick()));
        GenericTaskController selector = Now();
        Select(selector, "All", name, "SpecialtyName");
        Assert.Empty(Press(selector.Control, "OK"));
    }

    /// <summary>
    /// Runs the action; each dialog of the type that it opens is filled in and closed with OK.
    /// Answers their captions.
    /// </summary>
    private static List<string> Fill<T>(Action<T> fill, Action action) where T : Form
    {
        var asked = new List<string>();
        using (var timer = new Timer { Interval = 100 })
        {
            timer.Tick += delegate
            {
                foreach (T dialog in Application.OpenForms.OfType<T>().Where(f => f.Visible).ToList())
                {
                    asked.Add(dialog.Text);
                    fill(dialog);
                    dialog.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            action();
            timer.Stop();
        }
        return asked;
    }

    /// <summary>New User... asks for the e-mail of the account to make; answered with this one.</summary>
    private static List<string> NewUser(GenericTaskController provider, string email)
    {
        return Fill<CreateNewUserFromEmail>(prompt => prompt.EmailAddress = email, () => Field<Button>(provider, "_detail._general.AddNewUser").PerformClick());
    }

    /// <summary>
    /// A provider found in the Providers browser is edited and given a new user account made
    /// from an e-mail address (the save asks to confirm the account); found again with both.
    /// </summary>
    [Fact]
    public void ProviderEditedWithNewUserAccount()
    {
        GenericTaskController browser = Menu("&Providers");
        Assert.Equal(2, Select(browser, "DoctorName", "Bell", "DisplayDoctorName")["DoctorID"]);
        Assert.Empty(Press(browser.Control, "Open..."));
        GenericTaskController detail = Now();
        Assert.Contains("Marcus", detail.Title);
        Type(Field<TextBox>(detail, "_detail._general.DegreeBox"), "PA");
        Type(Field<TextBox>(detail, "_detail._general.MobilePhone"), "(217) 555-0179");
        Assert.Equal(new[] { "Create New User" }, NewUser(detail, "mbell.pa@lakeside.test"));
        List<string> asked = Press(detail.Control, "Save", DialogResult.Yes);
        // The account is confirmed first; the claim settings' question follows once they have loaded.
        Assert.Contains("A new user account will be automatically created", asked[0]);
        Assert.True(detail.IsClosed, string.Join(" / ", asked) + " | " + Field<ProviderDetailControl>(detail, "_detail").ErrorMessage);

        DataRow found = Select(browser, "DoctorName", "Bell", "DisplayDoctorName").Row;
        DataRow stored = Doctor(2);
        Assert.Equal("PA", stored["Degree"]);
        Assert.Equal("2175550179", stored["MobilePhone"]);
        DataRow user = Store.Copy("USERS", Store.Eq("UserID", stored["UserID"])).Rows.Cast<DataRow>().Single();
        Assert.Equal("mbell.pa@lakeside.test", user["EmailAddress"]);
        Assert.Equal("Bell", user["LastName"]);
    }

    /// <summary>
    /// A new provider is a billed subscription: Continue... (after the account is confirmed)
    /// goes to its activation, and the provider is stored only once activated; declining leaves
    /// nothing stored.
    /// </summary>
    [Fact]
    public void NewProviderGoesToActivation()
    {
        GenericTaskController browser = Menu("&Providers");
        Assert.Empty(Press(browser.Control, "New..."));
        GenericTaskController detail = Now();
        Assert.Equal("New Provider", detail.Title);
        ProviderDetailGeneral general = Field<ProviderDetailGeneral>(detail, "_detail._general");
        general.NameControl.FirstName = "Iris";
        general.NameControl.LastName = "Okafor";
        Type(general.NameControl, null);
        Type(general.WorkPhone, "(217) 555-0177");
        Specialty(detail, "Internal Medicine");
        NewUser(detail, "iokafor@lakeside.test");

        Assert.Contains("A new user account will be automatically created", Assert.Single(Press(detail.Control, "Continue...", DialogResult.Yes)));
        GenericTaskController activate = Now();
        Assert.Equal("Activate Provider - Iris Okafor", activate.Title);
        Assert.Empty(Press(activate.Control, "No, Don't Activate Provider"));
        Assert.False(detail.IsClosed);
        Assert.Equal(0, BrokerFactory.GetDoctorBroker().GetDoctorSummary(Session.PracticeId, new SearchCriteria { QueryDomain = "DoctorName", Query = "Okafor", MaxRecords = 20 }, "All", "All").Data.Tables[0].Rows.Count);
    }

    /// <summary>Opens provider 2, Marcus Bell, for editing.</summary>
    private static GenericTaskController EditBell()
    {
        GeneralParameters edit = new GeneralParameters();
        edit.Add("ProviderID", 2);
        edit.Add("Editing", true);
        return PracticeSection.Start("Provider Detail", edit);
    }

    /// <summary>
    /// A provider's Claim Settings tab opens without an error and shows the EIN its claims bill
    /// with, the practice's (Bill with EIN).
    /// </summary>
    [Fact]
    public void ProviderClaimSettingsOpen()
    {
        GenericTaskController detail = EditBell();
        TabStrip tabs = Field<TabStrip>(detail, "_detail._tabs");
        int claims = Enumerable.Range(0, tabs.TabPages.Count).Single(i => tabs.TabPages[i].Title == ProviderDetailControl._CLAIM_SETTINGS_TAB_);
        Assert.Empty(Messages(DialogResult.OK, () => tabs.SelectedIndex = claims));
        Assert.Equal("37-1234567", Field<MaskedTextBox>(detail, "_detail._claimSettingsControl.TaxIDViewEdit").Text);
    }

    /// <summary>
    /// Claim Settings > Overrides, Add...: the override screen opens, starting from the practice's
    /// name; with Prairie Health Mutual chosen, Save lists the override under the provider.
    /// </summary>
    [Fact]
    public void ProviderClaimSettingsOverrideIsAdded()
    {
        GenericTaskController detail = EditBell();
        TabStrip tabs = Field<TabStrip>(detail, "_detail._tabs");
        tabs.SelectedIndex = Enumerable.Range(0, tabs.TabPages.Count).Single(i => tabs.TabPages[i].Title == ProviderDetailControl._CLAIM_SETTINGS_TAB_);
        ListDetailControl overrides = Ui.All<ListDetailControl>(detail.Control).Single();

        Assert.Empty(Messages(DialogResult.OK, () => overrides.Add.PerformClick()));
        GenericTaskController added = Now();
        Assert.StartsWith("Override Claim Settings for Marcus Bell", added.Title);
        Assert.EndsWith("(2)", added.Title);
        Assert.Equal(Session.PracticeName, Field<TextBox>(added.Control, "_general.PracticeSettingsNameEdit").Text);
        ((ClaimSettingsControl)added.Control).SetInsuranceCompany(1, "Prairie Health Mutual");
        Assert.Empty(Press(added.Control, "Save"));

        Assert.True(added.IsClosed);
        Assert.Equal("Prairie Health Mutual", Assert.Single(((DataView)overrides.DataSource).Cast<DataRowView>())["InsuranceCompanyName"]);
        Press(detail.Control, "Cancel");
    }

    /// <summary>A provider needs a last name: refused without, nothing saved.</summary>
    [Fact]
    public void ProviderWithoutRequiredFieldsIsRefused()
    {
        GenericTaskController detail = EditBell();
        ProviderDetailGeneral general = Field<ProviderDetailGeneral>(detail, "_detail._general");
        general.NameControl.LastName = "";
        Type(general.NameControl, null);
        Assert.Empty(Press(detail.Control, "Save"));
        Assert.False(detail.IsClosed);
        string shown = Field<ProviderDetailControl>(detail, "_detail").ErrorMessage;
        Assert.Contains("The provider last name needs to be provided.", shown);
        Assert.Equal("Bell", Doctor(2)["LastName"]);
    }

    /// <summary>A referring physician is added from its menu entry and found with Find Referring Physicians.</summary>
    [Fact]
    public void ReferringPhysicianAddedAndFound()
    {
        GenericTaskController detail = Menu("New &Referring Physician...");
        ProviderDetailGeneral general = Field<ProviderDetailGeneral>(detail, "_detail._general");
        general.NameControl.FirstName = "Ada";
        general.NameControl.LastName = "Brennan";
        Type(general.NameControl, null);
        Type(general.WorkPhone, "(217) 555-0190");
        Type(general.NPI, "1467560003");
        // Saving a provider's record asks to confirm, as its claims may change.
        Assert.Contains("The Claim Settings for this provider have changed", Assert.Single(Press(detail.Control, "Save", DialogResult.Yes)));
        Assert.True(detail.IsClosed, Field<ProviderDetailControl>(detail, "_detail").ErrorMessage);

        GenericTaskController browser = Menu("&Find Referring Physicians...");
        DataRow found = Select(browser, "DoctorName", "Brennan", "DisplayDoctorName").Row;
        DataRow stored = Doctor((int)found["DoctorID"]);
        Assert.True((bool)stored["External"]);
        Assert.Equal("1467560003", stored["NPI"]);
    }

    /// <summary>A payer scenario is added from Other Lists, with its type, and found again.</summary>
    [Fact]
    public void PayerScenarioAdded()
    {
        GenericTaskController detail = Menu("New &Payer Scenario...");
        PayerScenarioDetailGeneral general = Field<PayerScenarioDetailGeneral>(detail, "_detail._general");
        Type(general.PayerScenarioName, "Auto liability");
        general.PayerScenarioType.SelectedIndex = 0;
        Type(general.PayerScenarioType, null);
        Assert.Empty(Press(detail.Control, "Save"));
        Assert.True(detail.IsClosed);

        DataRow stored = BrokerFactory.GetPatientBroker().GetPayerScenarioSummary(new SearchCriteria { MaxRecords = 50, QueryDomain = "All", Query = "Auto liability" })
            .Data.Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal(general.PayerScenarioType.SelectedValue, stored["PayerScenarioTypeID"]);
    }

    /// <summary>A service location is added (name, address, place of service, time zone), found and renamed.</summary>
    [Fact]
    public void ServiceLocationAddedAndEdited()
    {
        GenericTaskController browser = Menu("Service &Locations");
        Assert.Empty(Press(browser.Control, "New..."));
        GenericTaskController detail = Now();
        ServiceLocationDetailGeneral general = Field<ServiceLocationDetailGeneral>(detail, "_detail._general");
        Type(general.NameEdit, "Lakeside Satellite Clinic");
        Type(general.BilNameBox, "Lakeside Family Practice");
        Address(general.AddressControl, "40 Elm Street", "Chatham", "IL", "626291234");
        general.PlaceOfServiceEdit.SelectedValue = "11";
        Type(general.PlaceOfServiceEdit, null);
        general.timeZoneEdit.SelectedIndex = 0;
        Type(general.timeZoneEdit, null);
        Assert.Empty(Press(detail.Control, "Save"));
        Assert.True(detail.IsClosed, Field<ServiceLocationDetailControl>(detail, "_detail").ErrorMessage);

        DataRow found = Select(browser, "LocationName", "Satellite", "Name").Row;
        Assert.Empty(Press(browser.Control, "Open..."));
        detail = Now();
        Type(Field<TextBox>(detail, "_detail._general.NameEdit"), "Lakeside Chatham Clinic");
        Assert.Empty(Press(detail.Control, "Save"));
        DataRow stored = BrokerFactory.GetServiceLocationBroker().GetServiceLocationDetail((int)found["ServiceLocationID"]).Data.Tables[0].Rows[0];
        Assert.Equal("Lakeside Chatham Clinic", stored["Name"]);
        Assert.Equal("11", stored["PlaceOfServiceCode"]);
        Assert.Equal("Chatham", stored["City"]);
        // The ZIP+4 check writes the code back as the records keep it: its digits.
        Assert.Equal("626291234", stored["ZipCode"]);
    }

    /// <summary>
    /// A scheduling resource added from the resource list's New... (its type and name), as the
    /// Appointments menu's Scheduling Resources opens the list, is stored and found: saved before
    /// a type is chosen, the screen says so and stays open; the name takes what is typed.
    /// </summary>
    [Fact]
    public void SchedulingResourceAddedAndFound()
    {
        using (Tasks tasks = new Tasks(new SettingsArea(Session.PracticeId)))
        {
            GenericTaskController browser = Open(tasks, "Scheduling Resources Browser");
            Assert.Empty(Press(browser.Control, "New..."));
            GenericTaskController detail = tasks.Manager.CurrentTask.Task;
            Assert.IsType<SchedulingResourceDetailTask>(detail);
            Assert.EndsWith(": Sorry, you need to set the type of resource before saving this record.", Assert.Single(Press(detail.Control, "Save")));
            Assert.False(detail.IsClosed);
            ComboBox type = Field<ComboBox>(detail, "_detail._general.ResourceType");
            type.SelectedValue = 2;
            Type(type, null);
            TextBox name = Field<TextBox>(detail, "_detail._general.ResourceName");
            foreach (char key in "Ultrasound cart")
                typeof(TextBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(name, new object[] { Message.Create(name.Handle, 0x0102 /* WM_CHAR */, (IntPtr)key, IntPtr.Zero) });
            Type(name, null);
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);
        }

        DataRow found = BrokerFactory.GetPracticeBroker().GetPracticeResourceSummary(Session.PracticeId, new SearchCriteria { MaxRecords = 20, QueryDomain = "ResourceName", Query = "Ultrasound" })
            .Data.Tables[0].Rows.Cast<DataRow>().Single();
        Assert.Equal("Equipment", found["TypeName"]);
    }

    /// <summary>
    /// A scheduling resource whose save the broker refuses: its message is shown and the screen
    /// stays open with the name typed, to be saved again.
    /// </summary>
    [Fact]
    public void SchedulingResourceRefusedStaysOpen()
    {
        BrokerFactory.SetInstance(new RefusingPracticeBrokerFactory());
        try
        {
            using (Tasks tasks = new Tasks(new SettingsArea(Session.PracticeId)))
            {
                GenericTaskController detail = Open(tasks, "Scheduling Resource Detail", new SimpleDetailParameters(1, true));
                TextBox name = Field<TextBox>(detail, "_detail._general.ResourceName");
                Type(name, "Exam Room 1 North");
                Assert.Contains("The resource could not be saved.", Assert.Single(Press(detail.Control, "Save")));
                Assert.False(detail.IsClosed);
                Assert.Equal("Exam Room 1 North", name.Text);
            }
        }
        finally
        {
            BrokerFactory.SetInstance(new LocalBrokerFactory());
        }
    }

    /// <summary>
    /// An existing scheduling resource given another resource's name is refused as a duplicate
    /// and stays open; given back its own type and name it is saved, not refused as a duplicate
    /// of itself, and the screen closes.
    /// </summary>
    [Fact]
    public void SchedulingResourceSavedWithItsOwnNameIsKept()
    {
        using (Tasks tasks = new Tasks(new SettingsArea(Session.PracticeId)))
        {
            GenericTaskController detail = Open(tasks, "Scheduling Resource Detail", new SimpleDetailParameters(2, true));
            TextBox name = Field<TextBox>(detail, "_detail._general.ResourceName");
            Type(name, "Exam Room 1");
            Assert.EndsWith(": Sorry, this resource already exists.", Assert.Single(Press(detail.Control, "Save")));
            Assert.False(detail.IsClosed);
            Type(name, "Exam Room 2");
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);
        }

        Assert.Equal("Exam Room 2", BrokerFactory.GetPracticeBroker().GetPracticeResourceDetail(2).Data.Tables["PRACTICERESOURCES"].Rows[0]["ResourceName"]);
    }

    private sealed class RefusingPracticeBrokerFactory : LocalBrokerFactory
    {
        public override IPracticeBroker GetPracticeBroker()
        {
            return new RefusingPracticeBroker();
        }
    }

    /// <summary>The stand-in's practice broker, refusing every save of resources.</summary>
    private sealed class RefusingPracticeBroker : PracticeBroker, IPracticeBroker
    {
        UpdateServiceResponse IPracticeBroker.UpdatePracticeResources(DataSet data)
        {
            return new UpdateServiceResponse(null, "The resource could not be saved.");
        }
    }

    /// <summary>The settings area's Settings home opens on the practice's settings, with their Practice and Options sections.</summary>
    [Fact]
    public void SettingsHomeOpensOnThePracticeSettings()
    {
        using (Tasks tasks = new Tasks(new SettingsArea(Session.PracticeId)))
            Assert.Subset(new HashSet<string>(Sections(Open(tasks, "Settings Home"))), new HashSet<string> { "Practice", "Options" });
    }

    /// <summary>
    /// Contracts and fee schedules are kept by the contracts web page: the menu opens it signed in
    /// with the session's token, on the customer's and practice's start page.
    /// </summary>
    [Fact]
    public void ContractsAndFeesPage()
    {
        GenericTaskController contracts = Menu("Contr&acts and Fees");
        Assert.Equal("Contracts and Fees", contracts.Title);
        string page = Field<string>(Field<object>(contracts, "_detail"), "_url");
        Assert.Contains("/login/index?Token=" + SystemSettingsController.Access_Token, page);
        Assert.EndsWith("Redirect=/contractsfees/App/Home/1/1", page);
    }

    /// <summary>
    /// A procedure macro (procedures with their diagnoses, from the encounters' menu) is opened,
    /// renamed and saved; its procedure and diagnosis codes stay.
    /// </summary>
    [Fact]
    public void ProcedureMacroKeepsItsCodes()
    {
        GenericTaskController browser = Menu("Procedure &Macros");
        Select(browser, "All", "Diabetes", "Name");
        Assert.Empty(Press(browser.Control, "Open..."));
        GenericTaskController detail = Now();
        Type(Field<TextBox>(Field<ProcedureMacroControl>(detail, "_detail").ProcedureMacroGeneral, "edtName"), "Diabetes visit");
        Assert.Empty(Press(detail.Control, "Save"));
        Assert.True(detail.IsClosed);
        Assert.Equal("Diabetes visit", Store.Value("PROCEDUREMACRO", 1, "Name"));
        DataRow[] codes = Store.Copy("PROCEDUREMACRODETAIL", Store.Eq("ProcedureMacroID", 1)).Rows.Cast<DataRow>().ToArray();
        Assert.Equal(new[] { 2, 4 }, codes.Select(r => (int)r["ProcedureCodeDictionaryID"]).OrderBy(i => i));
        Assert.All(codes, r => Assert.Equal(2, r["DiagnosisCodeDictionaryID1"]));
    }

    /// <summary>
    /// Encounter forms (templates) need the Basic feature, which the practice is not licensed
    /// for: the menu entry opens nothing, and neither does a template's screen asked for directly.
    /// </summary>
    [Fact]
    public void EncounterFormsAreRefusedWithoutTheirFeature()
    {
        PracticeController practice = PracticeSection.Open();
        practice.CloseAllTasks();
        Dialogs.Answer(DialogResult.OK, () => practice.Shortcuts.First(s => s.Text == "Encounter &Forms").Invoke());
        Assert.Null(PracticeSection.Start("Template Detail", new SimpleDetailParameters(1, true)));
        Assert.DoesNotContain(practice.TaskList, t => t.Task is TemplateBrowserTask || t.Task is TemplateDetailTask);
        var restriction = (SoftwareFeatureRestrictionAttribute)Attribute.GetCustomAttribute(typeof(TemplateBrowserTask), typeof(SoftwareFeatureRestrictionAttribute));
        Assert.Equal(SoftwareFeatureAction.ActionType.ExcludedHidden, practice.SoftwareFeatures.CheckFeature(restriction).Action);
    }

    /// <summary>
    /// The practice's options screens that its licence keeps from the menu, started through the
    /// practice settings' area as the menu asks for them. Disposed once the screen is saved and
    /// closed: one left open would ask about its changes.
    /// </summary>
    private static Tasks Options()
    {
        return new Tasks(new PracticeArea(SystemSettingsController.CustomerId, Session.PracticeId));
    }

    /// <summary>
    /// Encounter Options lists the practice's providers and claim formats (the professional one
    /// checked); a change saved is stored.
    /// </summary>
    [Fact]
    public void EncounterOptionsShowProvidersAndClaimFormatsAndSaveAChange()
    {
        Tasks tasks = Options();
        GenericTaskController options = Open(tasks, "Encounter Options");
        Assert.Contains("Harper", Field<ComboBox>(options, "_detail._general.edtRenderingProvider").Text);
        Assert.Equal(new[] { "Professional" }, Field<CheckedListBox>(options, "_detail._general.EncounterLayoutsCheckedListBox").CheckedItems.Cast<string>());
        CheckBox checkCodes = Field<CheckBox>(options, "_detail._general.cbEnableCheckCodesOnApproval");
        checkCodes.Checked = true;
        Type(checkCodes, null);
        Assert.Empty(Press(options.Control, "Save"));
        Assert.True(options.IsClosed);
        Assert.Equal(true, Store.Value("EncounterOption", Session.PracticeId, "EOCheckCodesOnApproval"));
        tasks.Dispose();
    }

    /// <summary>Encounter Options opened and left unchanged close on Cancel without asking.</summary>
    [Fact]
    public void EncounterOptionsUnchangedCloseWithoutAsking()
    {
        Tasks tasks = Options();
        GenericTaskController options = Open(tasks, "Encounter Options");
        Assert.Empty(Press(options.Control, "Cancel", DialogResult.No));
        Assert.True(options.IsClosed);
        tasks.Dispose();
    }

    /// <summary>
    /// Patient Statement Options opens with the mailing houses and their statement formats; the
    /// mailing house chosen, with the practice's login there, is stored. "30 days" pasted into the
    /// days between statements keeps its number.
    /// </summary>
    [Fact]
    public void PatientStatementOptionsSaveTheMailingHouse()
    {
        Tasks tasks = Options();
        GenericTaskController options = Open(tasks, "Electronic Patient Statements Options Browser");
        ElectronicPatientStatementsOptionsControl fields = Field<ElectronicPatientStatementsOptionsControl>(options, "_detail._optionsControl");
        fields.MailingHouseCombobox.SelectedValue = 1;
        Type(fields.MailingHouseCombobox, null);
        Type(fields.LoginTextbox, "lakeside");
        Type(fields.PasswordTextbox, "mailing-2024");
        fields.DaysBetweenStatementsTextbox.SelectAll();
        fields.DaysBetweenStatementsTextbox.Paste("30 days");
        Assert.Equal("30", fields.DaysBetweenStatementsTextbox.Text);
        Assert.Empty(Press(options.Control, "Save"));
        Assert.True(options.IsClosed);
        Assert.Equal(1, Store.Value("PRACTICE", Session.PracticeId, "EStatementsVendorID"));
        Assert.Equal("lakeside", Store.Value("PRACTICE", Session.PracticeId, "EStatementsLogin"));
        tasks.Dispose();
    }

    /// <summary>The report options keep the practice's report closing date.</summary>
    [Fact]
    public void ReportOptionsKeepTheClosingDate()
    {
        try
        {
            GenericTaskController options = Menu("Repor&ting Options");
            var date = Field<Norvavo.Windows.Forms.DatePicker>(options, "_optionsControl._control.ClosingDate");
            date.ObjectValue = new DateTime(2024, 1, 31);
            Type(date, null);
            Assert.Empty(Press(options.Control, "Save"));
            Assert.True(options.IsClosed);
            Assert.Equal(new DateTime(2024, 1, 31), Store.Value("PRACTICE", Session.PracticeId, "MedicalOfficeReportMaxDate"));
        }
        finally
        {
            Store.Update("PRACTICE", Store.Eq("PracticeID", Session.PracticeId), new { MedicalOfficeReportMaxDate = DBNull.Value });
        }
    }

    /// <summary>Closing the Books refuses tomorrow as the closing date, at any time of day.</summary>
    [Fact]
    public void ClosingDateOfTomorrowIsRefused()
    {
        GenericTaskController closing = Menu("Closing the &Books");
        Field<CheckBox>(closing, "_optionsControl._control.CloseTheBook").Checked = true;
        Field<Norvavo.Windows.Forms.DatePicker>(closing, "_optionsControl._control.NewClosingDate").ObjectValue = DateTime.Today.AddDays(1);
        Assert.Contains("you cannot pick a date in the future", Assert.Single(Press(closing.Control, "Save")));
        Assert.Null(Store.Value("PRACTICE", Session.PracticeId, "ClosingDate"));
    }

    /// <summary>A collection category that no longer exists opens with the broker's message.</summary>
    [Fact]
    public void RemovedCollectionCategoryOpensWithItsMessage()
    {
        GenericTaskController detail = null;
        List<string> shown = Messages(DialogResult.OK, () => detail = PracticeSection.Start("Collection Category Detail Task", new SimpleDetailParameters(999, true)));
        Assert.Contains("The collection category no longer exists.", Assert.Single(shown));
        Assert.Equal("Edit Collection Category", detail.Title);
    }

    /// <summary>
    /// Practice Information asks a US practice (the country list's "USA") for its 9-digit ZIP
    /// code; a practice in another country saves with its own 5-digit postal code.
    /// </summary>
    [Fact]
    public void PracticeZipPlus4IsAskedOfUSAddressesOnly()
    {
        try
        {
            GenericTaskController detail = Menu("P&ractice Information");
            var address = Field<Norvavo.Windows.Forms.AutoAddressControl>(detail, "_detail._generalControl.PracticeAddress");
            Address(address, "100 Main Street", "Springfield", "IL", "62701");
            Assert.EndsWith(": A 9-digit zip code is required for the practice address.", Assert.Single(Press(detail.Control, "Save")));
            Assert.False(detail.IsClosed);
            address.AddressCountry = "Mexico";
            Type(address, null);
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);
            Assert.Equal("Mexico", Store.Value("PRACTICE", Session.PracticeId, "Country"));
        }
        finally
        {
            Store.Update("PRACTICE", Store.Eq("PracticeID", Session.PracticeId), new { ZipCode = "627011234", Country = "USA", Active = true });
        }
    }

    /// <summary>
    /// Merchant Integration keeps what was typed: saved, it is there when the screen is opened
    /// again.
    /// </summary>
    [Fact]
    public void MerchantIntegrationKeepsWhatWasTyped()
    {
        try
        {
            GenericTaskController merchant = Menu("&Merchant Integration");
            Type(Field<TextBox>(merchant, "_detail._general.UserIDEdit"), "lakeside-merch");
            Type(Field<TextBox>(merchant, "_detail._general.CPMerchantIDEdit"), "CP1001");
            Assert.Empty(Press(merchant.Control, "Save"));
            Assert.True(merchant.IsClosed);

            merchant = Menu("&Merchant Integration");
            Assert.Equal("lakeside-merch", Field<TextBox>(merchant, "_detail._general.UserIDEdit").Text);
            Assert.Equal("CP1001", Field<TextBox>(merchant, "_detail._general.CPMerchantIDEdit").Text);
        }
        finally
        {
            Store.Update("PRACTICEPAYMENTGATEWAY", Store.Eq("PracticeID", Session.PracticeId), new { UserID = DBNull.Value, CPMerchantID = DBNull.Value });
        }
    }

    /// <summary>
    /// Integration Options keep what was typed and ticked: saved, they are there when the screen
    /// is opened again.
    /// </summary>
    [Fact]
    public void IntegrationOptionsKeepWhatWasTyped()
    {
        try
        {
            GenericTaskController options = Menu("&Integration Options");
            IntegrationOptionsGeneral general = Field<IntegrationOptionsGeneral>(options, "_detail._general");
            Type(general.Notes, "Lab results by HL7");
            general.HL7Active.Checked = true;
            Type(general.HL7Active, null);
            Assert.Empty(Press(options.Control, "Save"));
            Assert.True(options.IsClosed);

            general = Field<IntegrationOptionsGeneral>(Menu("&Integration Options"), "_detail._general");
            Assert.Equal("Lab results by HL7", general.Notes.Text);
            Assert.True(general.HL7Active.Checked);
        }
        finally
        {
            Store.Update("PRACTICE", Store.Eq("PracticeID", Session.PracticeId), new { Notes = "", HL7PartnerActive = false });
        }
    }

    /// <summary>
    /// Change Printer Alignment... keeps the offsets given (CMS-1500 left, UB-04 top): OK'd, they
    /// are there when it is opened again.
    /// </summary>
    [Fact]
    public void PrinterAlignmentKeepsTheOffsets()
    {
        Action alignment = () => PracticeSection.Open().Shortcuts.First(s => s.Text == "Change P&rinter Alignment...").Invoke();
        Assert.Equal(new[] { "Printer Alignment" }, Fill<PrinterAlignmentDialog>(dialog =>
        {
            DataGridView offsets = Ui.All<DataGridView>(dialog).Single();
            offsets.Rows[1].Cells[1].Value = 0.25;
            offsets.Rows[2].Cells[2].Value = 0.5;
        }, alignment));

        var shown = new List<object>();
        Fill<PrinterAlignmentDialog>(dialog =>
        {
            DataGridView offsets = Ui.All<DataGridView>(dialog).Single();
            shown.Add(offsets.Rows[1].Cells[1].Value);
            shown.Add(offsets.Rows[2].Cells[2].Value);
        }, alignment);
        Assert.Equal(new object[] { 0.25, 0.5 }, shown);
    }

    /// <summary>A lookup broker whose server refuses every preference save.</summary>
    private sealed class RefusingLookup : LookupBroker, ILookupBroker
    {
        public new QueryServiceResponse SetSettings(List<PreferenceValue> preferences) => new QueryServiceResponse(null, "Not saved.");
    }

    private sealed class RefusingFactory : LocalBrokerFactory
    {
        public override ILookupBroker GetLookupBroker() => new RefusingLookup();
    }

    /// <summary>
    /// A preference kept on the server and cached here: a change the server refuses to save is
    /// reported and is not read back later; the saved value is.
    /// </summary>
    [Fact]
    public void RefusedPreferenceSaveIsNotCached()
    {
        Func<PreferenceValue> preference = () => new PreferenceValue("Tests", "RefusedSave", PreferenceType.User, PreferenceStorageType.RemoteCached) { UserId = SystemSettingsController.UserId };
        PreferenceValue saved = preference();
        saved.Value = "saved";
        UserPreferencesController.Preferences.SetSetting(saved);
        saved.Value = "refused";
        BrokerFactory.SetInstance(new RefusingFactory());
        try
        {
            Assert.Single(Messages(DialogResult.OK, () => UserPreferencesController.Preferences.SetSetting(saved)));
        }
        finally
        {
            BrokerFactory.SetInstance(new LocalBrokerFactory());
        }
        PreferenceValue read = preference();
        UserPreferencesController.Preferences.GetSetting(read);
        Assert.Equal("saved", read.Value);
    }
}
