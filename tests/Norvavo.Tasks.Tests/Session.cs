using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Security;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Forms.Administration;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// BrokerFactory, the signed-in session and the settings controllers are process-wide: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestFramework("WindowThreadTestFramework", "Norvavo.Tasks.Tests")]

/// <summary>
/// Runs the tests on one thread, as the program runs its screens on its window thread. Under Mono
/// the windows a thread makes, and all that a WindowsFormsSynchronizationContext is given (the
/// background loads' results), answer only to the first thread that made one; xunit would go on
/// with the next test on whichever pool thread ended the last one's background work.
/// </summary>
public class WindowThreadTestFramework : XunitTestFramework
{
    public WindowThreadTestFramework(IMessageSink messageSink) : base(messageSink)
    {
    }

    protected override ITestFrameworkExecutor CreateExecutor(AssemblyName assemblyName)
    {
        return new Executor(assemblyName, SourceInformationProvider, DiagnosticMessageSink);
    }

    private class Executor : XunitTestFrameworkExecutor
    {
        public Executor(AssemblyName assemblyName, ISourceInformationProvider sourceInformationProvider, IMessageSink diagnosticMessageSink)
            : base(assemblyName, sourceInformationProvider, diagnosticMessageSink)
        {
        }

        /// <summary>Runs the tests on a new window thread, pumping its messages until they are done.</summary>
        protected override void RunTestCases(IEnumerable<IXunitTestCase> testCases, IMessageSink executionMessageSink, ITestFrameworkExecutionOptions executionOptions)
        {
            var thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                using (var runner = new XunitTestAssemblyRunner(TestAssembly, testCases, DiagnosticMessageSink, executionMessageSink, executionOptions))
                {
                    Task<RunSummary> run = runner.RunAsync();
                    while (!((IAsyncResult)run).AsyncWaitHandle.WaitOne(10))
                        Application.DoEvents();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
        }
    }
}

/// <summary>
/// The seeded user of the broker server stand-in (stubs/BrokerServer/Implementation/BrokerData.txt),
/// signed in once per run as the program signs in: BrokerFactory on LocalBrokerFactory (the
/// stand-in's broker classes in this process), then LoginController's sign-in screen with the
/// name and password typed and Sign In pressed. It fills SystemSettingsController (user, customer,
/// permissions); the practice is then opened as PracticeController.StartPractice records it
/// (CurrentPracticeId and CurrentPracticeName). Call Session.SignIn() at the start of each test
/// (the test class constructor): it also puts the session back into the test's call context.
/// </summary>
public static class Session
{
    public const string User = "demo@lakeside.example", Password = "lakeside";
    public const int PracticeId = 1;
    public const string PracticeName = "Lakeside Family Practice";

    private static SecurityChecker.ContextSecurityData _session;

    public static void SignIn()
    {
        // The session is kept in the call context, which each test starts without: the one
        // signed in first is put back.
        var context = new RemotingSessionProvider();
        if (_session != null)
        {
            if (!context.HasSession())
                context.StoreEncodedSecuritySession(_session);
            return;
        }
        EntryAssembly();
        List<string> messages;
        LoginController login = Login(User, Password, out messages);
        Assert.True(login.Authenticated, "the seeded user is refused: " + string.Join(" / ", messages));
        SystemSettingsController.CurrentPracticeId = PracticeId;
        SystemSettingsController.CurrentPracticeName = PracticeName;
        _session = context.FetchEncodedSecuritySession();
    }

    /// <summary>
    /// The sign-in records the version of the entry assembly, which the program has and the test
    /// domain lacks: this test assembly is run as one (its Main does nothing).
    /// </summary>
    public static void EntryAssembly()
    {
        if (Assembly.GetEntryAssembly() == null)
            AppDomain.CurrentDomain.ExecuteAssembly(typeof(Session).Assembly.Location);
    }

