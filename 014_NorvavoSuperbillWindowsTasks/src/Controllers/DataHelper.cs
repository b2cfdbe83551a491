/*
 * Static helpers for ADO.NET tables. They add columns only when missing, give non-nullable columns
 * type defaults, and build lookup views with a "none" row first. Most of the class builds
 * DataColumn expression strings for names, phones and addresses, wrapping each part in an IIF that
 * drops null or empty values. It also runs a service call under a wait cursor and sends the
 * response or exception to callbacks or to ExceptionHandler.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Xml;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls.Forms;
using Norvavo.Superbill.Exceptions;

using System.Linq.Expressions;
using System.Data;


namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
	public static class DataHelper
	{
		public const string SeparatorDashes = "--------------------------";

		public static readonly DateTime MinSqlDate = new DateTime(1753, 01, 01);

		/// <summary>
		/// An existing column of that name is left as is, type included, so a repeated call does
		/// not throw DuplicateNameException.
		/// </summary>
		public static void AddColumn(DataTable table, string column, Type type)
		{
			if (!table.Columns.Contains(column))
			{
				table.Columns.Add(column, type);
			}
		}

		public static void AddExpressionColumn(DataTable table, string column, Type type, string expression)
		{
			if (!table.Columns.Contains(column))
			{
				table.Columns.Add(column, type, expression);
			}
		}

		/// <summary>
		/// Shows trueString where sourceColumn equals 1, otherwise falseString; e.g. sourceColumn
		/// "Active" with the defaults gives IIF(Active = 1,'Yes','No'). Both labels go verbatim
		/// inside single quotes, and nothing is added when the source column is absent.
		/// </summary>
		public static void AddBooleanExpression(DataTable table, string newColumn, string sourceColumn, string trueString, string falseString)
		{
			if (!table.Columns.Contains(sourceColumn))
			{
				return;
			}

			AddExpressionColumn(table, newColumn, typeof(string),
				string.Format("IIF({0} = 1,'{1}','{2}')",
				sourceColumn, trueString, falseString));
		}

		public static void AddBooleanExpression(DataTable table, string newColumn, string sourceColumn)
		{
			AddBooleanExpression(table, newColumn, sourceColumn, "Yes", "No");
		}

		/// <summary>
		/// Each column that rejects DBNull, is not auto-increment and has no default gets its
		/// type's empty value, so NewRow rows can be added without filling it. Only string, bool,
		/// int, DateTime and decimal are handled. A DateTime default is the time this method runs,
		/// not row creation time.
		/// </summary>
		public static void SetNotNullableDefaults(this DataTable table)
		{
			if (table == null)
			{
				return;
			}

			foreach (DataColumn column in table.Columns)
			{
				if (!column.AllowDBNull 
					&& !column.AutoIncrement 
					&& column.DefaultValue == DBNull.Value)
				{
					if (column.DataType == typeof(string))
					{
						column.DefaultValue = "";
					}
					else if (column.DataType == typeof(bool))
					{
						column.DefaultValue = false;
					}
					else if (column.DataType == typeof(int))
					{
						column.DefaultValue = 0;
					}
					else if (column.DataType == typeof(DateTime))
					{
						column.DefaultValue = DateTime.Now;
					}
					else if (column.DataType == typeof(decimal))
					{
						column.DefaultValue = 0.0M;
					}
				}
			}
		}

		public static DataView AddNoneRecord(DataTable referenceTable, string descriptionColumn, string idColumn, string orderColumn, string noneDescription)
		{
			return AddNoneRecord(referenceTable, descriptionColumn, idColumn, orderColumn, noneDescription, DBNull.Value);
		}

		public static DataView AddNoneRecord(DataTable referenceTable, string descriptionColumn, string idColumn, string orderColumn, string noneDescription, object idValue)
		{
			Dictionary<string, object> presetValues = new Dictionary<string, object>();
			presetValues.Add(idColumn, idValue);

			return AddNoneRecord(referenceTable, descriptionColumn, presetValues, orderColumn, noneDescription);
		}

		public static DataView AddNoneRecord(DataTable referenceTable, string descriptionColumn, Dictionary<string, object> presetColumns, string orderColumn, string noneDescription)
		{
			List<string> additionalSortColumns = new List<string>();
			additionalSortColumns.Add(descriptionColumn);

			return AddNoneRecord(referenceTable, descriptionColumn,
				presetColumns, orderColumn, noneDescription, additionalSortColumns);
		}

		/// <summary>
		/// Works on a copy, so the reference table is unchanged. Existing rows get order 1 and the
		/// added row 0, so with "Order" and "Description" the sort "Order, Description" puts the
		/// none row first. orderColumn must not already exist, or Add throws.
		/// </summary>
		public static DataView AddNoneRecord(DataTable referenceTable, string descriptionColumn, Dictionary<string, object> presetColumns, string orderColumn, string noneDescription, List<string> additionalSortColumns)
		{
			DataTable copy = referenceTable.Copy();

			// Preset columns may receive DBNull in the none row, so the copy lifts their non-null
			// rule.
			foreach (string column in presetColumns.Keys)
			{
				copy.Columns[column].AllowDBNull = true;
			}

			copy.Columns.Add(orderColumn, typeof(int));

			foreach (DataRow copyRow in copy.Rows)
			{
				copyRow[orderColumn] = 1;
			}

			// Other non-nullable columns without a default make Rows.Add throw, since the new row
			// leaves them DBNull; SetNotNullableDefaults can prepare them.
			DataRow newRow = copy.NewRow();
			newRow[descriptionColumn] = noneDescription;

			foreach (string column in presetColumns.Keys)
			{
				newRow[column] = presetColumns[column] == null ? DBNull.Value : presetColumns[column];
			}

			newRow[orderColumn] = 0;

			copy.Rows.Add(newRow);

			DataView view = new DataView(copy);

			StringBuilder sortString = new StringBuilder();
			sortString.Append(orderColumn);

			foreach (string addColumn in additionalSortColumns)
			{
				sortString.AppendFormat(", {0}", addColumn);
			}

			view.Sort = sortString.ToString();

			return view;
		}

		public static DataView AddNoneRecord(DataTable referenceTable, string descriptionColumn, string idColumn, string noneDescription)
		{
			return AddNoneRecord(referenceTable, descriptionColumn, idColumn, "Order", noneDescription);
		}

		// Returns "Prefix + ' ' + FirstName + ' ' +  MiddleName + ' ' + LastName + ' ' + Suffix"
		public static string NameExpression
		{
			get { return GetNameExpression(""); }
		}

		// Returns "(LastName + Suffix) + ', ' + Prefix + FirstName + MiddleName"
		public static string ProperNameExpression
		{
			get { return GetProperNameExpression(""); }
		}

		// For instance: prefix "Doctor_" results in:
		// returns "Doctor_Prefix + ' ' + Doctor_FirstName + ' ' +  Doctor_MiddleName + ' ' + Doctor_LastName + ' ' + Doctor_Suffix"
		public static string PrefixedNameExpression(string prefix)
		{
			return GetNameExpression(prefix);
		}
		
		// Returns "Prefix + ' ' + FirstName + ' ' +  MiddleName + ' ' + LastName + ' ' + Suffix + ', ' + Degree"
		public static string DoctorNameExpression
		{
			get { return GetDoctorNameExpression(""); }
		}

		// For instance: prefix "Doctor_" results in:
		// returns "Doctor_Prefix + ' ' + Doctor_FirstName + ' ' +  Doctor_MiddleName + ' ' + Doctor_LastName + ' ' + Doctor_Suffix + ', ' + Doctor_Degree"
		public static string PrefixedDoctorNameExpression(string prefix)
		{
			return GetDoctorNameExpression(prefix);
		}

		/// <summary>
		/// GetFieldExpression gives each non-empty part one trailing space, so missing parts leave
		/// no double spaces but the result ends in a space: FirstName "Ann", LastName "Lee", rest
		/// empty gives "Ann Lee ".
		/// </summary>
		private static string GetNameExpression(string prefix)
		{
			string format = GetFieldExpression(prefix + "Prefix") + " + ";
			format += GetFieldExpression(prefix + "FirstName") + " + ";
			format += GetFieldExpression(prefix + "MiddleName") + " + ";
			format += GetFieldExpression(prefix + "LastName") + " + ";
			format += GetFieldExpression(prefix + "Suffix");

			return format;
		}

		/// <summary>
		/// The comma appears only when LastName is neither null nor empty. Example: LastName "Lee",
		/// Suffix "Jr", FirstName "Ann" gives "Lee Jr, Ann ".
		/// </summary>
		private static string GetProperNameExpression(string prefix)
		{
			string format = "";
			format += "TRIM(" + GetFieldExpression(prefix + "LastName") + " + ";
			format += GetFieldExpression(prefix + "Suffix") + ") "; // note that we're using TRIM and giving FirstName and MiddleName trailing spaces
			format += " + IIF((LEN(" + prefix + "LastName) = 0) OR (ISNULL(" + prefix + "LastName,'_x_') = '_x_'), '', ', ') + ";
			format += GetFieldExpression(prefix + "Prefix") + " + ";
			format += GetFieldExpression(prefix + "FirstName") + " + ";
			format += GetFieldExpression(prefix + "MiddleName");

			return format;
		}

		/// <summary>
		/// LastName gets no trailing space and Suffix a leading one, and the degree follows ", "
		/// only when present: FirstName "Ann", LastName "Lee", Degree "MD" gives "Ann Lee, MD".
		/// </summary>
		private static string GetDoctorNameExpression(string prefix)
		{
			StringBuilder format = new StringBuilder(500);

			format.Append(GetFieldExpression(prefix + "Prefix"));
			format.Append(" + ");
			format.Append(GetFieldExpression(prefix + "FirstName"));
			format.Append(" + ");
			format.Append(GetFieldExpression(prefix + "MiddleName"));
			format.Append(" + ");
			format.Append(GetFieldExpressionWithNoSpace(prefix + "LastName"));
			format.Append(" + ");
			format.Append(GetFieldExpressionWithPrefixedSpace(prefix + "Suffix"));
			format.Append(" + ");
			format.Append("IIF((LEN(" + prefix + "Degree) = 0) OR (ISNULL(" + prefix + "Degree,'_x_') = '_x_'), '', ', ' + " + prefix + "Degree)");

			return format.ToString();
		}

		// Returns "'(' + SUBSTRING(Phone, 1, 3) + ') ' + SUBSTRING (Phone, 4, 3) + '-' + SUBSTRING (Phone, 7, 10) + IIF((LEN(PhoneExt) = 0) OR (ISNULL(PhoneExt,'_x_') = '_x_'), '', ' x' + PhoneExt))"
		public static string PhoneExpression
		{
			get { return GetPhoneExpression(""); }
		}

		// For instance: prefix "Office_" results in:
		// returns "'(' + SUBSTRING(Office_Phone, 1, 3) + ') ' + SUBSTRING (Office_Phone, 4, 3) + '-' + SUBSTRING (Office_Phone, 7, 10) + IIF((LEN(Office_PhoneExt) = 0) OR (ISNULL(Office_PhoneExt,'_x_') = '_x_'), '', ' x' + Office_PhoneExt))"
		public static string PrefixedPhoneExpression(string prefix)
		{
			return GetPhoneExpression(prefix);
		}

		/// <summary>
		/// Cuts the number at fixed positions, so it expects bare digits: characters 1-3, 4-6, then
		/// from the 7th on. Phone "5551234567" with PhoneExt "12" gives "(555) 123-4567 x12"; an
		/// empty extension adds nothing.
		/// </summary>
		private static string GetPhoneExpression(string prefix)
		{
			string format = "";
			string phoneField = prefix + "Phone";
			string phoneExtField = prefix + "PhoneExt";

			format += "'(' + SUBSTRING(" + phoneField + ", 1, 3) + ') '";
			format += "+ SUBSTRING (" + phoneField + ", 4, 3) + '-' + SUBSTRING (" + phoneField + ", 7, 10)";
			format += "+ IIF((LEN(" + phoneExtField + ") = 0) OR (ISNULL(" + phoneExtField + ",'_x_') = '_x_'), '', ' x' + " + phoneExtField + ")";

			return format;
		}

		// Returns "AddressLine1 + ' ' + AddressLine2 + ', ' + City + ', ' + State + ' ' + ZipCode"
		public static string AddressExpression
		{
			get { return GetAddressExpression(""); }
		}

		// Precedence is a string even though it is displaying an int
		// the logic is Active = false or Expires = true -> N/A if the precedence to 
		// 'Active' we show the number
		public static string GetInsurancePolicyPrecedenceExpression()
		{
			// The current time is written into the expression as text when it is built, so the
			// cutoff stays fixed at that moment. Inactive rows or rows ending before it show
			// 'N/A'.
			return "IIF(Active = 0 OR PolicyEndDate < '" + DateTime.Now.ToString() + "', 'N/A', DisplayedPrecedence)";
		}

		public static string GetInsurancePolicyDisplayExpression()
		{
			return String.Format("{0} + ' - ' + {1}", "InsuranceCompanyName", "PlanName");
		}

		// For instance: prefix "Office_" results in:
		// returns "TRIM(Office_AddressLine1 + ' ' + Office_AddressLine2 + ', ' + Office_City + ', ' + Office_State + ' ' + Office_ZipCode)"
		public static string PrefixedAddressExpression(string prefix)
		{
			return GetAddressExpression(prefix);
		}	

		private static string GetAddressExpression(string prefix)
		{        
			StringBuilder format = new StringBuilder();
			format.Append("TRIM(");
			format.Append(GetFieldExpressionWithNoSpace(prefix + "AddressLine1") + " + ");
			format.Append("' '+");
			format.Append(GetFieldExpressionWithNoSpace(prefix + "AddressLine2") + " + ");
			format.Append("', ' +");
			format.Append(GetFieldExpressionWithNoSpace(prefix + "City") + " + ");
			format.Append("', ' +");
			format.Append(GetFieldExpressionWithNoSpace(prefix + "State") + " + ");
			format.Append("' ' +");
			format.Append(GetFieldExpressionWithNoSpace(prefix + "ZipCode"));
			format.Append(")");

			// Separators are added whether or not their parts exist, so an all-empty address trims
			// to ", ," (three characters), which the LEN check below blanks. An empty AddressLine2
			// leaves a space before its comma: "1 Main St , Springfield, IL 62701".
			string line = format.ToString();
			// if the length of the addresslines is less than 4 then don't display
			line = "IIF(LEN(" + line + ") < 4, '', " + line + ")";

			return line;
		}

		/// <summary>
		/// Empty when the field is null (ISNULL then yields '_x_') or has length 0, else the field
		/// plus a space; a value of exactly '_x_' also counts as empty.
		/// </summary>
		private static string GetFieldExpression(string field)
		{            
			return "IIF((LEN(" + field + ") = 0) OR (ISNULL(" + field + ",'_x_') = '_x_'), ''," + field + " + ' ')";
		}

		private static string GetFieldExpressionWithNoSpace(string field)
		{
			return "IIF((LEN(" + field + ") = 0) OR (ISNULL(" + field + ",'_x_') = '_x_'), ''," + field + ")";
		}

		private static string GetFieldExpressionWithPrefixedSpace(string field)
		{
			return "IIF((LEN(" + field + ") = 0) OR (ISNULL(" + field + ",'_x_') = '_x_'), '',' ' + " + field + ")";
		}

		public static void EnsureNameAvailable(DataView view)
		{
			EnsureNameAvailable(view, "Name", NameExpression);
		}

		/// <summary>
		/// The column goes on the view's underlying table, so every view on it sees the column. An
		/// existing column of that name is kept whatever its expression.
		/// </summary>
		public static void EnsureNameAvailable(DataView view, string columnName, string expression)
		{
			DataTable table = view.Table;

			if (!table.Columns.Contains(columnName))
			{
				table.Columns.Add(columnName, typeof(string), expression);
			}
		}

		/// <summary>
		/// Converts only decimals bound to string; "N2" uses current-culture grouping, e.g. 1234.5
		/// becomes "1,234.50" under en-US.
		/// </summary>
		public static void DecimalPlaces_Format(object sender, ConvertEventArgs e)
		{
			if (e.DesiredType != typeof(string) || e.Value.GetType() != typeof(decimal))
			{
				return;
			}

			decimal amount = (decimal)e.Value;
			e.Value = amount.ToString("N2");
		}

		public static void CurrencyDecimalPlaces_Format(object sender, ConvertEventArgs e)
		{
			if (e.DesiredType != typeof(string) || e.Value.GetType() != typeof(decimal))
			{
				return;
			}

			decimal amount = (decimal)e.Value;
			e.Value = amount.ToString("C");
		}

		/// <summary>
		/// Given a dataset containing column-definition information
		/// in xml from the FETCH method returns a new DataTable
		/// </summary>
		public static DataTable CreateDataTableFromColumnData(DataSet columnData)
		{
			// Null input returns null. Otherwise each field attribute of a column element under a
			// columns element becomes a string column, with no rows.
			DataTable results = null;

			if (columnData != null)
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(columnData.GetXml());

				results = new DataTable();
				foreach (XmlElement element in doc.SelectNodes("//columns/column"))
				{
					results.Columns.Add(new DataColumn(element.GetAttribute("field")));
				}
			}
			return results;
		}

		public static DataTable CreateReferenceDataTable<T>(IDictionary<T, string> values)
		{
			return CreateReferenceDataTable<T>("ReferenceData", "Value", "Display", values);
		}

		public static DataTable CreateReferenceDataTable<T>(string tableName, string valueColumnName, string displayColumnName, IDictionary<T, string> values)
		{
			DataTable table = new DataTable(tableName);
			table.Columns.Add(valueColumnName, typeof(T));
			table.Columns.Add(displayColumnName, typeof(string));
			
			DataRow row;
			
			foreach (T key in values.Keys)
			{
				row = table.NewRow();
				row[valueColumnName] = key;
				row[displayColumnName] = values[key];
				table.Rows.Add(row);
			}

			return table;
		}

		/// <summary>
		/// Inside DataHelper the name Func resolves to this nested delegate, so ExecuteRemoteCall
		/// takes it rather than System.Func.
		/// </summary>
		public delegate TResult Func<out TResult>();

		public static void ExecuteRemoteCall<T>(Func<T> func, Action<T> onSuccess)
			where T : ServiceResponse
		{
			ExecuteRemoteCall<T>(func, onSuccess, null, null);
		}

		/// <summary>
		/// func runs synchronously under the wait cursor. On success the result goes to onSuccess,
		/// or nowhere if that is null. On failure it goes to onFailure, else
		/// HandleServiceResponseError. Exceptions from func or any callback go to onException, else
		/// HandleException; a null response lands there too, since reading Success throws.
		/// </summary>
		public static void ExecuteRemoteCall<T>(Func<T> func, Action<T> onSuccess, Action<T> onFailure, Action<Exception> onException)
			where T : ServiceResponse
		{
			using (new Norvavo.Windows.Forms.CursorScope(Cursors.WaitCursor))
			{
				try
				{
					T results = func();

					if (results.Success && onSuccess != null)
					{
						onSuccess(results);
					}
					else if (!results.Success)
					{
						if (onFailure != null)
						{
							onFailure(results);
						}
						else
						{
							ExceptionHandler.HandleServiceResponseError(results, "", false);
						}
					}
				}
				catch (Exception ex)
				{
					if (onException != null)
					{
						onException(ex as Exception);
					}
					else
					{
						ExceptionHandler.HandleException(ex);
					}
				}
			}
		}
	}
}
