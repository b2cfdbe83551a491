namespace Norvavo.Windows.Tasks
{
    #region using


    #endregion

    /// <summary>
    /// Full screen event handler
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="args">sEventArgs</param>
    public delegate void FullScreenRequestHandler (object sender, FullScreenEventArgs args);
}
