/*
 * Sizes the workers' comp detail fields to the right panel, and on each resize splits the main
 * panel's width evenly between the left and right panels.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public partial class CaseWorkersCompDetailGeneral : System.Windows.Forms.UserControl
    {
        #region Control Constructors
        public CaseWorkersCompDetailGeneral()
        {

            InitializeComponent();
            // This runs after InitializeComponent, so RightPanel already has its width of 280 and
            // the boxes become 270 wide at x = 5. The right anchor then lets them stretch with the
            // panel.
            CaseNumber.Width = RightPanel.Width - 10;
            CaseNumber.Left = 5;
            CaseNumber.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            OfficeName.Width = RightPanel.Width - 10; // 5 on each side
            OfficeName.Left = 5;
            OfficeName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

        }

        #endregion
        #region Event Handlers
        protected override void OnResize(EventArgs e)
        {
            ResizePanels();
            base.OnResize(e);
        }

        #endregion

        #region Resize Panels
        private void ResizePanels()
        {
            this.SuspendLayout();
            this.MainPanel.Width = this.Width - 10; // 5 on each side
            this.MainPanel.Height = this.Height - 10; // 5 on each side

            this.LeftPanel.Width = (this.MainPanel.Width - 5) / 2;

            // A 470-wide control gives a 460-wide main panel, so each panel gets (460 - 5) / 2 =
            // 227.
            this.RightPanel.Width = (this.MainPanel.Width - 5) / 2;

            this.ResumeLayout( true );
        }
        #endregion       
    }
}
