/*
 * Sets up the paper-claim settings panel. After the designer builds the controls, new mode hides
 * the provider-number rows and moves the rows below them up. Enabled switches both inner panels
 * together, and each resize gives the left and institutional panels half of the outer panel's
 * width.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
    public partial class InsuranceCompanyDetailPaperClaims : UserControl
    {
        public InsuranceCompanyDetailPaperClaims()
        {
            InitializeComponent();
            SwitchToNewClaimSettingsMode();
        }

        /// <summary>
        /// Hides the base Enabled rather than overriding it, so the getter reports only panelLeft's
        /// state.
        /// </summary>
        public new bool Enabled
        {
            get { return panelLeft.Enabled; }
            set { panelLeft.Enabled = InstitutionalClaimPanel.Enabled = value; }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            panelLeft.Left = InstitutionalClaimPanel.Left = 0;
            // Both panels share the same left edge and width, so their combo boxes stay lined up.
            panelLeft.Width = InstitutionalClaimPanel.Width = panel1.Width / 2;
        }

        private void SwitchToNewClaimSettingsMode()
        {
            if (CustomerSettingsController.Instance.IsNewMode)
            {
                _drIndLabel.Visible = DrIndCombo.Visible = label1.Visible = RefProviderCombo.Visible =
                    _drGrpLabel.Visible = DrGrpCombo.Visible = _box23K.Visible = Box23KCombo.Visible = false;

                // Moves each row up into the space the hidden rows left. For example, label3 goes
                // from 108 to 32, close to where DrIndCombo's row sat at 31.
                int offset = -76;
                label3.Top += offset;
                Box24GCombo.Top += offset;
                label2.Top += offset;
                UseFacilityIDCheckbox.Top += offset;
                PrimaryBillingFormLabel.Top += offset;
                PrimaryBillingForm.Top += offset;
                SecondaryBillingFormLabel.Top += offset;
                SecondaryBillingForm.Top += offset;
            }
        }
    }
}