    /// <summary>
    /// Signs in through a new LoginController as the splash screen does; every message box it
    /// shows (the past-due notice, a refusal) is answered OK and its caption returned.
    /// </summary>
    public static LoginController Login(string user, string password, out List<string> messages)
    {
        EntryAssembly();
        BrokerFactory.SetInstance(new LocalBrokerFactory());
        LoginController login = new LoginController { Blocking = true, ApplicationPermission = SecurityPermission.ViewPartiesInformation };
        LoginSplashControl screen = (LoginSplashControl)login.Control;
        screen.Username = user;
        screen.Password = password;
        using (Ui.Show(screen))
            messages = Dialogs.Answer(DialogResult.OK, () => Ui.Find<Button>(screen, "Sign In").PerformClick());
        return login;
    }
}

static class Program
{
    /// <summary>The entry point Session.EntryAssembly runs.</summary>
    static void Main()
    {
    }
}

/// <summary>
/// Answers the modal windows (message boxes, dialogs) an action opens, as a user would.
/// </summary>
public static class Dialogs
{
    /// <summary>
    /// Runs the action; each modal window it opens is closed with the answer. Returns the
    /// captions of the windows answered, in order (a window without one by its type name, e.g.
    /// ExceptionDialog).
    /// </summary>
    public static List<string> Answer(DialogResult answer, Action action)
    {
        List<string> captions = new List<string>();
        using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
        {
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    captions.Add(string.IsNullOrEmpty(form.Text) ? form.GetType().Name : form.Text);
                    form.DialogResult = answer;
                }
            };
            timer.Start();
            action();
            timer.Stop();
        }
        return captions;
    }
}

/// <summary>
/// Shows controls as the program's window does, and waits for work the screens do in the background.
/// </summary>
public static class Ui
{
    /// <summary>Hosts the control on a shown form; dispose the form when done.</summary>
    public static Form Show(Control control)
    {
        var form = new Form { Width = 900, Height = 650, ShowInTaskbar = false };
        control.Dock = DockStyle.Fill;
        form.Controls.Add(control);
        form.Show();
        Application.DoEvents();
        return form;
    }

    /// <summary>Pumps the window messages until the condition holds (at most thirty seconds: the machine may be busy).</summary>
    public static void WaitFor(Func<bool> condition)
    {
        DateTime end = DateTime.Now.AddSeconds(30);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "timed out");
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    /// <summary>
    /// Validates every field of the control's window, as focus leaving a field does: the fields'
    /// bindings write what was typed into their records.
    /// </summary>
    public static void Validate(Control control)
    {
        control.FindForm().ValidateChildren();
    }

    /// <summary>The controls of the type anywhere under the root, in order.</summary>
    public static IEnumerable<T> All<T>(Control root) where T : Control
    {
        foreach (Control child in root.Controls)
        {
            if (child is T)
                yield return (T)child;
            foreach (T found in All<T>(child))
                yield return found;
        }
    }

    /// <summary>The control of the type with the text, anywhere under the root.</summary>
    public static T Find<T>(Control root, string text) where T : Control
    {
        foreach (Control child in root.Controls)
        {
            if (child is T && child.Text == text)
                return (T)child;
            T found = Find<T>(child, text);
            if (found != null)
                return found;
        }
        return null;
    }
}

/// <summary>
/// The program's task manager with the areas registered: tasks start from a TaskRequest as the
/// menus and screens ask for them, and each new task's screen is shown.
/// </summary>
public sealed class Tasks : IDisposable
{
    public readonly TaskManager Manager = new TaskManager();
    private readonly List<Form> _forms = new List<Form>();

    public Tasks(params GenericAreaController[] areas)
    {
        // As on the program's window thread: background loads report back through the message loop.
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        foreach (GenericAreaController area in areas)
            Manager.RegisterArea(area);
        Manager.Updated += delegate
        {
            TaskDescription current = Manager.CurrentTask;
            if (current != null && current.Task.Control != null && current.Task.Control.Parent == null)
                _forms.Add(Ui.Show(current.Task.Control));
        };
    }

    /// <summary>Starts the task (or swaps to it when it runs) and answers the task now current.</summary>
    public GenericTaskController Start(string taskName, ParametersObject parameters = null)
    {
        Manager.SwitchTo(new TaskRequest(taskName, parameters));
        return Manager.CurrentTask == null ? null : Manager.CurrentTask.Task;
    }

    /// <summary>
    /// The rows a browser task (a BaseBrowserTaskController) shows once the query the action
    /// starts has come back; without an action, once its first load is done. The browsers load in
    /// the background and first show an empty table.
    /// </summary>
    public static DataRowView[] Rows(GenericTaskController browser, Action action = null)
    {
        PagingGrid grid = ((NonSearchableBrowserControl)browser.Control).Grid;
        object before = action == null ? null : grid.DataSource;
        if (action != null)
            action();
        Ui.WaitFor(() => grid.DataSource is DataTable && ((DataTable)grid.DataSource).TableName != "" && grid.DataSource != before);
        return ((DataTable)grid.DataSource).DefaultView.Cast<DataRowView>().ToArray();
    }

    public void Dispose()
    {
        // A screen left with changes (a test that failed midway) asks before it closes: it closes.
        foreach (TaskDescription running in Manager.TaskList.ToList())
            Dialogs.Answer(DialogResult.Yes, () => running.Task.Close());
        foreach (Form form in _forms)
            form.Dispose();
    }
}
