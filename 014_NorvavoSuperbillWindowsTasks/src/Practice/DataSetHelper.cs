/*
 * Strips the time of day from named DateTime columns of one table in a broker response, in place,
 * then accepts the changes so the edits are not left pending as modifications.
 */
using System;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.Practice
{
    public static class DataSetHelper
    {
        public static void RemoveAdded12HoursFromColumn(Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response, string tableName, params string[] columnNames)
        {
            if (string.IsNullOrEmpty(tableName)) throw new ArgumentNullException("tableName");
            if (columnNames == null) throw new ArgumentNullException("columnNames");
            // A null response or data, or an absent table, returns silently, and names of absent
            // columns are skipped.
            if ((object)response == null || response.Data == null || response.Data.Tables == null || !response.Data.Tables.Contains(tableName)) return;
            foreach (string columnName in columnNames)
            {
                if (response.Data.Tables[tableName].Columns.Contains(columnName))
                {
                    foreach (DataRow row in response.Data.Tables[tableName].Rows)
                    {
                        // The cast requires DateTime values; for example, 12:00 on a given day
                        // becomes 00:00 on that same day.
                        if (!Convert.IsDBNull(row[columnName])) row[columnName] = ((DateTime)row[columnName]).Date;
                    }
                }
            }
            response.Data.AcceptChanges();
        }
    }
}
