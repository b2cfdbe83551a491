/*
 * Opens an external RPA portal in the system's default handler for a URL and then closes itself,
 * doing all its work in the constructor. It asks the shared general broker for a token for the
 * given user, customer and practice. It then appends that token as a query parameter to a portal
 * address looked up by name in the public directory service.
 */
using System.Diagnostics;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Tasks;
using System.Windows.Forms;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    [TaskName("RPA Portal")]
    public class RPAPortalTask : GenericTaskController
    {
        public override string Title { get { return "RPA Portal"; } }

        /// <summary>
        /// Static, so once the address is non-empty it is reused by later instances without another
        /// directory lookup.
        /// </summary>
        private static string rpaPortalUrl = string.Empty;

        private readonly Panel _panel = null;
        private int _customerId;
        private int _practiceId;
        private string _username = string.Empty;

        public RPAPortalTask(string username, int customerId, int practiceId)
        {
            this._username = username;

            this._customerId = customerId;
            this._practiceId = practiceId;

            this._control = _panel = new Panel();
            _panel.Dock = DockStyle.Fill;
            var fullUrl = GetFullUrl();
            // Without a token nothing is started, but the task still closes.
            if (!string.IsNullOrEmpty(fullUrl))
            {
                Process.Start(fullUrl);
            }
            Close();

        }

        private string GetFullUrl()
        {
            var t = GetToken();
            if(!string.IsNullOrEmpty(t))
            {
                return string.Format("{0}?token={1}", GetRpaPortalUrl(), t);
            }
            return string.Empty;
        }

        private string GetToken()
        {
            // The IP address argument is passed as an empty string.
            return BrokerFactory.GetSharedGeneralBroker().CreateJWTToken(this._username, this._customerId, this._practiceId, string.Empty);
        }

        public override void OnLoadTask()
        {
        }

        #region Supporting Methodss

        private static string GetRpaPortalUrl()
        {
            if (string.IsNullOrEmpty(rpaPortalUrl))
            {
                new PublicDirectoryServiceRepository().TryGetServiceAddressByName("RPAPortal", out rpaPortalUrl);
            }

            return rpaPortalUrl;
        }

        #endregion
    }
}
