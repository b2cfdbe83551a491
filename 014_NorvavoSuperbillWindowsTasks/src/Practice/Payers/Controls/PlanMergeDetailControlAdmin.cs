/*
 * A TemplateFormControl that hosts one PlanDetailGeneral, docked to fill, as its only content,
 * with 5 px padding on every side.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
    public class PlanMergeDetailControlAdmin : TemplateFormControl
    {
        internal PlanDetailGeneral _general;

        public PlanMergeDetailControlAdmin()
        {
            this.InitializeComponent();
            // Must run before AddControl, since _general is null until InitGeneral creates it.
            this.InitGeneral();
            this.DockPadding.All = 5;

            AddControl(_general);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Location = new System.Drawing.Point(0, 408);
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Size = new System.Drawing.Size(824, 16);
            // 
            // _mainPanel
            // 
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.Size = new System.Drawing.Size(824, 408);
            // 
            // PlanMergeDetailControlAdmin
            // 
            this.Name = "PlanMergeDetailControlAdmin";
            this.Size = new System.Drawing.Size(824, 424);
            this.ResumeLayout(false);
        }

        private void InitGeneral()
        {
            _general = new PlanDetailGeneral();
            _general.Dock = DockStyle.Fill;
        }
    }
}
