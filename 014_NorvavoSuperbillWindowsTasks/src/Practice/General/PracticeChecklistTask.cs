/*
 * Hosts the Practice Checklist page of the K3.Web.General site in an embedded HTML5 browser. The
 * page is reached through a login URL that carries a session token and redirects to the checklist
 * path for the current customer and practice. The browser's navigations are screened for the
 * "task:" and "close:" schemes. These are turned into a switch to another task or into closing
 * this one, always on the control's UI thread. A request for the "User Accounts" task is mapped by
 * GetUserAccountTaskName to one of two task names, depending on a feature flag and on customer and
 * user details.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.General
{
    [TaskName("Practice Checklist")]
    public class PracticeChecklistTask : GenericTaskController, IDisposable
    {

        /// <summary>
        /// Appended to the "K3.Web.General" address; the placeholders take the session token and
        /// the redirect path.
        /// </summary>
        public const string K3GENERAL_WEBSITE_LOGIN_FORMAT = "/login/index?Token={0}&Redirect={1}";
        public const string K3GENERAL_WEBSITE_STARTPAGE_FORMAT = "/general/General/{0}/{1}/PracticeChecklist";
        
        private const string TITLE = "Practice Checklist";

        private readonly int _practiceID;
        private readonly Panel _panel;
        private GenericHtml5Plugin _detail;

        public PracticeChecklistTask(GeneralParameters parameters)
        {
            // A null value converts to 0, and non-numeric text throws a FormatException.
            _practiceID = Convert.ToInt32(parameters["PracticeID"]);

            SetTitle(TITLE);
            _control = _panel = new Panel();
            _panel.Dock = DockStyle.Fill;

            string po = K3GENERAL_WEBSITE_STARTPAGE_FORMAT;
            // For customer 42 and practice 7 the redirect is
            // "/general/General/42/7/PracticeChecklist". GetAuthUrl is also passed in so the
            // plugin can build a new login URL itself.
            _detail = new LegacyHtml5Plugin(GetAuthUrl(string.Format(po, SystemSettingsController.CustomerId, _practiceID)), GetAuthUrl);
            _detail.PopupBehaviour = PopupBehaviourType.NavigateDefaultBrowser;
            _detail.Browser.BeforeBrowse += Browser_BeforeBrowse;
        }

        /// <summary>
        /// Returns true for "task:" and "close:" URLs, which it handles itself, and false for every
        /// other URL. The work is queued with BeginInvoke when the event arrives off the UI thread.
        /// </summary>
        private bool Browser_BeforeBrowse(object sender, IHtml5Request request, Html5NavigationType navigationType, bool isRedirect)
        {
            string requestURL = request.Url;
            if (requestURL.StartsWith("task:"))
	        {
                    if (Control.InvokeRequired)
                    {
                        // SuppressFlow keeps the queued delegate from capturing this thread's
                        // execution context. RestoreFlow must follow on the same thread once the
                        // call is queued.
                        ExecutionContext.SuppressFlow();
                        Control.BeginInvoke(new MethodInvoker(
                        () =>
                        {
                            requestTask(requestURL);
                        }
                            ));
                        ExecutionContext.RestoreFlow();
                    }
                    else
                    {
                        requestTask(requestURL);
                    }
                return true;
	        }
	        // Closing is marshalled the same way as task requests, so Close always runs on the
	        // control's thread.
	        if (request.Url.StartsWith("close:"))
	        {
                MethodInvoker inv = delegate
                {
                    Close();
                };

                if (Control.InvokeRequired)
                {
                    ExecutionContext.SuppressFlow();
                    Control.BeginInvoke(inv);
                    ExecutionContext.RestoreFlow();
                }
                else
                {
                    inv();
                }

                return true;
	        }
	        return false;
        }

        /// <summary>
        /// Every "task:" occurrence is stripped, so "task:Billing" becomes "Billing". The name is
        /// passed on in a TaskRequest through OnSwitchTo.
        /// </summary>
        private void requestTask(string task)
        {
            string taskName = task.Replace("task:", "");
            if (taskName == "User Accounts")
            {
                taskName = GetUserAccountTaskName();
            }
            TaskRequest req = new TaskRequest(taskName);
            OnSwitchTo(req);
        }

        private string GetAuthUrl()
        {
            return GetAuthUrl(null);
        }
        /// <summary>
        /// Returns null after reporting the error if no token is available. The redirect is
        /// inserted as given, without escaping.
        /// </summary>
        private string GetAuthUrl(string redirect)
        {
            string baseUrl;

            //we need to fetch the K3.Web.General base address
                var ds = new PublicDirectoryServiceRepository();
                ds.TryGetServiceAddressByName("K3.Web.General", out baseUrl);
            var format = baseUrl + K3GENERAL_WEBSITE_LOGIN_FORMAT;

            IAuthenticationBroker authBroker = BrokerFactory.GetAuthenticationBroker();
            var response = authBroker.GetAuthenticationToken();

            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
                return null;
            }

            var token = response.Data.Tables[0].Rows[0][0].ToString();

            // The result has the form base + "/login/index?Token=<token>&Redirect=<redirect>".
            return string.Format(format, token, redirect);
        }

        /// <summary>
        /// Puts the browser plugin into the panel that serves as this task's control.
        /// </summary>
        public override void OnLoadTask()
        {
            AttachPluginControl(_panel, _detail);
        }

        protected override void OnUnload()
        {
            DetachPluginControl(_detail);
            base.OnUnload();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_panel != null)
                {
                    _panel.Dispose();
                }
                if (_detail != null)
                {
                    _detail.Dispose();
                    _detail = null;
                }
            }
        }

        /// <summary>
        /// Calls Dispose(false), so the disposing branch does not run from the finalizer.
        /// </summary>
        ~PracticeChecklistTask()
        {
            Dispose(false);
        }

        /// <summary>
        /// Returns "User Accounts" whenever the feature flag is off. With it on, the result depends
        /// on the customer's company type and creation date, the user's email and the KMB and Quest
        /// flags.
        /// </summary>
        private string GetUserAccountTaskName()
        {
            if (CustomerSettingsController.IsFeatureEnabled("dark-feature.converged-practice-settings"))
            {
                ICustomerBroker customerBroker = BrokerFactory.GetCustomerBroker();
                QueryServiceResponse custResp = customerBroker.GetCustomerDetail(SystemSettingsController.CustomerId);

                // If the customer row has no CreatedDate, the current time is used, and that can
                // never fall before the cutoff.
                DateTime createdDate = DateTime.Now;
                bool isMyNorvavoPartner = false;
                if (custResp.Success && custResp.Data.Tables.Count > 0 && custResp.Data.Tables[0].Rows.Count > 0)
                {
                    if (custResp.Data.Tables[0].Rows[0]["CompanyTypeID"] != DBNull.Value)
                    {
                        // Company type 2 counts as a partner.
                        isMyNorvavoPartner = Convert.ToInt32(custResp.Data.Tables[0].Rows[0]["CompanyTypeID"]) == 2;
                    }

                    if (custResp.Data.Tables[0].Rows[0]["CreatedDate"] != DBNull.Value)
                    {
                        createdDate = Convert.ToDateTime(custResp.Data.Tables[0].Rows[0]["CreatedDate"]);
                    }
                }

                IAuthenticationBroker authBroker = BrokerFactory.GetAuthenticationBroker();
                var authResponse = authBroker.GetOwnUserDetail();

                if (authResponse.Success &&
                    authResponse.Data.Tables.Count > 0 &&
                    authResponse.Data.Tables[0].Rows.Count > 0 &&
                    authResponse.Data.Tables[0].Rows[0]["EmailAddress"] != null)
                {
                    // Allow some users accounts to bypass and retain K3General settings page.
                    var emailAddress = Convert.ToString(authResponse.Data.Tables[0].Rows[0]["EmailAddress"]);
                    // A fixed list of email addresses is also treated as partner accounts.
                    switch (emailAddress.ToLowerInvariant())
                    {
                        case "user.one@company.example":
                        case "user.two@company.example":
                        case "user.three@company.example": // for demo
                        case "user.four@company.example": // for demo
                            isMyNorvavoPartner = true;
                            break;
                    }
                }


                // The || chain binds tighter than ?:, so "User Accounts" results when any
                // condition holds. Example: type 3, neither KMB nor Quest, no CreatedDate gives
                // "user-account-ehr".
                return isMyNorvavoPartner 
                    || CustomerSettingsController.IsKMBCustomer
                    || CustomerSettingsController.IsQuestCustomer
                    || createdDate < new DateTime(2016, 5, 9) ? "User Accounts" : "user-account-ehr";
             }

            return "User Accounts";
        }
    }
}
