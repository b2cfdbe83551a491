/*
 * Wires Windows Forms help into the application window and builds the window caption. On Init it
 * turns on key preview and looks for the help file beside the executable. If the file is missing,
 * it fetches it once on a background worker, first through the default proxy and then without one,
 * and checks the folder again afterwards. ShowHelpByTopic builds a web help address from the
 * current task's help fields and the customer type, opens it through a "Help And Support" task
 * request, then restores the task that was current before. The two title setters share _appName
 * and _windowTitle, and the close and exit handlers tear down in the same order.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System;
using System.Linq;
using System.Net;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Configuration;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;

using Norvavo.Windows.UI.Controllers;


namespace Norvavo.Superbill.Windows.EvroZo
{
    public class NorvavoWindowController : WindowController
    {
        /// <summary>
        /// Both caption parts start empty, so UpdateTitle can read their Length before either
        /// setter has run.
        /// </summary>
        private string _appName = "";
        private string _windowTitle = "";
		private HelpProvider _helpProvider = new HelpProvider();
        public const string HELP_FILE_URL = "/documents/Norvavo.chm";
        public const string HELP_FILE_NAME = "Norvavo.chm";
        public const string NORVAVO_HELP_FINDHOWTO_FORMAT = "/help/practice-management/findhowto/";
        public const string NORVAVO_QUEST_FINDHOWTO_FORMAT = "/Content/findhowto/";
        /// <summary>
        /// Set only when the file is found on disk, at the same moment it becomes the help
        /// provider's namespace.
        /// </summary>
        private string _helpFile = string.Empty;

		public NorvavoWindowController()
        {
		}

        public override void Init(ILogHelper exceptionHandler)
        {
            base.Init(exceptionHandler);
            // KeyPreview makes the form receive key events before its child controls do.
            Window.KeyPreview = true;
            InitHelpFileSettings();
        }

        private void InitHelpFileSettings()
        {
            this.InitHelpFileSettings(0);
        }

        /// <summary>
        /// Init calls this with depth 0 and the worker's recheck passes 1, so a file still missing
        /// after a download never starts a second download. Example: no file, so depth 0 downloads,
        /// then depth 1 finds the file and uses it, or finds nothing and stops.
        /// </summary>
        private void InitHelpFileSettings(int depth)
        {
            var helpFileFolder = Path.GetDirectoryName(Application.ExecutablePath);
            var fullHelpFile = Path.Combine(helpFileFolder, HELP_FILE_NAME);
            if (File.Exists(fullHelpFile))
            {
                _helpFile = fullHelpFile;
                _helpProvider.HelpNamespace = _helpFile;
            }
            else if (depth == 0)
            {
                DownloadHelpFileInBackground(depth, fullHelpFile);
            }
        }

        private void DownloadHelpFileInBackground(int depth, string fullHelpFile)
        {
            // The fetch runs off the UI thread, so Init returns without waiting for it.
            var worker = new BackgroundWorker();
            worker.DoWork += (sender, args) =>
            {
                string baseUrl;
                var serviceRepo = new PublicDirectoryServiceRepository();
                serviceRepo.TryGetServiceAddressByName("Website.Norvavo", out baseUrl);
                // With no address for Website.Norvavo, the download is skipped and the help
                // namespace stays unset.
                if (string.IsNullOrEmpty(baseUrl))
                    return;
                // The result is the base address followed by "/documents/Norvavo.chm".
                baseUrl += HELP_FILE_URL;

                try
                {

                    bool result = DownloadHelpFile(true, baseUrl, fullHelpFile);
                    // If downloading with the proxy doesn't work then let's
                    // try again without a proxy
                    if (!result)
                    {
                        DownloadHelpFile(false, baseUrl, fullHelpFile);
                    }

                    // The recheck runs whatever either attempt returned, because it only tests
                    // whether the file now exists on disk.
                    InitHelpFileSettings(depth + 1);
                }
                catch
                {
                    // A missing help file is not an error.
                }

            };

            worker.RunWorkerCompleted += (sender, args) =>
            {
                try
                {
                    // The worker is disposed once its work ends, and any exception from Dispose is
                    // swallowed.
                    worker.Dispose();
                }
                catch{}
            };
            worker.RunWorkerAsync();
        }

        
        /// <summary>
        /// Returns true only when the whole response was read and written to targetPath. Any
        /// failure in the request, the read or the write gives false instead of an exception. The
        /// body is buffered in memory first, so the target file is created only after the download
        /// has finished.
        /// </summary>
        private bool DownloadHelpFile(bool useProxy, string url, string targetPath)
        {
            var request = WebRequest.Create(url);
            // The timeout is in milliseconds, so ten minutes gives 600000.
            request.Timeout = (int)TimeSpan.FromMinutes(10).TotalMilliseconds;
            // A null Proxy sends the request directly; otherwise the default proxy settings apply.
            if (!useProxy) request.Proxy = null;
            try
            {
                using (var response = request.GetResponse())
                using (var responseStream = response.GetResponseStream())
                using (var buffer = new MemoryStream())
                {
                    StreamHelper.CopyStream(responseStream, buffer);
                    using (var fileStram = File.Create(targetPath))
                    {
                        // Rewinds the buffer so the second copy starts from its first byte.
                        buffer.Position = 0;
                        StreamHelper.CopyStream(buffer, fileStram);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }	    

	    public override void ShowHelpByTopic(ContentController content)
        {

            var serviceRepository = new PublicDirectoryServiceRepository();
            string url;
            // For a non-Quest customer whose task has a HelpTopicUrl, that key is looked up in the
            // configured HelpUrls and its value is appended to Website.Norvavo.Help; an unmatched
            // key leaves only the base address. Without a HelpTopicUrl, the path is built from the
            // task's HelpTopicId instead. Example: with HelpTopicId 42, the address is the
            // Website.Norvavo base followed by "/help/practice-management/findhowto/42".
            if (!CustomerSettingsController.IsQuestCustomer)
            {
                if (!string.IsNullOrEmpty(content.Window.Section.CurrentTask.Task.HelpTopicUrl))
                {
                    var helpElement = PMClientSection.CurrentConfiguration.HelpUrls.OfType<HelpUrlElement>().
                        FirstOrDefault(x => x.HelpUrlKey == content.Window.Section.CurrentTask.Task.HelpTopicUrl);

                    serviceRepository.TryGetServiceAddressByName("Website.Norvavo.Help", out url);
                    url += (helpElement != null) ? helpElement.HelpUrlValue : string.Empty;
                }
                else
                {
                    serviceRepository.TryGetServiceAddressByName("Website.Norvavo", out url);
                    url = url + NORVAVO_HELP_FINDHOWTO_FORMAT + content.Window.Section.CurrentTask.Task.HelpTopicId;
                }
            }
            else
            {
                serviceRepository.TryGetServiceAddressByName("Website.Help.Quest", out url);
                url = url + NORVAVO_QUEST_FINDHOWTO_FORMAT + content.Window.Section.CurrentTask.Task.HelpTopicId;
            }

			var taskRequest = new TaskRequest("Help And Support");
			var paramObject = new GeneralParameters();

			paramObject.Add("url", url, false);

            if (!string.IsNullOrEmpty(content.Window.Section.CurrentTask.Task.HelpTopicUrl))
            {
                // Added only for HelpTopicUrl-based links, matching the Website.Norvavo.Help
                // branch.
                paramObject.Add("ignoreToken", true);
            }

			taskRequest.Parameters = paramObject;

			// The task is saved before SwitchTo and assigned back afterwards, so after the call
			// the section's current task is the one that asked for help.
			var task = content.Window.Section.CurrentTask;

			content.Window.Section.SwitchTo(taskRequest);

			content.Window.Section.CurrentTask = task;

		}

        protected override void SetupMenus()
        {
            base.SetupMenus();

        }

        public string ApplicationName
        {
            get { return _appName; }
            // Every assignment rebuilds the window caption at once.
            set { _appName = value; UpdateTitle(); }
        }
        public override string WindowTitle
        {
            set
            {
                _windowTitle = value;
                UpdateTitle();
            }
        }

        private void UpdateTitle()
        {
            string titleTemplate = "{0} - {1}";
            string appOnlyTemplate = "{0}";

            // A title of zero or one character counts as absent. Example: title "Ledger" with
            // application "App" gives "Ledger - App", while an empty title gives just "App".
            if (_windowTitle.Length > 1)
            {
                _window.Text = string.Format(titleTemplate, _windowTitle, _appName);
            }
            else
            {
                _window.Text = string.Format(appOnlyTemplate, _appName);

            }
        }

        private void Practice_Open(object sender, EventArgs e)
        {
            OnNewWindow();
        }

        private void Practice_Close(object sender, EventArgs e)
        {

            // When OnClosing returns false, nothing is torn down. Otherwise the controller unbinds
            // from its task, marks the close as explicit, disposes the menus, and then closes and
            // disposes the window.
            if (OnClosing())
            {
                UnbindFromTask();
                ExplicitClose = true;
                _menuController.Dispose();
                _window.Close();
                _window.Dispose();
            }
        }

        private void Practice_Exit(object sender, EventArgs e)
        {
            if (OnClosing())
            {
                UnbindFromTask();
                ExplicitClose = true;
                _menuController.Dispose();
                _window.Close();
                _window.Dispose();
                // Raised only once closing went through: a refused close keeps the application
                // open, as Practice_Close keeps the window.
                OnExitApplication();
            }
        }

       
    }
}
