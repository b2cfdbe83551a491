/*
 * Edits one case-to-attorney record: a CaseToAttorneyDetailGeneral holds the type and insurance
 * policy comboboxes and the attorney search controls, with Save and Cancel buttons and a hidden
 * message panel above it. The host fills the comboboxes through Types and InsurancePolicies and
 * sets Data, which binds both comboboxes to the record's Type and InsurancePolicyID and applies
 * permissions. Button clicks, type changes, attorney searches and attorney clearing are passed up
 * as events. The host calls SetAttorney to show a found attorney and SaveCaseToAttorneyDetail
 * before saving. That call needs Data to have been set first, because the currency manager it
 * reads is only created there.
 */
#region

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;
using CaseToAttorneyDetailGeneral=Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls.CaseToAttorneyDetailGeneral;
#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public class CaseToAttorneyDetailControl : TemplateFormControl
    {
        private SaveButton _save;
        private Button _cancel;

        private DataView _data;
        private DataView _insurancePolicyData;

        private DataView _typeData;

        /// <summary>
        /// Created in BindData from the form's BindingContext; it stays null until Data gets a
        /// non-null view.
        /// </summary>
        private CurrencyManager _bindingManager;
        private MessagePanel _messagePanel;

        private CaseToAttorneyDetailGeneral _general;

        public event EventHandler Save;
        public event EventHandler Cancel;

        /// <summary>
        /// Raised on every change of the type combobox's selected value, not only when the user
        /// picks a type.
        /// </summary>
        public event EventHandler TypeChanged;

        /// <summary>
        /// The event handler called when the Attorney Search button is clicked.
        /// </summary>
        public event StringEventHandler AttorneyBtnClicked;

        /// <summary>
        /// This event is called when the disclosed attorney name is cleared and the user has to search again for the attorney.
        /// </summary>
        public event EventHandler AttorneyCleared;

        public string ErrorMessage
        {
            get { return _messagePanel.Message; }
            set { _messagePanel.Message = value; }
        }

        public bool DisplayMessage
        {
            get { return _messagePanel.Visible; }
            set { _messagePanel.Visible = value; }
        }

        /// <summary>
        /// Write-only; a null view is stored but leaves the combobox as it was.
        /// </summary>
        public DataView InsurancePolicies
        {
            set
            {
                _insurancePolicyData = value;
                BindInsurancePolicies();
            }
        }

        public DataView Types
        {
            set
            {
                _typeData = value;
                BindTypes();
            }
        }

        /// <summary>
        /// Setting a null view stores it but binds nothing and skips the security check.
        /// </summary>
        public DataView Data
        {
            set
            {
                _data = value;
                if (_data != null)
                {
                    BindData(_data);
                }
            }
        }

        /// <summary>
        /// The getter reads only the combobox, while the setter shows or hides the combobox and its
        /// label together; SaveCaseToAttorneyDetail uses this flag to decide what to write.
        /// </summary>
        public bool InsurancePoliciesVisible
        {
            get { return _general.InsurancePolicyCombobox.Visible; }
            set
            {
                _general.InsurancePolicyCombobox.Visible = value;
                _general.InsurancePolicyLabel.Visible = value;
            }
        }

        /// <summary>
        /// Reads the Code column of the selected type row, or returns an empty string when nothing
        /// is selected.
        /// </summary>
        public string SelectedType
        {
            get
            {
                DataRowView row = (DataRowView)_general.TypeCombobox.SelectedItem;
                if (row != null)
                {
                    return (string)row["Code"];
                }
                return "";
            }
        }
        public CaseToAttorneyDetailControl()
        {
            _save = new SaveButton();
            _save.Text = "Save";
            _save.Click += new EventHandler(Save_Click);
            _cancel = new Button();
            _cancel.Text = "Cancel";
            _cancel.Click += new EventHandler(Cancel_Click);
            AddButton(_save);
            AddButton(_cancel);
            _general = new CaseToAttorneyDetailGeneral();
            _general.Location = new System.Drawing.Point(100, 100);
            _general.Dock = DockStyle.Fill;
            _general.TypeCombobox.SelectedValueChanged += new EventHandler(TypeCombobox_SelectedValueChanged);
            // The message panel is added after the general control and docked to the top, so it
            // appears above the fields when shown.
            AddControl(_general);
            _messagePanel = new MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            AddControl(_messagePanel);
            BindEvents();
        }

        /// <summary>
        /// Whether the record is read-only depends on Editing: an existing record needs the
        /// update-patients permission and a new one needs the add-patients permission. The attorney
        /// search button uses a separate permission, whatever the read-only state. BindData runs
        /// this again each time new data is bound.
        /// </summary>
        protected override void EnforceSecurity()
        {
            bool bHasAccess = SystemSettingsController.HasPermission(SecurityPermission.AddUpdateAccessDoctorsTab);

            if (Editing)
                this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.UpdatePatients);
            else
                this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.AddPatients);

            _save.Enabled = !ReadOnly;
            
            this._general.btnAttorney.Enabled = bHasAccess;

            base.EnforceSecurity();
        }

        private void BindTypes()
        {
            if (_typeData != null)
            {
                _general.TypeCombobox.DataSource = _typeData;
                _general.TypeCombobox.DisplayMember = "Description";
                _general.TypeCombobox.ValueMember = "Code";
            }
        }

        /// <summary>
        /// The table is changed in place. An existing computed column is removed first, because
        /// adding a column whose name already exists throws. In the expression, joining ' - ' to a
        /// null gives null, which ISNULL turns into an empty string. For example, plan "Gold",
        /// policy "123" and no group number show as "Gold - 123".
        /// </summary>
        private void BindInsurancePolicies()
        {
            if (_insurancePolicyData != null)
            {
                if (_insurancePolicyData.Table.Columns.Contains("FORMATTEDINSURANCEPOLICY"))
                {
                    _insurancePolicyData.Table.Columns.Remove("FORMATTEDINSURANCEPOLICY");
                }
                _insurancePolicyData.Table.Columns.Add("FORMATTEDINSURANCEPOLICY",
                                                       typeof (string),
                                                       "ISNULL(PLANNAME,'') + ISNULL(' - ' + POLICYNUMBER,'') + ISNULL(' - ' + GROUPNUMBER,'')");
                _general.InsurancePolicyCombobox.DataSource = _insurancePolicyData;
                _general.InsurancePolicyCombobox.DisplayMember = "FORMATTEDINSURANCEPOLICY";
                _general.InsurancePolicyCombobox.ValueMember = "InsurancePolicyID";
            }
        }

        /// <summary>
        /// The comboboxes' SelectedValue is bound to the Type and InsurancePolicyID columns, so
        /// picking an item writes its ValueMember into the current row.
        /// </summary>
        private void BindData(DataView data)
        {
            _bindingManager = (CurrencyManager)this.BindingContext[data];

            AddBinding(_general.TypeCombobox, "SelectedValue", data, 
                "Type");
            AddBinding(_general.InsurancePolicyCombobox, "SelectedValue", data, 
                "InsurancePolicyID");

            EnforceSecurity();
        }

        public void ClearBindings()
        {
        }

        private void BindEvents()
        {
            _general.btnAttorney.Click += new EventHandler(this.btnAttorneyClicked);
            _general.edtAttorney.Cleared += new EventHandler(this.edtAttorney_Cleared);
        }

        /// <summary>
        /// With the policy combobox shown, the selected policy's InsuranceCompanyName is copied
        /// into the current row; with no policy selected the row is left unchanged. With it hidden,
        /// the row's InsurancePolicyID is set to DBNull, so no policy is saved.
        /// </summary>
        public void SaveCaseToAttorneyDetail()
        {
            DataRowView current = _bindingManager.Current as DataRowView;
            if (InsurancePoliciesVisible)
            {
                DataRowView insurancePolicyRow = _general.InsurancePolicyCombobox.SelectedItem as DataRowView;
                if (insurancePolicyRow != null)
                {
                    current["InsuranceCompanyName"] = insurancePolicyRow["InsuranceCompanyName"];
                }
            }
            else
            {
                current["InsurancePolicyID"] = DBNull.Value;
            }
        }

        /// <summary>
        /// Save, Cancel and TypeChanged are raised with this control as sender and null event
        /// arguments.
        /// </summary>
        private void Save_Click(object sender, EventArgs e)
        {

            if (Save != null)
            {
                Save(this, null);
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            if (Cancel != null)
            {
                Cancel(this, null);
            }
        }

        private void TypeCombobox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (TypeChanged != null)
            {
                TypeChanged(this, null);
            }
        }

        /// <summary>
        /// The attorney text currently in the edit box is passed to handlers as the search string.
        /// </summary>
        private void btnAttorneyClicked(object sender, EventArgs arg)
        {
            if (AttorneyBtnClicked != null)
            {
                AttorneyBtnClicked(_general.edtAttorney.Text);
            }
        }

        private void edtAttorneyCleared(object sender, EventArgs arg)
        {
            if (this.AttorneyCleared != null)
            {
                this.AttorneyCleared(sender, arg);
            }
        }

        /// <summary>
        /// Called by the host after an attorney search; spaces around the name are trimmed.
        /// </summary>
        public void SetAttorney(string AttorneyDisplayName)
        {
            _general.edtAttorney.Text = AttorneyDisplayName.Trim();
        }

        /// <summary>
        /// Passes on the edit control as sender, not this control.
        /// </summary>
        private void edtAttorney_Cleared(object sender, EventArgs e)
        {
            if (this.AttorneyCleared != null)
            {
                this.AttorneyCleared(sender, e);
            }
        }
    }
}
