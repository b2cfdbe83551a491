/*
 * Sets up the application's main windows and keeps them in step with each other. The constructor
 * shows a wait dialog, loads the embedded setup XML, prunes its menus by feature toggles, report
 * permissions and security attributes, registers menu shortcuts, and starts the idleness, intercom
 * and system message controllers. Each new window gets its event handlers, its own menu entries
 * and its toolbar settings; these are kept in dictionaries keyed by the window and dropped when it
 * closes. Opening a practice builds a PracticeController from the filtered configuration and
 * closes the wait dialog. Lockout hides every window and pauses the timers until unlock, while
 * system and intercom messages reach the windows through Invoke on their UI threads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;
using System.Reflection;
using System.Xml;
using System.Linq;
using System.Resources;
using System.ComponentModel;

using Norvavo.Windows.Styling;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Forms;

using Norvavo.Superbill.Exceptions;
using SecurityPermission = Norvavo.Superbill.BrokerServer.Definition.SecurityPermission;
using SecurityPermissions = Norvavo.Superbill.BrokerServer.Definition.SecurityPermissions;
using StringType = System.Convert;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Caching;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.Tasks.Practice.General;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Forms;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2;
using Norvavo.Superbill.Windows.Tasks.Domain.IntercomObjects;

namespace Norvavo.Superbill.Windows.EvroZo
{
	//	Everything related to setting up members of the Norvavo.Superbill.Windows's main window is implemented here.
	public class NorvavoMainController : MainController
	{
		/// <summary>
		/// Resolved in LoadApplicationSetup as an embedded manifest resource named after this
		/// class's namespace, a dot and this name.
		/// </summary>
		public const string APP_SETUP_FILE_NAME = "AppSetup.xml";

		/// <summary>
		/// Appended to the looked-up website address in DynamicDisplay_OnInitialized; {0} receives
		/// the customer id and {1} the user id.
		/// </summary>
		public const string DYNAMICDISPLAY_WEBSITE_FORMAT = "/dynamic-display/{0}/{1}";

		//		Private members.
		private string			_appName		= string.Empty;
		/// <summary>
		/// Passed to each PracticeController, to the password change and to the lockout; setting it
		/// through Username also starts a practice section.
		/// </summary>
		private string          _username;

		//		Toolbar settings.
		private Hashtable		_idsToPractices;
		private Hashtable		_practicesToIds;
		/// <summary>
		/// Read from the Window.Maximize app setting; when true, every window created afterwards
		/// starts maximized.
		/// </summary>
		private bool			_maximizeWindow;
		
		//	Holds the current configuration data for the application.
		private XmlDocument		_configuration;

		//		Shortcuts.
		private ShortcutEntry	_practiceOpen;

		//		Idleness controller.
		private IdlenessController _idlenessController;

		//Message controller
		private SystemMessageController _systemMessageController;

		//intercom
		private IntercomController _intercomController;
		/// <summary>
		/// Set while unread intercom messages are being fetched or shown, so a timer tick in that
		/// time neither fetches again nor opens a second dialog. It is cleared when nothing is
		/// found or when the dialog closes.
		/// </summary>
		private bool _intercomLock;
		/// <summary>
		/// Latest unread conversations; the intercom dialog handlers read them by index until the
		/// dialog closes.
		/// </summary>
		private ConversationList	_conversationThreads;

		/// <summary>
		/// The unread system message last pushed to the sidebars; dismissing marks this one read,
		/// and clicking opens its URL.
		/// </summary>
		private SystemMessage _currentlyShownMessage;

		/// <summary>
		/// Per-window menu entries built by ConfigureMenus and found again by their text.
		/// UpdateTaskList and the toggle handlers index this by window, so each window must be
		/// configured before those run; its entries are removed when the window closes.
		/// </summary>
		private Dictionary<WindowController, List<ShortcutEntry>> _otherShortcuts	= new Dictionary<WindowController, List<ShortcutEntry>>();
		/// <summary>
		/// Per-window toolbar size and navigation pane entries, keyed and cleaned up the same way
		/// as _otherShortcuts.
		/// </summary>
		private Dictionary<WindowController, ToolbarSettings>    _windowToolbarSettings	= new Dictionary<WindowController, ToolbarSettings>();

		/// <summary>
		/// Shown by the constructor; closed once the first practice section starts, or when the
		/// constructor fails.
		/// </summary>
		private WaitDialog _waitDialog = new WaitDialog();

		/// <summary>
		/// Set from the practice controller each time a section is set up; when true,
		/// UpdateTaskList keeps the sidebar shown.
		/// </summary>
		private bool _singlePractice = true;

		public string Username
		{
			get
			{
				return _username;
			}

			set
			{
				_username = value;
				// Assigning a user builds and starts a practice section at once, so the
				// configuration and the shortcuts from the constructor must already exist.
				SetupSectionControllers(false);
			}
		}

		//		Starts or stops the intercom and idleness timers.
		private bool TimerActive
		{
			set
			{
				if (value)
				{
					_intercomController.Start();
					_idlenessController.Start();
					return;
				}

				_intercomController.Stop();
				_idlenessController.Stop();
			}
		}

		//		Default constructor used to initialize the class.
		public NorvavoMainController()
		{
			// Order matters here. RegisterShortcuts reads _appName, which InitializeConfiguration
			// sets, and the idleness and intercom controllers must exist before TimerActive or a
			// lockout uses them.
			try
			{
				_waitDialog.Icon = ResourceLoader.LoadIconFromResourceAsIcon(AppearanceManager.Strings["application.icon.name"]);
				_waitDialog.ShowRefresh();
				InitializeConfiguration();
				RegisterShortcuts();

				AppearanceManager.Colors["framework.window.background"] = Controller.Instance.GetNamedColor(Colors.TaskBackground);
				_idlenessController = new IdlenessController();
				// The lock interval comes from settings in whole minutes; a value of 15 gives a
				// 15-minute idle span.
				_idlenessController.IdleInterval = new TimeSpan(0, SystemSettingsController.UILockMinutesNorvavo,0);
				_idlenessController.IdlenessDetected += new EventHandler(Event_IdlenessDetected);
				_idlenessController.Unlocked += new EventHandler(Event_IdleUnlocked);
				_idlenessController.Start();

				_intercomController = new IntercomController();
				_intercomController.TimerElapsed += new EventHandler(Event_IntercomTimerElapsed);
				_intercomController.Start();
				// A first check runs at once rather than waiting for the timer. If no window is
				// open yet, an unread result only releases the check lock again.
				Intercom_CheckForMessages();
				_systemMessageController = new SystemMessageController(new Uri(SystemSettingsController.SystemMessageFeedUrl));
				_systemMessageController.CheckInterval = new TimeSpan(0, SystemSettingsController.SystemMessageFeedRefreshMinutes, 0);
				_systemMessageController.NewMessage += new EventHandler(Event_NewSystemMessage);

				// The feed controller is created and configured for every customer, but its
				// polling starts only when this customer flag is false.
				if (!CustomerSettingsController.IsQuestCustomer)
				{
					
					_systemMessageController.Start();
				}
				InitializeCaching();

			}
			catch (Exception exception)
			{
				// The wait dialog is closed so it does not stay up after a failed start, and the
				// exception then goes on to the caller.
				if (_waitDialog.Visible)
			{
					_waitDialog.Close();
				}

				throw exception;
			}
		}

		/// <summary>
		/// Runs on whichever thread raises NewMessage, so every sidebar change is marshalled with
		/// Invoke onto the owning window's UI thread. Invoke waits until that window has applied
		/// the change.
		/// </summary>
		private void Event_NewSystemMessage(object sender, EventArgs e)
		{
			// tell the message control that it can show up if remembered
			MethodInvoker updateMessageIsAvailable;
			foreach ( WindowController window in _openWindows)
			{
				updateMessageIsAvailable = null;
				try
				{
					Form owner = window.Window;
					if (updateMessageIsAvailable == null)
					{
						updateMessageIsAvailable = () =>
						{
							window.Sidebar.SideMessage.Visible = true;
							window.Sidebar.SideMessage.PersistentText = _systemMessageController.CurrentMessages.Description;
						};
					}
					// Invoke on a window that has already closed throws InvalidOperationException;
					// the catch skips only that window.
					owner.Invoke(updateMessageIsAvailable);
				}
				catch (InvalidOperationException)
				{
					//closed already? just skip it
				}
			}

			// Only the first unread message is shown, because the break ends the loop after one
			// pass. Later messages wait until this one is dismissed and the feed is checked again.
			foreach (SystemMessage message in _systemMessageController.UnreadMessages)
			{
				_currentlyShownMessage = message;
				//show the message
				MethodInvoker updateMessage;
				foreach (WindowController window in _openWindows)
				{
					updateMessage = null;
					Form owner = window.Window;
					if (updateMessage == null)
					{
						updateMessage = () =>
						{
							window.Sidebar.SideMessage.HeaderText = message.Title.Length > 0 ? message.Title : "System Message";
							window.Sidebar.SideMessage.Text = message.Description;

							// Only a URL starting with http, which also covers https, makes the
							// message clickable; a null or empty URL or any other scheme leaves it
							// plain.
							if (message.Url != null && message.Url.Length > 0 && message.Url.StartsWith("http"))
							{
								window.Sidebar.SideMessage.MessageClickable = true;
							}
							else
							{
								window.Sidebar.SideMessage.MessageClickable = false;
							}

							window.Sidebar.SideMessage.MessageShown = true;
						};
					}
					
					owner.Invoke(updateMessage);
				}
				
				break; //unread is already shown, no need for full updates
			}
		}

		//		A callback used to examine a shortcut location and determine if it should be
		//		added to the Edge menus.
		private void Menus_AddingShortcutLocation(WindowController window, ShortcutLocation location, CancelEventArgs args)
		{
			// Only practice windows are filtered; windows with any other section accept every
			// location unchanged.
			if (!(window.Section is PracticeController))
			{
				return;
			}

			PracticeController practiceController = (PracticeController) window.Section;
			XmlElement config = window.Configuration;
			
			// A Tag marks a location that a feature restriction has already approved, so later
			// calls return early and keep it.
			if (location.Tag != null)
			{
				return;
			}

			// The location is turned into an XPath into the window's configuration with the two
			// formats given. An item missing there, including one emptied by
			// RemoveNodesBasedOnSecurity, cancels the location at the final else.
			string xpath = location.GetFormattedPath("//{0}", "/item[@name='{0}']");
			XmlElement element = config.SelectSingleNode(xpath) as XmlElement;

			if (element != null)
			{
				string task = element.GetAttribute("feature-restriction");

				if (task != null && task.Length > 0)
				{
					// A disabled or hidden feature cancels the location. Any other action approves
					// it, tags it, and skips the claim-mode checks below.
					switch (practiceController.SoftwareFeatures.CheckFeature(task).Action)
					{
						case SoftwareFeatureAction.ActionType.IsDisabled:
						case SoftwareFeatureAction.ActionType.IsHidden:
							args.Cancel = true;
							return;

						default:
							location.Tag = new object();
							return;
					}
				}

				string claimMode = element.GetAttribute("claim-mode");
				if(!string.IsNullOrEmpty(claimMode))
				{
					// With claim-mode, classic items show only outside new mode and new items only
					// in new mode; any other value is ignored.
					if (claimMode == "classic" && CustomerSettingsController.Instance.IsNewMode || claimMode == "new" && !CustomerSettingsController.Instance.IsNewMode)
					{
						args.Cancel = true;
						return;
					}
				}
				string claimModeVisible = element.GetAttribute("claim-mode-visible");
				if (!string.IsNullOrEmpty(claimModeVisible))
				{
					// With claim-mode-visible, yes requires the claims settings to be visible and
					// no requires them hidden; any other value is ignored.
					if (claimModeVisible == "yes" && !CustomerSettingsController.Instance.ClaimsSettingsVisible || claimModeVisible == "no" && CustomerSettingsController.Instance.ClaimsSettingsVisible)
					{
						args.Cancel = true;
						return;
					}
				}
			}
			else
			{
				args.Cancel = true;
			}
		}

		private void SideMessage_MessageDismissed(object sender, EventArgs e)
		{
			// A null means no message has been shown yet, so there is nothing to mark or hide.
			SystemMessage message = _currentlyShownMessage;
			if (message == null)
			{
				return;
			}
			
			_systemMessageController.MarkMessageAsRead(message.MessageID);

			MethodInvoker updateMessage;
			//hide any message
			foreach (WindowController window in _openWindows)
			{
				updateMessage = null;
				Form owner = window.Window;
				if (updateMessage == null)
				{
					updateMessage = () =>
					{
						window.Sidebar.SideMessage.MessageShown = false;
					};
				}
				
				// Each window hides its side message on its own UI thread before the feed is
				// checked again.
				owner.Invoke(updateMessage);
			}

			//check for the next message
			_systemMessageController.CheckForMessages();
		}

		private void SideMessage_PersistentMessageClicked(object sender, EventArgs e)
		{
			// Works from the persistent current-messages entry rather than the last unread one; an
			// empty or missing URL does nothing.
			string url = _systemMessageController.CurrentMessages.Url;

			if (string.IsNullOrEmpty(url))
			{
				return;
			}

			// The sender must be the window controller; the Help And Support task receives the
			// address under the parameter name url.
			WindowController controller = sender as WindowController;

			TaskRequest request = new TaskRequest("Help And Support");
			GeneralParameters parameters = new GeneralParameters();
			parameters.Add("url", url, false);
			request.Parameters = parameters;

			controller.Section.SwitchTo(request);
		}

		private void SideMessage_MessageClicked(object sender, EventArgs e)
		{
			// Unlike the persistent handler, nothing checks the URL here; the message is only made
			// clickable when its URL starts with http, as set in Event_NewSystemMessage.
			string url = _currentlyShownMessage.Url;

			WindowController controller = sender as WindowController;

			TaskRequest request = new TaskRequest("Help And Support");
			GeneralParameters parameters = new GeneralParameters();
			parameters.Add("url", url, false);
			request.Parameters = parameters;

			controller.Section.SwitchTo(request);
		}

		private void DynamicDisplay_InstantiationException(Exception e)
		{

		}

		private void DynamicDisplay_BrowserError(object sender, DataEventArgs<string> error)
		{
			string message;
			// A null argument still produces a generic message; either way the error is logged
			// silently and not shown to the user.
			if (error == null)
			{
				message = "Browser Error";
			}
			else
			{
				message = error.Data;
			}

			ExceptionHandler.HandleExceptionSilent(new Exception(message));
		}

		private void DynamicDisplay_Popup(object sender, DataEventArgs e)
		{
			// Only http and https targets are opened, through Process.Start with the system's
			// default handler; any other target is ignored.
			string target = e.Data.ToString();
			if (target.StartsWith("http://") || target.StartsWith("https://"))
			{				
				System.Diagnostics.Process.Start(target);
			}
		}

		private void DynamicDisplay_OnInitialized(object sender, EventArgs e)
		{
			string locationUrl;
			new PublicDirectoryServiceRepository().TryGetServiceAddressByName("Website.Norvavo", out locationUrl);
			string dynamicDisplayWebsite = locationUrl + DYNAMICDISPLAY_WEBSITE_FORMAT;

			string navaddress = string.Format(dynamicDisplayWebsite, SystemSettingsController.CustomerId, SystemSettingsController.UserId);
			
			((GenericHtml5Control)sender).Navigate(navaddress);
		}

		private bool DynamicDisplay_OnBeforeBrowse(object sender, IHtml5Request request, Html5NavigationType navigationType, bool isRedirect)
		{
			// Any URL that contains reportsdisplay is handled by the application and returns true;
			// every other URL returns false.
			if (request.Url.Contains("reportsdisplay"))
			{
				int reportId = 0;
				// The tail is everything after the first reportsdisplay, so
				// .../reportsdisplay/42/x gives /42/x, and segment 1 of its split is 42.
				string reportsDisplayTail = request.Url.Substring(request.Url.IndexOf("reportsdisplay") + "reportsdisplay".Length);
				if (reportsDisplayTail.StartsWith("/"))
				{
					// The report id is the segment right after "reportsdisplay": "reportsdisplay/42"
					// gives 42. A URL with no segment after it keeps 0, which opens the Reporting
					// Dashboard. A non-numeric segment makes Int32.Parse throw.
					reportId = Int32.Parse(reportsDisplayTail.Split('/')[1]);
				}

				WindowController windowController = sender as WindowController;

				// When reportId is 0, both ReportName and ReportId are added to the parameters;
				// otherwise only ReportId is.
				MethodInvoker navigateToReport = () =>
				{
					GeneralParameters parameters = new GeneralParameters();
					if (reportId == 0)
					{
						parameters.Add("ReportName", "Reporting Dashboard", true);
					}

					parameters.Add("ReportId", reportId);

					TaskRequest request2 = new TaskRequest();
					request2.TaskName = "Report V3 Viewer";
					request2.Parameters = parameters;
					windowController.Section.SwitchTo(request2);
				};

				// In some case the report is opened before the browser has initialized (i.e. this is on a timer)
				// check for this case, and delay only if necessary
				if (windowController.Window.InvokeRequired)
				{
					windowController.Window.BeginInvoke(navigateToReport);
				}
				else
				{
					navigateToReport();
				}

				return true;
			}

			return false;
		}


		//		Loads the application's setup configuration file.
		private void InitializeConfiguration()
		{
			// The setup is loaded and feature-toggled first, then the report menu data is
			// refreshed, and only then is the configuration filtered, because the filtering reads
			// the refreshed report menu structure.
			_configuration = LoadApplicationSetup(APP_SETUP_FILE_NAME);

			// Update the database with the correct report menu structures
			ReportMenuConfig reportMenuConfig = new ReportMenuConfig();
			reportMenuConfig.UpdateReportMenuConfig();

			_configuration = FilterConfiguration(_configuration, reportMenuConfig);

			_idsToPractices			= new Hashtable();
			_practicesToIds			= new Hashtable();

			// This XML name is overwritten two lines down; the appearance string is the one
			// windows and the About entry show.
			_appName				= ((XmlElement) _configuration.SelectSingleNode("/application")).GetAttribute("name");
			// bool.Parse throws when Window.Maximize is missing or is neither true nor false, and
			// that fails the constructor.
			_maximizeWindow			= bool.Parse(ConfigurationManager.AppSettings["Window.Maximize"]);
			_appName				= AppearanceManager.Strings["application.name"];
		}

		//		Registers various shortcuts and associates them with their location in the
		//		hierarchy.
		private void RegisterShortcuts()
		{
			// Entries here are only registered. In a practice window, Menus_AddingShortcutLocation
			// later cancels any entry whose location is missing from the filtered configuration.
			RegisterShortcut(new ShortcutEntry("&Practice", null, Shortcut.None,
				new ShortcutLocation("menubar", "practice")
			));

			// The patients and encounters areas put their items in these menus but register no
			// entry for the menus themselves, and a menu without one stays hidden.
			RegisterShortcut(new ShortcutEntry("Pat&ients", null, Shortcut.None,
				new ShortcutLocation("menubar", "patients")
			));

			RegisterShortcut(new ShortcutEntry("&Encounters", null, Shortcut.None,
				new ShortcutLocation("menubar", "encounters")
			));

			// So too the clearinghouse area's Insurance menu and the security area's menus under Help.
			RegisterShortcut(new ShortcutEntry("&Insurance", null, Shortcut.None,
				new ShortcutLocation("menubar", "insurance")
			));

			RegisterShortcut(new ShortcutEntry("&Discontinued Screens", null, Shortcut.None,
				new ShortcutLocation("menubar", "help", "discontinued-screens")
			));

			RegisterShortcut(new ShortcutEntry("&Settings", null, Shortcut.None,
				new ShortcutLocation("menubar", "help", "discontinued-screens", "settings")
			));

			RegisterShortcut(new ShortcutEntry("&Other Lists", null, Shortcut.None,
				new ShortcutLocation("menubar", "help", "discontinued-screens", "settings", "otherlists")
			));

			RegisterShortcut(new ShortcutEntry("&Lock", new EventHandler(Event_Lockout), ShortcutEntry.UniversalHotkey("practice-lockout"),
				new ShortcutLocation("menubar", "practice", "lockout")
			));

			RegisterShortcut(new ShortcutEntry("E&xit", new EventHandler(Event_Exit), Shortcut.None,
				new ShortcutLocation("menubar", "practice", "exit")
			));

			// The Reports menu is registered only for users who hold UseReports.
			if (SystemSettingsController.HasPermission(SecurityPermission.UseReports))
			{
				RegisterShortcut(new ShortcutEntry("&Reports", null, Shortcut.None,
					new ShortcutLocation("menubar", "reports")
				));
			}

			RegisterShortcut(new ShortcutEntry("&Settings", null, Shortcut.None,
				new ShortcutLocation("menubar", "settings")
			));

			RegisterShortcut(new ShortcutEntry("&Window", null, Shortcut.None,
				new ShortcutLocation("menubar", "window")
			));

			// The Open entry is not registered here. It is handed to every PracticeController and
			// sits at two locations, the practice menu and the toolbar.
			_practiceOpen = new ShortcutEntry("&Open...", new EventHandler(Event_Open), ShortcutEntry.UniversalHotkey("practice-open"),
				new ShortcutLocation("menubar", "practice", "open"), new ShortcutLocation("toolbar", "open")
			);
			_practiceOpen.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Practice_Open");

			RegisterShortcut(new ShortcutEntry("&Help", null, Shortcut.None,
				new ShortcutLocation("menubar", "help")
			));

			RegisterShortcut(new ShortcutEntry("Change &Password...", new EventHandler(Help_ChangePassword), Shortcut.None,
				new ShortcutLocation("menubar", "help", "change-password")
			));

			// Uses _appName, so InitializeConfiguration must have run before this.
			RegisterShortcut(new ShortcutEntry(String.Format("&About {0}", _appName), new EventHandler(Help_About), Shortcut.None,
				new ShortcutLocation("menubar", "help", "about")
			));

			RegisterShortcut(new ShortcutEntry("&Toolbar", null, Shortcut.None,
				new ShortcutLocation("menubar", "window", "toolbar")
			));

			RegisterShortcut(new ShortcutEntry("Re&mote Assistance...", new EventHandler(Help_RemoteAssistance), Shortcut.None,
				new ShortcutLocation("menubar", "help", "remote-assistance")
			));
		}

		private void InitializeCaching()
		{
			// Each broker caching proxy is initialized once, as the last step of the constructor.
			GeneralBrokerCachingProxy.Initialize();
			EncounterBrokerCachingProxy.Initialize();
			SharedGeneralBrokerCachingProxy.Initialize();
			ClaimBrokerCachingProxy.Initialize();
		}

		//		Loads an application's setup description file.
		private XmlDocument LoadApplicationSetup(string configFile)
		{
			XmlDocument doc = new XmlDocument();
			// The resource name is the namespace plus the file name, so AppSetup.xml must be
			// embedded in this assembly under this class's namespace. A missing resource gives a
			// null stream, and loading fails.
			XmlTextReader reader = new XmlTextReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(this.GetType().Namespace + "." + configFile));

			doc.Load(reader);

			// Items anywhere under the menubar that carry a feature-toggle attribute are kept or
			// removed by the customer's feature flags.
			XmlNodeList toggleFeatures = doc.SelectNodes("/application/menubar//item[@feature-toggle]");
			if (toggleFeatures != null)
			{
				foreach (XmlNode node in toggleFeatures)
				{
					if (node.Attributes != null && node.ParentNode != null)
					{
						string toggle = node.Attributes["feature-toggle"].Value;
						string action = node.Attributes["feature-toggle-action"].Value;
						// Hide removes the item when its feature is on, and Show removes it when
						// its feature is off; an item marked Show whose flag is off disappears.
						// Each toggled item must also carry feature-toggle-action, or reading that
						// attribute fails.
						if (action == "Hide" && CustomerSettingsController.IsFeatureEnabled(toggle) ||
							action == "Show" && !CustomerSettingsController.IsFeatureEnabled(toggle))
						{
							node.ParentNode.RemoveChild(node);
						}
					}
				}
			}

			return doc;
		}

		/// <summary>
		/// Rebuilds the Reports menu, then prunes menubar and toolbar items by permission. A null
		/// configuration is returned as null, but a configuration without a reports menu item fails
		/// in the first loop.
		/// </summary>
		private XmlDocument FilterConfiguration(XmlDocument configuration, ReportMenuConfig reportMenuConfig)
		{
			if (configuration == null)
			{
				return null;
			}

			XmlDocument reportMenuStructure = reportMenuConfig.GetReportMenuStructure();

			XmlElement reportsMenu = configuration.SelectSingleNode("//menubar/item[@name='reports']") as XmlElement;

			List<XmlElement> removalList = new List<XmlElement>();

			// Static children other than saved-reports, Report V3 Viewer and icd-readiness are
			// remembered here so they can be appended again after the generated categories.
			foreach (XmlElement element in reportsMenu.ChildNodes.OfType<XmlElement>())
			{
				if (String.Compare(element.Attributes["name"].Value, "saved-reports", true) != 0
					&& String.Compare(element.Attributes["name"].Value, "Report V3 Viewer", true) != 0
					&& String.Compare(element.Attributes["name"].Value, "icd-readiness", true) != 0)
				{
					removalList.Add(element);
				}
			}

			// ToList copies the children so removing them does not disturb the loop. saved-reports
			// and icd-readiness always stay, and Report V3 Viewer stays only when the user holds
			// any report permission.
			foreach (XmlElement element in reportsMenu.ChildNodes.OfType<XmlElement>().ToList())
			{
				if (String.Compare(element.Attributes["name"].Value, "saved-reports", true) != 0
					&& String.Compare(element.Attributes["name"].Value, "icd-readiness", true) != 0)
				{
					if (String.Compare(element.Attributes["name"].Value, "Report V3 Viewer", true) != 0
						|| !SystemSettingsController.HasAnyPermission(SystemSettingsController.ReportPermissions))
					{
						reportsMenu.RemoveChild(element);
					}
				}
			}

			XmlNodeList reportCategories = reportMenuStructure.SelectNodes("/MenuStructure/ReportCategory");

			foreach (XmlElement reportCategory in reportCategories)
			{
				ProcessReportCategory(reportCategory, reportsMenu);
			}

			// Appending elements that were removed earlier puts them back at the end. The menu
			// order becomes the kept items, then the generated categories, then these static
			// items.
			foreach (XmlElement removalCandidate in removalList)
			{
				reportsMenu.AppendChild(removalCandidate);
			}

			// Security pruning runs last, so it also covers the static items appended back above.
			RemoveNodesBasedOnSecurity(configuration.SelectSingleNode("//menubar") as XmlElement);
			RemoveNodesBasedOnSecurity(configuration.SelectSingleNode("//toolbar") as XmlElement);

			return configuration;
		}

		/// <summary>
		/// Builds one menu item for a report category, with a child entry for each report the user
		/// may see. The category is attached only when the user holds any of its reports'
		/// permissions, and only then are its subcategories processed beneath it.
		/// </summary>
		private static void ProcessReportCategory(XmlElement category, XmlElement parent)
		{
			List<string> permissions = new List<string>();

			XmlElement element = parent.OwnerDocument.CreateElement("item");
			element.SetAttribute("name", category.GetAttribute("ID"));
			element.SetAttribute("type", "menu");

			string popupMenuViewEnumName = Enum.GetName(typeof(SecurityPermission), SecurityPermission.ReportsUsePopupMenu);

			foreach (XmlElement reportElement in category.SelectNodes("Report"))
			{
				XmlElement item = parent.OwnerDocument.CreateElement("item");
				item.SetAttribute("name", reportElement.GetAttribute("ID"));
				// Report ID 1 starts a separator group, which marks both that report's item and
				// its category menu.
				if (reportElement.GetAttribute("ID") == "1")
				{
					element.SetAttribute("begin-group", "true");
					item.SetAttribute("begin-group", "true");
				}
				// An ArgumentException raised while checking a report skips only that report.
				try
				{
					// Every report's code is collected before its own check, so the category's
					// any-permission test covers all of its reports, including ones left out of
					// the menu.
					String permissionCode = reportElement.GetAttribute("PermissionValue");
					permissions.Add(permissionCode);

					if (SystemSettingsController.HasPermission(permissionCode))
					{
						element.AppendChild(item);
					}
					else if (permissionCode.Equals(popupMenuViewEnumName, StringComparison.OrdinalIgnoreCase))
					{
						element.AppendChild(item);
					}
				}
				catch (ArgumentException)
				{
				}
			}

			if (SystemSettingsController.HasAnyPermission(permissions))
			{
				parent.AppendChild(element);
				foreach (XmlElement subcategory in category.SelectNodes("ReportCategory"))
				{
					ProcessReportCategory(subcategory, element);
				}
			}
		}

		/// <summary>
		/// Empties menu items whose security or securityAny attribute names permissions the user
		/// lacks; security requires all the listed permissions, and securityAny at least one.
		/// </summary>
		private void RemoveNodesBasedOnSecurity(XmlElement element)
		{
			// The path begins with //, so it searches the whole document for items below any
			// element with this name, not only below this element.
			XmlNodeList items = element.SelectNodes(String.Format("//{0}//item", element.Name));

			ArrayList removals = new ArrayList();
			XmlElement xmlEle = null;

			foreach (XmlNode node in items)
			{
				xmlEle = node as XmlElement;
				if (xmlEle.HasAttribute("security"))
				{
					// A value such as UseReports,ReportsUsePopupMenu is split on commas and each
					// name is parsed ignoring case; a name that is not a SecurityPermission member
					// makes Enum.Parse throw.
					String[] security = StringType.ToString(xmlEle.GetAttribute("security")).Split(Char.Parse(","));
					SecurityPermissions permission = new SecurityPermissions();

					foreach (String item in security)
					{
						permission.Add((SecurityPermission)Enum.Parse(typeof(SecurityPermission), item, true));
					}

					if (!(SystemSettingsController.HasPermission(permission)))
					{
						removals.Add(node);
					}
				}

				if (xmlEle.HasAttribute("securityAny"))
				{
					String[] security = StringType.ToString(xmlEle.GetAttribute("securityAny")).Split(Char.Parse(","));
					SecurityPermissions permission = new SecurityPermissions();

					foreach (String item in security)
					{
						permission.Add((SecurityPermission)Enum.Parse(typeof(SecurityPermission), item, true));
					}

					if (!(SystemSettingsController.HasAnyPermission(permission)))
					{
						removals.Add(node);
					}
				}
			}

			foreach (XmlNode node in removals)
			{
				// RemoveAll clears the item's attributes and children but leaves the empty element
				// in its parent. With its name gone, lookups by name no longer find it, so
				// Menus_AddingShortcutLocation cancels that location.
				node.RemoveAll();
			}
		}

		//		Creates a new window controller, defaulting many properties.
		protected override WindowController CreateWindowControler(ILogHelper exceptionHandler)
		{
			bool includeDynamicDisplay = true;
			NorvavoWindowController window = new NorvavoWindowController();
			window.IncludeDynamicDisplay = includeDynamicDisplay;
			window.DynamicDisplayInstantiationException = DynamicDisplay_InstantiationException;
			window.Init(exceptionHandler);
			
			window.ApplicationName			= _appName;
			window.WindowTitle				= "";
			window.SidebarVisible			= false;
			// Every sidebar and shortcut handler attached here is detached in
			// NorvavoWindowController_Closed, so a handler added here needs a matching removal
			// there.
			window.Sidebar.SideMessageMessageDismissed += new EventHandler(SideMessage_MessageDismissed);
			window.Sidebar.SideMessageMessageClicked += new EventHandler(SideMessage_MessageClicked);
			window.Sidebar.SideMessagePersistentMessageClicked += new EventHandler(SideMessage_PersistentMessageClicked);
			window.Sidebar.DynamicDisplayPopup += new DataEventHandler(DynamicDisplay_Popup);
			window.Sidebar.DynamicDisplayOnInitialized += new EventHandler(DynamicDisplay_OnInitialized);
			window.Sidebar.DynamicDisplayOnBeforeBrowse += new BeforeBrowseHandler(DynamicDisplay_OnBeforeBrowse);
			window.Sidebar.DynamicDisplayOnBrowserError += new DataEventHandler<string>(DynamicDisplay_BrowserError);
			window.AddingShortcutLocation	+= new ShortcutLocationEventHandler(Menus_AddingShortcutLocation);

			if (_maximizeWindow)
			{
				window.Window.WindowState = FormWindowState.Maximized;
			}

			// ConfigureMenus stores this window's entries in the two dictionaries, which
			// UpdateTaskList and the toggle handlers read later.
			ConfigureIcon(window);
			ConfigureMenus(window);

			window.Closed += new EventHandler(NorvavoWindowController_Closed);

			return window;
		}

		void NorvavoWindowController_Closed(object sender, EventArgs e)
		{
			// Removing through new delegate instances works because delegates compare equal by
			// target and method. The per-window entries are then dropped so the closed window is
			// no longer referenced here.
			NorvavoWindowController norvavoController = sender as NorvavoWindowController;

			norvavoController.Sidebar.DynamicDisplayPopup -= new DataEventHandler(DynamicDisplay_Popup);
			norvavoController.Sidebar.DynamicDisplayOnInitialized -= new EventHandler(DynamicDisplay_OnInitialized);
			norvavoController.Sidebar.DynamicDisplayOnBeforeBrowse -= new BeforeBrowseHandler(DynamicDisplay_OnBeforeBrowse);
			norvavoController.Sidebar.DynamicDisplayOnBrowserError -= new DataEventHandler<string>(DynamicDisplay_BrowserError);
			norvavoController.Sidebar.SideMessageMessageDismissed -= new EventHandler(SideMessage_MessageDismissed);
			norvavoController.Sidebar.SideMessageMessageClicked -= new EventHandler(SideMessage_MessageClicked);
			norvavoController.Sidebar.SideMessagePersistentMessageClicked -= new EventHandler(SideMessage_PersistentMessageClicked);

			norvavoController.AddingShortcutLocation -= new ShortcutLocationEventHandler(Menus_AddingShortcutLocation);
			norvavoController.Closed -= new EventHandler(NorvavoWindowController_Closed);

			_otherShortcuts.Remove(norvavoController);
			_windowToolbarSettings.Remove(norvavoController);
		}

		//		Called when a new window is created.
		protected override void OnNewWindow(GenericSectionController requester)
		{
			// Each new window starts a fresh practice section rather than reusing one that is
			// already open.
			SetupSectionControllers(false);
		}

		//		Performs some initial setup.
		protected void SetupSectionControllers(bool newPractice)
		{
			// An analytics event is sent only when a window is already open; with two windows
			// open, the reported instance count is 3. UserInfo must hold at least one row.
			if (Windows.Length > 0)
			{
				// Track that user opened an extra window
				AmplitudeEvent evt = new AmplitudeEvent
				{
					EventType = "Billing: PM Client Open Multiple instances",
					UserId = string.Format("{0}_{1}", Convert.ToString(SystemSettingsController.CustomerId), Convert.ToString(SystemSettingsController.UserInfo.Rows[0]["UserGUID"])),
					EventProperties = new Dictionary<string, object>
					{
						{"Customer Id", SystemSettingsController.CustomerId},
						{"Customer Name", SystemSettingsController.CustomerName},
						{"Open Instance Count", Windows.Length + 1},
						{"Company Type ID", CustomerSettingsController.CompanyTypeID},
						{"Company Type", CustomerSettingsController.CompanyTypeName},
					},
				};
				AmplitudeClient.Track(evt);
			}
			ExceptionHandler exceptionHandler = new ExceptionHandler();

			PracticeController practiceController = new PracticeController(
				GetSectionConfiguration(typeof(PracticeController), _configuration.DocumentElement), _username, _practiceOpen, StartNewPracticeWindow);

			// When the payment-method login flag is on and the customer is locked, the controller
			// is rebuilt from the payment task's configuration instead.
			if (CustomerSettingsController.IsFeatureEnabled("dark-feature.pm-payment-method-login") && CustomerSettingsController.IsLockedCustomer)
			{
				practiceController = new PracticeController(GetSectionConfiguration(typeof(CustomerPaymentTask), _configuration.DocumentElement), _username, _practiceOpen, StartNewPracticeWindow);
			}

			// Recorded before the section runs, so UpdateTaskList reads the value for this
			// section.
			_singlePractice = practiceController.isSinglePractice();

			AddRunningSection(practiceController, exceptionHandler);
			practiceController.StartDefaultTask(newPractice);

			// The wait dialog from the constructor closes after the first section starts; later
			// calls find it already hidden.
			if (_waitDialog.Visible)
			{
				_waitDialog.Close();
			}
		}

		/// <summary>
		/// Handed to each PracticeController so it can open another practice in a new window, with
		/// newPractice set to true.
		/// </summary>
		private void StartNewPracticeWindow()
		{
			SetupSectionControllers(true);
		}

		//		Configures the icon for the window.
		private void ConfigureIcon(WindowController w)
		{
			w.Window.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Norvavo");
		}

		//		Configures the Menus window for proper eventing and action.
		private void ConfigureMenus(WindowController w)
		{
			// Builds this window's checkable entries, each tagged with the window so the shared
			// handlers know which window raised them. Their texts are the keys that
			// IsMenuItemChecked, SetMenuItemChecked and FindShortcutEntry search for.
			List<ShortcutEntry> 	otherShortcuts 	= new List<ShortcutEntry>();

			ShortcutEntry			largeImages;
			ShortcutEntry			smallImages;
			ToolbarSettings			toolbarSettings;
			ShortcutEntry			navbarStatus;

			largeImages	= new ShortcutEntry("&Large Buttons", new EventHandler(Event_UseLargeButtons), Shortcut.None,
				new ShortcutLocation("menubar", "window", "toolbar", "large-buttons")
			);
			largeImages.Tag				= w;
			// Large buttons start checked and small buttons unchecked; the two handlers keep
			// exactly one of them checked.
			largeImages.Checked			= true;

			smallImages	= new ShortcutEntry("&Small Buttons", new EventHandler(Event_UseSmallButtons), Shortcut.None,
				new ShortcutLocation("menubar", "window", "toolbar", "small-buttons")
			);
			smallImages.Tag				= w;
			smallImages.Checked			= false;

			navbarStatus = new ShortcutEntry("&Navigation Pane", new EventHandler(Event_ToggleSidebar), Shortcut.None, new ShortcutLocation("menubar", "window", "navigation-pane"));
			navbarStatus.Tag = w;
			navbarStatus.Checked = false;

			toolbarSettings = new ToolbarSettings();
			toolbarSettings.Large	= largeImages;
			toolbarSettings.Small	= smallImages;
			toolbarSettings.NavbarStatus = navbarStatus;

			ShortcutEntry close = new ShortcutEntry("&Close", new EventHandler(Event_CloseWindow), Shortcut.None,
				new ShortcutLocation("menubar", "practice", "close")
			);
			close.Tag					= w;

			ShortcutEntry statusbar		= new ShortcutEntry("&Status Bar", new EventHandler(Event_ToggleStatusbar), Shortcut.None,
				new ShortcutLocation("menubar", "window", "status-bar")
			);
			statusbar.Tag = w;
			statusbar.Checked = false;

			ShortcutEntry fullscreen	= new ShortcutEntry("&Full Screen", new EventHandler(Event_FullScreenMode), Shortcut.None,
				new ShortcutLocation("menubar", "window", "fullscreen-mode")
			);
			fullscreen.Tag				= w;
			fullscreen.Checked			= false;

			otherShortcuts.Add(fullscreen);
			otherShortcuts.Add(largeImages);
			otherShortcuts.Add(smallImages);
			otherShortcuts.Add(navbarStatus);
			otherShortcuts.Add(statusbar);
			otherShortcuts.Add(close);

			// Assigned by key, so configuring the same window a second time replaces its entries.
			_otherShortcuts[w]			= otherShortcuts;
			_windowToolbarSettings[w]	= toolbarSettings;
		}

		//		Callback to handle a newly created window.
		protected override void OnWindowCreated(WindowController window)
		{
			// Every window shares the same filtered configuration element.
			window.Configuration = _configuration.DocumentElement;
		}

		protected override void UpdateTaskList(List<TaskDescription> tasks, WindowController window)
		{
			// Rebuilds the Window menu. The first nine tasks become numbered entries window1 to
			// window9, followed by this window's own entries and a Close Window entry bound to
			// Escape; with 12 tasks, tasks 10 to 12 get no entry.
			base.UpdateTaskList(tasks, window);

			const string ENTRY_FORMAT = "&{0} {1}";

			List<ShortcutEntry> entries = new List<ShortcutEntry>(tasks.Count);

			int max = 9;

			int mi = tasks.Count;
			if (mi > max)
			{
				mi = max;
			}

			int i;
			ShortcutEntry entry;
			for (i = 0; i < mi; i++)
			{
				entry = new ShortcutEntry(
					string.Format(ENTRY_FORMAT, i + 1, tasks[i].Task.Title),
					new EventHandler(WindowMenu_TaskSelected),
					Shortcut.None,
					new ShortcutLocation("menubar", "window", string.Format("window{0}", i + 1))
					);

				entry.Tag = tasks[i];

				if (i == 0)
				{
					entry.Checked = true;
				}

				entries.Add(entry);
			}
			
			// Throws when ConfigureMenus has not run for this window.
			entries.AddRange(_otherShortcuts[window]);

			// For a single-practice user, every task list update shows the sidebar.
			if (_singlePractice)
			{
				SetSidebarVisible(window, true);
			}

			ShortcutEntry close = new ShortcutEntry(
				"&Close Window",
				new EventHandler(WindowMenu_CloseWindow),
				(Shortcut)Keys.Escape,
				new ShortcutLocation("menubar", "window", "window-close")
				);

			close.Tag = window;

			entries.Add(close);

			window.Menus.OtherShortcuts = entries;
		}


		//		Closes the current task of a window, except for the practice home pages.
		private void WindowMenu_CloseWindow(object sender, EventArgs e)
		{
			ShortcutEntry entry = sender as ShortcutEntry;
			WindowController controller = entry.Tag as WindowController;
			// Does nothing when the window has no current task.
			if (controller.Section.CurrentTask != null
				&& controller.Section.CurrentTask.Name != "Business Office Practice Home"
				&& controller.Section.CurrentTask.Name != "Medical Office Practice Home"
				&& controller.Section.CurrentTask.Name != "Business Office Select Practice Dashboard")
			{
				controller.Section.CurrentTask.Task.Close();
			}
		}

		protected override void SetSidebarVisible(WindowController window, bool visible)
		{
			base.SetSidebarVisible(window, visible);

			// Keeps the Navigation Pane entry in step with the sidebar's real state; the window
			// must have been configured.
			ToolbarSettings settings = _windowToolbarSettings[window];
			settings.NavbarStatus.Checked = visible;
			
		}

		//		Callback to handle a task menu item selection.
		private void WindowMenu_TaskSelected(object sender, EventArgs e)
		{
			ShortcutEntry entry = sender as ShortcutEntry;
			TaskDescription description = entry.Tag as TaskDescription;

			description.Task.Section.SwapTo(description, description.Parameters);
		}

		private bool? IsMenuItemChecked(string menuText, WindowController window)
		{
			// Returns null when no entry has this text, so callers that read Value depend on the
			// text existing in ConfigureMenus.
			foreach (ShortcutEntry shortCut in _otherShortcuts[window])
			{
				if (shortCut.Text == menuText)
				{
					return shortCut.Checked;
				}
			}

			return null;
		}

		private void SetMenuItemChecked(string menuText, WindowController window, bool _checked)
		{
			foreach (ShortcutEntry shortCut in _otherShortcuts[window])
			{
				if (shortCut.Text == menuText)
				{
					shortCut.Checked = _checked;
					break;
				}
			}
		}

		private ShortcutEntry FindShortcutEntry(string menuText, WindowController window)
		{
			// Returns the first entry whose text matches, or null.
			foreach (ShortcutEntry shortCut in _otherShortcuts[window])
			{
				if (shortCut.Text == menuText)
				{
					return shortCut;
				}
			}

			return null;
		}

		//		Callback to handle a menu's Exit shortcut event.
		private void Event_Exit(object sender, EventArgs e)
		{
			CloseAllWindows();
		}

		//		Callback to handle the shortcut event to toggle the sidebar patient navigator.
		private void Event_ToggleSidebar(object sender, EventArgs e)
		{
			ShortcutEntry entry = sender as ShortcutEntry;
			WindowController window = entry.Tag as WindowController;

			// The entry is the same object as this window's NavbarStatus, so SetSidebarVisible
			// also flips entry.Checked; after the call, it holds the new state.
			SetSidebarVisible(window, !entry.Checked); // toggle it to non-checked option, is a radio button

			bool isFullScreen = IsMenuItemChecked("&Full Screen", window).Value;

			// if it was in fullscreen, let us undo this and only show the sidebar for the time being
			if (isFullScreen && entry.Checked)
			{
				// Showing the sidebar ends full screen: the menu returns, the Full Screen entry is
				// unchecked, and the status bar stays hidden.
				SetMenuVisible(window, true);
				SetMenuItemChecked("&Full Screen", window, false);

				window.Statusbar.Statusbar.Visible = false;
				SetMenuItemChecked("&Status Bar", window, false);
				MakeFullScreen(window, false);
			}
		}

		//		Callback to handle the shortcut event to toggle the status bar.
		private void Event_ToggleStatusbar(object sender, EventArgs e)
		{
			ShortcutEntry entry = sender as ShortcutEntry;
			WindowController window = entry.Tag as WindowController;

			// After the flip, the entry mirrors whether the status bar is actually visible.
			window.Statusbar.Statusbar.Visible = !window.Statusbar.Statusbar.Visible;
			entry.Checked = window.Statusbar.Statusbar.Visible;
			bool isFullScreen = IsMenuItemChecked("&Full Screen", window).Value;

			// if it was in fullscreen, let us undo this and only show the status bar for the time being
			if (isFullScreen && entry.Checked)
			{
				// Showing the status bar while in full screen also restores the menu and the
				// sidebar and leaves full screen.
				SetMenuVisible(window, true);
				SetMenuItemChecked("&Full Screen", window, false);
				SetSidebarVisible(window, true);

				MakeFullScreen(window, false);
			}
		}

		protected override void OnTaskRequestedFullScreen(bool fullscreenOn, WindowController window, bool dontResizeWindow)
		{
			// Handled like the menu entry: the Full Screen entry's checked state is toggled from
			// whatever it currently is.
			FullScreenRequested(FindShortcutEntry("&Full Screen", window), dontResizeWindow);
		}

		//		Makes the given window full screen.
		private void MakeFullScreen(WindowController window, bool fullscreenOn)
		{
			OnFullScreenChanged(fullscreenOn);
		}

		//		Callback to handle the shortcut event to make the current window full
		//		screen.  This results in all other windows being closed.
		private void Event_FullScreenMode(object sender, EventArgs e)
		{
			ShortcutEntry entry = sender as ShortcutEntry;
			FullScreenRequested(entry, false);
		}

		private void FullScreenRequested(ShortcutEntry shortcut, bool dontResizeWindow)
		{
			// The entry's Tag carries its window. Turning full screen on hides the menu and
			// sidebar, turning it off shows them, and the status bar is hidden either way.
			WindowController window = shortcut.Tag as WindowController;

			shortcut.Checked = !shortcut.Checked;
			window.MakeFullScreen(shortcut.Checked);

			SetMenuVisible(window, !shortcut.Checked);
			SetSidebarVisible(window, !shortcut.Checked);

			window.Statusbar.Statusbar.Visible = false;
			SetMenuItemChecked("&Status Bar", window, false);

			MakeFullScreen(window, shortcut.Checked);
		}

		//		Callback to handle the shortcut event to change passwords.
		private void Help_ChangePassword(object sender, EventArgs e)
		{
			LoginController login = new LoginController();
			login.HandlePasswordChange(_username, false);
		}

		//		Callback to handle the help shortcut event to show 'about'
		//		information to the user.
		private void Help_About(object sender, EventArgs e)
		{
			ILogHelper logHelper = new ExceptionHandler();

			SplashScreenController screen = new SplashScreenController();
			screen.ExitOnClose = false;

			screen.AddControl(new AboutSplashControl(typeof(NorvavoMainController), typeof(MainController),
				typeof(ExceptionDialog), logHelper));

			screen.ShowDialog();
		}

		private void Help_RemoteAssistance(object sender, EventArgs e)
		{
			GoToAssistController gotoAssist = new GoToAssistController();
			gotoAssist.Start();
		}

		//		Callback to handle the shortcut event to open a new practice.
		private void Event_Open(object sender, EventArgs e)
		{
			// Opening from the menu or toolbar starts a practice section the same way a new window
			// does.
			SetupSectionControllers(false);
		}

		//		Callback to handle the shortcut event to close a specific window.
		private void Event_CloseWindow(object sender, EventArgs e)
		{
			ShortcutEntry entry = sender as ShortcutEntry;
			WindowController window = entry.Tag as WindowController;
			// The window is closed first, then its current task, if there is one.
			window.CloseWindow();

			if (window.Section.CurrentTask != null)
			{
				window.Section.CurrentTask.Task.Close();
			}
		}

		//		Callback to handle the shortcut event to change the toolbar images to large.
		private void Event_UseLargeButtons(object sender, EventArgs e)
		{
			ShortcutEntry		entry	= sender as ShortcutEntry;
			WindowController	window	= entry.Tag as WindowController;
			ToolbarSettings		toolbar	= _windowToolbarSettings[window];

			// Acts like a radio choice. Choosing Large while Small is active switches the images
			// and unchecks Small; choosing it again only keeps Large checked.
			if (!toolbar.Large.Checked)
			{
				toolbar.Large.Checked	= true;
				window.Menus.LargeImages = true;
				toolbar.Small.Checked	= false;
			}
			else
			{
				toolbar.Large.Checked	= true;
			}
		}

		//		Callback to handle the shortcut event to change the toolbar images to small.
		private void Event_UseSmallButtons(object sender, EventArgs e)
		{
			ShortcutEntry		entry	= sender as ShortcutEntry;
			WindowController	window	= entry.Tag as WindowController;
			ToolbarSettings		toolbar	= _windowToolbarSettings[window];

			// Mirrors the large-buttons handler, with Small taking the checked place.
			if (!toolbar.Small.Checked)
			{
				toolbar.Small.Checked	= true;
				window.Menus.LargeImages = false;
				toolbar.Large.Checked	= false;
			}
			else
			{
				toolbar.Small.Checked	= true;
			}
		}

		//		Callback to handle the shortcut event to invoke the lockout.
		private void Event_Lockout(object sender, EventArgs e)
		{
			//			Display the lockout invoked by the user.
			Lockout(true);
		}

		//		Callback to handle the idleness controller's event to re-invoke the
		//		lockout if necessary.
		private void Event_IdlenessDetected(object sender, EventArgs e)
		{
			// Raised off the UI thread, so the lockout is marshalled through the first open window
			// with userInitiated set to false; at least one window must be open.
			WindowController controller = _openWindows[0] as WindowController;
			controller.Window.Invoke(new LockoutDelegate(Lockout), new Object[] { false });
		}

		//		Manages the display of the lockout.
		private void Lockout(bool userInitiated)
		{
			// The timers stop first so no idle or intercom event fires during the lockout;
			// Event_IdleUnlocked restarts them.
			TimerActive = false;
			string windowTitle = string.Empty;
			// Every window is hidden while locked. The title passed on is the last Norvavo
			// window's title, or empty when there is none.
			foreach (WindowController controller in _openWindows)
			{
				if (controller is NorvavoWindowController)
				{
					windowTitle = controller.WindowTitle;
				}

				controller.Window.Hide();
			}

			_idlenessController.HandleLockout(_username, userInitiated, windowTitle);
		}

		//		Callback to handle the idleness controller's event to restore the last
		//		task after an unlock.
		private void Event_IdleUnlocked(object sender, EventArgs e)
		{
			// Every hidden window is shown again before the timers restart.
			foreach (WindowController window in _openWindows)
			{
				window.Window.Show();
			}

			TimerActive = true;
		}

		//		Callback to handle the event to check for new messages.
		private void Event_IntercomTimerElapsed(object sender, EventArgs e)
		{
			Intercom_CheckForMessages();
		}

		//		Delegates used to invoke the lockout from multiple windows.
		private delegate void LockoutDelegate(bool userInvoked);

		//		Delegates used to invoke the intercompopup
		private delegate void IntercomDelegate(Control owner);

		//		We have a notification from the intercom service, so
		//		we'll pop up the dialog.
		private void Intercom_ShowAlert(Control owner)
		{
			IntercomNotification notification = new IntercomNotification();

			// Closing the dialog releases the intercom lock, and the Next button steps through the
			// messages.
			notification.Closed += new EventHandler(Intercom_Closed);
			notification.NextButton.Click += new EventHandler(Intercom_NextMessage);

			notification.MessageCount = _conversationThreads.conversations.Count;

			// The first message is set before the dialog opens.
			Intercom_SetNextMessage(notification);

			notification.ShowDialog(owner);
		}

		//		Event to check for an additional message in the array.
		private void Intercom_NextMessage(object sender, EventArgs e)
		{
			// This cast requires the Next button to sit directly on the notification.
			IntercomNotification window = (IntercomNotification)((Button)sender).Parent;
			
			Intercom_SetNextMessage(window);
		}

		//		Shows the message at the current index and marks it as read.
		//		The last message turns the button into OK; after it the dialog closes.
		private void Intercom_SetNextMessage(IntercomNotification notification)
		{
			int index = notification.CurrentIndex;
			// With 3 messages, index 0 and index 1 simply show their messages. At index 2 the
			// button reads OK and the last message shows, and the click after that reaches index
			// 3, equal to the count, which closes the dialog. A single message shows OK at once.
			if ((index + 1) == _conversationThreads.conversations.Count)
			{
				notification.NextButton.Text = "OK";
			}
			else if (index == _conversationThreads.conversations.Count)
			{
				notification.Close();
				return;
			}

			notification.SetMessage((_conversationThreads.conversations[index].conversation_message.body), index);
			// Each message is marked read as soon as it is shown; its id is converted to a long.
			_intercomController.MarkMessageAsRead(Convert.ToInt64(_conversationThreads.conversations[index].id));
			notification.CurrentIndex += 1;
		}

		//		Event to check for new messages.
		private void Intercom_CheckForMessages()
		{
			// The check is skipped while an earlier check or its dialog is still active, or before
			// the controller is initialized.
			if (!_intercomLock && _intercomController.Initialized)
			{
				_intercomLock = true; //we are now checking
				_conversationThreads = _intercomController.GetUnreadMessages();
				if ( ( _conversationThreads.conversations != null && _conversationThreads.conversations.Count > 0 ) && _openWindows.Count > 0 )
				{
					//someone new sent us a message
					WindowController controller = _openWindows[0] as WindowController;
					// The lock stays set while the dialog is up, and Intercom_Closed clears it.
					// Because ShowDialog is modal, Invoke waits until the dialog is closed.
					controller.Window.Invoke(new IntercomDelegate(Intercom_ShowAlert), new object[] {controller.Window});
				}
				else
				{
					//nothing new, so reset the check lock
					_intercomLock = false;
				}
			}
		}

		//		Closed event for the intercom dialog.
		private void Intercom_Closed(object sender, EventArgs e)
		{
			_intercomLock = false;
		}

		//		Holds toolbar settings.
		private class ToolbarSettings
		{
			/// <summary>
			/// Large and Small are the toolbar size entries, with one checked at a time;
			/// NavbarStatus tracks whether the sidebar is shown.
			/// </summary>
			public ShortcutEntry	Large;
			public ShortcutEntry	Small;
			public ShortcutEntry	NavbarStatus;
		}
	}
}
