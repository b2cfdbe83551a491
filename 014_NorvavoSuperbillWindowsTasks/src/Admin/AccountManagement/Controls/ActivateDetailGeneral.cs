/*
 * Lays out an intro label, a hidden detail panel and a policy control in a table, and resizes the
 * outer panel whenever the table's height changes.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    public partial class ActivateDetailGeneral : System.Windows.Forms.UserControl
    {

        public ActivateDetailGeneral()
        {
            InitializeComponent();
            this.AutoSize = true;
            this.AutoScroll = true;
            ActivateTable.Resize += new EventHandler(ActivateTable_Resize);
        }

        void ActivateTable_Resize(object sender, EventArgs e)
        {
            // The outer panel does not follow the table on its own, so its height is set here: a
            // 67-pixel table gives an 87-pixel panel.
            mainPanel.Height = ActivateTable.Height + 20;
        }
        
    }
}
