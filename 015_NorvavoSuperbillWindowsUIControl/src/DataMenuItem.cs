using System;
using System.Data;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// A menu item that carries the data row it stands for, so its click handler can read it.
    /// </summary>
    public class DataMenuItem : MenuItem
    {
        public DataMenuItem(string text, EventHandler onClick)
            : base(text, onClick)
        {
        }

        public DataRowView Row { get; set; }
    }
}
