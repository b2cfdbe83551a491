namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Base of the parameters handed to a task; two requests for the same task with the same hash
    /// reach the same running task.
    /// </summary>
    public class ParametersObject
    {
        /// <summary>
        /// Set by subclasses to the text that identifies their values.
        /// </summary>
        protected string __Data = string.Empty;

        public string UniqueHash()
        {
            return __Data ?? string.Empty;
        }
    }
}
