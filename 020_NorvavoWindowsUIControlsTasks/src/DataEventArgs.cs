/*
 * Event arguments that carry one payload in a public Data field, either as an object or as a typed
 * T in the generic form.
 */
using System;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    public class DataEventArgs : EventArgs
    {
        public object Data;

        public DataEventArgs() { }

        public DataEventArgs(object data)
        {
            Data = data;
        }
    }

    public class DataEventArgs<T> : EventArgs
    {
        public T Data;

        public DataEventArgs() { }

        public DataEventArgs(T data)
        {
            Data = data;
        }
    }
}
