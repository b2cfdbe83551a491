/*
 * Event arguments pairing an integer DuplicateID with a typed Fields payload, both set by the
 * constructor.
 */
using System;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    public class DuplicateEventArgs<T> : EventArgs
    {
        public int DuplicateID;
        public T Fields;

        public DuplicateEventArgs(int duplicateID, T fields)
        {
            DuplicateID = duplicateID;
            Fields = fields;
        }
    }
}
