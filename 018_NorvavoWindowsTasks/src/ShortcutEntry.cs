using System;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// A command that menus, toolbars, the sidebar and hotkeys can run: its text, handler, hotkey,
    /// icon and the places it shows.
    /// </summary>
    public class ShortcutEntry
    {
        private string _text;
        private EventHandler _handler;
        private Shortcut _hotkey;
        private ShortcutLocation[] _locations;
        private Type _shortcutControlType;
        private Icon _icon;
        private bool _checked;
        private bool _dirty;
        private object _tag;
        private string _invokedFrom;

        public event EventHandler CheckedChanged;
        public event EventHandler TextChanged;

        public ShortcutEntry(string text, EventHandler handler, Shortcut hotkey, params ShortcutLocation[] locations)
        {
            _text = text;
            _handler = handler;
            _hotkey = hotkey;
            _locations = locations ?? new ShortcutLocation[0];
        }

        /// <summary>
        /// A hotkey only, that fires when a control of the given type bound to the same key is on
        /// the task (see IShortcutControl).
        /// </summary>
        public ShortcutEntry(EventHandler handler, Shortcut hotkey, Type shortcutControlType)
            : this(string.Empty, handler, hotkey)
        {
            _shortcutControlType = shortcutControlType;
        }

        public string Text
        {
            get { return _text; }
        }

        public EventHandler Handler
        {
            get { return _handler; }
        }

        public Shortcut Hotkey
        {
            get { return _hotkey; }
        }

        public ShortcutLocation[] Locations
        {
            get { return _locations; }
        }

        public Type ShortcutControlType
        {
            get { return _shortcutControlType; }
        }

        public Icon Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value) return;
                _checked = value;
                if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// True once the entry changed after it was assigned to the menus, so they take it again.
        /// </summary>
        public bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }

        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Where the last run came from: "menubar", "toolbar" or "sidebar".
        /// </summary>
        public string InvokedFrom
        {
            get { return _invokedFrom; }
            set { _invokedFrom = value; }
        }

        /// <summary>
        /// Runs the handler with this entry as sender; an entry without a handler does nothing.
        /// </summary>
        public void Invoke()
        {
            if (_handler != null)
            {
                _handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The hotkey that the application gives to a named command everywhere it appears; None for
        /// a command that has none.
        /// </summary>
        public static Shortcut UniversalHotkey(string name)
        {
            Shortcut hotkey;
            return _universalHotkeys.TryGetValue(name, out hotkey) ? hotkey : Shortcut.None;
        }

        private static readonly System.Collections.Generic.Dictionary<string, Shortcut> _universalHotkeys = new System.Collections.Generic.Dictionary<string, Shortcut>();

        public override string ToString()
        {
            return _text;
        }
    }
}
