using System;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
    /// <summary>
    /// Shows a cursor for the length of a using block: the current cursor is put back on Dispose,
    /// also when the block ends by an exception or a return.
    /// </summary>
    public class CursorScope : IDisposable
    {
        private readonly Cursor _previous;
        private bool _disposed;

        public CursorScope(Cursor cursor)
        {
            _previous = Cursor.Current;
            Cursor.Current = cursor;
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            Cursor.Current = _previous;
        }
    }
}
