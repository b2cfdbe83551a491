/*
 * Column names for a row that links a stored document to a record of some type.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class DMSDocumentToRecordAssociation
    {
        public const string DMSDocumentID = "DMSDocumentID";
        public const string RecordID = "RecordID";
        public const string RecordTimeStamp = "RecordTimeStamp";
        /// <summary>
        /// Together with RecordID, this names which record the document is attached to.
        /// </summary>
        public const string RecordTypeID = "RecordTypeID";
        public const string CreatedDate = "CreatedDate";
        public const string CreatedUserID = "CreatedUserID";
        public const string ModifiedDate = "ModifiedDate";
        public const string ModifiedUserID = "ModifiedUserID";
    }
}
