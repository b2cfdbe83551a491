/*
 * Edits a practice's merchant settings: credentials, card-present and card-not-present IDs, the
 * patient payment mode and portal IDs, all bound to the first table of the assigned DataSet.
 * PatientPaymentData fills the payment-mode combo. A change of selection shows the portal fields
 * only for the "In-office and online" mode and blanks them for the others. Callers can run
 * ValidatePortalInformation to check those fields before saving. The Save and Cancel buttons raise
 * SaveButtinClicked and CancelButtinClicked.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class PracticeMerchantControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
    {
        // events
        public event EventHandler SaveButtinClicked;
        public event EventHandler CancelButtinClicked;

        // properties
        private DataSet _data;
        public DataSet Data {
            get { return _data; }
            set
            {
                _data = value;
                // Expects a non-null DataSet with at least one table; a null value throws here
                // before any binding happens.
                _table = _data.Tables[0];
                this.BindData();
            }
        }

        public DataView PatientPaymentData
        {
            set
            {
                // A null view is ignored, and the combo keeps whatever items it already had.
                if (value != null)
                {
                    this.BindGeneralData(value);
                }
            }
        }

        private DataTable _table;
        private PracticeMerchantGeneral _general;
        private IContainer components;

        public PracticeMerchantControl()
        {
            InitializeComponent();
            InitButtons();
            _general = new PracticeMerchantGeneral();
            _general.PatientPaymentsComboBox.SelectedIndexChanged += new EventHandler(this.PatientPaymentsComboBox_SelectedIndexChanged);
            this.MainPanel.Controls.Add(_general);
        }

        private void PatientPaymentsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool portalControlsShouldBeVisible;

            // The choice rests on the displayed text, so it works only while the Description
            // column holds exactly this string.
            portalControlsShouldBeVisible = _general.PatientPaymentsComboBox.Text.Equals("In-office and online");

            if (!portalControlsShouldBeVisible)
            {
                // Each field is focused and then cleared, and focusing the next field makes the
                // previous one lose focus. Under the default OnValidation update mode, that loss
                // of focus writes the empty text into the bound column. This block runs before the
                // Visible changes below because hidden controls cannot take focus. PClientIDEdit,
                // cleared last, is written back only when focus later moves on.
                _general.PAliasEdit.Focus();
                _general.PAliasEdit.Text = string.Empty;

                _general.PMerchantIDEdit.Focus();
                _general.PMerchantIDEdit.Text = string.Empty;

                _general.PStoreIDEdit.Focus();
                _general.PStoreIDEdit.Text = string.Empty;

                _general.PTerminalIDEdit.Focus();
                _general.PTerminalIDEdit.Text = string.Empty;

                _general.PClientIDEdit.Focus();
                _general.PClientIDEdit.Text = string.Empty;
            }

            _general.AliasLabel.Visible = portalControlsShouldBeVisible;
            _general.PAliasEdit.Visible = portalControlsShouldBeVisible;

            _general.MerchantLabel.Visible = portalControlsShouldBeVisible;
            _general.PMerchantIDEdit.Visible = portalControlsShouldBeVisible;

            _general.StoreLabel.Visible = portalControlsShouldBeVisible;
            _general.PStoreIDEdit.Visible = portalControlsShouldBeVisible;

            _general.TerminalLabel.Visible = portalControlsShouldBeVisible;
            _general.PTerminalIDEdit.Visible = portalControlsShouldBeVisible;

            _general.PortalInformationSeparator.Visible = portalControlsShouldBeVisible;

            _general.PClientIDEdit.Visible = portalControlsShouldBeVisible;
            _general.PClientIDLabel.Visible = portalControlsShouldBeVisible;

            // With nothing selected, for instance when the bound PatientPaymentID matches no list
            // row, the combo shows "No service" rather than a blank box.
            if (_general.PatientPaymentsComboBox.SelectedIndex < 0)
            {
                _general.PatientPaymentsComboBox.Text = "No service";
            }
        }

        private void InitButtons()
        {
            var saveButton = new Button() { Text = "Save" };
            saveButton.Click += (object sender, EventArgs e) =>
            {
                // Data must already be set. AcceptChanges runs before the event, so handlers see
                // every row as Unchanged and cannot use RowState or original row versions to find
                // the edits.
                _data.AcceptChanges();
                if (SaveButtinClicked != null)
                    SaveButtinClicked(this, EventArgs.Empty);
            };

            var cancelButton = new Button() { Text = "Cancel" };
            cancelButton.Click += (object sender, EventArgs e) =>
            {
                if (CancelButtinClicked != null)
                    CancelButtinClicked(this, EventArgs.Empty);
            };

            AddButton(saveButton);
            AddButton(cancelButton);
        }

        /// <summary>
        /// Returns true for every mode except "In-office and online", where all five portal fields
        /// must be non-empty. For example, an alias of "A" with an empty store ID gives false. Each
        /// length test is evaluated before the &amp;&amp; valid, so every field is checked even
        /// after one has failed.
        /// </summary>
        public bool ValidatePortalInformation()
        {
            bool valid = true;

            if (_general.PatientPaymentsComboBox.Text.Equals("In-office and online"))
            {
                valid = (_general.PAliasEdit.Text.Length > 0) && valid;
                valid = (_general.PMerchantIDEdit.Text.Length > 0) && valid;
                valid = (_general.PStoreIDEdit.Text.Length > 0) && valid;
                valid = (_general.PTerminalIDEdit.Text.Length > 0) && valid;
                valid = (_general.PClientIDEdit.Text.Length > 0) && valid;
            }

            return valid;
        }

        /// <summary>
        /// Bindings target the DataTable itself, so the fields show its current row, the first row
        /// unless the position moves. The payment-mode binding maps SelectedValue through the
        /// ValueMember PatientPaymentID set in BindGeneralData, so the combo shows the row's mode
        /// only once PatientPaymentData has been assigned.
        /// </summary>
        private void BindData()
        {
            // textboxes
            _general.UserIDEdit.DataBindings.Add("Text", _table, "UserID");
            _general.PasswordEdit.DataBindings.Add("Text", _table, "Password");
            _general.CPMerchantIDEdit.DataBindings.Add("Text", _table, "CPMerchantID");
            _general.CPStoreIDEdit.DataBindings.Add("Text", _table, "CPStoreID");
            _general.CPTerminalIDEdit.DataBindings.Add("Text", _table, "CPTerminalID");
            _general.CNPMerchantIDEdit.DataBindings.Add("Text", _table, "CNPMerchantID");
            _general.CNPStoreIDEdit.DataBindings.Add("Text", _table, "CNPStoreID");
            _general.CNPTerminalIDEdit.DataBindings.Add("Text", _table, "CNPTerminalID");

            // Combo box
            _general.PatientPaymentsComboBox.DataBindings.Add("SelectedValue", _table, "PatientPaymentID");

            // portal information.
            _general.PAliasEdit.DataBindings.Add("Text", _table, "PortalAlias");
            _general.PTerminalIDEdit.DataBindings.Add("Text", _table, "PortalTerminalID");
            _general.PStoreIDEdit.DataBindings.Add("Text", _table, "PortalStoreID");
            _general.PMerchantIDEdit.DataBindings.Add("Text", _table, "PortalMerchantID");
            _general.PClientIDEdit.DataBindings.Add("Text", _table, "ClientID");
        }

        private void BindGeneralData(DataView value)
        {
            // DisplayMember and ValueMember are set before DataSource so the list items are built
            // with both already in place.
            _general.PatientPaymentsComboBox.DisplayMember = "Description";
            _general.PatientPaymentsComboBox.ValueMember = "PatientPaymentID";
            _general.PatientPaymentsComboBox.DataSource = value;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
