using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Implementation;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Windows.Tasks;
using Xunit;
using static AdminTests;

/// <summary>
/// The report viewer over the broker stand-in's records: a report from the Reports menu with its
/// dates, a saved report opened from the saved reports page, and the closing date that ends a
/// report's date range. Each report is computed by the stand-in (ReportBroker) from the seeded
/// payments: 100.00 from the insurance on 2024-02-05 and a 25.00 copay on 2024-01-15.
/// </summary>
public class ReportTests
{
    public ReportTests()
    {
        PracticeSection.Open();
    }

    /// <summary>The report's page once the viewer has rendered it (the file it shows).</summary>
    private static string Page(GenericTaskController viewer)
    {
        string shown = null;
        Ui.WaitFor(() => (shown = Field<string>(viewer, "_tempReportFile")) != "" && File.Exists(shown));
        return File.ReadAllText(shown);
    }

    /// <summary>The Total row's cell of the report's page, by column (0 is the row's label).</summary>
    private static string Total(string page, int column)
    {
        string row = page.Substring(page.IndexOf("<tr><td>Total</td>", StringComparison.Ordinal));
        return row.Split(new[] { "<td" }, StringSplitOptions.None)[column + 1].Split('>')[1].Split('<')[0];
    }

    /// <summary>The report as the Reports menu starts it, with the dates a drill-down passes.</summary>
    private static GenericTaskController Report(string menu, DateTime begin, DateTime end)
    {
        PracticeController practice = PracticeSection.Open();
        TaskRequest request = (TaskRequest)practice.Shortcuts.First(s => s.Text == menu).Tag;
        var menuParameters = (GeneralParameters)request.Parameters;
        var parameters = new GeneralParameters();
        parameters.Add("ReportId", menuParameters["ReportId"]);
        parameters.Add("ReportName", menuParameters["ReportName"]);
        parameters.Add("ReportOverrideParameters", new Hashtable { { "BeginDate", begin }, { "EndDate", end } });
        GenericTaskController viewer = PracticeSection.Start(request.TaskName, parameters);
        Assert.NotNull(viewer);
        return viewer;
    }

    /// <summary>The report viewer the program has just opened, shown: its title, and its page.</summary>
    private static string OpenedReport(string title)
    {
        GenericTaskController viewer = PracticeSection.Open().CurrentTask.Task;
        PracticeSection.Show(viewer);
        Assert.Equal(title, viewer.Title);
        return Page(viewer);
    }

