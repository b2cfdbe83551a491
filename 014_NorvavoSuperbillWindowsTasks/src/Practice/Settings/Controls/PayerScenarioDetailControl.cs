/*
 * Edits a payer scenario's name, description, type and statement flag, binding them to the current
 * row of the Data view; a type drop-down is filled from the PayerScenarioTypes view. The
 * drop-down's SelectedValue is bound to PayerScenarioTypeID, the same column its ValueMember uses,
 * so with a type list set the stored ID shows as a named item. The Save click only raises Save,
 * and the host calls SavePayerScenarioDetail to commit. Cancel discards pending edits first. Both
 * need Data to be set beforehand. SetUIForSystemGeneratedScenario can lock the name and type
 * fields.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class PayerScenarioDetailControl : TemplateFormMessagePanelControl
    {
        private PayerScenarioDetailGeneral _general;
        private SaveButton _saveButton;
        private Button _cancelButton;
        
        private DataView _payerScenarioDV;
        private DataView _payerScenarioTypesDV;
        /// <summary>
        /// Manager of the current row of _payerScenarioDV, taken from this control's
        /// BindingContext; committing and cancelling pending field edits go through it.
        /// </summary>
        private CurrencyManager _payerScenarioCM;
        
        #region Conrstructors
        public PayerScenarioDetailControl()
        {
            _general = new PayerScenarioDetailGeneral();
            _general.Dock = DockStyle.Fill;
            AddControl(_general);

            _saveButton = new SaveButton();
            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(Event_Save);
            AddButton(_saveButton);

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(Event_Cancel);
            AddButton(_cancelButton);
        }
        #endregion

        #region Protected Methods
        protected override void EnforceSecurity()
        {
            // Editing an existing scenario needs ADD_EDIT_PAYER_SCENARIO and creating one needs
            // CREATE_PAYER_SCENARIO; without it the form is read-only and Save is disabled.
            if (Editing)
            {
                ReadOnly = (!SystemSettingsController.HasPermission(SecurityPermission.ADD_EDIT_PAYER_SCENARIO));
            }
            else
            {
                ReadOnly = (!SystemSettingsController.HasPermission(SecurityPermission.CREATE_PAYER_SCENARIO));
            }
            _saveButton.Enabled = !ReadOnly;
            base.EnforceSecurity();
        }

        #endregion
        #region Properties
        public DataView PayerScenarioTypes
        {
            set
            {
                _payerScenarioTypesDV = value;
                if (_payerScenarioTypesDV != null)
                {
                    BindPayerScenarioTypesData();
                }
            }
        }

        public DataView Data
        {
            set
            {
                _payerScenarioDV = value;
                if (_payerScenarioDV != null)
                {
                    _payerScenarioCM = (CurrencyManager)BindingContext[_payerScenarioDV];
                    BindData();
                }
            }
        }
        #endregion

        #region Binding
        private void BindPayerScenarioTypesData()
        {
            if (_payerScenarioTypesDV != null)
            {
                // The display and value members are set before DataSource, so the list is built
                // with Name as the shown text and PayerScenarioTypeID as each item's value.
                _general.PayerScenarioType.DisplayMember = "Name";
                _general.PayerScenarioType.ValueMember = "PayerScenarioTypeID";
                _general.PayerScenarioType.DataSource = _payerScenarioTypesDV;
            }
        }

        private void BindData()
        {
            if (_payerScenarioDV != null)
            {
                AddBinding(_general.PayerScenarioName, "Text", _payerScenarioDV, "Name");
                AddBinding(_general.Description, "Text", _payerScenarioDV, "Description");
                AddBinding(_general.PayerScenarioType, "SelectedValue", _payerScenarioDV, "PayerScenarioTypeID");
                AddBinding(_general.StatementActive, "Checked", _payerScenarioDV, "StatementActive");
            }
        }
        #endregion

        #region Public Methods
        public void SavePayerScenarioDetail()
        {
            _payerScenarioCM.EndCurrentEdit();
        }
       #endregion
        
        #region Events
        public event EventHandler Save;
        public event EventHandler Cancel;
        
        private void Event_Save(object sender, EventArgs args)
        {
            if (Save != null)
            {
                Save(this, EventArgs.Empty);
            }
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            // Drops uncommitted field changes on the current row before the host is told about the
            // cancel.
            _payerScenarioCM.CancelCurrentEdit();
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }
        #endregion




        /// <summary>
        /// Passing false disables the name and type fields while leaving the description and
        /// statement flag editable; passing true re-enables both.
        /// </summary>
        public void SetUIForSystemGeneratedScenario(bool isEnabled)
        {   
            _general.PayerScenarioName.Enabled = isEnabled;
            _general.PayerScenarioType.Enabled = isEnabled;
          
        }
    }
}
