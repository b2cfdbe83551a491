using System;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Interface for exception logging.
    /// </summary>
    public interface ILogHelper
    {
        /// <summary>
        /// Displays the exception dialog and logs the error.
        /// </summary>
        /// <param name="e">The thrown exception.</param>
        void ShowExceptionDialogAndLogError(Exception e);
    }
}
