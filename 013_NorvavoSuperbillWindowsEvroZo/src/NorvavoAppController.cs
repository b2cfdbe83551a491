/*
 * Starts the desktop client and runs a sign-in splash sequence before the main application. Main
 * installs crash handlers and reads public-directory overrides from the command line. It then sets
 * up the skin, the CefSharp browser engine, TLS protocols, the remote broker and the default
 * appearance, and shows a splash dialog driven by the nested StateManager. StateManager runs, in
 * order, the update check, an optional download, login, the practice-management access check and
 * time-zone enforcement. Only when the splash dialog returns true does Main run the optional
 * terms-of-service step and then construct and run the app controller. The login step passes the
 * signed-in username to the constructor through the static _username field, so login must finish
 * before the controller is built.
 */
using CefSharp;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Skins;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Configuration;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Forms;
using Norvavo.Windows.UI.Controllers;
using Microsoft.Win32;
using PreferenceValue = Norvavo.Superbill.BrokerServer.Definition.PreferenceValue;
using System.Configuration;
using System.Net;
using Path=System.IO.Path;
using System.Security.Cryptography;


namespace Norvavo.Superbill.Windows.EvroZo
{
    /// <summary>
    /// Application controller whose static Main drives startup and whose instance supplies the
    /// concrete main controller and hands it the signed-in username.
    /// </summary>
    public class NorvavoAppController : Norvavo.Windows.UI.Controllers.AppController
    {
        #region Fields

        /// <summary>
        /// Feature key passed to CustomerSettingsController.IsFeatureEnabled; only when it is on
        /// does Main query the server for the terms-of-service check.
        /// </summary>
        private const string FEATURE_FLAG_TOS = "dark-feature.kmb-tos-update";
        /// <summary>
        /// Shared between the two classes: StateManager writes it on a successful login and the
        /// constructor reads it, so it stays empty if the controller is built before any login.
        /// </summary>
        private static string _username = "";
        /// <summary>
        /// Passed through RebrandString once, when the type is initialized; Main shows it only when
        /// startup throws the specific invalid-customer-database message.
        /// </summary>
        private static readonly string LockoutMessage = Norvavo.Windows.UI.Controllers.AppearanceManager.RebrandString("Sorry, your account has been locked.  Please contact Norvavo by phone at (555) 010-0199 or email accounting@vendor.example for more information.");
        /// <summary>
        /// Reset to the enum default at startup and then overwritten with whatever Run returns.
        /// </summary>
        private static Norvavo.Windows.UI.Controllers.ExitReason exitCode = default(Norvavo.Windows.UI.Controllers.ExitReason);

        #endregion

        #region "Shared Methods"
        /// <summary>
        /// The as-cast expects _mainController to be the instance CreateMainController returns; any
        /// other type yields null and the assignment below throws.
        /// </summary>
        public NorvavoAppController()
            : base()
        {
            var mainController = _mainController as NorvavoMainController;
            mainController.Username = _username;
        }

        /// <summary>
        /// Factory override, so the main controller the base works with is the subtype that carries
        /// the Username property.
        /// </summary>
        protected override Norvavo.Windows.UI.Controllers.MainController CreateMainController()
        {
            return new NorvavoMainController();
        }

        private static string GetCurrentPlatform()
        {
            // Pointer size gives the process bitness, not the OS bitness: a 32-bit process on
            // 64-bit Windows still gets "x86". The result names the subfolder InitializeCefSharp
            // falls back to.
            return IntPtr.Size == 8 ? "x64" : "x86";
        }


        /// <summary>
        /// Leaves the process-wide ServicePointManager default alone unless the client config opts
        /// in to a custom protocol set.
        /// </summary>
        private static void InitializeSecurityProtocol()
        {
            var config = PMClientSection.CurrentConfiguration;
            if (config.CustomizeTlsVersion)
            {
                // OR-combines every configured flag, e.g. Tls11 and Tls12 give Tls11 | Tls12.
                // Aggregate has no seed, so an empty list throws InvalidOperationException, which
                // reaches Main's catch block.
                ServicePointManager.SecurityProtocol = config.SupportedTlsVersions.OfType<SupportedTlsVersionElement>().Select(element => element.Value).Aggregate((combined, version) => combined | version);
            }
        }


