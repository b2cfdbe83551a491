using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.BrokerServer.Implementation;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients;
using Norvavo.Superbill.Windows.Tasks.Practice.Rcm;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Xunit;

/// <summary>
/// The practice's general tasks (home, checklist) and the revenue cycle work list, started through
/// their areas as the section's menus do, over the broker stand-in's practice.
/// </summary>
public class PracticeGeneralTests
{
    public PracticeGeneralTests()
    {
        Session.SignIn();
    }

    private static Tasks GeneralTasks()
    {
        GeneralArea general = new GeneralArea(Session.User, 1, null) { PracticeId = Session.PracticeId };
        return new Tasks(general, new PatientsArea(Session.PracticeId));
    }

    /// <summary>
    /// The page's browser reports a link the user clicked (the browser stand-in shows no page to
    /// click on); true when the task handled it.
    /// </summary>
    private static bool Click(Control page, string link)
    {
        var handler = (LinkClickedHandler)typeof(GenericHtmlControl).GetField("LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
        return handler(link);
    }

    [Fact]
    public void PracticeHome()
    {
        using (Tasks tasks = GeneralTasks())
        {
            GenericTaskController home = tasks.Start("Business Office Practice Home");
            Assert.IsType<PracticeHomeTaskController>(home);
            Assert.Equal("Practice Home", home.Title);
            Assert.False(home.Closeable);

            // The workflow's "Find Patient" link opens the patient browser.
            Assert.True(Click(home.Control, "section:findpatient"));
            Assert.IsType<PatientBrowserTaskController>(tasks.Manager.CurrentTask.Task);
        }
    }

    [Fact]
    public void PracticeChecklist()
    {
        using (Tasks tasks = GeneralTasks())
        {
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("PracticeID", Session.PracticeId);
            GenericTaskController checklist = tasks.Start("Practice Checklist", parameters);
            Assert.IsType<PracticeChecklistTask>(checklist);
            Assert.Equal("Practice Checklist", checklist.Title);
        }
    }

    [Fact]
    public void RevenueCycleWorkList()
    {
        using (Tasks tasks = new Tasks(new RcmArea(Session.PracticeId)))
        {
            GenericTaskController work = tasks.Start("rcm-task");
            Assert.IsType<RcmTask>(work);
            Assert.Equal("Outstanding Items Work List", work.Title);
        }
    }

    [Fact]
    public void OpenPractice()
    {
        // The practice section as the main window starts it (report menus first): the practice list, then the one
        // practice there is opened, with its areas and its home page, and no error shown.
        XmlDocument configuration = new XmlDocument();
        configuration.LoadXml("<section default=\"Business Office Select Practice Dashboard\" />");
        PracticeController practice = null;
        new ReportMenuConfig().UpdateReportMenuConfig();
        var shown = Dialogs.Answer(DialogResult.OK, () =>
        {
            practice = new PracticeController(configuration.DocumentElement, Session.User,
                new ShortcutEntry("&Open Practice...", delegate { }, Shortcut.None), delegate { });
            practice.StartDefaultTask(false);
        });
        try
        {
            Assert.Empty(shown);
            Assert.True(practice.PracticeLoaded);
            Assert.Equal(Session.PracticeId, SystemSettingsController.CurrentPracticeId);
            Assert.Contains(practice.TaskList, t => t.Task is PracticeHomeTaskController);

            practice.SwitchTo(new TaskRequest("Patient Browser"));
            Assert.IsType<PatientBrowserTaskController>(practice.CurrentTask.Task);
        }
        finally
        {
            practice.CloseAllTasks();
        }
    }

    /// <summary>
    /// The practice section started as in OpenPractice while the server refuses the current
    /// user's details: the error is shown once, and the practice still opens.
    /// </summary>
    [Fact]
    public void OpenPracticeWithTheCurrentUserRefused()
    {
        XmlDocument configuration = new XmlDocument();
        configuration.LoadXml("<section default=\"Business Office Select Practice Dashboard\" />");
        PracticeController practice = null;
        new ReportMenuConfig().UpdateReportMenuConfig();
        BrokerFactory.SetInstance(new RefusingSharedGeneralBrokerFactory());
        try
        {
            var shown = AdminTests.Messages(DialogResult.OK, () =>
            {
                practice = new PracticeController(configuration.DocumentElement, Session.User,
                    new ShortcutEntry("&Open Practice...", delegate { }, Shortcut.None), delegate { });
                practice.StartDefaultTask(false);
            });
            Assert.Contains("Unable to retrieve information about the current user.", Assert.Single(shown));
            Assert.True(practice.PracticeLoaded);
            Assert.Equal(Session.PracticeId, SystemSettingsController.CurrentPracticeId);
        }
        finally
        {
            BrokerFactory.SetInstance(new LocalBrokerFactory());
            if (practice != null)
                practice.CloseAllTasks();
        }
    }

    private sealed class RefusingSharedGeneralBrokerFactory : LocalBrokerFactory
    {
        public override ISharedGeneralBroker GetSharedGeneralBroker()
        {
            return new RefusingSharedGeneralBroker();
        }
    }

    /// <summary>The stand-in's shared general broker, refusing the current user's details.</summary>
    private sealed class RefusingSharedGeneralBroker : SharedGeneralBroker, ISharedGeneralBroker
    {
        QueryServiceResponse ISharedGeneralBroker.GetCurrentUser()
        {
            return new QueryServiceResponse(null, "The user could not be read.");
        }
    }
}
