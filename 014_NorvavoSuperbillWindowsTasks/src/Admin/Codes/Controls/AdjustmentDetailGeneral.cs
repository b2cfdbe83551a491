/*
 * Lays out the three editors for an adjustment code and sizes the control to fit them. The fields
 * are public so the binding control can reach them directly.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls
{
    /// <summary>
    /// An adjustment code's code, description and default reason, which AdjustmentDetailControl
    /// binds.
    /// </summary>
    public class AdjustmentDetailGeneral : UserControl
    {
        public readonly TextBox AdjustmentCode = new TextBox();
        public readonly TextBox Description = new TextBox();
        public readonly ComboBox AdjustmentReason = new ComboBox();

        public AdjustmentDetailGeneral()
        {
            // DropDownList limits the default reason to the items bound in; no free text can be
            // typed.
            AdjustmentReason.DropDownStyle = ComboBoxStyle.DropDownList;
            LabeledRows rows = new LabeledRows(this);
            rows.Add("Code:", AdjustmentCode);
            rows.Add("Description:", Description);
            rows.Add("Default reason:", AdjustmentReason);
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }
    }
}