        private static void InitializeCefSharp()
        {
            // CefSharp may be initialized only once per process, so a second call returns here and
            // ignores any changed settings.
            if (Cef.IsInitialized) return;

            CefSharp.WinForms.CefSettings settings = new CefSharp.WinForms.CefSettings();
            var cefConfig = PMClientSection.CurrentConfiguration.CefSharp;
            settings.LogFile = cefConfig.LogFile;
            settings.BrowserSubprocessPath = cefConfig.BrowserSubprocessPath;
            // When the configured path does not exist as given, it is retried under the bitness
            // folder, e.g. "Sub.exe" becomes "x64\Sub.exe"; the fallback path is not checked
            // again.
            if (!File.Exists(settings.BrowserSubprocessPath))
            {
                settings.BrowserSubprocessPath = string.Format("{0}\\{1}", GetCurrentPlatform(), cefConfig.BrowserSubprocessPath);
            }

            settings.LogSeverity = cefConfig.LogSeverity;

            // Copies each configured key/value pair into the Chromium command-line switches; a
            // missing collection adds nothing.
            if (cefConfig.CefCommandLineArgs != null)
            {
                foreach (CefSharpCommandLineElement item in cefConfig.CefCommandLineArgs.OfType<CefSharpCommandLineElement>())
                {
                    settings.CefCommandLineArgs.Add(item.Key, item.Value);
                }
            }

            // Both options are applied before Cef.Initialize below, since they only take effect if
            // set before the engine starts.
            if (cefConfig.EnableHighDPISupport) Cef.EnableHighDPISupport();
            if (cefConfig.DisableGpuAcceleration) settings.DisableGpuAcceleration();

            Cef.Initialize(settings);

        }

        /// <summary>
        /// Receives exceptions thrown on the UI thread; routing to it depends on the CatchException
        /// mode set at the start of Main.
        /// </summary>
        static void ApplicationOnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ShowExceptionDetails(e.Exception);
        }

