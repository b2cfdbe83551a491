#region using

using System;
using System.Data;

#endregion

namespace Norvavo.Data.Records
{
	/// <summary>
	///	Wrapper class around DataRow that provides a basic set
	///	of database record manipulation functions
	/// </summary>
	[Serializable]
	public abstract class RecordInfo
	{
		#region fields
		/// <summary>
		/// The DataRow connected with the record
		/// </summary>
		protected DataRow		_dataRow	 = null;

		/// <summary>
		/// The write capable DataSource connected with the record
		/// </summary>
		protected DataSet		_dataSource		= null;

		#endregion fields

		#region properties
		/// <summary>
		/// Get the DataSource associated with the record
		/// </summary>
		public DataSet DataSource { get { return _dataSource; } }

		/// <summary>
		/// Get or Set the DataRow associated with the record
		/// </summary>
		public DataRow DataRow { get { return _dataRow; } set { _dataRow = value; } }

		/// <summary>
		/// Generic access to the columns of the dataset
		/// </summary>
		public Object this[string columnName] 
		{ 
			get 
			{ 
				return _dataRow[columnName];
			}

			set
			{
				_dataRow[columnName] = value;
			}
		}

		#endregion properties

		#region constructors
		/// <summary>
		/// Initialize a RecordInfo based DataRow with a database source.  Only synchronous updates
		/// and inserts can occur with this initialization.
		/// </summary>
		public RecordInfo(System.Data.DataSet dataSource, System.Data.DataRow dataRow)
		{
			Initialize(dataSource, dataRow);
		}

		/// <summary>
		/// Initialize a RecordInfo based DataRow with a database source.  Only synchronous updates
		/// and inserts can occur with this initialization.
		/// </summary>
		public RecordInfo(System.Data.DataSet dataSource, string tableName, int tableRow)
		{
			DataRow dataRow = dataSource.Tables[tableName].Rows[tableRow];

			Initialize(dataSource, dataRow);
		}

		/// <summary>
		/// Initialize a RecordInfo based DataRow with a database source.  Only synchronous updates
		/// and inserts can occur with this initialization.
		/// </summary>
		public RecordInfo(System.Data.DataSet dataSource, int tableIndex, int tableRow)
		{
			DataRow dataRow = dataSource.Tables[tableIndex].Rows[tableRow];

			Initialize(dataSource, dataRow);
		}

		/// <summary>
		/// Common initialization between constructors
		/// </summary>
		/// <param name="dataSource"></param>
		/// <param name="dataRow"></param>
		private void Initialize(DataSet dataSource, DataRow dataRow)
		{
			_dataSource		= dataSource;
			_dataRow		= dataRow;
		}
		#endregion constructors

		/// <summary>
		/// Initialized invalid date time
		/// </summary>
		public static DateTime InvalidDateTime {get {return DateTime.MaxValue;}}

		/// <summary>
		/// Ivalid row ID
		/// </summary>
		public static int InvalidID { get { return -1; } }

		/// <summary>
		/// Get the string value associated with the specified column name.
		/// </summary>
		/// <param name="column">Name of column which data is requested.</param>
		/// <param name="defaultString">The string value to return if the requested column is null.</param>
		/// <returns>String value in the cell</returns>
		public string GetStringValue(string column, string defaultString)
		{
			return DataHelper.GetStringValue(_dataRow, column, defaultString);
		}

		/// <summary>
		/// Get the int value associated with the specified column name.
		/// </summary>
		/// <param name="column">Name of column which data is requested.</param>
		/// <param name="defaultInt">The int value to return if the requested column is null.</param>
		/// <returns>Int value in the cell</returns>
		public int GetIntValue(string column, int defaultInt)
		{
			return DataHelper.GetIntValue(_dataRow, column, defaultInt);
		}

		/// <summary>
		/// Get the bool value associated with the specified column name.
		/// </summary>
		/// <param name="column">Name of column which data is requested</param>
		/// <param name="defaultBool">The bool value to return if the requested column is null.</param>
		/// <returns>Bool value in the cell</returns>
		public bool GetBoolValue(string column, bool defaultBool)
		{
			return DataHelper.GetBoolValue(_dataRow, column, defaultBool);
		}

