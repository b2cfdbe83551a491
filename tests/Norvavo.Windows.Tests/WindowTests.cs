/*
 * A MainController subclass captures the WindowController it creates and gives it an empty menu
 * bar and toolbar setup. The tests then check that the window shows its section's current task,
 * that the header's close picture closes that task, and that a key press on the form runs a
 * matching shortcut. Raise calls a control's protected On* method by reflection, matching its
 * single parameter to the event args' runtime type, to stand in for real input. The last tests
 * change the static AppearanceManager strings and check how rebranding reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Xunit;

public class WindowTests
{
    const string Setup = "<app><menubar/><toolbar/></app>";

    class Main : MainController
    {
        public WindowController Window;
        /// <summary>
        /// Each new window gets its setup here, before any shortcuts can be assigned to its menus.
        /// </summary>
        protected override void OnWindowCreated(WindowController window)
        {
            Window = window;
            window.Configuration = Xml.Of(Setup);
        }
        public void Open(GenericSectionController section) { AddRunningSection(section, new Log()); }
    }

    class Box : TextBox, IShortcutControl
    {
        /// <summary>
        /// A control of this type declares Ctrl+D, so an entry bound to typeof(Box) can be matched
        /// to it.
        /// </summary>
        public Shortcut AttachedShortcut { get { return Shortcut.CtrlD; } }
    }

    static void Raise(Control control, string method, EventArgs e)
    {
        control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });
    }

    /// <summary>
    /// The window shown for the section holds the current task's control. After a switch, the old
    /// control is removed from its parent and the new one is placed on the same form, while the
    /// sidebar lists both running tasks.
    /// </summary>
    [Fact]
    public void MainWindowShowsTheCurrentTaskOfItsSection()
    {
        var section = TaskTests.Section();
        section.StartDefaultTask();
        var first = section.CurrentTask.Task;
        var main = new Main();
        main.Open(section);
        var form = main.Window.Window;

        Assert.Same(form, main.Windows.Single());
        Assert.Same(form, first.Control.FindForm());
        Assert.True(first.Control.Visible);

        section.SwitchTo(new TaskRequest("Echo Task") { Parameters = new Key("b") });
        Assert.Null(first.Control.Parent);
        Assert.Same(form, section.CurrentTask.Task.Control.FindForm());
        Assert.Equal(2, main.Window.Sidebar.Windows.Length);
        form.Hide();
    }

    /// <summary>
    /// The header's first PictureBox acts as the close button. Clicking it closes the task on
    /// screen (second) with a Cancel result, and the earlier task is shown again on the same form.
    /// </summary>
    [Fact]
    public void TitleBarCloseButtonClosesTheShownTaskAsCancelled()
    {
        var section = TaskTests.Section();
        section.StartDefaultTask();
        var first = section.CurrentTask.Task;
        section.SwitchTo(new TaskRequest("Echo Task") { Parameters = new Key("b") });
        var second = section.CurrentTask.Task;
        var main = new Main();
        main.Open(section);

        var title = main.Window.Content.Content.Controls[0].Controls.OfType<HeaderPanel>().Single();
        Raise(title.Controls.OfType<PictureBox>().First(), "OnClick", EventArgs.Empty);

        Assert.True(second.IsClosed);
        Assert.Equal(DialogResult.Cancel, second.DialogResult);
        Assert.Same(main.Window.Window, first.Control.FindForm());
        main.Window.Window.Hide();
    }

    /// <summary>
    /// A plain entry always runs on Ctrl+D. An entry bound to Box runs only when the Box on the
    /// window is enabled. KeyEventArgs.Handled is true exactly when the command ran.
    /// </summary>
    [Theory]
    [InlineData(false, true, true)]
    [InlineData(true, true, true)]
    [InlineData(true, false, false)]
    public void HotkeyOnTheWindowRunsItsCommand(bool forControl, bool controlEnabled, bool runs)
    {
        var window = new WindowController();
        window.Init(new Log());
        window.Configuration = Xml.Of(Setup);
        int calls = 0;
        EventHandler handler = delegate { calls++; };
        window.Menus.ApplicationShortcuts = new List<ShortcutEntry> {
            forControl ? new ShortcutEntry(handler, Shortcut.CtrlD, typeof(Box)) : new ShortcutEntry("Duplicate", handler, Shortcut.CtrlD) };
        window.SetControl("Task", new Box { Enabled = controlEnabled }, new GenericTaskController());
        window.Window.Show();

        var key = new KeyEventArgs(Keys.Control | Keys.D);
        Raise(window.Window, "OnKeyDown", key);

        Assert.Equal(runs ? 1 : 0, calls);
        Assert.Equal(runs, key.Handled);
        window.Window.Hide();
    }

    /// <summary>
    /// An empty name and the product's own default name both count as not rebranded; any other name
    /// counts as rebranded.
    /// </summary>
    [Theory]
    [InlineData("", false)]
    [InlineData("Norvavo Practice Manager", false)]
    [InlineData("Acme Clinic", true)]
    public void OwnApplicationNameMeansRebranded(string name, bool rebranded)
    {
        AppearanceManager.Strings["application.name"] = name;
        Assert.Equal(rebranded, AppearanceManager.IsRebranded);
    }

    /// <summary>
    /// Rebranding replaces the product name, both contact addresses and the phone number, and
    /// leaves other text untouched. An empty short name falls back to the full application name.
    /// RebrandString uses the full name.
    /// </summary>
    [Theory]
    [InlineData("", "Acme Clinic: help@acme.test, pay@acme.test, 1-800-ACME; see norvavo.com")]
    [InlineData("Acme", "Acme: help@acme.test, pay@acme.test, 1-800-ACME; see norvavo.com")]
    public void RebrandingReplacesNameContactsAndPhone(string shortName, string expected)
    {
        AppearanceManager.Strings["application.name"] = "Acme Clinic";
        AppearanceManager.Strings["application.name.short"] = shortName;
        AppearanceManager.Strings["application.support.email"] = "help@acme.test";
        AppearanceManager.Strings["application.billing.email"] = "pay@acme.test";
        AppearanceManager.Strings["application.support.phone"] = "1-800-ACME";

        Assert.Equal(expected, AppearanceManager.RebrandStringWithShortName(
            "NORVAVO: support@company.example, billing@company.example, (555) 010-0142; see norvavo.com"));
        Assert.StartsWith("Acme Clinic:", AppearanceManager.RebrandString("Norvavo:"));
    }
}
