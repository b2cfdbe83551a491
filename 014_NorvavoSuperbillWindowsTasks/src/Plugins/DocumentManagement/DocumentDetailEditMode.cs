namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
    /// <summary>
    /// Explicit values start at 1, so 0 is not a valid type.
    /// </summary>
    public enum DocumentType
    {
        Scan = 1,
        File = 2,
        Report = 3
    }

    public enum DocumentDetailEditMode
    {
        Edit,
        Add
    }

    public enum DocumentDetailAddMode
    {
        Attached,
        Unattached,
        // the names the detail and scan tasks read Attached by (a document added to a record's list)
        AttachingDocument = Attached,
        FromList = Attached
    }

    /// <summary>
    /// Uploads split into new and existing documents so the transfer can tell whether to add a
    /// record or replace one.
    /// </summary>
    public enum DocumentTransferMode
    {
        Download,
        UploadNewDocument,
        UploadExistingDocument,
        // the name the transfer task reads Download by
        DownloadOriginalDocument = Download
    }
}
