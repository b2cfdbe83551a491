using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.BrokerServer.Implementation;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.General;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Xunit;
using static AdminTests;

/// <summary>
/// The medical office: the calendar's jobs (appointments, time blocks, recurrences, reasons and
/// locations) and its home pages, in the broker stand-in's practice opened as the program opens it
/// (PracticeSection). The stand-in's practice holds no licensed software feature, so every calendar task
/// (each carries its feature restriction) is refused there; the rules its screens hold are tested
/// over the records the appointment broker answers.
/// </summary>
public class CalendarTests
{
    public CalendarTests()
    {
        Session.SignIn();
    }

    private static GeneralParameters Parameters(params object[] pairs)
    {
        GeneralParameters parameters = new GeneralParameters();
        for (int i = 0; i < pairs.Length; i += 2)
            parameters.Add((string)pairs[i], pairs[i + 1]);
        return parameters;
    }

    /// <summary>
    /// Each calendar job, from the menus and from the screens that ask for it: nothing opens, since
    /// each task's feature restriction is refused for the practice.
    /// </summary>
    [Theory]
    [InlineData("appointments")]
    [InlineData("time blocks")]
    [InlineData("recurrences")]
    [InlineData("reasons")]
    [InlineData("locations")]
    public void CalendarJobsAreRefusedWithoutTheirFeatures(string job)
    {
        var menus = new Dictionary<string, string[]>
        {
            { "appointments", new[] { "&New Appointment...", "&Find Appointment...", "&Daily Calendar", "Wee&kly Calendar", "&Workweek Calendar", "&Monthly Calendar", "&Print Encounter Forms" } },
            { "time blocks", new[] { "Daily &Timeblock Calendar", "Week&ly Timeblock Calendar", "Workw&eek Timeblock Calendar" } },
            { "recurrences", new string[0] },
            { "reasons", new[] { "Appointment &Reasons" } },
            { "locations", new[] { "&Daily Calendar" } },
        };
        var requests = new Dictionary<string, TaskRequest[]>
        {
            { "appointments", new[] { new TaskRequest("Appointment Selector", Parameters("Practice ID", Session.PracticeId, "Search Criteria", new SearchCriteria())) } },
            { "time blocks", new[] { new TaskRequest("Timeblock Detail", Parameters("TimeblockID", 1, "Editing", true)) } },
            // an occurrence of the weekly staff meeting and of the morning clinic, opened from the calendar
            { "recurrences", new[] { new TaskRequest("Appointment Details", Parameters("AppointmentID", 3, "Editing", true, "Recurring", true, "StartDate", new DateTime(2024, 1, 23, 12, 0, 0), "EndDate", new DateTime(2024, 1, 23, 13, 0, 0))),
                new TaskRequest("Timeblock Detail", Parameters("TimeblockID", 1, "Editing", true, "Recurring", true, "StartDate", new DateTime(2024, 1, 16, 8, 0, 0))) } },
            { "reasons", new[] { new TaskRequest("Appointment Reason Details", new SimpleDetailParameters(1, true)) } },
            // the service locations a practice's time block takes appointments at
            { "locations", new[] { new TaskRequest("Timeblock Detail", Parameters("TimeblockID", 1, "Editing", true)) } },
        };

        PracticeController practice = PracticeSection.Open();
        practice.CloseAllTasks();
        int before = practice.TaskList.Count;
        foreach (string menu in menus[job])
            Dialogs.Answer(DialogResult.OK, () => practice.Shortcuts.First(s => s.Text == menu).Invoke());
        foreach (TaskRequest request in requests[job])
            Dialogs.Answer(DialogResult.OK, () => practice.SwitchTo(request));

        Assert.Equal(before, practice.TaskList.Count);
        Assert.DoesNotContain(practice.TaskList, t => t.Task.GetType().Namespace == typeof(AppointmentsArea).Namespace);
        foreach (Type task in typeof(AppointmentsArea).Assembly.GetTypes().Where(t => t.Namespace == typeof(AppointmentsArea).Namespace && t.IsDefined(typeof(TaskNameAttribute), false)))
        {
            var restriction = (SoftwareFeatureRestrictionAttribute)Attribute.GetCustomAttribute(task, typeof(SoftwareFeatureRestrictionAttribute));
            if (restriction != null)
                Assert.Equal(SoftwareFeatureAction.ActionType.ExcludedHidden, practice.SoftwareFeatures.CheckFeature(restriction).Action);
        }
    }

