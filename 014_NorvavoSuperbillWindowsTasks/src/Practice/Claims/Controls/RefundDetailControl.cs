/*
 * Provides a Windows Forms editor for one refund record. It binds the current row of a refund
 * DataView to the inputs of a RefundDetailGeneral panel, fills its combos from lookup views and
 * shows the refund's payments in a grid sorted by posting date. Saving, cancelling, choosing or
 * clearing a patient or insurance recipient, and adding or removing payments are all raised as
 * events for the host to handle. The recipient type code decides which name column the payment
 * source box is bound to, and which of those events its buttons raise. Lookup views should be set
 * before Data so that the combos already hold the codes that BindData binds and defaults, and
 * EnforceSecurity and SetRecipientState both set the payment source button, so whichever runs last
 * decides its state.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Summary description for RefundDetailControl.
    /// </summary>
    public class RefundDetailControl : TemplateFormControl
    {
        const string _RefundTable = "Refund";

        private RefundDetailGeneral _general;
        private SaveButton _save;
        private Button _saveAndNew;
        private Button _cancel;
        /// <summary>
        /// Only read and written through the protected Dirty property.
        /// </summary>
        private bool _dirty = false;
        /// <summary>
        /// Starts true and is changed only through RefundPostingDateEditable. When an existing
        /// refund is being edited, false makes EnforceSecurity put the whole form into read-only
        /// mode.
        /// </summary>
        private bool _refundPostingDateEditable = true;
        /// <summary>
        /// Stays -1 until the host assigns PracticeId.
        /// </summary>
        private int _practiceId = -1;

        /// <summary>
        /// Standard .NET currency format, so the symbol and separators follow the current culture;
        /// under en-US, 1234.5m renders as "$1,234.50".
        /// </summary>
        private const string CURRENCY_FORMAT = "C";

        // data sources
        private DataView _data = null;
        private DataView _paymentsData = null;
        private DataView _recipientTypeData = null;
        private DataView _paymentMethodData = null;
        private DataView _refundStatusData = null;

        /// <summary>
        /// Holds the enum's default value until SetRecipientState first runs. The select, clear and
        /// show-details handlers dispatch on this stored value rather than reading the combo again.
        /// </summary>
        private PayerTypeState _recipientTypeState;
        /// <summary>
        /// Assigned by BindData from the form's BindingContext for the refund view.
        /// </summary>
        private CurrencyManager _bindingManager;
        /// <summary>
        /// The currency manager for the payments view, kept so the host can read which payment row
        /// is current.
        /// </summary>
        private CurrencyManager _paymentsCM;
        /// <summary>
        /// Both permission flags stay false until EnforceSecurity runs, so if SetRecipientState
        /// runs first, the Patient and Insurance buttons stay disabled.
        /// </summary>
        private bool _findPatientPermission;
        private bool _findInsurancePlanPermission;

        /// <summary>
        /// Stored by the PaymentsColumns setter and not read anywhere in this class.
        /// </summary>
        private DataSet _paymentsColumns = null;
        private XmlDocument _gridSetupData = null;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region events...

        /// <summary>
        /// Save event
        /// </summary>
        public event EventHandler Save;

        /// <summary>
        /// SaveAndNew event
        /// </summary>
        public event EventHandler SaveAndNew;

        /// <summary>
        /// Cancel event
        /// </summary>
        public event EventHandler Cancel;

        /// <summary>
        /// RemovePayment event
        /// </summary>
        public event EventHandler RemovePayment;

        /// <summary>
        /// SelectPatient event
        /// </summary>
        public event EventHandler SelectPatient;

        /// <summary>
        /// UnselectPatient event
        /// </summary>
        public event EventHandler UnselectPatient;

        /// <summary>
        /// ShowPatientDetails event
        /// </summary>
        public event EventHandler ShowPatientDetails;

        /// <summary>
        /// SelectInsurance event
        /// </summary>
        public event EventHandler SelectInsurance;

        /// <summary>
        /// UnselectInsurance event
        /// </summary>
        public event EventHandler UnselectInsurance;

        /// <summary>
        /// ShowInsuranceDetails event
        /// </summary>
        public event EventHandler ShowInsuranceDetails;

        /// <summary>
        /// SelectPaymentForRefund event
        /// </summary>
        public event EventHandler SelectPaymentForRefund;
        #endregion events...

        #region public member properties...

        /// <summary>
        ///  Sets Practice Id
        /// </summary>
        public int PracticeId
        {
            set
            {
                _practiceId = value;
            }
        }

        /// <summary>
        /// RefundTotal
        /// </summary>
        public decimal RefundTotal
        {
            set
            {
                // Write-only: the value is formatted with CURRENCY_FORMAT straight into the total
                // label and is not kept.
                _general.TotalRefundAmountLabel.Text = value.ToString(CURRENCY_FORMAT);
            }
        }

        /// <summary>
        /// GridSetupData
        /// </summary>
        public XmlDocument GridSetupData
        {
            get { return _gridSetupData; }
            set
            {
                _gridSetupData = value;
                // Runs on every assignment, so assigning null fails inside SetupGridData when it
                // dereferences the document.
                SetupGridData();
            }
        }

        /// <summary>
        /// SetupGridData
        /// </summary>
        private void SetupGridData()
        {
            // On an XmlDocument, "*" selects the document element, so the grid receives the root
            // element as its column definition; the cast yields null if no element is found.
            _general.PaymentsGrid.Columns = (_gridSetupData.SelectSingleNode("*") as XmlElement);
        }

        /// <summary>
        /// Gets/sets Data
        /// </summary>
        public DataView Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;

                // Assigning null only clears the field. Bindings made earlier for another view
                // stay in place.
                if (_data != null)
                {
                    BindData(_data);
                }
            }
        }

        /// <summary>
        /// RecipientTypeData
        /// </summary>
        public DataView RecipientTypeData
        {
            set
            {
                _recipientTypeData = value;

                if (_recipientTypeData != null)
                {
                    // Each lookup combo shows Description and uses Code as its value, so the
                    // SelectedValue bindings in BindData match the stored codes against this
                    // column.
                    _general.RecipientType.DataSource = _recipientTypeData;
                    _general.RecipientType.DisplayMember = "Description";
                    _general.RecipientType.ValueMember = "Code";
                }
            }
        }

        /// <summary>
        /// PaymentMethodData
        /// </summary>
        public DataView PaymentMethodData
        {
            set
            {
                _paymentMethodData = value;

                if (_paymentMethodData != null)
                {
                    _general.PmtMethod.DataSource = _paymentMethodData;
                    _general.PmtMethod.DisplayMember = "Description";
                    _general.PmtMethod.ValueMember = "Code";
                }
            }
        }

        /// <summary>
        /// RefundStatusData
        /// </summary>
        public DataView RefundStatusData
        {
            set
            {
                _refundStatusData = value;

                if (_refundStatusData != null)
                {
                    _general.RefundStatus.DataSource = _refundStatusData;
                    _general.RefundStatus.DisplayMember = "Description";
                    _general.RefundStatus.ValueMember = "Code";
                }
            }
        }

        /// <summary>
        /// Sets Payments grid data
        /// </summary>
        public DataView PaymentsData
        {
            set
            {
                _paymentsData = value;

                if (_paymentsData != null)
                {
                    // Looked up before the grid is given the view, so this manager comes from the
                    // control's own BindingContext for this exact view object.
                    _paymentsCM = BindingContext[_paymentsData] as CurrencyManager;
                    BindPaymentsData();
                }
            }
        }

        /// <summary>
        /// Gets BindingManager
        /// </summary>
        public CurrencyManager BindingManager
        {
            get
            {
                // Resolved again on each call from the current _data rather than returned from
                // _bindingManager.
                return BindingContext[_data] as CurrencyManager;
            }
        }

        /// <summary>
        /// Gets PaymentsBindingManager
        /// </summary>
        public CurrencyManager PaymentsBindingManager
        {
            get
            {
                return _paymentsCM;
            }
        }

        /// <summary>
        /// Sets PaymentsColumns
        /// </summary>
        public DataSet PaymentsColumns
        {
            // Kept only. This setter does not change the grid's columns; GridSetupData does that.
            set { _paymentsColumns = value; }
        }

        /// <summary>
        /// Gets/sets RefundPostingDateEditable
        /// </summary>
        public bool RefundPostingDateEditable
        {
            get
            {
                return _refundPostingDateEditable;
            }
            set
            {
                _refundPostingDateEditable = value;
            }
        }


        #endregion public member properties...

        #region protected and private member properties...

        /// <summary>
        /// Gets/sets Dirty
        /// </summary>
        protected bool Dirty
        {
            get
            {
                return _dirty;
            }
            set
            {
                _dirty = value;
            }
        }
        #endregion protected and private member properties...

        #region constructors and dispose...

        /// <summary>
        /// Creates new instance of RefundDetailControl class.
        /// </summary>
        public RefundDetailControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The panel must exist before any property setter or button code touches _general.
            InitGeneral();

            // add buttons specific to this control
            _save = new SaveButton();
            _save.Text = "Save";
            _save.Click += new EventHandler(Save_Click);
            // Buttons are added in the order Save, Save & New, Cancel.
            AddButton(_save);

            _saveAndNew = new Button();
            // The doubled ampersand displays a literal "&" instead of marking a mnemonic key.
            _saveAndNew.Text = "Save && New";
            _saveAndNew.Click += new EventHandler(SaveAndNew_Click);
            AddButton(_saveAndNew);

            _cancel = new Button();
            _cancel.Text = "Cancel";
            _cancel.Click += new EventHandler(Cancel_Click);
            AddButton(_cancel);
        }

        /// <summary>
        /// Enables payment removal
        /// </summary>
        public void EnablePaymentRemoval()
        {
            // Looks only at the grid's row count, not at ReadOnly. For example, a count of 3
            // enables the button and a count of 0 disables it.
            _general.RemovePaymentButton.Enabled = _general.PaymentsGrid.Count > 0;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when called from Dispose() with disposing set
            // to true, then lets the base class release its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion constructors and dispose...

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "RefundDetailControl";
            this.Size = new System.Drawing.Size(584, 408);
        }
        #endregion

        #region protected and private instance methods...

        /// <summary>
        /// InitGeneral
        /// </summary>
        private void InitGeneral() 
        {
            _general = new RefundDetailGeneral();

            // A user change of recipient type rebinds the payment source box through
            // UpdateRecipientState.
            _general.RecipientType.SelectedIndexChanged += new EventHandler(RecipientType_SelectedIndexChanged);
            _general.SelectPaymentSource += new EventHandler(General_SelectPaymentSource);
            _general.ClearPaymentSource += new EventHandler(General_ClearPaymentSource);
            _general.ShowPaymentSourceDetails += new EventHandler(General_ShowPaymentSourceDetails);

            AddControl(_general);

            // Fill is applied after the panel is added, so it takes up the area it is placed in.
            this._general.Dock = System.Windows.Forms.DockStyle.Fill;
            
            // These two clicks only forward to host events; adding or removing payment rows is
            // left to the subscribers.
            this._general.AddPaymentButton.Click += new EventHandler(AddPayment_Click);
            this._general.RemovePaymentButton.Click += new EventHandler(RemovePayment_Click);
        }

        /// <summary>
        /// BindData
        /// </summary>
        /// <param name="data">data</param>
        private void BindData(DataView data)
        {
            // Kept for reference; bindings below share this position because they use the same
            // data view in the same binding context.
            _bindingManager = BindingContext[data] as CurrencyManager;

            // The posting date editor is bound through its ObjectValue property, while the text
            // inputs use Text and the combos SelectedValue.
            AddBinding(_general.PostingDate, "ObjectValue", data, "PostingDate");
            AddBinding(_general.PmtMethod, "SelectedValue", data, "PaymentMethodCode");
            AddBinding(_general.RefundStatus, "SelectedValue", data, "RefundStatusCode");
            AddBinding(_general.RefNumber, "Text", data, "ReferenceNumber");
            AddBinding(_general.Memo, "Text", data, "Description");
            AddBinding(_general.RecipientType, "SelectedValue", data, "RecipientTypeCode");

            // BindData defaults the recipient type to Insurance only when the bound row supplies
            // no RecipientTypeCode, so an existing refund keeps its own recipient type.
            // UpdateRecipientState runs explicitly afterwards because it rebinds
            // PaymentSource to the column for that state.
            if (_general.RecipientType.SelectedValue == null)
            {
                _general.RecipientType.SelectedValue = "I";
            }
            UpdateRecipientState();
        }

        /// <summary>
        /// BindPaymentsData
        /// </summary>
        private void BindPaymentsData()
        {
            if (_paymentsData == null)
            {
                return;
            }

            // Setting Sort on the shared view reorders it for every consumer of that view, not
            // just this grid.
            _paymentsData.Sort = "PostingDate";
            _general.PaymentsGrid.DataSource = _paymentsData;
        }

        /// <summary>
        /// EnforceSecurity
        /// </summary>
        protected override void EnforceSecurity()
        {
            // All permissions are read again on each call, so calling EnforceSecurity again
            // refreshes the form after a permission change.
            bool hasEditPermission = SystemSettingsController.HasPermission(SecurityPermission.ModifyBilling_SAVE_REFUND_MODIFY);
            // Save & New is always just a save
            bool canSave = SystemSettingsController.HasPermission(SecurityPermission.InsertBilling_SAVE_REFUND_INSERT);
            bool canAddPayments = SystemSettingsController.HasPermission(SecurityPermission.InsertBilling_REMOVE_PAYMENT_INSERT);
            _findPatientPermission = SystemSettingsController.HasPermission(SecurityPermission.ViewAdmin_BUILD_STATEMENT_SELECT_PATIENT);
            _findInsurancePlanPermission = SystemSettingsController.HasPermission(SecurityPermission.FindInsurancePlans_PLANS_WINDOW_OPEN);

            if (Editing)
            { // if it's an edit then this is security the same as a save
                // For example, a user who has modify permission, editing a refund with
                // RefundPostingDateEditable false, still gets a read-only form.
                ReadOnly = !hasEditPermission || !RefundPostingDateEditable;
            }
            else
            {
                ReadOnly = !canSave;
            }
            // Adding payments needs both a writable form and the insert permission, while removal
            // depends only on ReadOnly.
            _general.AddPaymentButton.Enabled = ReadOnly ? false : canAddPayments;
            _general.RemovePaymentButton.Enabled = !ReadOnly;

            // Enabled here from ReadOnly alone; SetRecipientState also checks the find permission,
            // so the later of the two calls decides.
            _general.PaymentSourceButton.Enabled = !ReadOnly;
            _general.PaymentsGrid.ReadOnly = ReadOnly;

            _save.Enabled = !ReadOnly;
            // Save & New always inserts, so it needs the insert permission even while editing. A
            // user who may modify but not insert gets Save enabled and Save & New disabled.
            _saveAndNew.Enabled = ReadOnly ? false : canSave;

            // The base implementation runs after this control's own settings.
            base.EnforceSecurity ();
        }

        /// <summary>
        /// UpdateRecipientState
        /// </summary>
        private void UpdateRecipientState()
        {
            string code = "";
            try
            {
                // A null SelectedValue casts to null and reaches the Unknown branch below. A
                // non-string value throws an InvalidCastException that is swallowed, leaving code
                // as "" and also reaching Unknown.
                code = (string)_general.RecipientType.SelectedValue;
            }
            catch { }

            switch(code)
            {
                case "P": // Patient
                    SetRecipientState(PayerTypeState.Patient);
                    return;

                case "I": // Insurance
                    SetRecipientState(PayerTypeState.Insurance);
                    return;

                case "O": // Other
                    SetRecipientState(PayerTypeState.Other);
                    return;
            }

            // SetRecipientState has no Unknown case, so this only clears the box's binding and
            // records the state, and the buttons keep their previous look.
            SetRecipientState(PayerTypeState.Unknown);
        }


        /// <summary>
        /// Save_Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Save_Click(object sender, EventArgs e)
        {
            if (Save != null)
            {
                // Save, SaveAndNew and Cancel pass null event args, unlike the other events here,
                // so handlers must not dereference e.
                Save(this, null);
            }
        }

        /// <summary>
        /// SaveAndNew_Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void SaveAndNew_Click(object sender, EventArgs e)
        {
            if (SaveAndNew != null)
            {
                SaveAndNew(this, null);
            }
        }

        /// <summary>
        /// Cancel_Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Cancel_Click(object sender, EventArgs e)
        {
            if (Cancel != null)
            {
                Cancel(this, null);
            }
        }

        /// <summary>
        /// RecipientType_SelectedIndexChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void RecipientType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateRecipientState ();
        }

        /// <summary>
        /// AddPayment_Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        void AddPayment_Click(object sender, EventArgs e)
        {
            if (SelectPaymentForRefund != null)
            {
                SelectPaymentForRefund(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// RemovePayment_Click
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        void RemovePayment_Click(object sender, EventArgs e)
        {
            if (RemovePayment != null)
            {
                RemovePayment(this, EventArgs.Empty);
                // The grid refreshes its selection only when a subscriber exists, after that
                // subscriber has returned.
                _general.PaymentsGrid.UpdateSelect();
            }
        }

        /// <summary>
        /// SetRecipientState
        /// </summary>
        /// <param name="state">state</param>
        private void SetRecipientState(PayerTypeState state)
        {
            // Windows Forms rejects a second binding to the same property with an
            // ArgumentException, so the old binding must go before the Text binding for the new
            // state is added.
            ClearBinding(_general.PaymentSource);

            _recipientTypeState = state;

            switch(state)
            {
                case PayerTypeState.Patient:
                    // Patient, Insurance and Other each bind to their own name column of the
                    // refund row, so switching type shows a different stored name, not the same
                    // text.
                    AddBinding(_general.PaymentSource, "Text", _data, "PATIENTRECIPIENTNAME");
                    // The lookup button needs both a writable form and the matching find
                    // permission captured by EnforceSecurity.
                    _general.PaymentSourceButton.Enabled = (!ReadOnly && _findPatientPermission);
                    _general.PaymentSourceButton.Visible = true;
                    _general.OtherLabel.Visible = false;
                    _general.PaymentSourceButton.Text = "&Patient...";
                    // Patient and Insurance names are set only through the lookup events, so the
                    // box is read-only and uses the hand cursor.
                    _general.PaymentSource.ReadOnly = true;
                    _general.PaymentSource.HighlightText = true;
                    _general.PaymentSource.Cursor = System.Windows.Forms.Cursors.Hand;
                    break;

                case PayerTypeState.Insurance:
                    AddBinding(_general.PaymentSource, "Text", _data, "INSURANCERECIPIENTNAME");
                    _general.PaymentSourceButton.Enabled = (!ReadOnly && _findInsurancePlanPermission);
                    _general.PaymentSourceButton.Visible = true;
                    _general.OtherLabel.Visible = false;
                    _general.PaymentSourceButton.Text = "&Insurance...";
                    _general.PaymentSource.ReadOnly = true;
                    _general.PaymentSource.HighlightText = true;
                    _general.PaymentSource.Cursor = System.Windows.Forms.Cursors.Hand;
                    break;

                case PayerTypeState.Other:
                    AddBinding(_general.PaymentSource, "Text", _data, "OTHERRECIPIENTNAME");
                    // Other is free text typed into the box, which stays editable unless the form
                    // is read-only; the lookup button is hidden and the Other label takes its
                    // place.
                    _general.PaymentSourceButton.Enabled = false;
                    _general.PaymentSourceButton.Text = "Other";
                    _general.PaymentSource.ReadOnly = ReadOnly;
                    _general.PaymentSource.HighlightText = false;
                    _general.PaymentSource.Cursor = System.Windows.Forms.Cursors.IBeam;
                    _general.PaymentSourceButton.Visible = false;
                    _general.OtherLabel.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// General_SelectPaymentSource
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        void General_SelectPaymentSource(object sender, EventArgs e)
        {
            // Other and Unknown raise nothing, because no lookup exists for a free-text recipient.
            switch(_recipientTypeState)
            {
                case PayerTypeState.Patient:
                    if(SelectPatient != null)
                    {
                        SelectPatient(this, null);
                    }
                    break;

                case PayerTypeState.Insurance:
                    if(SelectInsurance != null)
                    {
                        SelectInsurance(this, null);
                    }
                    break;
            }
        }

        /// <summary>
        /// General_ClearPaymentSource
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        void General_ClearPaymentSource(object sender, EventArgs e)
        {
            // Dispatches on the stored recipient state, not on the combo, so it follows whatever
            // SetRecipientState last applied.
            switch(_recipientTypeState)
            {
                case PayerTypeState.Patient:
                    if(UnselectPatient != null)
                    {
                        UnselectPatient(this, EventArgs.Empty);
                    }
                    break;
                case PayerTypeState.Insurance:
                    if(UnselectInsurance != null)
                    {
                        UnselectInsurance(this, EventArgs.Empty);
                    }
                    break;
                default:
                    // In the Other state the name is free text bound to OTHERRECIPIENTNAME, so it
                    // is cleared by blanking the box instead of raising an event.
                    _general.PaymentSource.Text = "";
                    break;
            }
        }

        /// <summary>
        /// General_ShowPaymentSourceDetails
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void General_ShowPaymentSourceDetails(object sender, EventArgs e)
        {
            // Details exist only for a looked-up patient or insurance recipient; any other state
            // ignores the request.
            switch(_recipientTypeState)
            {
                case PayerTypeState.Patient:
                    if(ShowPatientDetails != null)
                    {
                        ShowPatientDetails(this, EventArgs.Empty);
                    }
                    break;
                case PayerTypeState.Insurance:
                    if(ShowInsuranceDetails != null)
                    {
                        ShowInsuranceDetails(this, EventArgs.Empty);
                    }
                    break;
            }
        }
        #endregion protected and private instance methods...


        /// <summary>
        /// Removes every binding on the control, not only the Text binding; this class uses it only
        /// on the payment source box, which has just that one binding.
        /// </summary>
        private void ClearBinding(Control c)
        {
            c.DataBindings.Clear();
        }
    }
}
