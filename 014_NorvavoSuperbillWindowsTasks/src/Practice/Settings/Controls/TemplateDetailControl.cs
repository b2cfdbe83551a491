/*
 * Edits one encounter-form template: its name, description and print format are bound to the
 * template row, and diagnosis and procedure grids are grouped by category, with Save, Cancel and
 * Print buttons. A parent assigns the column XML and the DataViews through setters, and each
 * setter fetches the view's CurrencyManager and binds the inner TemplateDetailControlGeneral
 * controls. Adding a code first checks the category in the combo box or creates it, then asks the
 * broker for a single match and adds a row; when that fails it raises a Show...Select event with
 * the typed text. Deletions and right-click menus change the same DataTables in place, and
 * UpdateUI recounts them after each change. Save, Cancel and Print only end or cancel pending
 * edits and raise events for the parent.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Windows.Forms;
    using System.Xml;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Superbill.Windows.Tasks.Domain;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Windows.Forms;
    using Norvavo.Windows.UI.Controls.Tasks;
    using Xceed.Grid;
    using DataRow = System.Data.DataRow;

    /// <summary>
    /// Works on the DataTables behind the views it is given, so every add or delete it makes shows
    /// up in the tables the parent supplied.
    /// </summary>
    public class TemplateDetailControl : TemplateFormControl
    {
        /// <summary>
        /// Starts at 1, so with an empty category table the first generated ID is 1.
        /// </summary>
        private static int idGenerator = 1;
        #region Constants
        /// <summary>
        /// Shown as the diagnoses grid message by UpdateUI when the diagnoses table has no
        /// non-deleted rows.
        /// </summary>
        private const string DEFAULT_NO_ITEMS_IN_DIAG_LIST_MESSAGE = "There are no items to show in this view.";
        private const string DEFAULT_NO_ITEMS_IN_PROC_LIST_MESSAGE = "There are no items to show in this view.";
        private const string DELETE_DIAGNOSIS_WARNING = "Do you want to remove diagnosis '{0} - {1}' from this Encounter Form?";
        /// <summary>
        /// The three placeholders take code, name and category name, filled in by removeProcedure.
        /// </summary>
        private const string DELETE_PROCEDURE_WARNING = "Do you want to remove procedure '{0} - {1}' from Category '{2}'?";
        private const string DELETE_PROCEDURE_CATEGORY_WARNING = "Do you want to remove the category '{0}' and all procedures corresponding to this category?";
        private const string DELETE_DIAGNOSIS_CATEGORY_WARNING = "Do you want to remove the category '{0}' and all diagnosis corresponding to this category?";
        private const string DUPLICATE_DIAGNOSIS_ERROR = "The diagnosis you selected \"{0} - {1}\" is already on the list.";
        private const string DUPLICATE_PROCEDURE_ERROR = "The procedure \"{0} - {1}\" has already been added to category '{2}'.";
        /// <summary>
        /// Shown by Event_AddProcedure when the combo has no items and no category name is typed.
        /// </summary>
        private const string MISSING_PROCEDURE_CATEGORY_ERROR = "Please enter a category corresponding to the new procedure you wish to add to this encounter form.";
        private const string MISSING_DIAGNOSIS_CATEGORY_ERROR = "Please enter a category corresponding to the new diagnosis you wish to add to this encounter form.";
        #endregion Constants

        #region Fields & Properties
        /// <summary>
        /// Inner control that owns the visible inputs and grids; it is built once in the
        /// constructor and docked to fill this control.
        /// </summary>
        private TemplateDetailControlGeneral _generalControl;
        /// <summary>
        /// Column and group layout XML for the diagnoses grid; it must be assigned before
        /// TemplateDiagnosesDataSource, whose setter reads its //grid/columns and //grid/groups
        /// nodes.
        /// </summary>
        private XmlDocument _diagnosesColumns;
        /// <summary>
        /// Layout XML for the procedures grid; it must be assigned before
        /// TemplateProceduresDataSource for the same reason.
        /// </summary>
        private XmlDocument _proceduresColumns;
        /// <summary>
        /// Each menu is cleared and rebuilt on every Popup from the right-click state, so items do
        /// not carry over between clicks.
        /// </summary>
        private ContextMenu _contextMenuDiagnosis = new ContextMenu();
        private ContextMenu _contextMenuProc = new ContextMenu();
        /// <summary>
        /// Data rows picked by the last right-click on each grid; the Delete menu items read them
        /// and then set them back to null.
        /// </summary>
        private DataRowView _rowViewDiagnosis;
        private DataRowView _rowViewProc;
        private string _noItemsInDiagListMessage = DEFAULT_NO_ITEMS_IN_DIAG_LIST_MESSAGE;
        private string _noItemsInProcListMessage = DEFAULT_NO_ITEMS_IN_PROC_LIST_MESSAGE;
        private SaveButton _saveButton = new SaveButton();
        private Button _cancelButton = new Button();
        private Button _printButton = new Button();
        /// <summary>
        /// Group header picked by the last right-click on either grid. Both grids share it, and
        /// when it is not null either popup shows the category menu.
        /// </summary>
        private GroupManagerRow _groupManagerRow;

        /// <summary>
        /// Aliases for the inner control's text boxes, bound to the Name and Description of the
        /// template row.
        /// </summary>
        private TextBox _nameBox { get { return _generalControl._name; } }
        private TextBox _descBox { get { return _generalControl._description; } }

        /// <summary>
        /// Stays -1 until BindTemplateData reads the template's ID; every new diagnosis, procedure
        /// and category row is stamped with this value.
        /// </summary>
        private int _templateID = -1;
        public XmlDocument ProceduresColumns { set { _proceduresColumns = value; } }
        public XmlDocument DiagnosesColumns { set { _diagnosesColumns = value; } }

        private DataView _templateDV;
        private CurrencyManager _templateCM;
        /// <summary>
        /// A null view keeps the previous manager and bindings. A non-null view must hold at least
        /// one row, because BindTemplateData reads row 0.
        /// </summary>
        public DataView TemplateDataSource
        {
            set
            {
                _templateDV = value;
                if (_templateDV != null)
                {
                    // The manager is kept so Save, Cancel and Print can end or cancel the pending
                    // edit on the template row.
                    _templateCM = (CurrencyManager)this.BindingContext[_templateDV];
                    this.BindTemplateData();
                }
            }
        }

        private DataView _templateDiagnosisDV;
        private CurrencyManager _templateDiagnosisCM;
        /// <summary>
        /// Requires DiagnosesColumns to be assigned first, since the binding step reads the layout
        /// XML.
        /// </summary>
        public DataView TemplateDiagnosesDataSource
        {
            set
            {
                _templateDiagnosisDV = value;
                if (_templateDiagnosisDV != null)
                {
                    // This manager is used for EndCurrentEdit and CancelCurrentEdit on the
                    // diagnoses view; AddDiagnosis fetches it again after each add.
                    _templateDiagnosisCM = (CurrencyManager)this.BindingContext[_templateDiagnosisDV];
                    this.BindDiagnosesData();
                }
            }
        }

        private DataView _templateProceduresDV;
        private CurrencyManager _templateProceduresCM;
        /// <summary>
        /// Requires ProceduresColumns to be assigned first, since the binding step reads the layout
        /// XML.
        /// </summary>
        public DataView TemplateProceduresDataSource
        {
            set
            {
                _templateProceduresDV = value;
                if (_templateProceduresDV != null)
                {
                    _templateProceduresCM = (CurrencyManager)this.BindingContext[_templateProceduresDV];
                    this.BindProceduresData();
                }
            }
        }

        private DataView _templateDiagnosisCategoriesDV;
        /// <summary>
        /// AddDiagnosis reads this view by the combo's SelectedIndex, so the diagnosis combo must
        /// stay bound to this same view for index and row to match.
        /// </summary>
        public DataView TemplateDiagnosisCategoriesDataSource
        {
            set
            {
                _templateDiagnosisCategoriesDV = value;
                if (_templateDiagnosisCategoriesDV != null)
                {
                    _templateDiagnosisCategoriesCM = (CurrencyManager)this.BindingContext[_templateDiagnosisCategoriesDV];
                    this.BindDiagnosisCategoriesData();
                }
            }
        }

        private DataView _templateProcedureCategoriesDV;
        /// <summary>
        /// AddProcedure reads this view by the procedure combo's SelectedIndex, so the combo must
        /// stay bound to this view.
        /// </summary>
        public DataView TemplateProcedureCategoriesDataSource
        {
            set
            {
                _templateProcedureCategoriesDV = value;
                if (_templateProcedureCategoriesDV != null)
                {
                    _templateProcedureCategoriesCM = (CurrencyManager)this.BindingContext[_templateProcedureCategoriesDV];
                    this.BindProcedureCategoriesData();
                }
            }
        }

        private CurrencyManager _templateProcedureCategoriesCM;
        private CurrencyManager _templateDiagnosisCategoriesCM;

        private DataView _encounterFormTypesDV;
        public DataView EncounterFormTypesDataSource
        {
            set
            {
                _encounterFormTypesDV = value;
                if (_encounterFormTypesDV != null)
                {
                    // No manager is kept for form types; the view only feeds the print format
                    // combo box.
                    this.BindEncounterFormTypesData();
                }
            }
        }

        #endregion Fields & Properties

        #region Constructors

        /// <summary>
        /// Both Add buttons and the Enter key in each code box go to the same add handlers, and
        /// each grid's Delete key and right button go to the removal and right-click handlers;
        /// EnforceSecurity may unhook some of these later.
        /// </summary>
        public TemplateDetailControl()
        {
            this.DockPadding.Top = 10;
            this.DockPadding.Left = 5;
            this.DockPadding.Right = 5;

            _generalControl = new TemplateDetailControlGeneral();

            // Lets the base class react when either Add button is enabled or disabled.
            _generalControl.diagnosisAddButton.EnabledChanged += new EventHandler(base.Event_Button_EnabledChanged);
            _generalControl.procedureAddButton.EnabledChanged += new EventHandler(base.Event_Button_EnabledChanged);

            _generalControl.diagnosisAddButton.Click += new EventHandler(Event_AddDiagnosis);
            _generalControl.procedureAddButton.Click += new EventHandler(Event_AddProcedure);

            // Pressing Enter in a code box takes the same path as clicking the matching Add
            // button.
            _generalControl.DiagnosisBoxEnterPressed += new EventHandler(Event_AddDiagnosis);
            _generalControl.ProcedureBoxEnterPressed += new EventHandler(Event_AddProcedure);

            _generalControl.Dock = DockStyle.Fill;
            this.AddControl(_generalControl);

            _generalControl.DiagnosesGrid.DeleteKeyDown += new EventHandler(Event_RemoveDiagnosis);
            _generalControl.DiagnosesGrid.RightMouseDown += new MouseEventHandler(Event_RightMouseDownDiagnoses);

            _generalControl.ProceduresGrid.DeleteKeyDown += new EventHandler(Event_RemoveProcedure);
            _generalControl.ProceduresGrid.RightMouseDown += new MouseEventHandler(Event_RightMouseDownProcedures);

            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(Event_Save);

            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(Event_Cancel);

            _printButton.Text = "Print";
            _printButton.Click += new EventHandler(Event_Print);

            this.AddButton(_saveButton);
            this.AddButton(_cancelButton);
            this.AddButton(_printButton);

            // Load runs UpdateUI, which reads both the diagnoses and procedures views, so both
            // must be set before the control is shown.
            this.Load += new EventHandler(TemplateDetailControl_Load);

            // Each grid gets its own menu, and its items are built on Popup from the state stored
            // by the right-click handlers.
            _generalControl.ProceduresGrid.ContextMenu = _contextMenuProc;
            _contextMenuProc.Popup += new EventHandler(ProceduresContextMenuPopupEventHandler);
            _generalControl.DiagnosesGrid.ContextMenu = _contextMenuDiagnosis;
            _contextMenuDiagnosis.Popup += new EventHandler(DiagnosesContextMenuPopupEventHandler);
        }

        #endregion Constructors

        #region Data Binding

        /// <summary>
        /// Binds name, description and print format through the base AddBinding. The print combo
        /// binds SelectedValue to EncounterFormTypeID, which matches the ValueMember set in
        /// BindEncounterFormTypesData.
        /// </summary>
        private void BindTemplateData()
        {
            // Throws if the view is empty or the column does not hold an int, since the value is
            // unboxed directly.
            _templateID = (int)_templateDV[0]["EncounterTemplateID"];
            this.AddBinding(_nameBox,
                "Text", _templateDV, "Name");
            this.AddBinding(_descBox,
                "Text", _templateDV, "Description");
            this.AddBinding(_generalControl.printFormatComboBox,
                "SelectedValue", _templateDV, "EncounterFormTypeID");
        }

        /// <summary>
        /// Applies the XML layout before attaching the data. Rows are sorted by code, then by
        /// category name.
        /// </summary>
        private void BindDiagnosesData()
        {
            if (_templateDiagnosisDV == null)
                return;

            // The 'as XmlElement' cast gives null when a node is missing; a null _diagnosesColumns
            // throws here.
            _generalControl.DiagnosesGrid.Columns = _diagnosesColumns.SelectSingleNode("//grid/columns") as XmlElement;
            _generalControl.DiagnosesGrid.Groups = _diagnosesColumns.SelectSingleNode("//grid/groups") as XmlElement;
            // The sort is set on the shared view itself, so anything else bound to this view sees
            // the same order.
            _templateDiagnosisDV.Sort = "DiagnosisCode,DiagnosisCategoryName";
            _generalControl.DiagnosesGrid.DataSource = _templateDiagnosisDV;
        }

        private void BindProceduresData()
        {
            if (_templateProceduresDV == null)
                return;

            _generalControl.ProceduresGrid.Columns = _proceduresColumns.SelectSingleNode("//grid/columns") as XmlElement;
            _generalControl.ProceduresGrid.Groups = _proceduresColumns.SelectSingleNode("//grid/groups") as XmlElement;
            _templateProceduresDV.Sort = "ProcedureCode,ProcedureCategoryName";
            _generalControl.ProceduresGrid.DataSource = _templateProceduresDV;
        }

        /// <summary>
        /// The combo displays Name and returns DiagnosisCategoryID as its value.
        /// </summary>
        private void BindDiagnosisCategoriesData()
        {
            if (_templateDiagnosisCategoriesDV == null)
                return;

            _generalControl.diagnosisCategoryComboBox.DataSource = _templateDiagnosisCategoriesDV;
            _generalControl.diagnosisCategoryComboBox.DisplayMember = "Name";
            _generalControl.diagnosisCategoryComboBox.ValueMember = "DiagnosisCategoryID";
        }

        private void BindProcedureCategoriesData()
        {
            if (_templateProcedureCategoriesDV == null)
                return;

            // The combo displays Name and returns ProcedureCategoryID, which
            // selectProcedureCategoryByName sets through SelectedValue.
            _generalControl.procedureCategoryComboBox.DataSource = _templateProcedureCategoriesDV;
            _generalControl.procedureCategoryComboBox.DisplayMember = "Name";
            _generalControl.procedureCategoryComboBox.ValueMember = "ProcedureCategoryID";
        }

        private void BindEncounterFormTypesData()
        {
            if (_encounterFormTypesDV == null)
                return;

            _generalControl.printFormatComboBox.DataSource = _encounterFormTypesDV;
            _generalControl.printFormatComboBox.DisplayMember = "Name";
            _generalControl.printFormatComboBox.ValueMember = "EncounterFormTypeID";
        }

        #endregion Databinding

        #region Security
        /// <summary>
        /// Editing decides which permission controls ReadOnly: UpdateTemplate for an existing
        /// template, CreateTemplate for a new one. Save is enabled only when the control is not
        /// read-only, while Print depends only on PrintSuperbill.
        /// </summary>
        protected override void EnforceSecurity()
        {
            var hasAddDiagnosesToTemplatePermission =
                Controllers.SystemSettingsController.HasPermission(SecurityPermission.CreateTemplateDiagnoses);
            var hasAddProceduresToTemplatePermission =
                Controllers.SystemSettingsController.HasPermission(SecurityPermission.CreateTemplateProcedures);
            var hasPrintingPermission =
                Controllers.SystemSettingsController.HasPermission(SecurityPermission.PrintSuperbill);

            if (this.Editing)
            {
                this.ReadOnly = !Controllers.SystemSettingsController.HasPermission(
                    SecurityPermission.UpdateTemplate);
            }
            else
            {
                this.ReadOnly = !Controllers.SystemSettingsController.HasPermission(
                    SecurityPermission.CreateTemplate);
            }

            _saveButton.Enabled = !this.ReadOnly;
            _printButton.Enabled = hasPrintingPermission;

            // Without the add-diagnoses permission, or when read-only, the diagnosis button and
            // top panel are disabled and the Enter handler is unhooked. Removing a newly built
            // delegate works because delegates for the same method on the same object compare
            // equal.
            if (!hasAddDiagnosesToTemplatePermission || this.ReadOnly)
            {
                _generalControl.diagnosisAddButton.Enabled = false;
                _generalControl.diagnosesTopPanel.Enabled = false;
                _generalControl.DiagnosisBoxEnterPressed -= new EventHandler(Event_AddDiagnosis);
            }

            // The same rule for procedures: the button is disabled and the Enter handler is
            // unhooked.
            if (!hasAddProceduresToTemplatePermission || this.ReadOnly)
            {
                _generalControl.procedureAddButton.Enabled = false;
                _generalControl.proceduresTopPanel.Enabled = !this.ReadOnly;
                _generalControl.ProcedureBoxEnterPressed -= new EventHandler(Event_AddProcedure);
            }

            // Read-only also unhooks the procedures grid's Delete key and right-click handlers, so
            // that grid stops feeding removals and menu state.
            if (this.ReadOnly)
            {
                _generalControl.ProceduresGrid.DeleteKeyDown -= new EventHandler(Event_RemoveProcedure);
                _generalControl.ProceduresGrid.RightMouseDown -= new MouseEventHandler(Event_RightMouseDownProcedures);
            }

            // The base override runs after this control has set its own buttons and handlers.
            base.EnforceSecurity();
        }
        #endregion Security

        #region User Interface & Formatting

        /// <summary>
        /// Counts the rows of the underlying tables rather than the views, so a row filter on a
        /// view does not change the figures, and deleted rows are skipped. The Hashtables serve as
        /// sets of distinct category names. For example, procedures in categories A, A and B give
        /// '3 procedures, 2 categories', and a single row gives '1 procedure, 1 category'.
        /// </summary>
        private void UpdateUI()
        {
            //Update Procedure Counts
            int ProceduresTotal = 0;
            Hashtable pc = new Hashtable(_templateProceduresDV.Count + 1);
            foreach (DataRow row in _templateProceduresDV.Table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    ProceduresTotal++;
                    // Formatting with {0} turns DBNull into an empty string, so rows with no
                    // category name count together as one category.
                    string category = string.Format(@"{0}", row["ProcedureCategoryName"]);
                    if (!pc.ContainsKey(category))
                        pc.Add(category, category);
                }
            }

            int numCategoriesProc = pc.Count;
            _generalControl.proceduresCountLabel.Text = ProceduresTotal + (ProceduresTotal == 1 ? " procedure, " : " procedures, ") +
                numCategoriesProc + (numCategoriesProc == 1 ? " category" : " categories");

            // An empty table shows the 'no items' text in the grid instead of rows.
            if (ProceduresTotal == 0)
            {
                _generalControl.ProceduresGrid.GridMessage = _noItemsInProcListMessage;
            }
            else
            {
                _generalControl.ProceduresGrid.GridMessage = String.Empty;
            }

            //Update Diagnoses Counts
            int DiagnosesTotal = 0;
            // Same counting as for procedures. For example, zero diagnoses give '0 diagnoses, 0
            // categories' and set the empty-list message.
            Hashtable dc = new Hashtable(_templateDiagnosisDV.Count + 1);
            foreach (DataRow row in _templateDiagnosisDV.Table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    DiagnosesTotal++;
                    string category = string.Format(@"{0}", row["DiagnosisCategoryName"]);
                    if (!dc.ContainsKey(category))
                        dc.Add(category, category);
                }
            }

            int numCategoriesDiag = dc.Count;
            _generalControl.diagnosesCountLabel.Text = DiagnosesTotal + (DiagnosesTotal == 1 ? " diagnosis, " : " diagnoses, ") +
                numCategoriesDiag + (numCategoriesDiag == 1 ? " category" : " categories");

            if (DiagnosesTotal == 0)
            {
                _generalControl.DiagnosesGrid.GridMessage = _noItemsInDiagListMessage;
            }
            else
            {
                _generalControl.DiagnosesGrid.GridMessage = String.Empty;
            }
        }

        #endregion User Interface & Formatting

        #region Business Logic

        /// <summary>
        /// Shows a Yes/No prompt with the active form's title as caption, or an empty caption when
        /// no form is active; it returns true only for Yes.
        /// </summary>
        private bool Confirm(string prompt)
        {
            DialogResult b = MessageBox.Show(prompt,
                Form.ActiveForm == null ? "" : Form.ActiveForm.Text,
                MessageBoxButtons.YesNo);

            if (DialogResult.Yes == b)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Searches all domains for the typed code, with results capped at 2. It adds a row only
        /// when the response succeeds and reports exactly 1 record. Zero or several matches, or any
        /// exception (passed to ExceptionHandler), return false, and the caller then raises
        /// ShowDiagnosisSelect.
        /// </summary>
        private bool AttemptToAddDiagnosisLocally()
        {
            string searchTerm = _generalControl.DiagnosisCodeText;

            SearchCriteria criteria = new SearchCriteria();
            criteria.MaxRecords = 2;
            criteria.Query = searchTerm;
            criteria.QueryDomain = "All";
            criteria.StartRecord = 0;

            try
            {
                IDiagnosisBroker broker = BrokerFactory.GetDiagnosisBroker();

                QueryServiceResponse response = broker.GetDiagnosisSummary(0, 0, 0, criteria, true);

                if (response.Success && 1 == response.TotalRecords)
                {
                    // The result table is looked up by the enum member's name.
                    DataView dataView = new DataView(response.Data.Tables[DiagnosisSummary.DIAGNOSIS.ToString()]);
                    DataRowView newDiagnosis = dataView[0];

                    this.AddDiagnosis(newDiagnosis);

                    // The code box is cleared only after a successful add, so on failure the typed
                    // text stays for the select event.
                    _generalControl.DiagnosisCodeTextBoxClear();

                    return true;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }

            return false;
        }

        /// <summary>
        /// Adds the new DX code to the DataView for saving.
        /// </summary>
        /// <param name="newDiagnosis"></param>
        public void AddDiagnosis(DataRowView newDiagnosis)
        {
            DataHelper.SetNotNullableDefaults(_templateDiagnosisDV.Table);

            // The category ID and name come from the category view row at the combo's
            // SelectedIndex.
            int categoryIndex = _generalControl.diagnosisCategoryComboBox.SelectedIndex;
            int diagnosisCategoryID =
                (int)_templateDiagnosisCategoriesDV[categoryIndex]["DiagnosisCategoryID"];
            string diagnosisCategory =
                (string)_templateDiagnosisCategoriesDV[categoryIndex]["Name"];

            //check for duplicates
            bool duplicate = false;
            // A code counts as a duplicate only within the same category name, so one code can sit
            // in two categories. For example, a code already under 'A' is accepted when 'B' is
            // selected.
            foreach (DataRow row in _templateDiagnosisDV.Table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if (row["DiagnosisCategoryName"].Equals(diagnosisCategory) &&
                        row["DiagnosisCode"].Equals(newDiagnosis["DiagnosisCode"]))
                    {
                        duplicate = true;
                        break;
                    }
                }
            }

            // Shows the validation message and adds nothing.
            if (duplicate)
            {
                ExceptionHandler.HandleValidationError(string.Format(DUPLICATE_DIAGNOSIS_ERROR, newDiagnosis["DiagnosisCode"], newDiagnosis["DiagnosisName"], diagnosisCategory));
                return;
            }

            // AddNew followed by EndEdit commits the row to the table in Added state. The row
            // carries the chosen category's ID and name plus the code fields copied from the
            // search row.
            DataRowView row2 = _templateDiagnosisDV.AddNew();
            row2["EncounterTemplateID"] = _templateID;
            row2["DiagnosisCategoryID"] = diagnosisCategoryID;
            row2["DiagnosisCategoryName"] = diagnosisCategory;
            row2["DiagnosisCodeDictionaryID"] = newDiagnosis["DiagnosisCodeDictionaryID"];
            row2["DiagnosisCode"] = newDiagnosis["DiagnosisCode"];
            row2["DiagnosisName"] = newDiagnosis["DiagnosisName"];
            row2["DiagnosisDescription"] = newDiagnosis["DiagnosisDescription"];
            row2["DiagnosisMapSource"] = newDiagnosis["DiagnosisMapSource"];
            row2.EndEdit();

            // Points the grid at the view again and fetches the manager again, so later
            // EndCurrentEdit and CancelCurrentEdit calls use the current manager.
            _generalControl.DiagnosesGrid.DataSourceOnly = _templateDiagnosisDV;
            _templateDiagnosisCM = (CurrencyManager)this.BindingContext[_templateDiagnosisDV];
            _generalControl.DiagnosisCodeTextBoxClear();
            UpdateUI();
        }

        /// <summary>
        /// A null row or a No answer changes nothing. Delete removes an Added row outright and
        /// marks any other row Deleted, and UpdateUI skips it either way.
        /// </summary>
        private void removeDiagnosis(DataRowView rowView)
        {
            if (rowView != null)
            {
                string diagnosisCode = (string)rowView["DiagnosisCode"];
                string diagnosisName = (string)rowView["DiagnosisName"];
                string diagnosisCategoryName = (string)rowView["DiagnosisCategoryName"];
                if (Confirm(String.Format(DELETE_DIAGNOSIS_WARNING, diagnosisCode, diagnosisName, diagnosisCategoryName)))
                {
                    rowView.Delete();
                    UpdateUI();
                }
            }
        }

        /// <summary>
        /// Deletes every diagnosis row in the named category, then the first matching category row,
        /// then recounts. The scan starts over after each delete, because deleting an Added row
        /// removes it from Rows and would break the running foreach. The loop ends on a pass that
        /// finds no match.
        /// </summary>
        private void removeDiagnosisCategoryByName(string diagnosisCategoryName)
        {
            while (true)
            {
                bool foundMatch = false;
                foreach (DataRow row in _templateDiagnosisDV.Table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        if (row["DiagnosisCategoryName"].Equals(diagnosisCategoryName))
                        {
                            row.Delete();
                            foundMatch = true;
                            break;
                        }
                    }
                }

                if (false == foundMatch)
                {
                    break;
                }
            }

            // Only the first non-deleted category row with exactly this name is deleted.
            foreach (DataRow row in _templateDiagnosisCategoriesDV.Table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if (row["Name"].Equals(diagnosisCategoryName))
                    {
                        row.Delete();
                        break;
                    }
                }
            }

            UpdateUI();
        }

        /// <summary>
        /// Same single-match search as for diagnoses, but through the procedure broker and its
        /// summary call.
        /// </summary>
        private bool AttemptToAddProcedureLocally()
        {
            string searchTerm = _generalControl.ProcedureCodeText;

            SearchCriteria criteria = new SearchCriteria();
            criteria.MaxRecords = 2;
            criteria.Query = searchTerm;
            criteria.QueryDomain = "All";
            criteria.StartRecord = 0;

            try
            {
                IProcedureBroker broker = BrokerFactory.GetProcedureBroker();

                QueryServiceResponse response = broker.GetProcedureSummary(0, 0, 0, criteria);

                if (response.Success && 1 == response.TotalRecords)
                {
                    DataView dataView = new DataView(response.Data.Tables[ProcedureSummary.PROCEDURES.ToString()]);
                    DataRowView newProcedure = dataView[0];

                    this.AddProcedure(newProcedure);

                    _generalControl.ProcedureCodeTextBoxClear();

                    return true;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }

            return false;
        }

        /// <summary>
        /// Adds the new procedure code to the DataView for saving.
        /// </summary>
        /// <param name="newProcedure"></param>
        public void AddProcedure(DataRowView newProcedure)
        {
            DataHelper.SetNotNullableDefaults(_templateProceduresDV.Table);

            // Same category lookup and duplicate rule as AddDiagnosis, keyed on
            // ProcedureCategoryName and ProcedureCode.
            int categoryIndex = _generalControl.procedureCategoryComboBox.SelectedIndex;
            int procCategoryID = (int)_templateProcedureCategoriesDV[categoryIndex]["ProcedureCategoryID"];
            string procCategory = (string)_templateProcedureCategoriesDV[categoryIndex]["Name"];

            //check for duplicates
            bool duplicate = false;
            foreach (DataRow row in _templateProceduresDV.Table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if ((row["ProcedureCategoryName"].Equals(procCategory)) &&
                        (row["ProcedureCode"].Equals(newProcedure["ProcedureCode"])))
                    {
                        duplicate = true;
                        break;
                    }
                }
            }

            if (duplicate)
            {
                ExceptionHandler.HandleValidationError(String.Format(DUPLICATE_PROCEDURE_ERROR, newProcedure["ProcedureCode"], newProcedure["ProcedureName"], procCategory));
                return;
            }

            // Also copies TypeOfServiceCode, a column diagnosis rows do not have.
            DataRowView row2 = _templateProceduresDV.AddNew();
            row2["EncounterTemplateID"] = _templateID;
            row2["ProcedureCategoryID"] = procCategoryID;
            row2["ProcedureCategoryName"] = procCategory;
            row2["ProcedureCodeDictionaryID"] = newProcedure["ProcedureCodeDictionaryID"];
            row2["ProcedureCode"] = newProcedure["ProcedureCode"];
            row2["ProcedureName"] = newProcedure["ProcedureName"];
            row2["ProcedureDescription"] = newProcedure["ProcedureDescription"];
            row2["TypeOfServiceCode"] = newProcedure["TypeOfServiceCode"];
            row2.EndEdit();

            _generalControl.ProceduresGrid.DataSourceOnly = _templateProceduresDV;
            _templateProceduresCM = (CurrencyManager)this.BindingContext[_templateProceduresDV];
            _generalControl.ProcedureCodeTextBoxClear();
            UpdateUI();
        }

        /// <summary>
        /// Asks for confirmation with code, name and category, then deletes the row and recounts. A
        /// null row or a No answer changes nothing.
        /// </summary>
        private void removeProcedure(DataRowView rowView)
        {
            if (rowView != null)
            {
                string procedureCode = (string)rowView["ProcedureCode"];
                string procedureName = (string)rowView["ProcedureName"];
                string procedureCategoryName = (string)rowView["ProcedureCategoryName"];
                if (Confirm(String.Format(DELETE_PROCEDURE_WARNING, procedureCode, procedureName, procedureCategoryName)))
                {
                    rowView.Delete();
                    UpdateUI();
                }
            }
        }

        /// <summary>
        /// Works like removeDiagnosisCategoryByName on the procedure and procedure category tables,
        /// with the same scan that starts over after each delete.
        /// </summary>
        private void removeProcedureCategoryByName(string procedureCategoryName)
        {
            while (true)
            {
                bool foundMatch = false;
                foreach (DataRow row in _templateProceduresDV.Table.Rows)
                {
                    if (row.RowState != DataRowState.Deleted)
                    {
                        if (row["ProcedureCategoryName"].Equals(procedureCategoryName))
                        {
                            row.Delete();
                            foundMatch = true;
                            break;
                        }
                    }
                }

                if (false == foundMatch)
                {
                    break;
                }
            }

            foreach (DataRow row in _templateProcedureCategoriesDV.Table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if (row["Name"].Equals(procedureCategoryName))
                    {
                        row.Delete();
                        break;
                    }
                }
            }

            UpdateUI();
        }
        private void Event_RemoveDiagnosis(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Scans every row and lifts idGenerator above the largest int found, then returns the
        /// counter and increments it. Deleted rows are read through their Original version, since
        /// their current value can't be read; non-int values such as DBNull are ignored. For
        /// example, IDs 3 and 7 with the counter at 1 return 8 and leave it at 9; a later call on a
        /// table whose highest ID is 4 returns 9.
        /// </summary>
        private static int NextCategoryID(DataTable table, string column)
        {
            foreach (DataRow row in table.Rows)
            {
                object value = row.RowState == DataRowState.Deleted ? row[column, DataRowVersion.Original] : row[column];
                if (value is int && (int)value >= idGenerator)
                    idGenerator = (int)value + 1;
            }
            return idGenerator++;
        }

        /// <summary>
        /// Checks or creates the category before searching for the code; the context menu's Add
        /// item also calls it. An empty combo with blank text is an error. A null SelectedItem with
        /// a typed name adds a new category row, rebinds the combo and selects its last item before
        /// AddDiagnosis reads SelectedIndex.
        /// </summary>
        private void Event_AddDiagnosis(object sender, EventArgs args)
        {
            if (_generalControl.diagnosisCategoryComboBox.Items.Count == 0 && _generalControl.diagnosisCategoryComboBox.Text.Trim().Length == 0)
            {
                ExceptionHandler.HandleValidationError(MISSING_DIAGNOSIS_CATEGORY_ERROR);
                return;
            }

            if (_generalControl.diagnosisCategoryComboBox.SelectedItem == null)
            {
                string diagnosisCategory = _generalControl.diagnosisCategoryComboBox.Text.Trim();
                if (diagnosisCategory.Length != 0)
                {
                    DataRowView newRow = _templateDiagnosisCategoriesDV.AddNew();
                    // New category IDs come from a counter shared by diagnosis and procedure
                    // categories and by every instance, moved past the highest ID already in the
                    // table, so a new category never reuses an existing ID.
                    newRow["DiagnosisCategoryID"] = NextCategoryID(_templateDiagnosisCategoriesDV.Table, "DiagnosisCategoryID");
                    newRow["EncounterTemplateID"] = _templateID;
                    newRow["Name"] = diagnosisCategory;

                    newRow.EndEdit();

                    this.BindDiagnosisCategoriesData();

                    _generalControl.diagnosisCategoryComboBox.SelectedIndex = _generalControl.diagnosisCategoryComboBox.Items.Count - 1;
                }
                else
                {
                    ExceptionHandler.HandleValidationError(MISSING_DIAGNOSIS_CATEGORY_ERROR);
                    return;
                }
            }

            // Make an attempt to add it based on the data we have locally
            if (false == this.AttemptToAddDiagnosisLocally())
            {
                // With no subscriber the code is not added and the typed text stays in the box.
                // The counts are refreshed either way.
                if (ShowDiagnosisSelect != null)
                {
                    this.ShowDiagnosisSelect(_generalControl.DiagnosisCodeText);
                }
            }
            this.UpdateUI();
        }

        /// <summary>
        /// Records what was right-clicked for the Popup handler. A group header sets
        /// _groupManagerRow, and a data row sets _rowViewDiagnosis to the grid's current row. Both
        /// also select that category in the combo, so an Add from the menu goes into it. An empty
        /// grid (Position below 0) leaves the earlier state untouched.
        /// </summary>
        private void Event_RightMouseDownDiagnoses(object sender, System.Windows.Forms.MouseEventArgs args)
        {
            if (_generalControl.DiagnosesGrid.BindingManager.Position < 0) { return; }

            _groupManagerRow = null;
            _rowViewDiagnosis = null;
            string categoryname = "";
            if (sender is GroupManagerRow)
            {
                _groupManagerRow = (GroupManagerRow)sender;
                categoryname = string.Format("{0}", _groupManagerRow.ParentGroup.Key);
            }
            else if (sender is Xceed.Grid.DataRow)
            {
                Xceed.Grid.DataRow dataRow = (Xceed.Grid.DataRow)sender;
                categoryname = string.Format("{0}", dataRow.ParentGroup.Key);
                _rowViewDiagnosis = _generalControl.DiagnosesGrid.BindingManager.Current as DataRowView;
            }
            else
            {
                _contextMenuProc.MenuItems.Clear();
            }
            // A sender that is neither kind of row leaves the name empty, and
            // selectDiagnosisCategoryByName then returns at once.
            selectDiagnosisCategoryByName(categoryname);
        }

        /// <summary>
        /// The stored row is set to null after removal, so a later menu click cannot act on it
        /// again.
        /// </summary>
        private void deleteDiagnosisMenuItem_Click(object sender, EventArgs args)
        {
            removeDiagnosis(_rowViewDiagnosis);
            _rowViewDiagnosis = null;
        }

        /// <summary>
        /// Rebuilds the menu each time it opens: Add and Delete Category over a group header, Add
        /// and Delete over a data row, otherwise nothing. The group header is checked first, and
        /// _groupManagerRow is shared with the procedures grid.
        /// </summary>
        protected void DiagnosesContextMenuPopupEventHandler(object sender, EventArgs e)
        {
            this._contextMenuDiagnosis.MenuItems.Clear();

            if (this._groupManagerRow != null)
            {
                MenuItem addMenuItem = new MenuItem("Add");
                addMenuItem.Index = 0;
                addMenuItem.Click += new EventHandler(this.Event_AddDiagnosis);
                this._contextMenuDiagnosis.MenuItems.Add(addMenuItem);

                addMenuItem = new MenuItem("Delete Category");
                addMenuItem.Index = 0;
                addMenuItem.Click += new EventHandler(this.deleteDiagnosisCategoryMenuItem_Click);
                this._contextMenuDiagnosis.MenuItems.Add(addMenuItem);
            }
            else if (this._rowViewDiagnosis != null)
            {
                MenuItem addMenuItem = new MenuItem("Add");
                addMenuItem.Index = 0;
                addMenuItem.Click += new EventHandler(this.Event_AddDiagnosis);
                this._contextMenuDiagnosis.MenuItems.Add(addMenuItem);

                addMenuItem = new MenuItem("Delete");
                addMenuItem.Index = 0;
                addMenuItem.Click += new EventHandler(this.deleteDiagnosisMenuItem_Click);
                this._contextMenuDiagnosis.MenuItems.Add(addMenuItem);
            }
        }

        /// <summary>
        /// Same menu rules as the diagnoses popup, using _rowViewProc and the procedure handlers.
        /// </summary>
        protected void ProceduresContextMenuPopupEventHandler(object sender, EventArgs e)
        {
            this._contextMenuProc.MenuItems.Clear();

            if (this._groupManagerRow != null)
            {
                MenuItem addMenuItem = new MenuItem("Add");
                addMenuItem.Index = 0;
                addMenuItem.Click += new EventHandler(this.Event_AddProcedure);
                this._contextMenuProc.MenuItems.Add(addMenuItem);

                addMenuItem = new MenuItem("Delete Category");
                addMenuItem.Index = 0;
                addMenuItem.Click += new EventHandler(this.deleteProcedureCategoryMenuItem_Click);
                this._contextMenuProc.MenuItems.Add(addMenuItem);
            }
            else if (this._rowViewProc != null)
            {
                MenuItem addMenuItem = new MenuItem("Add");
                addMenuItem.Index = 0;
                addMenuItem.Click += new EventHandler(this.Event_AddProcedure);
                this._contextMenuProc.MenuItems.Add(addMenuItem);

                addMenuItem = new MenuItem("Delete");
                addMenuItem.Index = 0;
                addMenuItem.Click += new EventHandler(this.deleteProcedureMenuItem_Click);
                this._contextMenuProc.MenuItems.Add(addMenuItem);
            }
        }

        /// <summary>
        /// Works like the diagnoses right-click handler, but stores the row in _rowViewProc and
        /// selects the category in the procedure combo.
        /// </summary>
        private void Event_RightMouseDownProcedures(object sender, System.Windows.Forms.MouseEventArgs args)
        {
            if (_generalControl.ProceduresGrid.BindingManager.Position < 0) { return; }

            _groupManagerRow = null;
            _rowViewProc = null;
            string categoryname = "";
            if (sender is GroupManagerRow)
            {
                _groupManagerRow = (GroupManagerRow)sender;
                categoryname = string.Format("{0}", _groupManagerRow.ParentGroup.Key);
            }
            else if (sender is Xceed.Grid.DataRow)
            {
                Xceed.Grid.DataRow dataRow = (Xceed.Grid.DataRow)sender;
                categoryname = string.Format("{0}", dataRow.ParentGroup.Key);
                _rowViewProc = _generalControl.ProceduresGrid.BindingManager.Current as DataRowView;
            }
            else
            {
                _contextMenuProc.MenuItems.Clear();
            }
            selectProcedureCategoryByName(categoryname);
        }

        /// <summary>
        /// Sets SelectedValue to the ID of the first non-deleted category row with exactly this
        /// name. Null, empty or unknown names leave the selection as it was.
        /// </summary>
        private void selectProcedureCategoryByName(string procedureCategoryName)
        {
            if (procedureCategoryName == null || procedureCategoryName.Length == 0)
                return;

            foreach (DataRow row in _templateProcedureCategoriesDV.Table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if (row["Name"].Equals(procedureCategoryName))
                    {
                        _generalControl.procedureCategoryComboBox.SelectedValue = row["ProcedureCategoryID"];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same as selectProcedureCategoryByName, applied to the diagnosis categories and combo.
        /// </summary>
        private void selectDiagnosisCategoryByName(string diagnosiseCategoryName)
        {
            if (diagnosiseCategoryName == null || diagnosiseCategoryName.Length == 0)
                return;

            foreach (DataRow row in _templateDiagnosisCategoriesDV.Table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    if (row["Name"].Equals(diagnosiseCategoryName))
                    {
                        _generalControl.diagnosisCategoryComboBox.SelectedValue = row["DiagnosisCategoryID"];
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Takes the category name from the key of the last right-clicked group header. After
        /// confirmation it removes the category and its diagnoses, then empties the menu.
        /// </summary>
        private void deleteDiagnosisCategoryMenuItem_Click(object sender, EventArgs args)
        {
            if (_groupManagerRow != null)
            {
                object key = _groupManagerRow.ParentGroup.Key;
                string diagnosisCategoryName = string.Format(@"{0}", key);
                if (Confirm(String.Format(DELETE_DIAGNOSIS_CATEGORY_WARNING, diagnosisCategoryName)))
                {
                    removeDiagnosisCategoryByName(diagnosisCategoryName);
                }
            }
            _contextMenuDiagnosis.MenuItems.Clear();
        }

        /// <summary>
        /// Same as the diagnosis version, for the procedure category of the last right-clicked
        /// group header.
        /// </summary>
        private void deleteProcedureCategoryMenuItem_Click(object sender, EventArgs args)
        {
            if (_groupManagerRow != null)
            {
                object key = _groupManagerRow.ParentGroup.Key;
                string procedureCategoryName = string.Format(@"{0}", key);
                if (Confirm(String.Format(DELETE_PROCEDURE_CATEGORY_WARNING, procedureCategoryName)))
                {
                    removeProcedureCategoryByName(procedureCategoryName);
                }
            }
            _contextMenuProc.MenuItems.Clear();
        }

        /// <summary>
        /// Deletes the procedure row stored by the last right-click, then sets it back to null and
        /// empties the menu.
        /// </summary>
        private void deleteProcedureMenuItem_Click(object sender, EventArgs args)
        {
            removeProcedure(_rowViewProc);
            _rowViewProc = null;
            _contextMenuProc.MenuItems.Clear();
        }

        /// <summary>
        /// Same flow as Event_AddDiagnosis for procedure categories and codes. It falls back to
        /// ShowProceduresSelect when no single local match is added.
        /// </summary>
        private void Event_AddProcedure(object sender, EventArgs args)
        {
            if (_generalControl.procedureCategoryComboBox.Items.Count == 0 && _generalControl.procedureCategoryComboBox.Text.Trim().Length == 0)
            {
                ExceptionHandler.HandleValidationError(MISSING_PROCEDURE_CATEGORY_ERROR);
                return;
            }

            if (_generalControl.procedureCategoryComboBox.SelectedItem == null)
            {
                string procedureCategory = _generalControl.procedureCategoryComboBox.Text.Trim();
                if (procedureCategory.Length != 0)
                {
                    DataRowView newRow = _templateProcedureCategoriesDV.AddNew();
                    newRow["ProcedureCategoryID"] = NextCategoryID(_templateProcedureCategoriesDV.Table, "ProcedureCategoryID");
                    newRow["EncounterTemplateID"] = _templateID;
                    newRow["Name"] = procedureCategory;

                    newRow.EndEdit();

                    this.BindProcedureCategoriesData();

                    _generalControl.procedureCategoryComboBox.SelectedIndex = _generalControl.procedureCategoryComboBox.Items.Count - 1;
                }
                else
                {
                    ExceptionHandler.HandleValidationError(MISSING_PROCEDURE_CATEGORY_ERROR);
                    return;
                }
            }

            // Make an attempt to add it based on the data we have locally
            if (false == this.AttemptToAddProcedureLocally())
            {
                if (ShowProceduresSelect != null)
                {
                    this.ShowProceduresSelect(_generalControl.ProcedureCodeText);
                }
            }
            this.UpdateUI();
        }

        /// <summary>
        /// Delete-key handler for the procedures grid. On a group header it confirms and deletes
        /// the whole category; on a data row it removes the grid's current row after confirmation;
        /// on an empty grid it does nothing.
        /// </summary>
        private void Event_RemoveProcedure(object sender, EventArgs args)
        {
            if (_generalControl.ProceduresGrid.BindingManager.Position < 0)
            {
                return;
            }

            if (sender is GroupManagerRow)
            {
                GroupManagerRow gm = (GroupManagerRow)sender;
                string procedureCategoryName = string.Format(@"{0}", gm.ParentGroup.Key);
                if (Confirm(String.Format(DELETE_PROCEDURE_CATEGORY_WARNING, procedureCategoryName)))
                {
                    removeProcedureCategoryByName(procedureCategoryName);
                }
            }
            else if (sender is Xceed.Grid.DataRow)
            {
                DataRowView rowView = _generalControl.ProceduresGrid.BindingManager.Current as DataRowView;
                removeProcedure(rowView);
            }
            else
            {
                _contextMenuProc.MenuItems.Clear();
            }
        }

        #endregion Business Logic

        #region Saving

        /// <summary>
        /// Commits the edits pending on the current procedure, diagnosis and template rows into
        /// their tables. All three data sources must be set first so their managers exist.
        /// </summary>
        public void SaveTemplateDetail()
        {
            _templateProceduresCM.EndCurrentEdit();
            _templateDiagnosisCM.EndCurrentEdit();

            _templateCM.EndCurrentEdit();
        }

        /// <summary>
        /// Commits nothing itself; SaveTemplateDetail is the public method that ends pending edits.
        /// </summary>
        private void Event_Save(object sender, EventArgs args)
        {
            if (this.Save != null)
            {
                this.Save(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Cancels only the edit pending on each manager's current row, then raises Cancel. Rows
        /// already committed through AddNew and EndEdit, or deleted, stay as they are in the
        /// tables.
        /// </summary>
        private void Event_Cancel(object sender, EventArgs args)
        {
            _templateProceduresCM.CancelCurrentEdit();
            _templateDiagnosisCM.CancelCurrentEdit();
            _templateCM.CancelCurrentEdit();

            if (this.Cancel != null)
            {
                this.Cancel(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Commits pending edits first, so the Print subscriber reads tables that hold the values
        /// shown on screen.
        /// </summary>
        private void Event_Print(object sender, EventArgs e)
        {
            _templateProceduresCM.EndCurrentEdit();
            _templateDiagnosisCM.EndCurrentEdit();
            _templateCM.EndCurrentEdit();

            if (this.Print != null)
            {
                this.Print(this, EventArgs.Empty);
            }
        }

        #endregion Saving

        #region Event Handlers

        /// <summary>
        /// Focuses the name box with nothing selected, then fills in the count labels and grid
        /// messages.
        /// </summary>
        private void TemplateDetailControl_Load(object sender, EventArgs e)
        {
            _nameBox.Focus();
            _nameBox.SelectionLength = 0;
            UpdateUI();
        }

        #endregion Event Handlers

        #region Public Events
        public event EventHandler Save;
        public event EventHandler Cancel;
        public event EventHandler Print;
        /// <summary>
        /// Raised with the typed code text when the local search does not add exactly one match.
        /// </summary>
        public event StringEventHandler ShowDiagnosisSelect;
        public event StringEventHandler ShowProceduresSelect;
        #endregion Public Events
    }
}
