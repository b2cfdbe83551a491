#region using


#endregion

namespace Norvavo.Data.Records
{
	/// <summary>
	/// TableInfo holds all the sql that is needed to grab certain infomation 
	/// from the database ( Data Record Key, Empty Record SQL, and JOIN expression )
	/// </summary>
	public class TableInfo
	{
		/// <summary>
		/// holds the name of the database table
		/// </summary>
		private string _tableName;
		
		/// <summary>
		/// Holds the primary key of the database table
		/// </summary>
		private string _primaryKeyColumn;

		/// <summary>
		/// Holds the "empty" recordset sql for the table
		/// </summary>
		private string _emptyRecordSQL;

		/// <summary>
		/// Holds the join clause that is needed in the constraint of the select command
		/// </summary>
		private string _joinExpressionSQL;

		/// <summary>
		/// Holds the SQL string that select records from this table
		/// </summary>
		private string _selectSQL;

		/// <summary>
		/// Prevent creation without parameters
		/// </summary>
		private TableInfo(){}
		
		/// <summary>
		/// Intilializes the tableinfo object with all the parameters
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="primaryKeyColumn"></param>
		/// <param name="emptyRecordSQL"></param>
		/// <param name="selectSQL"></param>
		/// <param name="joinExpressionSQL"></param>
		public TableInfo(string tableName, string primaryKeyColumn, string emptyRecordSQL, string selectSQL, string joinExpressionSQL)
		{
			_tableName			= tableName;
			_primaryKeyColumn	= primaryKeyColumn;
			_emptyRecordSQL		= emptyRecordSQL;
			_selectSQL			= selectSQL;
			_joinExpressionSQL	= joinExpressionSQL;
		}

		/// <summary>
		/// When the select statment and the join expression are not required then use this constructor
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="primaryKeyColumn"></param>
		public TableInfo(string tableName, string primaryKeyColumn)
		{
			_tableName			= tableName;
			_primaryKeyColumn	= primaryKeyColumn;
			// These SQL parts stay null with this constructor, so callers must check them before
			// use.
			_emptyRecordSQL		= null;
			_selectSQL			= null;
			_joinExpressionSQL	= null;
		}

		/// <summary>
		/// returns the database table name
		/// </summary>
		public string TableName {get {return _tableName;}}

		/// <summary>
		/// returns the primary key field name for the table
		/// </summary>
		public string PrimaryKeyColumn {get {return _primaryKeyColumn;}}

		/// <summary>
		/// returns the select statement to get an empty recordset
		/// </summary>
		public string EmptyRecordSQL {get {return _emptyRecordSQL;}}

		/// <summary>
		/// returns the constraint for the table to use in a JOIN
		/// </summary>
		public string JoinExpressioinSQL {get {return _joinExpressionSQL;}}
	}
}
