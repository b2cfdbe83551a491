using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Helper
{
    /// <summary>
    /// Provides helper methods that convert different types to other types.
    /// </summary>
    /// <remarks>
    /// This class is based off Microsoft's http://msdn.microsoft.com/en-us/library/aa288345.aspx.
    /// </remarks>
    public static class TableConversionHelper
    {
        /// <summary>
        /// Converts a list of <see cref="IList{T}"/> to a DataTable
        /// </summary>
        /// <typeparam name="T">The type of the list.</typeparam>
        /// <param name="dataToConvert">The data to convert.</param>
        /// <returns>Returns a DataTable version of the <see cref="IList{T}"/>.</returns>
        public static DataTable ToDataTable<T>(this IList<T> dataToConvert)
        {
            // Columns come from the public properties of T as TypeDescriptor reports them, not
            // from the runtime type of each item, so properties found only on subclasses are
            // dropped.
            PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(typeof(T));
            DataTable resultTable = new DataTable();

            for (int i = 0; i < propertyDescriptors.Count; i++)
            {
                PropertyDescriptor property = propertyDescriptors[i];
                resultTable.Columns.Add(property.Name, property.PropertyType);
            }

            // One buffer is reused for every row; this works because DataRowCollection.Add copies
            // the values into the new row.
            object[] values = new object[propertyDescriptors.Count];

            // An empty list yields a table with columns but no rows. A null list throws here.
            foreach (T item in dataToConvert)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = propertyDescriptors[i].GetValue(item);
                }

                resultTable.Rows.Add(values);
            }

            return resultTable;
        }
    }
}
