/*
 * Runs a four-step print wizard for one stored document. The wizard control raises start, cancel,
 * confirm and step-change events, and the task answers them. On start, the page rows are filtered
 * by page status or by a typed page range. The matching files are then gathered in one of two
 * ways: if the caller passed a list of file requests, their target paths are reused; otherwise
 * every file is downloaded to a temp path, and the completion event prints. Both routes fill
 * _pagePaths and _pageInfo, which PrintDocument reads, so they must be filled before printing
 * starts.
 */
using System;
using System.Text;
using System.Data;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using System.Xml;

using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;

using Leadtools;
using Leadtools.Codecs;

using Norvavo.Superbill.Exceptions;

using ClaimRejectionCodeSupport;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
    [TaskName("Document Printing Wizard")]
    [SoftwareFeatureRestriction(SoftwareFeature.DocumentManagementServer)]
    public class DocumentPrintingWizardTask : GenericTaskController
    {
        #region Member Declarations ------------------------------------------------------------

        /// <summary>
        /// Keys read from GeneralParameters. The document ID is required; the detail DataSet and
        /// page file list are optional and, when present, must have the right type.
        /// </summary>
        public const string ParameterDMSDocumentID = "DMSDocumentID";
        public const string ParameterDocumentDetailDataSet = "DocumentDetailDataSet";
        public const string ParameterDocumentPageFiles = "DocumentFiles";


        /// <summary>
        /// Becomes the task's _control in InitControls; all wizard steps, options and progress
        /// displays go through it.
        /// </summary>
        private DocumentPrintingWizardControl _wizardControl = new DocumentPrintingWizardControl();

        private DMSClient _dmsClient = new DMSClient();
        /// <summary>
        /// Raises its progress and completion events from outside the UI thread, which is why their
        /// handlers marshal through Invoke.
        /// </summary>
        private DocumentDownloadCommand _documentDownloadCmd = new DocumentDownloadCommand();

        private GeneralParameters _taskParameters;
        private int _dmsDocumentID;
        private string _documentName = "";

        private DataView _pageStatusTypeData;
        private DataSet _documentDetailData;
        /// <summary>
        /// When set, holds FileDownloadRequestInfo entries whose TargetFilePath is used directly,
        /// so no download takes place; when null, DownloadDocument fetches the files.
        /// </summary>
        private System.Collections.ArrayList _documentPageFileInfo;

        /// <summary>
        /// Local file paths of the pages to print, in SortOrder order; each path is also a key into
        /// _pageInfo.
        /// </summary>
        private System.Collections.ArrayList _pagePaths = new System.Collections.ArrayList();
        /// <summary>
        /// Maps each local path to its DocumentFileInfo row, so printing can look up that page's
        /// status and notes. Hashtable.Add throws on a repeated path.
        /// </summary>
        private System.Collections.Hashtable _pageInfo = new System.Collections.Hashtable();

        /// <summary>
        /// Hand-off values written by the transfer progress handler and read by
        /// UpdateDownloadProgress on the UI thread.
        /// </summary>
        private long _progressLength;
        private long _contentLength;

        // Prompts
        private const string PROMPT_CONFIRM_CANCEL_PRINT_JOB = "Are you sure you want to cancel the print job?";
        private const string VALIDATION_ERROR_NO_FILE_TO_PRINT = "Sorry, there are no pages in the document with the selected page status.";
        private const string VALIDATION_ERROR_PAGE_RANGE_INVALID_CHARACTER = "Sorry, you entered an invalid character into the page range.";
        private const string VALIDATION_ERROR_PAGE_RANGE_FROM_GREATER_THAN_TO = "A page must have its 'from' value less than its 'to' value.";
        private const string VALIDATION_ERROR_PAGE_RANGE_MISSING_ITEM = "A page range must contain a number on each side of the dash (-).";

        #endregion ------------------------------------------------------------------------------

        #region Constructors -------------------------------------------------------------------

        /// <summary>
        /// Any failure while reading parameters or loading data is reported through
        /// ExceptionHandler, and the task closes instead of throwing to the caller.
        /// </summary>
        public DocumentPrintingWizardTask(GeneralParameters parameters)
        {
            try
            {
                this._taskParameters = parameters;
                // Wires events and assigns _control first; LoadData then depends on the document
                // ID that ReadTaskParameters sets.
                this.InitControls();

                this.ReadTaskParameters(this._taskParameters);

                this.LoadData();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
                this.Close();
            }
        }

        private void InitControls()
        {
            this._documentDownloadCmd.DocumentTransferProgress += new TransferProgressEventHandler(this.HandleEvent_DocumentTransferProgress);
            this._documentDownloadCmd.DownloadDocumentComplete += new DocumentDownloadCommand.DownloadDocumentCompleteEventHandler(this.HandleEvent_DownloadDocumentComplete);

            this._control = this._wizardControl;
            this._wizardControl.OnStartPrintDocument += new System.EventHandler<EventArgs<string>>(this.WizardControl_OnStartPrintDocument);
            this._wizardControl.OnCancelPrintDocument += new System.EventHandler(this.WizardControl_OnCancelPrintDocument);
            this._wizardControl.OnConfirmPrintDocument += new System.EventHandler(this.WizardControl_OnConfirmPrintDocument);
            this._wizardControl.OnStepChanged += new System.EventHandler(WizardControl_OnStepChanged);
        }

        /// <summary>
        /// Uses the DataSet passed in the parameters if there was one; otherwise it fetches the
        /// detail by ID. Rows[0] assumes the Document table has at least one row.
        /// </summary>
        private void LoadData()
        {
            this._pageStatusTypeData = PageStatusType.GetPageStatusTypes();

            if (this._documentDetailData == null)
            {
                this._documentDetailData = this._dmsClient.GetDocumentDetail(this._dmsDocumentID);
            }

            this._documentName = Convert.ToString(this._documentDetailData.Tables["Document"].Rows[0]["DocumentName"]);
        }

        public override void OnLoadTask()
        {
            base.OnLoadTask();
            // Step 0 holds the print options; ShowStep raises the step change that sets the window
            // title.
            this._wizardControl.ShowStep(0);
        }

        protected override void OnUnload()
        {
            base.OnUnload();
            // Runs after the base unload so that any download still running has its connection
            // aborted.
            this.UnloadResources();
        }

        /// <summary>
        /// Throws ArgumentException when the ID is missing or an optional value has the wrong type;
        /// the constructor catches it and closes the task.
        /// </summary>
        private void ReadTaskParameters(GeneralParameters parameters)
        {
            if (parameters.ContainsKey(ParameterDMSDocumentID))
            {
                this._dmsDocumentID = Convert.ToInt32(parameters[ParameterDMSDocumentID]);
            }
            else
            {
                throw new System.ArgumentException("DMSDocumentID is required in GeneralParameters");
            }

            if (parameters.ContainsKey(ParameterDocumentDetailDataSet))
            {
                this._documentDetailData = parameters[ParameterDocumentDetailDataSet] as DataSet;

                if (this._documentDetailData == null)
                {
                    throw new System.ArgumentException("Parameter DocumentDetailDataSet is not a valid DataSet.");
                }
            }

            if (parameters.ContainsKey(ParameterDocumentPageFiles))
            {
                this._documentPageFileInfo = parameters[ParameterDocumentPageFiles] as System.Collections.ArrayList;

                if (this._documentPageFileInfo == null)
                {
                    throw new System.ArgumentException("Parameter DocumentFiles is not a valid ArrayList.");
                }
            }
        }

        #endregion ------------------------------------------------------------------------------

        #region Methods ------------------------------------------------------------------------

        /// <summary>
        /// Used when page files were supplied with the task. No transfer happens, so the download
        /// step is shown briefly and filled at once.
        /// </summary>
        private void PrepareDocumentForPrinting()
        {
            DataView filesToDownload = this.GetFilesToDownload();

            if (filesToDownload.Count > 0)
            {
                long totalFileSize = 0;

                this._wizardControl.ShowStep(1);
                this._wizardControl.UpdateDownloadProgress(this._documentName, 0, totalFileSize);
                // DoEvents and the pause let step 1 draw before the loop runs on the UI thread.
                Application.DoEvents();
                Thread.Sleep(500);

                this._pagePaths.Clear();
                this._pageInfo.Clear();

                FileDownloadRequestInfo requestInfo = null;
                string tmpFilePath;

                foreach (DataRowView fileViewRow in filesToDownload)
                {
                    // Matches each filtered row to a supplied file request through DMSFileInfoID.
                    requestInfo = this.GetFileRequestInfoByID(Convert.ToInt32(fileViewRow["DMSFileInfoID"]));

                    tmpFilePath = requestInfo.TargetFilePath;

                    this._pagePaths.Add(tmpFilePath);
                    this._pageInfo.Add(tmpFilePath, fileViewRow);

                    totalFileSize += Convert.ToInt64(fileViewRow["SizeInBytes"]);
                }

                // Progress jumps straight to total over total, because the files are already on
                // disk.
                this._wizardControl.UpdateDownloadProgress(this._documentName, totalFileSize, totalFileSize);
                Thread.Sleep(300);
            }
        }

        /// <summary>
        /// Builds one download request per filtered row, each aimed at a new temp file with the
        /// row's extension. GetDocument then starts the transfer; printing begins only when
        /// DownloadDocumentComplete fires.
        /// </summary>
        private void DownloadDocument()
        {
            DataView filesToDownload = null;

            filesToDownload = this.GetFilesToDownload();

            if (filesToDownload.Count > 0)
            {
                // Paths are recorded before the download starts, so _pagePaths and _pageInfo
                // already list every target when the completion handler calls PrintDocument.
                this._pagePaths.Clear();
                this._pageInfo.Clear();

                long totalFileSize = 0;
                System.Collections.ArrayList fileDownloadInfoColl = new System.Collections.ArrayList();

                string tempFilePath;
                FileRequestInfo requestInfo;

                foreach (DataRowView fileViewRow in filesToDownload)
                {
                    tempFilePath = ResourceLoader.GetTempFileName(Convert.ToString(fileViewRow["Ext"]));

                    this._pagePaths.Add(tempFilePath);
                    this._pageInfo.Add(tempFilePath, fileViewRow);

                    requestInfo = FileRequestInfo.CreateFileDownloadRequestInfo(
                        (int)fileViewRow[ParameterDMSDocumentID],
                        (int)fileViewRow["DMSFileInfoID"],
                        (Guid)fileViewRow["DMSFileInfoKey"],
                        (decimal)fileViewRow["SizeInBytes"],
                        tempFilePath);

                    fileDownloadInfoColl.Add(requestInfo);

                    totalFileSize += Convert.ToInt64(fileViewRow["SizeInBytes"]);
                }

                this._wizardControl.ShowStep(1);
                this._wizardControl.UpdateDownloadProgress(this._documentName, 0, totalFileSize);

                // send document file download request to DMSBrokerServer
                this._documentDownloadCmd.GetDocument(fileDownloadInfoColl);
            }
        }

        /// <summary>
        /// Reads the scan settings stored as XML in the Document row's Properties column. When the
        /// column is DBNull or the XML has no root element, the default scan info is used instead.
        /// </summary>
        private XmlDocument GetDocumentProperties()
        {
            XmlDocument documentProperties;
            System.Xml.XmlElement docProperties;

            documentProperties = new System.Xml.XmlDocument();

            DataRow docRow = this._documentDetailData.Tables["Document"].Rows[0];

            if (DBNull.Value != docRow["Properties"])
            {
                documentProperties.LoadXml(docRow["Properties"].ToString());
            }

            docProperties = documentProperties.DocumentElement;
            if (docProperties == null)
            {
                documentProperties = DocumentPrintingHelper.GetDefaultScanInfo();
            }
            return documentProperties;
        }

        /// <summary>
        /// Linear search over the supplied list. Each element is cast to FileDownloadRequestInfo.
        /// Resetting to null after a miss means the result is null when no ID matches, rather than
        /// the last entry.
        /// </summary>
        private FileDownloadRequestInfo GetFileRequestInfoByID(int dmsFileInfoID)
        {
            FileDownloadRequestInfo requestInfo = null;

            foreach (object fileInfo in this._documentPageFileInfo)
            {
                requestInfo = (FileDownloadRequestInfo)fileInfo;
                if (requestInfo.DMSFileInfoID == dmsFileInfoID) break;
                requestInfo = null;
            }
            return requestInfo;
        }

        /// <summary>
        /// Returns DocumentFileInfo rows sorted by SortOrder. A page status filter takes precedence
        /// over the page range, and the range is used only when no status is selected.
        /// </summary>
        private DataView GetFilesToDownload()
        {
            DataView pageData = new DataView(this._documentDetailData.Tables["DocumentFileInfo"]);

            if (pageData.Count < 1)
            {
                // The error is reported but not thrown, so callers receive an empty view;
                // ValidateDataBeforePrintDocument then turns that into the no-pages message.
                ExceptionHandler.HandleException(string.Format("Sorry, this document ({0}) does not appear to have been saved properly. It contains no files.", this._dmsDocumentID));
            }

            pageData.Sort = "SortOrder";

            // Filter file rows.
            if (this._wizardControl.SelectedPageStatusTypeFilterID > 0)
            {
                this.FilterPageDataByStatusTypeID(this._wizardControl.SelectedPageStatusTypeFilterID, pageData);
            }
            else if (this._wizardControl.PageRangeActive)
            {
                this.FilterPageDataByPageRange(this._wizardControl.PageRangeText, pageData);
            }

            return pageData;
        }

        private void FilterPageDataByStatusTypeID(int pageStatusTypeID, DataView pageData)
        {
            if (pageStatusTypeID > 0)
            {
                pageData.RowFilter = "PageStatusTypeID = " + pageStatusTypeID;
            }
        }

        /// <summary>
        /// Can throw ArgumentException from GetPageRangeFilter; ValidateDataBeforePrintDocument
        /// catches it and shows its message.
        /// </summary>
        private void FilterPageDataByPageRange(string rangeStr, DataView pageData)
        {
            pageData.RowFilter = this.GetPageRangeFilter(rangeStr);
        }

        /// <summary>
        /// Turns a page range such as "1, 3-5" into a DataView filter over SortOrder. That input
        /// gives "(SortOrder = 1) OR (SortOrder &gt;= 3 AND SortOrder &lt;= 5)". Any character
        /// other than a digit, whitespace, comma or dash is rejected before parsing.
        /// </summary>
        private string GetPageRangeFilter(string rangeStr)
        {
            char rangeChar;

            foreach (char character in rangeStr)
            {
                rangeChar = character;
                if (false == (char.IsDigit(rangeChar) || char.IsWhiteSpace(rangeChar) || rangeChar == ',' || rangeChar == '-'))
                {
                    throw new System.ArgumentException(VALIDATION_ERROR_PAGE_RANGE_INVALID_CHARACTER);
                }
            }

            string filter;
            StringBuilder sbFilter = new StringBuilder();
            // Empty entries are dropped, so "1,,2" is read as "1,2".
            string[] items = rangeStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            int fromVal;
            int toVal;
            string[] rangeItems;

            foreach (string item in items)
            {
                if (item.Contains("-"))
                {
                    // Because empty parts are dropped, "5-" yields one part and "1-2-3" yields
                    // three; both fail the two-part check.
                    rangeItems = item.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);

                    if (rangeItems.Length != 2)
                    {
                        throw new System.ArgumentException(VALIDATION_ERROR_PAGE_RANGE_MISSING_ITEM);
                    }

                    // The character check above allows only digits, spaces, commas and dashes, so
                    // a part such as "1 2" still reaches the parse below and is rejected there.
                    if (!int.TryParse(rangeItems[0].Trim(), out fromVal) || !int.TryParse(rangeItems[1].Trim(), out toVal))
                    {
                        throw new System.ArgumentException(VALIDATION_ERROR_PAGE_RANGE_INVALID_CHARACTER);
                    }

                    // The start must be strictly smaller than the end, so "3-3" and "5-2" are both
                    // rejected.
                    if (fromVal >= toVal)
                    {
                        throw new System.ArgumentException(VALIDATION_ERROR_PAGE_RANGE_FROM_GREATER_THAN_TO);
                    }

                    sbFilter.AppendFormat("(SortOrder >= {0} AND SortOrder <= {1}) OR ", fromVal, toVal);
                }
                else
                {
                    // The trimmed item must parse as a number before it goes into the filter text.
                    // Only digits and inner spaces can reach this point, because of the character check.
                    if (!int.TryParse(item.Trim(), out fromVal))
                    {
                        throw new System.ArgumentException(VALIDATION_ERROR_PAGE_RANGE_INVALID_CHARACTER);
                    }
                    sbFilter.AppendFormat("(SortOrder = {0}) OR ", fromVal);
                }
            }

            // remove the extra ' OR ' at the end
            sbFilter.Length = sbFilter.Length - 4;

            filter = sbFilter.ToString();
            return filter;
        }

        /// <summary>
        /// Looks up a status name by temporarily filtering the shared status view. It returns an
        /// empty string when the ID is unknown.
        /// </summary>
        private string GetPageStatusTypeName(int pageStatusTypeID)
        {
            string pageStatusTypeName = "";

            this._pageStatusTypeData.RowFilter = "PageStatusTypeID = " + pageStatusTypeID;

            if (this._pageStatusTypeData.Count > 0)
            {
                pageStatusTypeName = Convert.ToString(_pageStatusTypeData[0]["Name"]);
            }

            // The filter is cleared so the shared view is unfiltered for the next lookup.
            this._pageStatusTypeData.RowFilter = "";

            return pageStatusTypeName;
        }

        /// <summary>
        /// Reached directly after PrepareDocumentForPrinting, through Invoke after a download
        /// completes, or again when the user repeats the print. It reads only _pagePaths and
        /// _pageInfo, so a repeat print reuses the same files without downloading them again.
        /// </summary>
        private void PrintDocument()
        {
            this._wizardControl.ShowStep(2);
            this._wizardControl.UpdatePrintingProgress(this._documentName, 1, this._pagePaths.Count);
            Application.DoEvents();

            XmlDocument documentProperties = this.GetDocumentProperties();

            // The printer cache is cleared before each print run.
            PrinterCache.Instance.ClearCache();

            if (this._pagePaths.Count > 0)
            {
                // The status and notes text comes from the row of the first path, and is included
                // only when the matching print options are ticked.
                string pagePath = Convert.ToString(this._pagePaths[0]);
                DataRowView pageInfo = (DataRowView)this._pageInfo[pagePath];

                string pageStatus = "";

                string pageMessage = "";

                if (this._wizardControl.PrintPageStatus)
                {
                    pageStatus = GetPageStatusTypeName(Convert.ToInt32(pageInfo["PageStatusTypeID"]));
                }
                if (this._wizardControl.PrintPageMessage)
                {
                    pageMessage = Convert.ToString(pageInfo["Notes"]);
                }

                // The full path list is passed along with the first page. The progress display
                // moves from 1 of N to N of N only after this call returns.
                DocumentPrintingHelper.PrintScannedDocumentPage(documentProperties, pagePath, pageStatus, pageMessage, this._wizardControl, this._pagePaths, this._wizardControl);

                this._wizardControl.UpdatePrintingProgress(this._documentName, this._pagePaths.Count, this._pagePaths.Count);
                Application.DoEvents();
                Thread.Sleep(200);
            }

            // The final step is shown even when there were no pages to print.
            this._wizardControl.ShowStep(3);
        }

        private void UpdateDownloadProgress()
        {
            this._wizardControl.UpdateDownloadProgress(this._documentName, this._progressLength, this._contentLength);
        }

        /// <summary>
        /// Maps step indexes 0 to 3 to the titles "Step 1 of 4" through "Step 4 of 4"; any other
        /// index leaves the title unchanged.
        /// </summary>
        private void UpdateTaskOnStepChanged()
        {
            string title = "";
            switch (this._wizardControl.CurrentStepIndex)
            {
                default:
                    break;
                case 0:
                    title = "Print Document - Step 1 of 4";
                    this.SetTitle(title);
                    break;
                case 1:
                    title = "Print Document - Step 2 of 4";
                    this.SetTitle(title);
                    break;
                case 2:
                    title = "Print Document - Step 3 of 4";
                    this.SetTitle(title);
                    break;
                case 3:
                    title = "Print Document - Step 4 of 4";
                    this.SetTitle(title);
                    break;
            }
        }

        /// <summary>
        /// Aborts an in-flight download request. Any error is ignored so that the rest of the
        /// unload still runs.
        /// </summary>
        private void UnloadResources()
        {
            try
            {
                if (this._documentDownloadCmd != null && this._documentDownloadCmd.ConnectionRequest != null)
                {
                    this._documentDownloadCmd.ConnectionRequest.Abort();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs the same filtering that printing uses, so a bad page range or an empty selection is
        /// found before any step changes. The error text is returned to the control through
        /// printResult.Data.
        /// </summary>
        private bool ValidateDataBeforePrintDocument(EventArgs<string> printResult)
        {
            bool isValid = true;
            this._wizardControl.MessageIsVisible = false;

            try
            {
                DataView filesToDownload = this.GetFilesToDownload();
                if (filesToDownload.Count < 1)
                {
                    printResult.Data = VALIDATION_ERROR_NO_FILE_TO_PRINT;
                    isValid = false;
                }
            }
            catch (System.ArgumentException arex)
            {
                isValid = false;
                printResult.Data = arex.Message;
            }

            return isValid;
        }

        #endregion ------------------------------------------------------------------------------

        #region Event Handlers ------------------------------------------------------------------

        private void WizardControl_OnStartPrintDocument(object sender, EventArgs<string> printResult)
        {
            if (this.ValidateDataBeforePrintDocument(printResult))
            {
                // With no supplied file list, printing waits for the download to finish, so this
                // handler returns here.
                if (this._documentPageFileInfo == null)
                {
                    this.DownloadDocument();
                    return;
                }

                this.PrepareDocumentForPrinting();
                this.PrintDocument();
            }
        }

        private void WizardControl_OnCancelPrintDocument(object sender, EventArgs e)
        {
            // On the options step nothing has started, so the task closes without asking.
            if (this._wizardControl.CurrentStepIndex < 1)
            {
                this.Close();
                return;
            }

            DialogResult result = MessageBox.Show(
                this._control,
                PROMPT_CONFIRM_CANCEL_PRINT_JOB,
                System.Windows.Forms.Form.ActiveForm.Text,
                MessageBoxButtons.YesNo);

            if (result == DialogResult.Yes)
            {
                this.Close();
            }
        }

        private void WizardControl_OnConfirmPrintDocument(object sender, EventArgs e)
        {
            // A repeat prints the already prepared pages again; otherwise the wizard closes.
            if (this._wizardControl.RepeatPrint)
            {
                this.PrintDocument();
                return;
            }
            this.Close();
        }

        private void WizardControl_OnStepChanged(object sender, EventArgs e)
        {
            this.UpdateTaskOnStepChanged();
        }

        private void HandleEvent_DocumentTransferProgress(object sender, TransferProgressEventArgs e)
        {
            // Stores the latest byte counts for the UI-thread callback. Invoke waits until the
            // display has been updated.
            this._contentLength = e.ContentLength;
            this._progressLength = e.ProgressLength;
            System.Windows.Forms.MethodInvoker processDelegate = new System.Windows.Forms.MethodInvoker(this.UpdateDownloadProgress); //create progress delegate             
            this._wizardControl.Invoke(processDelegate);
        }

        private void HandleEvent_DownloadDocumentComplete(object sender, DownloadDocumentCompleteEventArgs e)
        {
            // Printing has to run on the UI thread because it updates the wizard control; Invoke
            // marshals the call there.
            System.Windows.Forms.MethodInvoker processDelegate = new System.Windows.Forms.MethodInvoker(this.PrintDocument);
            this._wizardControl.Invoke(processDelegate);
        }

        #endregion ------------------------------------------------------------------------------
    }
}
