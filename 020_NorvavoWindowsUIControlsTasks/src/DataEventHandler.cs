/*
 * Event handler signatures for DataEventArgs: one plain, and one generic whose arguments are
 * DataEventArgs of T.
 */
namespace Norvavo.Windows.UI.Controls.Tasks
{
    #region delegate DataEventHandler
    public delegate void DataEventHandler(object sender, DataEventArgs args);
    #endregion delegate DataEventHandler

    #region delegate DataEventHandler
    public delegate void DataEventHandler<T>(object sender, DataEventArgs<T> args);
    #endregion delegate DataEventHandler
}
