/*
 * Provides an edit form for one business rule, with Save and Cancel buttons around a general
 * section. The owner sets BusinessRuleTypesDataSource to fill the processing type list and
 * BusinessRuleDataSource to bind the rule fields. Setting the rule view also captures the
 * CurrencyManager for that view. Clicking Save only raises the Save event, and the owner commits
 * the edit by calling SaveBusinessRuleDetail. Cancel reverts the pending edit before raising the
 * Cancel event.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class BusinessRuleDetailControl : TemplateFormControl
    {
        private BusinessRuleDetailGeneral _general;
        private SaveButton _saveButton;
        private Button _cancelButton;
        /// <summary>
        /// Assigned only when a non-null rule view is set, so SaveBusinessRuleDetail and the Cancel
        /// button need BusinessRuleDataSource to have been set first.
        /// </summary>
        private CurrencyManager _businessRuleCM;
        private DataView _businessRuleDV;
        private DataView _businessRuleTypesDV;
        public DataView BusinessRuleDataSource
        {
            set
            {
                _businessRuleDV = value;
                if (_businessRuleDV != null)
                {
                    // The manager from BindingContext is the one the field bindings use, so ending
                    // or cancelling its edit acts on the values typed into these controls.
                    _businessRuleCM = (CurrencyManager)this.BindingContext[_businessRuleDV];
                    BindBusinessRuleData();
                }
            }
        }

        public DataView BusinessRuleTypesDataSource
        {
            set
            {
                _businessRuleTypesDV = value;
                if (_businessRuleTypesDV != null)
                {
                    BindBusinessRuleTypesData();
                }
            }
        }

        public BusinessRuleDetailControl()
		{
            _general = new BusinessRuleDetailGeneral();
            _general.Dock = DockStyle.Fill;
			AddControl(_general);
            
            _saveButton = new SaveButton();
            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(this.Event_Save);
            AddButton(_saveButton);

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(Event_Cancel);
            AddButton(_cancelButton);

        }

        protected override void EnforceSecurity()
        {
            // Editing an existing rule needs the edit permission, and creating a rule needs the
            // new permission. For example, a user with only the new permission sees an existing
            // rule as read-only with Save disabled.
            if (Editing)
            {
                ReadOnly = !SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.PracticeSettingBusinessRuleEdit);
            }
            else
            {
                ReadOnly = !SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.PracticeSettingBusinessRuleNew);
            }
            _saveButton.Enabled = !ReadOnly;

            base.EnforceSecurity();
        }

        private void BindBusinessRuleData()
        {
            // The combo's SelectedValue is bound to the type id column, which matches the
            // ValueMember set when the types view is supplied.
            base.AddBinding(_general.TypeCombobox, "SelectedValue", _businessRuleDV, "BusinessRuleProcessingTypeID");
            base.AddBinding(_general.RuleNameTextbox, "Text", _businessRuleDV, "Name");
            base.AddBinding(_general.BusinessRuleTextbox, "Text", _businessRuleDV, "BusinessRuleXML");
            base.AddBinding(_general.SortOrderTextbox, "Text", _businessRuleDV, "SortOrder");
            base.AddBinding(_general.ContinueProcessingCheckbox, "Checked", _businessRuleDV, "ContinueProcessing");
            base.AddBinding(_general.DefaultRuleCheckbox, "Checked", _businessRuleDV, "DefaultRule");
        }

        private void BindBusinessRuleTypesData()
        {
            _general.TypeCombobox.DataSource = _businessRuleTypesDV;
            _general.TypeCombobox.DisplayMember = "Name";
            _general.TypeCombobox.ValueMember = "BusinessRuleProcessingTypeID";

        }

        public void SaveBusinessRuleDetail()
        {
            // Pushes the control values into the current row of the bound view.
            _businessRuleCM.EndCurrentEdit();
        }

        private void Event_Save(object sender, EventArgs args)
        {
            // Nothing is committed here; the subscriber decides whether to call
            // SaveBusinessRuleDetail.
            if (Save != null)
            {
                Save(this, EventArgs.Empty);
            }
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            // Reverting first means that subscribers to Cancel see the row as it was before
            // editing.
            _businessRuleCM.CancelCurrentEdit();
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Passes through to the general section's message panel; DisplayMessage controls whether
        /// that panel is shown.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _general.MessagePanel.Message;
            }
            set
            {
                _general.MessagePanel.Message = value;
            }
        }

        public bool DisplayMessage
        {
            get
            {
                return _general.MessagePanel.Visible;
            }
            set
            {
                _general.MessagePanel.Visible = value;
            }
        }
        public event EventHandler Save;
        public event EventHandler Cancel;


    }
}
