// Stands in for Koogra's file reading: one sheet of a workbook as rows of cell values, read by ExcelDataReader.
using System.Collections.Generic;
using System.IO;
using ExcelDataReader;

namespace Net.SourceForge.Koogra
{
    internal static class SheetReader
    {
        /// <summary>
        /// The rows of the sheet at the index (0 = first), each as its cell values (null for an empty cell);
        /// an empty list when the workbook has fewer sheets.
        /// </summary>
        public static List<object[]> Read(string file, int sheetIndex)
        {
            List<object[]> rows = new List<object[]>();
            using (FileStream stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                for (int i = 0; i < sheetIndex; i++)
                {
                    if (!reader.NextResult()) return rows;
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = reader.GetValue(i);
                    }
                    rows.Add(values);
                }
            }
            return rows;
        }

        /// <summary>
        /// Index of the last non-empty value; 0 when there is none.
        /// </summary>
        public static uint LastColumn(object[] values)
        {
            for (int i = values.Length - 1; i >= 0; i--)
            {
                if (values[i] != null) return (uint)i;
            }
            return 0;
        }
    }
}
