/*
 * Shows the mode label and dropdown. Each resize sets the left panel to half the width, by integer
 * division, so a width of 531 gives 265.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public partial class ClaimSettingsModeGeneral : UserControl
    {
        public ClaimSettingsModeGeneral()
        {
            InitializeComponent();
        }

        private void ClaimSettingsModeGeneral_Resize(object sender, EventArgs e)
        {
            LeftPanel.Width = Width / 2;
        }
    }
}
