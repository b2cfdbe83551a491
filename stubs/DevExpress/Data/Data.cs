// Stand-in for DevExpress.Data: the sort order and summary kinds grid and lookup columns take.
namespace DevExpress.Data
{
    public enum ColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    public enum SummaryItemType
    {
        None,
        Sum,
        Count
    }
}
