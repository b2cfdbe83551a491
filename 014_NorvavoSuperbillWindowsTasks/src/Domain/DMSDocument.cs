/*
 * Column names for a stored document record. Code refers to fields through these constants instead
 * of repeating the literal strings.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class DMSDocument
    {
        public const string DMSDocumentID = "DMSDocumentID";
        public const string DocumentLabelTypeID = "DocumentLabelTypeID";
        public const string DocumentName = "DocumentName";
        public const string DocumentStatusTypeID = "DocumentStatusTypeID";
        public const string DocumentTypeID = "DocumentTypeID";
        public const string Notes = "Notes";
        public const string Properties = "Properties";
        public const string PracticeID = "PracticeID";
        /// <summary>
        /// Names the column holding another document's ID, separate from the DMSDocumentID key.
        /// </summary>
        public const string OriginalDMSDocumentID = "OriginalDMSDocumentID";
        /// <summary>
        /// Column name for the record's timestamp value, kept apart from the created and modified
        /// audit columns below.
        /// </summary>
        public const string RecordTimeStamp = "RecordTimeStamp";
        public const string CreatedDate = "CreatedDate";
        public const string CreatedUserID = "CreatedUserID";
        public const string ModifiedDate = "ModifiedDate";
        public const string ModifiedUserID = "ModifiedUserID";
    }
}
