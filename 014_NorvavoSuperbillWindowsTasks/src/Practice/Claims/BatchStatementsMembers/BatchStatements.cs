using System;
using System.Collections.Generic;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.BatchStatementsMembers
{
    /// <summary>
    /// The statement batch the HTML statements page hands over as JSON: the batch (its id, the days
    /// before it drops, how it is sent) and its statements, each a set of named fields.
    /// </summary>
    public class BatchStatements
    {
        public int BatchID { get; set; }
        public int DaysBeforeDrop { get; set; }
        public bool SendByPaper { get; set; }
        public bool SendByEmail { get; set; }
        public bool SendByText { get; set; }
        public List<Dictionary<string, object>> Statements { get; set; }

        /// <summary>
        /// The batch as the statement broker answers it: table BATCH (one row) and table BILL (a row
        /// per statement, a column per field, typed from the first value given).
        /// </summary>
        public DataSet ToDataSet()
        {
            DataSet data = new DataSet();
            DataTable batch = data.Tables.Add("BATCH");
            batch.Columns.Add("BatchID", typeof(int));
            batch.Columns.Add("DaysBeforeDrop", typeof(int));
            batch.Columns.Add("SendByPaper", typeof(bool));
            batch.Columns.Add("SendByEmail", typeof(bool));
            batch.Columns.Add("SendByText", typeof(bool));
            batch.Rows.Add(BatchID, DaysBeforeDrop, SendByPaper, SendByEmail, SendByText);

            DataTable bills = data.Tables.Add("BILL");
            foreach (Dictionary<string, object> statement in Statements ?? new List<Dictionary<string, object>>())
            {
                DataRow row = bills.NewRow();
                foreach (KeyValuePair<string, object> field in statement)
                {
                    object value = field.Value is long ? (object)Convert.ToInt32(field.Value) : field.Value is double ? (object)Convert.ToDecimal(field.Value) : field.Value;
                    if (!bills.Columns.Contains(field.Key))
                        bills.Columns.Add(field.Key, value == null ? typeof(string) : value.GetType());
                    row[field.Key] = value ?? DBNull.Value;
                }
                bills.Rows.Add(row);
            }
            return data;
        }
    }
}
