namespace Norvavo.Windows.Tasks
{
    #region using


    #endregion

    /// <summary>
    /// Task result event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="args">sEventArgs</param>
    public delegate void TaskResultHandler(object sender, ResultEventArgs args);
}
