/*
 * Sets up the document-management area for one practice: it registers the document task types and
 * their menu and toolbar shortcuts, then turns incoming task requests into task controllers. The
 * constructor reads the batch-upload feature flag first, because both task registration and
 * shortcut registration check it. As a result, the billing-document task and its menu entry appear
 * only when the flag is on. StartTask picks a controller by the request type's full name and
 * builds it from the request's parameter set. It then records the resulting description on the
 * request and in the running-task list and returns it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
    public class DocumentManagementArea : BaseAreaController
    {
        /// <summary>
        /// The practice this area serves. It decides the feature flag, is the fallback PracticeID
        /// for browser requests and is the only input the billing task gets. It is also built into
        /// the add-from-file and add-from-scanner requests.
        /// </summary>
        private int _practiceId;
        /// <summary>
        /// This field is static, so every instance shares it: constructing an area for another
        /// practice replaces the value all of them see. SetupShortcuts reads it too, so it must be
        /// set before that call.
        /// </summary>
        public static bool iSBillingDocumentEnabled;
        public DocumentManagementArea(int practiceId)
            : base()
        {
            _practiceId = practiceId;
            // Must run before the registrations below and before SetupShortcuts, because both
            // branch on this value.
            iSBillingDocumentEnabled = CustomerSettingsController.IsFeatureEnabled(_practiceId, "dark-feature.kmb-batch-upload");

            this.RegisterTask(typeof(DocumentDetailTask));
            this.RegisterTask(typeof(DocumentProcessTask));
            this.RegisterTask(typeof(DocumentScanDetailTask));
            this.RegisterTask(typeof(DocumentScanTask));
            if (iSBillingDocumentEnabled)
            {
                this.RegisterTask(typeof(BillingDocument));
            }
            this.RegisterTask(typeof(DocumentTransferTask));
            this.RegisterTask(typeof(DocumentBrowserTask));
            this.RegisterTask(typeof(DocumentPrintingWizardTask));

            // Runs last so the shortcut requests can capture _practiceId, which is assigned above.
            this.SetupShortcuts();
        }

        /// <summary>
        /// Each case casts request.Parameters to GeneralParameters. A null value stays null and
        /// goes to the task constructor unchanged, except for the browser task, and a parameter
        /// object of another type throws InvalidCastException. An unmatched type name throws
        /// TypeLoadException, so a newly registered task also needs a case here.
        /// </summary>
        protected override TaskDescription StartTask(TaskRequest request)
        {
            TaskDescription taskDescription = null;
            GenericTaskController taskController = null;

            // Matching uses the full type name as text, so renaming a task class or moving it to
            // another namespace sends its requests to the default case and its exception.
            switch (request.Type.ToString())
            {
                case "Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.DocumentDetailTask":
                    Domain.GeneralParameters documentDetailParameters = (Domain.GeneralParameters)request.Parameters;
                    taskController = new DocumentDetailTask(documentDetailParameters);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.DocumentProcessTask":
                    Domain.GeneralParameters documentProcessParameters = (Domain.GeneralParameters)request.Parameters;
                    taskController = new DocumentProcessTask(documentProcessParameters);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.DocumentScanDetailTask":
                    Domain.GeneralParameters documentScanDetailParameters = (GeneralParameters)request.Parameters;
                    taskController = new DocumentScanDetailTask(documentScanDetailParameters);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.DocumentScanTask":
                    Domain.GeneralParameters documentScanParameters = (GeneralParameters)request.Parameters;
                    taskController = new DocumentScanTask(documentScanParameters);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.DocumentTransferTask":
                    Domain.GeneralParameters documentTransferParameters = (GeneralParameters)request.Parameters;
                    taskController = new DocumentTransferTask(documentTransferParameters);
                    break;

                case "Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.DocumentBrowserTask":
                    Domain.GeneralParameters documentBrowserParameters = (GeneralParameters)request.Parameters;

                    // The browser task always gets a PracticeID. A missing parameter set is
                    // replaced with one that holds only this practice's ID, and an existing set
                    // that lacks the key gets it added. For example, the Find Documents shortcut
                    // sends an empty set, which leaves here holding PracticeID = _practiceId.
                    if (documentBrowserParameters == null)
                    {
                        documentBrowserParameters = new Domain.GeneralParameters("PracticeID", _practiceId);
                    }

                    if (!documentBrowserParameters.ContainsKey("PracticeID"))
                    {
                        documentBrowserParameters.Add("PracticeID", _practiceId);
                    }

                    // The new set is written back only when the request had none, which keeps
                    // request.Parameters in step with what the task received.
                    if (request.Parameters == null)
                    {
                        request.Parameters = documentBrowserParameters;
                    }

                    taskController = new DocumentBrowserTask(documentBrowserParameters);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.BillingDocument":
                    // The billing task ignores request.Parameters and is built from the area's
                    // practice ID alone.
                    taskController = new BillingDocument(_practiceId);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.DocumentPrintingWizardTask":
                    Domain.GeneralParameters generalParameters = (GeneralParameters)request.Parameters;
                    taskController = new DocumentPrintingWizardTask(generalParameters);
                    break;

                default:
                    throw new TypeLoadException("Could not find or launch task type " + request.Type.ToString());
            }

            // The description is stored on the request and added to _runningTasks before it is
            // returned, so the request and the area's list refer to the same running task.
            if (taskController != null)
            {
                taskDescription = this.GetTaskDescription(taskController, request);
                request.RunningTask = taskDescription;

                _runningTasks.Add(taskDescription);
            }

            return taskDescription;
        }

        void SetupShortcuts()
        {
            // The top-level Documents menu has no handler; the entries below attach under it
            // through the shared "documents" menubar path.
            this.RegisterShortcut(new ShortcutEntry("&Documents", null, Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "documents" })));

            // Each actionable entry pairs the shared Event_StartTask handler with a prebuilt
            // TaskRequest kept in its Tag. This one also appears on the toolbar and has a
            // universal hotkey.
            ShortcutEntry findTask = new ShortcutEntry("Find &Documents...",
                new EventHandler(this.Event_StartTask), ShortcutEntry.UniversalHotkey("documents-find"),
                new ShortcutLocation("menubar", new string[] { "documents", "find" }),
                new ShortcutLocation("toolbar", new string[] { "documents-find" }));
            findTask.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Document_Find");
            TaskRequest documentBrowserRequest = new TaskRequest("Document Browser");
            // This is an empty set rather than null; StartTask adds PracticeID to it.
            documentBrowserRequest.Parameters = new Domain.GeneralParameters();
            findTask.Tag = documentBrowserRequest;

            ShortcutEntry addFromFile = new ShortcutEntry("Add Document from &File...",
                new EventHandler(this.Event_StartTask), Shortcut.None,
                new ShortcutLocation("menubar", new string[] { "documents", "add-from-file" }));
            addFromFile.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Document_New");
            TaskRequest detailRequest = new TaskRequest("Document Detail");
            // Adding from file opens the detail task in Add edit mode with AddMode Unattached, all
            // document permissions and this practice's ID.
            Domain.GeneralParameters parameters = new Domain.GeneralParameters();
            parameters.Add("EditMode", DocumentDetailEditMode.Add);
            parameters.Add("AddMode", DocumentDetailAddMode.Unattached);
            parameters.Add("EditPermissions", new Norvavo.Superbill.BrokerServer.Definition.SecurityPermissions(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.AllPermsDocuments));
            parameters.Add("PracticeID", _practiceId);
            detailRequest.Parameters = parameters;
            addFromFile.Tag = detailRequest;

            ShortcutEntry addFromScanner = new ShortcutEntry("Add Document from &Scanner...",
                new EventHandler(this.Event_StartTask), ShortcutEntry.UniversalHotkey("add-from-scanner"),
                new ShortcutLocation("menubar", new string[] { "documents", "add-from-scanner" }));
            addFromScanner.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Document_New");
            TaskRequest scanRequest = new TaskRequest("Document Scan");
            // The scan request carries the same settings as the file request, except EditMode.
            Domain.GeneralParameters scanParameters = new Domain.GeneralParameters();
            scanParameters.Add("AddMode", DocumentDetailAddMode.Unattached);
            scanParameters.Add("EditPermissions", new Norvavo.Superbill.BrokerServer.Definition.SecurityPermissions(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.AllPermsDocuments));
            scanParameters.Add("PracticeID", _practiceId);
            scanRequest.Parameters = scanParameters;
            addFromScanner.Tag = scanRequest;
            // The billing entry is always built but registered only when the feature flag is on,
            // which matches whether BillingDocument was registered as a task.
            ShortcutEntry addFromBilling = new ShortcutEntry("Upload Billing Document",
                 new EventHandler(this.Event_StartTask), ShortcutEntry.UniversalHotkey("add-from-billing"),
                 new ShortcutLocation("menubar", new string[] { "documents", "add-from-billing" }));
            addFromBilling.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Document_New");
            TaskRequest billingRequest = new TaskRequest("Billing Document");
            billingRequest.Parameters = new Domain.GeneralParameters();
            addFromBilling.Tag = billingRequest;
            this.RegisterShortcut(findTask);
            this.RegisterShortcut(addFromFile);
            this.RegisterShortcut(addFromScanner);
            if (iSBillingDocumentEnabled)
                this.RegisterShortcut(addFromBilling);
        }

    }
}
