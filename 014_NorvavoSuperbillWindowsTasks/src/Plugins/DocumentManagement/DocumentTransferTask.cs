/*
 * Runs one document transfer, either a download or an upload, and shows its progress in a
 * DocumentTransferControl. The constructor subscribes to both transfer commands, reads the mode
 * and inputs from the parameters, creates the control's window, then starts the transfer. Progress
 * and completion events are marshalled to the control with Invoke before the display is updated or
 * the task is closed. Cancelling or unloading asks for confirmation, unsubscribes both commands
 * and aborts any open connection. OnUnload then reports the result, together with the name,
 * dataset and request info, through a HashtableResultObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
    [TaskName("Document Transfer")]
    [SoftwareFeatureRestriction(SoftwareFeature.Documents)]
    public class DocumentTransferTask : GenericTaskController
    {

        #region Const

        /// <summary>
        /// In the confirmation, title and description formats, {0} is the document name.
        /// </summary>
        private const string DownloadDeleteConfirmationFormat = "Are you sure you want to cancel the download of document {0}?";
        /// <summary>
        /// {0} and {1} are the transferred and total lengths, and {2} is the fraction formatted as
        /// a percentage.
        /// </summary>
        private const string DownloadProgressFormat = "Downloaded: {0} of {1} ({2})";
        private const string DownloadTitleFormat = "Downloading Document - {0}";
        private const string DownloadDescriptionFormat = "Downloading the document - {0}";

        private const string UploadDeleteConfirmationFormat = "Are you sure you want to cancel the upload of document {0}?";
        private const string UploadProgressFormat = "Uploaded: {0} of {1} ({2})";
        private const string UploadTitleFormat = "Uploading Document - {0}";
        private const string UploadDescriptionFormat = "Uploading the document - {0}";
        private const string UploadError = "Upload of document failed please cancel out and try again";

        #endregion

        #region Data Members

        private DocumentTransferControl _detail;

        private DocumentDownloadCommand _dmsDownloadCmd;
        private DocumentUploadCommand _dmsUploadCmd;

        /// <summary>
        /// Picks which command BeginTransfer calls and which set of texts GetParameters uses.
        /// </summary>
        private DocumentTransferMode _transferMode;
        private string _documentName;
        /// <summary>
        /// Stays null in download mode, because it is only read for uploads, but OnUnload returns
        /// it either way.
        /// </summary>
        private DataSet _documentInfo;
        private ICollection _fileRequestInfo;
        /// <summary>
        /// Stays false until a completion handler copies e.Completed into it, and AbortTransfer
        /// sets it back to false.
        /// </summary>
        private bool _result;

        private string _progressFormat;
        private string _deleteConfirmationText;

        /// <summary>
        /// These hold the last values from a progress event, so UpdateProgress can read them later
        /// on the UI thread.
        /// </summary>
        private long _contentLength;
        private long _progressLength;
        private string _contentName;

        /// <summary>
        /// Once either flag is set, AbortTransfer returns true without prompting, so the
        /// confirmation is asked at most once.
        /// </summary>
        private bool _transferAborted;
        private bool _transferSuccessful;

        #endregion

        #region Construction

        public DocumentTransferTask(GeneralParameters parameters)
        {
            // The base class's _control and _detail refer to the same control instance.
            _control = _detail = new DocumentTransferControl();
            _detail.Dock = DockStyle.Fill;

            _detail.Cancel += HandleEventCancel;

            // Both commands are created and subscribed in every mode, which is why AbortTransfer
            // unsubscribes and aborts both.
            _dmsUploadCmd = new DocumentUploadCommand();
            _dmsUploadCmd.DocumentTransferProgress += HandleEventTransferProgress;
            _dmsUploadCmd.UploadDocumentComplete += HandleEventUploadDocumentComplete;

            _dmsDownloadCmd = new DocumentDownloadCommand();
            _dmsDownloadCmd.DocumentTransferProgress += HandleEventTransferProgress;
            _dmsDownloadCmd.DownloadDocumentComplete += HandleEventDownloadDocumentComplete;

            // This fills the fields BeginTransfer relies on, and its ArgumentException stops
            // construction before any transfer begins.
            GetParameters(parameters);

            // The transfer's thread Invokes on the control, so its window is made first: with none
            // the Invoke fails, and while it is being made Mono runs the Invoke on that thread.
            _detail.CreateControl();
            BeginTransfer();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Download mode needs DocumentName and FileRequestInfo, and every other mode also needs
        /// DocumentInfoDataSet; a value of the wrong type fails at the cast.
        /// </summary>
        private void GetParameters(GeneralParameters parameters)
        {
            if (parameters.ContainsKey("TransferMode"))
            {
                _transferMode = (DocumentTransferMode)parameters["TransferMode"];
            }
            else
            {
                throw new ArgumentException(string.Format("{0} parameter required in GeneralParameters", "TransferMode"));
            }

            if (DocumentTransferMode.DownloadOriginalDocument == _transferMode)
            {
                if (parameters.ContainsKey("FileRequestInfo") && parameters.ContainsKey("DocumentName"))
                {
                    _documentName = (string)parameters["DocumentName"];
                    _fileRequestInfo = (ICollection)parameters["FileRequestInfo"];
                }
                else
                {
                    throw new ArgumentException(string.Format("{0} parameter required in GeneralParameters", "FileRequestInfo"));
                }
            }
            else
            {
                if (parameters.ContainsKey("DocumentInfoDataSet") && parameters.ContainsKey("FileRequestInfo") && parameters.ContainsKey("DocumentName"))
                {
                    _documentInfo = (DataSet)parameters["DocumentInfoDataSet"];
                    _fileRequestInfo = (ICollection)parameters["FileRequestInfo"];
                    _documentName = (string)parameters["DocumentName"];
                }
                else
                {
                    throw new ArgumentException(string.Format("{0} & {1} & {2} parameters are required in GeneralParameters", "DocumentInfoDataSet", "FileRequestInfo", "DocumentName"));
                }
            }

            // Every mode other than DownloadOriginalDocument gets the upload texts.
            if (DocumentTransferMode.DownloadOriginalDocument == _transferMode)
            {
                _progressFormat = DownloadProgressFormat;
                SetTitle(string.Format(DownloadTitleFormat, _documentName));
                _detail.Description = string.Format(DownloadDescriptionFormat, _documentName);
                _deleteConfirmationText = string.Format(DownloadDeleteConfirmationFormat, _documentName);
            }
            else
            {
                _progressFormat = UploadProgressFormat;
                SetTitle(string.Format(UploadTitleFormat, _documentName));
                _detail.Description = string.Format(UploadDescriptionFormat, _documentName);
                _deleteConfirmationText = string.Format(UploadDeleteConfirmationFormat, _documentName);
            }
        }

        /// <summary>
        /// If the user declines the cancel prompt, no result is sent and base.OnUnload is not
        /// called.
        /// </summary>
        protected override void OnUnload()
        {
            if (AbortTransfer())
            {
                Hashtable returnValue = new Hashtable();
                returnValue.Add("DocumentName", _documentName);
                returnValue.Add("DocumentInfoDataSet", _documentInfo);
                returnValue.Add("FileRequestInfo", _fileRequestInfo);
                OnResult(new HashtableResultObject(_result, returnValue));
                base.OnUnload();
            }
        }

        private void UpdateProgress()
        {
            UpdateProgress(false);
        }

        private void UpdateProgressComplete()
        {
            UpdateProgress(true);
        }

        private void UpdateProgress(bool finished)
        {
            // A zero or unknown total gives 0, which avoids dividing by zero. For example, 500 of
            // 2000 gives 0.25.
            double progress = (_contentLength > 0) ? ((double)_progressLength / _contentLength) : 0;

            // Uploads are scaled to at most 95% until the completion handler passes finished, so
            // 0.25 shows as 23.75%. Downloads keep the raw fraction.
            if (finished)
            {
                progress = 1;
            }
            else if (DocumentTransferMode.DownloadOriginalDocument != _transferMode)
            {
                progress *= 0.95d;
            }

            _detail.Status = string.Format(_progressFormat, _progressLength, _contentLength, progress.ToString("P"));
            // The cast truncates, so 0.2375 puts the bar at 23.
            _detail.Progress = (int)(progress * 100);
        }

        /// <summary>
        /// Runs on the transfer's thread, and Invoke blocks until UpdateProgress has run on the
        /// control's thread.
        /// </summary>
        private void HandleEventTransferProgress(object sender, TransferProgressEventArgs e)
        {
            _contentLength = e.ContentLength;
            _progressLength = e.ProgressLength;
            // The description is rewritten only when the reported content name changes.
            if (e.ContentName != _contentName)
            {
                _contentName = e.ContentName;
                _detail.Description = string.Format(DownloadDescriptionFormat, _contentName);
            }
            // With no window handle yet, the update is dropped and only traced.
            if (_detail.IsHandleCreated)
            {
                MethodInvoker mi = new MethodInvoker(UpdateProgress);
                _detail.Invoke(mi);
            }
            else
            {
                Trace.WriteLine("**Would have entered a zone of potential instability**");
            }
        }

        /// <summary>
        /// Closes the task only when AbortTransfer confirms, so answering No keeps the transfer
        /// running.
        /// </summary>
        private void HandleEventCancel(object sender, EventArgs e)
        {
            if (AbortTransfer())
            {
                Close();
            }
        }

        /// <summary>
        /// Returns false only when a transfer is still running and the user answers No. Otherwise
        /// the transfer is already finished or aborted, or the user confirmed, and it returns true.
        /// </summary>
        private bool AbortTransfer()
        {
            if (!_transferAborted && !_transferSuccessful)
            {
                // The prompt uses the active form's title as its caption, or an empty caption when
                // no form is active.
                if (DialogResult.Yes != MessageBox.Show(_deleteConfirmationText, (Form.ActiveForm == null) ? string.Empty : Form.ActiveForm.Text, MessageBoxButtons.YesNo))
                {
                    return false;
                }

                _transferAborted = true;
                _result = false;

                // Handlers are detached before the connections are aborted, so events raised by
                // the aborted request no longer reach this task.
                _dmsUploadCmd.DocumentTransferProgress -= HandleEventTransferProgress;
                _dmsUploadCmd.UploadDocumentComplete -= HandleEventUploadDocumentComplete;

                _dmsDownloadCmd.DocumentTransferProgress -= HandleEventTransferProgress;
                _dmsDownloadCmd.DownloadDocumentComplete -= HandleEventDownloadDocumentComplete;

                // abort the web service connection
                if (_dmsUploadCmd.ConnectionRequest != null)
                {
                    _dmsUploadCmd.ConnectionRequest.Abort();
                }

                if (_dmsDownloadCmd.ConnectionRequest != null)
                {
                    _dmsDownloadCmd.ConnectionRequest.Abort();
                }
            }
            return true;
        }

        /// <summary>
        /// Any mode not listed starts nothing, and the control stays open until it is cancelled.
        /// </summary>
        private void BeginTransfer()
        {
            switch (_transferMode)
            {
                case DocumentTransferMode.DownloadOriginalDocument:
                    _dmsDownloadCmd.GetDocument(_fileRequestInfo);
                    break;
                case DocumentTransferMode.UploadNewDocument:
                    _dmsUploadCmd.AddDocument(_documentInfo, _fileRequestInfo);
                    break;
                case DocumentTransferMode.UploadExistingDocument:
                    _dmsUploadCmd.UpdateDocument(_documentInfo, _fileRequestInfo);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Marks the transfer as successful even after a failed result, so a later AbortTransfer
        /// skips the prompt.
        /// </summary>
        private void CloseTask()
        {
            _transferSuccessful = true;
            Close();
        }

        /// <summary>
        /// The bar is forced to 100% before a failure is reported, because the first Invoke
        /// finishes before the message box is shown.
        /// </summary>
        private void HandleEventUploadDocumentComplete(object sender, UploadDocumentCompleteEventArgs e)
        {
            Console.WriteLine("Upload Complete: " + e.Pages + " uploaded, " + e.TotalSize + " bytes");

            MethodInvoker mi1 = new MethodInvoker(UpdateProgressComplete);
            _detail.Invoke(mi1);

            _result = e.Completed;

            if (!_result)
            {
                MessageBox.Show(UploadError, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]);
            }

            MethodInvoker mi2 = new MethodInvoker(CloseTask);
            _detail.Invoke(mi2);
        }

        /// <summary>
        /// A download failure's exception is passed to ExceptionHandler only when one is present.
        /// Unlike the upload handler, the bar is not completed before closing.
        /// </summary>
        private void HandleEventDownloadDocumentComplete(object sender, DownloadDocumentCompleteEventArgs e)
        {
            _result = e.Completed;

            if (!_result && null != e.Exception)
            {
                ExceptionHandler.HandleException(e.Exception);
            }

            MethodInvoker mi = new MethodInvoker(CloseTask);
            _detail.Invoke(mi);
        }

        #endregion

    } // end of class DocumentTransferTask
} // end of namespace
