using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    /// <summary>
    /// Fee Schedule tab of ContractDetailControl; the fees of a contract are brought in with the
    /// control's Import Fee Schedule button, so the tab only says so.
    /// </summary>
    public class ContractFeeSchedule : UserControl
    {
        public ContractFeeSchedule()
        {
            Controls.Add(new Label
            {
                Text = "Use Import Fee Schedule to load the fees of this contract.",
                AutoSize = true,
                Location = new System.Drawing.Point(5, 5)
            });
        }
    }
}
