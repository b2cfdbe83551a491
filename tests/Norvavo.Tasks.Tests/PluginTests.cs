using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Host;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Xunit;

// The report menus are kept in a folder named by the entry assembly's title (the program's exe;
// here this test assembly, which the fixture makes the entry assembly).
[assembly: System.Reflection.AssemblyTitle("Norvavo.Tasks.Tests")]

/// <summary>
/// The seeded practice opened as the program opens it: the report menus brought up to date, the
/// practice section (PracticeController) made and its default task started, which opens the only
/// practice and registers its areas (their feature checks included); every message box it shows
/// is answered OK. The host's HTTP stand-ins (the document store) run on a free loopback port.
/// </summary>
static class PracticeSection
{
    private static PracticeController _practice;

    public static PracticeController Open()
    {
        Session.SignIn();
        if (_practice == null)
        {
            HttpStandIns.Start("http://127.0.0.1:0/");
            new ReportMenuConfig().UpdateReportMenuConfig();
            var setup = new XmlDocument();
            setup.LoadXml("<section default=\"\" />");
            Dialogs.Answer(DialogResult.OK, () =>
            {
                _practice = new PracticeController(setup.DocumentElement, Session.User, new ShortcutEntry("Open Practice...", null, Shortcut.None), delegate { });
                _practice.StartDefaultTask(false);
            });
        }
        return _practice;
    }

    /// <summary>
    /// Starts the task as a menu or screen asks for it; answers the task it started (shown on a
    /// form unless show is false), or null when the practice refused it.
    /// </summary>
    public static GenericTaskController Start(string taskName, ParametersObject parameters, bool show = true)
    {
        PracticeController practice = Open();
        practice.CloseAllTasks();
        int before = practice.TaskList.Count;
        Dialogs.Answer(DialogResult.OK, () => practice.SwitchTo(new TaskRequest(taskName, parameters)));
        if (practice.TaskList.Count == before || practice.CurrentTask.Name != taskName)
            return null;
        GenericTaskController task = practice.CurrentTask.Task;
        if (show)
            Show(task);
        return task;
    }

    /// <summary>
    /// Shows the task's screen on a form, which goes once the task has closed: under Mono every
    /// later dialog disables and enables each open form again.
    /// </summary>
    public static void Show(GenericTaskController task)
    {
        Form form = Ui.Show(task.Control);
        task.Unload += delegate { form.BeginInvoke((MethodInvoker)form.Dispose); };
    }
}

/// <summary>
/// To-do tasks (the Tasks menu), the patient account history plug-in and the HTML5 pages of the
/// Tasks menu, on the seeded practice.
/// </summary>
public class PluginTests
{
    private static DataRow Task(int taskId)
    {
        return BrokerFactory.GetTaskBroker().GetTask(taskId).Data.Tables["Task"].Rows.Cast<DataRow>().SingleOrDefault();
    }

    private static DataRow[] Saved(string subject)
    {
        return BrokerFactory.GetTaskBroker().GetTasks(Session.PracticeId, 3, 0, 0).Data.Tables[0].Select("Subject = '" + subject + "'");
    }

    /// <summary>New Task... as the Tasks menu starts it, with the subject typed.</summary>
    private static GenericTaskController NewTask(string subject)
    {
        GenericTaskController detail = PracticeSection.Start("User Task Detail", new SimpleDetailParameters(-1, false));
        Assert.NotNull(detail);
        Type(Named<TextBox>(detail.Control, "SubjectEdit"), subject);
        return detail;
    }

    /// <summary>Types the text into the field and leaves it, as a user tabbing on does.</summary>
    public static void Type(Control field, string text)
    {
        Enter(field, () => field.Text = text);
    }

    /// <summary>Goes to the field, changes it and leaves it (the change is then taken).</summary>
    private static void Enter(Control field, Action change)
    {
        field.FindForm().Activate();
        field.Focus();
        change();
        Application.DoEvents();
        field.FindForm().SelectNextControl(field, true, true, true, true);
        Application.DoEvents();
    }

    private static List<string> Save(GenericTaskController detail)
    {
        return Dialogs.Answer(DialogResult.OK, () => Ui.Find<Button>(detail.Control, "Save").PerformClick());
    }

