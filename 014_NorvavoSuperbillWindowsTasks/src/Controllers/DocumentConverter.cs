/*
 * Static helpers that bring spreadsheet data into a DataTable. ConvertExcelToCSV writes the first
 * worksheet of an .xls or .xlsx file to a temporary comma-separated file. ConvertCSVToDataTable
 * reads such a file line by line into the given schema and adds Success and Error columns that
 * record validation for each row. Cell text loses its commas during conversion, which keeps the
 * plain comma split on the reading side aligned with the columns. IsFileLocked probes a path by
 * trying to open it with exclusive read-write access.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using Norvavo.Superbill.Exceptions;
using IO = Norvavo.IO.OpenPackaging;
using Excel = Net.SourceForge.Koogra.Excel;
using Excel2007 = Net.SourceForge.Koogra.Excel2007;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class DocumentConverter
    {
        /// <summary>
        /// Determines whether an incoming file is locked or not
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static bool IsFileLocked(string file)
        {
            bool locked = false;
            try
            {
                FileStream fs = File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                fs.Close();
                fs.Dispose();
            }
            catch (Exception e)
            {
                // Masking the low 16 bits of the HRESULT recovers the Win32 error code. Codes 32
                // and 33 are the sharing and lock violations, so only those count as locked; any
                // other failure, such as a missing file, returns false.
                int hResult = System.Runtime.InteropServices.Marshal.GetHRForException(e) & ((1 << 16) - 1);
                if (hResult == 32 || hResult == 33)
                    locked = true;
            }

            return locked;
        }

        /// <summary>
        /// Converts an excel document into a CSV file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static string ConvertExcelToCSV(string file)
        {
            Guid guid = Guid.NewGuid();
            guid.ToString();

            // The returned path is written only when at least one line was produced; an extension
            // other than .xls or .xlsx produces none, and so does an empty sheet.
            string returnFile = ResourceLoader.GetTempFileName("kif");
            FileInfo fi = new FileInfo(file);
            List<string> lines = new List<string>();
            switch (fi.Extension.ToLower())
            {
                case ".xls":

                    uint maxCol = 0;
                    Excel.Workbook workBook = new Excel.Workbook(file);
                    Excel.Worksheet workSheet = workBook.Sheets[0];

                    for (uint rowIndex = 0; rowIndex <= workSheet.Rows.MaxRow; rowIndex++)
                    {
                        Excel.Row row = workSheet.Rows[rowIndex];
                        // The column count is fixed by the first row read. For example, if row 0
                        // ends at column index 4, every later row is written as 5 fields, padded
                        // with empty fields or cut off.
                        maxCol =  maxCol == 0 ? row.Cells.MaxCol + 1 : maxCol;

                        StringBuilder sb = new StringBuilder();
                        for (uint i = 0; i < maxCol; i++)
                        {
                            if (sb.Length > 0)
                                sb.Append(",");

                            // Commas are stripped from cell text, so a value like "1,200" becomes
                            // "1200" and does not add a field; missing cells become empty fields.
                            sb.Append(row.Cells[i] == null ? String.Empty : Convert.ToString(row.Cells[i].Value).Replace(",",String.Empty).Trim());
                        }

                        // With two or more columns the separators keep the text non-empty, so only
                        // a one-column row with an empty cell is dropped.
                        if (sb.Length > 0)
                            lines.Add(sb.ToString());
                    }
                    
                    break;
                case ".xlsx":
                    Excel2007.Workbook workBook_2007 = new Excel2007.Workbook(file);
                    Excel2007.Worksheet workSheet_2007 = workBook_2007.GetWorksheet(0);

                    for (uint rowIndex = 0; rowIndex <= workSheet_2007.CellMap.LastRow; rowIndex++)
                    {
                        Excel2007.Row row = workSheet_2007.GetRow(rowIndex);

                        StringBuilder sb = new StringBuilder();
                        // Unlike the .xls branch, the width comes from the sheet's last used
                        // column, so every row has the same number of fields.
                        for (uint i = 0; i < row.Worksheet.CellMap.LastCol + 1; i++)
                        {
                            if (sb.Length > 0)
                                sb.Append(",");

                            sb.Append(row.GetCell(i) == null ? String.Empty : Convert.ToString(row.GetCell(i).Value).Replace(",",String.Empty).Trim());
                        }

                        if (sb.Length > 0)
                            lines.Add(sb.ToString());
                    }

                    break;
            }

            if (lines.Count > 0)
                File.WriteAllLines(returnFile, lines.ToArray(), System.Text.Encoding.UTF8);
            
            return returnFile;
        }

        /// <summary>
        /// Converts a CSV file to a datatable of the specified schema
        /// </summary>
        /// <param name="schema"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public static DataTable ConvertCSVToDataTable(DataTable schema, string file)
        {
            // These indexes point at the Success and Error columns appended just below, right
            // after the schema's own columns.
            int masterColumn = schema.Columns.Count;
            int errorColumn = schema.Columns.Count + 1;

            DataColumn successColumn = new DataColumn("Success", typeof(bool));
            DataColumn importError = new DataColumn("Error", typeof(string));

            schema.Columns.AddRange(new DataColumn[] { successColumn, importError });
            
            FileStream fileInputStream = File.OpenRead(file);
            var reader = new StreamReader(fileInputStream);
            try
            {
                string line = reader.ReadLine();
                DateTime updatedDate = DateTime.Now;
                while (line != null)
                {
                    string[] data = line.Split(new char[] { Convert.ToChar(",") });
                    // Each line must have exactly as many fields as the original schema. For
                    // example, a three-column schema becomes five columns here, so each line must
                    // split into three parts.
                    if (data.Length + 2 != schema.Columns.Count)
                        throw new Exception("Schema does not match file, please make sure your data matches the expected input.");
                    
                    // A line with a single field is not added as a row.
                    if (data.Length > 1)
                    {
                        DataRow row = schema.NewRow();
                        for (int i = 0; i < schema.Columns.Count - 2; i++)
                        {
                            Type type = schema.Columns[i].DataType;
                            // Dollar signs are removed before validation, and an empty numeric
                            // field becomes "0", so "$12.50" is checked as "12.50" and "" as 0.
                            string validateRow = data[i].Replace("$", string.Empty);

                            if (type == typeof(double) || type == typeof(int) || type == typeof(decimal))
                            {
                                if (validateRow == String.Empty)
                                {
                                    validateRow = "0";
                                }
                            }

                            if (ValidFormat(type, validateRow))
                            {
                                row[i] = validateRow;
                                // Success becomes 1 only on the first valid field and is never set
                                // back to 1 afterwards, so one invalid field anywhere in the row
                                // leaves it 0.
                                if (row.IsNull(masterColumn))
                                    row[masterColumn] = 1;
                            }
                            else
                            {
                                row[masterColumn] = 0;
                                // The Error column starts as DBNull, which concatenates as empty
                                // text, so each bad field appends text like " (abc : Invalid
                                // Format)".
                                row[errorColumn] = row[errorColumn] + " (" + validateRow + " : Invalid Format)";
                            }

                        }

                        schema.Rows.Add(row);
                    }

                    line = reader.ReadLine();

                    // About every 50 seconds the message loop is pumped, so the window stays
                    // responsive during a long read.
                    if(DateTime.Now.AddSeconds(-50) > updatedDate)
                    {
                        Application.DoEvents();
                        updatedDate = DateTime.Now;
                    }
                }
                reader.Close();
                fileInputStream.Close();

            }
            finally
            {           
                reader.Dispose();
                fileInputStream.Dispose();
                Cursor.Current = Cursors.Default;
            }

            return schema;
        }

        /// <summary>
        /// Determines if the incoming value can be converted to the given format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool ValidFormat(Type format, string value)
        {
            bool rValue = true;

            try
            {
                // A value is valid when Convert.ChangeType can produce the target type from the
                // text using the current culture; any exception counts as invalid.
                object conv = Convert.ChangeType(value, format);
                if (conv == null)
                {
                    rValue = false;
                }
            }
            catch
            {
                rValue = false;
            }

            return rValue;
        }
    }
}
