/*
 * Shows a paged, searchable list of one practice's encounter templates, fetched from the medical
 * code broker with the current search values. New and Edit open the detail task, and Delete
 * removes a template by its id. An extra Print button creates an appointment batch for the
 * selected template through the appointment broker, then prints that batch for the practice. The
 * constructor must run InitBrowser before EnforceSecurity, because the latter sets the enabled
 * state of the Print button that the former creates.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings
{
    /// <summary>
    /// Summary description for TemplateBrowserTask.
    /// </summary>
    [Norvavo.Windows.Tasks.HelpTopicId("197")]
    [Norvavo.Windows.Tasks.TaskName("Template Browser")]
    [SoftwareFeatureRestriction(SoftwareFeature.Basic)]
    public class TemplateBrowserTask : BaseBrowserTaskController
    {
        #region Constants

        private const int PAGE_SIZE = 20;
        private const string EDIT_TASK_NAME = "Template Detail";
        private const string TITLE_NAME = "Find Encounter Form";
        private const string SHORTCUT_NAME = "Encounter Form";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const string DELETE_COLUMN_NAME = "Name";
        /// <summary>
        /// Gives the id column used both for opening the detail task and for deleting and printing.
        /// </summary>
        private const string EDIT_ID_COLUMN_NAME = "EncounterTemplateID";
        #endregion

        #region Members

        protected int _practiceID;
        private Button _btnPrint;
        private PrintingFormController _printingFormController;
        /// <summary>
        /// Cached by EnforceSecurity so that ToggleButtons can combine it with the base enable
        /// state.
        /// </summary>
        private bool _printEncounterFormPermission;
        #endregion

        #region Construction

        public TemplateBrowserTask(int practiceID)
        {
            this._practiceID = practiceID;

            // Set before PopulateBrowser so that the first load also runs asynchronously.
            _getDataAsync = true;
            _printingFormController = new PrintingFormController(BusinessRuleFormType.ClaimForm, this.Control);
            InitBrowser();
            PopulateBrowser();
            SetTitle(TITLE_NAME);
            // Must run after InitBrowser, since it dereferences _btnPrint.
            EnforceSecurity();
        }
        #endregion

        #region Protected Methods

        protected virtual void InitBrowser()
        {
            PageSize = PAGE_SIZE;
            AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
            _btnPrint = new Button();
            _btnPrint.Text = "Print";
            _btnPrint.Click += new EventHandler(Event_Print_Click);
            _browser.AddButton(_btnPrint);
            SetSearchTopics(typeof(TemplateSearchQueryDomain));

            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            EditTaskName = EDIT_TASK_NAME;
            // New and Edit open the same detail task; they differ only in the request the base
            // class builds.
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;
        }

        protected override void EnforceSecurity()
        {
            NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.EncounterTemplateReadDetail);
            ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.EncounterTemplateReadSummary);
            EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.EncounterTemplateEdit);
            DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.EncounterTemplateDelete);

            _printEncounterFormPermission = SystemSettingsController.HasPermission(SecurityPermission.PrintEncounterForm);
            // Print needs both the print permission and the base toggle state.
            _btnPrint.Enabled = _printEncounterFormPermission && _enableToggle;
            base.EnforceSecurity();
        }

        protected override QueryServiceResponse PopulateSummaryData()
        {
            IMedicalCodeBroker medicalCodeBroker = BrokerFactory.GetMedicalCodeBroker();
            // The practice id from the constructor scopes the summary, and _searchValues carries
            // the user's search filters.
            return medicalCodeBroker.GetEncounterTemplateSummary(_practiceID, _searchValues);
        }

        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // The cell must hold a boxed int, or this unboxing cast throws.
            int templateID = (int)args.Row[EDIT_ID_COLUMN_NAME];
            IMedicalCodeBroker medicalCodeBroker = BrokerFactory.GetMedicalCodeBroker();
            return medicalCodeBroker.DeleteEncounterTemplate(templateID);
        }

        protected override void ToggleButtons(bool enableButton)
        {
            // Equivalent to permission AND enableButton, so a base toggle can never enable Print
            // for a user without the permission.
            _btnPrint.Enabled = !_printEncounterFormPermission ? false : enableButton;
            base.ToggleButtons(enableButton);
        }

        #endregion

        #region Event Handlers

        void Event_Print_Click(object sender, EventArgs e)
        {
            // A position of -1 means the list has no current row, so there is nothing to print.
            if (_bindingManager.Position < 0)
            {
                return;
            }

            DataRowView dataRowView = _bindingManager.Current as DataRowView;
            if (dataRowView == null)
            {
                return;
            }

            int iEncounterTemplateID = (int)dataRowView[EDIT_ID_COLUMN_NAME];

            ArrayList encounterTemplateIDs = new ArrayList();
            encounterTemplateIDs.Add(iEncounterTemplateID);
            // Prints only the selected template, as a one-item batch.
            CreateAppointmentBatchAndPrint(encounterTemplateIDs);
        }

        private void CreateAppointmentBatchAndPrint(ArrayList encounterTemplateIDs)
        {
            // The wait cursor is set again here because CreateAppointmentPrintingBatch resets it
            // to the default in its finally block.
            int printingBatchID = CreateAppointmentPrintingBatch(encounterTemplateIDs);
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                _printingFormController.PrintDocumentBatch(printingBatchID, this._practiceID, "");
            }
            catch
            {
                // Errors from printing go to the caller; the finally block only restores the
                // cursor.
                throw;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private int CreateAppointmentPrintingBatch(ArrayList encounterTemplateIDs)
        {
            // Stays -1 when the service reports failure or throws. Errors are reported through
            // ExceptionHandler and are not rethrown.
            int result = -1;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IAppointmentBroker appointmentBroker = BrokerFactory.GetAppointmentBroker();
                UpdateServiceResponse response = appointmentBroker.CreateAppointmentBatchForTemplate(
                    (int[])encounterTemplateIDs.ToArray(typeof(int)));
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                }
                else
                {
                    result = response.GeneratedID;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return result;
        }
        #endregion

    }
}
