/*
 * Parameter key sets for several document tasks, dunning message settings and an appointment
 * printing wizard, grouped together. Key values are shared across classes where the names match.
 * Because some values differ in case, callers must use the constant from the class that matches
 * the task.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{

	/// <summary>
	/// Summary description for DocumentScanTaskParameters.
	/// </summary>
	public class DocumentScanTaskParameters
	{
		public const string PracticeID = "PracticeID";
		public const string AddMode = "AddMode";
		public const string RecordTypeID = "RecordTypeID";
		public const string RecordID = "RecordID";
	}

    /// <summary>
    /// Holds a single key for the URL of the dunning messages setting.
    /// </summary>
    public class DunningMessagesSettingParematers
    {
        public const string DunningMessagesSettingUrl = "DunningMessagesSettingUrl";
    }

    public class DocumentBrowserTaskParameters
    {
        public const string PracticeID = "PracticeID";
        public const string AttachToEncounter = "AttachToEncounter";
        /// <summary>
        /// The value is RecordId, with a lower-case d, while
        /// DocumentContainerPluginParameters.RecordID uses RecordID. The same member name therefore
        /// maps to different strings.
        /// </summary>
        public const string RecordID = "RecordId";
        public const string DocumentContainerPlugin = "DocumentContainerPlugin";
        public const string RecordType = "RecordType";
    }

    public class DocumentDetailTaskParameters
    {
        public const string PracticeID = "PracticeID";
        public const string AddMode = "AddMode";
        public const string EditMode = "EditMode";
        public const string RecordType = "RecordType";
        /// <summary>
        /// The value RecordId matches DocumentBrowserTaskParameters.RecordID.
        /// </summary>
        public const string RecordId = "RecordId";        
        public const string DMSDocumentId = "DMSDocumentId";
        public const string EditPermissions = "EditPermissions";
        public const string PageNumberToLoad = "PageNumberToLoad";
        public const string AttachToEncounter = "AttachToEncounter";
    }

    public class DocumentContainerPluginParameters
    {
        public const string RecordType = "RecordType";
        public const string RecordID = "RecordID";
        public const string PracticeID = "PracticeID";
    }

    /// <summary>
    /// Keys for moving a file, with its file and document info DataSets, page data and request
    /// info.
    /// </summary>
    public class DocumentTransferTaskParameters
    {
        public const string PracticeID = "PracticeID";
        public const string TransferMode = "TransferMode";
        public const string FileGuid = "FileGuid";
        public const string FilePath = "FilePath";
        public const string FileName = "FileName";
        public const string FileInfoDataSet = "FileInfoDataSet";
        public const string DocumentName = "DocumentName";
        public const string DocumentInfoDataSet = "DocumentInfoDataSet";
        public const string DocumentPages = "DocumentPages;";
        public const string FileRequestInfo = "FileRequestInfo";
    }

	/// <summary>
	/// Keys for practice and parameters passed to the appointment printing wizard.
	/// </summary>
	public class AppointmentPrintingWizardParameters
	{
		public const string PracticeID = "PracticeID";
		public const string Parameters = "Parameters";
	}

}