    /// <summary>
    /// The page's browser reports a link the user clicked (the browser stand-ins show no page to
    /// click on); true when the task handled it.
    /// </summary>
    private static bool Click(Control page, string link)
    {
        var handler = (LinkClickedHandler)typeof(GenericHtmlControl).GetField("LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
        return handler(link);
    }

    /// <summary>The page's data: the "links" rows the home page is drawn from, by id.</summary>
    private static Dictionary<string, XmlElement> Links(GenericTaskController home)
    {
        XmlDocument data = ((GenericHtmlControl)home.Control).TransformData;
        return data.SelectNodes("/dashboard/links").Cast<XmlElement>().ToDictionary(l => l["id"].InnerText);
    }

    /// <summary>
    /// The medical office's practice home: its to-do list from the dashboard broker and its
    /// workflow links, which open their tasks. The to-do rows of unlicensed features (scheduled
    /// appointments, draft, rejected and mobile encounters) are left out.
    /// </summary>
    [Fact]
    public void MedicalOfficePracticeHome()
    {
        PracticeHomeTask home = Assert.IsType<PracticeHomeTask>(PracticeSection.Start("Medical Office Practice Home", null));
        Assert.Equal("Practice Home", home.Title);

        Dictionary<string, XmlElement> links = Links(home);
        DataTable toDo = BrokerFactory.GetDashboardBroker().GetDashboardMedicalOffice(Session.PracticeId, SystemSettingsController.UserId).ToDoList;
        foreach (string id in new[] { "newpatient", "findpatient", "scheduleappointment", "dailycalendar", "newencounter", "practicesettings" })
            Assert.Equal("workflow", links[id]["section"].InnerText);
        Assert.Equal((bool)toDo.Select("TodoType = 'NeedProviders'")[0]["Show"], links.ContainsKey("enterproviders"));
        foreach (string unlicensed in new[] { "scheduledappointments", "draftencounters", "rejectedencounters", "mobileencounters" })
            Assert.False(links.ContainsKey(unlicensed));

        Assert.True(Click(home.Control, "section:findpatient"));
        Ui.WaitFor(() => PracticeSection.Open().CurrentTask.Task is PatientBrowserTaskController);
    }

    /// <summary>
    /// The medical office's practice selection lists the customer's practices; choosing one
    /// closes the page.
    /// </summary>
    [Fact]
    public void MedicalOfficePracticeSelection()
    {
        MedicalOfficeHomeTask selection = Assert.IsType<MedicalOfficeHomeTask>(PracticeSection.Start("MedicalOffice Home", null));
        Assert.Equal("Select Practice to Open", selection.Title);

        XmlDocument data = ((IHtmlControl)selection.Control).TransformData;
        Assert.Equal(Session.PracticeName, data.SelectSingleNode("//PRACTICES[PracticeID='1']/Name").InnerText);

        Assert.False(Click(selection.Control, "companysettings:"));
        Assert.True(Click(selection.Control, "practice://1/"));
        Assert.True(selection.IsClosed);
    }

    /// <summary>
    /// The recurrence rules of the appointment screens, over the weekly staff meeting the broker
    /// holds: its summary, its last occurrence, its first, and the errors of incomplete patterns.
    /// </summary>
    [Fact]
    public void RecurrenceRules()
    {
        DataSet detail = BrokerFactory.GetAppointmentBroker().GetAppointmentDetail(3, Session.PracticeId).Data;
        DataRow meeting = detail.Tables["Appointment"].Rows[0];
        DataRow weekly = detail.Tables["AppointmentRecurrence"].Rows[0];
        DateTime start = (DateTime)meeting["StartDate"];

        // every Tuesday, twelve times from Tuesday 16 January 2024
        Assert.Empty(AppointmentHelper.GetRecurrenceErrors(weekly, start));
        Assert.Equal(new DateTime(2024, 4, 2, 12, 0, 0), AppointmentHelper.GetEndDateFromOccurrences(start, start, weekly));
        Assert.Equal(start.Date, AppointmentHelper.GetStartDateFromRecurrence(start, weekly));
        weekly["RangeEndDate"] = new DateTime(2024, 4, 2);
        Assert.StartsWith("Occurs every Tuesday effective " + start.ToShortDateString() + " until " + new DateTime(2024, 4, 2).ToShortDateString(), AppointmentHelper.CreateRecurrenceString(meeting, weekly));

        // every other week on Monday and Thursday: the first is the Thursday after a Tuesday start
        weekly["WeeklyNumWeeks"] = 2;
        weekly["WeeklyOnTuesday"] = false;
        weekly["WeeklyOnMonday"] = weekly["WeeklyOnThursday"] = true;
        weekly["RangeEndOccurrences"] = 3;
        Assert.Equal(new DateTime(2024, 1, 18), AppointmentHelper.GetStartDateFromRecurrence(start, weekly));
        Assert.Equal(new DateTime(2024, 2, 1, 12, 0, 0), AppointmentHelper.GetEndDateFromOccurrences(start, start, weekly));

        // no day, no count, an end before the start: the pattern is refused and the dates kept
        weekly["WeeklyOnMonday"] = weekly["WeeklyOnThursday"] = false;
        weekly["RangeEndOccurrences"] = DBNull.Value;
        Assert.Equal(new[] { "When choosing weekly recurrences you need to select at least one day for the recurrence.", "You need to enter the number of occurrences." },
            AppointmentHelper.GetRecurrenceErrors(weekly, start));
        Assert.Equal(start, AppointmentHelper.GetEndDateFromOccurrences(start, start, weekly));
        Assert.Equal("", AppointmentHelper.CreateRecurrenceString(meeting, weekly));
        weekly["WeeklyOnFriday"] = true;
        weekly["RangeType"] = AppointmentHelper.RangeEndByDate;
        weekly["RangeEndDate"] = start.AddDays(-1);
        Assert.Equal(new[] { "The recurrence end date has to be after the start date." }, AppointmentHelper.GetRecurrenceErrors(weekly, start));

        // day 31 of every month from Wednesday 10 April 2024, a 30-day month: the first is 30 April;
        // with no end, a count left from an earlier choice does not move the end
        weekly["Type"] = AppointmentHelper.TypeMonthly;
        weekly["MonthlyType"] = AppointmentHelper.MonthlyTypeDayXOfMonth;
        weekly["MonthlyNumMonths"] = 1;
        weekly["MonthlyDayOfMonth"] = 31;
        weekly["RangeType"] = AppointmentHelper.RangeNoEndDate;
        weekly["RangeEndOccurrences"] = 3;
        Assert.Equal(new DateTime(2024, 4, 30), AppointmentHelper.GetStartDateFromRecurrence(new DateTime(2024, 4, 10, 12, 0, 0), weekly));
        Assert.Equal(start, AppointmentHelper.GetEndDateFromOccurrences(new DateTime(2024, 4, 30, 12, 0, 0), start, weekly));
    }

    /// <summary>
    /// A new appointment of Marcus Bell's made recurring from its Recurrence... button (daily,
    /// every day, ending after 3) is saved with its recurrence, and the calendar's answer holds
    /// its three occurrences. A slip typed after its end time leaves the end as it was.
    /// </summary>
    [Fact]
    public void RecurringAppointmentIsSavedWithItsOccurrences()
    {
        DateTime start = new DateTime(2024, 3, 4, 14, 0, 0);
        using (Tasks tasks = new Tasks(new AppointmentsArea(Session.PracticeId)))
        {
            GenericTaskController task = tasks.Start("Appointment Details", Parameters("Editing", false, "StartDate", start, "DefaultServiceLocationID", 1,
                "AppointmentResourceTypeID", 1, "ResourceID", 2, "ResourceDisplayName", "Marcus Bell, PA-C"));
            Field<RadioButton>(task, "_appointmentControl._generalControl.OtherAppointmentRadioButton").Checked = true;
            Field<TextBox>(task, "_appointmentControl._generalControl.SubjectText").Text = "Inventory count";
            Norvavo.Windows.Forms.TimePicker end = Field<Norvavo.Windows.Forms.TimePicker>(task, "_appointmentControl._generalControl.EndTimePicker");
            end.Date = start.AddMinutes(30);
            end.Controls.OfType<ComboBox>().Single().Text = "2:30 PMM";   // a slip of the keys after the time
            Assert.Equal(start.AddMinutes(30), end.Date);
            Ui.Find<Button>(task.Control, "Recurrence...").PerformClick();
            Field<RadioButton>(task, "_appointmentControl._recurrenceControl.Daily").Checked = true;
            Field<RadioButton>(task, "_appointmentControl._recurrenceControl.DailyEveryXDays").Checked = true;
            Field<TextBox>(task, "_appointmentControl._recurrenceControl.DailyNumDays").Text = "1";
            Field<RadioButton>(task, "_appointmentControl._recurrenceControl.EndAfter").Checked = true;
            Field<TextBox>(task, "_appointmentControl._recurrenceControl.Occurrences").Text = "3";
            Ui.Validate(task.Control);

            Assert.Empty(Dialogs.Answer(DialogResult.OK, () => Ui.Find<SaveButton>(task.Control, "Save").PerformClick()));
            Assert.True(task.IsClosed);
        }

        DataTable dates = new DataTable();
        dates.Columns.Add("StartDate", typeof(DateTime));
        dates.Columns.Add("EndDate", typeof(DateTime));
        dates.Rows.Add(start.Date, start.Date.AddDays(7));
        DataTable found = BrokerFactory.GetAppointmentBroker().GetAppointmentsByDate(Session.PracticeId, 1, 2, -1, dates, false, false, false).Data.Tables["Appointment"];
        Assert.Equal(new[] { start, start.AddDays(1), start.AddDays(2) }, found.Select("Subject = 'Inventory count'", "StartDate").Select(r => (DateTime)r["StartDate"]).ToArray());
    }

    /// <summary>
    /// A new time block drawn on the calendar from 8:00 to 9:30 opens with that end.
    /// </summary>
    [Fact]
    public void NewTimeblockOpensWithItsEnd()
    {
        DateTime start = new DateTime(2024, 3, 6, 8, 0, 0);
        using (Tasks tasks = new Tasks(new AppointmentsArea(Session.PracticeId)))
        {
            GenericTaskController task = tasks.Start("Timeblock Detail", Parameters("Editing", false, "StartDate", start, "EndDate", start.AddMinutes(90),
                "AppointmentResourceTypeID", 1, "ResourceID", 1, "ResourceDisplayName", "Ellen Harper"));
            Assert.Equal(start.AddMinutes(90), Field<Norvavo.Windows.Forms.TimePicker>(task, "_detailControl._general.EndTimePicker").Date);
        }
    }

    /// <summary>
    /// A new appointment's patient picked with Patient... in the patient selector shows, with the
    /// patient's case, before it is saved.
    /// </summary>
    [Fact]
    public void NewAppointmentShowsThePickedPatientAndCase()
    {
        using (Tasks tasks = new Tasks(new AppointmentsArea(Session.PracticeId), new PatientsArea(Session.PracticeId)))
        {
            GenericTaskController task = tasks.Start("Appointment Details", Parameters("Editing", false, "StartDate", new DateTime(2024, 3, 5, 10, 0, 0)));
            Field<Button>(task, "_appointmentControl._generalControl.PatientButton").PerformClick();
            GenericTaskController selector = tasks.Manager.CurrentTask.Task;
            PagingGrid grid = ((AdvancedBrowserControl)selector.Control).Grid;
            DataRowView[] patients = Tasks.Rows(selector);
            grid.SelectedIndex = Array.FindIndex(patients, r => (int)r["PatientID"] == 1);
            Ui.Find<Button>(selector.Control, "OK").PerformClick();

            Assert.Equal("Mr. Thomas J Reyes", Field<Control>(task, "_appointmentControl._generalControl.PatientText").Text.Trim());
            Assert.Equal("Car accident 2023", Field<Control>(task, "_appointmentControl._generalControl.Case").Text);
        }
    }

    /// <summary>
    /// Print Encounter Forms for Monday 15 January 2024: the wizard's work, on a pool thread, makes
    /// the day's appointment batch as the signed-in user and prints its forms up to the printer
    /// (none is installed here: the printing controller keeps Mono's "No printers are installed"
    /// without showing it, as the wizard's last step asks whether the forms printed), then shows
    /// its last step on the window's thread.
    /// </summary>
    [Fact]
    public void EncounterFormsPrinted()
    {
        using (Tasks tasks = new Tasks(new AppointmentsArea(Session.PracticeId)))
        {
            GenericTaskController wizard = tasks.Start("Appointment Printing Wizard", new GeneralParameters());
            DataRow criteria = Field<DataTable>(wizard, "_printingParameters").Rows[0];
            criteria["StartDate"] = new DateTime(2024, 1, 15);
            criteria["EndDate"] = new DateTime(2024, 1, 15);
            // A provider without an encounter form is asked about: printing goes on.
            ClaimsFixture.Answer(DialogResult.No, () =>
            {
                Ui.Find<Button>(wizard.Control, "Print Encounter Forms").PerformClick();
                Ui.WaitFor(() => Ui.All<Button>(wizard.Control).Any(b => b.Text == "OK" && b.Visible));
            });
            Assert.True(Field<int>(wizard, "_batchID") > 0);
            Assert.Equal(Field<int>(wizard, "_totalDocuments"), Field<int>(wizard, "_currentDocument"));
            Assert.IsType<System.Drawing.Printing.InvalidPrinterException>(Assert.Single(Field<Dictionary<int, Exception>>(wizard, "_printingController._currentFormsExceptions")).Value);
            // The last step is made on the window's thread, which draws it.
            Assert.False(Ui.All<Button>(wizard.Control).First(b => b.Text == "OK").InvokeRequired);
        }
    }

    /// <summary>
    /// An appointment reason that no longer exists (removed since its list was shown): the
    /// broker's message is shown and no screen opens.
    /// </summary>
    [Fact]
    public void RemovedAppointmentReasonDoesNotOpen()
    {
        using (Tasks tasks = new Tasks(new AppointmentsArea(Session.PracticeId)))
        {
            GenericTaskController detail = null;
            Assert.Contains("The appointment reason no longer exists.", Assert.Single(Messages(DialogResult.OK, () => detail = tasks.Start("Appointment Reason Details", new SimpleDetailParameters(999, true)))));
            Assert.Null(detail);
            Assert.Empty(tasks.Manager.TaskList);
        }
    }

    /// <summary>
    /// A time block that no longer exists (removed since the calendar was drawn), opened alone and
    /// as one occurrence of its series, and a new time block whose blank record the broker refuses:
    /// each shows the broker's message and no screen opens.
    /// </summary>
    [Fact]
    public void TimeblockWhoseLoadFailsDoesNotOpen()
    {
        DateTime start = new DateTime(2024, 1, 16, 8, 0, 0);
        var opened = new[]
        {
            Tuple.Create(Parameters("TimeblockID", 999, "Editing", true, "Recurring", false), "The time block no longer exists."),
            Tuple.Create(Parameters("TimeblockID", 999, "Editing", true, "Recurring", true, "RecurrenceSeriesOpened", false, "StartDate", start, "EndDate", start.AddHours(4)), "The time block no longer exists."),
            Tuple.Create(Parameters("Editing", false, "StartDate", start, "EndDate", start.AddHours(1), "AppointmentResourceTypeID", 1, "ResourceID", 1), "The time block could not be made."),
        };
        BrokerFactory.SetInstance(new RefusingAppointmentBrokerFactory());
        try
        {
            using (Tasks tasks = new Tasks(new AppointmentsArea(Session.PracticeId)))
            {
                foreach (var open in opened)
                {
                    GenericTaskController detail = null;
                    Assert.Contains(open.Item2, Assert.Single(Messages(DialogResult.OK, () => detail = tasks.Start("Timeblock Detail", open.Item1))));
                    Assert.Null(detail);
                    Assert.Empty(tasks.Manager.TaskList);
                }
            }
        }
        finally
        {
            BrokerFactory.SetInstance(new LocalBrokerFactory());
        }
    }

    private sealed class RefusingAppointmentBrokerFactory : LocalBrokerFactory
    {
        public override IAppointmentBroker GetAppointmentBroker()
        {
            return new RefusingAppointmentBroker();
        }
    }

    /// <summary>The stand-in's appointment broker, refusing every new time block's blank record.</summary>
    private sealed class RefusingAppointmentBroker : AppointmentBroker, IAppointmentBroker
    {
        CreateServiceResponse IAppointmentBroker.CreateTimeblockDetail(int practiceID)
        {
            return new CreateServiceResponse(null, "The time block could not be made.");
        }
    }

    /// <summary>
    /// The daily calendar opens on today with its default resource, Marcus Bell; ticking Dr.
    /// Harper's box adds his column, which holds his appointment (and Bell's none); moved to an
    /// hour later in its details and saved, the appointment shows once, in his column, at its new
    /// time.
    /// </summary>
    [Fact]
    public void CalendarColumnsShowTheirOwnAppointments()
    {
        DateTime start = DateTime.Today.AddHours(9);
        int id = AddForFirstOpening(new { PracticeID = Session.PracticeId, AppointmentType = "O", Subject = "Chart review", ServiceLocationID = 1,
            StartDate = start, EndDate = start.AddMinutes(30), AppointmentConfirmationStatusCode = "S" }, 1);
        using (Tasks tasks = new Tasks(new AppointmentsArea(Session.PracticeId)))
        {
            GenericTaskController calendar = tasks.Start("Calendar");
            ListBoxSelector resources = Field<ListBoxSelector>(calendar, "_calendarControl._control.Resources");
            Infragistics.Win.UltraWinSchedule.UltraCalendarInfo info = Field<Infragistics.Win.UltraWinSchedule.UltraCalendarInfo>(calendar, "_calendarControl._control.CalendarInfo");
            ResourceInfo bell = (ResourceInfo)resources.CheckedItems[0];
            int harper = Enumerable.Range(0, resources.Items.Count).Single(i => ((ResourceInfo)resources.Items[i].Value).AppointmentResourceTypeID == 1 && ((ResourceInfo)resources.Items[i].Value).ResourceID == 1);
            // A click on the item's box: the list marks the click, then the box changes.
            resources.SelectedIndex = harper;
            typeof(ListBoxSelector).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(resources, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
            resources.SetItemChecked(harper, true);

            Func<Infragistics.Win.UltraWinSchedule.Appointment[]> review = () => info.Appointments.Where(a => a.Subject.StartsWith("Chart review")).ToArray();
            Assert.Equal(new[] { bell, resources.Items[harper].Value }, info.Owners.Where(o => o.Visible).Select(o => o.Tag).ToArray());
            Assert.Same(resources.Items[harper].Value, Assert.Single(review()).Owner.Tag);

            GenericTaskController details = tasks.Start("Appointment Details", Parameters("AppointmentID", id, "Editing", true, "Recurring", false));
            Field<Norvavo.Windows.Forms.TimePicker>(details, "_appointmentControl._generalControl.EndTimePicker").Date = start.AddMinutes(90);
            Field<Norvavo.Windows.Forms.TimePicker>(details, "_appointmentControl._generalControl.StartTimePicker").Date = start.AddHours(1);
            Assert.Empty(Dialogs.Answer(DialogResult.OK, () => Ui.Find<SaveButton>(details.Control, "Save").PerformClick()));
            Assert.True(details.IsClosed);

            Infragistics.Win.UltraWinSchedule.Appointment moved = Assert.Single(review());
            Assert.Same(resources.Items[harper].Value, moved.Owner.Tag);
            Assert.Equal(start.AddHours(1), moved.StartDateTime);
        }
    }

    /// <summary>
    /// Run Batch Eligibility Check... on today, which holds Grace Lindqvist's appointment with Marcus
    /// Bell under her Default Case: the day's batch (that provider and case) reaches the eligibility
    /// service (the host's stand-in), the program answers that it was received, and the calendar,
    /// refreshed, reads her appointment as eligible.
    /// </summary>
    [Fact]
    public void BatchEligibilityCheckSendsTheDaysAppointments()
    {
        PracticeSection.Open();
        PublicDirectoryServiceRepository.SetOverrides(new Dictionary<string, string> { { "EligibilityService", Store.ServiceAddress("EligibilityService") } });
        DateTime start = DateTime.Today.AddHours(13).AddMinutes(30);
        // The calendar as first opened: Marcus Bell's column.
        int id = AddForFirstOpening(new { PracticeID = Session.PracticeId, AppointmentType = "P", PatientID = 2, PatientCaseID = 3, ServiceLocationID = 1,
            StartDate = start, EndDate = start.AddMinutes(15), AppointmentConfirmationStatusCode = "S" }, 2);
        using (Tasks tasks = new Tasks(new AppointmentsArea(Session.PracticeId)))
        {
            GenericTaskController calendar = tasks.Start("Calendar");
            var appointments = Field<Dictionary<ResourceInfo, NorvavoAppointments>>(calendar, "_appointments");
            Func<NorvavoAppointmentBase> visit = () => appointments.Values.SelectMany(Entries).Single(a => a.ID == id);
            Assert.Null(visit().EligibilityStatus);

            Assert.Equal(new[] { "Eligibility Batch Received" },
                Dialogs.Answer(DialogResult.OK, () => Field<MenuItem>(calendar, "_calendarControl._runBatchEligibilityCheckMenuItem").PerformClick()));
            Ui.Find<Button>(calendar.Control, "Refresh").PerformClick();
            Assert.Equal(EligibilityStatus.Eligible, visit().EligibilityStatus);
        }
    }

    /// <summary>
    /// Adds an appointment with one provider (by ResourceID) as its resource, and has the calendar
    /// open as it first does: no resources saved from an earlier one.
    /// </summary>
    private static int AddForFirstOpening(object appointment, int providerID)
    {
        int id = Store.Add("Appointment", appointment);
        Store.Add("AppointmentDetailResource", new { PracticeID = Session.PracticeId, AppointmentID = id, AppointmentResourceTypeID = 1, ResourceID = providerID });
        CalendarSettings saved = CalendarSettings.Load(Session.PracticeId);
        saved.Resources = new List<AppointmentResourceSetting>();
        saved.Save();
        return id;
    }

    /// <summary>
    /// The calendar's saved settings outlast a start at which another program held the settings
    /// file: they are read once it is free, and a change made then is saved beside them.
    /// </summary>
    [Fact]
    public void CalendarSettingsOutlastAStartWithTheFileHeld()
    {
        int practice = Session.PracticeId + 100;
        CalendarSettings settings = CalendarSettings.Load(practice);
        settings.ServiceLocationID = 2;
        settings.Resources.Clear();
        settings.Save();
        object local = Field<object>(UserPreferencesController.Preferences, "_local");
        string file = (string)local.GetType().GetProperty("SettingsFilePath", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(local);
        FieldInfo started = typeof(UserPreferencesController).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
        using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
        {
            started.SetValue(null, null);
            Assert.NotNull(UserPreferencesController.Preferences);
        }
        settings = CalendarSettings.Load(practice);
        settings.Resources.Add(new AppointmentResourceSetting { AppointmentResourceTypeID = 1, ResourceID = 2 });
        settings.Save();

        started.SetValue(null, null);
        settings = CalendarSettings.Load(practice);
        Assert.Equal(2, settings.ServiceLocationID);
        Assert.Equal(2, Assert.Single(settings.Resources).ResourceID);
    }

    /// <summary>The entries a calendar collection holds, as the calendar walks them.</summary>
    private static List<NorvavoAppointmentBase> Entries(NorvavoAppointments appointments)
    {
        var entries = new List<NorvavoAppointmentBase>();
        foreach (NorvavoAppointmentBase entry in appointments)
            entries.Add(entry);
        return entries;
    }

    /// <summary>
    /// The calendar's entries for a day, made from the appointment broker's answer: one per
    /// appointment and resource, patient appointments named by their patient, each day loaded once,
    /// a second load of the same rows adding nothing.
    /// </summary>
    [Fact]
    public void CalendarEntriesFromTheBroker()
    {
        DateTime day = new DateTime(2024, 1, 15);
        DataTable dates = new DataTable();
        dates.Columns.Add("StartDate", typeof(DateTime));
        dates.Columns.Add("EndDate", typeof(DateTime));
        dates.Rows.Add(day, day);
        DataSet data = BrokerFactory.GetAppointmentBroker().GetAppointmentsByDate(Session.PracticeId, 1, 1, -1, dates, false, false, true).Data;
        DataHelper.EnsureNameAvailable(data.Tables["Patient"].DefaultView, "PatientName", DataHelper.NameExpression);
        DataHelper.EnsureNameAvailable(data.Tables["Doctors"].DefaultView, "Name", DataHelper.DoctorNameExpression);

        ResourceInfo harper = new ResourceInfo("Ellen Harper", 1, 1);
        NorvavoAppointments calendar = new NorvavoAppointments(new NorvavoAppointmentFactory());
        calendar.AddAppointments(data.Tables["Appointment"], day, day, harper);
        calendar.AddAppointments(data.Tables["Appointment"], day, day, harper);

        NorvavoAppointmentBase visit = Assert.Single(Entries(calendar));
        Assert.Equal(1, visit.ID);
        Assert.Equal("P", visit.AppointmentType);
        Assert.Equal(new DateTime(2024, 1, 15, 9, 0, 0), visit.StartDate);
        Assert.Equal(visit.StartDate.ToUniversalTime(), visit.StartDateTime);
        Assert.Contains("Reyes", visit.AppointmentTextAbbreviated);
        Assert.Contains("Office visit", visit.AppointmentText);
        Assert.Equal(Color.FromArgb(-4144960), visit.Color);
        Assert.Same(harper, visit.Resource);

        Assert.True(calendar.CheckForDatesLoaded(day, day.AddHours(12)));
        Assert.False(calendar.CheckForDatesLoaded(day, day.AddDays(1)));
        Assert.Single(calendar.GetAppointmentsByDate(day.AddHours(9), day.AddHours(10)));
        Assert.Empty(calendar.GetAppointmentsByDate(day.AddHours(9).AddMinutes(15), day.AddHours(10)));
        calendar.ClearAppointments();
        Assert.Equal(0, calendar.Count);
        Assert.False(calendar.CheckForDatesLoaded(day, day));
    }

    /// <summary>
    /// The time blocks the calendar draws behind a resource's appointments, with their legend: one
    /// item per distinct block, the legend asking for a redraw once per change.
    /// </summary>
    [Fact]
    public void TimeblocksAndTheirLegend()
    {
        DataTable dates = new DataTable();
        dates.Columns.Add("StartDate", typeof(DateTime));
        dates.Columns.Add("EndDate", typeof(DateTime));
        dates.Rows.Add(new DateTime(2024, 1, 15), new DateTime(2024, 1, 17));
        DataTable blocks = BrokerFactory.GetAppointmentBroker().GetTimeblocksByDate(Session.PracticeId, 1, 1, dates, false).Data.Tables["Timeblock"];

        var legend = new SortedDictionary<TimeblockLegendItem, TimeblockLegendItem>();
        NorvavoLegendTimeblocks timeblocks = new NorvavoLegendTimeblocks(new NorvavoTimeblockFactory(), legend);
        Assert.True(timeblocks.RequiresRefresh);
        Assert.False(timeblocks.RequiresRefresh);
        timeblocks.AddAppointments(blocks, new DateTime(2024, 1, 15), new DateTime(2024, 1, 17), new ResourceInfo("Ellen Harper", 1, 1));

        // the morning clinic, every weekday: Monday to Wednesday
        Assert.Equal(3, timeblocks.Count);
        Assert.All(Entries(timeblocks), b => Assert.True(b.RecurringAppointment));
        Assert.Equal(new[] { "1-" + new DateTime(2024, 1, 15).ToShortDateString(), "1-" + new DateTime(2024, 1, 16).ToShortDateString(), "1-" + new DateTime(2024, 1, 17).ToShortDateString() },
            Entries(timeblocks).Select(b => b.UniqueID).OrderBy(u => u).ToArray());
        Assert.Equal("Morning clinic", Assert.Single(legend).Key.Name);
        Assert.True(timeblocks.RequiresRefresh);

        timeblocks.RemoveAppointment(Entries(timeblocks)[0].UniqueID);
        Assert.Single(legend);
        Assert.False(timeblocks.RequiresRefresh);
        timeblocks.ClearAppointments();
        Assert.Empty(legend);
        Assert.True(timeblocks.RequiresRefresh);
    }
}
