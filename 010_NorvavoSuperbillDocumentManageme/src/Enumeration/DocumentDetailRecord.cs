/*
 * Names the tables of a document-detail DataSet. PrepareDataForSave edits the first row of the
 * FileInfo table.
 */
namespace Norvavo.Superbill.DocumentManagementServer.Client.Enumeration
{
	public class DocumentDetailRecord
	{
		#region Constants
		public const string DocumentInfo = "Document";
		public const string FileInfo = "DocumentFileInfo";
		#endregion
	}
}
