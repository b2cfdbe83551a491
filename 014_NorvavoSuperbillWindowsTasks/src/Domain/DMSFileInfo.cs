/*
 * Column names for per-file information on a stored document, listed roughly alphabetically. There
 * are separate audit columns for the row and for the file itself.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class DMSFileInfo
    {
        public const string CreatedDate = "CreatedDate";
        public const string CreatedUserID = "CreatedUserID";
        public const string DMSDocumentID = "DMSDocumentID";
        public const string DMSFileInfoID = "DMSFileInfoID";
        /// <summary>
        /// A key column that is separate from DMSFileInfoID, the numeric ID.
        /// </summary>
        public const string DMSFileInfoKey = "DMSFileInfoKey";
        public const string Ext = "Ext";
        /// <summary>
        /// FileCreatedDate and FileModifiedDate describe the file, while CreatedDate and
        /// ModifiedDate describe the row.
        /// </summary>
        public const string FileCreatedDate = "FileCreatedDate";
        public const string FileModifiedDate = "FileModifiedDate";
        public const string FileName = "FileName";
        public const string MimeType = "MimeType";
        public const string ModifiedDate = "ModifiedDate";
        public const string ModifiedUserID = "ModifiedUserID";
        public const string Notes = "Notes";
        public const string OriginalFilename = "OriginalFilename";
        /// <summary>
        /// Holds a value of the kind that PageStatusType.GetPageStatusTypes lists under
        /// PageStatusTypeID.
        /// </summary>
        public const string PageStatusTypeID = "PageStatusTypeID";
        public const string RecordTimeStamp = "RecordTimeStamp";
        public const string SizeInBytes = "SizeInBytes";
        public const string SortOrder = "SortOrder";
        public const string UploaderUserID = "UploaderUserID";
        public const string ContentDescriptorId = "ContentDescriptorId";
    }
}
