using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice
{
    /// <summary>
    /// A find bar with extra filter controls between "Search In" and the Find Now and Clear
    /// buttons; the bar grows by the room the extra controls take.
    /// </summary>
    public class PracticeFindControl : FindControl
    {
        protected void InsertBeforeButtons(params Control[] controls)
        {
            controlSpacing.SuspendLayout();
            int left = _searchIn.Right + 10;
            int added = 0;
            foreach (Control control in controls)
            {
                control.Left = left + added;
                control.Top = 0;
                control.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                controlSpacing.Controls.Add(control);
                added += control.Width + 10;
            }
            _findNow.Left += added;
            _showAll.Left += added;
            controlSpacing.Width += added;
            mainPanel.Width += added;
            Width += added;
            controlSpacing.ResumeLayout(true);
        }
    }
}
