// Stand-in for DevExpress.Data.Utils list access: turns a data source (table, view, list) into the
// rows an editor or grid reads, and reads a member of one row.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

namespace DevExpress.Data.Utils
{
    internal static class ListHelper
    {
        /// <summary>
        /// A DataTable gives its DefaultView, so rows come in the order and filter the view sets.
        /// </summary>
        public static IList GetList(object dataSource)
        {
            DataTable table = dataSource as DataTable;
            if (table != null)
                return table.DefaultView;
            IListSource listSource = dataSource as IListSource;
            if (listSource != null)
                return listSource.GetList();
            return dataSource as IList;
        }

        public static object GetValue(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member))
                return row;
            DataRowView rowView = row as DataRowView;
            if (rowView != null)
                return rowView.Row.Table.Columns.Contains(member) ? rowView[member] : null;
            DataRow dataRow = row as DataRow;
            if (dataRow != null)
                return dataRow.Table.Columns.Contains(member) ? dataRow[member] : null;
            PropertyDescriptor property = TypeDescriptor.GetProperties(row).Find(member, true);
            return property == null ? null : property.GetValue(row);
        }

        public static void SetValue(object row, string member, object value)
        {
            if (row == null || string.IsNullOrEmpty(member))
                return;
            DataRowView rowView = row as DataRowView;
            DataRow dataRow = rowView != null ? rowView.Row : row as DataRow;
            if (dataRow != null)
            {
                if (dataRow.Table.Columns.Contains(member))
                    dataRow[member] = value ?? DBNull.Value;
                return;
            }
            PropertyDescriptor property = TypeDescriptor.GetProperties(row).Find(member, true);
            if (property != null && !property.IsReadOnly)
                property.SetValue(row, value == DBNull.Value ? null : value);
        }
    }
}
