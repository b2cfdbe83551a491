/*
 * Wraps the ERA splitting editor in a form with Save and Cancel buttons and exposes its values as
 * an EraSplit model. The owning task sets Model and HelpLink, then listens for the Save and Cancel
 * events. When splitting is enabled, Save is raised only after the claim count passes the 50 to
 * 450 check. EnforceSecurity disables the checkbox, the option panel and the Save button for users
 * who lack the ERA settings view permission.
 */
using System;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using System.Windows.Forms;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class EraSplittingOptionControl : TemplateFormControl
    {
        private EraSplittingOptionGeneral _control;
		private SaveButton _saveButton;
		private Button _cancelButton;

        public EraSplittingOptionControl()
		{
      _control = new EraSplittingOptionGeneral();
      _control.Dock = System.Windows.Forms.DockStyle.Fill;
      this.AddControl(_control);

      _saveButton = new SaveButton();
      _saveButton.Text = "Save";
      _saveButton.Click += new EventHandler(Event_Save_Click);
      this.AddButton(_saveButton);

      _cancelButton = new Button();
      _cancelButton.Text = "Cancel";
      _cancelButton.Click += new EventHandler(Event_Cancel_Click);
      this.AddButton(_cancelButton);
			// Runs after both buttons exist, because EnforceSecurity enables or disables
			// _saveButton.
			this.EnforceSecurity();
		}

        public event EventHandler Cancel;

        public event EventHandler Save;

        public EraSplit Model
        {
          get
          {
            // Builds a new EraSplit on each read. It carries only the checkbox state and the
            // threshold, not the practice or customer IDs.
            return new EraSplit()
            {
                CheckEnabled = _control.chkEraSplitting.Checked,
                EraSplitThreshold = Convert.ToInt32(_control.claimsNumber.Value)
            };
          }

          set
          {
            _control.chkEraSplitting.Checked = value.CheckEnabled;
            // A stored threshold of 0 is shown as the spin box minimum instead.
            _control.claimsNumber.Value = value.EraSplitThreshold != 0 ? value.EraSplitThreshold : _control.claimsNumber.Minimum;
          }

        }

        public string HelpLink
        {
          set
          {
            _control.learnMoreUrl = value;
          }
        }
        private int MIN_ALLOWED_CLAIMS = 50;
        private int MAX_ALLOWED_CLAIMS = 450;

        protected override void EnforceSecurity()
        {
            bool hasPermissionToAdmin = SystemSettingsController.HasPermission(SecurityPermission.ERASettings_CanViewERA);
            _control.chkEraSplitting.Enabled = hasPermissionToAdmin;
            _control.pnlCloseOption.Enabled = hasPermissionToAdmin;
            _saveButton.Enabled = hasPermissionToAdmin;

            base.EnforceSecurity();
        }

        private void Event_Save_Click(object sender, EventArgs e)
        {
            if (this.Save != null)
            {
                if (_control.chkEraSplitting.Checked)
                {
                    // Example: 30 or 500 shows the error text and returns without raising Save,
                    // while 50 and 450 themselves pass. An unchecked box skips the range check
                    // entirely.
                    if (_control.claimsNumber.Value > MAX_ALLOWED_CLAIMS || _control.claimsNumber.Value < MIN_ALLOWED_CLAIMS)
                    {
                        _control.errorMessage.Visible = true;
                        return;
                    }
                }

                _control.errorMessage.Visible = false;
                this.Save(this, e);
            }
        }

        private void Event_Cancel_Click(object sender, EventArgs e)
        {
            if (this.Cancel != null)
            {
                this.Cancel(this, e);
            }
        }
    }
}
