/*
 * Declares four event delegates with a sender and a typed args parameter, so handlers get grid,
 * sort, checked-state or column data directly.
 */
namespace Norvavo.Superbill.Windows.UI.Controls
{
    #region Delegates

    public delegate void GridDataEventHandler(object sender, GridDataEventArgs args);

    public delegate void SortEventHandler(object sender, SortEventArgs args);

    public delegate void CheckedFieldEventHandler(object sender, CheckedStateEventArgs args);

    public delegate void ColumnEventHandler(object sender, ColumnEventArgs args);

    #endregion
}
