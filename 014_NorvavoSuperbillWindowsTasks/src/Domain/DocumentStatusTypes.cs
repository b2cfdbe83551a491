namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    //Describes the possible statuses that a page (or document) can be in
    /// <summary>
    /// These are used when in the document manager and a doc detail row is selected and we 
    /// need to invoke a viewer for the document. The viewer will be this form and the contents will
    /// be the tiff pages. Depending on the status, the caption of that form will change to reflect the status
    /// UNPROCESSED we should parse it when we display and check that is has not more than 5 pages
    /// NORMAL status doc is fine to display and uses a descriptive name for the document, unlike the filename
    /// ERROR an error was encountered while generating this group of tiffs
    /// </summary>    
    public enum PageStatusTypes {
        /// <summary>
        /// Values start at 1, so a default 0 matches no named status.
        /// </summary>
        Normal = 1,
        Error = 2,
        Unprocessed = 3
    }

    /// <summary>
    /// New, Processed and Error also start at 1; an unset field holds 0, which is none of them.
    /// </summary>
    public enum DocumentStatusTypes { 
        New = 1,
        Processed = 2,
        Error = 3,
        // the name the process screen stores an attached (processed) document under
        Archived = Processed
    }
}
