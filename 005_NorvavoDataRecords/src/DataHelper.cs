using System;
using System.Diagnostics;
using System.Data;

namespace Norvavo.Data.Records
{
	internal class DataHelper
	{
		public DataHelper()
		{
		}

		public static bool IsNull(object obj)
		{
			return DBNull.Value == obj;
		}

		/// <summary>
		/// Get the string value associated with the specified column name.
		/// </summary>
		/// <param name="column">Name of column which data is requested.</param>
		/// <param name="defaultString">The string value to return if the requested column is null.</param>
		/// <returns>String value in the cell</returns>
		public static string GetStringValue(DataRow row, string column, string defaultString)
		{
			return GetStringValue(row, column, defaultString, DataRowVersion.Current);
		}
    
		public static string GetStringValue(DataRow row, string column, string defaultString, DataRowVersion version)
		{
			if(null == row)
			{
				return defaultString;
			}

			object obj = row[column, version];
			if(typeof(string) == obj.GetType())
			{
				return (string) obj; ;
			}
			else
			{
				return defaultString;
			}
		}

		/// <summary>
		/// Get the int value associated with the specified column name.
		/// </summary>
		/// <param name="column">Name of column which data is requested.</param>
		/// <param name="defaultInt">The int value to return if the requested column is null.</param>
		/// <returns>Int value in the cell</returns>
		public static int GetIntValue(DataRow row, string column, int defaultInt)
		{
			return GetIntValue(row, column, defaultInt, DataRowVersion.Current);
		}

		/// <summary>
		/// Get the int value associated with the specified column name and row version.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="defaultInt"></param>
		/// <returns></returns>
		public static int GetIntValue(DataRow row, string column, int defaultInt, DataRowVersion version)
		{
			if(null == row)
			{
				return defaultInt;
			}

			object obj = row[column, version];
			if(typeof(int) == obj.GetType())
			{
				return (int) obj; ;
			}
			else
			{
				return defaultInt;
			}
		}

		/// <summary>
		/// Get the bool value associated with the specified column name.
		/// </summary>
		/// <param name="column">Name of column which data is requested</param>
		/// <param name="defaultBool">The bool value to return if the requested column is null.</param>
		/// <returns>Bool value in the cell</returns>
		public static bool GetBoolValue(DataRow row, string column, bool defaultBool)
		{
			return GetBoolValue(row, column, defaultBool, DataRowVersion.Current);
		}

		/// <summary>
		/// Get the bool value associated with the specified column name and row version.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="defaultBool"></param>
		/// <returns></returns>
		public static bool GetBoolValue(DataRow row, string column, bool defaultBool, DataRowVersion version)
		{
			if(null == row)
			{
				return defaultBool;
			}

			object obj = row[column, version];
			if(typeof(bool) == obj.GetType())
			{
				return (bool) obj; ;
			}
			else
			{
				return defaultBool;
			}
		}

		/// <summary>
		/// Get the DateTime value associated with the specified column name.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="defaultDateTime"></param>
		/// <returns></returns>
		public static DateTime GetDateValue(DataRow row, string column, DateTime defaultDateTime)
		{
			return GetDateValue(row, column, defaultDateTime, DataRowVersion.Current);
		}

		/// <summary>
		/// Get the DateTime value associated with the specified column name.
		/// </summary>
		/// <param name="column"></param>
		/// <param name="defaultDateTime"></param>
		/// <returns></returns>
		public static DateTime GetDateValue(DataRow row, string column, DateTime defaultDateTime, DataRowVersion version)
		{
			if(null == row)
			{
				return defaultDateTime;
			}

			object obj = row[column, version];
			if(typeof(DateTime) == obj.GetType())
			{
				return (DateTime) obj; ;
			}
			else
			{
				return defaultDateTime;
			}
		}

		/// <summary>
		/// Dump the contents of the dataset to the Trace
		/// </summary>
		/// <param name="ds"></param>
		public static void DumpDataSet(DataSet ds)
		{
#if TRACE
			Trace.Write("Content of dataset ");
			Trace.WriteLine(ds);	
#endif
			PrintDataSetDetails(ds);
		}

		/// <summary>
		/// Prints information about the contents of a dataset
		/// </summary>
		/// <param name="ds"></param>
		public static void PrintDataSetDetails(DataSet ds)
		{
#if TRACE
			Trace.Write("Total Number of tables: ");
			Trace.WriteLine(ds.Tables.Count);
			Trace.WriteLine("Tables Summary:");
			Trace.Indent();
#endif
			foreach (DataTable table in ds.Tables)
			{
				PrintTableDetails(table);
			}

#if TRACE
			Trace.Unindent();
#endif
		}

		/// <summary>
		/// Prints information about the columns and rows in a dataset table
		/// </summary>
		/// <param name="table"></param>
		public static void PrintTableDetails(DataTable table)
		{
#if TRACE	
			Trace.Write("Table Name: ");
			Trace.WriteLine(table.TableName);

			Trace.Write("Number of Columns: ");
			Trace.WriteLine(table.Columns.Count);

			Trace.Write("Number of Rows: ");
			Trace.WriteLine(table.Rows.Count);

			Trace.Indent();
			foreach(DataColumn column in table.Columns)
			{
				Trace.Write(column.ColumnName);
				Trace.Write("-\t");
			}

			Trace.WriteLine("");
			Trace.WriteLine("--------------------------------------------------------------------------------------------------------------------------------------------------");
#endif
			foreach(DataRow row in table.Rows)
			{
				PrintRowDetails(row);
			}

#if TRACE
			Trace.Unindent();
#endif
		}

		/// <summary>
		/// Prints the content of a DataRow
		/// </summary>
		/// <param name="row"></param>
		public static void PrintRowDetails(DataRow row)
		{
#if TRACE
			DataRowState state = row.RowState;
			switch(state)
			{
				case DataRowState.Added:
					Trace.Write("A - Current: ");
					PrintAllRowValues(row, DataRowVersion.Current);
					break;
					
				case DataRowState.Deleted:
					Trace.Write("D - Original: ");
					PrintAllRowValues(row, DataRowVersion.Original);
					break;
					
				case DataRowState.Detached:
					Trace.Write("Dt - Original: ");
					PrintAllRowValues(row, DataRowVersion.Original);
					break;
					
				case DataRowState.Modified:
					Trace.Write("M - Original: ");
					PrintAllRowValues(row, DataRowVersion.Original);
					Trace.Write("M - Current:  ");
					PrintAllRowValues(row, DataRowVersion.Current);
					break;
					
				case DataRowState.Unchanged:
					Trace.Write("U - Current:");
					PrintAllRowValues(row, DataRowVersion.Current);
					break;
					
			}
#endif
		}

		/// <summary>
		/// Prints the column values in a DataRow 
		/// </summary>
		/// <param name="row"></param>
		/// <param name="version"></param>
		public static void PrintAllRowValues(DataRow row, DataRowVersion version)
		{
#if TRACE
			int columnCount = row.Table.Columns.Count;
			for (int i = 0; i < columnCount; i++)
			{
				Trace.Write(row[i, version]);
				Trace.Write("\t");
			}
			Trace.WriteLine("");
#endif
		}
	}
}
