// Stands in for Xceed.Grid.Collections, a namespace that a using names; no line uses its types.
namespace Xceed.Grid.Collections
{
    public class DataRowList
    {
    }
}
