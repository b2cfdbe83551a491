/*
 * Drives the admin screens end to end. Each test starts an area's tasks by name, fills their
 * controls, presses buttons and reads the saved records back through the broker factory. Messages
 * catches message boxes with a timer, closes each with a chosen answer and returns its caption and
 * text. A test can therefore count the dialogs that showed without hanging on one. Field reaches
 * private controls by reflection. A typed value reaches the data only when Type writes the
 * control's bindings. Tests that change the seeded practice, or add a practice, undo it in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Implementation;
using Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement;
using Norvavo.Superbill.Windows.Tasks.Admin.Clearinghouse;
using Norvavo.Superbill.Windows.Tasks.Admin.Codes;
using Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls;
using Norvavo.Superbill.Windows.Tasks.Admin.Invoicing;
using Norvavo.Superbill.Windows.Tasks.Admin.Payers;
using Norvavo.Superbill.Windows.Tasks.Admin.Security;
using Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings;
using Norvavo.Superbill.Windows.Tasks.Wizards.SetupAndEnrollmentWizard;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Xunit;

/// <summary>
/// The Admin area's screens (codes, security, practices, account management, payers, workers'
/// compensation offices, clearinghouse reports, invoicing), started through their areas as the
/// program's menus start them, over the broker stand-in.
/// </summary>
public class AdminTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this sign-in runs before every test.
    /// </summary>
    public AdminTests()
    {
        Session.SignIn();
    }

    /// <summary>Starts the task; no message box may show while it opens.</summary>
    public static GenericTaskController Open(Tasks tasks, string name, ParametersObject parameters = null)
    {
        GenericTaskController task = null;
        // The start runs inside Messages, so a dialog raised while the task opens is closed with
        // OK instead of blocking the test. The empty assertion still fails the test if any dialog
        // showed.
        Assert.Empty(Messages(DialogResult.OK, () => task = tasks.Start(name, parameters)));
        Assert.NotNull(task);
        return task;
    }

    /// <summary>Presses the button with the text; answers the captions of the message boxes it showed.</summary>
    public static List<string> Press(Control root, string text, DialogResult answer = DialogResult.OK)
    {
        // A missing button fails the assertion with its text named, rather than with a null
        // reference on the click.
        Button button = Ui.Find<Button>(root, text);
        Assert.True(button != null, "no button " + text);
        return Messages(answer, () => button.PerformClick());
    }

    /// <summary>
    /// Runs the action; each message box or dialog it opens is closed with the answer. Answers
    /// their captions and texts ("caption: text").
    /// </summary>
    public static List<string> Messages(DialogResult answer, Action action)
    {
        // A Windows Forms timer ticks on the UI thread. While a modal dialog's own message loop
        // runs inside the action, those ticks still fire, which is how the dialog gets closed from
        // here. Dialogs are looked for about every 100 ms.
        var shown = new List<string>();
        using (var timer = new Timer { Interval = 100 })
        {
            timer.Tick += delegate
            {
                // The open forms are copied to a list first, because closing dialogs can change
                // Application.OpenForms while it is being walked. Only modal, visible forms are
                // answered, so screens shown without a modal loop are left alone.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    // A form with a private msgbox_text field gives its message directly. Any
                    // other dialog's message is built from its labels and text boxes, joined with
                    // spaces.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    string message = text != null ? (string)text.GetValue(form)
                        : string.Join(" ", Ui.All<Control>(form).Where(c => c is Label || c is TextBox).Select(c => c.Text));
                    shown.Add(form.Text + ": " + message);
                    // Setting DialogResult on a modal form ends its modal loop with that answer,
                    // for example Yes for a delete confirmation.
                    form.DialogResult = answer;
                }
            };
            timer.Start();
            action();
            // The timer stops once the action returns, so a dialog opened after that is not
            // answered by this call.
            timer.Stop();
        }
        return shown;
    }

    /// <summary>A field of the object (a control of a screen), by its path of field names.</summary>
    public static T Field<T>(object owner, string path)
    {
        object value = owner;
        // Each dotted segment is one field step. "_general.ProcedureCodeText" first reads the
        // screen's _general field, then that object's ProcedureCodeText field.
        foreach (string name in path.Split('.'))
        {
            FieldInfo field = null;
            // GetField on a derived type does not return private fields declared on a base class,
            // so each base type is searched in turn until the name is found.
            for (Type type = value.GetType(); field == null && type != null; type = type.BaseType)
                field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Assert.True(field != null, "no field " + name);
            value = field.GetValue(value);
        }
        // The cast throws if the last field holds a type other than T.
        return (T)value;
    }

    /// <summary>Types the text into the field and leaves it, which writes it to the field's data.</summary>
    public static void Type(Control field, string text)
    {
        // Null leaves the text alone. This is for controls whose value was set another way, such
        // as a combo box's SelectedValue or an address box's lines.
        if (text != null)
            field.Text = text;
        // WriteValue pushes each bound property into its data source now, as leaving the field
        // would. Without it the typed text stays in the control and never reaches the saved
        // record.
        foreach (Binding binding in field.DataBindings)
            binding.WriteValue();
    }

    /// <summary>Fills the address box's lines and leaves it.</summary>
    public static void Address(AutoAddressControl address, string street, string city, string state, string zip)
    {
        address.AddressStreetLine1 = street;
        address.AddressCity = city;
        address.AddressState = state;
        address.AddressZipCode = zip;
        // Passing null only writes the address box's bindings, which carry the four lines just
        // set.
        Type(address, null);
    }

    /// <summary>The rows of the screen's grid, once its (background) load is done.</summary>
    public static DataRowView[] Rows(GenericTaskController browser)
    {
        // Only the first paging grid on the screen is read.
        PagingGrid grid = Ui.All<PagingGrid>(browser.Control).First();
        // The grid counts as loaded once its source is a DataView, or a DataTable with a non-empty
        // name. A table without a name is still waited on.
        Ui.WaitFor(() => grid.DataSource is DataView || grid.DataSource is DataTable && ((DataTable)grid.DataSource).TableName.Length > 0);
        DataView rows = grid.DataSource as DataView ?? ((DataTable)grid.DataSource).DefaultView;
        // The rows are copied into an array, so later searches on the grid do not change an array
        // already returned.
        return rows.Cast<DataRowView>().ToArray();
    }

    /// <summary>Searches the browser as a user does (topic and text, Find Now) and selects the first row found.</summary>
    public static DataRowView Select(GenericTaskController browser, string topic, string text, string column)
    {
        AdvancedBrowserControl screen = (AdvancedBrowserControl)browser.Control;
        // The first load is awaited before searching, so the search starts from a loaded grid.
        Rows(browser);
        screen.FindControl.Set(topic, text);
        Ui.Find<Button>(screen.FindControl, "&Find Now").PerformClick();
        // The wait needs at least one row, and every row's column must contain the text (an
        // ordinal, case-sensitive match). This keeps rows left from the earlier list from passing.
        // For example, every ModifierName must contain "Bilateral".
        Ui.WaitFor(() => Rows(browser).Length > 0 && Rows(browser).All(r => r[column].ToString().Contains(text)));
        // The first match is selected, which is the row that buttons such as Open... and Delete
        // act on.
        screen.Grid.SelectedIndex = 0;
        return Rows(browser)[0];
    }

    /// <summary>
    /// The area in a section whose setup gives the tasks these behaviours (the program's
    /// application setup: task elements with behaviour parameters).
    /// </summary>
    public static GenericAreaController WithSetup(GenericAreaController area, string tasks)
    {
        var setup = new XmlDocument();
        // The task elements are wrapped in one section element. For example, a task element with a
        // behaviour parameter named application for Security Policy Options. The area then gets a
        // section controller built over that element.
        setup.LoadXml("<section>" + tasks + "</section>");
        area.Section = new GenericSectionController(setup.DocumentElement);
        return area;
    }

    /// <summary>
    /// The page's browser reports a link the user clicked (the browser stand-in shows no page to
    /// click on); true when the task handled it.
    /// </summary>
    public static bool Click(Control page, string link)
    {
        FieldInfo clicked = null;
        // The handler sits in a private LinkClicked field, possibly on a base class, so base types
        // are searched as in Field.
        for (Type type = page.GetType(); clicked == null && type != null; type = type.BaseType)
            clicked = type.GetField("LinkClicked", BindingFlags.Instance | BindingFlags.NonPublic);
        // The link string is passed as the page would pass it, for example "section:2". The
        // handler's bool is the result.
        return ((LinkClickedHandler)clicked.GetValue(page))(link);
    }

    /// <summary>The sections a home page lists (the page's data), by name.</summary>
    public static string[] Sections(GenericTaskController home)
    {
        XmlDocument data = ((IHtmlControl)home.Control).TransformData;
        // Every name element under a section element, anywhere in the page's data, is returned in
        // document order.
        return data.SelectNodes("//section/name").Cast<XmlNode>().Select(n => n.InnerText).ToArray();
    }

    /// <summary>The address the task's web page opens.</summary>
    public static string PageAddress(GenericTaskController task)
    {
        // The task's private _detail object holds the page address in its _url field.
        return Field<string>(Field<object>(task, "_detail"), "_url");
    }

    /// <summary>The task the task manager shows now.</summary>
    public static GenericTaskController Current(Tasks tasks)
    {
        // This is the task the manager shows in front, for example the detail task that a New...
        // press opened.
        return tasks.Manager.CurrentTask.Task;
    }

    [Fact]
    public void Procedures()
    {
        using (var tasks = new Tasks(new CodesArea()))
        {
            GenericTaskController browser = Open(tasks, "Procedure Browser");
            Assert.Equal("Find Procedure", browser.Title);
            // New... opens the detail as a task rather than a dialog, so no message is recorded
            // and Current then returns the detail.
            Assert.Empty(Press(browser.Control, "New..."));
            GenericTaskController detail = Current(tasks);
            Assert.Equal("New Procedure", detail.Title);
            // The same code goes into both the code and the CPT boxes. Each Type writes its
            // binding before Save reads the data.
            Type(Field<TextBox>(detail.Control, "_general.ProcedureCodeText"), "97110");
            Type(Field<TextBox>(detail.Control, "_general.ProcedureCodeCPTTextBox"), "97110");
            Type(Field<TextBox>(detail.Control, "_general.OfficialNameText"), "Therapeutic exercises");
            Type(Field<TextBox>(detail.Control, "_general.DefaultUnitText"), "2");
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);

            DataRow stored = Select(browser, "ProcedureCode", "97110", "ProcedureCode").Row;
            Assert.Equal("Therapeutic exercises", stored["ProcedureName"]);
            // The expected value is a decimal because Assert.Equal compares it with the boxed
            // column value by Equals. The column must therefore hold a decimal 2, not an int.
            Assert.Equal(2m, stored["DefaultUnits"]);
            Assert.Empty(Press(browser.Control, "Open..."));
            detail = Current(tasks);
            Assert.Equal("Edit Procedure", detail.Title);
            Type(Field<TextBox>(detail.Control, "_general.LocalNameText"), "Exercises, 15 minutes");
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);
            // The local name typed on the edit screen is stored as the Description of the
            // procedure's PROCEDURE row.
            Assert.Equal("Exercises, 15 minutes", BrokerFactory.GetProcedureBroker().GetProcedureDetail((int)stored["ProcedureCodeDictionaryID"]).Data.Tables["PROCEDURE"].Rows[0]["Description"]);
        }
    }

    /// <summary>
    /// The diagnosis lists the diagnosis browser waits for: an encounters area loads them in the
    /// background when a practice opens (PracticeController.StartPractice), as here.
    /// </summary>
    private static void LoadDiagnosisLists()
    {
        // LoadLookupData is private, so it is called through reflection on a new encounters area
        // for the session's practice.
        var encounters = new EncountersArea(Session.PracticeId);
        typeof(EncountersArea).GetMethod("LoadLookupData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(encounters, null);
    }

    [Fact]
    public void Diagnoses()
    {
        LoadDiagnosisLists();
        using (var tasks = new Tasks(new CodesArea()))
        {
            GenericTaskController browser = Open(tasks, "Diagnosis Browser");
            // The seeded diagnosis J06.9 must be listed before anything is added.
            Assert.Contains(Rows(browser), r => (string)r["DiagnosisCode"] == "J06.9");
            Assert.Empty(Press(browser.Control, "New..."));
            GenericTaskController detail = Current(tasks);
            Assert.Equal("New ICD-10 Diagnosis", detail.Title);
            Type(Field<TextBox>(detail.Control, "_general._codeBox"), "M54.5");
            Type(Field<TextBox>(detail.Control, "_general._officialNameBox"), "Low back pain");
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);

            DataRow stored = Select(browser, "DiagnosisCode", "M54.5", "DiagnosisCode").Row;
            Assert.Equal("Low back pain", stored["DiagnosisName"]);
            Assert.Empty(Press(browser.Control, "Open..."));
            detail = Current(tasks);
            Assert.Equal("Edit ICD-10 Diagnosis", detail.Title);
            Type(Field<TextBox>(detail.Control, "_general._localNameBox"), "Lumbago");
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);
            // The local name is stored as Description in the first table of the ICD-10 diagnosis
            // detail.
            Assert.Equal("Lumbago", BrokerFactory.GetDiagnosisBroker().GetICD10DiagnosisDetail((int)stored["ICD10DiagnosisCodeDictionaryID"]).Data.Tables[0].Rows[0]["Description"]);
        }
    }

    [Fact]
    public void Modifiers()
    {
        using (var tasks = new Tasks(new CodesArea()))
        {
            GenericTaskController browser = Open(tasks, "Modifier Browser");
            Assert.Empty(Press(browser.Control, "New..."));
            GenericTaskController detail = Current(tasks);
            Assert.Equal("New Procedure Modifier", detail.Title);
            Type(Field<TextBox>(detail.Control, "_codeBox"), "50");
            Type(Field<TextBox>(detail.Control, "_nameBox"), "Bilateral procedure");
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);

            // The All topic is used for the search. The wait then checks the text in the
            // ModifierName column.
            Select(browser, "All", "Bilateral", "ModifierName");
            Assert.Empty(Press(browser.Control, "Open..."));
            detail = Current(tasks);
            Assert.Equal("Edit Procedure Modifier", detail.Title);
            Type(Field<TextBox>(detail.Control, "_nameBox"), "Bilateral procedure, same session");
            Assert.Empty(Press(detail.Control, "Save"));
            // The modifier is read back by its code, 50, to check the edited name.
            Assert.Equal("Bilateral procedure, same session", BrokerFactory.GetMedicalCodeBroker().GetProcedureModifierDetail("50").Data.Tables[0].Rows[0]["ModifierName"]);
        }
    }

    /// <summary>The modifier detail set to editing and then back to adding a new record: its code can be typed again.</summary>
    [Fact]
    public void ModifierBackToAddingEnablesTheCode()
    {
        // The initializer sets Editing to true before the next line sets it to false, so the
        // detail goes through the editing state first.
        using (var detail = new ModifierDetailControl { Editing = true })
        {
            detail.Editing = false;
            Assert.True(Field<TextBox>(detail, "_codeBox").Enabled);
        }
    }

    [Fact]
    public void Adjustments()
    {
        using (var tasks = new Tasks(new CodesArea()))
        {
            GenericTaskController browser = Open(tasks, "Adjustment Browser");
            Assert.Empty(Press(browser.Control, "New..."));
            GenericTaskController detail = Current(tasks);
            Assert.Equal("New Adjustment", detail.Title);
            Type(Field<TextBox>(detail.Control, "_general.AdjustmentCode"), "WRITEOFF");
            Type(Field<TextBox>(detail.Control, "_general.Description"), "Small balance write-off");
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);

            Select(browser, "AdjustmentCode", "WRITEOFF", "AdjustmentCode");
            // Delete shows exactly one dialog, the confirmation, answered Yes. A second dialog,
            // such as an error, would fail Assert.Single.
            Assert.Single(Press(browser.Control, "Delete", DialogResult.Yes));
            // The broker search by code then finds no row, so the delete reached the stored data
            // and not only the grid.
            Assert.Equal(0, BrokerFactory.GetMedicalCodeBroker().GetAdjustmentSummary(new SearchCriteria { QueryDomain = "AdjustmentCode", Query = "WRITEOFF", MaxRecords = 20 }).Data.Tables[0].Rows.Count);
        }
    }

    [Fact]
    public void ProcedureCategories()
    {
        using (var tasks = new Tasks(new CodesArea()))
        {
            GenericTaskController browser = Open(tasks, "Procedure Code Category Browser Task");
            Assert.Empty(Press(browser.Control, "New..."));
            GenericTaskController detail = Current(tasks);
            Assert.Equal("New Procedure Category", detail.Title);
            Type(Field<TextBox>(detail.Control, "_nameBox"), "Physical therapy");
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);
            // The new category's row is kept so its id can be compared with the one the procedure
            // saves.
            DataRow category = Select(browser, "ProcedureCodeCategoryName", "Physical therapy", "ProcedureCodeCategoryName").Row;

            // A new procedure takes the category from the category selector.
            GenericTaskController procedure = Open(tasks, "Procedure Detail", new SimpleDetailParameters(-1, false));
            // An id of -1 with editing off opens an empty new-procedure screen, as in CodeRules.
            Type(Field<TextBox>(procedure.Control, "_general.ProcedureCodeText"), "97140");
            Type(Field<TextBox>(procedure.Control, "_general.OfficialNameText"), "Manual therapy");
            Type(Field<TextBox>(procedure.Control, "_general.DefaultUnitText"), "1");
            // The category selector opens as a task, not a modal dialog. Messages records nothing,
            // and Current then returns the selector.
            Assert.Empty(Messages(DialogResult.OK, () => Field<Button>(procedure.Control, "_general._selectProcedureCategory").PerformClick()));
            GenericTaskController selector = Current(tasks);
            Assert.IsType<ProcedureCodeCategorySelectorTask>(selector);
            Select(selector, "ProcedureCodeCategoryName", "Physical therapy", "ProcedureCodeCategoryName");
            // OK on the selector hands the selected category back to the procedure screen, which
            // then shows its name.
            Assert.Empty(Press(selector.Control, "OK"));
            Assert.Equal("Physical therapy", Field<Control>(procedure.Control, "_general.ProcedureCategory").Text);
            Assert.Empty(Press(procedure.Control, "Save"));
            Assert.True(procedure.IsClosed);
            // The procedure is read back by its code to check the category id stored with it.
            DataRow saved = BrokerFactory.GetProcedureBroker().GetProcedureSummary(0, new SearchCriteria { QueryDomain = "ProcedureCode", Query = "97140", MaxRecords = 20 }).Data.Tables[0].Rows[0];
            Assert.Equal(category["ProcedureCodeCategoryID"], saved["ProcedureCodeCategoryID"]);
        }
    }

    [Fact]
    public void UserRoles()
    {
        using (var tasks = new Tasks(new SecurityArea()))
        {
            GenericTaskController browser = Open(tasks, "User Role Browser Task");
            Assert.Contains(Rows(browser), r => (string)r["UserRoleName"] == "Biller");
            Assert.Empty(Press(browser.Control, "New..."));
            GenericTaskController detail = Current(tasks);
            Assert.Equal("New User Role", detail.Title);
            Type(Field<TextBox>(detail.Control, "_general.UserRoleName"), "Office assistant");
            Type(Field<TextBox>(detail.Control, "_general.Description"), "Files documents and answers the phone");
            ComboBox dashboard = Field<ComboBox>(detail.Control, "_general.DashboardTypeList");
            // Setting SelectedValue in code does not write the binding, so Type with null follows
            // to push it.
            dashboard.SelectedValue = 1;
            Type(dashboard, null);
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);

            DataRow role = Select(browser, "UserRoleName", "Office assistant", "UserRoleName").Row;
            Assert.Equal(1, role["DashboardTypeID"]);
            // The new role is stored under customer 1, the same customer that
            // CancelAccountAsksFirst reads.
            Assert.Equal(1, role["CustomerID"]);
        }
    }

    [Fact]
    public void SecurityPolicy()
    {
        // The setup gives the Security Policy Options task a behaviour parameter named
        // application, and the area reads its tasks' setup from this section.
        var area = WithSetup(new SecurityArea(), "<task name='Security Policy Options'><parameter type='behavior' name='application'>Norvavo</parameter></task>");
        using (var tasks = new Tasks(area))
        {
            GenericTaskController options = Open(tasks, "Security Policy Options");
            NumericUpDown days = Field<NumericUpDown>(options.Control, "_general.PasswordExpirationDays");
            // The seeded expiry is 90 days.
            Assert.Equal(90, days.Value);
            days.Value = 120;
            // The value set in code is written to the binding by passing the box's own current
            // text.
            Type(days, days.Text);
            Assert.Empty(Press(options.Control, "Save"));
            Assert.True(options.IsClosed);
            Assert.Equal(120, BrokerFactory.GetAuthenticationBroker().GetSecuritySettings().Data.Tables["SECURITYSETTING"].Rows[0]["PasswordExpirationDays"]);
        }
    }

    /// <summary>The screens that are web pages open their page through the sign-in page, with the session's token.</summary>
    [Fact]
    public void WebPages()
    {
        using (var tasks = new Tasks(new SecurityArea(), new CodesArea()))
        {
            GenericTaskController accounts = Open(tasks, "user-account-ehr", new GeneralParameters());
            Assert.Equal("User Accounts", accounts.Title);
            // The redirect address is URL-encoded: %2F is a slash and %23 is '#'. The page is
            // therefore /admin-ui/#/user-accounts.
            Assert.Contains("redirectTo=%2Fadmin-ui%2F%23%2Fuser-accounts", PageAddress(accounts));
            GenericTaskController twoFactor = Open(tasks, "Two Factor Authentication");
            Assert.Contains("redirectTo=%2Fadmin-ui%2F%23%2Ftwo-factor-authentication", PageAddress(twoFactor));
            GenericTaskController crosswalk = Open(tasks, "Diagnosis Crosswalk");
            // The crosswalk page goes through /login/index with the session's access token and a
            // plain, unencoded Redirect path.
            Assert.Contains("/login/index?Token=" + SystemSettingsController.Access_Token + "&Redirect=/Reporting/Crosswalk/1/0/SecureIndex", PageAddress(crosswalk));
        }
    }

    [Fact]
    public void WorkersCompensationOffices()
    {
        using (var tasks = new Tasks(new WorkersCompContactArea()))
        {
            GenericTaskController browser = Open(tasks, "Workers Comp Contact Browser");
            Assert.Contains(Rows(browser), r => (string)r["OfficeName"] == "Illinois Workers' Compensation Commission");
            Assert.Empty(Press(browser.Control, "New..."));
            GenericTaskController detail = Current(tasks);
            Assert.Equal("New Workers' Compensation Office", detail.Title);
            Type(Field<TextBox>(detail.Control, "_workersCompView.OfficeName"), "Springfield Claims Office");
            Address(Field<AutoAddressControl>(detail.Control, "_workersCompView.Address"), "300 Capitol Avenue", "Springfield", "IL", "62701");
            Type(Field<TextBox>(detail.Control, "_workersCompView.Phone"), "(217) 555-0140");
            Assert.Empty(Press(detail.Control, "Save"));
            Assert.True(detail.IsClosed);

            DataRow office = Select(browser, "OfficeName", "Springfield Claims", "OfficeName").Row;
            // The phone typed with parentheses, a space and a dash is stored as its ten digits
            // only.
            Assert.Equal("2175550140", office["WorkPhone"]);
            Assert.Equal("62701", office["ZipCode"]);
            // One confirmation is answered Yes. Rows then waits on the grid again, and the office
            // is gone from it.
            Assert.Single(Press(browser.Control, "Delete", DialogResult.Yes));
            Assert.DoesNotContain(Rows(browser), r => (string)r["OfficeName"] == "Springfield Claims Office");
        }
    }

    [Fact]
    public void ClearinghouseReports()
    {
        using (var tasks = new Tasks(new ClearinghouseArea(BaseTaskController.NO_PRACTICE_SET)))
        {
            GenericTaskController browser = Open(tasks, "Company Clearinghouse Report Browser");
            Assert.Equal("Find Clearinghouse Report", browser.Title);
            // The report is found by its response type and must belong to the seeded practice.
            DataRowView report = Rows(browser).First(r => (string)r["ResponseTypeName"] == "Electronic Remittance");
            Assert.Equal("Lakeside Family Practice", report["PracticeName"]);
            // Bulk review is a feature switch that is off: only View is offered.
            Assert.False(Ui.Find<Button>(browser.Control, "Mark as Reviewed").Visible);
            ((AdvancedBrowserControl)browser.Control).Grid.SelectedIndex = Array.IndexOf(Rows(browser), report);
            // View opens the selected report's detail task, whose type is compared by name.
            Assert.Empty(Press(browser.Control, "View"));
            Assert.Equal("ClearinghouseReportDetailTask", Current(tasks).GetType().Name);
        }
    }

    /// <summary>No area of the source starts the invoice history (a web page's task): it is made as its area would.</summary>
    [Fact]
    public void InvoiceHistory()
    {
        // The task is built directly with the session's practice id. Its page address must carry
        // the encoded /invoice-history-ui/ redirect.
        var invoices = new InvoiceHistoryTask(Session.PracticeId);
        Assert.Equal("Invoice History", invoices.Title);
        Assert.Contains("redirectTo=%2Finvoice-history-ui%2F", PageAddress(invoices));
    }

    /// <summary>A payer record (INSURANCECOMPANY or INSURANCEPLAN) shared by every practice, made through the broker.</summary>
    private static int NewPayer(bool plan, string name, Action<DataRow> fill = null)
    {
        IInsurancePlanBroker broker = BrokerFactory.GetInsurancePlanBroker();
        // The broker's blank detail data supplies a table with the payer's columns. One new row is
        // filled and added to it.
        DataSet data = (plan ? broker.CreateInsurancePlanDetail() : broker.CreateInsuranceCompanyDetail()).BlankData;
        DataRow row = data.Tables[0].NewRow();
        // The name column differs by kind: PlanName for a plan, InsuranceCompanyName for a
        // company.
        row[plan ? "PlanName" : "InsuranceCompanyName"] = name;
        row["ReviewCode"] = "R";
        row["AddressLine1"] = "400 Commerce Drive";
        row["City"] = "Peoria";
        row["State"] = "IL";
        row["ZipCode"] = "61602";
        // The fill action runs before the row is added, so it can set further columns, such as the
        // company a plan belongs to.
        if (fill != null)
            fill(row);
        data.Tables[0].Rows.Add(row);
        UpdateServiceResponse saved = plan ? broker.UpdateInsurancePlanDetail(data) : broker.UpdateInsuranceCompanyDetail(data);
        // A refused save fails the test with the broker's violation message.
        Assert.True(saved.Success, saved.ViolationMessage);
        // The id the broker generated for the new record is returned for later lookups.
        return saved.GeneratedID;
    }

    /// <summary>Picks the rows found for the text into the merge selection and presses Merge.</summary>
    private static GenericTaskController Merge(Tasks tasks, GenericTaskController browser, string topic, string text, string column)
    {
        AdvancedBrowserControl screen = (AdvancedBrowserControl)browser.Control;
        int found = Rows(browser).Length;
        Select(browser, topic, text, column);
        // Rows is read again on each pass. Each found row is selected and added to the merge
        // selection in turn.
        for (int i = 0; i < Rows(browser).Length; i++)
        {
            screen.Grid.SelectedIndex = i;
            Assert.Empty(Press(browser.Control, "Add to Selection"));
        }
        // Merge opens the merge detail task, which becomes the current task and is returned.
        Assert.Empty(Press(browser.Control, "Merge"));
        return Current(tasks);
    }

    [Fact]
    public void MergeInsuranceCompanies()
    {
        // Two companies whose names share the searched text are made, and a plan is attached to
        // the second. The merge must therefore move that plan.
        int kept = NewPayer(false, "Riverbend Health Plan", r => r["EClaimsAccepts"] = false);
        int merged = NewPayer(false, "Riverbend Health Plan Inc", r => r["EClaimsAccepts"] = false);
        int plan = NewPayer(true, "Riverbend Gold", r => r["InsuranceCompanyID"] = merged);
        using (var tasks = new Tasks(new PayersArea()))
        {
            GenericTaskController browser = Open(tasks, "Insurance Company Merge Browser Admin");
            GenericTaskController detail = Merge(tasks, browser, "Name", "Riverbend Health", "InsuranceCompanyName");
            Assert.Equal("Merge Insurance Company Details", detail.Title);
            // The first row of the merge detail is the company made first, which is the one kept.
            Assert.Equal(kept, Rows(detail)[0]["InsuranceCompanyID"]);
            Assert.Empty(Press(detail.Control, "OK"));
            Assert.True(detail.IsClosed);
        }
        // After OK the merged company can no longer be read, and the plan now points at the kept
        // company.
        Assert.False(BrokerFactory.GetInsurancePlanBroker().GetInsuranceCompanyDetail(merged, Session.PracticeId).Success);
        Assert.Equal(kept, BrokerFactory.GetInsurancePlanBroker().GetInsurancePlanDetail(plan).Data.Tables[0].Rows[0]["InsuranceCompanyID"]);
    }

    [Fact]
    public void MergeInsurancePlans()
    {
        // Both plans belong to insurance company 1 and share the searched text, so both are found
        // and merged.
        int kept = NewPayer(true, "Lakeview Silver", r => r["InsuranceCompanyID"] = 1);
        int merged = NewPayer(true, "Lakeview Silver PPO", r => r["InsuranceCompanyID"] = 1);
        using (var tasks = new Tasks(new PayersArea()))
        {
            GenericTaskController browser = Open(tasks, "Insurance Plan Merge Browser Admin");
            GenericTaskController detail = Merge(tasks, browser, "PlanName", "Lakeview Silver", "PlanName");
            Assert.Empty(Press(detail.Control, "OK"));
            Assert.True(detail.IsClosed);
        }
        // The merged plan can no longer be read, while the kept one still can.
        Assert.False(BrokerFactory.GetInsurancePlanBroker().GetInsurancePlanDetail(merged).Success);
        Assert.True(BrokerFactory.GetInsurancePlanBroker().GetInsurancePlanDetail(kept).Success);
    }

    /// <summary>The program's practice window, as the company area asks it to open practices.</summary>
    private class PracticeWindow : IStartPractice
    {
        /// <summary>
        /// Each request from the area is recorded as a short string, for example "start 5" or
        /// "new". The events have empty accessors, so handlers added to them are dropped.
        /// </summary>
        public readonly List<string> Asked = new List<string>();
        public bool RelaunchWizardEnabled { get { return false; } }
        public bool PracticeLoaded { get { return false; } }
        public event EventHandler<EventArgs<int>> PracticeStarted { add { } remove { } }
        public event EventHandler<EventArgs<TaskDescription>> PracticeUpdated { add { } remove { } }
        public event EventHandler PracticeStopped { add { } remove { } }
        public void NewPractice() { Asked.Add("new"); }
        public void StartPractice(int id, string taskName, ParametersObject paramsObj = null) { Asked.Add("start " + id); }
        public void StartWizard(int? practiceID) { Asked.Add("wizard " + practiceID); }
    }

    /// <summary>The company settings and account management areas, as the practice selection window registers them.</summary>
    private static Tasks CompanyTasks()
    {
        // The company area gets a fresh practice window whose requests nothing reads, and the
        // no-practice value.
        return new Tasks(new CompanyArea(new PracticeWindow(), BaseTaskController.NO_PRACTICE_SET), new AccountManagementArea());
    }

    /// <summary>New Practice's setup wizard closed before a practice is made: nothing is said, no practice is opened.</summary>
    [Fact]
    public void NewPracticeWizardClosed()
    {
        var window = new PracticeWindow();
        using (var tasks = new Tasks(new SetupAndEnrollmentWizardDetailArea(window)))
        {
            // Closing the wizard must show no dialog and must ask the window for nothing.
            GenericTaskController wizard = Open(tasks, "Setup And Enrollment Wizard Detail");
            Assert.Empty(Messages(DialogResult.OK, () => wizard.Close()));
        }
        Assert.Empty(window.Asked);
    }

    /// <summary>A new practice of the customer, made through the broker (inactive until activated).</summary>
    private static int NewPractice(string name)
    {
        IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
        DataSet data = broker.CreatePracticeDetail().BlankData;
        // The PRACTICE table of the blank detail data gets one row, with a nine-digit ZIP code.
        DataRow row = data.Tables["PRACTICE"].NewRow();
        row["Name"] = name;
        row["EditionTypeID"] = 1;
        row["AddressLine1"] = "25 Orchard Lane";
        row["City"] = "Decatur";
        row["State"] = "IL";
        row["ZipCode"] = "625211234";
        data.Tables["PRACTICE"].Rows.Add(row);
        UpdateServiceResponse saved = broker.UpdatePracticeDetail(data);
        Assert.True(saved.Success, saved.ViolationMessage);
        // The new practice's generated id is returned, and ActivationRefusedWhilePastDue deletes
        // it afterwards.
        return saved.GeneratedID;
    }

    /// <summary>
    /// The practice screen's notice about a ZIP code without its four-digit extension: the seeded
    /// practice's country is not named as the address box names it, so saving it shows the notice
    /// (and goes on).
    /// </summary>
    private static void ZipNotice(string shown)
    {
        // This is used through Assert.All, so every message a press showed must be this notice. A
        // press that showed none also passes.
        Assert.Contains("A 9-digit zip code is required", shown);
    }

    private static bool PracticeActive(int id)
    {
        // The Active column of the practice's PRACTICE row is read as a bool.
        return (bool)BrokerFactory.GetPracticeBroker().GetPracticeDetail(id).Data.Tables["PRACTICE"].Rows[0]["Active"];
    }

    [Fact]
    public void Practices()
    {
        using (var tasks = CompanyTasks())
        {
            GenericTaskController browser = Open(tasks, "Practice Browser");
            // The search topic is PracticeName, but the grid column checked is Name.
            Select(browser, "PracticeName", "Lakeside", "Name");
            Assert.Empty(Press(browser.Control, "Open..."));
            GenericTaskController detail = Current(tasks);
            // The title carries the practice's name and id. Id 1 is then read back at the end of
            // the test.
            Assert.Equal("Edit Practice - Lakeside Family Practice (1)", detail.Title);
            // An active practice's management button offers deactivation.
            Assert.Equal("Deactivate Practice", Field<Button>(detail.Control, "_practiceManagementButton").Text);
            Type(Field<TextBox>(detail.Control, "_generalControl.Notes"), "Closed on the second Friday of each month");
            // Saving may show only the ZIP notice. The screen then closes, and the notes reach the
            // practice record.
            Assert.All(Press(detail.Control, "Save"), ZipNotice);
            Assert.True(detail.IsClosed);
            Assert.Equal("Closed on the second Friday of each month", BrokerFactory.GetPracticeBroker().GetPracticeDetail(1).Data.Tables["PRACTICE"].Rows[0]["Notes"]);
        }
    }

    /// <summary>
    /// The practice is deactivated with a reason; activating it again within 30 days of that is
    /// refused to all but account administrators. (Activation is refused while the account is
    /// past due, so the practice is put back as it was through the stand-in's records.)
    /// </summary>
    [Fact]
    public void DeactivatePractice()
    {
        // The seeded practice is changed here, so the finally block sets it active again even when
        // an assertion fails.
        const int id = Session.PracticeId;
        try
        {
            using (var tasks = CompanyTasks())
            {
                // True opens the detail for editing the existing practice.
                GenericTaskController detail = Open(tasks, "Company Practice Detail", new SimpleDetailParameters(id, true));
                Assert.All(Press(detail.Control, "Deactivate Practice"), ZipNotice);
                GenericTaskController deactivate = Current(tasks);
                Assert.Equal("Deactivate Practice - Lakeside Family Practice (1)", deactivate.Title);
                // A reason is chosen and explained before deactivating. The press then closes both
                // the deactivation task and the practice detail.
                Ui.Find<RadioButton>(deactivate.Control, "The practice is closing").Checked = true;
                Type(Field<TextBox>(deactivate.Control, "_general.reasonResponse"), "The doctor is retiring");
                Assert.All(Press(deactivate.Control, "Yes, Deactivate Practice Now"), ZipNotice);
                Assert.True(deactivate.IsClosed);
                Assert.True(detail.IsClosed);
            }
            // The practice record is now inactive.
            Assert.False(PracticeActive(id));

            using (var tasks = CompanyTasks())
            {
                GenericTaskController detail = Open(tasks, "Company Practice Detail", new SimpleDetailParameters(id, true));
                Assert.All(Press(detail.Control, "Reactivate Practice"), ZipNotice);
                GenericTaskController activate = Current(tasks);
                Assert.Equal("Reactivate Practice - Lakeside Family Practice (1)", activate.Title);
                // The practice was deactivated moments ago, so the message panel warns that this
                // was less than 30 days ago.
                Assert.Contains("less than 30 days ago", Field<MessagePanel>(activate.Control, "_messagePanel").Message);
                // Only an account administrator (as the seeded user is) may still go on.
                Assert.Equal(SystemSettingsController.HasPermission(SecurityPermission.NorvavoAdminAccessAccountManagement), Ui.Find<Button>(activate.Control, "Yes, Activate Practice Now").Visible);
            }
        }
        finally
        {
            // This runs whether or not the test passed, so later tests find the seeded practice
            // active.
            Store.Update("PRACTICE", Store.Eq("PracticeID", id), new { Active = true });
        }
    }

    /// <summary>Activation starts a billed subscription: refused while the account's payment is past due.</summary>
    [Fact]
    public void ActivationRefusedWhilePastDue()
    {
        // The new practice starts inactive, so its screen offers reactivation.
        int id = NewPractice("Prairie View Pediatrics");
        try
        {
            using (var tasks = CompanyTasks())
            {
                GenericTaskController detail = Open(tasks, "Company Practice Detail", new SimpleDetailParameters(id, true));
                // Unlike the seeded practice, this one's screen shows no message on the way to
                // reactivation.
                Assert.Empty(Press(detail.Control, "Reactivate Practice"));
                GenericTaskController activate = Current(tasks);
                List<string> shown = Press(activate.Control, "Yes, Activate Practice Now");
                // Exactly one dialog shows, carrying the activation error, and the practice detail
                // stays open.
                Assert.Contains("Sorry, there was an error activating your practice.", Assert.Single(shown));
                Assert.False(detail.IsClosed);
            }
            Assert.False(PracticeActive(id));
        }
        finally
        {
            // The practice made here is deleted whether or not the test passed.
            BrokerFactory.GetPracticeBroker().DeletePractice(id);
        }
    }

    [Fact]
    public void CodesHome()
    {
        using (var tasks = new Tasks(new CodesArea()))
        {
            GenericTaskController home = Open(tasks, "Codes Home");
            // The home page lists its sections in this order.
            Assert.Equal(new[] { "Procedures", "Procedure Modifiers", "Procedure Categories", "Diagnoses", "Adjustment Codes" }, Sections(home));
            // The link number counts from one: section 2 is the second listed, Procedure
            // Modifiers, so the modifier browser opens.
            Assert.True(Click(home.Control, "section:2"));
            Assert.IsType<ModifierBrowserTask>(Current(tasks));
        }
    }

    /// <summary>
    /// Cancelling the account (the Help menu's entry, which an account administrator reaches as
    /// the "Customer" topic) asks once more; No leaves the account as it is.
    /// </summary>
    [Fact]
    public void CancelAccountAsksFirst()
    {
        var area = new AccountManagementArea();
        // The shortcut is found by its menu text, where the ampersand marks its access key. Its
        // Tag holds the task request the menu would start.
        ShortcutEntry cancel = area.Shortcuts.Single(s => s.Text == "Cancel &My Account");
        using (var tasks = new Tasks(area))
        {
            TaskRequest request = (TaskRequest)cancel.Tag;
            GenericTaskController deactivate = Open(tasks, request.TaskName, request.Parameters);
            // The title ends with the customer id, 1, in parentheses.
            Assert.Equal("Cancel My Account - (1)", deactivate.Title);
            Ui.Find<RadioButton>(deactivate.Control, "The customer asked to cancel").Checked = true;
            Type(Field<TextBox>(deactivate.Control, "_general.reasonResponse"), "Closing the practice");
            // The confirmation is answered No. It is the only dialog, and the cancel task stays
            // open.
            string asked = Assert.Single(Press(deactivate.Control, "Yes, Cancel My Account", DialogResult.No));
            Assert.Contains("cancel your entire customer account", asked);
            Assert.False(deactivate.IsClosed);
        }
        // Customer 1's Cancelled flag is still false, so the account was not cancelled.
        Assert.Equal(false, BrokerFactory.GetCustomerBroker().GetCustomerDetail(1).Data.Tables["CustomerTable"].Rows[0]["Cancelled"]);
    }

    /// <summary>
    /// The code screens' rules: a speed code of 5 letters or digits and a name are required, a
    /// modifier needs a name, and a diagnosis code already listed is refused by the server; the
    /// screen stays open with what was typed.
    /// </summary>
    [Fact]
    public void CodeRules()
    {
        using (var tasks = new Tasks(new CodesArea()))
        {
            GenericTaskController procedure = Open(tasks, "Procedure Detail", new SimpleDetailParameters(-1, false));
            // "97-1" is four characters and holds a dash, so the speed code rule refuses it. No
            // name is typed either.
            Type(Field<TextBox>(procedure.Control, "_general.ProcedureCodeText"), "97-1");
            Type(Field<TextBox>(procedure.Control, "_general.DefaultUnitText"), "1");
            // These errors show in the screen's message panel, not in a dialog. No message is
            // recorded, and both texts are read from DisplayMessage.
            Assert.Empty(Press(procedure.Control, "Save"));
            Assert.False(procedure.IsClosed);
            string shown = ((TemplateFormMessagePanelControl)procedure.Control).DisplayMessage;
            Assert.Contains("You must provide a name for this procedure.", shown);
            Assert.Contains("The speed code must be 5 characters long and only contain letters and numbers.", shown);

            // An empty code with editing off opens a new modifier.
            GenericTaskController modifier = Open(tasks, "Modifier Detail", new CodeDetailParameters("", false));
            Type(Field<TextBox>(modifier.Control, "_codeBox"), "52");
            // The missing name shows as one dialog captioned Validation Error.
            Assert.Equal("Validation Error: Please provide a name", Assert.Single(Press(modifier.Control, "Save")));
            Assert.False(modifier.IsClosed);

            var parameters = new GeneralParameters();
            // The diagnosis detail takes its id, editing flag and ICD-10 switch as named
            // parameters. An id of -1 with editing off means a new ICD-10 code.
            parameters.Add(DiagnosisDetailTask.ID, -1);
            parameters.Add(DiagnosisDetailTask.Editing, false);
            parameters.Add(DiagnosisDetailTask.ISICD10, true);
            GenericTaskController diagnosis = Open(tasks, "Diagnosis Detail", parameters);
            // I10 is already listed, so the server refuses the save with one dialog and the screen
            // stays open.
            Type(Field<TextBox>(diagnosis.Control, "_general._codeBox"), "I10");
            Type(Field<TextBox>(diagnosis.Control, "_general._officialNameBox"), "Hypertension, again");
            Assert.Contains("The diagnosis code I10 is already in the list.", Assert.Single(Press(diagnosis.Control, "Save")));
            Assert.False(diagnosis.IsClosed);
        }
    }

    /// <summary>A workers' compensation office needs a name; a user role needs a dashboard type.</summary>
    [Fact]
    public void RequiredFields()
    {
        using (var tasks = new Tasks(new WorkersCompContactArea(), new SecurityArea()))
        {
            GenericTaskController office = Open(tasks, "Workers Comp Contact Detail", new SimpleDetailParameters(-1, false));
            // An office saved with nothing typed shows no dialog; the error goes to its message
            // panel instead.
            Assert.Empty(Press(office.Control, "Save"));
            Assert.False(office.IsClosed);
            Assert.Equal("Sorry, you must specify an office name.", Field<MessagePanel>(office.Control, "_messagePanel").Message);

            GenericTaskController role = Open(tasks, "User Role Detail Task", new SimpleDetailParameters(-1, false));
            Type(Field<TextBox>(role.Control, "_general.UserRoleName"), "Temporary staff");
            // A role with a name but no dashboard type shows one Validation Error dialog.
            Assert.Equal("Validation Error: Please select a dashboard type", Assert.Single(Press(role.Control, "Save")));
            Assert.False(role.IsClosed);
        }
    }
}
