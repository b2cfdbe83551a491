/*
 * Shows one account's name and memo, bound to a DataView, plus a grid of its payments sorted by
 * posting date, inside a templated form with Save, Save & New and Cancel buttons. Every button
 * only raises an event, so saving, picking a payment and removing one are left to subscribers. The
 * owner assigns Data, PaymentsData, GridSetupData and CapitatedAccountTotal after construction,
 * since each setter works on the inner panel that the constructor creates. EnforceSecurity reads
 * user permissions and decides whether the form and its buttons allow editing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// CapitatedAccountDetailControl definition.
    /// </summary>
    public class CapitatedAccountDetailControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
    {
        private const String _CapitatedAccountTable = "CapitatedAccount";
        private CapitatedAccountDetailGeneral _general;
        private Norvavo.Superbill.Windows.UI.Controls.SaveButton _save;
        private System.Windows.Forms.Button _saveAndNew;
        private System.Windows.Forms.Button _cancel;
		/// <summary>
		/// Holds -1 until PracticeId is set; the value is only stored here.
		/// </summary>
		private int _practiceId = -1;
		public int PracticeId
        {
            set
            {
				_practiceId = value;
            }
        }
		public decimal CapitatedAccountTotal
		{ 
            set
			{
               // The "C" format uses the current culture, so 250 shows as "$250.00" under en-US;
               // the property is write-only and only updates the label.
               _general.TotalCapitatedAccountAmountLabel.Text = value.ToString(CURRENCY_FORMAT);
			}
		}

        private Boolean _dirty = false;
        public event EventHandler Save;
        public event EventHandler SaveAndNew;
        public event EventHandler Cancel;
		public event EventHandler RemovePayment;
        public event EventHandler UnselectPatient;
        public event EventHandler UnselectInsurance;
		public event EventHandler SelectPaymentForCapitatedAccount;
        const String CURRENCY_FORMAT = "C";
        
        private System.Data.DataView _data;
        private System.Data.DataView _paymentsData;
		private PayerTypeState _recipientTypeState;
        private CurrencyManager _bindingManager;
		private System.Windows.Forms.CurrencyManager _paymentsCM;
		private Boolean _findPatientPermission;
        private Boolean _findInsurancePlanPermission;
		private System.Data.DataSet _paymentsColumns;
		private System.Xml.XmlDocument _gridSetupData;
        private System.ComponentModel.Container components = null;

        public System.Xml.XmlDocument GridSetupData
        {
            get
            {
                return _gridSetupData;
            }
            set
            {
                _gridSetupData = value;
                // Column layout is applied as soon as the document is assigned, so a null document
                // reaches SelectSingleNode and fails there.
                SetupGridData();
            }
        }

        private void SetupGridData()
        {
            // On an XmlDocument, "*" selects the root element; the `as` cast yields null if that
            // node is not an element.
            _general.PaymentsGrid.Columns = (_gridSetupData.SelectSingleNode("*") as System.Xml.XmlElement);
        }

        public System.Data.DataView Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                // Assigning null keeps whatever bindings already exist; each non-null assignment
                // runs BindData again.
                if (_data != null)
                {
                    BindData(_data);
                }
            }
        }

        public System.Data.DataView PaymentsData
        {
            set
            {
                _paymentsData = value;
                if (_paymentsData != null)
                {
					// This manager is taken from this control's BindingContext for the payments
					// view and is what PaymentsBindingManager returns; it stays null until a
					// non-null view is assigned.
					_paymentsCM = (CurrencyManager)this.BindingContext[_paymentsData];
                    BindPaymentsData();
                }
            }
        }

        public System.Windows.Forms.CurrencyManager BindingManager
        {
            get
            {
                // Looked up on each read from the current Data view rather than from a stored
                // field.
                return this.BindingContext[_data] as System.Windows.Forms.CurrencyManager;
            }
        }
		public System.Windows.Forms.CurrencyManager PaymentsBindingManager
        {
            get
            {
                return _paymentsCM;
            }
        }
        
        public System.Data.DataSet PaymentsColumns
		{
            set
            {
                _paymentsColumns = value;
            }

        }

        protected Boolean Dirty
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

        public CapitatedAccountDetailControl()
        {
            // InitializeComponent runs before InitGeneral, and InitGeneral before the buttons are
            // made, so _general exists by the time any other member touches it.
            InitializeComponent();
			 // Add Controls specific to claims payments datasource.
            InitGeneral();

			_save = new Norvavo.Superbill.Windows.UI.Controls.SaveButton();
            _save.Text = "Save";
            _save.Click += new EventHandler(Save_Click);
            AddButton(_save);

            _saveAndNew = new System.Windows.Forms.Button();
            // In WinForms button text, "&&" shows a literal ampersand instead of marking an access
            // key.
            _saveAndNew.Text = "Save && New";
            _saveAndNew.Click += new EventHandler(SaveAndNew_Click);
            AddButton(_saveAndNew);

            _cancel = new System.Windows.Forms.Button();
            _cancel.Text = "Cancel";
            _cancel.Click += new EventHandler(Cancel_Click);
            AddButton(_cancel);
        }

        private void InitGeneral()
        {
            _general = new CapitatedAccountDetailGeneral();
            AddControl(_general);
            _general.Dock = System.Windows.Forms.DockStyle.Fill;

            // The inner panel's buttons and grid only forward to this control's handlers, which
            // raise this control's events.
            _general.AddPaymentButton.Click += new EventHandler(AddPayment_Click);
            _general.RemovePaymentButton.Click += new EventHandler(RemovePayment_Click);
            _general.PaymentsGrid.RowCountChanged += new EventHandler(PaymentsGrid_RowCountChanged);
        }

        private void BindData(System.Data.DataView data)
        {
            _bindingManager = this.BindingContext[data] as System.Windows.Forms.CurrencyManager;

            // Memo is bound to the "Description" column and AccountName to the "Name" column, so
            // the view must contain both.
            AddBinding(_general.Memo, "Text", data, "Description");
            AddBinding(_general.AccountName, "Text", data, "Name");
        }

        private void BindPaymentsData()
        {
            if(_paymentsData != null)
            {
                // Sorting the view rather than the grid orders payments by PostingDate ascending,
                // oldest first.
                _paymentsData.Sort = "PostingDate";
                _general.PaymentsGrid.DataSource = _paymentsData;
            }
        }

        protected override void EnforceSecurity()
        {
			Boolean _hasChangePaymentPermission;
			Boolean _hasViewPaymentPermission;
            Boolean _removePaymentPermission;

			// The find-patient and find-insurance-plan results are kept in fields; the others are
			// used only within this method.
			_hasChangePaymentPermission = SystemSettingsController.HasPermission(SecurityPermission.CHANGE_PAYMENT);
            _hasViewPaymentPermission = SystemSettingsController.HasPermission(SecurityPermission.VIEW_PAYMENT);
			_removePaymentPermission = SystemSettingsController.HasPermission(SecurityPermission.REMOVE_PAYMENT_ALLOCATION);
			_findPatientPermission = SystemSettingsController.HasPermission(SecurityPermission.FIND_PATIENT);
            _findInsurancePlanPermission = SystemSettingsController.HasPermission(SecurityPermission.FIND_INSURANCE_PLAN);

			// An edit needs CHANGE_PAYMENT, while a new record needs only VIEW_PAYMENT. For
			// example, editing with view but not change rights sets ReadOnly, which disables Add,
			// Delete and Save.
			if (Editing == true)
            {
                ReadOnly = !_hasChangePaymentPermission;
            }
            else
            {
                ReadOnly = !_hasViewPaymentPermission;
            }

            _general.AddPaymentButton.Enabled = (ReadOnly == false);
			// Delete also needs REMOVE_PAYMENT_ALLOCATION, so an editable form can still have
			// Delete disabled.
			_general.RemovePaymentButton.Enabled = (ReadOnly == false && _removePaymentPermission == true);
			_general.PaymentsGrid.ReadOnly = ReadOnly;
            _save.Enabled = !ReadOnly;
            // Save & New is enabled only when the form is editable and VIEW_PAYMENT is granted.
            _saveAndNew.Enabled = (ReadOnly == false && _hasViewPaymentPermission == true);

            base.EnforceSecurity();
        }

        private void Save_Click(object sender, EventArgs e)
        {
            if(Save != null)
            {
                // These three events pass null as the event args, so handlers must not rely on e.
                Save(this, null);
            }
        }

        private void SaveAndNew_Click(object sender, EventArgs e)
        {
            if(SaveAndNew != null)
            {
                SaveAndNew(this, null);
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            if (Cancel != null)
            {
                Cancel(this, null);
            }
        }

        public void EnablePaymentRemoval()
        {
            // Enabled here depends only on the grid's row count: 0 rows disables Delete, and any
            // rows enable it.
            _general.RemovePaymentButton.Enabled = (_general.PaymentsGrid.Count > 0);
        }

        private void AddPayment_Click(object sender, EventArgs e)
        {
            if(SelectPaymentForCapitatedAccount != null)
            {
                SelectPaymentForCapitatedAccount(this, EventArgs.Empty);
            }
        }

		private void PaymentsGrid_RowCountChanged(object sender, EventArgs e)
		{
		}

        private void RemovePayment_Click(object sender, EventArgs e)
        {
            if (RemovePayment != null)
            {
                RemovePayment(this, EventArgs.Empty);
                // The grid's selection is refreshed only after a subscriber has handled the
                // removal; with no subscriber, clicking Delete does nothing.
                _general.PaymentsGrid.UpdateSelect();
            }
        }

        private void General_ClearPaymentSource(object sender, EventArgs e)
        {
            // Only the Patient and Insurance states raise an event; any other state does nothing.
            switch (_recipientTypeState)
            {
                case PayerTypeState.Patient:
                    if (UnselectPatient != null)
                    {
                        UnselectPatient(this, EventArgs.Empty);
                    }
                    break;

                case PayerTypeState.Insurance:
                    if (UnselectInsurance != null)
                    {
                        UnselectInsurance(this, EventArgs.Empty);
                    }
                    break;
            }
        }

        private void ClearBinding(Control c)
        {
            c.DataBindings.Clear();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The component container is disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the default name and a design size of 584 by 408; docking of the inner panel
        /// governs layout after that.
        /// </summary>
        private void InitializeComponent()
        {
            this.Name = "CapitatedAccountDetailControl";
            this.Size = new System.Drawing.Size(584, 408);
        }
    }
}
