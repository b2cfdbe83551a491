/*
 * Gathers string constants whose values match their own names, so names such as DMSDocumentID can
 * be written once and checked by the compiler instead of being typed as separate string literals.
 */
namespace Norvavo.Superbill.DocumentManagementServer.Client.Enumeration
{
	public class DMSDocument
	{
		public const string DMSDocumentID="DMSDocumentID";
		public const string DocumentLabelTypeID="DocumentLabelTypeID";
		public const string DocumentName="DocumentName";
		public const string DocumentStatusTypeID="DocumentStatusTypeID";
		public const string DocumentTypeID="DocumentTypeID";
		public const string Notes="Notes";
		public const string Properties="Properties";
		public const string OriginalDMSDocumentID="OriginalDMSDocumentID";
		public const string RecordTimeStamp="RecordTimeStamp";
		public const string CreatedDate="CreatedDate";
		public const string CreatedUserID="CreatedUserID";
		public const string ModifiedDate="ModifiedDate";
		public const string ModifiedUserID="ModifiedUserID";


		/// <summary>
		/// The class holds only constants, which are reached through the type name, so this
		/// constructor does nothing and no instance is needed.
		/// </summary>
		public DMSDocument()
		{

		}
	}
}
