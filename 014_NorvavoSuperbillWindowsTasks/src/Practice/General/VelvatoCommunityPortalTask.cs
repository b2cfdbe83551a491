/*
 * Opens the community portal through Process.Start rather than in a tab. The constructor builds a
 * URL that carries a token created by the broker for the username, starts it, and then closes the
 * task. The portal base address is looked up by service name in the public directory and cached in
 * a static field shared across instances.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.General
{
    [TaskName("Velvato Community Portal")]
    public class VelvatoCommunityPortalTask : GenericTaskController
    {
        private readonly Panel _panel;
        private string _username = string.Empty;
        /// <summary>
        /// An empty value means the address is unresolved, so the lookup is retried on each call
        /// until it yields a value.
        /// </summary>
        private static string velvatoCommunityPortalUrl = string.Empty;

       

        public override string Title
        {
            get
            {
                return "Velvato Community Portal";
            }
        }

        public VelvatoCommunityPortalTask(string username)
        {
            _username = username;
            // The task's control is an empty panel that fills its host.
            _control = _panel = new Panel();
            _panel.Dock = DockStyle.Fill;
            Process.Start(GetFullUrl());
            Close();
        }

        private string GetFullUrl()
        {
            var token = GetToken();
            if (!string.IsNullOrEmpty(token))
            { 
                return string.Format("{0}?token={1}&customer=velvato-en", GettebraCommunityPortalUrl(), token);
            }
            // With a null or empty token, an empty string is returned instead of a URL.
            return string.Empty;
        }

        private string GetToken()
        {
            return BrokerFactory.GetSharedGeneralBroker().CreateJWTTokenCommunityPortal(_username);
        }

        public override void OnLoadTask()
        {
            
        }

        private static string GettebraCommunityPortalUrl()
        {
            if (String.IsNullOrEmpty(velvatoCommunityPortalUrl))
            {
                var directoryServiceRepository = new PublicDirectoryServiceRepository();
                // The lookup writes its result straight into the static cache through the out
                // parameter.
                directoryServiceRepository.TryGetServiceAddressByName("VelvatoCommunityPortal", out velvatoCommunityPortalUrl);
            }
            return velvatoCommunityPortalUrl;
        }
    }
}
