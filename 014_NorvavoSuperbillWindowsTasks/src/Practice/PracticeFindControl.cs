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
            int added = 0;
            foreach (Control control in controls)
                added += control.Width + 10;
            // The wider bar widens the Look For box and moves Search In and the buttons right (their
            // anchors); the box and Search In are put back, so the room opens before the buttons.
            Width += added;
            _lookFor.Width -= added;
            _searchInLabel.Left -= added;
            _searchIn.Left -= added;
            int left = _searchIn.Right + 10;
            foreach (Control control in controls)
            {
                control.Left = left;
                control.Top = 0;
                control.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                controlSpacing.Controls.Add(control);
                left += control.Width + 10;
            }
        }
    }
}
