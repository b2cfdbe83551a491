// Stand-in for Xceed.Grid.Collections: the list type the grid keeps its data rows in.
using System.Collections.Generic;

namespace Xceed.Grid.Collections
{
    public class DataRowList : List<DataRow>
    {
    }
}