    /// <summary>The payments report over 2024: its total is the seeded payments' sum.</summary>
    [Fact]
    public void PaymentsReportTotalsTheSeededPayments()
    {
        GenericTaskController viewer = Report("Payments Summary", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
        Assert.Equal("Payments Summary", viewer.Title);
        string page = Page(viewer);
        Assert.Equal("2", Total(page, 2));
        Assert.Equal("125.00", Total(page, 3));
        decimal seeded = Store.Copy("PAYMENT", Store.Eq("PracticeID", Session.PracticeId)).Rows.Cast<System.Data.DataRow>().Sum(r => (decimal)r["PaymentAmount"]);
        Assert.Equal(seeded.ToString("#,0.00"), Total(page, 3));
    }

    /// <summary>
    /// A saved report ("Insurance payments of 2024") opened from the saved reports page runs with
    /// its parameters: the insurance payment only.
    /// </summary>
    [Fact]
    public void SavedReportOpensWithItsParameters()
    {
        PracticeController practice = PracticeSection.Open();
        practice.CloseAllTasks();
        practice.Shortcuts.First(s => s.Text == "Sa&ved Reports").Invoke();
        GenericTaskController saved = practice.CurrentTask.Task;
        Assert.Equal("SavedReportsTask", saved.GetType().Name);
        dynamic page = Field<object>(saved, "_detail");
        Assert.Empty(Messages(DialogResult.OK, () => page.Browser.Navigate("http://127.0.0.1/task/report-customization/1")));

        string shown = OpenedReport("Payments Summary");
        Assert.Contains("<td>Insurance</td>", shown);
        Assert.DoesNotContain("<td>Patient</td>", shown);
        Assert.Equal("100.00", Total(shown, 3));

        // Saved without parameters, with a timeframe: it opens as of today; so does one whose
        // report has a blank parameter column, as stored data may hold.
        int blank = Store.Add("REPORT", new { ReportCategoryID = 0, Name = "Payments, no parameters", TaskName = "Report V2 Viewer", ReportConfigID = 1, ReportPartitionID = 1, ReportPath = "/Payments Summary", ReportParameters = "", V3ReportId = 0 });
        foreach (var (reportId, title) in new[] { (4, "A/R Aging Summary"), (blank, "Payments, no parameters") })
        {
            int id = Store.Add("REPORTCUSTOMIZATION", new { PracticeID = Session.PracticeId, UserID = Store.Value("REPORTCUSTOMIZATION", 1, "UserID"), ReportId = reportId, Name = "As of today", ParametersJson = "", Timeframe = "Today" });
            practice.CloseAllTasks();
            practice.Shortcuts.First(s => s.Text == "Sa&ved Reports").Invoke();
            page = Field<object>(practice.CurrentTask.Task, "_detail");
            Assert.Empty(Messages(DialogResult.OK, () => page.Browser.Navigate("http://127.0.0.1/task/report-customization/" + id)));
            Assert.Contains("<tr><td>Total</td>", OpenedReport(title));
            Store.Delete("REPORTCUSTOMIZATION", id);
        }
        Store.Delete("REPORT", blank);
    }

    /// <summary>
    /// A/R Aging Summary from the Reports menu: its Date:, Today by default, ends with today's
    /// last second (not tomorrow's last but one).
    /// </summary>
    [Fact]
    public void DateOfTodayRunsToTheEndOfToday()
    {
        TaskRequest request = (TaskRequest)PracticeSection.Open().Shortcuts.First(s => s.Text == "A/R Aging Summary").Tag;
        GenericTaskController viewer = PracticeSection.Start(request.TaskName, request.Parameters);
        var date = Ui.All<Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls.ReportDateSetting>(viewer.Control).Single(d => d.ParameterName == "AsOfDate");
        Assert.Equal(DateTime.Today.AddDays(1).AddSeconds(-1), date.Value);
    }

    /// <summary>
    /// A report whose definition gives its dates' defaults as a number ("2", FirstOfMonth) and a
    /// name in lower case ("today") opens with those dates: From the first of the month, To the
    /// end of today.
    /// </summary>
    [Fact]
    public void DateDefaultsByNumberOrLowerCaseNameOpen()
    {
        int id = Store.Add("REPORT", new { ReportCategoryID = 0, Name = "Payments, plain dates", TaskName = "Report V2 Viewer", ReportConfigID = 1, ReportPartitionID = 1, ReportPath = "/Payments Summary", ReportParameters = "<parameters refreshOnParameterChange=\"false\"><basicParameters><basicParameter type=\"Date\" parameterName=\"BeginDate\" text=\"From:\" default=\"2\" /><basicParameter type=\"Date\" parameterName=\"EndDate\" text=\"To:\" default=\"today\" /></basicParameters><extendedParameters /></parameters>", V3ReportId = 0 });
        try
        {
            var parameters = new GeneralParameters();
            parameters.Add("ReportId", id);
            parameters.Add("ReportName", "Payments, plain dates");
            GenericTaskController viewer = PracticeSection.Start("Report V2 Viewer", parameters);
            Assert.NotNull(viewer);
            var dates = Ui.All<Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls.ReportDateSetting>(viewer.Control).ToDictionary(d => d.ParameterName, d => d.Value);
            Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), dates["BeginDate"]);
            Assert.Equal(DateTime.Today.AddDays(1).AddSeconds(-1), dates["EndDate"]);
        }
        finally
        {
            Store.Delete("REPORT", id);
        }
    }

    /// <summary>
    /// A report's dates end at the practice's report closing date: a range past it is corrected
    /// to end there (and the viewer says so), so only the payments up to it are counted.
    /// </summary>
    [Fact]
    public void DateRangePastTheClosingDateIsCorrected()
    {
        Store.Update("PRACTICE", Store.Eq("PracticeID", Session.PracticeId), new { MedicalOfficeReportMaxDate = new DateTime(2024, 1, 31) });
        try
        {
            GenericTaskController viewer = Report("Payments Summary", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
            string page = Page(viewer);
            Assert.Equal("25.00", Total(page, 3));
            Assert.Contains("adjusted to end on the Report Closing Date", Field<object>(viewer, "_reportViewer").GetType().GetProperty("ErrorMessage").GetValue(Field<object>(viewer, "_reportViewer")).ToString());
        }
        finally
        {
            Store.Update("PRACTICE", Store.Eq("PracticeID", Session.PracticeId), new { MedicalOfficeReportMaxDate = DBNull.Value });
        }
    }

    /// <summary>
    /// Grace Lindqvist's screen, Reports... > Patient Balance Detail opens the report for her: her
    /// 99203 claim of $110.00, none of Thomas Reyes's.
    /// </summary>
    [Fact]
    public void PatientScreenOpensThePatientsReport()
    {
        GenericTaskController patient = PracticeSection.Start("Patient Detail", new SimpleDetailParameters(2, true));
        MenuItem item = Field<ContextMenu>(patient.Control, "_printPatientReportsContextMenu").MenuItems.Cast<MenuItem>().Single(i => i.Text == "Patient Balance Detail");
        Assert.Empty(Messages(DialogResult.OK, item.PerformClick));
        string page = OpenedReport("Patient Balance Detail");
        Assert.Contains("<td>99203</td>", page);
        Assert.DoesNotContain("99214", page);
        Assert.Equal("110.00", Total(page, 4));
    }

    /// <summary>
    /// Print... asks for the printer and the pages in the print dialog, then has the stand-in
    /// render the report's pages for the printer (blank EMF pages, one here) and hands them to the
    /// PrintDocument. No printer is installed here, so the program shows that in its error dialog
    /// and doesn't crash.
    /// </summary>
    [Fact]
    public void PrintShowsThePrintDialogAndSaysNoPrinterIsInstalled()
    {
        GenericTaskController viewer = Report("Payments Summary", new DateTime(2024, 1, 1), new DateTime(2024, 12, 31));
        Page(viewer);
        // A browser engine would say the page has loaded, which enables the buttons; Mono has none.
        WebBrowser browser = Field<WebBrowser>(viewer, "_reportViewer._htmlControl");
        Button print = Ui.Find<Button>(viewer.Control, "Print...");
        // Sent until the viewer, its page written, takes it.
        Ui.WaitFor(() =>
        {
            typeof(WebBrowser).GetMethod("OnNavigated", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(browser, new object[] { new WebBrowserNavigatedEventArgs(new Uri(Field<string>(viewer, "_tempReportFile"))) });
            return print.Enabled;
        });

        var shown = Messages(DialogResult.OK, () =>
        {
            print.PerformClick();
            Ui.WaitFor(() => Field<object>(viewer, "_printing") != null && Field<int>(viewer, "_printing._currentPrintingPage") > 0 && !Field<BackgroundWorker>(viewer, "_reportingPrintingAsync").IsBusy);
        });
        Assert.Equal(2, shown.Count);
        Assert.StartsWith("Print:", shown[0]);
        Assert.Contains("No printers are installed.", shown[1]);
        Assert.Single(Field<byte[][]>(viewer, "_printing._renderedReport"));
        Assert.Equal(1, Field<System.Drawing.Printing.PrintDocument>(viewer, "_printing._pd").PrinterSettings.ToPage);
    }
}