    [Fact]
    public void NewTaskIsSavedWithItsSubjectAsNotStarted()
    {
        string subject = "Call back about the referral " + Guid.NewGuid().ToString("N");
        GenericTaskController detail = NewTask(subject);

        Save(detail);

        Assert.True(detail.IsClosed);
        DataRow saved = Saved(subject).Single();
        Assert.Equal(Session.PracticeId, saved["PracticeID"]);
        Assert.Equal("Not started", saved["TaskStatusDescription"]);
        Assert.Equal(DBNull.Value, saved["RecordTypeID"]);
    }

    [Fact]
    public void TaskAssignedByTheUsersNameIsSavedForThatUser()
    {
        string subject = "Scan the new insurance cards " + Guid.NewGuid().ToString("N");
        GenericTaskController detail = NewTask(subject);
        LookupBox assignedTo = Named<LookupBox>(detail.Control, "AssignedToEdit");

        Type(assignedTo, "Miller");
        Save(detail);

        Assert.Equal("Dana Miller", Saved(subject).Single()["UserName"]);
    }

    [Fact]
    public void CompletedTaskLeavesTheOpenTasksAndKeepsWhenItWasDone()
    {
        string subject = "Send the statement copy " + Guid.NewGuid().ToString("N");
        Save(NewTask(subject));
        int taskId = (int)Saved(subject).Single()["TaskID"];
        GenericTaskController detail = PracticeSection.Start("User Task Detail", new SimpleDetailParameters(taskId, true));
        ComboBox status = Named<ComboBox>(detail.Control, "StatusEdit");

        Enter(status, () => status.SelectedValue = 3);
        Save(detail);

        Assert.NotEqual(DBNull.Value, Task(taskId)["CompletedDate"]);
        Assert.Empty(BrokerFactory.GetTaskBroker().GetTasks(Session.PracticeId, 1, 0, 0).Data.Tables[0].Select("TaskID = " + taskId));
    }

    [Fact]
    public void TaskIsNotSavedWithoutASubjectOrWithAUserNobodyIsCalled()
    {
        GenericTaskController detail = NewTask("");
        LookupBox assignedTo = Named<LookupBox>(detail.Control, "AssignedToEdit");
        Type(assignedTo, "Nobody Here");

        Save(detail);

        Assert.False(detail.IsClosed);
        string shown = string.Join("\n", Ui.All<Label>(detail.Control).Where(l => l.Visible).Select(l => l.Text));
        Assert.Contains("Please specify Subject.", shown);
        Assert.Contains("The assigned to user was not found", shown);
        detail.Close();
    }

    [Fact]
    public void TaskRelatedToAPatientNeedsThePatientChosen()
    {
        GenericTaskController detail = NewTask("Check the address");
        ComboBox relatedTo = Named<ComboBox>(detail.Control, "RelatedToEdit");
        Enter(relatedTo, () => relatedTo.SelectedValue = 1);

        Save(detail);

        Assert.False(detail.IsClosed);
        Assert.Contains(Ui.All<Label>(detail.Control), l => l.Text.Contains("If this task is related to a patient, then you must select the patient by clicking the Patient... button."));
        detail.Close();
    }

    /// <summary>
    /// Related To: Patient, the record button, Thomas Reyes picked in Find Patient and OK: the
    /// record box shows his name and ID, and the task is saved related to him.
    /// </summary>
    [Fact]
    public void TaskRelatedToThePatientPickedInFindPatient()
    {
        string subject = "Ask about the new card " + Guid.NewGuid().ToString("N");
        GenericTaskController detail = NewTask(subject);
        ComboBox relatedTo = Named<ComboBox>(detail.Control, "RelatedToEdit");
        Enter(relatedTo, () => relatedTo.SelectedValue = 1);
        Named<Button>(detail.Control, "RecordIDButton").PerformClick();
        GenericTaskController selector = PracticeSection.Open().CurrentTask.Task;
        PracticeSection.Show(selector);
        DataRowView[] patients = Tasks.Rows(selector);
        ((NonSearchableBrowserControl)selector.Control).Grid.SelectedIndex = Array.FindIndex(patients, r => 1.Equals(r["PatientID"]));

        Assert.Empty(Dialogs.Answer(DialogResult.OK, () => Ui.Find<Button>(selector.Control, "OK").PerformClick()));
        string shown = Named<Control>(detail.Control, "RecordIDEdit").Text;
        Save(detail);

        Assert.Contains("Thomas J Reyes", shown);
        Assert.EndsWith("(1)", shown);
        DataRow saved = Saved(subject).Single();
        Assert.Equal(1, saved["RecordTypeID"]);
        Assert.Equal(1, saved["RecordID"]);
    }

