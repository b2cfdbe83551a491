using System;
using System.Data;

namespace Norvavo.Windows.Forms {
	public static class AddressHelper {
		#region Error Messages

		/// <summary>
		/// With defaults gives "A 9-digit zip code is required for the specified address.";
		/// isPlural adds "es".
		/// </summary>
		public static string ToFourDigitExtensionError(string addressType = "specified", bool isPlural = false) {
			return string.Format("A 9-digit zip code is required for the {0} address{1}.", addressType, isPlural ? "es" : "");
		}

		#endregion

		#region Country Helpers

		public static bool IsCountry(DataRowView dataRowView, Country country, string columnName = "country") {
			return IsCountry(ToCountry(dataRowView, columnName), country);
		}

		public static bool IsCountry(DataRow dataRow, Country country, string columnName = "country") {
			return IsCountry(ToCountry(dataRow, columnName), country);
		}

		public static bool IsCountry(string text, Country country) {
			// Comparison ignores case and surrounding spaces; null or empty text is never a match.
			return !string.IsNullOrEmpty(text) && string.Compare(text.Trim(), ToCountry(country), true) == 0;
		}

		public static bool IsDomestic(string text) {
			// No country, the country list's "USA", or the name the address boxes give the US;
			// null (no row) is not domestic.
			return text != null && (text.Trim() == "" || string.Compare(text.Trim(), "USA", true) == 0 || IsCountry(text, Country.UnitedStates));
		}

		public static string ToCountry(Country country) {
			switch (country) {
				case Country.Canada:
					return "Canada";
				case Country.UnitedStates:
					// The name the address boxes give the country.
					return "United States of America";
				default:
					// Only Canada and the United States are mapped; any other Country throws,
					// including through the IsCountry overloads.
					throw new NotImplementedException(string.Format("'{0}' is not implemented", country.ToString()));
			}
		}

		public static string ToCountry(DataRow dataRow, string columnName = "country") {
			// A missing row, table or column, or a DBNull value, gives null instead of throwing; a
			// non-string value still throws on the cast.
			if (dataRow != null && dataRow.Table != null && dataRow.Table.Columns.Contains(columnName) && !Convert.IsDBNull(dataRow[columnName])) {
				return (string)dataRow[columnName];
			}
			return null;
		}

		public static string ToCountry(DataRowView dataRowView, string columnName = "country") {
			if (dataRowView != null && dataRowView.DataView != null && dataRowView.DataView.Table.Columns.Contains(columnName) && !Convert.IsDBNull(dataRowView[columnName])) {
				return (string)dataRowView[columnName];
			}
			return null;
		}

		#endregion
	}
}
