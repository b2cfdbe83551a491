/*
 * Hosts the patient history screen inside a template form. It combines a general panel of filters,
 * summary labels and buttons with a read-only grid placed in that panel's front grid area. The
 * host pushes data in through the DataView setter properties, and each setter stores its view and
 * immediately rebinds the matching controls. Changes to the Show combobox, the date pickers and,
 * once bound, the case, provider, transaction and status comboboxes all run one handler; that
 * handler refreshes the current view and raises CurrentViewModified so the host can reload the
 * grid. The add-note and collection-category panels stay hidden until their buttons are clicked,
 * and their confirmations raise events for the host to persist. SetupViews must be given at least
 * one view before GridDataSource is set, because the grid setter asks the current view to update
 * its buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory.Controls
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling") ]
    internal class PatientHistoryPluginControl : TemplateFormControl
    {
        /// <summary>
        /// Raised by UpdateView with the newly selected view so the host can reload the grid for
        /// it. The Patient Statements button is repositioned only when a handler is attached.
        /// </summary>
        public event EventHandler<PatientHistoryViewEventArgs> CurrentViewModified;
        /// <summary>
        /// Raised after a non-blank note is confirmed. The sender is the selected grid row, or null
        /// when the grid is empty. In Charges Summary with the charge box checked, the row's
        /// ClaimHasNotes flag is already set when this fires.
        /// </summary>
        public event EventHandler SaveAddedNote;
        /// <summary>
        /// Raised only after the user answers Yes to the clear-note confirmation, with the clear
        /// button passed as sender.
        /// </summary>
        public event EventHandler ClearStatementNote;
        /// <summary>
        /// Raised when the collection category panel is confirmed, with the combobox's
        /// SelectedValue passed as the sender instead of this control.
        /// </summary>
        public event EventHandler SaveCollectionCategory;

        /// <summary>
        /// The general panel hosting the patient history controls.
        /// </summary>
        private PatientHistoryPluginGeneral _control;
        /// <summary>
        /// The grid showing the activities of the current view.
        /// </summary>
        private GridBasic _grid;
        /// <summary>
        /// Tool tip showing the full patient statement note.
        /// </summary>
        private ToolTip _statementNote;
        /// <summary>
        /// The currently selected view.
        /// </summary>
        private PatientHistoryView _currentView;
        /// <summary>
        /// Practice passed to the general panel's constructor and used to look up the
        /// contracts-fees feature flag for the grid.
        /// </summary>
        private int _practiceId;

        /// <summary>
        /// Data source for the summary bar.
        /// </summary>
        private DataView _summaryData;
        /// <summary>
        /// Setting this rebinds every summary label, recomputes the note OK and clear-note button
        /// states, and refreshes UnappliedAmountObject. The field is stored first because
        /// BindSummaryData reads the field, not the value.
        /// </summary>
        public DataView SummaryData
        {
            get
            {
                return _summaryData;
            }
            set
            {
                _summaryData = value;
                BindSummaryData();
            }
        }
        /// <summary>
        /// Data source for Cases ComboBox
        /// </summary>
        private DataView _caseData;
        /// <summary>
        /// Setting this rebinds the case combobox. See BindCaseData for why its view-change handler
        /// is detached during the assignment.
        /// </summary>
        public DataView CaseData
        {
            get
            {
                return _caseData;
            }
            set
            {
                _caseData = value;
                BindCaseData();
            }
        }
        /// <summary>
        /// Data source for Provider ComboBox
        /// </summary>
        private DataView _providerData;
        /// <summary>
        /// Setting this rebinds the provider combobox, using the same detach-and-reattach handling
        /// as the case list.
        /// </summary>
        public DataView ProviderData
        {
            get
            {
                return _providerData;
            }
            set
            {
                _providerData = value;
                BindProviderData();
            }
        }
        /// <summary>
        /// Data source for the Transactions combo box
        /// </summary>
        private DataView _transactionTypeData;
        /// <summary>
        /// Setting this rebinds the transaction type combobox, whose rows need Display and Value
        /// columns.
        /// </summary>
        public DataView TransactionTypeData
        {
            get
            {
                return _transactionTypeData;
            }
            set
            {
                _transactionTypeData = value;
                BindTransactionTypeData();
            }
        }

        /// <summary>
        /// Data source for the collectionCategory combo box
        /// </summary>
        private DataView _collectionCategoryData;
        /// <summary>
        /// Setting this rebinds the combobox in the change-category panel. Its rows need
        /// CollectionCategoryName and CollectionCategoryID columns.
        /// </summary>
        public DataView CollectionCategoryData
        {
            get
            {
                return _collectionCategoryData;
            }
            set
            {
                _collectionCategoryData = value;
                BindCollectionCategoryData();
            }
        }
        /// <summary>
        /// Data source for the status combo box
        /// </summary>
        private DataView _statusTypeData;
        /// <summary>
        /// Setting this rebinds the status combobox, whose rows need Display and Value columns.
        /// </summary>
        public DataView StatusTypeData
        {
            get
            {
                return _statusTypeData;
            }
            set
            {
                _statusTypeData = value;
                BindStatusTypeData();
            }
        }
        /// <summary>
        /// Sets the column metadata for the grid.
        /// </summary>
        public XmlElement GridColumns
        {
            set
            {
                _grid.Columns = value;
            }
        }
        /// <summary>
        /// Data source for the current grid
        /// </summary>
        private DataView _activitiesData = null;
        /// <summary>
        /// Internal currency manager for Grid
        /// </summary>
        private CurrencyManager _activitiesBM = null;
        /// <summary>
        /// Assigning new rows also replaces the currency manager that CurrentRow reads, so the
        /// selected row refers to the DataView now shown.
        /// </summary>
        public DataView GridDataSource
        {
            get
            {
                return _activitiesData;
            }
            set
            {
                _activitiesData = value;
                // The manager comes from this control's BindingContext, keyed on the DataView.
                // CurrentRow, OkAddNote_Click and the charge note flag all read position through
                // it rather than through the grid.
                _activitiesBM = (CurrencyManager)BindingContext[_activitiesData];
                _grid.DataSource = _activitiesData;

                // Dereferences the current view, so SetupViews must already hold at least one view
                // when rows are assigned.
                UpdateButtons();
            }
        }
        /// <summary>
        /// Returns the currently selected row.
        /// </summary>
        public DataRowView CurrentRow
        {
            get
            {
                DataRowView drv = null;
                // Position is -1 when the list is empty, so an empty grid or a missing data source
                // yields null instead of a row.
                if (_activitiesBM != null && _activitiesBM.Position >= 0)
                {
                    drv = _activitiesBM.Current as DataRowView;
                }
                return drv;
            }
        }
        /// <summary>
        /// Returns the control containing AddNoteToCharge checkBox.
        /// </summary>
        public CheckBox AddNoteToChargeCheckBox
        {
            get { return _control.AddNoteToChargeCheckBox; }
        }

        /// <summary>
        /// Returns the control containing AddNoteToJournal checkBox.
        /// </summary>
        public CheckBox AddNoteToJournalCheckBox
        {
            get
            {
                return _control.AddNoteToJournalCheckBox;
            }

        }

        /// <summary>
        /// Returns the control containing AddNoteToStatement checkBox.
        /// </summary>
        public CheckBox AddNoteToStatementCheckBox
        {
            get
            {
                return _control.AddNoteToStatementCheckBox;
            }

        }

        /// <summary>
        /// Returns the currently selected View.
        /// </summary>
        public PatientHistoryView CurrentView
        {
            get
            {
                return _currentView;
            }
        }

        /// <summary>
        /// Returns the control containing patient cases.
        /// </summary>
        public AutoCompleteComboBox PatientCaseCombobox
        {
            get
            {
                return _control.PatientCase;
            }
        }

        /// <summary>
        /// Returns the control containing from date
        /// </summary>
        public Norvavo.Windows.Forms.DatePicker FromDatePicker
        {
            get
            {
                return _control.FromDatePicker;
            }
        }

        /// <summary>
        /// Returns the control containing to date.
        /// </summary>
        public Norvavo.Windows.Forms.DatePicker ToDatePicker
        {
            get
            {
                return _control.ToDatePicker;
            }
        }

        /// <summary>
        /// Returns the control containing the provider combobox.
        /// </summary>
        public AutoCompleteComboBox ProviderCombobox
        {
            get
            {
                return _control.ProviderCombobox;
            }
        }

        /// <summary>
        /// Returns the control containing transactions types.
        /// </summary>
        public AutoCompleteComboBox TransactionCombobox
        {
            get
            {
                return _control.TransactionTypeCombobox;
            }
        }

        /// <summary>
        /// Returns the control containing status types.
        /// </summary>
        public AutoCompleteComboBox StatusCombobox
        {
            get
            {
                return _control.StatusCombobox;
            }
        }
        

        /// <summary>
        /// Returns the control containing open button.
        /// </summary>
        public Button OpenButton
        {
            get
            {
                return _control.Open;
            }
        }

        /// <summary>
        /// Returns the control containing print report button.
        /// </summary>
        public Button PrintReportButton
        {
            get
            {
                return _control.PrintReport;
            }
        }

        /// <summary>
        /// Returns the menu control for Patient Statement - Print only
        /// </summary>
        public ToolStripMenuItem PrintOnlyPatientStatement
        {
            get
            {
                return _control.PrintOnlyPatientStatement;
            }
        }

        /// <summary>
        /// Returns the menu control for Patient Statement - View
        /// </summary>
        public ToolStripMenuItem ViewPatientStatement
        {
            get
            {
                return _control.ViewPatientStatement;
            }
        }

        /// <summary>
        /// Returns the menu control for Patient Statement - Email and print
        /// </summary>
        public ToolStripMenuItem EmailAndPrintStatement
        {
            get
            {
                return _control.EmailAndPrintStatement;
            }
        }

        /// <summary>
        /// Returns the menu control for Patient Statement - Email only
        /// </summary>
        public ToolStripMenuItem EmailOnlyStatement
        {
            get
            {
                return _control.EmailOnlyStatement;
            }
        }

        /// <summary>
        /// Returns the menu control for Patient Statement - Text only
        /// </summary>
        public ToolStripMenuItem TextOnlyStatement
        {
            get
            {
                return _control.TextOnlyStatement;
            }
        }

        /// <summary>
        /// Returns the control containing add note.
        /// </summary>
        public Button AddNoteButton
        {
            get
            {
                return _control.AddNote;
            }
        }
        /// <summary>
        /// Returns the control containing reprint claim button.
        /// </summary>
        public Button ReprintClaimButton
        {
            get
            {
                return _control.ReprintClaim;
            }
        }

        /// <summary>
        /// Returns the control containing grid.
        /// </summary>
        public GridBasic Grid
        {
            get
            {
                return _grid;
            }
        }
        /// <summary>
        /// Returns the control containing ok add notes.
        /// </summary>
        public Button OkAddNote
        {
            get
            {
                return _control.OkAddNote;
            }
        }
        /// <summary>
        /// Returns the control containing cancel add note.
        /// </summary>
        public Button CancelAddNote
        {
            get
            {
                return _control.CancelAddNote;
            }
        }

        /// <summary>
        /// Sets the PatientHistoryView metadata for the combobox
        /// </summary>
        private List<PatientHistoryView> _views;
        /// <summary>
        /// Setting the list rebinds the Show combobox. When the list is non-empty, the first view
        /// is selected and applied; an empty list leaves CurrentView null.
        /// </summary>
        public List<PatientHistoryView> SetupViews
        {
            get
            {
                return _views;
            }
            set
            {
                _views = value;
                BindSetup();
            }
        }
        /// <summary>
        /// Keeps track of the patient's ID.
        /// </summary>
        private PatientHistoryValue<int> _patientID = new PatientHistoryValue<int>();
        /// <summary>
        /// Reads and writes go through the ID of the value holder that PatientIDObject exposes.
        /// </summary>
        public int PatientID
        {
            get
            {
                return _patientID.ID;
            }
            set
            {
                _patientID.ID = value;
            }
        }
        public PatientHistoryValue<int> PatientIDObject
        {
            get
            {
                return _patientID;
            }
        }
        /// <summary>
        /// Stores values related to a patiend's unapplied payment. 
        /// </summary>
        private PatientHistoryValue<decimal> _unappliedAmount = new PatientHistoryValue<decimal>();
        /// <summary>
        /// Its ID is set from the first summary row's UnappliedPayments each time summary data with
        /// at least one row is bound.
        /// </summary>
        public PatientHistoryValue<decimal> UnappliedAmountObject
        {
            get
            {
                return _unappliedAmount;
            }
        }
        /// <summary>
        /// Constructor for the Patient History control.
        /// </summary>
        /// <param name="patientID">Patient used for search criteria</param>
        public PatientHistoryPluginControl(int practiceId, int patientID)
        {
            // The practice and patient are stored before the general panel is created because both
            // are passed to its constructor.
            _practiceId = practiceId;
            PatientID = patientID;

            _control = new PatientHistoryPluginGeneral(_practiceId, PatientID);
            _grid = new GridBasic();
            _grid.Anchor = ((
                 (AnchorStyles.Top | AnchorStyles.Bottom)
                 | AnchorStyles.Left)
                 | AnchorStyles.Right);
            _grid.Location = new Point(2, 0);
            _grid.Margin = new Padding(3, 3, 3, 0);
            _grid.Name = "Grid";
            _grid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            _grid.ReadOnly = true;
            _grid.ReadOnlyBackColor = SystemColors.Window;
            _grid.Size = new Size(764, 188);
            _grid.Dock = DockStyle.Fill;
            // The feature flag is read once here, at construction, and handed to the grid.
            _grid.IsDarkFeatureContractsFeesEnhancements = CustomerSettingsController.IsFeatureEnabled(_practiceId, "dark-feature.contracts-fees-enhancements");
            _control.panelGridFront.Controls.Add(_grid);

            _control.Dock = DockStyle.Fill;

            // After the panel is added, both slide-in panels are hidden. The add-note and
            // change-category areas appear only after their buttons are clicked.
            AddControl(_control);

            SetVisible(HidePanel.CollectionCategory, false);
            SetVisible(HidePanel.Note, false);


            // Turns off the base form's button panel; the buttons used here sit on the general
            // panel.
            ButtonPanelVisible = false;

            // Wires all control events during construction, before any data setter can run.
            InitControls();

            // The tooltip belongs to this control and is released in Dispose.
            _statementNote = new ToolTip();
        }

        /// <summary>
        /// Releases the tooltip only on an explicit dispose (disposing true), then defers to the
        /// base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _statementNote.Dispose();
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Opens the add-note panel and decides whether the add-to-charge option is offered: it
        /// shows only in Charges Summary with a selected row. When the option is hidden it is also
        /// unchecked, so a stale check cannot count toward enabling OK.
        /// </summary>
        internal void AddNote_Click(object sender, EventArgs e)
        {
            //display add note window
            SetVisible(HidePanel.Note, true);

            if (CurrentView != null)
            {
                // && binds tighter than ||, so the condition reads as "no row in Charges Summary,
                // or any other view". For example, Transactions Detail with a row selected still
                // hides the charge option.
                if (CurrentRow == null && CurrentView.Name == "Charges Summary" || CurrentView.Name != "Charges Summary")
                {
                    _control.panelAddNoteToChargeCheck.Visible = false;
                    _control.AddNoteToChargeCheckBox.Checked = false;
                }
                else
                {
                    _control.panelAddNoteToChargeCheck.Visible = true;
                }
            }

            // Recomputed after the charge box may have been unchecked above.
            SetOkAddNoteButtonEnabled();
        }

        /// <summary>
        /// Retrieves the user provided note.
        /// </summary>
        public string Note
        {
            get
            {
                // Returns the note box text after ToNote removes its leading newline sequences.
                return ToNote(_control.Note.Text);
            }
        }

        /// <summary>
        /// Remove all leading empty lines from specified text. Empty lines are those, that contains
        /// whitespaces and/or line-feed and/or carriage-return only.
        /// </summary>
        /// <param name="noteText">Source string whith leading empty lines.</param>
        /// <returns>String without leading empty lines.</returns>
        public static string ToNote(string noteText)
        {
            // Removes two characters at a time while the text starts with Environment.NewLine
            // ("\r\n" on Windows). For example, "\r\n\r\nPaid" loses two sequences and becomes
            // "Paid". " \r\nPaid" is returned unchanged because it starts with a space, and an
            // empty string comes back as is.
            string result = noteText;
            while (result.IndexOf(Environment.NewLine) == 0)
            {
                result = result.Substring(2, result.Length - 2);
            }
            return result;
        }

        /// <summary>
        /// Manages the state and visibility of hide panel.
        /// </summary>
        /// <param name="panel">Reference to the panel that should be operated on.</param>
        /// <param name="visible">True if the panel should be visible, false otherwise.</param>
        private void SetVisible(HidePanel panel, bool visible)
        {
            // Each panel toggles against its opening button: while a panel is visible its button
            // is disabled, so the panel cannot be opened a second time.
            switch (panel)
            {
                // Manage the visibility of the Add Note panel.
                case HidePanel.Note:
                    _control.panelAddNote.Visible = visible;
                    _control.AddNote.Enabled = !visible;

                    // Focus is moved to the note box whether the panel is being shown or hidden.
                    _control.Note.Focus();
                    break;
                // Manage the visibility of the Change Collection Category panel.
                case HidePanel.CollectionCategory:
                    _control.panelChangeCollectionCategory.Visible = visible;
                    _control.changeCollectionCategoryButton.Enabled = !visible;

                    // OK is enabled only when summary data is bound, because the category
                    // combobox's SelectedValue is bound to that data.
                    _control.OkChangeCollectionCategory.Enabled = !(SummaryData == null);

                    _control.CollectionCategoriesComboBox.Focus();
                    break;

            };
        }
        /// <summary>
        /// Provides accss to the information label for patient statement notes.
        /// </summary>
        public Label StatementNote
        {
            get
            {
                return _control.StatementNote;
            }
        }
        /// <summary>
        /// Saves the entered note, or asks for one if it is empty.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">EventArgs.</param>
        private void OkAddNote_Click(object sender, EventArgs e)
        {
            // A note of only whitespace counts as empty. The message box caption is the active
            // form's title, or the application name when no form is active.
            if (_control.Note.Text.Trim().Length == 0)
            {
                MessageBox.Show("You have not entered a note. Please enter a note and click OK to continue.", Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
            }
            else
            {
                DataRowView drv = null;
                // With no rows, the event is still raised, with a null row. The currency manager
                // must exist, so GridDataSource has to have been set.
                if (_activitiesBM.Count > 0)
                {
                    drv = (DataRowView)_activitiesBM.Current;
                }

                // For Charges Summary with the charge box checked, the row is flagged and the edit
                // is committed through the currency manager before the event fires. Handlers and
                // the grid therefore already see ClaimHasNotes as 1.
                if (CurrentView.Name == "Charges Summary")
                {
                    if ((_control.AddNoteToChargeCheckBox.Checked) && (drv != null))
                    {
                        drv["ClaimHasNotes"] = 1;
                        _activitiesBM.EndCurrentEdit();
                    }
                }

                if (SaveAddedNote != null)
                {
                    SaveAddedNote.Invoke(drv, EventArgs.Empty);
                }

                //Hide the add note window.
                SetVisible(HidePanel.Note, false);

                // Clearing after hiding means the next open starts with an empty box. The checkbox
                // choices are kept, unlike in CancelAddNote_Click.
                _control.Note.Text = String.Empty;
            } //end if-else
        }
        /// <summary>
        /// Inner enum for managing panel visibility.
        /// </summary>
        private enum HidePanel
        {

            Note = 1,
            CollectionCategory = 2,

        };

        /// <summary>
        /// Applies the same visibility rule as AddNote_Click but leaves the checkbox's checked
        /// state alone. When no view is selected, the panel is left as it is.
        /// </summary>
        public void AddNoteToChargeCheckBoxVisible()
        {
            if (CurrentView != null)
            {
                if ((CurrentView.Name != "Charges Summary")
                     || ((CurrentView.Name == "Charges Summary") && (CurrentRow == null)))
                {
                    _control.panelAddNoteToChargeCheck.Visible = false;
                }
                else
                {
                    _control.panelAddNoteToChargeCheck.Visible = true;
                }
            }

        }

        /// <summary>
        /// Performs necessary operations for the user interface control
        /// panel events.
        /// </summary>
        private void InitControls()
        {
            //Add Event handlers
            _grid.SelectedRowChanged += new EventHandler(Event_Grid_SelectedRowChanged);
            // Changing the case refreshes the insurance lines. Once case data is bound, the same
            // combobox also refreshes the view.
            _control.PatientCase.SelectedValueChanged += new EventHandler(Event_PatientCase_SelectedValueChanged);
            // The Show combobox and both date pickers share the view-change handler, so any filter
            // change reloads the current view.
            _control.ShowCombobox.SelectedValueChanged += new EventHandler(Event_ShowCombobox_SelectedValueChanged);
            _control.FromDatePicker.ObjectValueChanged += new EventHandler(Event_ShowCombobox_SelectedValueChanged);
            _control.ToDatePicker.ObjectValueChanged += new EventHandler(Event_ShowCombobox_SelectedValueChanged);
            _control.Open.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _control.ClearStatementNoteButton.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _control.PrintReport.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _control.ReprintClaim.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _control.CancelAddNote.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _control.OkAddNote.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _control.OkChangeCollectionCategory.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
            _control.CancelAddNote.Click += new EventHandler(CancelAddNote_Click);
            _control.OkAddNote.Click += new EventHandler(OkAddNote_Click);
            _control.OkChangeCollectionCategory.Click += new EventHandler(OkChangeCollectionCategory_Click);
            _control.CancelCollectionCategory.Click += new EventHandler(CancelCollectionCategory_Click);
            _control.AddNote.Click += new EventHandler(AddNote_Click);
            _control.changeCollectionCategoryButton.Click += new EventHandler(changeCollectionCategoryButton_Click);
            _control.ClearStatementNoteButton.Click += new EventHandler(clearStatementNoteButton_Click);
            _control.Load += new EventHandler(_control_Load);
            _control.StatementNote.TextChanged += new EventHandler(StatementNote_TextChanged);
            // Any checkbox change, and the charge box becoming visible or hidden, recomputes
            // whether OK is allowed, because a hidden charge box does not count.
            _control.AddNoteToChargeCheckBox.CheckedChanged += new EventHandler(AddNoteCheckBox_CheckedChanged);
            _control.AddNoteToChargeCheckBox.VisibleChanged += new EventHandler(AddNoteCheckBox_CheckedChanged);
            _control.AddNoteToJournalCheckBox.CheckedChanged += new EventHandler(AddNoteCheckBox_CheckedChanged);
            _control.AddNoteToStatementCheckBox.CheckedChanged += new EventHandler(AddNoteCheckBox_CheckedChanged);
            AddNoteToChargeCheckBoxVisible();
        }

        private void clearStatementNoteButton_Click(object sender, EventArgs e)
        {
            // Asks for confirmation with a warning icon. No returns early; Yes raises
            // ClearStatementNote for the host to clear the stored note.
            DialogResult dialogResult = MessageBox.Show("Are you sure you want to clear the current patient statement note for this patient?",
                                            Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            if (dialogResult == DialogResult.No)
            {
                return;
            }
            if (ClearStatementNote != null)
            {
                ClearStatementNote(sender, e);
            }
        }

        private void AddNoteCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetOkAddNoteButtonEnabled();
        }

        /// <summary>
        /// OK needs at least one note target plus bound summary data, and the charge box counts
        /// only while visible. For example: charge checked but hidden, with journal and statement
        /// unchecked, gives false. Journal checked with summary data set gives true. Every
        /// combination gives false while SummaryData is null.
        /// </summary>
        private void SetOkAddNoteButtonEnabled()
        {
            _control.OkAddNote.Enabled = ((_control.AddNoteToChargeCheckBox.Checked && _control.AddNoteToChargeCheckBox.Visible) ||
                                        _control.AddNoteToJournalCheckBox.Checked ||
                                        _control.AddNoteToStatementCheckBox.Checked) &&
                                        (_summaryData != null);
        }

        private void StatementNote_TextChanged(object sender, EventArgs e)
        {
            // Runs on every text change, including changes made by data binding, so the tooltip
            // carries the current note.
            _statementNote.SetToolTip(_control.StatementNote, _control.StatementNote.Text);
        }

        private void changeCollectionCategoryButton_Click(object sender, EventArgs e)
        {
            // Display Change Collection Category window
            SetVisible(HidePanel.CollectionCategory, true);
        }

        #region Add or Change Collection Category Panel Events
        private void CancelCollectionCategory_Click(object sender, EventArgs e)
        {
            // Hide Change Collection Category window
            SetVisible(HidePanel.CollectionCategory, false);
        }

        /// <summary>
        /// The panel is hidden before the event is raised, so it is already closed while the host
        /// saves.
        /// </summary>
        private void OkChangeCollectionCategory_Click(object sender, EventArgs e)
        {
            // Hide Change Collection Category window
            SetVisible(HidePanel.CollectionCategory, false);

            if (SaveCollectionCategory != null)
            {
                SaveCollectionCategory.Invoke(_control.CollectionCategoriesComboBox.SelectedValue, e);
            }
        }
        #endregion

        private void _control_Load(object sender, EventArgs e)
        {
        }

        #region Add Note Panel Events
        private void CancelAddNote_Click(object sender, EventArgs e)
        {
            //Hide the add note window.
            SetVisible(HidePanel.Note, false);
            // Resets the panel to its defaults: empty note, charge target checked, journal and
            // statement unchecked.
            _control.Note.Text = String.Empty;
            _control.AddNoteToChargeCheckBox.Checked = true;
            _control.AddNoteToJournalCheckBox.Checked = false;
            _control.AddNoteToStatementCheckBox.Checked = false;

            // With only the charge box checked, OK ends up enabled only if that box is visible and
            // summary data is bound.
            SetOkAddNoteButtonEnabled();
        }
        #endregion Add note panel events

        #region Binding Functions

        /// <summary>
        /// Binds the summary data
        /// </summary>
        private void BindSummaryData()
        {
            // Existing bindings are cleared first because WinForms rejects a second binding to the
            // same control property.
            _control.Guarantor.DataBindings.Clear();
            _control.Employer.DataBindings.Clear();
            _control.LastDiagnosis.DataBindings.Clear();
            _control.LastVisit.DataBindings.Clear();
            _control.LastStatement.DataBindings.Clear();
            _control.UnappliedPayments.DataBindings.Clear();
            _control.LastPayment.DataBindings.Clear();
            _control.CollectionCategory.DataBindings.Clear();
            _control.StatementNote.DataBindings.Clear();
            _control.CollectionCategoriesComboBox.DataBindings.Clear();
           
            AddBinding(_control.Guarantor, "Text", _summaryData, "Guarantor");
            AddBinding(_control.Employer, "Text", _summaryData, "Employer");
            AddBinding(_control.LastDiagnosis, "Text", _summaryData, "LastDiagnosis");
            // The three date labels go through the short-date converter from KDate built with
            // "N/A". The unapplied amount goes through the currency converter.
            AddBinding(_control.LastVisit, "Text", _summaryData, "LastVisit", new KDate("N/A").GetFormatConverterShort());
            AddBinding(_control.LastStatement, "Text", _summaryData, "LastStatement", new KDate("N/A").GetFormatConverterShort());
            AddBinding(_control.LastPayment, "Text", _summaryData, "LastPaymentPostingDate", new KDate("N/A").GetFormatConverterShort());
            AddBinding(_control.UnappliedPayments, "Text", _summaryData, "UnappliedPayments", ConversionUtil.FormatCurrencyDecimalPlaces);
            AddBinding(_control.CollectionCategory, "Text", _summaryData, "CollectionCategoryName");
            AddBinding(_control.StatementNote, "Text", _summaryData, "LastPatientStatementNotes");
            // The category combobox's SelectedValue follows the summary row, so the
            // change-category panel opens on the patient's current category.
            AddBinding(_control.CollectionCategoriesComboBox, "SelectedValue", _summaryData, "CollectionCategoryID");

            // Note OK depends on summary data, so it is recomputed for every new summary.
            SetOkAddNoteButtonEnabled();
    
            // Clear is enabled only when a summary row exists and its LastPatientStatementNotes is
            // not blank after trimming.
            _control.ClearStatementNoteButton.Enabled = (_summaryData.Count > 0 && _summaryData[0]["LastPatientStatementNotes"].ToString().Trim().Length > 0);
            _control.OkChangeCollectionCategory.Enabled = !(SummaryData == null);

            // Only the first summary row is read. A DBNull value converts to an empty string, and
            // a failed TryParse leaves 0, so a missing amount becomes 0; "125.50" becomes 125.50.
            if (_summaryData.Count > 0)
            {
                decimal unapplied;
                decimal.TryParse(Convert.ToString(_summaryData[0]["UnappliedPayments"]), out unapplied);
                _unappliedAmount.ID = unapplied;
            }
        }

        /// <summary>
        /// Get or set the enable status of the Clear Statement Note Button
        /// </summary>
        internal bool ClearStatementNoteButtonEnabled
        {
            get
            {
                return _control.ClearStatementNoteButton.Enabled;
            }
            set
            {
                _control.ClearStatementNoteButton.Enabled = value;
            }
        }
        /// <summary>
        /// Rebuilds only the category label's binding against the current summary data, leaving the
        /// other labels untouched.
        /// </summary>
        public void RebindCollectionCategory()
        {
            _control.CollectionCategory.DataBindings.Clear();
            AddBinding(_control.CollectionCategory, "Text", _summaryData, "CollectionCategoryName");
        }
        /// <summary>
        /// Binds the ComboBox for the Patient Cases.
        /// </summary>
        private void BindCaseData()
        {
            // The view-change handler is detached while DataSource is assigned, since assigning it
            // can change the selection and would otherwise reload the view mid-bind. Reattaching
            // afterwards lets later user choices reload the view. Delegates built from the same
            // method compare equal, so the -= and += keep a single subscription across repeated
            // binds.
            _control.PatientCase.SelectedValueChanged -= new System.EventHandler(Event_ShowCombobox_SelectedValueChanged);

            _control.PatientCase.DisplayMember = "PatientCaseName";
            _control.PatientCase.ValueMember = "PatientCaseID";
            _control.PatientCase.DataSource = _caseData;

            _control.PatientCase.SelectedValueChanged += new System.EventHandler(Event_ShowCombobox_SelectedValueChanged);
        }


        /// <summary>
        /// Binds the ComboBox for the Providers.
        /// </summary>
        private void BindProviderData()
        {
            // Same pattern as BindCaseData: no view reload while the provider list is swapped in.
            _control.ProviderCombobox.SelectedValueChanged -= new System.EventHandler(Event_ShowCombobox_SelectedValueChanged);

            _control.ProviderCombobox.DisplayMember = "ProviderFullName";
            _control.ProviderCombobox.ValueMember = "DoctorID";
            _control.ProviderCombobox.DataSource = _providerData;
 
            _control.ProviderCombobox.SelectedValueChanged += new System.EventHandler(Event_ShowCombobox_SelectedValueChanged);
        }

        /// <summary>
        /// Binds the ComboBox for the Collection Categories.
        /// </summary>
        private void BindCollectionCategoryData()
        {
            // No view-change handler is attached to this combobox, so binding it does not reload
            // the view.
            _control.CollectionCategoriesComboBox.DisplayMember = "CollectionCategoryName";
            _control.CollectionCategoriesComboBox.ValueMember = "CollectionCategoryID";
            _control.CollectionCategoriesComboBox.DataSource = _collectionCategoryData;
            
        }

        private void CollectionCategoriesComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            _control.CollectionCategory.Text = ((ComboBox)sender).Text;
        }

        /// <summary>
        /// Binds the ComboBox for the transaction types.
        /// </summary>
        private void BindTransactionTypeData()
        {
            // Same detach, bind, reattach pattern as the provider list.
            _control.TransactionTypeCombobox.SelectedValueChanged -= new System.EventHandler(Event_ShowCombobox_SelectedValueChanged);

            _control.TransactionTypeCombobox.DisplayMember = "Display";
            _control.TransactionTypeCombobox.ValueMember = "Value";
            _control.TransactionTypeCombobox.DataSource = _transactionTypeData;

            _control.TransactionTypeCombobox.SelectedValueChanged += new System.EventHandler(Event_ShowCombobox_SelectedValueChanged);
        }

        /// <summary>
        /// Binds the ComboBox for the status types.
        /// </summary>
        private void BindStatusTypeData()
        {
            // Same detach, bind, reattach pattern as the provider list.
            _control.StatusCombobox.SelectedValueChanged -= new System.EventHandler(Event_ShowCombobox_SelectedValueChanged);

            _control.StatusCombobox.DisplayMember = "Display";
            _control.StatusCombobox.ValueMember = "Value";
            _control.StatusCombobox.DataSource = _statusTypeData;
            
            _control.StatusCombobox.SelectedValueChanged += new System.EventHandler(Event_ShowCombobox_SelectedValueChanged);
            
        }

        /// <summary>
        /// Binds the setup views.
        /// </summary>
        private void BindSetup()
        {
            // No ValueMember is set, so SelectedValue returns the PatientHistoryView object
            // itself, which UpdateView casts back.
            _control.ShowCombobox.DisplayMember = "Name";
            _control.ShowCombobox.DataSource = _views;

            if (_views.Count > 0)
            {
                // The first view is stored before UpdateView, which then replaces it with the
                // combobox's selection.
                _currentView = _views[0];
                UpdateView();
            }
            else
            {
                _currentView = null;
            }
        }

        #endregion

        #region Update Functions

        /// <summary>
        /// Updates the insurance information below the insurance panel.
        /// </summary>
        private void UpdateInsuranceData()
        {
            // Case rows are DataRowViews. No selection, or the row named "All Cases", shows the
            // prompt in the primary line and blanks the secondary line.
            DataRowView selectedDRV = (DataRowView)(_control.PatientCase.SelectedItem);

            if ((selectedDRV != null) &&
                (Convert.ToString(selectedDRV["Name"]) != "All Cases"))
            {
                _control.PrimaryInsurance.Text = GetInsurancePolicyInfo(selectedDRV, "Primary");
                _control.SecondaryInsurance.Text = GetInsurancePolicyInfo(selectedDRV, "Secondary");
            }
            else
            {
                _control.PrimaryInsurance.Text = _DefaultInsurance;
                _control.SecondaryInsurance.Text = "";
            }
        }

        /// <summary>
        /// Shown in the primary insurance line whenever no specific case is selected.
        /// </summary>
        private const string _DefaultInsurance = "Select a case to view insurance policies.";

        /// <summary>
        /// Builds one line from columns named by the prefix, e.g. PrimaryInsuranceName. Policy
        /// number and dates are added only when the name is present, and the end date only when a
        /// start date is present. For example, name "Plan A", number "123" and no start date give
        /// "Plan A, #123". With both dates the line continues ", start-end" in short date format.
        /// </summary>
        private string GetInsurancePolicyInfo(DataRowView row, string prefix)
        {
            string info = Convert.ToString(row[prefix + "InsuranceName"]);
            if (info != "")
            {
                string number;
                number = Convert.ToString(row[prefix + "PolicyNumber"]);
                if (number != "")
                {
                    info = info + ", #" + number;
                }

                number = Convert.ToString(row[prefix + "StartDate"]);
                if (number != "")
                {
                    // Dates are parsed and printed with the current culture.
                    DateTime dt = DateTime.Parse(number);
                    info = info + ", " + dt.ToShortDateString();

                    number = Convert.ToString(row[prefix + "EndDate"]);
                    if (number != "")
                    {
                        dt = DateTime.Parse(number);
                        info = info + "-" + dt.ToShortDateString();
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Updates the display depending on the view selected.
        /// </summary>
        private void UpdateView()
        {
            // The view is taken from the combobox and updates its parameter controls before any
            // subscriber is told about it.
            _currentView = (PatientHistoryView)_control.ShowCombobox.SelectedValue;
            _currentView.UpdateParameterControlState();
            if (CurrentViewModified != null)
            {
                CurrentViewModified(this, new PatientHistoryViewEventArgs(_currentView));
                // Runs after the handlers, so the button placement uses the visibility they leave
                // behind.
                UpdatePatientStatementsButton();
            }
        }

        /// <summary>
        /// Places the Patient Statements button after whichever bottom buttons are visible. It goes
        /// at x 523 when Print Report is hidden, 616 when Print Report shows without Reprint Claim,
        /// and 716 when both show; y stays 4. Each lookup searches only the bottom panel's direct
        /// children by name.
        /// </summary>
        private void UpdatePatientStatementsButton()
        {
            Control[] foundControlPrint = _control.panelButtomButtons.Controls.Find("PrintReport", false);
            Point loc = new Point(523, 4);
            if (foundControlPrint[0].Visible)
            {
                Control[] foundControlClaim = _control.panelButtomButtons.Controls.Find("ReprintClaim", false);

                if (!foundControlClaim[0].Visible)
                {
                    loc = new Point(616, 4);
                }
                else
                {
                    loc = new Point(716, 4);
                }
            }

            Control[] foundControl = _control.panelButtomButtons.Controls.Find("PatientStatements", false);
            foundControl[0].Location = loc;
        }

        /// <summary>
        /// Updates the button states based given the current CurrentView.
        /// </summary>
        private void UpdateButtons()
        {
            // Lets the view enable or disable its buttons for the selected row, which may be null.
            _currentView.UpdateButtonState(CurrentRow);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles when the Patient Cases combobox changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_PatientCase_SelectedValueChanged(object sender, EventArgs e)
        {
            UpdateInsuranceData();
        }

        /// <summary>
        /// Handles when the Show combobox changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_ShowCombobox_SelectedValueChanged(object sender, EventArgs e)
        {
           // The view refresh is skipped until SetupViews has produced a view; the note cleanup
           // below still runs.
           if (_currentView != null)
           {
               UpdateView();

               //Patient Statements
               Control[] foundControl = _control.panelButtomButtons.Controls.Find("PatientStatements", false);

               // Patient Statements shows only when the send-statements setting is on and the view
               // is Transactions Detail or Charges Summary; in every other case it is hidden.
               if (CustomerSettingsController.IsSendStatementsEnhancementsEnabled)
               {
                   if (_currentView.Name.Equals("Transactions Detail") 
                        || _currentView.Name.Equals("Charges Summary"))
                    {
                       
                        foundControl[0].Visible = true;
                    }
                    else
                    {
                        foundControl[0].Visible = false;
                    }
                }
                else
                {
                    foundControl[0].Visible = false;
                }

            }
            // Any filter or view change discards unsaved note text and recomputes OK.
            AddNoteToChargeCheckBoxVisible();

            _control.Note.Text = String.Empty;
            
            SetOkAddNoteButtonEnabled();
        }

        /// <summary>
        /// Handles a change in the selected row.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Grid_SelectedRowChanged(object sender, EventArgs e)
        {
            // Buttons are updated for the new row first. Unlike AddNote_Click, hiding the charge
            // option here does not uncheck it.
            UpdateButtons();
            if (CurrentView != null)
            {
                // The charge option is shown only for "Charges Summary" with a selected row.
                if (((CurrentRow == null) && (CurrentView.Name == "Charges Summary")) || (CurrentView.Name != "Charges Summary"))
                {
                    _control.panelAddNoteToChargeCheck.Visible = false;
                }
                else
                {
                    _control.panelAddNoteToChargeCheck.Visible = true;
                }
            }

        }

        #endregion



    }
}