		/// <summary>
		/// Tests an object to determine if the object is null
		/// </summary>
		/// <param name="obj"></param>
		/// <returns>True, the object is null</returns>
		public bool IsNull(object obj)
		{
			// Only DBNull counts as null here; a CLR null returns false.
			return DBNull.Value == obj;
        }

        /// <summary>
        /// Tests to determine if the column in the row is null
        /// </summary>
        /// <param name="column">Column name to test</param>
        /// <returns>True, the value is null</returns>
        public bool IsNull(string column)
        {
            if (_dataRow == null)
            {
                // A record with no row reports every column as null.
                return true;
            }

            return IsNull(_dataRow[column]);
        }

		/// <summary>
		/// Set a string value in the specified column of the DataTable connected with this record
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public string SetStringValue(string text, string column)
		{
			if(null == _dataRow)
			{
				return "";
			}

			_dataRow[column] = text;
			// The value is read back from the row, so a null text returns an empty string.
			return GetStringValue(column, "");
		}

		/// <summary>
		/// Set a int value in the specified column of the DataTable connected with this record
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		public int SetIntValue(int number, string column)
		{
			if(null == _dataRow)
			{
				return 0;
			}

			_dataRow[column] = number;
			return GetIntValue(column, 0);
		}

		/// <summary>
		/// Set a bool value in the specified column of the DataTable connected with this record
		/// </summary>
		/// <param name="bValue"></param>
		/// <returns></returns>
		public bool SetBoolValue(bool bValue, string column)
		{
			if(null == _dataRow)
			{
				return false;
			}

			_dataRow[column] = bValue;
			return GetBoolValue(column, false);
		}

		#region "*"Value field helper methods

		/// <summary>
		/// Returns an address object initialized with the values in the datarow
		/// </summary>
		/// <param name="addressLine1Field"></param>
		/// <param name="addressLine2Field"></param>
		/// <param name="cityField"></param>
		/// <param name="stateField"></param>
		/// <param name="zipCodeField"></param>
		/// <param name="countryField"></param>
		/// <returns></returns>
		protected Address GetAddress(string addressLine1Field, 
									 string addressLine2Field, 
									 string cityField, 
									 string stateField, 
									 string zipCodeField,
									 string countryField)
		{
			// The Address constructor takes country before zip, so the argument order differs from
			// this method's parameter order.
			return new Address(GetStringValue(addressLine1Field, ""), 
							   GetStringValue(addressLine2Field, ""), 
							   GetStringValue(cityField, ""), 
							   GetStringValue(stateField, ""), 
							   GetStringValue(countryField, ""),
							   GetStringValue(zipCodeField, ""));
		}

		/// <summary>
		/// Sets the value of the row to the address
		/// </summary>
		/// <param name="address"></param>
		/// <param name="addressLine1Field"></param>
		/// <param name="addressLine2Field"></param>
		/// <param name="cityField"></param>
		/// <param name="stateField"></param>
		/// <param name="zipCodeField"></param>
		/// <param name="countryField"></param>
		/// <returns></returns>
		protected Address SetAddress(Address address,
									 string addressLine1Field,
									 string addressLine2Field,
									 string cityField,
									 string stateField,
									 string zipCodeField,
									 string countryField)
		{
			if (null == address)
			{
				SetStringValue(null, addressLine1Field);
				SetStringValue(null, addressLine2Field);
				SetStringValue(null, cityField);
				SetStringValue(null, stateField);
				SetStringValue(null, zipCodeField);
				SetStringValue(null, countryField);
			}
			else
			{
				SetStringValue(address.AddressLine1, addressLine1Field);
				SetStringValue(address.AddressLine2, addressLine2Field);
				SetStringValue(address.City, cityField);
				// State is written upper-cased because the Address getter returns it that way.
				SetStringValue(address.State, stateField);
				SetStringValue(address.ZipCode, zipCodeField);
				SetStringValue(address.Country, countryField);
			}

			return address;
		}

		/// <summary>
		/// Returns a full name object in the value of the row defined by the columns
		/// </summary>
		/// <param name="prefixField"></param>
		/// <param name="firstNameField"></param>
		/// <param name="middleNameField"></param>
		/// <param name="lastNameField"></param>
		/// <param name="suffixField"></param>
		/// <returns></returns>
		protected FullName GetFullName(string prefixField, string firstNameField, string middleNameField, string lastNameField, string suffixField)
		{
			return new FullName(GetStringValue(prefixField, ""), 
								GetStringValue(firstNameField, ""), 
								GetStringValue(middleNameField, ""), 
								GetStringValue(lastNameField, ""), 
								GetStringValue(suffixField, ""));
		}

