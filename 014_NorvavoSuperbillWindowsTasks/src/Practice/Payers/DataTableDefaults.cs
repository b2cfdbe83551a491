using System;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers
{
    internal static class DataTableDefaults
    {
        /// <summary>
        /// Gives each column that may not hold null and has no default of its own the empty value
        /// of its type ("" for text, 0, false), so a new row that leaves it unset can be added.
        /// </summary>
        public static void SetNotNullableDefaults(this DataTable table)
        {
            foreach (DataColumn column in table.Columns)
            {
                if (column.AllowDBNull || column.AutoIncrement || column.DefaultValue != DBNull.Value)
                    continue;
                if (column.DataType == typeof(string))
                    column.DefaultValue = string.Empty;
                else if (column.DataType.IsValueType)
                    column.DefaultValue = Activator.CreateInstance(column.DataType);
            }
        }
    }
}
