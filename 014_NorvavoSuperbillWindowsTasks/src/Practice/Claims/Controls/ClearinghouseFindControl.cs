using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Find bar of the clearinghouse report browser, with a box that limits the list to reports
    /// not yet reviewed.
    /// </summary>
    public class ClearinghouseFindControl : PracticeFindControl
    {
        public CheckBox ShowUnReviewed = new CheckBox { Text = "Show unreviewed only", Width = 140, FlatStyle = FlatStyle.System };

        public ClearinghouseFindControl()
        {
            InsertBeforeButtons(ShowUnReviewed);
        }
    }
}
