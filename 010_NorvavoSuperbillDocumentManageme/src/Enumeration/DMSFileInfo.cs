/*
 * Holds the column names of a file-information record as string constants, so code can index
 * DataRow fields by name instead of by repeated literals. PrepareDataForSave writes the Ext,
 * MimeType, SizeInBytes, OriginalFilename, FileCreatedDate and FileModifiedDate columns through
 * these names.
 */
namespace Norvavo.Superbill.DocumentManagementServer.Client.Enumeration
{
	public class DMSFileInfo
	{
		#region Constants
		public const string CreatedDate = "CreatedDate";
		public const string CreatedUserID = "CreatedUserID";
		public const string DMSDocumentID = "DMSDocumentID";
		public const string DMSFileInfoID = "DMSFileInfoID";
		public const string DMSFileInfoKey = "DMSFileInfoKey";
		/// <summary>
		/// PrepareDataForSave stores the extension without its leading dot, for example "pdf" for
		/// report.pdf, and stores an empty string when the file has no extension.
		/// </summary>
		public const string Ext = "Ext";
		public const string FileCreatedDate = "FileCreatedDate";
		public const string FileModifiedDate = "FileModifiedDate";
		public const string FileName = "FileName";
		public const string MimeType = "MimeType";
		public const string ModifiedDate = "ModifiedDate";
		public const string ModifiedUserID = "ModifiedUserID";
		public const string Notes = "Notes";
		public const string OriginalFilename = "OriginalFilename";
		public const string PageStatusTypeID = "PageStatusTypeID";
		public const string RecordTimeStamp = "RecordTimeStamp";
		/// <summary>
		/// PrepareDataForSave fills this from the length of the file on disk.
		/// </summary>
		public const string SizeInBytes = "SizeInBytes";
		public const string SortOrder = "SortOrder";
		public const string UploaderUserID = "UploaderUserID";
		public const string ContentDescriptorId = "ContentDescriptorId";
		public const string PageCount = "PageCount";
		#endregion
	}
}
