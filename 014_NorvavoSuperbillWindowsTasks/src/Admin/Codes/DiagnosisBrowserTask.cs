/*
 * Lists diagnosis codes for a practice in a paged browser with an ICD-10/ICD-9 mode picker, and
 * opens the "Diagnosis Detail" task to create or edit entries. The constructor blocks until the
 * shared encounter lookup data is loaded. OnLoadTask then reads the useSharedData behavior flag,
 * which decides both the security permissions and whether shared or practice-local brokers serve
 * the summary and delete calls. The picker value is copied into _modeSelectedValue, where 0 means
 * ICD-10 and 1 means ICD-9. That value chooses the summary query, sets the ICD-10 flag passed to
 * the detail task, and controls whether cached ICD-10 tables are dropped after a successful save.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using System.Data;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes
{
    /// <summary>
    /// Task to handle the diagnosis browse screen.  Responsible for the following
    /// functions:  NEW, EDIT, DELETE diagnosis.
    /// </summary>
    [TaskName("Diagnosis Browser")]
    [HelpTopicId("173")]
    public class DiagnosisBrowserTask : BaseBrowserTaskController
    {
        private const int PAGE_SIZE = 20;
        private const string EDIT_TASK_NAME = "Diagnosis Detail";
        private const string TITLE_NAME = "Find Diagnosis";
        private const string SHORTCUT_NAME = "Diagnosis";
        private const string DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete {0}?";
        private const string DELETE_COLUMN_NAME = "DiagnosisName";
        private const string EDIT_ID_COLUMN_NAME = "DiagnosisCodeDictionaryID";

        private int _practiceID;
        private bool _useSharedData;
        /// <summary>
        /// Cleared of its ICD10DIAGNOSISCODEDICTIONARY table after a successful ICD-10 new or edit,
        /// as is _icd10Data below.
        /// </summary>
        private DataSet _icd10FilterData = new DataSet();
        private DataSet _icd10InitialData = new DataSet();
        private DataSet _icd10Data = new DataSet();
        internal FindDiagnosisControl _findControl = null;
        /// <summary>
        /// Copy of the find control's bucket value: 0 for ICD-10, 1 for ICD-9, matching the rows
        /// InitBrowser puts in the bucket table.
        /// </summary>
        private int _modeSelectedValue;

        public DiagnosisBrowserTask(int practiceId)
        {
            _practiceID = practiceId;
            _getDataAsync = true;
            // Must run before the next line: it blocks this thread until
            // EncountersArea.Diagnosiscodes holds more than one table, so the reference taken
            // below points at loaded lookup data.
            WaitForLookupData();
            _icd10InitialData = EncountersArea.Diagnosiscodes;
            SetTitle(TITLE_NAME);
        }

        public override void OnLoadTask()
        {
            try
            {
                // Any failure to read or parse the behavior text, such as a missing entry or a
                // value other than true/false, falls back to practice-local data.
                _useSharedData = bool.Parse(ConfigurationHelper.getBehaviorText(getConfiguration(), "useSharedData"));
            }
            catch
            {
                _useSharedData = false;
            }
            // The flag must be set before InitBrowser, because InitBrowser ends in
            // EnforceSecurity, which picks shared or local permissions from it; PopulateBrowser
            // then relies on the find control and mode value InitBrowser sets up.
            InitBrowser();
            PopulateBrowser();
            SetDeleteInvisible(true);
        }

        protected virtual void InitBrowser()
        {
            PageSize = PAGE_SIZE;

            // define the find control
            _findControl = new FindDiagnosisControl();
            _findControl.BorderStyle = BorderStyle.FixedSingle;
            _findControl.Dock = DockStyle.Top;
            _browser.FindControl = _findControl;
            _browser.TopControl = _findControl;

            // Bucket rows map ID 0 to ICD-10 and 1 to ICD-9; the ID is what BucketSelectedValue
            // returns and what the rest of the class compares against 0.
            DataTable table = new DataTable();
            table.Columns.Add("ID");
            table.Columns.Add("Mode");
            table.Rows.Add(new object[] { 0, "ICD-10" });
            table.Rows.Add(new object[] { 1, "ICD-9" });
            _findControl.BucketData = table.DefaultView;
            // The initial selection is read before the change handler is wired, so the first
            // PopulateBrowser already queries the mode shown.
            _modeSelectedValue = _findControl.BucketSelectedValue;
            _findControl.BucketDropDown.SelectedValueChanged += new EventHandler(Event_ModeChanged);
            SetSearchTopics(typeof(DiagnosisSearchQueryDomain));
            AddButtons(BrowserButtons.New | BrowserButtons.Edit | BrowserButtons.Delete, SHORTCUT_NAME);
            DeleteConfirmMessage = DELETE_CONFIRM_MESSAGE;
            DeleteDataItemColumnName = DELETE_COLUMN_NAME;
            EditTaskName = EDIT_TASK_NAME;
            // New and edit open the same detail task; StartNewTask and StartEditTask tell it apart
            // through the Editing parameter.
            NewTaskName = EDIT_TASK_NAME;
            EditIDColumnName = EDIT_ID_COLUMN_NAME;

            EnforceSecurity();
        }

        /// <summary>
        /// Chooses shared diagnosis permissions when useSharedData is on and local-diagnosis
        /// permissions otherwise, then lets the base apply them; it runs at the end of InitBrowser,
        /// after OnLoadTask has read the flag.
        /// </summary>
        protected override void EnforceSecurity()
        {
            if (_useSharedData)
            {
                NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DiagnosisNew);
                ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DiagnosisRead);
                EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DiagnosisWrite);
                DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.DiagnosisDelete);
            }
            else
            {
                NewSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.LocalDiagnosisNew);
                ReadSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.LocalDiagnosisRead);
                EditSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.LocalDiagnosisWrite);
                DeleteSecurityPermissions = SecurityPermissions.CreateSinglePermission(SecurityPermission.LocalDiagnosisDelete);
            }

            base.EnforceSecurity();
        }

        /// <summary>
        /// Each change of the mode picker re-runs the query, so PopulateSummaryData switches
        /// between ICD-10 and ICD-9 summaries.
        /// </summary>
        void Event_ModeChanged(object sender, EventArgs e)
        {
            _modeSelectedValue = _findControl.BucketSelectedValue;
            PopulateBrowser();
        }

        protected override void StartEditTask(BrowserEventArgs args)
        {
            // Nothing opens when no edit task name is set or the selected row lacks the
            // DiagnosisCodeDictionaryID column; the column value is cast straight to int.
            if (EditTaskName != "" && args.Row.Row.Table.Columns.Contains(EDIT_ID_COLUMN_NAME))
            {
                int id = (int)args.Row[EDIT_ID_COLUMN_NAME];
                TaskRequest request = new TaskRequest();
                request.TaskName = EditTaskName;
                // With EditBlock set the detail opens modally, and the browser records itself as
                // blocked by the running detail task only if OnSwitchTo reports success.
                request.RequestMode = EditBlock ? RequestMode.Modal : RequestMode.NonModal;
                request.ResultHandler = new TaskResultHandler(Event_Edit_Result);

                GeneralParameters param = new GeneralParameters();
                param.Add(DiagnosisDetailTask.ID, id);
                param.Add(DiagnosisDetailTask.Editing, true);
                // ISICD10 is true only in mode 0; the detail task uses it to choose ICD-10 or
                // ICD-9 broker calls and the matching ID column.
                param.Add(DiagnosisDetailTask.ISICD10, _modeSelectedValue == 0);
                request.Parameters = param;

                bool success = OnSwitchTo(request);
                if (EditBlock)
                {
                    if (success)
                    {
                        Blocked = true;
                        BlockReason = EditBlockMessage;
                        BlockTask = request.RunningTask;
                    }
                }
            }
        }

        protected override void StartNewTask(BrowserEventArgs args)
        {
            if (NewTaskName != null && NewTaskName != "")
            {
                TaskRequest request = new TaskRequest();
                request.TaskName = NewTaskName;
                request.RequestMode = NewBlock ? RequestMode.Modal : RequestMode.NonModal;
                request.ResultHandler = new TaskResultHandler(Event_New_Result);

                GeneralParameters param = new GeneralParameters();
                // -1 is passed as the ID for a new record; the detail task replaces it with the ID
                // of the blank row it creates.
                param.Add(DiagnosisDetailTask.ID, -1);
                param.Add(DiagnosisDetailTask.Editing, false);
                param.Add(DiagnosisDetailTask.ISICD10, _modeSelectedValue == 0);
                request.Parameters = param;

                bool success = OnSwitchTo(request);

                if (NewBlock)
                {
                    if (success)
                    {
                        Blocked = true;
                        BlockReason = NewBlockMessage;
                        BlockTask = request.RunningTask;
                    }
                }
            }
        }

        protected override void OnEditTaskResult(Norvavo.Windows.Tasks.ResultEventArgs args)
        {
            // After a successful save in ICD-10 mode, the cached ICD10DIAGNOSISCODEDICTIONARY
            // tables are removed before the base handler runs.
            if (_modeSelectedValue == 0 && args.ResultObject.Success)
            {
                if (_icd10Data.Tables.Count != 0)
                {
                    _icd10Data.Tables.Remove("ICD10DIAGNOSISCODEDICTIONARY");
                }
                if (_icd10FilterData.Tables.Count != 0)
                {
                    _icd10FilterData.Tables.Remove("ICD10DIAGNOSISCODEDICTIONARY");
                }
            }
            base.OnEditTaskResult(args);
        }

        protected override void OnNewTaskResult(Norvavo.Windows.Tasks.ResultEventArgs args)
        {
            // Same clean-up as OnEditTaskResult, additionally guarded against a null args or
            // ResultObject.
            if (_modeSelectedValue == 0 && args != null && args.ResultObject != null && args.ResultObject.Success)
            {
                if (_icd10Data.Tables.Count != 0)
                {
                    _icd10Data.Tables.Remove("ICD10DIAGNOSISCODEDICTIONARY");
                }
                if (_icd10FilterData.Tables.Count != 0)
                {
                    _icd10FilterData.Tables.Remove("ICD10DIAGNOSISCODEDICTIONARY");
                }
            }
            base.OnNewTaskResult(args);
        }

        /// <summary>
        /// Four possible queries: the shared or local broker by useSharedData, then ICD-9 for any
        /// nonzero mode and ICD-10 for mode 0, all filtered by the browser's _criteria.
        /// </summary>
        protected override QueryServiceResponse PopulateSummaryData()
        {
            if (_useSharedData)
            {
                ISharedDiagnosisBroker broker = BrokerFactory.GetSharedDiagnosisBroker();

                if (_modeSelectedValue != 0)
                {
                    return broker.GetDiagnosisSummary(_criteria);
                }
                else
                {
                    return broker.GetICD10DiagnosisSummary(_criteria);
                }
            }
            else
            {
                IDiagnosisBroker broker = BrokerFactory.GetDiagnosisBroker();

                if (_modeSelectedValue != 0)
                {
                    return broker.GetDiagnosisSummary(0, _criteria, false);
                }
                else
                {
                    return broker.GetICD10DiagnosisSummary(0, _criteria);
                }
            }
        }

        protected override UpdateServiceResponse DeleteData(BrowserEventArgs args)
        {
            // The ID is read from DiagnosisCodeDictionaryID in both modes, and the shared or local
            // broker deletes by that single ID.
            int id = (int)args.Row[EDIT_ID_COLUMN_NAME];

            if (_useSharedData)
            {
                ISharedDiagnosisBroker broker = BrokerFactory.GetSharedDiagnosisBroker();
                return broker.DeleteDiagnosis(id);
            }
            else
            {
                IDiagnosisBroker broker = BrokerFactory.GetDiagnosisBroker();
                return broker.DeleteDiagnosis(id);
            }
        }

        /// <summary>
        /// Polls every 50 ms, locking the DataSet while counting its tables, and returns only once
        /// it holds more than one table; a sleep also follows the check that ends the loop.
        /// </summary>
        public void WaitForLookupData()
        {
            bool done = false;
            while (!done)
            {
                lock (EncountersArea.Diagnosiscodes)
                {
                    done = EncountersArea.Diagnosiscodes.Tables.Count > 1;
                }

                System.Threading.Thread.Sleep(50);
            }
        }
    }
}
