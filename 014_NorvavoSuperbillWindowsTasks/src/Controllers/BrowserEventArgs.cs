using System;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// The row a browser acts on (open, delete, select), as the browser's current row.
    /// </summary>
    public class BrowserEventArgs : EventArgs
    {
        private readonly DataRowView _row;

        public BrowserEventArgs(DataRowView row)
        {
            _row = row;
        }

        public DataRowView Row
        {
            get { return _row; }
        }
    }
}
