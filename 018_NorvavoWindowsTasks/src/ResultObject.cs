namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Result a task sends back to whoever requested it.
    /// </summary>
    public class ResultObject
    {
        private bool _success;

        public ResultObject(bool success)
        {
            _success = success;
        }

        public bool Success
        {
            get { return _success; }
        }
    }
}
