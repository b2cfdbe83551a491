using System;
using System.Collections;

namespace Norvavo.Data.Records.SqlClient
{
	/// <summary>
	/// SqlString allows for a simple method for building Sql queries.  Multiple tables
	/// can be referenced and conditions can be added by "AddStringSqlCriteria" or "AddIntSqlCriteria"
	/// methods.  
	/// </summary>
	public class SqlString
	{
		public ArrayList Tables		{get {return m_tables;} set {m_tables = value;}}

		private ArrayList m_tables				= new ArrayList();
		private ArrayList m_joinExpressions		= new ArrayList();
		private ArrayList m_orFields			= new ArrayList();
		private ArrayList m_andCriteria			= new ArrayList();
		private ArrayList m_orCriteria			= new ArrayList();

		public string OrderByExpression		= "";
		public string SelectExpression		= "*";
		public string GroupByExpression		= "";

		/// <summary>
		/// Basic constructor
		/// </summary>
		public SqlString()
		{}

		/// <summary>
		/// Initialize with a table the SqlString
		/// </summary>
		public SqlString(string table)
		{
			m_tables.Add(table);
		}

		/// <summary>
		/// Add a table to the Sql string
		/// </summary>
		/// <param name="table"></param>
		public void AddTable(string table)
		{
			m_tables.Add(table);
		}

		/// <summary>
		/// Add a join to the SQL query.  The join type (left, outer, inner), the table,
		/// and the join criteria form the join expression.
		/// </summary>
		/// <param name="joinType"></param>
		/// <param name="table"></param>
		/// <param name="joinCriteria"></param>
		public void AddJoinExpression(string joinType, string table, string joinCriteria)
		{
			m_joinExpressions.Add(joinType+" JOIN "+table+" ON "+joinCriteria);
		}


		/// <summary>
		/// Add a criteria expression to the Sql query as it is.  The new part of the query
		/// will be ANDed to the existing constraints.
		/// </summary>
		/// <param name="criteria"></param>
		public void AddStringSqlCriteria(string criteria)
		{
			if (null != criteria && 0 < criteria.Length)
			{
				m_andCriteria.Add(criteria);
			}	
		}

		/// <summary>
		/// Add a criteria to the Sql query with a specific field, using a "LIKE" statement
		/// in the query.  The new part of the query will be ANDed to the existing constraints.
		/// </summary>
		/// <param name="criteria"></param>
		public void AddStringSqlCriteria(string criteria, string field)
		{
			if (null != criteria && null != field && 0 < criteria.Length)
			{
				// Single quotes are doubled so the search text stays inside the literal; the field
				// name is inserted unchanged.
				m_andCriteria.Add(field+" LIKE '%"+criteria.Replace("'", "''")+"%'");
			}	
		}

		/// <summary>
		/// Add a string SQL criteria to the Sql query in an ORed statement.  It uses
		/// using a "LIKE" statement in the query.  The new part of the query
		/// will be ORed to the existing constraints.
		/// </summary>
		/// <param name="criteria"></param>
		public void AddOrLikeSqlCriteria(string criteria)
		{
			//validate the incoming variable
			if (null != criteria && 0 < criteria.Length)
			{
				// Each entry holds only the LIKE part; it is combined with every field added by
				// AddOrField.
				m_orCriteria.Add(" LIKE '%"+criteria.Replace("'", "''")+"%' ");
			}	
		}

		/// <summary>
		/// Add a string SQL criteria to the Sql query to be "OR'ed" based on the specified field name
		/// </summary>
		/// <param name="field"></param>
		public void AddOrField(string field)
		{
			//validate the incoming variable
			if (null != field && 0 < field.Length)
			{
				m_orFields.Add(field);
			}
		}

		/// <summary>
		/// Add a criteria to the Sql query with a specific integer field.  
		/// The new part of the query
		/// will be ANDed to the existing constraints.
		/// </summary>
		/// <param name="criteria"></param>
		public void AddIntSqlCriteria(int criteria, string field)
		{
			// Zero and negative values add no criterion, so a default ID of 0 or -1 does not
			// filter.
			if (null != field && 0 < criteria)
			{
				m_andCriteria.Add(field+" = "+criteria);
			}	
		}

