using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// Tables' helpers called on a table, as the encounter save does.
	/// </summary>
	public static class TableExtensions
	{
		public static void SetUnspecifiedTimezone(this DataTable table)
		{
			Tables.SetUnspecifiedTimezone(table);
		}
	}
}
