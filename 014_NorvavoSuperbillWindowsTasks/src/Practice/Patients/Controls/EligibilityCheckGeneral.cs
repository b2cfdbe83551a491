/*
 * Lays out an eligibility-check form on resize: the top area and the middle left panel each take
 * half the control's width, and the right half splits again into two equal columns.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public partial class EligibilityCheckGeneral : UserControl
    {
        public EligibilityCheckGeneral()
        {
            InitializeComponent();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Integer division drops odd pixels: a 790-wide topPanel gives 395-wide halves and
            // 197-wide columns.
            topLeftPanel.Width = topPanel.Width / 2;
            topRightPanel.Left = topPanel.Width / 2;
            topRightPanel.Width = topPanel.Width / 2;
            middleLeftPanel.Width = topPanel.Width / 2;
            rightRightTopPanel.Width = topRightPanel.Width / 2;
            rightRightTopPanel.Left = topRightPanel.Width / 2;
            rightLeftTopPanel.Width = topRightPanel.Width / 2;
        }
    }
}