        /// <summary>
        /// Receives exceptions from any thread; ExceptionObject is an object, so a non-Exception
        /// payload becomes null and is dropped by ShowExceptionDetails.
        /// </summary>
        static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            ShowExceptionDetails(e.ExceptionObject as Exception);
        }

        /// <summary>
        /// Both crash handlers funnel through here, so null and ContextNotSetException are filtered
        /// in one place before ExceptionHandler gets the rest.
        /// </summary>
        static void ShowExceptionDetails(Exception ex)
        {
            // don't report ContextNotSetException
            if (ex == null || ex is ContextNotSetException) return;

            Norvavo.Superbill.Windows.Tasks.ExceptionHandler.HandleException(ex);

        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {

            // The mode must be set before any window or control is created, and the handlers
            // attached before any work that could throw, which is why these lines come first.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += new ThreadExceptionEventHandler(ApplicationOnThreadException);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;

            try
            {
                // Accepts arguments of the form PublicDirectoryOverride.Name=Value, e.g.
                // "PublicDirectoryOverride.Files=abc" becomes key "Files", value "abc". Only the
                // text after the first '=' up to the next '=' is kept. An argument with no '=', or
                // a repeated name, throws, the catch below swallows it, and no overrides are set
                // at all.
                var publicDirectoryArgs = args
                .Where(arg => arg.StartsWith("PublicDirectoryOverride."))
                .Select(arg => arg.Replace("PublicDirectoryOverride.", ""))
                .ToDictionary(arg => arg.Split('=')[0], arg => arg.Split('=')[1]);
                PublicDirectoryServiceRepository.SetOverrides(publicDirectoryArgs);
            }
            catch
            {
                // do nothing
            }

            // The outer try/finally makes the global temp folder get disposed however startup
            // ends, including after the inner catch has handled an error.
            try
            {
                try
                {
                    Application.EnableVisualStyles();

                    // The custom skin assembly is registered before any form is created so the
                    // skin is available by the time the forms are created.
                    SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.NorvavoWinSkinv1).Assembly);

                    SDebug.InitFromConfigFile();
                    // Reset so a value from an earlier run in the same process cannot leak into
                    // this one.
                    NorvavoAppController.exitCode = default(Norvavo.Windows.UI.Controllers.ExitReason);

                    // CefSharp and TLS are set up before any broker call or browser-hosting
                    // control can be used.
                    InitializeCefSharp();
                    InitializeSecurityProtocol();
                    // Every later broker call in this file, from the terms-of-service query to the
                    // inventory upload, goes through the factory instance set here.
                    string hostname = System.Configuration.ConfigurationManager.AppSettings["RemoteHost"];
                    BrokerFactory.SetInstance(new RemoteBrokerFactory(hostname, null));

                    var customizationController = CustomizationController.GetInstance(
                        ConfigurationManager.AppSettings["SoftwareApplicationId"]);
                    // Both handlers are attached before InstallDefaultCustomization so any
                    // ResetToDefault it raises reaches them.
                    customizationController.ResetToDefault += ConfigureDefaultAppearance;
                    customizationController.ResetToDefault += ConfigureDefaultFrameworkAppearance;
                    customizationController.InstallDefaultCustomization();

                    // The splash hosts the controls StateManager publishes through ControlChanged;
                    // the app controller is created only when ShowDialog returns true.
                    SplashScreenController splash = CreateSplashScreenController();
                    splash.StateManager = new StateManager();
                    if (splash.ShowDialog())
                    {
                        bool showToS;
                        //check the feature flag whether to sign the tos .
                        if (CustomerSettingsController.IsFeatureEnabled(FEATURE_FLAG_TOS))
                        {
                            // This server query is reached only after a successful login, because
                            // it uses the customer and user ids that sign-in establishes.
                            showToS = ShowToSDialogForKMBCustomers();
                            if (showToS)
                            {
                                DisplayTermsofServiceforKMBCustomers();
                            }
                        }
                        // Constructed only now, after login has set _username, which the
                        // constructor copies into the main controller.
                        var appController = new NorvavoAppController();
                        exitCode = appController.Run();

                    }
                }
                catch (Exception ex)
                {
                    // Matches the exception message exactly; any other text, even a near match,
                    // goes to the general exception handler instead of the lockout notice.
                    if (ex.Message == "Invalid customer database requested")
                    {
                        MessageBox.Show(LockoutMessage,
                            AppearanceManager.RebrandString("Norvavo - Sign In Error"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        ExceptionHandler.HandleException(ex);
                    }
                }

            }
            finally
            {
                try
                {
                    // Disposal errors are swallowed so cleanup cannot replace the real outcome of
                    // startup with a new exception.
                    TempFolder.Global.Dispose();
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Display Terms Of service page for given customer.
        /// </summary>
        public static void DisplayTermsofServiceforKMBCustomers()
        {
            //KMB terms of service form.
            var kmbTermsofServiceObj = new KMBTermsofService();
            // Modal, so the main application does not start until the user closes this form; it
            // reads the static flags set by ShowToSDialogForKMBCustomers.
            kmbTermsofServiceObj.ShowDialog();

        }

        /// <summary>
        /// check whether terms of service page need to be displayed for the customer.
        /// </summary>
        /// <returns></returns>
        private static bool ShowToSDialogForKMBCustomers()
        {
            // Defaults to false, so a failed response or any exception leads to the application
            // starting without the dialog.
            var showToS = false;
            try
            {
                // The wait cursor covers the server round trip; the finally block restores it on
                // every path.
                Cursor.Current = Cursors.WaitCursor;
                var customerBroker = BrokerFactory.GetCustomerBroker();
                QueryServiceResponse response = customerBroker.GetKMBToSCustomerDetail(SystemSettingsController.CustomerId, SystemSettingsController.UserId);
                if (response.Success)
                {
                    // Reads only the first row of the KMBToSDetails table; the two static flags
                    // set below configure the terms form before Main shows it.
                    showToS = Convert.ToBoolean(response.Data.Tables["KMBToSDetails"].Rows[0]["showToS"]);
                    KMBTermsofService.isKMBYearlyCustomer = Convert.ToBoolean(response.Data.Tables["KMBToSDetails"].Rows[0]["ContractType"]);
                    KMBTermsofService.isCustomerAdmin = Convert.ToBoolean(response.Data.Tables["KMBToSDetails"].Rows[0]["isCustomerAdmin"]);
                }
                else
                {
                    // An unsuccessful response is reported through the handler and treated as no
                    // dialog needed.
                    ExceptionHandler.HandleServiceResponseError(response);
                    showToS = false;
                }
            }
            catch (Exception Ex) { ExceptionHandler.HandleException(Ex); }
            finally { Cursor.Current = Cursors.Default; }
            return showToS;
        }
        #endregion

        #region Internal Utilities
        /// <summary>
        /// Public factory used by Main to create the splash controller.
        /// </summary>
        public static SplashScreenController CreateSplashScreenController()
        {
            return new SplashScreenController();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// ResetToDefault handler that fills the shared AppearanceManager tables with the stock
        /// login and loading colors, the four corner logos and the product strings.
        /// </summary>
        private static void ConfigureDefaultAppearance(object sender, EventArgs args)
        {
            AppearanceManager.Colors["login.right.top.backcolor"] = Color.Black;
            AppearanceManager.Colors["login.right.bottom.backcolor"] = Color.Black;
            AppearanceManager.Colors["login.left.backcolor"] = Color.Black;
            AppearanceManager.Colors["login.right.forecolor"] = Color.White;
            AppearanceManager.Colors["login.left.forecolor"] = Color.White;

            AppearanceManager.Colors["loading.backcolor"] = Color.FromArgb(166, 193, 230);
            AppearanceManager.Colors["login.buttons.backcolor"] = Color.FromArgb(255, 141, 110);
            AppearanceManager.Colors["login.buttons.forecolor"] = Color.FromArgb(0, 72, 82);
            AppearanceManager.Colors["loading.label.backcolor"] = Color.FromArgb(50, 123, 200);
            AppearanceManager.Colors["loading.label.forecolor"] = Color.White;

            AppearanceManager.Bitmaps["application.logo.bottomleft"] =
                ResourceLoader.LoadBitmapFromResource("Norvavo_BottomLeft");
            AppearanceManager.Bitmaps["application.logo.bottomright"] =
                ResourceLoader.LoadBitmapFromResource("Norvavo_BottomRight");
            AppearanceManager.Bitmaps["application.logo.topleft"] =
                ResourceLoader.LoadBitmapFromResource("Norvavo_TopLeft");
            AppearanceManager.Bitmaps["application.logo.topright"] =
                ResourceLoader.LoadBitmapFromResource("Norvavo_TopRight");

            AppearanceManager.Strings["application.icon.name"] = "Norvavo";

            // Each string prefers its AppSettings entry and falls back to the built-in literal
            // when the entry is missing or empty, e.g. a blank ApplicationName setting keeps the
            // default name.
            AppearanceManager.Strings["application.name"] =
                !string.IsNullOrEmpty(ConfigurationManager.AppSettings["ApplicationName"])
                    ? ConfigurationManager.AppSettings["ApplicationName"]
                    : "Norvavo";
            
            AppearanceManager.Strings["application.support.phone"] =
                !string.IsNullOrEmpty(ConfigurationManager.AppSettings["application.support.phone"])
                    ? ConfigurationManager.AppSettings["application.support.phone"]
                    : "555-010-0199";
            AppearanceManager.Strings["application.support.email"] =
                !string.IsNullOrEmpty(ConfigurationManager.AppSettings["application.support.email"])
                    ? ConfigurationManager.AppSettings["application.support.email"]
                    : "support@vendor.example";
            AppearanceManager.Strings["application.billing.email"] =
                !string.IsNullOrEmpty(ConfigurationManager.AppSettings["application.billing.email"])
                    ? ConfigurationManager.AppSettings["application.billing.email"]
                    : "accounting@vendor.example";
            // When the resolved application name contains the literal tested here, that same
            // literal is also stored as the short name; otherwise no short name is set.
            if (AppearanceManager.ApplicationName.Contains("Weltedor"))
            {
                AppearanceManager.Strings["application.name.short"] = "Weltedor";
            }
        }
        #endregion

        #region Private Classes
        /// <summary>
        /// Drives the splash sequence as a state machine. Each step publishes a control for the
        /// host, waits for its outcome, and passes true or false to GetNextState. Exited is raised
        /// at the end, and Result is OK only if the time-zone step passes.
        /// </summary>
        public class StateManager : IStateManager
        {
            /// <summary>
            /// Declaration order is not the run order; the sequence is defined entirely by
            /// GetNextState.
            /// </summary>
            private enum State
            {
                None,
                Blank,
                AutoUpdateCheck,
                AutoUpdateDownload,
                Login,
                CheckTimeZone,
                Exit,
                CheckAccessToPM
            }

            private State _currentState = State.None;
            private AutoUpdateController _update;
            private LoginController _login;
            /// <summary>
            /// Stays Cancel on every path to Exit except a passed time-zone check, so an update
            /// download, cancelled login or blocked access all end the splash with Cancel.
            /// </summary>
            private DialogResult _result = DialogResult.Cancel;
            /// <summary>
            /// The control the host should display now; it changes on each visual step and on login
            /// sub-screens, and ControlChanged is raised after every change.
            /// </summary>
            private Control _currentControl;

            public event EventHandler ControlChanged;
            public event EventHandler Exited;

            public DialogResult Result
            {
                get { return _result; }
            }

            public Control Control
            {
                get { return _currentControl; }
            }

            /// <summary>
            /// Starts from None, which moves straight through Blank into the update check.
            /// </summary>
            public void Run()
            {
                TransitionToState(GetNextState(true));
            }

            /// <summary>
            /// Maps the current state plus the last step's outcome to the next state. Example:
            /// update found (true) leads to download, and a successful download (true) leads to
            /// Exit with Result still Cancel. Calling it while already in Exit hits the default
            /// branch and throws.
            /// </summary>
            private State GetNextState(bool result)
            {
                switch (_currentState)
                {
                    case State.None:
                        return State.Blank;

                    case State.Blank:
                        return State.AutoUpdateCheck;

                    case State.AutoUpdateCheck:
                        if (result)
                        {
                            return State.AutoUpdateDownload;
                        }
                        
                        return State.Login;

                    case State.AutoUpdateDownload:
                        if (result)
                        {
                            return State.Exit;
                        }
                        
                        return State.Login;

                    case State.Login:
                        if (result)
                        {
                            return State.CheckAccessToPM;
                        }
                        
                        return State.Exit;

                    case State.CheckAccessToPM:
                        if (result)
                        {
                            return State.CheckTimeZone;
                        }

                        return State.Exit;

                    case State.CheckTimeZone:
                        if (result)
                        {
                            _result = DialogResult.OK;
                        }
                        return State.Exit;

                    default:
                        throw new ApplicationException("Invalid state");
                }
            }

            /// <summary>
            /// The state is stored first because GetNextState reads it. Synchronous steps recurse
            /// straight into the next state, while the update, download and login steps return and
            /// continue from their completion events.
            /// </summary>
            private void TransitionToState(State state)
            {
                _currentState = state;
                switch (state)
                {
                    case State.Blank:
                        TransitionToState(GetNextState(true));
                        break;

                    case State.AutoUpdateCheck:
                        // Published before the check starts, because Update_CheckComplete marshals
                        // through this control's parent form.
                        _currentControl = new NewVersionCheckSplashControl();

                        if (ControlChanged != null)
                        {
                            ControlChanged(this, EventArgs.Empty);
                        }

                        _update = new AutoUpdateController();
                        _update.CheckComplete += Update_CheckComplete;
                        _update.CheckForUpdate();
                        break;

                    case State.AutoUpdateDownload:
                        var downloadProgressSplashControl = new DownloadProgressSplashControl();
                        _currentControl = downloadProgressSplashControl;

                        if (ControlChanged != null)
                        {
                            ControlChanged(this, EventArgs.Empty);
                        }

                        // The download control polls the update controller itself for progress
                        // until DownloadComplete stops it.
                        downloadProgressSplashControl.DownloadProgress = _update;
                        _update.DownloadComplete += Update_DownloadComplete;
                        downloadProgressSplashControl.StartRequestingProgressUpdate();
                        _update.DownloadUpdate();
                        break;

                    case State.Login:
                        // The login control is published before its events are wired; the
                        // sub-screen events swap the control without leaving the Login state.
                        _login = new LoginController { Blocking = true, ApplicationPermission = SecurityPermission.ViewPartiesInformation };
                        _currentControl = _login.Control;
                        if (ControlChanged != null)
                        {
                            ControlChanged(this, EventArgs.Empty);
                        }

                        _login.LoginSuccessful += Login_LoginSuccessful;
                        _login.LoginCancelled += Login_LoginCancelled;
                        _login.LoginNeedCustomer += Login_LoginNeedCustomer;
                        _login.LoginNeedMultifactorAuthentication += Login_LoginNeedMfa;
                        _login.LoginNeedMultifactorAuthenticationChoice += Login_LoginNeedMfaChoice;
                        break;

                    case State.CheckAccessToPM:

                        // Without practice-management access the user sees a notice and the
                        // sequence exits with Result left as Cancel.
                        if (HasAccessToPM())
                        {
                            TransitionToState(GetNextState(true));
                        }
                        else
                        {
                            var applicationName = AppearanceManager.Strings["application.name"];
                            string msg = "You do not have practice management enabled.  Log in to Help Center on vendor.example to activate practice management.";
                            MessageBox.Show(msg, applicationName, MessageBoxButtons.OK);
                            TransitionToState(GetNextState(false));
                        }
                        break;
                    case State.CheckTimeZone:

                        // Inventory upload runs once login and the access check have passed; its
                        // errors are swallowed so they never block the time-zone check.
                        try
                        {
                            SendInventory();
                        }
                        catch
                        {
                            // so that failures here don't result in issues
                            // that we don't know about.  Right now
                            // SendInventory is just sending off some
                            // version detection stuff, it's nice to have,
                            // but by no means vital to the operation of the 
                            // application.                        
                        }

                        // Passes only when no switch is needed. A refusal or a failed switch exits
                        // with a message, and so does a successful switch: the user is told to
                        // restart, and Result stays Cancel.
                        if (TimeZoneEnforceController.Instance.NeedToSwitchTimeZone)
                        {
                            var applicationName = AppearanceManager.Strings["application.name"];
                            if (
                                MessageBox.Show(
                                    string.Format("Your company administrator has requested that your {0} account require users to login with a computer with date/time settings configured to a time zone based in the United States.  Would you like {0} to attempt to automatically change your computer's time zone?", applicationName), applicationName,
                                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                if (!TimeZoneEnforceController.Instance.SwithToPacific())
                                {
                                    MessageBox.Show(
                                        "Your account setting requires changing time zone to US Pacific. However application was unable to change time zone due to security permission. Please change it manually. Application will exit now.",
                                        applicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    TransitionToState(GetNextState(false));
                                    return;
                                }
                            }
                            else
                            {
                                MessageBox.Show(string.Format("Sorry, but your account has been configured to require a time zone based in the United States. {0} will now close.", applicationName), applicationName, MessageBoxButtons.OK);
                                TransitionToState(GetNextState(false));
                                return;
                            }

                            MessageBox.Show(string.Format("Your time zone has been successfully changed to Pacific Time. Please restart the {0} application.", applicationName), applicationName, MessageBoxButtons.OK);
                            TransitionToState(GetNextState(false));
                        }
                        else
                        {
                            TransitionToState(GetNextState(true));
                        }
                        break;

                    case State.Exit:
                        // Ends the sequence; the host learns the outcome from Result.
                        if (Exited != null)
                        {
                            Exited(this, EventArgs.Empty);
                        }
                        break;
                }
            }

            private bool HasAccessToPM()
            {
                return CustomerSettingsController.PmsEnabled;
            }

            /// <summary>
            /// UpdateNecessary decides between downloading (true) and going straight to login
            /// (false).
            /// </summary>
            private void CheckComplete()
            {
                TransitionToState(GetNextState(_update.UpdateNecessary));
            }

            /// <summary>
            /// The completion event is marshalled onto the thread that owns the splash form, so the
            /// next control is created on the UI thread; this needs _currentControl to be a
            /// UserControl already placed on a form.
            /// </summary>
            void Update_CheckComplete(object sender, EventArgs e)
            {
                MethodInvoker invoker = CheckComplete;
                ((UserControl)_currentControl).ParentForm.Invoke(invoker);
            }

            private void DownloadComplete()
            {
                // The cast holds because this runs only while the download control is current;
                // polling stops before the next state replaces that control.
                DownloadProgressSplashControl control = (DownloadProgressSplashControl)_currentControl;
                control.StopRequestingProgressUpdate();
                TransitionToState(GetNextState(_update.DownloadSuccessful));
            }

            /// <summary>
            /// Same UI-thread marshalling as Update_CheckComplete, for the download completion
            /// event.
            /// </summary>
            void Update_DownloadComplete(object sender, EventArgs e)
            {
                MethodInvoker invoker = DownloadComplete;
                ((UserControl)_currentControl).ParentForm.Invoke(invoker);
            }

            private void Splash_WindowShown(object sender, EventArgs e)
            {
                TransitionToState(GetNextState(true));
            }

            /// <summary>
            /// Login sub-screens (customer choice, MFA, MFA method choice) swap the visible control
            /// while the state stays Login; completion still arrives through LoginSuccessful or
            /// LoginCancelled.
            /// </summary>
            private void Login_LoginNeedCustomer(object sender, EventArgs e)
            {
                _currentControl = _login.CustomerControl;

                if (ControlChanged != null)
                {
                    ControlChanged(this, EventArgs.Empty);
                }
            }

            private void Login_LoginNeedMfa(object sender, EventArgs e)
            {
                _currentControl = _login.MfaControl;

                if (ControlChanged != null)
                {
                    ControlChanged(this, EventArgs.Empty);
                }
            }

            private void Login_LoginNeedMfaChoice(object sender, EventArgs e)
            {
                _currentControl = _login.MfaChoiceControl;

                if (ControlChanged != null)
                {
                    ControlChanged(this, EventArgs.Empty);
                }
            }

            private void Login_LoginSuccessful(object sender, EventArgs e)
            {
                // This sets the static name that the NorvavoAppController constructor reads later.
                _username = _login.Username;
                // The signed-in username is also given to ExceptionHandler as its email address.
                ExceptionHandler.EmailAddress = _username;
                TransitionToState(GetNextState(true));
            }

            /// <summary>
            /// Cancelling login passes false, which moves to Exit with Result left as Cancel.
            /// </summary>
            private void Login_LoginCancelled(object sender, EventArgs e)
            {
                TransitionToState(GetNextState(false));
            }

            /// <summary>
            /// Uploads one inventory row only while the stored preference is not "Submitted". The
            /// preference is updated only after UpdateInventory returns, so a failed or skipped
            /// upload is tried again at the next sign-in.
            /// </summary>
            private static void SendInventory()
            {
                PreferenceValue sent = UserPreferencesHelper.GetInventorySubmissionStatus();
                if (sent.Value != "Submitted")
                {
                    ICustomerBroker customerBroker = BrokerFactory.GetCustomerBroker();
                    try
                    {
                        QueryServiceResponse data = customerBroker.GetEmptyInventory();
                        if (data.Success)
                        {
                            if (data.Data != null)
                            {
                                if (data.Data.Tables.Count > 0)
                                {
                                    // The server returns an empty table used as a template, so
                                    // NewRow carries its schema and every column written below
                                    // must exist in it.
                                    DataTable dt = data.Data.Tables[0];
                                    DataRow row = dt.NewRow();
                                    row["CreatedUserID"] = SystemSettingsController.UserId;
                                    row["CreatedDate"] = DateTime.Now;
                                    row["Tag"] = sent.Key;
                                    OperatingSystem os = Environment.OSVersion;
                                    row["Platform"] = os.Platform.ToString();
                                    row["ServicePack"] = os.ServicePack;
                                    row["VerBuild"] = os.Version.Build;
                                    row["VerMajor"] = os.Version.Major;
                                    row["VerMajorRevision"] = os.Version.MajorRevision;
                                    row["VerMinor"] = os.Version.Minor;
                                    row["VerMinorRevision"] = os.Version.MinorRevision;
                                    row["VerRevision"] = os.Version.Revision;
                                    row["VerString"] = os.VersionString;

                                    try
                                    {
                                        // The .NET detection step is optional; on error its
                                        // columns keep the template's defaults.
                                        DetectDotNetVersions(row);
                                    }
                                    catch
                                    {
                                        // just ignore it
                                    }

                                    // do the displays exist
                                    Screen[] screens = Screen.AllScreens;
                                    row["ScreenCount"] = screens.Length;
                                    // Always fills four screen slots, e.g. with two monitors
                                    // Screen3 and Screen4 get 0×0; beyond four, only the first
                                    // four are recorded while ScreenCount holds the full number.
                                    for (int i = 0; i < 4; i++)
                                    {
                                        var screenPrefix = string.Format("Screen{0}", i + 1);
                                        row[screenPrefix + "W"] = i < screens.Length ? screens[i].Bounds.Width : 0;
                                        row[screenPrefix + "H"] = i < screens.Length ? screens[i].Bounds.Height : 0;
                                    }

                                    row["CPUCount"] = Environment.ProcessorCount;
                                    row["IsAdmin"] = IsAdmin;

                                    dt.Rows.Add(row);
                                    customerBroker.UpdateInventory(data.Data);
                                    // Marked as submitted only after a successful upload, which
                                    // makes this a once-per-preference operation.
                                    sent.Value = "Submitted";
                                    UserPreferencesController.Preferences.SetSetting(sent);
                                }
                            }
                        }
                    }
                    catch
                    {
                        // just fail silently
                    }
                }
            }

            /// <summary>
            /// Records in the row which .NET Framework versions are installed.
            /// </summary>
            /// <param name="newRow"></param>
            private static void DetectDotNetVersions(DataRow newRow)
            {

                // Each variable stays null when its registry key is absent and becomes 0 when the
                // key exists without an Install value.
                object dotnet4client = null, dotnet4full = null, dotnet35 = null, dotnet30 = null, dotnet20 = null;
                using (RegistryKey dotNet4Client = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Client"))
                {
                    if (dotNet4Client != null)
                    {
                        dotnet4client = dotNet4Client.GetValue("Install", 0);
                    }
                }

                using (RegistryKey dotNet4Full = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
                {
                    if (dotNet4Full != null)
                    {
                        dotnet4full = dotNet4Full.GetValue("Install", 0);
                    }
                }

                using (RegistryKey dotNet35 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5"))
                {
                    if (dotNet35 != null)
                    {
                        dotnet35 = dotNet35.GetValue("Install", 0);
                    }
                }

                using (RegistryKey dotNet30 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.0\Setup"))
                {
                    if (dotNet30 != null)
                    {
                        dotnet30 = dotNet30.GetValue("Install", 0);
                    }
                }

                using (RegistryKey dotNet20 = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v2.0.50727"))
                {
                    if (dotNet20 != null)
                    {
                        dotnet20 = dotNet20.GetValue("Install", 0);
                    }
                }

                // Each column is 1 only when the Install value exists and equals 1; an absent key
                // or a 0 gives 0, e.g. a present 4.0 Full key with Install=1 gives DotNet40F = 1.
                newRow["DotNet20"] = dotnet20 != null && (int)dotnet20 == 1 ? 1 : 0;
                newRow["DotNet30"] = dotnet30 != null && (int)dotnet30 == 1 ? 1 : 0;
                newRow["DotNet35"] = dotnet35 != null && (int)dotnet35 == 1 ? 1 : 0;
                newRow["DotNet40F"] = dotnet4full != null && (int)dotnet4full == 1 ? 1 : 0;
                newRow["DotNet40C"] = dotnet4client != null && (int)dotnet4client == 1 ? 1 : 0;
            }

            /// <summary>
            /// True only when the current Windows token is in the built-in Administrators role;
            /// under UAC a non-elevated admin process reports false.
            /// </summary>
            public static bool IsAdmin
            {
                get
                {
                    var identity = System.Security.Principal.WindowsIdentity.GetCurrent();
                    var principal = new System.Security.Principal.WindowsPrincipal(identity);
                    return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
                }
            }
        }
        #endregion
    }
}
