/*
 * Holds the read-only paging grid of enrollment status by practice, which the designer docks below
 * a titled header strip.
 */
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
    public partial class InsuranceCompanyEnrollmentStatusAdmin : UserControl
    {
        public InsuranceCompanyEnrollmentStatusAdmin()
        {
            InitializeComponent();
        }
    }
}
