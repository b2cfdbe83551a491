/*
 * Hosts the editor for one payment claim's EOB inside a template form: a tab strip whose pages
 * depend on the payment type, with simple and advanced insurance postings, patient payments and
 * read-only claim details. Callers push lookup tables, the payment claim rows, claim details and
 * the EOB itself through property setters, and each setter rebinds the affected tab controls at
 * once. The EOB's items sit behind an EOBSimpleAdvancedHelper that both the simple fields and the
 * advanced grid bind to, so an edit on one tab shows on the other. Control events, grid edits and
 * payment-claim column changes all go through RefreshData. RefreshData syncs the helper's views,
 * refreshes the grid and raises DataModified, with a flag that stops it from re-entering itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Xml;

using Crownwood.Magic.Controls;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper;

using Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    internal class PaymentEOBPluginControl : TemplateFormControl
    {
        #region Constants
        private const string _SimpleTab = "Simple (EOB)";
        private const string _AdvancedTab = "Advanced (ERA)";
        private const string _PatientTab = "Patient";
        private const string _DetailsTab = "More Details";
        #endregion
        #region Internal Controls
        /// <summary>
        /// Outer general control that fills the template; the tab strip is placed in its mainPanel.
        /// </summary>
        private PaymentEOBPluginGeneral _control;

        private TabStrip _tabs;

        private Panel _simplePanel;
        private Panel _advancedPanel;
        private Panel _patientPanel;
        private Panel _detailsPanel;
        /// <summary>
        /// Holds all four tab panels so Dispose can release every panel, whether or not its tab is
        /// on the strip at that moment.
        /// </summary>
        private List<Panel> _tabPanels;

        private PaymentEOBPluginSimpleTab _simple = new PaymentEOBPluginSimpleTab();
        private PaymentEOBPluginAdvancedTab _advanced = new PaymentEOBPluginAdvancedTab();
        private PaymentEOBPluginPatientTab _patient = new PaymentEOBPluginPatientTab();
        private PaymentEOBPluginDetailsTab _details = new PaymentEOBPluginDetailsTab();

        /// <summary>
        /// Grid menu with a single Remove item; its Popup handler enables the item only while the
        /// EOB has items.
        /// </summary>
        ContextMenu _advancedGridContextMenu = new ContextMenu();

        /// <summary>
        /// Holds the advanced posting panel's inputs (type, amount, adjustment code, category,
        /// denial code), which are bound to the panel's controls.
        /// </summary>
        AdvancedERAPostData _postData = new AdvancedERAPostData();

        /// <summary>
        /// Shared model behind both the simple and advanced tabs; it wraps the EOB items and the
        /// adjustment code lists, and the control disposes it.
        /// </summary>
        EOBSimpleAdvancedHelper _simpleAdvancedHelper = new EOBSimpleAdvancedHelper();
        #endregion

        /// <summary>
        /// True when Post adds a new EOB item, false when it overwrites _editingItem. Only
        /// UpdatePostingPanel changes it.
        /// </summary>
        private bool _postingNewData = true;

        private PaymentEOBSelectedValues _paymentEOBSelectedValues = new PaymentEOBSelectedValues();

        /// <summary>
        /// Tab pages added by the last payment type change, kept so the next change can remove
        /// exactly those pages before adding the new set.
        /// </summary>
        private List<TabStripPage> _tabsToRemove = new List<TabStripPage>();

        #region Template Bindings
        private PaymentEOBType _paymentType = PaymentEOBType.None;

        private DataView _paymentClaims;
        private DataTable _payers;
        private DataView _contractAdjustmentReasons;
        private DataView _secondAdjustmentReasons;
        private DataView _claimAssignmentOptions;
        private DataView _statusReasons;

        private List<IAdvancedERATypeObject> _types;
        private DataView _categories;
        private DataView _adjustmentDescriptionReasons;
        #endregion

        #region Bindings
        private Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper.EOBInfo _eob;
        private IAdvancedERATypeObject _type;
        private DataView _claimDetails;
        #endregion
        /// <summary>
        /// Re-entrancy guard for RefreshData. Syncing the helper can fire Event_EOB_DataModified,
        /// which calls RefreshData again, and this flag turns that nested call into a no-op.
        /// </summary>
        private bool _refreshingEOB = false;
        /// <summary>
        /// Grid item loaded into the posting panel by a double-click or Enter; Post overwrites it
        /// in place and then resets it to null.
        /// </summary>
        private EOBInfoItem _editingItem;

        #region Properties
        /// <summary>
        /// Sets which tabs are shown. The strip holds no pages until this is set to a value other
        /// than None, because the field starts at None and the setter only acts on a change.
        /// </summary>
        public PaymentEOBType PaymentType
        {
            get
            {
                return _paymentType;
            }
            set
            {
                if (_paymentType != value)
                {
                    _paymentType = value;

                    // Remove the pages from the previous type first, so switching type never
                    // leaves stale or duplicate tabs.
                    foreach (var tab in _tabsToRemove)
                    {
                        _tabs.RemoveTab(tab);
                    }

                    _tabsToRemove.Clear();

                    // Insurance gets the Simple, Advanced and Details pages, and any other
                    // non-None type gets Patient and Details. The Details panel is reused, so only
                    // one page holds it at a time.
                    if (_paymentType == PaymentEOBType.Insurance)
                    {
                        _tabsToRemove.Add(_tabs.AddTab(_SimpleTab, _simplePanel));
                        _tabsToRemove.Add(_tabs.AddTab(_AdvancedTab, _advancedPanel));
                        _tabsToRemove.Add(_tabs.AddTab(_DetailsTab, _detailsPanel));
                    }
                    else
                    {
                        _tabsToRemove.Add(_tabs.AddTab(_PatientTab, _patientPanel));
                        _tabsToRemove.Add(_tabs.AddTab(_DetailsTab, _detailsPanel));
                    }
                }
            }
        }

        /// <summary>
        /// Stores the EOB, points the advanced grid at its Items and reinitializes the helper. Set
        /// it before BindEOBPostingPanels and before any payer change, because both bind to or
        /// write through the EOB.
        /// </summary>
        public EOBInfo AdvancedGridData
        {
            set
            {
                _eob = value;

                _advanced.GridData = _eob.Items;

                BindEOBData();
            }
        }
        /// <summary>
        /// Passes the XML column layout directly to the advanced grid.
        /// </summary>
        public XmlDocument AdvancedGridColumns { set { _advanced.GridColumns = value; } }

        /// <summary>
        /// Each data setter below stores its value and rebinds the controls that show it. Replacing
        /// a lookup therefore takes effect at once without a further call.
        /// </summary>
        public DataTable PayersData
        {
            get { return _payers; }
            set
            {
                _payers = value;
                BindPayersData();
            }
        }

        public DataView ContractAdjustmentReasonsData
        {
            get { return _contractAdjustmentReasons; }
            set
            {
                _contractAdjustmentReasons = value;
                BindContractAdjustmentReasonsData();
            }
        }

        public DataView SecondAdjustmentReasonsData
        {
            get { return _secondAdjustmentReasons; }
            set
            {
                _secondAdjustmentReasons = value;
                BindSecondAdjustmentReasonsData();
            }
        }

        public DataView ClaimAssignmentOptionsData
        {
            get { return _claimAssignmentOptions; }
            set
            {
                _claimAssignmentOptions = value;
                BindClaimAssignmentOptionsData();
            }
        }

        public DataView StatusReasonsData
        {
            get { return _statusReasons; }
            set
            {
                _statusReasons = value;
                BindStatusReasonsData();
            }
        }

        public List<IAdvancedERATypeObject> TypesData
        {
            get { return _types; }
            set
            {
                _types = value;
                BindTypesData();
            }
        }

        public DataView CategoriesData
        {
            get { return _categories; }
            set
            {
                _categories = value;
                BindCategoriesData();
            }
        }

        /// <summary>
        /// Also feeds the helper's AdjustmentReasonCodes, which the AdjustmentReasonCodes property
        /// sets as well, so whichever of the two is assigned last decides the helper's list.
        /// </summary>
        public DataView AdjustmentDescriptionReasonsData
        {
            get { return _adjustmentDescriptionReasons; }
            set
            {
                _adjustmentDescriptionReasons = value;
                _simpleAdvancedHelper.AdjustmentReasonCodes = value;
                BindAdjustmentDescriptionReasonsData();
            }
        }

        public DataView PaymentClaims
        {
            get { return _paymentClaims; }
            set
            {
                _paymentClaims = value;
                BindPaymentClaims();
            }
        }

        public DataView ClaimDetails
        {
            get { return _claimDetails; }
            set
            {
                _claimDetails = value;
                BindClaimDetails();
            }
        }

        /// <summary>
        /// These three setters only forward code lists to the helper and keep no copy here.
        /// </summary>
        public DataView AdjustmentCodes { set { _simpleAdvancedHelper.AdjustmentCodes = value; } }
        public DataView AdjustmentReasonCodes { set { _simpleAdvancedHelper.AdjustmentReasonCodes = value; } }
        public DataView RemittanceRemarkCodes { set { _simpleAdvancedHelper.RemittanceRemarkCodes = value; } }

        /// <summary>
        /// Values collected from status and payer changes: status code, stage and the payer's
        /// default adjustment code.
        /// </summary>
        public PaymentEOBSelectedValues PaymentEOBSelectedValues
        {
            get { return _paymentEOBSelectedValues; }
        }

        /// <summary>
        /// Current row of the advanced grid's binding manager; null when the grid has no current
        /// row or the row is not an EOBInfoItem.
        /// </summary>
        private EOBInfoItem SelectedItem { get { return _advanced.Grid.BindingManager.Current as EOBInfoItem; } }

        #region Helper
        /// <summary>
        /// Reads the status combobox on whichever tab matches the payment type. For None the result
        /// is empty, and Convert.ToString turns a null selection into an empty string.
        /// </summary>
        public string ChangeStatus
        {
            get
            {
                string changeStatus = "";

                if (PaymentType == PaymentEOBType.Insurance)
                {
                    changeStatus = Convert.ToString(_simple.StatusCombobox.SelectedValue);
                }
                else if (PaymentType == PaymentEOBType.Patient)
                {
                    changeStatus = Convert.ToString(_patient.StatusCombobox.SelectedValue);
                }

                return changeStatus;
            }
        }

        /// <summary>
        /// Like ChangeStatus, but reads the second (status reason) combobox.
        /// </summary>
        public string ChangeStatusReason
        {
            get
            {
                string changeStatus = "";

                if (PaymentType == PaymentEOBType.Insurance)
                {
                    changeStatus = Convert.ToString(_simple.StatusCombobox2.SelectedValue);
                }
                else if (PaymentType == PaymentEOBType.Patient)
                {
                    changeStatus = Convert.ToString(_patient.StatusCombobox2.SelectedValue);
                }

                return changeStatus;
            }
        }

        /// <summary>
        /// Reads and writes the PatientAccountPaid column of the first payment claim row. Writing
        /// it raises ColumnChanged, which Event_PaymentClaim_ColumnChanged turns into a refresh.
        /// </summary>
        public decimal PatientAccountPaid
        {
            get { return GetPaymentClaimValue("PatientAccountPaid"); }
            set { SetPaymentClaimValue("PatientAccountPaid", value); }
        }

        public bool SuspendHandleChangeStatus { get; set; }
        public bool AllowedLostFocus { get; set; }

        /// <summary>
        /// True when there are no claim rows. Otherwise bool.TryParse decides, and because it
        /// yields false on failure, a null or unparseable CalculateAdjustment value gives false
        /// ("True" gives true).
        /// </summary>
        private bool CalculateAdjustment
        {
            get
            {
                bool calculateAdjustment = true;
                if (_paymentClaims.Count > 0)
                {
                    bool.TryParse(Convert.ToString(_paymentClaims[0]["CalculateAdjustment"]), out calculateAdjustment);
                }

                return calculateAdjustment;
            }
        }

        /// <summary>
        /// A claim row in the Added state counts as new. The contract-adjustment auto-calculation
        /// uses this to allow a zero allowed amount.
        /// </summary>
        private bool IsNewPaymentClaim
        {
            get
            {
                return _paymentClaims[0].Row.RowState == DataRowState.Added;
            }
        }

        private bool ProcessDefaultAutobillSecondary
        {
            get
            {
                bool processDefaultAutobillSecondary = true;
                if (_paymentClaims.Count > 0)
                {
                    bool.TryParse(Convert.ToString(_paymentClaims[0]["CalculateAdjustment"]), out processDefaultAutobillSecondary);
                }

                return processDefaultAutobillSecondary;
            }
        }

        /// <summary>
        /// Returns 0 when there are no claim rows or the value does not parse. For example, a
        /// DBNull becomes "" and then 0.
        /// </summary>
        private decimal GetPaymentClaimValue(string field)
        {
            decimal amount = 0;
            if (_paymentClaims.Count > 0)
            {
                decimal.TryParse(Convert.ToString(_paymentClaims[0][field]), out amount);
            }

            return amount;
        }

        /// <summary>
        /// BeginEdit and EndEdit wrap the write so that the row edit is committed at once and the
        /// column change fires.
        /// </summary>
        private void SetPaymentClaimValue(string field, decimal amount)
        {
            if (_paymentClaims.Count > 0)
            {
                _paymentClaims[0].BeginEdit();
                _paymentClaims[0][field] = amount;
                _paymentClaims[0].EndEdit();
            }
        }

        /// <summary>
        /// The helper's single-item views for the simple tab. Each cast reads the view's DataSource
        /// as the one EOBInfoItem it holds, and throws if the DataSource is another type.
        /// </summary>
        private EOBInfoItem Allowed { get { return (EOBInfoItem)_simpleAdvancedHelper.Allowed.DataSource; } }
        private EOBInfoItem ContractAdjustment { get { return (EOBInfoItem)_simpleAdvancedHelper.ContractAdjustment.DataSource; } }
        private EOBInfoItem SecondAdjustment { get { return (EOBInfoItem)_simpleAdvancedHelper.SecondAdjustment.DataSource; } }
        private EOBInfoItem Paid { get { return (EOBInfoItem)_simpleAdvancedHelper.Paid.DataSource; } }
        #endregion
        #endregion
        #region Events
        public event EventHandler DataModified;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the shell in this order: outer control, tab strip inside its mainPanel, then the
        /// four docked panels, which must exist before the Init methods add the tab controls to
        /// them. The tab strip gets no pages here; the PaymentType setter adds them.
        /// </summary>
        public PaymentEOBPluginControl()
        {
            _control = new PaymentEOBPluginGeneral();
            _control.Dock = DockStyle.Fill;

            AddControl(_control);
            ButtonPanelVisible = false;

            _tabs = new TabStrip();
            _tabs.Dock = DockStyle.Fill;
            _control.mainPanel.Controls.Add(_tabs);

            _simplePanel = new Panel();
            _advancedPanel = new Panel();
            _patientPanel = new Panel();
            _detailsPanel = new Panel();

            _simplePanel.Dock = DockStyle.Fill;
            _advancedPanel.Dock = DockStyle.Fill;
            _patientPanel.Dock = DockStyle.Fill;
            _detailsPanel.Dock = DockStyle.Fill;

            _tabPanels = new List<Panel>();
            _tabPanels.Add(_simplePanel);
            _tabPanels.Add(_advancedPanel);
            _tabPanels.Add(_patientPanel);
            _tabPanels.Add(_detailsPanel);

            InitSimple();
            InitAdvanced();
            InitPatient();
            InitDetails();
            InitTabs();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// The panels, the context menu and the helper are disposed explicitly here, and the base
        /// class then disposes the rest of the control tree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Panel panel in _tabPanels)
                {
                    panel.Dispose();
                }

                _advancedGridContextMenu.Dispose();

                _simpleAdvancedHelper.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Puts the cursor in the first input of the active mode: the allowed amount for insurance,
        /// the account paid box for patient payments.
        /// </summary>
        public void SetFocusToControl()
        {
            if (_paymentType == PaymentEOBType.Insurance)
            {
                _simple.AllowedTextbox.Select();
            }
            else if (_paymentType == PaymentEOBType.Patient)
            {
                _patient.AccountPaidTextbox.Select();
            }
        }

        /// <summary>
        /// Refreshes the grid but raises no DataModified event; tab switches use this form.
        /// </summary>
        public void RefreshData()
        {
            RefreshData(true, false);
        }

        /// <summary>
        /// Syncs the helper's views, passing Event_EOB_DataModified as the change callback. The
        /// grid is refreshed only for insurance payments while the control is enabled, and
        /// DataModified is raised only when asked. A call that arrives while a refresh is running
        /// is dropped, so callers that need a refresh after a nested change must call again.
        /// </summary>
        public void RefreshData(bool refreshGrid, bool raiseDataModifiedEvent)
        {
            if (!_refreshingEOB)
            {
                _refreshingEOB = true;

                _simpleAdvancedHelper.SyncViews(Event_EOB_DataModified);

                if (refreshGrid && _paymentType == PaymentEOBType.Insurance && Enabled)
                {
                    _advanced.RefreshGrid();
                }

                if (raiseDataModifiedEvent)
                {
                    OnDataModified();
                }

                _refreshingEOB = false;
            }
        }

        public bool CheckForSecondaryPaymentOverrideAdjustments()
        {
            return _simpleAdvancedHelper.CheckForSecondaryPaymentOverrideAdjustments();
        }

        public void SetOriginalAmountFlags()
        {
            _simpleAdvancedHelper.SetOriginalAmountFlags();
        }
        #endregion

        #region Init controls
        private void InitSimple()
        {
            _simple.Dock = DockStyle.Fill;
            _simplePanel.Controls.Add(_simple);
        }

        /// <summary>
        /// Wires the advanced tab: the type choice controls which inputs are visible, Post and
        /// Clear drive the posting panel, and the grid supports Remove through the context menu or
        /// the Delete key, plus double-click or Enter to edit.
        /// </summary>
        private void InitAdvanced()
        {
            _advanced.Dock = DockStyle.Fill;
            _advancedPanel.Controls.Add(_advanced);

            _advanced.TypeCombobox.SelectedValueChanged += Event_TypeCombobox_SelectedValueChanged;
            _advanced.PostButton.Click += new EventHandler(Event_PostButton_Click);
            _advanced.ClearButton.Click += new EventHandler(Event_ClearButton_Click);

            _advancedGridContextMenu.MenuItems.Add(new MenuItem("Remove", new EventHandler(Event_Grid_Delete)));
            _advancedGridContextMenu.Popup += new EventHandler(Event_AdvancedGridContextMenu_Popup);
            _advanced.Grid.ContextMenu = _advancedGridContextMenu;

            _advanced.Grid.DeleteKeyDown += new EventHandler(Event_Grid_Delete);
            _advanced.Grid.DoubleClick += new EventHandler(Event_Grid_DoubleClick);
            _advanced.Grid.KeyDown += new KeyEventHandler(Event_Grid_KeyDown);
        }

        private void InitPatient()
        {
            _patient.Dock = DockStyle.Fill;
            _patientPanel.Controls.Add(_patient);
        }

        private void InitDetails()
        {
            _details.Dock = DockStyle.Fill;
            _detailsPanel.Controls.Add(_details);
        }

        /// <summary>
        /// Every tab switch triggers RefreshData, so the newly shown page reflects edits made on
        /// the other page.
        /// </summary>
        private void InitTabs()
        {
            _tabs.SelectionChanged += Event_Tabs_SelectionChanged;
        }
        #endregion

        #region Bindings
        /// <summary>
        /// The simple and advanced payer comboboxes list the same payer table, showing Name and
        /// keyed by InsurancePolicyID.
        /// </summary>
        private void BindPayersData()
        {
            AddComboboxBinding(_simple.PayerCombobox, _payers, "Name", "InsurancePolicyID");
            AddComboboxBinding(_advanced.PayerCombobox, _payers, "Name", "InsurancePolicyID");

            // The expected-amount bindings are cleared before they are re-added, because a
            // WinForms control cannot hold two bindings for the same property.
            _simple.ExpectedAllowed.DataBindings.Clear();
            _advanced.ExpectedAllowed.DataBindings.Clear();

            _simple.ExpectedReimbursed.DataBindings.Clear();
            _advanced.ExpectedReimbursed.DataBindings.Clear();

            AddBinding(_simple.ExpectedAllowed, "Text", _payers, "ExpectedAllowed", ConversionUtil.FormatCurrencyDecimalPlacesExpectedAllowed);
            AddBinding(_advanced.ExpectedAllowed, "Text", _payers, "ExpectedAllowed", ConversionUtil.FormatCurrencyDecimalPlacesExpectedAllowed);
            AddBinding(_simple.ExpectedReimbursed, "Text", _payers, "ExpectedReimbursement", ConversionUtil.FormatDecimalPlaces);
            AddBinding(_advanced.ExpectedReimbursed, "Text", _payers, "ExpectedReimbursement", ConversionUtil.FormatDecimalPlaces);
        }

        private void BindContractAdjustmentReasonsData()
        {
            AddComboboxBinding(_simple.ContractAdjustmentCombobox, _contractAdjustmentReasons, "Name", "Code");
        }
        private void BindSecondAdjustmentReasonsData()
        {
            AddComboboxBinding(_simple.SecondAdjustmentCombobox, _secondAdjustmentReasons, "Name", "Code");
        }

        /// <summary>
        /// The status and status reason comboboxes are filled on both the simple and patient tabs,
        /// because either tab can be active depending on the payment type.
        /// </summary>
        private void BindClaimAssignmentOptionsData()
        {
            AddComboboxBinding(_simple.StatusCombobox, _claimAssignmentOptions, "AssignmentName", "AssignmentCode");
            AddComboboxBinding(_patient.StatusCombobox, _claimAssignmentOptions, "AssignmentName", "AssignmentCode");
        }

        private void BindStatusReasonsData()
        {
            AddComboboxBinding(_simple.StatusCombobox2, _statusReasons, "Description", "Code");
            AddComboboxBinding(_patient.StatusCombobox2, _statusReasons, "Description", "Code");
        }

        /// <summary>
        /// Type is used as both display and value, so the selected value is the type name that
        /// _postData.Type holds.
        /// </summary>
        private void BindTypesData()
        {
            AddComboboxBinding(_advanced.TypeCombobox, _types, "Type", "Type");
        }

        private void BindCategoriesData()
        {
            AddComboboxBinding(_advanced.CategoryCombobox, _categories, "Name", "AdjustmentGroupCode");
        }

        private void BindAdjustmentDescriptionReasonsData()
        {
            AddComboboxBinding(_advanced.DescriptionAdjustmentCombobox, _adjustmentDescriptionReasons, "Name", "Code");
        }

        /// <summary>
        /// The simple and patient tabs bind the same claim columns, so either tab edits the same
        /// first claim row. A status change runs HandleChangeStatus, a status reason change
        /// refreshes and raises DataModified, and column changes on the claim table are watched for
        /// PatientAccountPaid.
        /// </summary>
        private void BindPaymentClaims()
        {
            AddBinding(_patient.StatusCombobox, "SelectedValue", _paymentClaims, "AssignmentCode");
            AddBinding(_simple.StatusCombobox, "SelectedValue", _paymentClaims, "AssignmentCode");

            AddBinding(_patient.StatusCombobox2, "SelectedValue", _paymentClaims, "StatusReasonCode");
            AddBinding(_simple.StatusCombobox2, "SelectedValue", _paymentClaims, "StatusReasonCode");

            AddBinding(_patient.NoteTextbox, "Text", _paymentClaims, "Notes");
            AddBinding(_simple.NoteTextbox, "Text", _paymentClaims, "Notes");

            AddBinding(_patient.AccountPaidTextbox, "Text", _paymentClaims, "PatientAccountPaid", ConversionUtil.FormatDecimalPlaces);

            _simple.StatusCombobox.SelectedValueChanged += new EventHandler(Event_StatusCombobox_SelectedValueChanged);
            _patient.StatusCombobox.SelectedValueChanged += new EventHandler(Event_StatusCombobox_SelectedValueChanged);

            _simple.StatusCombobox2.SelectedValueChanged += new EventHandler(Event_EOB_DataModified);
            _patient.StatusCombobox2.SelectedValueChanged += new EventHandler(Event_EOB_DataModified);

            _paymentClaims.Table.ColumnChanged += new DataColumnChangeEventHandler(Event_PaymentClaim_ColumnChanged);
        }

        /// <summary>
        /// One-way display of the claim's details. CopayAmount is also shown on the patient tab as
        /// the copay due.
        /// </summary>
        private void BindClaimDetails()
        {
            AddBinding(_details.PatientName, "Text", _claimDetails, "PatientName");
            AddBinding(_details.ServiceDate, "Text", _claimDetails, "ServiceDate");
            AddBinding(_details.Location, "Text", _claimDetails, "Location");
            AddBinding(_details.Code, "Text", _claimDetails, "ProcedureCode");
            AddBinding(_details.ClaimName, "Text", _claimDetails, "Name");
            AddBinding(_details.Diagnoses, "Text", _claimDetails, "Diagnoses");
            AddBinding(_details.Units, "Text", _claimDetails, "UnitCharge");
            AddBinding(_details.Total, "Text", _claimDetails, "TotalCharges", ConversionUtil.FormatDecimalPlaces);
            AddBinding(_details.Provider, "Text", _claimDetails, "ProviderName");
            AddBinding(_details.Referring, "Text", _claimDetails, "ReferringName");
            AddBinding(_details.Modifier, "Text", _claimDetails, "Modifier");
            AddBinding(_details.LineNote, "Text", _claimDetails, "LineNote");
            AddBinding(_details.CopayAmount, "Text", _claimDetails, "CopayAmount", ConversionUtil.FormatDecimalPlaces);
            AddBinding(_patient.CopayDue, "Text", _claimDetails, "CopayAmount", ConversionUtil.FormatDecimalPlaces);
        }

        /// <summary>
        /// Hands the current EOB to the helper along with the callback it fires when EOB data
        /// changes.
        /// </summary>
        private void BindEOBData()
        {
            _simpleAdvancedHelper.Initialize(_eob, Event_EOB_DataModified);
        }

        /// <summary>
        /// Binds the simple and advanced posting inputs to the helper that AdvancedGridData
        /// initialized, and the advanced inputs to _postData. With overrideAdjustments the two
        /// adjustment textboxes bind to ZeroAmount instead of Amount. The payer, focus and
        /// lost-focus handlers that drive the automatic amount calculations are attached here.
        /// </summary>
        public void BindEOBPostingPanels(bool overrideAdjustments)
        {
            _simple.DataSource = _simpleAdvancedHelper;
            _advanced.DataSource = _simpleAdvancedHelper;

            AddBinding(_simple.PayerCombobox, "SelectedValue", _simpleAdvancedHelper.EOB, "InsurancePolicyID");
            AddBinding(_advanced.PayerCombobox, "SelectedValue", _simpleAdvancedHelper.EOB, "InsurancePolicyID");

            // The advanced posting inputs bind to the plain _postData object. UpdatePostingPanel
            // forces them to reread it after it changes the values.
            AddBinding(_advanced.TypeCombobox, "SelectedValue", _postData, "Type");
            AddBinding(_advanced.AmountTextbox, "Text", _postData, "Amount", ConversionUtil.FormatCurrencyDecimalPlaces, ConversionUtil.ParseCurrency);
            AddBinding(_advanced.DescriptionAdjustmentCombobox, "SelectedValue", _postData, "AdjustmentCode");
            AddBinding(_advanced.CategoryCombobox, "SelectedValue", _postData, "Category");

            AddBinding(_simple.AllowedTextbox, "Text", _simpleAdvancedHelper.Allowed, "Amount", ConversionUtil.FormatCurrencyDecimalPlaces, ConversionUtil.ParseCurrency);

            if (overrideAdjustments)
            {
                AddBinding(_simple.ContractAdjustmentText, "Text", _simpleAdvancedHelper.ContractAdjustment, "ZeroAmount", ConversionUtil.FormatCurrencyDecimalPlaces, ConversionUtil.ParseCurrency);
            }
            else
            {
                AddBinding(_simple.ContractAdjustmentText, "Text", _simpleAdvancedHelper.ContractAdjustment, "Amount", ConversionUtil.FormatCurrencyDecimalPlaces, ConversionUtil.ParseCurrency);
            }
            AddBinding(_simple.ContractAdjustmentCombobox, "SelectedValue", _simpleAdvancedHelper.ContractAdjustment, "DescriptionCode");

            if (overrideAdjustments)
            {
                AddBinding(_simple.SecondAdjustmentTextbox, "Text", _simpleAdvancedHelper.SecondAdjustment, "ZeroAmount", ConversionUtil.FormatCurrencyDecimalPlaces, ConversionUtil.ParseCurrency);
            }
            else
            {
                AddBinding(_simple.SecondAdjustmentTextbox, "Text", _simpleAdvancedHelper.SecondAdjustment, "Amount", ConversionUtil.FormatCurrencyDecimalPlaces, ConversionUtil.ParseCurrency);
            }
            AddBinding(_simple.SecondAdjustmentCombobox, "SelectedValue", _simpleAdvancedHelper.SecondAdjustment, "DescriptionCode");

            AddBinding(_simple.PaidTextbox, "Text", _simpleAdvancedHelper.Paid, "Amount", ConversionUtil.FormatCurrencyDecimalPlaces, ConversionUtil.ParseCurrency);
            AddBinding(_simple.DeductibleTextbox, "Text", _simpleAdvancedHelper.Deductible, "Amount", ConversionUtil.FormatCurrencyDecimalPlaces, ConversionUtil.ParseCurrency);
            AddBinding(_simple.CoinsuranceTextbox, "Text", _simpleAdvancedHelper.Coinsurance, "Amount", ConversionUtil.FormatCurrencyDecimalPlaces, ConversionUtil.ParseCurrency);
            AddBinding(_simple.CopayTextbox, "Text", _simpleAdvancedHelper.Copay, "Amount", ConversionUtil.FormatCurrencyDecimalPlaces, ConversionUtil.ParseCurrency);

            // Focus events carry the automatic calculations: leaving Allowed arms the contract
            // adjustment calculation, entering the contract adjustment runs it, and leaving the
            // adjustment or paid fields fills in defaults.
            _simple.PayerCombobox.SelectedValueChanged += new EventHandler(Event_PayerCombobox_SelectedValueChanged);
            _simple.AllowedTextbox.LostFocus += new EventHandler(Event_AllowedTextbox_LostFocus);
            _simple.ContractAdjustmentText.GotFocus += new EventHandler(Event_ContractAdjustmentText_GotFocus);
            _simple.ContractAdjustmentText.LostFocus += new EventHandler(Event_ContractAdjustmentText_LostFocus);
            _simple.SecondAdjustmentTextbox.LostFocus += new EventHandler(Event_SecondAdjustmentText_LostFocus);
            _simple.PaidTextbox.LostFocus += new EventHandler(Event_PaidTextbox_LostFocus);

            _advanced.PayerCombobox.SelectedValueChanged += new EventHandler(Event_PayerCombobox_SelectedValueChanged);
        }

        /// <summary>
        /// Has an event handler signature so it can be attached to an event directly. For insurance
        /// it zeroes the first Paid item's amount, and for patient payments it writes "0.00" into
        /// the account paid box, then focuses that field.
        /// </summary>
        public void ClearPaidAmount(object sender, EventArgs args)
        {
            if (_paymentType == PaymentEOBType.Insurance)
            {
                ((EOBInfoItem)_simpleAdvancedHelper.Paid[0]).Amount = 0.00m;
                _simple.PaidTextbox.Focus();
            }
            else if (_paymentType == PaymentEOBType.Patient)
            {
                _patient.AccountPaidTextbox.Text = "0.00";
                _patient.AccountPaidTextbox.Focus();
            }
        }
        #endregion

        #region Event Handling
        /// <summary>
        /// Raises DataModified for any subscribers; a null check covers the case with none.
        /// </summary>
        private void OnDataModified()
        {
            if (DataModified != null)
            {
                DataModified(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Callback passed to the helper: a change inside the EOB refreshes the views and raises
        /// DataModified but leaves the grid alone.
        /// </summary>
        private void Event_EOB_DataModified(object sender, EventArgs e)
        {
            RefreshData(false, true);
        }

        /// <summary>
        /// ColumnChanged fires for every column of the claim table, so only PatientAccountPaid
        /// edits lead to a refresh.
        /// </summary>
        private void Event_PaymentClaim_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            if (e.Column.ColumnName == "PatientAccountPaid")
            {
                RefreshData(false, true);
            }
        }

        private void Event_StatusCombobox_SelectedValueChanged(object sender, EventArgs e)
        {
            HandleChangeStatus(true);
        }

        /// <summary>
        /// Applies a status choice from the active tab. While SuspendHandleChangeStatus is set it
        /// only records the code. Otherwise, for insurance with ProcessDefaultAutobillSecondary
        /// true, it sets crossover on the EOB: a code starting with "A" forces secondary, and "D"
        /// forces secondary and keeps a zero balance only if any listed assignment option starts
        /// with "A". The status is then recorded, and a refresh is raised only when the code really
        /// changed.
        /// </summary>
        public void HandleChangeStatus(bool refreshData)
        {
            DataRowView view = null;
            if (_paymentType == PaymentEOBType.Insurance)
            {
                view = _simple.StatusCombobox.SelectedItem as DataRowView;
            }
            else if (_paymentType == PaymentEOBType.Patient)
            {
                view = _patient.StatusCombobox.SelectedItem as DataRowView;
            }

            if (view != null)
            {
                string projectedNewAssignment = Convert.ToString(view["AssignmentCode"]);

                if (SuspendHandleChangeStatus)
                {
                    _paymentEOBSelectedValues.Status = Convert.ToString(view["AssignmentCode"]);
                }
                else
                {
                    if (_paymentType == PaymentEOBType.Insurance && ProcessDefaultAutobillSecondary)
                    {
                        bool forceSecondary = false;
                        bool keepZeroBalance = false;
                        if (projectedNewAssignment.StartsWith("A"))
                        {
                            forceSecondary = true;
                        }
                        else if (projectedNewAssignment == "D")
                        {
                            foreach (DataRowView row in _claimAssignmentOptions)
                            {
                                if (Convert.ToString(row["AssignmentCode"]).StartsWith("A"))
                                {
                                    forceSecondary = true;
                                    keepZeroBalance = true;
                                    break;
                                }
                            }
                        }
                        _eob.SetCrossover(forceSecondary, keepZeroBalance);
                    }

                    // Comparing with the recorded status stops a repeated selection of the same
                    // code from triggering a refresh and DataModified again.
                    if (_paymentEOBSelectedValues.Status != projectedNewAssignment)
                    {
                        _paymentEOBSelectedValues.Status = Convert.ToString(view["AssignmentCode"]);
                        if (refreshData)
                        {
                            RefreshData(false, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the chosen payer's Precedence into the EOB stage and its policy ID into the EOB,
        /// and records its default adjustment code. Values that fail to parse become 0. With no
        /// selected row the EOB stage is left as it was, and that stage is recorded.
        /// </summary>
        private void Event_PayerCombobox_SelectedValueChanged(object sender, EventArgs e)
        {
            DataRowView row = ((ComboBox)sender).SelectedItem as DataRowView;
            if (row != null)
            {
                int precedence = 0;
                int insurancePolicyID = 0;
                int.TryParse(Convert.ToString(row["Precedence"]), out precedence);
                int.TryParse(Convert.ToString(row["InsurancePolicyID"]), out insurancePolicyID);

                _eob.Stage = precedence;
                _eob.InsurancePolicyID = insurancePolicyID;
                _paymentEOBSelectedValues.DefaultAdjustmentCode = Convert.ToString(row["DefaultAdjustmentCode"]);
            }

            _paymentEOBSelectedValues.Stage = _eob.Stage;
        }



        private void Event_AdvancedGridContextMenu_Popup(object sender, EventArgs e)
        {
            _advancedGridContextMenu.MenuItems[0].Enabled = (_eob.Items.Count > 0);
        }

        /// <summary>
        /// Used by both the Remove menu item and the grid's Delete key. The item is cleared before
        /// it is removed from the EOB, then the grid is refreshed and DataModified raised.
        /// </summary>
        private void Event_Grid_Delete(object sender, EventArgs e)
        {
            EOBInfoItem item = SelectedItem;
            if (item != null)
            {
                item.Clear();
                _eob.Items.Remove(item);
                RefreshData(true, true);
            }
        }

        /// <summary>
        /// Double-click opens the posting panel and loads the row, while Enter only loads the row
        /// into the panel.
        /// </summary>
        private void Event_Grid_DoubleClick(object sender, EventArgs e)
        {
            _advanced.ShowPostingPanel();
            SetItemForEdit();
        }

        private void Event_Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SetItemForEdit();
            }
        }

        /// <summary>
        /// Loads the selected row into the posting panel in edit mode. DescriptionReasonCode fills
        /// both the adjustment and denial codes, so the panel shows it whichever description style
        /// the type uses. With no selection, the mode and _editingItem stay unchanged.
        /// </summary>
        private void SetItemForEdit()
        {
            _editingItem = SelectedItem;
            if (_editingItem != null)
            {
                UpdatePostingPanel(false, _editingItem.DescriptionReasonCode, _editingItem.Amount, _editingItem.Category, _editingItem.DescriptionReasonCode, _editingItem.Type);
            }
        }

        /// <summary>
        /// Arms the contract adjustment calculation; the next GotFocus on the contract adjustment
        /// field uses the flag and clears it.
        /// </summary>
        private void Event_AllowedTextbox_LostFocus(object sender, EventArgs e)
        {
            AllowedLostFocus = true;
        }

        /// <summary>
        /// Runs right after Allowed loses focus, when calculation is enabled and the text parses
        /// once "$" is removed. It also requires that the allowed amount differs from its original,
        /// or that both are 0 on a new claim. The flag is cleared in every case, so tabbing back in
        /// does not recalculate.
        /// </summary>
        private void Event_ContractAdjustmentText_GotFocus(object sender, EventArgs e)
        {
            decimal allowedAmount;
            if (AllowedLostFocus && CalculateAdjustment && decimal.TryParse(_simple.AllowedTextbox.Text.Replace("$", ""), out allowedAmount))
            {
                if (Allowed.OriginalAmount != Allowed.Amount || (Allowed.OriginalAmount == Allowed.Amount && Allowed.Amount == 0 && IsNewPaymentClaim))
                {
                    UpdateContractAdjustment(allowedAmount);
                }
            }

            AllowedLostFocus = false;
        }

        private void Event_ContractAdjustmentText_LostFocus(object sender, EventArgs e)
        {
            UpdateDefaultAdjustmentFromInsurancePolicy(_simple.ContractAdjustmentText, _simple.ContractAdjustmentCombobox, ContractAdjustment);
        }

        private void Event_SecondAdjustmentText_LostFocus(object sender, EventArgs e)
        {
            UpdateDefaultAdjustmentFromInsurancePolicy(_simple.SecondAdjustmentTextbox, _simple.SecondAdjustmentCombobox, SecondAdjustment);
        }

        /// <summary>
        /// Fills in the payer's default adjustment code when the amount is positive and no reason
        /// is chosen yet. For example, typing 25.00 with an empty reason sets the item's
        /// DescriptionCode to the payer's default.
        /// </summary>
        private void UpdateDefaultAdjustmentFromInsurancePolicy(TextBox contractAdjustmentTextbox, ComboBox contractAdjustmentCombobox, EOBInfoItem contractAdjustmentItem)
        {
            decimal amount;
            if (decimal.TryParse(contractAdjustmentTextbox.Text.Replace("$", ""), out amount) &&
                amount > 0 &&
                _paymentEOBSelectedValues.DefaultAdjustmentCode != "" &&
                Convert.ToString(contractAdjustmentCombobox.SelectedValue) == "" )
            {
                contractAdjustmentItem.DescriptionCode = _paymentEOBSelectedValues.DefaultAdjustmentCode;
            }
        }

        /// <summary>
        /// When allowed is 0 or less and the paid amount parses, the paid amount becomes the
        /// allowed amount too. For example, allowed 0 and paid 80 sets both Allowed and Paid to 80.
        /// </summary>
        private void Event_PaidTextbox_LostFocus(object sender, EventArgs e)
        {
            decimal allowedAmount;
            decimal paidAmount;
            if (decimal.TryParse(_simple.AllowedTextbox.Text.Replace("$", ""), out allowedAmount) &&
                allowedAmount <= 0 &&
                decimal.TryParse(_simple.PaidTextbox.Text.Replace("$", ""), out paidAmount))
            {
                UpdateAllowedAmount(paidAmount);
            }
        }

        /// <summary>
        /// Sets the contract adjustment to total charges minus allowed, using the first claim
        /// detail row's TotalCharges. For example, 150 charged and 100 allowed gives an adjustment
        /// of 50. Nothing changes when there are no claim details or when the allowed amount
        /// exceeds total charges, so the adjustment is never negative.
        /// </summary>
        private void UpdateContractAdjustment(decimal allowedAmount)
        {
            EOBInfoItem contractAdjustmentItem = _simpleAdvancedHelper.ContractAdjustment.DataSource as EOBInfoItem;

            if (_claimDetails.Count > 0 && contractAdjustmentItem != null)
            {
                decimal claimTotalCharge = 0;
                decimal.TryParse(_claimDetails[0]["TotalCharges"].ToString(), out claimTotalCharge);

                if (claimTotalCharge >= allowedAmount)
                {
                    Allowed.SetAmount(allowedAmount);
                    ContractAdjustment.Amount = claimTotalCharge - allowedAmount;
                    // ResetBindings pushes the new amount to the textbox, because the item is
                    // changed directly rather than through the binding.
                    _simpleAdvancedHelper.ContractAdjustment.ResetBindings(false);
                }
            }
        }

        /// <summary>
        /// Writes the paid amount to both items only when claim details exist, then resets the
        /// Allowed bindings so its textbox shows the new value.
        /// </summary>
        private void UpdateAllowedAmount(decimal paidAmount)
        {
            if (_claimDetails.Count > 0)
            {
                Allowed.Amount = paidAmount;
                Paid.Amount = paidAmount;
                _simpleAdvancedHelper.Allowed.ResetBindings(false);
            }
        }

        /// <summary>
        /// Shows only the inputs the chosen type uses. Post reads the same flags, so a hidden input
        /// adds its default (0 or "") to the posted item.
        /// </summary>
        private void Event_TypeCombobox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (_advanced.TypeCombobox.SelectedItem != null)
            {
                _type = (IAdvancedERATypeObject)_advanced.TypeCombobox.SelectedItem;
                _advanced.AmountTextbox.Visible = _type.AmountVisible;
                _advanced.CategoryCombobox.Visible = _type.CategoryVisible;
                _advanced.AdjudicationDatePicker.Visible = _type.DateVisible;
                _advanced.DescriptionAdjustmentCombobox.Visible = (_type.DescriptionStyle == DescriptionStyleType.AdjustmentReasons);
            }
        }

        /// <summary>
        /// Collects the visible inputs and validates them against the item being edited, which is
        /// null for a new item. A valid post either appends a new item or overwrites _editingItem.
        /// While that happens _refreshingEOB is held true, so the helper's change callbacks do not
        /// refresh midway; one full refresh then runs and the panel is cleared.
        /// </summary>
        private void Event_PostButton_Click(object sender, EventArgs e)
        {
            string validationText = "";
            string postType = _type.Type;
            decimal amount = 0;
            string adjustmentCode = "";
            string category = "";

            if (_type.AmountVisible)
            {
                amount = _postData.Amount;
            }

            // The date is stored as a short date string in the adjustment code. A description
            // style set afterwards replaces it, so an adjustment or denial code takes precedence
            // over the date.
            if (_type.DateVisible)
            {
                DateTime date = DateTime.Today;
                DateTime.TryParse(_advanced.AdjudicationDatePicker.ObjectValue.ToString(), out date);
                adjustmentCode = date.ToShortDateString();
            }

            if (_type.DescriptionStyle == DescriptionStyleType.AdjustmentReasons)
            {
                adjustmentCode = _postData.AdjustmentCode;
            }
            else if (_type.DescriptionStyle == DescriptionStyleType.DenialReasons)
            {
                adjustmentCode = _postData.DenialCode;
            }

            if (_type.CategoryVisible)
            {
                category = _postData.Category;
            }

            validationText = _simpleAdvancedHelper.ValidatePostingItem(_editingItem, postType, amount, category, adjustmentCode);

            if (validationText.Length == 0)
            {
                _refreshingEOB = true;

                if (_postingNewData)
                {
                    EOBInfoItem infoItem = _simpleAdvancedHelper.GetInfoItem(postType, amount, category, adjustmentCode);
                    infoItem.DefaultDescriptionTypeSource = EOBInfoItemDescriptionSourceType.ReasonCode;
                    _eob.Items.Add(infoItem);
                    _simpleAdvancedHelper.SyncAdjustmentCode(infoItem);
                }
                else
                {
                    _editingItem.Type = postType;
                    _editingItem.Amount = amount;
                    _editingItem.DescriptionReasonCode = adjustmentCode;
                    _editingItem.Category = category;

                    _simpleAdvancedHelper.SyncAdjustmentCode(_editingItem);

                    // After an edit the helper is reinitialized with the EOB so the simple tab's
                    // views pick up the changed item.
                    _simpleAdvancedHelper.Initialize(_eob, Event_EOB_DataModified);
                    _editingItem = null;
                }

                _refreshingEOB = false;

                RefreshData(true, true);

                ClearPostingPanel();
            }
            else
            {
                MessageBoxHelper.ShowError(validationText);
            }
        }

        private void Event_ClearButton_Click(object sender, EventArgs e)
        {
            ClearPostingPanel();
        }

        private void ClearPostingPanel()
        {
            UpdatePostingPanel(true, "", 0, "", "", "");
        }

        /// <summary>
        /// Resets or loads every posting input and sets the new/edit mode. The adjustment code is
        /// also parsed as a date, so an item posted with a date reloads that date into the picker.
        /// </summary>
        private void UpdatePostingPanel(bool postingNewData, string adjustmentCode, decimal amount, string category, string denialCode, string type)
        {
            _postingNewData = postingNewData;
            _postData.AdjustmentCode = adjustmentCode;
            _postData.Amount = amount;
            _postData.Category = category;
            _postData.DenialCode = denialCode;
            _postData.Type = type;

            DateTime date = DateTime.Today;
            DateTime.TryParse(adjustmentCode, out date);
            _advanced.AdjudicationDatePicker.ObjectValue = date;

            // Suspending and resuming the binding makes the amount textbox reread
            // _postData.Amount, because assigning fields on _postData raises no change
            // notification.
            _advanced.AmountTextbox.BindingContext[_postData].SuspendBinding();
            _advanced.AmountTextbox.BindingContext[_postData].ResumeBinding();
        }

        private void Event_Tabs_SelectionChanged(object sender, EventArgs e)
        {
            RefreshData();
        }
        #endregion
    }
}
