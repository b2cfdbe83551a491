namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// RequestMode enumerator.
    /// </summary>
    public enum RequestMode
    {
        /// <summary>
        /// Task request only for swapping.
        /// </summary>
        Swap,

        /// <summary>
        /// Task request only for starting.
        /// </summary>
        Start,

        /// <summary>
        /// Task request only for blocking, it switches to another task or opens the new task.
        /// </summary>
        StartBlocked,

        /// <summary>
        /// Task request only for starting.
        /// </summary>
        StartNotified,
    }
}
