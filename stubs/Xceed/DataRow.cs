// Stand-in for Xceed.Grid.DataRow and Group: a grid row and the group it is listed under.
namespace Xceed.Grid
{
    public class Group
    {
        private readonly object _key;

        public Group(object key)
        {
            _key = key;
        }

        public object Key
        {
            get { return _key; }
        }
    }

    public class DataRow
    {
        private readonly Group _parentGroup;

        public DataRow(Group parentGroup)
        {
            _parentGroup = parentGroup;
        }

        public Group ParentGroup
        {
            get { return _parentGroup; }
        }
    }
}
