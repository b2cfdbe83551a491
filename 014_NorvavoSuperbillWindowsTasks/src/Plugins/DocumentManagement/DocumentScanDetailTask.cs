/*
 * Loads a scanned document's detail data set from the DMS client on one background worker, then
 * downloads each page file to a temporary path on a second worker, so the control can show pages
 * as they arrive. The detail worker must finish first, because its completion handler binds the
 * views that BeginDownloadDocument reads before starting the download. Save and Process write the
 * control's edits into the data set, validate the label and name, send the whole data set through
 * UpdateDocumentDetail and close on success; Process also opens the Document Process task and
 * keeps the downloaded files for it. Print opens a child printing wizard and blocks this task
 * until its result arrives. On unload, a running download is cancelled, temporary page files are
 * deleted unless kept, and the result flag is reported.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Microsoft.Win32;

using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
    /// <summary>
    /// Perform an edit of a Scanned Document
    /// </summary>
    ///
    [SoftwareFeatureRestriction(SoftwareFeature.IncludeDocumentManagementModule)]
    [HelpTopicId("140", HelpTopicIdType.VersionNumber)]
    [TaskName("Document Scan Detail")]
    public class DocumentScanDetailTask : GenericDetailTaskController
    {
        /// <summary>
        /// RequiredParameterMissing is the message of the ArgumentException thrown by
        /// HandleParameters; the other three messages are shown through the control's ErrorMessage
        /// by ValidateData and by the Save and Process handlers.
        /// </summary>
        private const string RequiredParameterMissing = "Sorry, the system cannot show this screen because a required parameter is missing.";
        private const string DocumentLabelError = "Sorry, you need to select a Document Label.";
        private const string DocumentNameError = "Sorry, you need to enter a name for this document.";
        private const string FileUpdateError = "Sorry, there was an error when updating the document.";

        private DocumentScanDetailControl _detail;
        /// <summary>
        /// Maps each page's DMSFileInfoKey to its local temporary file path. BeginDownloadDocument
        /// fills it, the control receives it as PageImages, PrintFile reads it, and OnUnload
        /// deletes its paths. Hashtable.Add throws on a duplicate key, so each key may appear only
        /// once among the file-info rows.
        /// </summary>
        private Hashtable _pageFiles = new Hashtable();
        /// <summary>
        /// One FileRequestInfo per DocumentFileInfo row, in table order. The same list is the
        /// download worker's argument and is passed on to the printing wizard and the Document
        /// Process task.
        /// </summary>
        private ArrayList _documentPageFileInfo = new ArrayList();
        private DMSClient _dms;
        private int _practiceID;
        /// <summary>
        /// Page to show as soon as it has downloaded; 0 means no jump. It is reset to 0 once used
        /// and when the download finishes.
        /// </summary>
        private int _initialPageNumberToLoad;
        private DataSet _documentDataSet;
        private DataView _documentView;
        private DataView _documentInfoView;
        private DataView _documentLabelTypesView;
        private DataView _documentStatusTypesView;
        private DataView _pageStatusTypeView;
        private int _dmsDocumentId;
        /// <summary>
        /// Reported through OnResult on unload; it is set to true only after UpdateDocumentDetail
        /// succeeds.
        /// </summary>
        private bool _result;
        private SecurityPermissions _editPermissions;
        /// <summary>
        /// Its DownloadPageComplete event is what drives the download worker's progress reports,
        /// one per finished page.
        /// </summary>
        private DocumentDownloadCommand _dmsDownloadCmd = new DocumentDownloadCommand(false);
        private BackgroundWorker _documentDetailDataWorker = new BackgroundWorker();
        private BackgroundWorker _documentDownloadWorker = new BackgroundWorker();
        private long _maxFileSize = 0;
        /// <summary>
        /// Set only by Process, so that the temporary page files outlive this task for the Document
        /// Process task that receives their paths.
        /// </summary>
        private bool _keepDocumentPageFiles;
        /// <summary>
        /// Starts as None and is passed to SetInputFocus on every activation.
        /// </summary>
        private DocumentScanDetailControl.InputControl _nextInputControl;

        /// <summary>
        /// Perform an edit of a Scanned Document
        /// </summary>
        /// <param name="parameters">
        /// Task parameters<br/>
        /// <b>PracticeID:</b> Int32 - Identifier of the practice owning the document<br/>
        /// <b>EditPermissions:</b> SecurityPermissions - Edit Permissions<br/>
        /// <b>DMSDocumentId:</b> Int32 - DMSDocumentID<br/>
        /// <b>PageNumberToLoad:</b> (Optional) The page number to load initially
        /// </param>
        public DocumentScanDetailTask(GeneralParameters parameters)
        {
            // Runs before the control is built because the control's constructor takes
            // _editPermissions and _practiceID. A missing parameter throws here, before any
            // control or worker exists.
            HandleParameters(parameters);

            // The same control instance is stored in the base _control field and in the typed
            // _detail field, which the handlers use.
            _control = _detail = new DocumentScanDetailControl(_editPermissions, _practiceID);
            _dms = new DMSClient();
            _detail.Save += new EventHandler(Event_Detail_Save);
            // Ctrl+S is routed to the same handler as the Save button, so both paths validate and
            // update in the same way.
            RegisterShortcut(new ShortcutEntry(new EventHandler(Event_Detail_Save), Shortcut.CtrlS, typeof(SaveButton)));
            _detail.Cancel += new EventHandler(Event_Detail_Cancel);
            _detail.Print += new EventHandler(Event_Detail_Print);
            _detail.Process += new EventHandler(Event_Detail_Process);
            _detail.CreateMessage += new EventHandler(Event_CreateMessage);
            _detail.ZoomableImage.FullScreen += new EventHandler(ZoomableImage_FullScreen);

            // Wire up document download command
            _dmsDownloadCmd.DownloadPageComplete += new DocumentDownloadCommand.DownloadPageCompleteEventHandler(DownloadCommand_DownloadPageComplete);
            // Wire up document document detail worker
            _documentDetailDataWorker.DoWork += new DoWorkEventHandler(DocumentDetailDataWorker_DoWork);
            _documentDetailDataWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DocumentDetailDataWorker_RunWorkerCompleted);
            // Wire up document downloader worker
            _documentDownloadWorker.WorkerReportsProgress = true;
            // Cancellation is needed for OnUnload's CancelAsync. The pending flag is only acted on
            // in ProgressChanged, where the open connection request is aborted.
            _documentDownloadWorker.WorkerSupportsCancellation = true;
            _documentDownloadWorker.DoWork += new DoWorkEventHandler(DocumentDownloadWorker_DoWork);
            _documentDownloadWorker.ProgressChanged += new ProgressChangedEventHandler(DocumentDownloadWorker_ProgressChanged);
            _documentDownloadWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(DocumentDownloadWorker_RunWorkerCompleted);

            // These lookups load synchronously on the UI thread before the detail worker starts.
            // GetDocumentStatusData returns null on failure, and that null is handed to the
            // control as it is.
            _documentLabelTypesView = DocumentDetailTask.GetDocumentLabelData();
            _documentStatusTypesView = GetDocumentStatusData();
            _pageStatusTypeView = PageStatusType.GetPageStatusTypes();
            _detail.DocumentLabelTypes = _documentLabelTypesView;
            _detail.DocumentStatusTypes = _documentStatusTypesView;
            _detail.PageStatusTypes = _pageStatusTypeView;
            // Print and Process stay disabled until the download worker completes, because both
            // need the downloaded page files.
            _detail.EnablePrintDocument(false);
            _detail.EnableProcessDocument(false);
            _nextInputControl = DocumentScanDetailControl.InputControl.None;

            // The detail fetch runs off the UI thread. Its RunWorkerCompleted handler runs on the
            // UI thread, binds the views and starts the page download.
            _documentDetailDataWorker.RunWorkerAsync();

            SetTitle("Edit Scanned Document");
            _editing = true;
            MayRequestFullScreen = true;
        }

        #region Private Methods

        /// <summary>
        /// Runs on the detail worker's thread. It fetches the detail data set and adds a "Type"
        /// column to DocumentFileInfo, filled with a registry description for each row's extension.
        /// Any failure is handled here and null is returned; the completion handler turns that null
        /// into an ApplicationException and closes the task.
        /// </summary>
        private DataSet GetDocumentDetail()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DataSet documentDetailSet = null;
                documentDetailSet = _dms.GetDocumentDetail(_dmsDocumentId);
                // Retrieve File Descriptions and stuff in the DataSet table
                documentDetailSet.Tables["DocumentFileInfo"].Columns.Add("Type", typeof(string));
                foreach (DataRow fileInfoRow in documentDetailSet.Tables["DocumentFileInfo"].Rows)
                {
                    fileInfoRow["Type"] = GetFileType(fileInfoRow["Ext"].ToString());
                }
                return documentDetailSet;
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return null;
        }

        /// <summary>
        /// Returns the default view of DOCUMENTSTATUSTYPES, or null when the broker reports failure
        /// (the error is shown without throwing) or when the call throws.
        /// </summary>
        private DataView GetDocumentStatusData()
        {
            DataView sb = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
                QueryServiceResponse queryResponse = broker.GetDocumentStatusTypes();
                if (!queryResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(queryResponse, "", false);
                }
                else
                {
                    sb = queryResponse.Data.Tables["DOCUMENTSTATUSTYPES"].DefaultView;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return sb;
        }

        /// <summary>
        /// Two-step lookup in HKEY_CLASSES_ROOT. The default value of the ".ext" key gives a class
        /// name, and the default value of that class key gives the display text. With no entry,
        /// "tif" yields "TIF File" and an empty extension yields "File". If the class key itself is
        /// missing, root is null and the class name from the first step is returned unchanged.
        /// </summary>
        private string GetFileType(string fileExtension)
        {
            string type = "";
            RegistryKey root = Registry.ClassesRoot.OpenSubKey("." + fileExtension);
            if (root != null)
                type = (string)root.GetValue("", "");
            if (type == "")
            {
                if (fileExtension.Length > 0)
                    return fileExtension.ToUpper() + " File";
                else
                    return "File";
            }
            root = Registry.ClassesRoot.OpenSubKey(type);
            if (root != null)
                type = (string)root.GetValue("", "");
            if (type == "")
            {
                if (fileExtension.Length > 0)
                    return fileExtension.ToUpper() + " File";
                else
                    return "File";
            }
            return type;
        }

        /// <summary>
        /// Validate the data before saving it
        /// </summary>
        /// <returns></returns>
        private bool ValidateData()
        {
            _detail.ErrorMessage = "";
            _detail.DisplayMessage = false;

            if (_documentView[0]["DocumentLabelTypeID"] == DBNull.Value)
            {
                _detail.ErrorMessage = DocumentLabelError;
                _detail.DisplayMessage = true;

                return false;
            }

            if (_documentView[0]["DocumentName"] == DBNull.Value || _documentView[0]["DocumentName"].ToString().Trim().Length < 1)
            {
                _detail.ErrorMessage = DocumentNameError;
                _detail.DisplayMessage = true;

                return false;
            }
            return true;
        }
        #endregion

        #region UI Event Handlers

        /// <summary>
        /// If the User clicks on Print, then launch the print wizard for the document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Detail_Print(object sender, EventArgs e)
        {
            // Prints using the document's single header row.
            PrintScanDocument(_documentView[0]);
        }

        /// <summary>
        /// If the User clicks on Process, then validate the data, save the data and then process the file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_Detail_Process(object sender, EventArgs e)
        {
            // As in Save, the control's edits are written into the data set first, so validation
            // and the update see what the user entered.
            _detail.SaveDocumentScanDetail();

            // Validation runs after the control's edits are copied in and before any server call,
            // so a failed check leaves the task open with its message.
            if (!ValidateData())
                return;

            // The whole data set is sent in one call. Only on success is the Document Process task
            // opened and this task closed; a false result keeps the user here with
            // FileUpdateError.
            bool updateResult = _dms.UpdateDocumentDetail(_documentDataSet);
            if (updateResult)
            {
                ProcessFile();
                // Must already be true when OnUnload runs, or the temporary page files handed to
                // the Document Process task would be deleted.
                _keepDocumentPageFiles = true;
                _result = true;
                Close();
            }
            else
            {
                _detail.ErrorMessage = FileUpdateError;
                _detail.DisplayMessage = true;
            }
        }

        private void Event_Detail_Print_Result(object sender, ResultEventArgs e)
        {
            // Called when the printing wizard child task returns; it releases the block set in
            // PrintScanDocument.
            this.Blocked = false;
        }

        private void Event_Detail_Cancel(object sender, EventArgs e)
        {
            // Cancel discards the control's edits: nothing is written back, and the task reports
            // false.
            _result = false;
            Close();
        }

        private void Event_Detail_Save(object sender, EventArgs e)
        {
            _detail.SaveDocumentScanDetail();

            if (!ValidateData())
                return;

            bool updateResult = _dms.UpdateDocumentDetail(_documentDataSet);
            if (updateResult)
            {
                _result = true;
                Close();
            }
            else
            {
                _detail.ErrorMessage = FileUpdateError;
                _detail.DisplayMessage = true;
            }
        }

        /// <summary>
        /// Create a new message about this document/page
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">arguments passed with the event</param>
        private void Event_CreateMessage(object sender, EventArgs e)
        {
            // Opens the messages task for this document. The page number is added only when a page
            // is current (CurrentPage > 0), so with no pages loaded the message refers to the
            // whole document.
            TaskRequest taskParam = new TaskRequest("messages-task");
            taskParam.RequestMode = RequestMode.NewRequest;
            GeneralParameters param = new GeneralParameters();
            param.Add("MessageEntityReferenceGuid", _dmsDocumentId);
            param.Add("MessageEntityReferenceType", MessageEntityReferenceType.Document);
            if (_detail.CurrentPage > 0)
            {
                param.Add("MessageEntityReferencePageNumber", _detail.CurrentPage);
            }
            taskParam.Parameters = param;
            OnSwitchTo(taskParam);
        }

        /// <summary>
        /// Zoom-to-fullscreen method
        /// </summary>
        private void ZoomableImage_FullScreen(object sender, EventArgs e)
        {
            ToggleFullScreen(true);
        }

        private void DownloadCommand_DownloadPageComplete(object sender, DownloadPageCompleteEventArgs e)
        {
            // Raised while GetDocument runs on the download worker's thread. ReportProgress
            // carries the finished page number as its progress value and marshals it to the UI
            // thread through ProgressChanged.
            _documentDownloadWorker.ReportProgress(e.PageNumber);
        }

        private void DocumentDownloadWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is _documentPageFileInfo. The bool result from DownloadDocument is
            // stored but not read by the completion handler.
            e.Result = DownloadDocument((ICollection)e.Argument);
        }

        private void DocumentDownloadWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // After CancelAsync, later page reports abort the connection request instead of
            // updating the control, which ends the blocking GetDocument call.
            if (_documentDownloadWorker.CancellationPending)
            {
                DocumentDownloadCommand downloadCommand = _dmsDownloadCmd;
                if (downloadCommand != null && downloadCommand.ConnectionRequest != null)
                {
                    downloadCommand.ConnectionRequest.Abort();
                }
            }
            else
            {
                // The reported page number becomes the number of pages the control can show. For
                // example, with PageNumberToLoad 3, the report for page 3 makes page 3 current and
                // resets the field, so later reports do not move the user again.
                _detail.Pages = e.ProgressPercentage;
                if (e.ProgressPercentage == _initialPageNumberToLoad)
                {
                    _detail.CurrentPage = _initialPageNumberToLoad;
                    _initialPageNumberToLoad = 0; // so if we re-download, we will not change the current page
                }

                // Once the first page is viewable, the "Loading ..." text set in
                // BeginDownloadDocument is cleared.
                if (_detail.Pages == 1)
                {
                    // Change progress text after 1st page
                    _detail.ShowDownloadProgressIndicator("");
                }
            }
        }

        private void DocumentDownloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after success, failure or cancellation. Resetting here means a requested page
            // that never arrived cannot be applied by a later download.
            _initialPageNumberToLoad = 0;
            _detail.HideDownloadProgressIndicator();
            _detail.EnablePrintDocument(true);
            _detail.EnableProcessDocument(true);
        }


        private void DocumentDetailDataWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = GetDocumentDetail();
        }

        private void DocumentDetailDataWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Rethrowing sends worker errors into the same catch as a null result, which
                // reports the error and closes the task.
                if (e.Error != null)
                {
                    throw e.Error;
                }

                if (!e.Cancelled)
                {
                    _documentDataSet = e.Result as DataSet;
                    if (_documentDataSet != null)
                    {
                        _documentView = _documentDataSet.Tables["Document"].DefaultView;
                        _documentInfoView = _documentDataSet.Tables["DocumentFileInfo"].DefaultView;
                        // The cast requires MaxFileSize to be boxed as Int64; any other type
                        // throws InvalidCastException and closes the task.
                        _maxFileSize = (long)_documentDataSet.Tables["DocumentMaxSize"].Rows[0]["MaxFileSize"];

                        _detail.Document = _documentView;
                        _detail.DocumentInfo = _documentInfoView;
                        // Must follow the _documentInfoView assignment above, because
                        // BeginDownloadDocument builds its file requests from that view's table.
                        BeginDownloadDocument();
                        SetTitle(string.Format("Edit Scanned Document - {0} ({1})", _documentView[0]["DocumentName"], _documentView[0]["DMSDocumentID"]));
                        // With no label set, only visible labels are offered. Otherwise the
                        // current label is also kept, even if hidden, so it can still be shown and
                        // selected; for a label ID of 7 the filter becomes "Visible = 1 OR
                        // DocumentLabelTypeID = 7".
                        if (_detail.Document[0]["DocumentLabelTypeID"] == DBNull.Value)
                        {
                            _detail.DocumentLabelTypes.RowFilter = "Visible = 1";
                        }
                        else
                        {
                            _detail.DocumentLabelTypes.RowFilter = "Visible = 1 OR DocumentLabelTypeID = " + _detail.Document[0]["DocumentLabelTypeID"];
                            _detail.SetSelectedIndexOnDocumentLabelType(Convert.ToInt32(_detail.Document[0]["DocumentLabelTypeID"]));
                        }
                    }
                    else
                    {
                        throw new ApplicationException("Unable to retrieve document detail data.");
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
                Close();
            }
        }

        /// <summary>
        /// Builds one download request per file-info row, each with a temporary file named by the
        /// row's extension, records its path and starts the download worker. With no rows it
        /// reports an error and returns, so the worker never runs and Print and Process stay
        /// disabled. The casts require DMSFileInfoID to be int, DMSFileInfoKey Guid and SizeInBytes
        /// decimal.
        /// </summary>
        private void BeginDownloadDocument()
        {
            DataTable documentInfoTable = _documentInfoView.Table;

            if (documentInfoTable.Rows.Count < 1)
            {
                ExceptionHandler.HandleException(string.Format("Sorry, this document ({0}) does not appear to have been saved properly. It contains no files.", _dmsDocumentId));
                return;
            }

            _documentPageFileInfo.Clear();
            foreach (DataRow row in documentInfoTable.Rows)
            {
                FileRequestInfo pageFileInfo = FileRequestInfo.CreateFileDownloadRequestInfo(
                        _dmsDocumentId,
                        (int) row["DMSFileInfoID"],
                        (Guid) row["DMSFileInfoKey"],
                        (decimal) row["SizeInBytes"],
                        ResourceLoader.GetTempFileName(Convert.ToString(row["Ext"])));
                _pageFiles.Add(pageFileInfo.DMSFileInfoKey, ((FileDownloadRequestInfo)pageFileInfo).TargetFilePath);
                _documentPageFileInfo.Add(pageFileInfo);
            }

            _detail.PageImages = _pageFiles;

            // Starts at zero pages so nothing is shown until the first page report arrives.
            _detail.Pages = 0;
            _detail.ShowDownloadProgressIndicator("Loading ...");
            // RunWorkerAsync throws InvalidOperationException if the download worker is still
            // busy.
            _documentDownloadWorker.RunWorkerAsync(_documentPageFileInfo);
        }

        public override void OnFullScreenChanged(bool fullScreenOn)
        {
            // Keeps the image control's full-screen state in step with the task's, whichever side
            // started the change.
            _detail.ZoomableImage.FullScreenOn = fullScreenOn;
            base.OnFullScreenChanged(fullScreenOn);
        }

        /// <summary>
        /// CancelAsync only sets a flag; the connection is aborted at the next page report.
        /// Deleting files while a page is still being written can raise IOException, which
        /// RemoveLocalDocumentPageFiles ignores. The finally block makes sure the result is
        /// reported and base unload runs even if cleanup throws.
        /// </summary>
        protected override void OnUnload()
        {
            try
            {
                // Let's kill any ongoing request.
                if (_documentDownloadWorker.IsBusy)
                {
                    _documentDownloadWorker.CancelAsync();
                }

                if (!_keepDocumentPageFiles)
                {
                    RemoveLocalDocumentPageFiles();
                }
            }
            finally
            {
                OnResult(new ResultObject(_result));
                base.OnUnload();
            }
        }

        /// <summary>
        /// Only IOException is swallowed, so a locked file is left behind; other exceptions, such
        /// as UnauthorizedAccessException, propagate to OnUnload.
        /// </summary>
        private void RemoveLocalDocumentPageFiles()
        {
            foreach (string pathToRemove in _pageFiles.Values)
            {
                try
                {
                    if (File.Exists(pathToRemove)) File.Delete(pathToRemove);
                }
                catch(IOException)
                {
                    // Files in use, we are unable to delete them.  No sweat Doc, 
                    // continue the request.
                }
            }
        }

        public override void OnTaskActivated()
        {
            try
            {
                // Restores focus to the recorded input control each time the task becomes active
                // again.
                _detail.SetInputFocus(_nextInputControl);
            }
            finally
            {
                base.OnTaskActivated();
            }
        }

        #endregion UI Event Handlers

        #region Call Remote Low Level Methods

        private bool DownloadDocument(ICollection fileRequestInfo)
        {
            var result = false;
            try
            {
                // Blocks on the download worker's thread until every file is fetched, raising
                // DownloadPageComplete after each page. Exceptions are reported here, and false is
                // returned.
                _dmsDownloadCmd.GetDocument(fileRequestInfo);
                result = true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(exc);
            }
            return result;
        }

        #endregion Call Remote Low Level Methods

        #region Other Private Methods

        /// <summary>
        /// Handle the parameters passed to this task
        /// </summary>
        /// <param name="parameters">
        /// Task parameters
        /// </param>
        private void HandleParameters(GeneralParameters parameters)
        {
            if (!parameters.ContainsKey("PracticeID"))
                throw new ArgumentException(RequiredParameterMissing, "PracticeID");

            _practiceID = (int)parameters["PracticeID"];

            if (!parameters.ContainsKey("EditPermissions"))
                throw new ArgumentException(RequiredParameterMissing, "EditPermissions");

            _editPermissions = (SecurityPermissions)parameters["EditPermissions"];

            if (!parameters.ContainsKey("DMSDocumentId"))
                throw new ArgumentException(RequiredParameterMissing, "DMSDocumentId");

            _dmsDocumentId = (int)parameters["DMSDocumentId"];

            if (parameters.ContainsKey("PageNumberToLoad"))
            {
                _initialPageNumberToLoad = (int)parameters["PageNumberToLoad"];
            }
        }

        private void PrintFile()
        {
            // First we get all the files
            ArrayList fileNames = new ArrayList();
            foreach (DataRowView fileInfoRow in _documentInfoView)
            {
                // The lookup order follows _documentInfoView, which can differ from table order if
                // the view is sorted. Each row's key must have been added by
                // BeginDownloadDocument; a missing key gives null and ToString throws
                // NullReferenceException.
                fileNames.Add(_pageFiles[fileInfoRow["DMSFileInfoKey"]].ToString());
            }

            {
                XmlDocument scanInfo = new XmlDocument();
                // The document's stored Properties XML supplies the print settings. When it is
                // DBNull or has no root element, default scan info is used instead.
                if (_documentView[0]["Properties"] != DBNull.Value)
                {
                    scanInfo.LoadXml(_documentView[0]["Properties"].ToString());
                }
                if (scanInfo.DocumentElement == null)
                {
                    scanInfo = DocumentPrintingHelper.GetDefaultScanInfo();
                }

                // The printer cache is cleared once before printing, then each page file is
                // printed in turn with the same settings.
                PrinterCache.Instance.ClearCache();
                foreach (string fileName in fileNames)
                {
                    DocumentPrintingHelper.PrintScannedDocumentPage(scanInfo, fileName, this.Control);
                }
            }
        }

        /// <summary>
        /// Print the document using PrintWizard
        /// </summary>
        /// <param name="documentInfo">documentInfo</param>
        private void PrintScanDocument(DataRowView documentInfo)
        {
            GeneralParameters param = new GeneralParameters();
            param.Add("DMSDocumentID", (int)documentInfo["DMSDocumentID"], true);
            param.Add("DocumentDetailDataSet", _documentDataSet, false);
            param.Add("DocumentFiles", _documentPageFileInfo, false);
            TaskRequest taskParam = new TaskRequest("Document Printing Wizard");
            taskParam.RequestMode = RequestMode.ChildRequest;
            taskParam.Parameters = param;
            taskParam.ResultHandler = new TaskResultHandler(Event_Detail_Print_Result);
            bool launchResult = OnSwitchTo(taskParam);
            if (launchResult)
            {
                this.Blocked = true;
                this.BlockReason = "Please close the Print Document window first.";
                this.BlockTask = taskParam.RunningTask;
            }
        }

        /// <summary>
        /// Passes the practice, document ID, full data set and page file list, plus the current
        /// zoom scale and image size, to a new Document Process task. ZoomableImage.Image must be
        /// loaded, or reading ImageSize fails.
        /// </summary>
        private void ProcessFile()
        {
            GeneralParameters param = new GeneralParameters();
            param.Add("ParameterPracticeID", _practiceID);
            param.Add("ParameterDmsDocumentID", (int)_documentView[0]["DMSDocumentID"]);
            param.Add("ParameterDocumentDetailDataSet", _documentDataSet);
            param.Add("ParameterDocumentFiles", _documentPageFileInfo);

            param.Add("ParameterImageScaleFactor", _detail.ZoomableImage.ScaleFactor);
            param.Add("ParametersImageSize", _detail.ZoomableImage.Image.ImageSize);

            TaskRequest taskParam = new TaskRequest("Document Process");
            taskParam.RequestMode = RequestMode.NewRequest;
            taskParam.Parameters = param;
            OnSwitchTo(taskParam);
        }

        /// <summary>
        /// Writes the source images into one multi-page TIFF through GDI+. The first file is saved
        /// with MultiFrame, which keeps the target open; each later file is appended with
        /// FrameDimensionPage; and a final SaveAdd with Flush closes the target. For three files,
        /// that is one Save, two image SaveAdds and the flush. An empty list leaves multiPage null,
        /// so the flush throws NullReferenceException.
        /// </summary>
        public void SaveImagesToMultipageTiff(ArrayList sourceFiles, string targetFilename)
        {
            Bitmap multiPage = null;
            ImageCodecInfo tiffImageEncoder = null;
            
            // Get a TIFF codec with multi-frame encoding
            foreach (ImageCodecInfo encoder in ImageCodecInfo.GetImageEncoders())
            {
                // The first encoder whose MIME type is image/tiff is used; if none matches, null
                // is passed to Save.
                if (encoder.MimeType == "image/tiff")
                {
                    tiffImageEncoder = encoder;
                    break;
                }
            }

            System.Drawing.Imaging.Encoder saveEncoder;
            EncoderParameters encoderParameters;

            saveEncoder = System.Drawing.Imaging.Encoder.SaveFlag;
            encoderParameters = new EncoderParameters(1);

            encoderParameters.Param[0] = new EncoderParameter(saveEncoder, (long)EncoderValue.MultiFrame);

            bool isFirst = true;

            foreach (string sourceFileName in sourceFiles)
            {
                if (isFirst)
                {
                    multiPage = (Bitmap)Image.FromFile(sourceFileName);
                    multiPage.Save(targetFilename, tiffImageEncoder, encoderParameters);
                    isFirst = false;
                }
                else
                {
                    // Later frames need FrameDimensionPage, not MultiFrame, so they are appended
                    // as new pages of the open file.
                    encoderParameters.Param[0] = new EncoderParameter(saveEncoder, (long)EncoderValue.FrameDimensionPage);
                    Bitmap addToPage = (Bitmap)Image.FromFile(sourceFileName);
                    multiPage.SaveAdd(addToPage, encoderParameters);
                } //end: if
            }

            // The last frame must call the flush method
            encoderParameters.Param[0] = new EncoderParameter(saveEncoder, (long)EncoderValue.Flush);
            multiPage.SaveAdd(encoderParameters);
        }
        #endregion Other Private Methods
    }
}
