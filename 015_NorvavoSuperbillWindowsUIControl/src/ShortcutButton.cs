/*
 * Buttons that carry a keyboard Shortcut and show a tooltip; the subclasses fix the tooltip text
 * and shortcut, such as Ctrl+S for SaveButton, while CalendareButton takes its tooltip from the
 * caller and uses Ctrl+T.
 */
using System.Windows.Forms;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class ShortcutButton : Button, IShortcutControl
    {
        private bool _disposed;
        
        private Shortcut _shortcut;
        private ToolTip _tt = new ToolTip();

        public ShortcutButton(string tooltip, Shortcut shortcut)
        {
            _tt.SetToolTip(this, tooltip);
            // Setting AutomaticDelay also resets InitialDelay and the other delays, so
            // InitialDelay must be set after it for the 500 to stick.
            _tt.AutomaticDelay = 1000;
            _tt.InitialDelay = 500;
            
            _shortcut = shortcut;
        }
        public Shortcut AttachedShortcut
        {
            get
            {
                return _shortcut;
            }
        }
        /// <summary>
        /// The _disposed flag makes the tooltip dispose only on the first call, and the finally
        /// block still runs base disposal if that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        if (_tt != null)
                        {
                            _tt.Dispose();
                        }
                    }
                }
                _disposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }

        }
    }

    public class SaveButton : ShortcutButton, IShortcutControl
    {
        public SaveButton() : base("Save (Ctrl+S)", Shortcut.CtrlS)
        {
        }
    }

    public class SaveAndNewButton : ShortcutButton, IShortcutControl
    {
        public SaveAndNewButton() : base("Save And New (Ctrl+N)", Shortcut.CtrlN){}
    }

    public class AddNoteButton : ShortcutButton, IShortcutControl
    {
        public AddNoteButton() : base("Add Note...(Ctrl+O)", Shortcut.CtrlO){}
    }

    public class CalendareButton : ShortcutButton, IShortcutControl
    {
        public CalendareButton(string toolTip) : base(toolTip, Shortcut.CtrlT){}
    }
}