    [Fact]
    public void FindTasksListsTheOpenTasksOfTheChosenUserAndDueDate()
    {
        string subject = "Follow up on the lab result " + Guid.NewGuid().ToString("N");
        Save(NewTask(subject));
        GenericTaskController browser = PracticeSection.Start("User Task Browser", new SimpleDetailParameters(-1, false));
        ComboBox due = Named<ComboBox>(browser.Control, "DueDateEdit"), user = Named<ComboBox>(browser.Control, "AssignedToUserEdit");

        DataRowView[] todayOrOverdue = Tasks.Rows(browser);
        DataRowView[] allOpen = Tasks.Rows(browser, () => due.SelectedValue = 5);
        DataRowView[] anybodys = Tasks.Rows(browser, () => user.SelectedValue = 0);

        Assert.DoesNotContain(todayOrOverdue, r => subject.Equals(r["Subject"]));
        Assert.Contains(allOpen, r => subject.Equals(r["Subject"]));
        Assert.All(allOpen, r => Assert.Equal(DBNull.Value, r["UserID"]));
        Assert.Contains(anybodys, r => "Dana Miller".Equals(r["UserName"]));
        Assert.All(anybodys, r => Assert.NotEqual("Completed", r["TaskStatusDescription"]));
    }

    /// <summary>
    /// The Find Task bar as the program's window shows it: put into the content area already
    /// shown, which docks it once it is in.
    /// </summary>
    [Fact]
    public void FindTasksBarLeavesAssignedToAndFindNowClearOfLookFor()
    {
        GenericTaskController browser = PracticeSection.Start("User Task Browser", new SimpleDetailParameters(-1, false), false);
        var content = new ContentController();
        using (Ui.Show(content.Content))
        {
            content.SetControl("Find Task", browser.Control);
            FindControl bar = Ui.All<FindControl>(browser.Control).Single();
            ComboBox user = Named<ComboBox>(bar, "AssignedToUserEdit");
            Button findNow = Named<Button>(bar, "_findNow");

            Assert.InRange(bar.LookFor.Right, 0, user.Left - 1);
            Assert.InRange(findNow.Left, user.Right, bar.Width - findNow.Width);
            browser.Close();
        }
    }

    /// <summary>
    /// The Find Task bar keeps its filters and buttons where they are after a dialog (Delete
    /// answered No), and finds by them.
    /// </summary>
    [Fact]
    public void FindTasksBarKeepsItsFiltersAfterADialog()
    {
        string subject = "Renew the lease " + Guid.NewGuid().ToString("N");
        Save(NewTask(subject));
        GenericTaskController browser = PracticeSection.Start("User Task Browser", new SimpleDetailParameters(-1, false));
        FindControl bar = Ui.All<FindControl>(browser.Control).Single();
        ComboBox due = Named<ComboBox>(bar, "DueDateEdit");
        Control[] placed = { Named<ComboBox>(bar, "AssignedToUserEdit"), due, Named<Button>(bar, "_findNow"), Named<Button>(bar, "_showAll") };
        System.Drawing.Rectangle[] before = placed.Select(c => c.Bounds).ToArray();
        DataRowView[] open = Tasks.Rows(browser, () => due.SelectedValue = 5);
        ((NonSearchableBrowserControl)browser.Control).Grid.SelectedIndex = Array.FindIndex(open, r => subject.Equals(r["Subject"]));

        Assert.Single(Dialogs.Answer(DialogResult.No, () => Ui.Find<Button>(browser.Control, "Delete").PerformClick()));

        Assert.Equal(before, placed.Select(c => c.Bounds).ToArray());
        Assert.Contains(Tasks.Rows(browser, () => Ui.Find<Button>(bar, "&Find Now").PerformClick()), r => subject.Equals(r["Subject"]));
        browser.Close();
    }

