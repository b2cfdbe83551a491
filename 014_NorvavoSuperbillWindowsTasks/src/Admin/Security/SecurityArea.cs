/*
 * Registers the security administration tasks, builds the menu and toolbar shortcuts that launch
 * them, and turns each incoming task request into a running task. The constructor registers the
 * task types and then calls SetupShortcuts. Every shortcut built there routes through
 * Event_StartTask, with a TaskRequest stored in its Tag. StartTask later matches a request by its
 * type's full name, constructs the controller and records it in _runningTasks. PracticeID is
 * passed to the two practice-scoped tasks and stays 0 unless a caller assigns it before a task
 * starts.
 */
using System;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Admin;
using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using System.Drawing;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Security {
	public class SecurityArea : AreaBase {

        /// <summary>
        /// Public and mutable; StartTask reads it at launch time, so whatever value is assigned
        /// after construction is what TwoFactorAuthenticationTask and UserAccountEhrTask receive.
        /// </summary>
        public int PracticeID;

		public SecurityArea() {
            PracticeID = 0;
			// A type registered here without a matching case in StartTask would fall to that
			// switch's default branch and throw TypeLoadException.
			RegisterTask(typeof(SecurityPolicyOptionsTask));
			RegisterTask(typeof(UserRoleBrowserTask));
			RegisterTask(typeof(UserRoleDetailTask));
            RegisterTask(typeof(UserAccountTask));
            RegisterTask(typeof(UserAccountEhrTask));
            RegisterTask(typeof(TwoFactorAuthenticationTask));

			// Runs last in the constructor; when the feature flag is on it makes customer and user
			// broker calls, so constructing the area reaches the server.
			SetupShortcuts();
        }

		/// <summary>
		/// Dispatches on request.Type.ToString(), so renaming a task class or moving it to another
		/// namespace stops it matching its case, and it falls through to the default throw.
		/// </summary>
		protected override TaskDescription StartTask(TaskRequest request) {
			TaskDescription result = null;
			GenericTaskController startingTask = null;

			switch (request.Type.ToString()) {
				case "Norvavo.Superbill.Windows.Tasks.Admin.Security.SecurityPolicyOptionsTask":
					startingTask = new SecurityPolicyOptionsTask();
					break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Security.TwoFactorAuthenticationTask":
                    startingTask = new TwoFactorAuthenticationTask(this.PracticeID,new GeneralParameters());
                    break;
				case "Norvavo.Superbill.Windows.Tasks.Admin.Security.UserRoleBrowserTask":
					startingTask = new UserRoleBrowserTask();
					break;
				case "Norvavo.Superbill.Windows.Tasks.Admin.Security.UserRoleDetailTask":
					// The role detail task takes its id and edit flag from SimpleDetailParameters;
					// the New User Role shortcut below supplies id -1 with edit false.
					SimpleDetailParameters sdp = request.Parameters as SimpleDetailParameters;
					startingTask = new UserRoleDetailTask(sdp.Id, sdp.Edit);
					break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Security.UserAccountTask":
					startingTask = new UserAccountTask(new GeneralParameters());
					break;
                case "Norvavo.Superbill.Windows.Tasks.Admin.Security.UserAccountEhrTask":
					startingTask = new UserAccountEhrTask(this.PracticeID, new GeneralParameters());
					break;
				default:
					throw new TypeLoadException("Could not find or launch task of type " + request.Type.ToString());
			}

			// On every path that does not throw, startingTask is non-null, so the description is
			// linked back to the request and tracked in _runningTasks before being returned.
			if (startingTask != null) {
				result = base.GetTaskDescription(startingTask, request);
				request.RunningTask = result;
				_runningTasks.Add(result);
			}
			return result;
		}

		/// <summary>
		/// Each ShortcutLocation names a surface ("menubar" or "toolbar") and the path of menu keys
		/// under it. The TaskRequest placed in Tag is what Event_StartTask receives, and its text
		/// matches a task's TaskName, as "Security Policy Options" does below.
		/// </summary>
		private void SetupShortcuts() {
			// Find User Roles
			ShortcutEntry shortcutLaunchRoleBrowserTask = new ShortcutEntry("User &Roles...",
				new EventHandler(Event_StartTask),
				Shortcut.None,
				new ShortcutLocation("menubar", new string[] { "help", "discontinued-screens", "settings", "otherlists", "userrole-find" }),
				new ShortcutLocation("toolbar", new string[] { "userrole-find" })
				);
			shortcutLaunchRoleBrowserTask.Tag = new TaskRequest("User Role Browser Task");
			shortcutLaunchRoleBrowserTask.Icon = ResourceLoader.LoadIconFromResourceAsIcon("UserAccount_Find");

            // New User Role
            ShortcutEntry shortcutLaunchRoleDetailNew = new ShortcutEntry("New User R&ole...",
				new EventHandler(Event_StartTask),
				Shortcut.None,
				new ShortcutLocation("menubar", new string[] { "help", "discontinued-screens", "settings", "otherlists", "userrole-new" }),
				new ShortcutLocation("toolbar", new string[] { "userrole-new" })
				);
			TaskRequest request = new TaskRequest("User Role Detail Task");
			// An id of -1 with edit false is what StartTask passes to UserRoleDetailTask when this
			// New entry is used.
			request.Parameters = new SimpleDetailParameters(-1, false);
			shortcutLaunchRoleDetailNew.Tag = request;
            shortcutLaunchRoleDetailNew.Icon = ResourceLoader.LoadIconFromResourceAsIcon("UserAccount_New");

            // Security Policy Options
            ShortcutEntry shortcutLaunchSecurityPolicy = new ShortcutEntry("Security &Policy Options",
                new EventHandler(Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "settings", "settings-options", "security-policy-options" })
                );
            shortcutLaunchSecurityPolicy.Tag = new TaskRequest("Security Policy Options");

            // Two Factor Authentication
            ShortcutEntry shortcutLaunchTwoFactorSecurity = new ShortcutEntry("&Two-Factor Authentication",
                new EventHandler(Event_StartTask),
                Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "settings", "settings-options", "two-factor-authentication" })
                );
            shortcutLaunchTwoFactorSecurity.Tag = new TaskRequest("Two Factor Authentication");

            // check if featrue toggle dark-feature.converged-practice-settings is on
            ShortcutEntry shortcutLaunchUserAccountBrowser;
            // Starts null because only some branches create the Web User Roles entry; the
            // registration at the end skips it while it is still null.
            ShortcutEntry shortcutLaunchUserEHRAccountBrowser = null;
            // With this flag on, the User Accounts entry is chosen from customer and user data
            // fetched here; with it off, the else branch always builds the older User Accounts
            // request.
            if (CustomerSettingsController.IsFeatureEnabled("dark-feature.converged-practice-settings")) {
                ICustomerBroker _CustomerBroker = BrokerFactory.GetCustomerBroker();
                QueryServiceResponse _Response = _CustomerBroker.GetCustomerDetail(SystemSettingsController.CustomerId);                

                // Defaults to now, so if the customer lookup fails or the date is missing, the
                // customer counts as created after the cutoff below and, absent other conditions,
                // gets the tabbed screen.
                DateTime _CreatedDate = DateTime.Now;
                bool EhrCustomer = false;
                // first, figure out if this is an EHR customer
                if (_Response.Success && _Response.Data.Tables.Count > 0 && _Response.Data.Tables[0].Rows.Count > 0) {
                    // check if customer is an EHR customer
                    if (_Response.Data.Tables[0].Rows[0]["CompanyTypeID"] != null && !Convert.IsDBNull(_Response.Data.Tables[0].Rows[0]["CompanyTypeID"]))
                        EhrCustomer = Convert.ToInt32(_Response.Data.Tables[0].Rows[0]["CompanyTypeID"]) == (int)Norvavo.Superbill.Windows.Tasks.Controllers.AccessControl.CompanyType.EHR;
                    // read the customer's creation date
                    if (_Response.Data.Tables[0].Rows[0]["CreatedDate"] != null && !Convert.IsDBNull(_Response.Data.Tables[0].Rows[0]["CreatedDate"]))
                        _CreatedDate = Convert.ToDateTime(_Response.Data.Tables[0].Rows[0]["CreatedDate"]);
                }
                IAuthenticationBroker _AuthenticationBroker = BrokerFactory.GetAuthenticationBroker();
                QueryServiceResponse _UserResponse = _AuthenticationBroker.GetOwnUserDetail();
                // second, check if user is one of the listed staff accounts
                if (_UserResponse.Success && _UserResponse.Data.Tables.Count > 0 && _UserResponse.Data.Tables[0].Rows.Count > 0 && _UserResponse.Data.Tables[0].Rows[0]["EmailAddress"] != null) {                                        
                    string UserEmail = Convert.ToString(_UserResponse.Data.Tables[0].Rows[0]["EmailAddress"]);
                    // Lower-casing makes the comparison case-insensitive; a matching address
                    // forces the older-screen path below, regardless of the customer record.
                    switch (UserEmail.ToLowerInvariant()) {
                        case "staff.one@vendor.example":
                        case "staff.two@vendor.example":
                        case "staff.three@vendor.example":
                        case "staff.four@vendor.example":
                            EhrCustomer = true; // treat as EHR customer for below logic
                            break;
                    }
                }

                // third, check if user where to launch the new UserAccountEHR features, or launch "old" screens
                if (EhrCustomer == true ||
                    CustomerSettingsController.IsKMBCustomer ||
                    CustomerSettingsController.IsQuestCustomer ||
                    _CreatedDate < new DateTime(2016, 5, 9)
                    ) {
                    // launch UserAccount or UserRoleBrowserTask old screens
                        shortcutLaunchUserAccountBrowser = new ShortcutEntry("&User Accounts",
                            new EventHandler(Event_StartTask),
                            Shortcut.None,
                            new ShortcutLocation("menubar", new string[] { "settings", "user-accounts" })
                            );
                        shortcutLaunchUserAccountBrowser.Tag = new TaskRequest("User Accounts");
						// Customers matching the flag tested here get no Web User Roles entry;
						// everyone else on this path gets both the older accounts entry and the
						// web roles entry.
						if (!CustomerSettingsController.IsQuestCustomer)
						{
							// web user roles - new tabbed features
							TaskRequest ehrRequest = new TaskRequest("user-account-ehr");
							ehrRequest.Parameters = new GeneralParameters();
							shortcutLaunchUserEHRAccountBrowser = new ShortcutEntry("&Web User Roles", new EventHandler(Event_StartTask), Shortcut.None, new ShortcutLocation("menubar", new string[] { "settings", "web-user-roles" }));
							shortcutLaunchUserEHRAccountBrowser.Tag = ehrRequest;
						}
                }
                else {
                    // NEW tabbed features
                    TaskRequest ehrRequest = new TaskRequest("user-account-ehr");
                    ehrRequest.Parameters = new GeneralParameters();
                    shortcutLaunchUserAccountBrowser = new ShortcutEntry("&User Accounts", new EventHandler(Event_StartTask), Shortcut.None, new ShortcutLocation("menubar", new string[] { "settings", "user-accounts" }));
                    shortcutLaunchUserAccountBrowser.Tag = ehrRequest;   
                }
            }
            else {
                // old way, launch UserAccount task
                shortcutLaunchUserAccountBrowser = new ShortcutEntry("&User Accounts",
                        new EventHandler(Event_StartTask),
                        Shortcut.None,
                        new ShortcutLocation("menubar", new string[] { "settings", "user-accounts" }));
                shortcutLaunchUserAccountBrowser.Tag = new TaskRequest("User Accounts");
            }

            // The User Accounts shortcut variable is assigned on every branch above, so it is
            // always registered; the web roles entry is registered only if a branch created it.
            RegisterShortcut(shortcutLaunchRoleBrowserTask);
            RegisterShortcut(shortcutLaunchRoleDetailNew);
            RegisterShortcut(shortcutLaunchSecurityPolicy);
            RegisterShortcut(shortcutLaunchTwoFactorSecurity);
            RegisterShortcut(shortcutLaunchUserAccountBrowser);
            if (shortcutLaunchUserEHRAccountBrowser != null)
                RegisterShortcut(shortcutLaunchUserEHRAccountBrowser);
        }
    }
}
