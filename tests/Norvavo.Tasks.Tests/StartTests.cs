using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Windows.EvroZo;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Forms.Administration;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Xunit;

/// <summary>
/// The start (part 013): the splash's steps (update check, sign-in, access and time-zone checks)
/// run by its StateManager against the broker stand-in, then the main window built from the
/// application setup.
/// </summary>
public class StartTests
{
    /// <summary>
    /// Runs the splash's StateManager, its controls hosted as the splash hosts them, and signs in
    /// on its sign-in screen. Returns the captions of the message boxes answered OK.
    /// </summary>
    private static List<string> Splash(string password, out NorvavoAppController.StateManager splash)
    {
        Session.EntryAssembly();
        // Main's default appearance (the application's name, icon and logos), set before the splash.
        typeof(NorvavoAppController).GetMethod("ConfigureDefaultAppearance", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null, EventArgs.Empty });
        BrokerFactory.SetInstance(new LocalBrokerFactory());
        var states = new NorvavoAppController.StateManager();
        bool exited = false;
        List<string> messages;
        using (var form = new Form { Width = 500, Height = 300, ShowInTaskbar = false })
        {
            states.ControlChanged += delegate { form.Controls.Clear(); form.Controls.Add(states.Control); };
            states.Exited += delegate { exited = true; };
            form.Show();
            states.Run();
            Ui.WaitFor(() => states.Control is LoginSplashControl);
            var login = (LoginSplashControl)states.Control;
            login.Username = Session.User;
            login.Password = password;
            messages = Dialogs.Answer(DialogResult.OK, () => Ui.Find<Button>(login, "Sign In").PerformClick());
        }
        splash = states;
        Assert.Equal(password == Session.Password, exited);
        return messages;
    }

    /// <summary>
    /// Signs in on the splash and, as Main goes on, opens the practice's main window: the
    /// application controller makes the main controller, which opens it for the signed-in user.
    /// </summary>
    private static Form MainWindow()
    {
        NorvavoAppController.StateManager splash;
        // Billing is unpaid: the past-due notice shows once.
        Assert.Equal(new[] { "Sign In" }, Splash(Session.Password, out splash));
        Assert.Equal(DialogResult.OK, splash.Result);

        Assert.Empty(Dialogs.Answer(DialogResult.OK, () => new NorvavoAppController()));
        // The last one: the window this sign-in opened.
        return Application.OpenForms.Cast<Form>().Last(f => f.Text == Session.PracticeName + " ID: 0001 - Norvavo");
    }

    /// <summary>The items the captions name, each in the one before (the first on the bar), all shown.</summary>
    private static void Shown(ToolStrip bar, params string[] captions)
    {
        ToolStripItemCollection items = bar.Items;
        foreach (string caption in captions)
        {
            ToolStripItem item = items.Cast<ToolStripItem>().Single(i => i.Text.Replace("&", "") == caption);
            Assert.True(item.Available, caption);
            items = item is ToolStripDropDownItem ? ((ToolStripDropDownItem)item).DropDownItems : null;
        }
    }

    [Fact]
    public void SignedInTheMainWindowOpensWithTheSetupsMenus()
    {
        Form window = MainWindow();
        string[] menus = Ui.All<MenuStrip>(window).SelectMany(m => m.Items.Cast<ToolStripItem>()).Select(i => i.Text).ToArray();
        Assert.Equal(new[] { "Practice", "Patients", "Appointments", "Encounters", "Insurance", "Documents", "Tasks", "Reports", "Settings", "Window", "Help" },
            menus.Select(m => m.Replace("&", "")).Take(11));
        window.Hide();
    }

    [Fact]
    public void TheSetupShowsThePlacesOfTheUserRoleAndClearinghouseReportScreens()
    {
        Form window = MainWindow();
        MenuStrip menus = Ui.All<MenuStrip>(window).Single();
        ToolStrip toolbar = menus.Parent.Controls.OfType<ToolStrip>().Single(s => !(s is MenuStrip));
        Shown(menus, "Help", "Discontinued Screens", "Settings", "Other Lists", "User Roles...");
        Shown(menus, "Help", "Discontinued Screens", "Settings", "Other Lists", "New User Role...");
        Shown(menus, "Insurance", "Manage Clearinghouse Reports...");
        Shown(toolbar, "User Roles...");
        Shown(toolbar, "New User Role...");
        window.Hide();
    }

    /// <summary>
    /// The tool bar's patient lookup, built from the setup: a last name typed and Enter opens
    /// that patient, and so does a patient ID.
    /// </summary>
    [Fact]
    public void ToolbarLookupOpensThePatientTyped()
    {
        NorvavoAppController.StateManager splash;
        Splash(Session.Password, out splash);
        Dialogs.Answer(DialogResult.OK, () => new NorvavoAppController());
        Form window = Application.OpenForms.Cast<Form>().Last(f => f.Visible && f.Text.StartsWith(Session.PracticeName));
        ComboBox lookup = Ui.All<ToolStrip>(window).SelectMany(s => s.Items.OfType<ToolStripComboBox>()).Single().ComboBox;
        foreach (var typed in new[] { Tuple.Create("Reyes", "Thomas"), Tuple.Create("2", "Grace") })
        {
            lookup.Text = typed.Item1;
            typeof(ComboBox).GetMethod("OnTextUpdate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lookup, new object[] { EventArgs.Empty });
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lookup, new object[] { new KeyEventArgs(Keys.Enter) });
            Ui.WaitFor(() => Ui.All<PatientDetailGeneral>(window).Any(p => p.Visible && p.GeneralInfoCtrl.FullName.FirstName == typed.Item2));
        }
        window.Hide();
    }

    /// <summary>
    /// The sign-in as Main shows it, in its splash in the default appearance: "Username:" white on
    /// the sign-in's black, as About and the lock screen show theirs.
    /// </summary>
    [Fact]
    public void SignInShowsItsLabelsWhiteOnBlack()
    {
        Session.EntryAssembly();
        typeof(NorvavoAppController).GetMethod("ConfigureDefaultAppearance", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null, EventArgs.Empty });
        BrokerFactory.SetInstance(new LocalBrokerFactory());
        using (SplashScreenController splash = NorvavoAppController.CreateSplashScreenController())
        {
            var states = new NorvavoAppController.StateManager();
            splash.StateManager = states;
            // Shown as ShowDialog shows it (not waiting for it to close): its steps start on Load.
            Form form = AdminTests.Field<Form>(splash, "_form");
            form.ShowInTaskbar = false;
            form.Show();
            Ui.WaitFor(() => states.Control is LoginSplashControl);
            Label label = Ui.All<Label>(states.Control).Single(l => l.Text == "Username:");
            Assert.Equal(Color.White, label.ForeColor);
            Assert.Equal(Color.Black, label.Parent.BackColor);
        }
    }

    /// <summary>
    /// The window's Exit when its close is refused (a screen that keeps its unsaved changes): the
    /// window stays, and so does the application.
    /// </summary>
    [Fact]
    public void ExitRefusedKeepsTheApplicationOpen()
    {
        var window = new NorvavoWindowController();
        bool exit = false;
        window.Closing += (sender, e) => e.Cancel = true;
        window.ExitApplication += delegate { exit = true; };
        typeof(NorvavoWindowController).GetMethod("Practice_Exit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, EventArgs.Empty });
        Assert.False(exit);
    }

    [Fact]
    public void WrongPasswordStopsAtTheSplash()
    {
        NorvavoAppController.StateManager splash;
        Assert.Equal(new[] { "Sign In Error" }, Splash("not the password", out splash));
        Assert.Equal(DialogResult.Cancel, splash.Result);
        Assert.IsType<LoginSplashControl>(splash.Control);
    }
}
