// Stand-in for DevExpress.XtraEditors.XtraUserControl: the suite's user control base, a plain UserControl here.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl
    {
    }
}
