using System.Data;
using System.Xml;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
	/// <summary>
	/// Used to filter out schema information from a DataSet and put it into a Xml file along
	/// with instructions to map back tag names to the faux column names
	/// </summary>
	public class DataSetCompressor
	{
		private XmlDocument _result = new XmlDocument();
		
		private Dictionary<string, string> _names = new Dictionary<string, string>();

		private int _lastNameValue = 0;

		public XmlDocument Key
		{
			get { return _result; }
		}

		public DataSetCompressor()
		{
			XmlElement key = _result.CreateElement("elementitems");
			_result.AppendChild(key);
		}

		public void Compress(System.Data.DataSet target)
		{
			target.DataSetName = GetValueForName(target.DataSetName);

			foreach (DataTable table in target.Tables)
			{
				table.TableName = GetValueForName(table.TableName);

				foreach (DataColumn column in table.Columns)
				{
					column.ColumnName = GetValueForName(column.ColumnName);
				}
			}
		}

		/// <summary>
		/// Names share one map across the dataset, tables and columns, so equal names always get
		/// the same short id, such as "e0" or "e1".
		/// </summary>
		private string GetValueForName(string name)
		{
			if (!_names.ContainsKey(name))
			{
				string mapName = string.Format("e{0}", _lastNameValue++);
				_names.Add(name, mapName);
				// Each name is recorded only once in the key document, which maps short ids back
				// to the original names.
				AppendNode(name, mapName);

				return mapName;
			}
			else
			{
				return _names[name];
			}
		}

		private void AppendNode(string name, string mapName)
		{
			XmlElement node = _result.CreateElement("elementitem");
			node.SetAttribute("name", name);
			node.SetAttribute("id", mapName);
			_result.DocumentElement.AppendChild(node);
		}
	}
}
