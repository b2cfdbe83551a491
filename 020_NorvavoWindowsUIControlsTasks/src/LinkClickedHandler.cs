/*
 * Callback that takes a single URL string and returns a bool.
 */
using System.Windows.Forms;
namespace Norvavo.Windows.UI.Controls.Tasks
{
    public delegate bool LinkClickedHandler(string url);
}
