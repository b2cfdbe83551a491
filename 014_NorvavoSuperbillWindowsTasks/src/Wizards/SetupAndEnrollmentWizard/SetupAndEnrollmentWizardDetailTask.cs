/*
 * Hosts a practice setup web wizard in an embedded HTML5 browser inside a fill-docked panel and
 * reacts to the requests the page makes. The constructor builds a start-page path, wraps it in a
 * login URL carrying a fresh authentication token, and wires title and resource-request handlers.
 * A request to a reauthenticate path is redirected to a newly built login URL. A request to a
 * practice "complete" API path starts that practice and closes the task. On unload the broker is
 * asked whether the stored practice's wizard is complete, and if so that practice is started.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Practice;
using System.Text.RegularExpressions;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Wizards.SetupAndEnrollmentWizard
{
    [TaskName("Setup And Enrollment Wizard Detail")]
    public class SetupAndEnrollmentWizardDetailTask : GenericTaskController, IDisposable
    {
        public const string SEW_WEBSITE_LOGIN_FORMAT = "/login/index?Token={0}&Redirect={1}";
        public const string SEW_WEBSITE_STARTPAGE_FORMAT = "/practice-setup/practice-setup/{0}/{1}";
        private const string _defaultTitle = "New Practice Setup";
        private readonly IStartPractice _practiceStarter;
        private readonly Panel _panel;
        private GenericHtml5Plugin _detail;
        /// <summary>
        /// -1 means no practice was passed in; the start page then uses "new" and OnUnload never
        /// starts a practice.
        /// </summary>
        private int _practiceID = -1;

        public SetupAndEnrollmentWizardDetailTask(IStartPractice practiceStarter, GeneralParameters parameters)
        {
            _practiceStarter = practiceStarter;

            if (parameters.ContainsKey("PracticeID"))
            {
                // Convert.ToInt32 throws if the stored value cannot be converted, so the task is
                // not built in that case.
                _practiceID = Convert.ToInt32(parameters["PracticeID"]);
            }

            SetTitle(_defaultTitle);

            _control = _panel = new Panel {Dock = DockStyle.Fill};

            var urlFormat = SEW_WEBSITE_STARTPAGE_FORMAT;

            // Example: with CustomerId 7 and no practice, the path
            // "/practice-setup/practice-setup/7/new" becomes the Redirect value of the login URL.
            _detail = new GenericHtml5Plugin(GetAuthUrl(string.Format(urlFormat,
                SystemSettingsController.CustomerId, (((_practiceID == -1) ? "new" : _practiceID.ToString())))));

            _detail.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;

            _detail.Browser.TitleChanged += Detail_TitleChanged;

            _detail.Browser.OnResourceRequested += Browser_OnResourceRequested;
        }

        private void Browser_OnResourceRequested(object sender, DataEventArgs<IHtml5RequestResponse> args)
        {
            var p = args.Data;
            var request = p.Request;

            // Redirects only when the URL holds the reauthenticate path and also contains one of
            // the two host fragments.
            if (request.Url.Contains("/login/reauthenticate") && (request.Url.Contains("norvavo") ||
                                                                  request.Url.Contains("localhost")))
            {
                // Reauthenticate.
                string newUrl = null;
                // The token call runs on the UI thread. Invoke is synchronous, so newUrl is set
                // before Redirect uses it. If the token call fails, newUrl stays null.
                MethodInvoker keepGoingInvoker = () => newUrl = GetAuthUrl(null);
                if (Control.InvokeRequired)
                {
                    ExecutionContext.SuppressFlow();
                    Control.Invoke(keepGoingInvoker);
                    ExecutionContext.RestoreFlow();
                }
                else
                {
                    keepGoingInvoker();
                }

                // Redirect to the new url with current authorization token.
                p.Redirect(newUrl);
                return;
            }

            // Example: ".../api/customers/12/practices/345/complete" captures "345" in group 1.
            var match = Regex.Match(request.Url, "api/customers/[^/]+/practices/([^/]+)/complete.*",
                RegexOptions.IgnoreCase);

            if (match != null && match.Success)
            {
                // practice setup wizard is complete
                var practiceId = match.Groups[1].Value;
                // int.Parse throws if the captured segment is not an integer, since the pattern
                // accepts any characters but "/".
                var actPractice = int.Parse(practiceId);

                MethodInvoker methodInvokerDelegate = () => FinishWizard(actPractice);
                if (Control.InvokeRequired)
                {
                    ExecutionContext.SuppressFlow();
                    // BeginInvoke queues FinishWizard without blocking the request callback, so
                    // closing happens later on the UI thread.
                    Control.BeginInvoke(methodInvokerDelegate);
                    ExecutionContext.RestoreFlow();
                }
                else
                {
                    methodInvokerDelegate();
                }
            }
        }

        private void FinishWizard(int practiceID)
        {
            // Passes null here, while OnUnload passes an empty string.
            _practiceStarter.StartPractice(practiceID, null);
            Close();
        }

        private string GetAuthUrl(string redirect)
        {
            string url;
            var urlRepository = new PublicDirectoryServiceRepository();
            urlRepository.TryGetServiceAddressByName("K3.Web.PracticeSetup", out url);
            // The template's {0} is the auth token and {1} is the redirect path.
            var urlTemplate = url + SEW_WEBSITE_LOGIN_FORMAT;

            var client = BrokerFactory.GetAuthenticationBroker();
            var response = client.GetAuthenticationToken();
            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
                return null;
            }
            // Only the first cell of the first row of the first table is used as the token.
            var authToken = response.Data.Tables[0].Rows[0][0].ToString();

            // With a null redirect, string.Format leaves the Redirect value empty.
            return string.Format(urlTemplate, authToken, redirect);
        }

        private void Detail_TitleChanged(object sender, EventArgs e)
        {
            // The browser title is read and applied on the UI thread, marshalled with BeginInvoke
            // when needed.
            MethodInvoker addHandler = () => SetTitle(_detail.Browser.Title);
            if (Control.InvokeRequired)
            {
                Control.BeginInvoke(addHandler);
            }
            else
            {
                addHandler();
            }
        }

        public override void OnLoadTask()
        {
            AttachPluginControl(_panel, _detail);
        }

        protected override void OnUnload()
        {
            DetachPluginControl(_detail);

            // The broker is queried even when _practiceID is -1. The inner check then prevents
            // StartPractice from running.
            if (IsWizardComplete(_practiceID))
            {
                if (_practiceID != -1)
                {
                    _practiceStarter.StartPractice(_practiceID, "");
                }
            }

            base.OnUnload();
        }

        public static bool IsWizardComplete(int practiceId)
        {
            // Returns false whenever the progress lookup fails, because the helper's outputs keep
            // their defaults.
            bool wizardComplete = false;
            string lastTabCompleted = String.Empty, wizardExitStep = String.Empty;
            GetPracticeWizardProgress(practiceId, out wizardComplete, out lastTabCompleted,
                out wizardExitStep);

            return wizardComplete;
        }

        private static void GetPracticeWizardProgress(int practiceID, out bool completed, out string lastTab, out string onExitStep)
        {
            completed = false;
            lastTab = string.Empty;
            onExitStep = string.Empty;

            // Failed responses and thrown exceptions are both reported and then swallowed, so
            // callers see only the default values.
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var client = BrokerFactory.GetPracticeBroker();
                var response = client.GetPracticeWizardProgress(practiceID);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return;
                }
                var ds = response.Data;

                // Only exactly one row is read. Zero or several rows leave completed false and
                // both strings empty.
                if (ds.Tables[0].Rows.Count == 1)
                {
                    completed = Convert.ToBoolean(ds.Tables[0].Rows[0]["WizardComplete"]);
                    lastTab = Convert.ToString(ds.Tables[0].Rows[0]["CurrentWizardStep"]);
                    onExitStep = Convert.ToString(ds.Tables[0].Rows[0]["OnStepExit"]);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                // Runs in finally, so the wait cursor is cleared on every path.
                Cursor.Current = Cursors.Default;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When called from the finalizer (disposing false), nothing is released. _detail is set to
        /// null so a second call skips it, but _panel is disposed on every call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_panel != null)
                    _panel.Dispose();
                if (_detail != null)
                {
                    _detail.Dispose();
                    _detail = null;
                }
            }
        }

        ~SetupAndEnrollmentWizardDetailTask()
        {
            Dispose(false);
        }
    }
}
