using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Xunit;

/// <summary>
/// The practice's general tasks (home, help and support, referral, checklist), started through
/// the practice's general area as the section's menus do, over the broker stand-in's practice.
/// </summary>
public class PracticeGeneralTests
{
    public PracticeGeneralTests()
    {
        PracticeFixture.SignIn();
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

    /// <summary>
    /// Runs the action with the desktop's opener of web addresses (xdg-open) standing in: the
    /// addresses it was asked to open, in order.
    /// </summary>
    private static string[] Opened(Action action)
    {
        string folder = Path.Combine(Path.GetTempPath(), "norvavo-open-" + Guid.NewGuid());
        Directory.CreateDirectory(folder);
        string log = Path.Combine(folder, "opened.txt");
        string opener = Path.Combine(folder, "xdg-open");
        File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" >> '" + log + "'\n");
        Process.Start("chmod", "+x " + opener).WaitForExit();
        string path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
        try
        {
            action();
            Ui.WaitFor(() => File.Exists(log));
            return File.ReadAllLines(log);
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void HelpAndSupport()
    {
        using (Tasks tasks = GeneralTasks())
        {
            GenericTaskController help = null;
            string[] opened = Opened(() => help = tasks.Start("Help And Support", new GeneralParameters("url", "/articles/patients")));
            // The help site opens in the desktop's browser, signed in; the task closes at once.
            Assert.Null(help);
            Assert.Contains("/embed?Token=", Assert.Single(opened));
            Assert.EndsWith("&Redirect=/articles/patients", opened[0]);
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
}
