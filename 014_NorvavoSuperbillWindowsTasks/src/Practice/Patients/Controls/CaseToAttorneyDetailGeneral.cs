/*
 * Keeps the attorney case layout sized to the control: each resize recomputes the main panel from
 * the control's size and gives the left panel half of it.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public partial class CaseToAttorneyDetailGeneral : System.Windows.Forms.UserControl
    {
        public CaseToAttorneyDetailGeneral()
        {
            InitializeComponent();
        }

        protected override void OnResize(EventArgs e)
        {
            ResizePanels();
            base.OnResize(e);
        }

        private void ResizePanels()
        {
            this.SuspendLayout();
            this.MainPanel.Width = this.Width - 10; // 5 on each side
            this.MainPanel.Height = this.Height - 15;

            // With a 500-wide control, the main panel is 490 and the left panel is (490 - 5) / 2 =
            // 242.
            this.LeftPanel.Width = ( this.MainPanel.Width - 5 ) / 2;

            this.ResumeLayout( true );
        }
    }
}