		/// <summary>
		/// Sets the value of the row defined by the given fields to the passed FullName object
		/// </summary>
		/// <param name="fullName"></param>
		/// <param name="prefixField"></param>
		/// <param name="firstNameField"></param>
		/// <param name="middleNameField"></param>
		/// <param name="lastNameField"></param>
		/// <param name="suffixField"></param>
		/// <returns></returns>
		protected FullName SetFullName(FullName fullName,
									   string prefixField,
									   string firstNameField,
									   string middleNameField,
									   string lastNameField,
									   string suffixField)
		{
			if (null == fullName)
			{
				SetStringValue(null, prefixField);
				SetStringValue(null, firstNameField);
				SetStringValue(null, middleNameField);
				SetStringValue(null, lastNameField);
				SetStringValue(null, suffixField);
			}
			else
			{
				SetStringValue(fullName.Prefix, prefixField);
				SetStringValue(fullName.FirstName, firstNameField);
				SetStringValue(fullName.MiddleName, middleNameField);
				SetStringValue(fullName.LastName, lastNameField);
				SetStringValue(fullName.Suffix, suffixField);
			}

			return fullName;
		}

		/// <summary>
		/// Returns a phone number object with the value defined by the given field
		/// </summary>
		/// <param name="numberField"></param>
		/// <returns></returns>
		protected PhoneNumber GetPhoneNumber(string numberField)
		{
			return new PhoneNumber(GetStringValue(numberField, ""));
		}

		/// <summary>
		/// Returns a phone number object with the value of the number defined by numberField and the value of the extension defined by extensionField
		/// </summary>
		/// <param name="numberField"></param>
		/// <param name="extensionField"></param>
		/// <returns></returns>
		protected PhoneNumber GetPhoneNumber(string numberField, string extensionField)
		{
			return new PhoneNumber(GetStringValue(numberField, ""), GetStringValue(extensionField, ""));
		}

		/// <summary>
		/// Sets the value of the row defined by the given fields to the given phone number object
		/// </summary>
		/// <param name="phoneNumber"></param>
		/// <param name="numberField"></param>
		/// <param name="extensionField"></param>
		/// <returns></returns>
		protected PhoneNumber SetPhoneNumber(PhoneNumber phoneNumber, string numberField, string extensionField)
		{
			if (null == phoneNumber)
			{
				SetStringValue(null, numberField);
				SetStringValue(null, extensionField);
			}
			else
			{
				// Raw forms are stored, so formatting is reapplied on read.
				SetStringValue(phoneNumber.RawNumber, numberField);
				SetStringValue(phoneNumber.RawPhoneExtension, extensionField);
			}

			return phoneNumber;
		}

		/// <summary>
		/// Sets the value of the row defined by the given fields to the given phone number object
		/// </summary>
		/// <param name="phoneNumber"></param>
		/// <param name="numberField"></param>
		/// <returns></returns>
		protected PhoneNumber SetPhoneNumber(PhoneNumber phoneNumber, string numberField)
		{
			if (null == phoneNumber)
			{
				SetStringValue(null, numberField);
			}
			else
			{
				SetStringValue(phoneNumber.RawNumber, numberField);
			}

			return phoneNumber;
		}

		/// <summary>
		/// Returns an SSN object with the value of the SSN defined by the given field
		/// </summary>
		/// <param name="ssnStringField"></param>
		/// <returns></returns>
		protected SSN GetSSN(string ssnStringField)
		{
			return new SSN(GetStringValue(ssnStringField, ""));
		}

		/// <summary>
		/// Sets the value of the row defined by the given field to the given SSN object
		/// </summary>
		/// <param name="ssn"></param>
		/// <param name="ssnStringField"></param>
		/// <returns></returns>
		protected SSN SetSSN(SSN ssn, string ssnStringField)
		{
			if (null == ssn)
			{
				SetStringValue(null, ssnStringField);
			}
			else
			{
				// Only the digits are stored; dashes are added again by FormattedSSN.
				SetStringValue(ssn.RawNumber, ssnStringField);
			}

			return ssn;
		}
		#endregion
	}
}
