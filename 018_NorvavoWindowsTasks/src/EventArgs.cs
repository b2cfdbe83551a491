namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Event arguments carrying one typed value.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        private T _data;

        public EventArgs(T data)
        {
            _data = data;
        }

        public T Data
        {
            get { return _data; }
            set { _data = value; }
        }
    }
}
