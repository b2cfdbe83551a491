using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    /// <summary>
    /// Step 3 of the mass email wizard: the users the email goes to, each with a tick box.
    /// </summary>
    public class MassEmailWizardPickUsers : UserControl
    {
        public readonly GridBasic Grid = new GridBasic();

        public MassEmailWizardPickUsers()
        {
            Grid.Dock = DockStyle.Fill;
            Controls.Add(Grid);
        }

        /// <summary>
        /// The grid's set-up document; its grid/columns element gives the columns.
        /// </summary>
        public XmlDocument GridSetupData
        {
            set { Grid.Columns = value == null ? null : value.SelectSingleNode("//grid/columns") as XmlElement; }
        }

        /// <summary>
        /// Follows the grid's current row.
        /// </summary>
        public BindingManagerBase GridBindingManager
        {
            get { return Grid.BindingContext[Grid.DataSource]; }
        }
    }
}
