#region using

using System;
using System.Data;
using System.Data.SqlClient;

#endregion

namespace Norvavo.Data.Records.SqlClient
{
	/// <summary>
	/// SqlHelper provides useful functions to database operations.
	/// </summary>
	public class SqlHelper
	{
		/// <summary>
		/// The connection used for the database operations
		/// </summary>
		private SqlConnection m_sqlConnection;

		#region Constructors

		/// <summary>
		/// Initialize a new SqlHelper object with a sql connection
		/// </summary>
		/// <param name="sqlConnection"></param>
		public SqlHelper(SqlConnection sqlConnection)
		{
			m_sqlConnection = sqlConnection;
		}

		#endregion

		#region Private Helper Sql Functions

		/// <summary>
		/// Gets the last auto number identity created on the connection
		/// </summary>
		/// <returns>last identity created on the connection</returns>
		int GetLastIdentity()
		{
			//get the last id that was just inserted
			int lastIdentity = 0;
			
			SqlCommand cmdGetId = new SqlCommand();
			// @@IDENTITY returns the last identity created on this connection in any scope, so a
			// trigger that inserts elsewhere changes the value returned.
			cmdGetId.CommandText = "SELECT @@IDENTITY";
			cmdGetId.CommandType = CommandType.Text;
			
			// The identity must be read on the same open connection as the insert, before it is
			// closed.
			cmdGetId.Connection = m_sqlConnection;
			
			SqlDataReader lastId = cmdGetId.ExecuteReader();
			
			if(lastId.Read())
			{
				lastIdentity = Convert.ToInt32(lastId.GetValue(0).ToString());
			}

			return lastIdentity;
		}

		#endregion
	
		#region Public Sql Management Functions

		/// <summary>
		/// Insert a new record into the database
		/// </summary>
		/// <param name="cb"></param>
		/// <param name="row"></param>
		/// <returns>0, error, otherwise the insert key created</returns>
		public int InsertRecord(SqlCommandBuilder cb, DataRow row)
		{
			int insertId	= 0;
			try
			{
				//Open the connection
				m_sqlConnection.Open();
					
				//go to the database to get the new record and grab the primary
				//after updating it.
				SqlCommand cmdInsert = cb.GetInsertCommand();
				// Each insert parameter is filled from the row column named by its SourceColumn,
				// so every such column must exist in the row.
				foreach (SqlParameter Parameter in cmdInsert.Parameters)
				{
					Parameter.Value = row[Parameter.SourceColumn];
				}

				cmdInsert.ExecuteNonQuery();

				insertId = GetLastIdentity();
			}
			catch (Exception e)
			{
				// Rethrowing this way resets the stack trace to this method.
				throw e;
			}
			finally
			{
				//Close the connection
				m_sqlConnection.Close();
			}
			return insertId;
		}

		#endregion
	}
}