    /// <summary>View Patient Account as the Patients menu starts it, with the patient's name or id typed.</summary>
    private static Control PatientAccount(string name)
    {
        Control account = PracticeSection.Start("Patient History", new GeneralParameters()).Control;
        Type(Ui.All<LookupBox>(account).First(), name);
        return account;
    }

    private static T Named<T>(Control root, string name) where T : Control
    {
        return Ui.All<T>(root).Single(c => c.Name == name);
    }

    [Fact]
    public void PatientAccountShowsThePatientsTransactions()
    {
        Control account = PatientAccount("Reyes");

        DataRowView[] rows = ((DataView)Ui.All<GridBasic>(account).Single().DataSource).Cast<DataRowView>().ToArray();
        Assert.NotEmpty(rows);
        Assert.Contains(rows, r => "Encounter".Equals(r["Type"]));
    }

    /// <summary>
    /// A case picked in the account view shows its primary policy: plan, number and start date
    /// (Grace Lindqvist's default case).
    /// </summary>
    [Fact]
    public void PickedCaseShowsItsPrimaryPolicy()
    {
        Control account = PatientAccount("2");
        ComboBox cases = Named<ComboBox>(account, "PatientCase");
        Assert.Empty(Dialogs.Answer(DialogResult.OK, () => PaymentTests.Pick(cases, "Default Case (Commercial)")));
        Assert.Equal("Prairie Health Mutual HMO, #PHM551903, " + new DateTime(2023, 7, 1).ToShortDateString(), Named<Label>(account, "PrimaryInsurance").Text);
    }

    /// <summary>
    /// Leaving the patient box again, as a click on the case list does, keeps the list clicked.
    /// </summary>
    [Fact]
    public void CaseListStaysWhenThePatientBoxIsLeft()
    {
        Control account = PatientAccount("Reyes");
        ComboBox cases = Named<ComboBox>(account, "PatientCase");
        Enter(Ui.All<LookupBox>(account).First(), delegate { });
        Assert.False(cases.IsDisposed);
    }

    [Fact]
    public void NoteAddedForTheStatementIsKeptAndAnEmptyNoteIsRefused()
    {
        Control account = PatientAccount("2");
        string note = "Called about the balance " + Guid.NewGuid().ToString("N");
        Named<Button>(account, "AddNote").PerformClick();
        Named<CheckBox>(account, "AddNoteToStatementCheckBox").Checked = true;

        List<string> refused = Dialogs.Answer(DialogResult.OK, () => Named<Button>(account, "OkAddNote").PerformClick());
        Named<TextBox>(account, "Note").Text = note;
        Named<Button>(account, "OkAddNote").PerformClick();

        Assert.Single(refused);
        Assert.Equal(note, Named<Label>(account, "StatementNote").Text);
        Assert.Equal(note, BrokerFactory.GetPatientBroker().GetPatientHistoryDetail(2, false).Data.Tables[0].Rows[0]["LastPatientStatementNotes"]);
    }

    [Fact]
    public void NewMessagePageOpensInTheBrowserThroughTheSignOnLink()
    {
        var parameters = new GeneralParameters();
        parameters.Add("CreateNewMessageWithtoutReference", true);
        GenericTaskController messages = PracticeSection.Start("messages-task", parameters);
        GenericHtml5Control browser = Ui.All<GenericHtml5Control>(messages.Control).Single();
        string address = null;
        browser.BeforeBrowse += (sender, request, type, redirect) => { address = request.Url; return false; };

        // New Message... chosen again: the running page is signed on to and sent to a new message.
        PracticeSection.Open().SwitchTo(new TaskRequest("messages-task", parameters));

        // The web apps' address as the service registry gave it when first asked (HttpBase then).
        string webApps;
        Assert.True(Norvavo.Superbill.Windows.Tasks.ServiceRegistryRepository.GetInstance().TryGetCachedServiceEndpoint("GalvatronWebappBase", out webApps));
        Assert.StartsWith(webApps + "login-ui/api/Login/sso?accessToken=", address);
        Assert.EndsWith("&pm=True&redirectTo=%2Fmessages-ui%2F%23%2Fnewmessage", address);
    }
}
