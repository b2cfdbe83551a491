/*
 * Declares the kinds of menu node and the delegate for shortcut-location events, which carry a
 * cancelable argument.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.UltraWinToolbars;

using Norvavo.Windows.Tasks;

namespace Norvavo.Windows.UI.Controllers {
    public enum MenuNodeType {
        Item,
        Menu,
        Combobox,
        CheckItem
    }

    public delegate void ShortcutLocationEventHandler (WindowController window, ShortcutLocation location, CancelEventArgs args);
}
