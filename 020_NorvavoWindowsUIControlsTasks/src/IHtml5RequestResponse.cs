namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    /// Implemented by a classes which provide a mechanism for throwing away a browser request and 
    /// taking some other action.
    /// </summary>
    public interface IHtml5RequestResponse
    {

        #region Cancel
        /// <summary>
        /// Cancel the current request, stop the window, and clean up.
        /// </summary>
        void Cancel();
        #endregion

        #region HTML5Request
        /// <summary>
        /// Returns the IHtml5Request object that represents the current request by the browser. 
        /// </summary>
        IHtml5Request Request { get; }
        #endregion

        #region Redirect
        /// <summary>
        /// Sends the browser to the given url instead of the current request, which is set aside to
        /// take that other action.
        /// </summary>
        void Redirect(string url);
        #endregion
    }
}
