using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// Panel that keeps a 10 pixel margin around what it holds.
    /// </summary>
    public class NorvavoContainer : Panel
    {
        public NorvavoContainer()
        {
            Padding = new Padding(10);
        }
    }
}