		/// <summary>
		/// Add a criteria to the Sql query with a specific integer field
		/// (with option to add the criteria, despite if the value is 0).  
		/// The new part of the query will be ANDed to the existing constraints.
		/// </summary>
		/// <param name="criteria"></param>
		public void AddIntSqlCriteria(int criteria, string field, bool optional)
		{
			if (optional || 0 < criteria)
			{
				if (null != field && 0 < criteria)
				{
					m_andCriteria.Add(field+" = "+criteria);
				}
				else if (null != field)
				{
					// With optional set, any value is added whether or not it is positive; without
					// it, only positive values are added.
					m_andCriteria.Add(field+" = "+criteria);
				}
			}	
		}

		/// <summary>
		/// Build the SQL select command using given "tables" (must have tabl1.field1 = table2.field2 in the openning table constraint)
		/// and the "criteria"
		/// </summary>
		/// <returns></returns>
		public string BuildSqlSelectCommand()
		{
			return
				"SELECT "+SelectExpression+
				" FROM "+
				BuildSqlCriteria()+
				BuildGroupByExpression()+
				BuildOrderByExpression();
		}

		public string BuildSqlCountCommand()
		{
			return
				"SELECT COUNT(*) FROM "+
				BuildSqlCriteria()+
				BuildGroupByExpression();
		}

		private string BuildGroupByExpression()
		{
			if (0 < GroupByExpression.Length)
			{
				return " GROUP BY "+GroupByExpression;
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Build the Order by
		/// </summary>
		private string BuildOrderByExpression()
		{
			if (0 < OrderByExpression.Length)
			{
				return " ORDER BY "+OrderByExpression;
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Build just the FROM section of the SQL select command (does not include the "FROM")
		/// </summary>
		/// <returns></returns>
		private string BuildSqlCriteria()
		{
			// Tables and joins come before the WHERE clause, so joins attach after the last table
			// in the list.
			return JoinTables()+JoinSqlCriteria();
		}

		/// <summary>
		/// Compiles the tables into the FROM section of the SELECT command.
		/// </summary>
		private string JoinTables()
		{
			string	tables = "";
			for(int i = 0; i < m_tables.Count; i++)
			{
				if (0 < i)
				{
					tables += ", ";
				}

				// Several tables are listed with commas, so the join condition between them must
				// appear in the criteria.
				tables += (string)m_tables[i] + ' ';
			}

			for(int i = 0; i < m_joinExpressions.Count; i++)
			{
				tables += " ";
				tables += (string)m_joinExpressions[i] + ' ';
			}

			return tables;
		}

		/// <summary>
		/// Compiles the WHERE clause of the SQL query based on the given criteria
		/// </summary>
		private string JoinSqlCriteria()
		{
			string andWhereClause = "";
			foreach(string criteria in m_andCriteria)
			{
				if(0 < andWhereClause.Length)
				{
					andWhereClause += " AND ";
				}

				andWhereClause += criteria;
			}

			string orWhereClause = "";
			if (m_orFields.Count > 0 && m_orCriteria.Count > 0)
			{
				foreach(string field in m_orFields)
				{
					// Every field is paired with every LIKE term: 2 fields and 3 terms give 6 ORed
					// tests.
					foreach(string criteria in m_orCriteria)
					{
						if(0 < orWhereClause.Length)
						{
							orWhereClause += " OR ";
						}

						orWhereClause += field+" "+criteria;
					}
				}
			}
			
			//puts the query all together
			string whereClause = "";
			if (0 < andWhereClause.Length)
			{
				whereClause = " WHERE "+andWhereClause;
			}

			if (0 < whereClause.Length)
			{
				if (0 < orWhereClause.Length)
				{
					// The OR group is parenthesised so it binds as one term against the AND
					// criteria.
					whereClause += " AND"+" ( "+orWhereClause+" ) ";
				}
			}
			else if (0 < orWhereClause.Length)
			{
				whereClause =  " WHERE "+orWhereClause;
			}

			return whereClause;
		}
	}
}
