/*
 * Lays out two captioned rows, the employer name box and an address control, with LabeledRows,
 * then sizes itself to the rows' total. The fields are public and read-only, so outside code reads
 * and sets their contents directly.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Employers.Controls
{
    /// <summary>
    /// The employer's name and address, which EmployerDetailControl binds.
    /// </summary>
    public class EmployerDetailGeneral : UserControl
    {
        public readonly TextBox EmployerName = new TextBox();
        public readonly AutoAddressControl Address = new AutoAddressControl();

        public EmployerDetailGeneral()
        {
            LabeledRows rows = new LabeledRows(this);
            rows.Add("Employer name:", EmployerName);
            rows.Add("Address:", Address);
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }
    }
}
