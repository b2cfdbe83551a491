/*
 * Builds the task request that shows a document-management document. File and report documents are
 * downloaded into a new temporary folder through a modal Document Transfer task, then handed to
 * FileDocumentHelper to open. Scan documents open the modal Document Scan Detail task instead. The
 * type and file details come from DMSClient.GetDocumentDetail, read from the first row of its
 * Document and DocumentFileInfo tables. The temporary folder lives on inside the result handler's
 * closure and is disposed when the helper raises ApplicationClosed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
    public class OpenDocumentTaskRequestBuilder
    {
        public static TaskRequest BuildDocumentOpenTaskRequest(int practiceId, int dmsDocumentId, int pageNumber)
        {
            DMSClient client = new DMSClient();
            DataSet data = client.GetDocumentDetail(dmsDocumentId);
            // Only the first Document row is read; an empty table throws here instead of producing
            // a request.
            DataRow documentRow = data.Tables["Document"].Rows[0];

            DocumentType documentType = (DocumentType)Convert.ToInt32(documentRow["DocumentTypeId"]);

            if (documentType == DocumentType.File || documentType == DocumentType.Report)
            {
                return BuildDocumentDownloadTaskRequest(dmsDocumentId, documentRow, data);
            }

            if (documentType == DocumentType.Scan)
            {
                // Scans get a null result handler, so the returned request carries no
                // ResultHandler.
                return BuildDocumentScanDetailTaskRequest(practiceId, dmsDocumentId, pageNumber, null);
            }

            // Any type other than File, Report or Scan ends in NotImplementedException, so callers
            // must be ready for it.
            throw new NotImplementedException("No document builder for type: " + documentType);
        }

        private static TaskRequest BuildDocumentDownloadTaskRequest(int dmsDocumentId, DataRow documentRow, DataSet data)
        {
            string documentName = documentRow["DocumentName"].ToString();

            DataRow fileInfo = data.Tables["DocumentFileInfo"].Rows[0];

            int dmsFileInfoId = (int)fileInfo["DMSFileInfoID"];
            Guid dmsFileInfoKey = (Guid)fileInfo["DMSFileInfoKey"];
            // The casts require the columns to hold Int32, Guid and Decimal values; DBNull or
            // another type throws InvalidCastException.
            decimal size = (decimal)fileInfo["SizeInBytes"];

            // Each call builds its TempFolder from a new GUID string, and the target path inside
            // it is built from the document's original file name.
            TempFolder tempFolder = new TempFolder(Guid.NewGuid().ToString());
            string tempFilePath = tempFolder.GetTempFileUsingFileName(fileInfo["OriginalFilename"].ToString());

            FileRequestInfo requestInfo =
                FileRequestInfo.CreateFileDownloadRequestInfo(dmsDocumentId, dmsFileInfoId,
                    dmsFileInfoKey, size, tempFilePath);

            // The handler captures tempFolder, which keeps the folder reachable after this method
            // returns until the opened application closes.
            TaskResultHandler resultHandler = BuildDocumentOpenTaskHandler(tempFolder);

            return BuildDocumentDownloadTaskRequest(documentName, new ArrayList{requestInfo}, resultHandler);
        }

        private static TaskResultHandler BuildDocumentOpenTaskHandler(TempFolder tempFolder)
        {
            return delegate(object sender, ResultEventArgs args)
            {
                HashtableResultObject result = args.ResultObject as HashtableResultObject;
                // Reads back the FileRequestInfo collection from the transfer result and uses only
                // its first entry, which is the single download request built above. If the result
                // object is not a HashtableResultObject, result is null and this line throws.
                ArrayList fileRequestInfos = new ArrayList((ICollection)result.Hashtable["FileRequestInfo"]);
                FileDownloadRequestInfo fileDownloadInfo = (FileDownloadRequestInfo)fileRequestInfos[0];
                string filePath = fileDownloadInfo.TargetFilePath;
                if (result.Success)
                {
                    FileDocumentHelper helper = new FileDocumentHelper(filePath);
                    helper.OpenDocument();

                    // The handler is attached after OpenDocument has been called. Any exception
                    // from disposing the folder is caught and ignored.
                    helper.ApplicationClosed +=
                        delegate
                        {
                            try
                            {
                                //attempt to delete the file at filepath
                                tempFolder.Dispose();
                            }
                            catch
                            {
                            }
                        };
                }
            };
        }

        public static TaskRequest BuildDocumentDownloadTaskRequest(string documentName, ICollection fileRequestInfo, TaskResultHandler resultHandler)
        {
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("TransferMode", DocumentTransferMode.Download);
            parameters.Add("DocumentName", documentName);
            parameters.Add("FileRequestInfo", fileRequestInfo, true);
            TaskRequest downloadRequest = new TaskRequest("Document Transfer");
            downloadRequest.Parameters = parameters;

            // With a handler the transfer runs as a modal dialog and the handler is attached; with
            // null the request keeps its default mode and has no handler.
            if (resultHandler != null)
            {
                downloadRequest.RequestMode = RequestMode.ModalDialog;
                downloadRequest.ResultHandler += resultHandler;
            }

            return downloadRequest;
        }

        public static TaskRequest BuildDocumentScanDetailTaskRequest(int practiceId, int dmsDocumentId, int pageNumber, TaskResultHandler resultHandler)
        {
            GeneralParameters parameters = new GeneralParameters();
            parameters.Add("EditPermissions", new SecurityPermissions(new SecurityPermission[] {SecurityPermission.ScannedDocumentEdit}));
            parameters.Add("PracticeID", practiceId);
            parameters.Add("DMSDocumentId", dmsDocumentId, true);
            // A page number of zero or below is left out entirely, so the scan task receives no
            // page to load.
            if (pageNumber > 0)
            {
                parameters.Add("PageNumberToLoad", pageNumber);
            }


            return new TaskRequest("Document Scan Detail")
            {
                RequestMode = RequestMode.ModalDialog,
                Parameters = parameters,
                ResultHandler = resultHandler
            };
        }
    }
}
