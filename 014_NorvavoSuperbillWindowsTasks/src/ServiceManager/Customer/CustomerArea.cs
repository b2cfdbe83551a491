#region Namespaces
// System
using System;

// ... Local
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
#endregion
    
namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer
{
	/// <summary>
	/// This class is an area that holds all the customer tasks.
	/// </summary>
	public class CustomerArea : AreaBase
	{
		#region CTOR
		/// <summary>
		/// Constructor
		/// </summary>
		public CustomerArea()
		{
			// Each type registered here has a matching case in StartTask below. A type registered
			// without a case there is still sent to the TypeLoadException when it is launched.
			RegisterTask(typeof(CustomerBrowserTask));
			RegisterTask(typeof(CustomerSelectorTask));				
			RegisterTask(typeof(CustomerDetailTask));				
			RegisterTask(typeof(SubscriptionEditionBrowserTask));
			RegisterTask(typeof(SubscriptionEditionDetailTask));

			// Shortcuts are built only after the five RegisterTask calls, so task registration is
			// done before the first RegisterShortcut call.
			SetupShortcuts();
		}
		#endregion
		
		#region StartTask
		/// <summary>
		/// Starts the task, and is here as part of its required interface.
		/// </summary>
		/// <param name="request">
		/// The request object that describes how the task was requested.  It holds the
		/// request user and request type, as well as any addition task paramters.
		/// </param>
		/// <returns>
		/// This is the most important thing to return, it can even be plugied into a MDI child
		/// creation
		/// </returns>
		protected override TaskDescription StartTask(TaskRequest request)
		{
			// Starts as null and is replaced only once a controller has been built and described.
			TaskDescription description = null;
			// Holds whichever controller the switch builds. All five cases assign a new instance,
			// and anything else throws before this is read.
			Norvavo.Windows.Tasks.GenericTaskController controller = null;
			
			// start the specified task
			switch(request.Type.ToString())
			{				
				// Cases compare the full type name, namespace included. Renaming or moving a task
				// class changes that string, so requests for it stop matching and fall to the
				// default throw. For example, CustomerBrowserTask in this namespace gives exactly
				// the string on this line.
				case "Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.CustomerBrowserTask":
					controller = new CustomerBrowserTask();
					break;
                // The selector is built without arguments, so any request.Parameters are ignored
                // for it, as they are for both browser cases.
                case "Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.CustomerSelectorTask":
                    controller = new CustomerSelectorTask();
                    break;
				case "Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.CustomerDetailTask":
				    // The as-cast yields null when Parameters is missing or of another type, and
				    // reading Id on the next line then throws a NullReferenceException. The New
				    // Customer shortcut supplies SimpleDetailParameters(-1, false), which builds
				    // CustomerDetailTask(-1, false).
				    var customerDetailParams = request.Parameters as SimpleDetailParameters;
				    controller = new CustomerDetailTask(customerDetailParams.Id, customerDetailParams.Edit);
					break;
				case "Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.SubscriptionEditionBrowserTask":
					controller = new SubscriptionEditionBrowserTask();
					break;
				case "Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.SubscriptionEditionDetailTask":
                    // The as-cast result is passed straight to the constructor, so a request
                    // without GeneralParameters hands it null instead of failing here. The New
                    // Subscription Edition shortcut supplies GeneralParameters("Editing", false).
                    controller = new SubscriptionEditionDetailTask(request.Parameters as GeneralParameters);
					break;
				default:
					// Any request whose type name is not one of the five above ends here. The
					// message includes that name, so the unmatched type can be seen in the
					// exception.
					throw new System.TypeLoadException("Could not find or launch task type "+request.Type.ToString());
			}
			
			// get task description if server launched a task
			if (controller != null)
				{
					// The description is built from both the new controller and the original
					// request. It is what the caller receives and what this area records.
					description = GetTaskDescription(controller,request);

					// This must follow GetTaskDescription, because that call produces the value.
					// Writing it back lets whoever holds the request reach the running task.
					request.RunningTask = description;
					// _runningTasks is inherited state. Each successful start adds one entry, so
					// starting the same task twice adds two descriptions.
					_runningTasks.Add(description);
				}
			
			// return task description to requesting client
			return description;
		}
		#endregion

		#region SetupShortcuts
		/// <summary>
		/// Creates and sets up the shortcuts needed for this area.
		/// </summary>
		private void SetupShortcuts()
		{
			// open existing customer task
			ShortcutEntry customerBrowserTaskShortcut = new ShortcutEntry(
				"&Find Customer...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.F6,
				new ShortcutLocation("menubar", new string[] {"customer", "find-customer"}),				
				new ShortcutLocation("toolbar", new string[] {"find-customer"}));
			// Every entry here uses Event_StartTask as its handler and keeps a TaskRequest in its
			// Tag. This request name, "Customer Browser", is the same string as the TaskName
			// attribute on CustomerBrowserTask, and F6 is this entry's key.
			customerBrowserTaskShortcut.Tag = new TaskRequest("Customer Browser");
			// Icons are loaded by resource name. Many entries in this method reuse
			// "Practice_Find", including ones that create new records.
			customerBrowserTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

			// new customer task
            ShortcutEntry customerDetailTaskShortcut = new ShortcutEntry(
				"New Custome&r...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"customer", "add-new-customer"}),
				new ShortcutLocation("toolbar", new string[] {"add-new-customer" }));
			// "Customer Detail" is also both the EditTaskName and NewTaskName of
			// CustomerBrowserTask. The browser's New button and this menu entry therefore name the
			// same task.
			customerDetailTaskShortcut.Tag = new TaskRequest("Customer Detail");
			((TaskRequest)customerDetailTaskShortcut.Tag).Parameters = new SimpleDetailParameters(-1, false);
			customerDetailTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

			// open existing subscription edition task
			ShortcutEntry subscriptionEditionBrowserTaskShortcut = new ShortcutEntry(
				"Find Subscription &Edition...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"customer", "find-subscription-edition"}));
			// The subscription edition entries sit under the same "customer" menubar path as the
			// customer entries, but unlike them they have no toolbar location.
			subscriptionEditionBrowserTaskShortcut.Tag = new TaskRequest("Subscription Edition Browser");
			subscriptionEditionBrowserTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

			// new subscription edition task
			ShortcutEntry subscriptionEditionDetailTaskShortcut = new ShortcutEntry(
				"New &Subscription Edition...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"customer", "add-new-subscription-edition"}));
			// Tag is read back as a plain object, so Parameters can only be set on the next line
			// through a cast to TaskRequest. That cast is the same pattern used for every
			// new-record entry.
			subscriptionEditionDetailTaskShortcut.Tag = new TaskRequest("Subscription Edition Detail");
            ((TaskRequest)subscriptionEditionDetailTaskShortcut.Tag).Parameters = new GeneralParameters("Editing", false);
			subscriptionEditionDetailTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

			// open existing Security Group task
			ShortcutEntry securityGroupBrowserTaskShortcut = new ShortcutEntry(
				"&Find Group...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"security", "find-security-group"}));
			// "Group Browser" here, and "User Browser" below, are also the request names of the
			// Security Groups and Users sidebar entries further down. Those sidebar and menubar
			// entries therefore carry requests with the same names.
			securityGroupBrowserTaskShortcut.Tag = new TaskRequest("Group Browser");
			securityGroupBrowserTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("SecurityGroup_Find");
			
			// open existing User task
			ShortcutEntry userBrowserTaskShortcut = new ShortcutEntry(
				"Find &User...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.F7,
				new ShortcutLocation("menubar", new string[] {"security", "find-user"}));
			// F7 and F6 are the only function keys assigned in this method; every other entry uses
			// Shortcut.None.
			userBrowserTaskShortcut.Tag = new TaskRequest("User Browser");
			userBrowserTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("UserAccount_Find");

			// new User task
			ShortcutEntry userDetailTaskShortcut = new ShortcutEntry(
				"&New User...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"security", "add-new-user"}));
			// New-record entries throughout this method share SimpleDetailParameters(-1, false).
			// For the customer case, StartTask turns this into an Id of -1 and Edit false.
			userDetailTaskShortcut.Tag = new TaskRequest("User Detail");
            ((TaskRequest)userDetailTaskShortcut.Tag).Parameters = new SimpleDetailParameters(-1, false);
			userDetailTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("UserAccount_New");
			
			// open new Security Options task
			ShortcutEntry securityOptionsDetailTaskShortcut = new ShortcutEntry(
				"S&ecurity Policy Options",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"security", "edit-options"}));
			// Unlike the other new or detail entries under "security", this request is given no
			// Parameters here.
			securityOptionsDetailTaskShortcut.Tag = new TaskRequest("Security Policy Options");
			securityOptionsDetailTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");
			
			// new Security Group task
			ShortcutEntry securityGroupDetailTaskShortcut = new ShortcutEntry(
				"New Securit&y Group...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"security", "new-security-group"}));
			securityGroupDetailTaskShortcut.Tag = new TaskRequest("Group Detail");
            ((TaskRequest)securityGroupDetailTaskShortcut.Tag).Parameters = new SimpleDetailParameters(-1, false);
            // The group entries pair "SecurityGroup_Find" and "SecurityGroup_New" icons, as the
            // user entries pair "UserAccount_Find" and "UserAccount_New".
            securityGroupDetailTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("SecurityGroup_New");

            // open Manage Insurance task
            ShortcutEntry manageInsuranceShortcut = new ShortcutEntry(
                "&Manage Insurance...",
                new System.EventHandler(Event_StartTask),
                System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "master-data-sources", "manage-insurance" }));
            // The two-element path "master-data-sources", "manage-insurance" is the prefix of the
            // six three-element insurance paths that follow.
            manageInsuranceShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

			// open existing insurance company task
			ShortcutEntry insuranceBrowserTaskShortcut = new ShortcutEntry(
				"Find Insurance &Company...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "master-data-sources", "manage-insurance", "find-insurance-company" }));
            // Three-element paths place these entries one level below the manage-insurance path
            // instead of directly under "master-data-sources".
            insuranceBrowserTaskShortcut.Tag = new TaskRequest("Insurance Company Browser");
            insuranceBrowserTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

			// new insurance company task
			ShortcutEntry insuranceDetailTaskShortcut = new ShortcutEntry(
				"New Insu&rance Company...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "master-data-sources", "manage-insurance", "add-new-insurance-company" }));
			// The company detail request gets the same (-1, false) parameters as the other
			// new-record entries.
			insuranceDetailTaskShortcut.Tag = new TaskRequest("Insurance Company Detail");
            ((TaskRequest)insuranceDetailTaskShortcut.Tag).Parameters = new SimpleDetailParameters(-1, false);
            insuranceDetailTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("InsuranceCompany_New");

			// open existing insurance plan task
			ShortcutEntry insurancePlanBrowserTaskShortcut = new ShortcutEntry(
				"Find Insurance &Plans...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "master-data-sources", "manage-insurance", "find-insurance-plan" }));
			// The plan browser is built before the plan detail, but the two are registered in the
			// opposite order further down.
			insurancePlanBrowserTaskShortcut.Tag = new TaskRequest("Insurance Plan Browser");
            insurancePlanBrowserTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("InsurancePlan_Find");

			// new insurance plan task
			ShortcutEntry insurancePlanDetailTaskShortcut = new ShortcutEntry(
				"New Insurance Pl&an...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "master-data-sources", "manage-insurance", "add-new-insurance-plan" }));
			insurancePlanDetailTaskShortcut.Tag = new TaskRequest("Insurance Plan Detail");
            ((TaskRequest)insurancePlanDetailTaskShortcut.Tag).Parameters = new SimpleDetailParameters(-1, false);
            insurancePlanDetailTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("InsurancePlan_New");

			// merge insurance companies
			ShortcutEntry insuranceMergeBrowserTaskShortcut = new ShortcutEntry(
				"Merge &Insurance Companies...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "master-data-sources", "manage-insurance", "merge-insurance-companies" }));
            // Request names are plain strings, like "Customer Browser" and the TaskName on
            // CustomerBrowserTask. A typo in names such as these "Admin" ones is therefore not
            // caught when the code is compiled.
            insuranceMergeBrowserTaskShortcut.Tag = new TaskRequest("Insurance Company Merge Browser Admin");
            insuranceMergeBrowserTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

            // merge insurance plan
            ShortcutEntry insurancePlanMergeBrowserTaskShortcut = new ShortcutEntry(
                "&Merge Insurance Plans...",
                new System.EventHandler(Event_StartTask),
                System.Windows.Forms.Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "master-data-sources", "manage-insurance", "merge-insurance-plans" }));
            insurancePlanMergeBrowserTaskShortcut.Tag = new TaskRequest("Insurance Plan Merge Browser Admin");
            insurancePlanMergeBrowserTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");
 
			// open existing Eligibility task
			ShortcutEntry eligibilityCompanyBrowserTaskShortcut = new ShortcutEntry(
				"&Find Electronic Payer Connection...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"edi", "find-electronic-payer--connection"}));
			// The eligibility entries use "Clearinghouse Payer" request names while their labels
			// say Electronic Payer Connection. Their path keys are literal strings, double hyphen
			// included.
			eligibilityCompanyBrowserTaskShortcut.Tag = new TaskRequest("Clearinghouse Payer Browser");
			eligibilityCompanyBrowserTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");
			
			// new Eligibility task
			ShortcutEntry eligibilityCompanyDetailTaskShortcut = new ShortcutEntry(
				"New Electronic P&ayer Connection...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"edi", "add-new-electronic-payer--connection"}));
			eligibilityCompanyDetailTaskShortcut.Tag = new TaskRequest("Clearinghouse Payer Detail");
            ((TaskRequest)eligibilityCompanyDetailTaskShortcut.Tag).Parameters = new SimpleDetailParameters(-1, false);
            eligibilityCompanyDetailTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

			// open existing clearinghouse task
			ShortcutEntry clearinghouseBrowserTaskShortcut = new ShortcutEntry(
				"Find &Clearinghouse Connection...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"edi", "find-clearinghouse-connection"}));
            // The clearinghouse connection browser request name is reused by the Clearinghouse
            // Connections sidebar entry further down.
            clearinghouseBrowserTaskShortcut.Tag = new TaskRequest("Clearinghouse Connection Browser");
            clearinghouseBrowserTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

			// new clearinghouse task
			ShortcutEntry clearinghouseDetailTaskShortcut = new ShortcutEntry(
				"&New Clearinghouse Connection...",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("menubar", new string[] {"edi", "add-new-clearinghouse-connection"}));
			// The clearinghouse detail, like the payer detail, gets SimpleDetailParameters(-1,
			// false) through the Tag cast.
			clearinghouseDetailTaskShortcut.Tag = new TaskRequest("Clearinghouse Connection Detail");
             ((TaskRequest)clearinghouseDetailTaskShortcut.Tag).Parameters = new SimpleDetailParameters(-1, false);
            clearinghouseDetailTaskShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

			// Customers Sidebar
			ShortcutEntry customersSidebarShortcut = new ShortcutEntry(
					"Customers",
					new System.EventHandler(Event_StartTask),
					System.Windows.Forms.Shortcut.None,
					new ShortcutLocation("sidebar", new string[0]));
			// Sidebar entries pass an empty path array and reuse menubar request names. The
			// Customers entry and Find Customer above both carry a request named "Customer
			// Browser".
			customersSidebarShortcut.Tag = new TaskRequest("Customer Browser");
            customersSidebarShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

			// Master Data Sources Sidebar
			ShortcutEntry masterSidebarShortcut = new ShortcutEntry(
				"Master Data Sources",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("sidebar", new string[0]));
			// "Master Data Sources Home" is the only sidebar request name that no menubar entry in
			// this method also uses.
			masterSidebarShortcut.Tag = new TaskRequest("Master Data Sources Home");
            masterSidebarShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

			// Users Sidebar
			ShortcutEntry userSidebarShortcut = new ShortcutEntry(
				"Users",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("sidebar", new string[0]));
			userSidebarShortcut.Tag = new TaskRequest("User Browser");
            userSidebarShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("UserAccount_Find");

			// Security Sidebar
			ShortcutEntry securitySidebarShortcut = new ShortcutEntry(
				"Security Groups",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("sidebar", new string[0]));
			securitySidebarShortcut.Tag = new TaskRequest("Group Browser");
            securitySidebarShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("SecurityGroup_Find");

			// Eligibility Sidebar
			ShortcutEntry eligibilitySidebarShortcut = new ShortcutEntry(
				"Electronic Payer Connections",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("sidebar", new string[0]));
			// The payer sidebar reuses "Clearinghouse Payer Browser" from the Find Electronic
			// Payer Connection entry.
			eligibilitySidebarShortcut.Tag = new TaskRequest("Clearinghouse Payer Browser");
            eligibilitySidebarShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");

			// Clearinghouse Sidebar
			ShortcutEntry clearinghouseSidebarShortcut = new ShortcutEntry(
				"Clearinghouse Connections",
				new System.EventHandler(Event_StartTask),
				System.Windows.Forms.Shortcut.None,
				new ShortcutLocation("sidebar", new string[0]));
			clearinghouseSidebarShortcut.Tag = new TaskRequest("Clearinghouse Connection Browser");
            clearinghouseSidebarShortcut.Icon = Norvavo.Superbill.Windows.Tasks.Controllers.ResourceLoader.LoadIconFromResourceAsIcon("Practice_Find");
			
			// All 26 entries built above are registered here, in an order that differs from the
			// one they were built in. An entry built but left out of this list never reaches
			// RegisterShortcut.
			RegisterShortcut(customerBrowserTaskShortcut);
			RegisterShortcut(customerDetailTaskShortcut);
			RegisterShortcut(userBrowserTaskShortcut);
			RegisterShortcut(subscriptionEditionBrowserTaskShortcut);
			RegisterShortcut(subscriptionEditionDetailTaskShortcut);
            RegisterShortcut(manageInsuranceShortcut);
			RegisterShortcut(insuranceBrowserTaskShortcut);
			RegisterShortcut(insuranceDetailTaskShortcut);
			RegisterShortcut(insurancePlanDetailTaskShortcut);
			RegisterShortcut(insurancePlanBrowserTaskShortcut);
            RegisterShortcut(insuranceMergeBrowserTaskShortcut);
            RegisterShortcut(insurancePlanMergeBrowserTaskShortcut);
			RegisterShortcut(securityGroupBrowserTaskShortcut);
			RegisterShortcut(securityGroupDetailTaskShortcut);
			RegisterShortcut(eligibilityCompanyBrowserTaskShortcut);
			RegisterShortcut(securityOptionsDetailTaskShortcut);
			RegisterShortcut(clearinghouseBrowserTaskShortcut);
			RegisterShortcut(eligibilityCompanyDetailTaskShortcut);
			RegisterShortcut(clearinghouseDetailTaskShortcut);
			RegisterShortcut(customersSidebarShortcut);
			RegisterShortcut(userSidebarShortcut);
			RegisterShortcut(userDetailTaskShortcut);
			RegisterShortcut(securitySidebarShortcut);
			RegisterShortcut(masterSidebarShortcut);
			RegisterShortcut(eligibilitySidebarShortcut);
			RegisterShortcut(clearinghouseSidebarShortcut);
		}
		#endregion
	}
}
