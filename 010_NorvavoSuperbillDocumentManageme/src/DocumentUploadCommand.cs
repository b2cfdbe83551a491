namespace Norvavo.Superbill.DocumentManagementServer.Client
{
	using System;
	using System.Data;
	using System.Collections;
	using System.Net;
	using System.IO;
	using Norvavo.Superbill.BrokerServer.Definition;

	using Microsoft.Win32;

	using iTextSharp.text.pdf;

	using System.Drawing;
	using System.Drawing.Imaging;

	/// <summary>
	/// Uploads a set of files one after another, updates each file's detail row as it completes,
	/// then saves the document details and, for updates, deletes the files listed in the caller's
	/// data before the upload.
	/// </summary>
	public class DocumentUploadCommand
	{
		private const string TABLE_DOCUMENT = "Document";
		private const string TABLE_DOCUMENT_FILE_INFO = "DocumentFileInfo";

		public event TransferProgressEventHandler DocumentTransferProgress;

		public delegate void UploadDocumentCompleteEventHandler(object sender, UploadDocumentCompleteEventArgs e);
		public event UploadDocumentCompleteEventHandler UploadDocumentComplete;

		ArrayList _uploadFileList;
		ArrayList _deleteFileList;
		PhysicalDocumentAccess _physicalData;
		LogicalDocumentsDataAccess _logicaData;
		HttpWebRequest _currentWebRequest;
		DataSet _documentInfo;
		DataTable _documentFileInfo;
		DataRow _documentToRecordAssociationInfo;

		int _pagesUploaded;
		bool _isNewDocument;
		bool _isCompleted = true;
		decimal _totalDocumentUploaded;
		decimal _totalDocumentSize;
		Exception _lastException;


		FileUploadRequestInfo _currentFileUploadRequest;

		/// <summary>
		/// Default constructor for DocumentUploadCommand.
		/// </summary>
		public DocumentUploadCommand()
		{

			_logicaData = new LogicalDocumentsDataAccess();


		}

		/// <summary>
		/// Adds a complete new set of files and meta data to a DMS record.
		/// </summary>
		/// <param name="documentInfo">The meta data to save.</param>
		/// <param name="fileUploadRequestInfo">Collection of FileRequestInfo objects that identify files you want to associate with the metadata</param>
		public void AddDocument(DataSet documentInfo, ICollection fileUploadRequestInfo)
		{
			AddDocument(documentInfo, fileUploadRequestInfo, true);
		}

		/// <summary>
		/// Updates a complete set of files and meta data to a DMS record.
		/// </summary>
		/// <param name="documentInfo">The meta data to save.</param>
		/// <param name="fileUploadRequestInfo">Collection of FileRequestInfo objects that identify files you want to associate with the metadata</param>
		public void UpdateDocument(DataSet documentInfo, ICollection fileUploadRequestInfo)
		{
			AddDocument(documentInfo, fileUploadRequestInfo, false);
		}

		/// <summary>
		/// Gets the web response, a .net object from the http protocol, from the upload initiated. If
		/// you encounter a Being Used exception check to see if you may have called a save
		/// Document twice and then getting the connection object to fast.
		/// </summary>
		public HttpWebRequest ConnectionRequest
		{
			get{return _currentWebRequest;}
		}

		private void AddDocument(DataSet documentInfo, ICollection fileUploadRequestInfo, bool isNew)
		{
			_isNewDocument = isNew;
			_isCompleted = true;
			_lastException = null;
			_pagesUploaded = 0;
			_totalDocumentUploaded = 0;
			_totalDocumentSize= 0;

			// Copied so removing finished items does not alter the caller's collection.
			_uploadFileList = new ArrayList(fileUploadRequestInfo);
			if (!isNew)
			{
				// Built before any upload changes the keys, so it holds the keys of the files
				// being replaced.
				_deleteFileList = CreateDeleteFileList(documentInfo);
			}

			_documentInfo = documentInfo;
			_documentFileInfo = documentInfo.Tables[TABLE_DOCUMENT_FILE_INFO];
			_documentToRecordAssociationInfo = null;
			if (documentInfo.Tables["DocumentToRecordAssociation"].Rows.Count > 0)
			{
					_documentToRecordAssociationInfo = documentInfo.Tables["DocumentToRecordAssociation"].Rows[0];
			}
			_pagesUploaded = 0;
			_totalDocumentSize = (decimal)GetDocumentSize(fileUploadRequestInfo);

			// With no files the details are saved straight away and no completion event is raised.
			// No file was replaced, so the listed files are still the document's and none is deleted.
			if (!UploadNextFile())
			{
				SaveDocumentInfo();
			}
		}

		/// <summary>
		/// Creates a list of the file guids which are in the document to be deleted. We create this list
		/// to iterate through at the end of the upload process and remove the now unreferenced files.
		/// </summary>
		/// <param name="documentInfo">the data to be saved</param>
		/// <returns>a list of guids of file system files to be deleted</returns>
		private ArrayList CreateDeleteFileList(DataSet documentInfo)
		{
			ArrayList deleteFileList = new ArrayList();
			DataTable fileInfo = documentInfo.Tables[TABLE_DOCUMENT_FILE_INFO];
			foreach(DataRow row in fileInfo.Rows)
			{
				deleteFileList.Add((Guid)row["DMSFileInfoKey"]);
			}
			return deleteFileList;
		}

		/// <summary>
		/// This method is used for updates. It takes the revised document and removes the
		/// underlying files which are no longer associated with the document.
		/// </summary>
		private void RemoveDeletedFiles()
		{
			for(int i=0; i<_deleteFileList.Count; i++)
			{
				_physicalData.DeleteDocument((Guid)_deleteFileList[i]);
			}
		}

		/// <summary>
		/// Saves the metadata set to the persistence layer
		/// </summary>
		private void SaveDocumentInfo()
		{
			_logicaData.SaveDocumentData(_documentInfo);
		}

		/// <summary>
		/// Updates the meta data related to a specific file
		/// </summary>
		/// <param name="dmsFileInfoRow">the row whose data to update</param>
		/// <param name="fileName">the name of the file to use for metadata</param>
		/// <param name="fileGuid">the guid to identify the physical file</param>
		/// <param name="contentDescriptorId">the content descriptor of the stored file, if any</param>
		private void UpdateFileInfo(DataRow dmsFileInfoRow, string fileName, Guid fileGuid, long? contentDescriptorId)
		{
			FileInfo fileInfo = new FileInfo(fileName);

			dmsFileInfoRow["DMSFileInfoKey"] = fileGuid;
			if(contentDescriptorId == null)
			    dmsFileInfoRow["ContentDescriptorId"] = DBNull.Value;
			else
				dmsFileInfoRow["ContentDescriptorId"] = contentDescriptorId;
			
			// Every uploaded file is given page status 3.
			dmsFileInfoRow["PageStatusTypeID"] = 3;
			dmsFileInfoRow["MimeType"] = GetMimeType(fileInfo.Extension);
			dmsFileInfoRow["SizeInBytes"] = fileInfo.Length;
			dmsFileInfoRow["OriginalFilename"] = fileInfo.Name;
			dmsFileInfoRow["FileCreatedDate"] = fileInfo.CreationTime;
			dmsFileInfoRow["FileModifiedDate"] = fileInfo.LastWriteTime;
			// The leading dot is removed, so ".pdf" is stored as "pdf"; a file with no extension
			// stores an empty string.
			if (fileInfo.Extension.Length>0)
				dmsFileInfoRow["Ext"] = fileInfo.Extension.Substring(1);
			else
				dmsFileInfoRow["Ext"] = "";

			// Page counts are read only when the first association row has record type 2; other
			// files keep the row's existing value.
			if (_documentToRecordAssociationInfo != null && Convert.ToInt32(_documentToRecordAssociationInfo["RecordTypeID"]) == (int)DMSRecordType.Encounter)
			{
				//Get page count for encounter documents
				dmsFileInfoRow["PageCount"] = ReadPageCounts(fileName);
			}

		}

		private int ReadPageCounts(string filePath)
		{
			// Stays 0 when the file does not exist.
			int nPageCount = 0;

			if (File.Exists(filePath))
			{

				// Extension checks ignore case; only ".pdf" and ".tiff" are opened, and any other
				// extension, including ".tif", counts as one page.
				if (String.Compare(System.IO.Path.GetExtension(filePath), ".pdf", true) == 0)
				{
					PdfReader pdfReader = null;

					try
					{
						//Assume file is 1 page 
						nPageCount = 1;
						//Try to open the file as a pdf, check how may pages it has
						pdfReader = new PdfReader(filePath);
						nPageCount = pdfReader.NumberOfPages;
						pdfReader.Close();
					}
					catch
					{
						if(pdfReader != null)
						{
							try
							{
								pdfReader.Close();
							}
							catch
							{
								nPageCount = 1;
							}
						}
					}
				}
				else if (String.Compare(System.IO.Path.GetExtension(filePath), ".tiff", true) == 0)
				{
					try
					{
						using(Bitmap bitmapFile = new Bitmap(filePath))
						{
							// Multi-page TIFF files report one frame per page.
							nPageCount = bitmapFile.GetFrameCount(FrameDimension.Page);
						}
					}
					catch
					{
						nPageCount = 1;							
					}
				}
				else
				{
					nPageCount = 1;
				}
			}
			return nPageCount;
		}

		/// <summary>
		/// Confirms the physical file described by a file info row
		/// </summary>
		/// <param name="documentFileInfo">the file info row to confirm</param>
		/// <returns>true if the file was confirmed, else false</returns>
		private bool ConfirmDocumentFileInfo(DataRow documentFileInfo)
		{
			Guid fileGuid = (Guid)documentFileInfo["DMSFileInfoKey"];
			string mimeType = Convert.ToString(documentFileInfo["MimeType"]);
			string recordTypeId = "";
			string recordId = "";
			// Without an association row the record type and id are sent as empty strings.
			if (_documentToRecordAssociationInfo != null)
			{
				recordTypeId = Convert.ToString(_documentToRecordAssociationInfo["RecordTypeID"]);
				recordId = Convert.ToString(_documentToRecordAssociationInfo["RecordID"]);
			}

			return _physicalData.ConfirmDocument(fileGuid, mimeType, recordTypeId, recordId);
		}

		/// <summary>
		/// Recrusively uploads the next file in the upload stack
		/// </summary>
		/// <returns>true if it uploaded a page, false if there are no pages left to upload</returns>
		bool UploadNextFile()
		{
			bool retVal = _uploadFileList.Count > 0;
			if (retVal)
			{
				FileUploadRequestInfo uploadRequest = (FileUploadRequestInfo)_uploadFileList[0];
				UploadFile(uploadRequest);
			}
			return retVal;
		}

		/// <summary>
		/// This method starts the process of uploading a file to the server.
		/// It sets up an event watcher and calls the method that starts the
		/// web request.
		/// </summary>
		/// <param name="fileUploadRequest">FileUploadRequestInfo for the file to upload</param>
		void UploadFile(FileUploadRequestInfo fileUploadRequest)
		{
			_physicalData = new PhysicalDocumentAccess();
			_physicalData.UploadComplete +=new UploadCompleteEventHandler(PhysicalData_UploadComplete);
			_physicalData.TransferProgress+=new TransferProgressEventHandler(PhysicalData_TransferProgress);
			_currentFileUploadRequest = fileUploadRequest;
			_currentWebRequest = _physicalData.AddDocument(fileUploadRequest.SourceFilePath, _documentInfo, _isNewDocument);
		}

		void PhysicalData_UploadComplete(object sender, UploadCompleteEventArgs e)
		{
			try
			{
				if (e.Completed)
				{
					_pagesUploaded=_pagesUploaded+1;
					DataRow dmsFileInfo = GetDocumentFileInfoRow(_currentFileUploadRequest.DMSFileInfoID);
					UpdateFileInfo(dmsFileInfo, e.FileName, e.FileGuid, e.ContentDescriptorId);
					// Uses the on-disk size just written to the row, so progress grows by whole
					// files.
					_totalDocumentUploaded = _totalDocumentUploaded + (decimal)dmsFileInfo["SizeInBytes"];
					// The confirmation result is ignored; the upload goes on either way.
					ConfirmDocumentFileInfo(dmsFileInfo);
					RemoveFileFromUploadList(_currentFileUploadRequest);
				
					// Each completion starts the next upload from inside this handler until the
					// list is empty.
					if (!UploadNextFile())
					{
						SaveDocumentInfo();
						if (!_isNewDocument)
						{
							RemoveDeletedFiles();
						}
						// Pages reports the number of file info rows, not the count of files
						// uploaded in this call.
						if (UploadDocumentComplete != null)
							UploadDocumentComplete(this,  new UploadDocumentCompleteEventArgs(_isCompleted, _lastException, _documentFileInfo.Rows.Count, this._totalDocumentSize));
					}
				}
				else
				{
					_isCompleted = false;
					// A failed file stops the sequence; document details are not saved and old
					// files are not deleted.
					if (UploadDocumentComplete != null)
						UploadDocumentComplete(this,  new UploadDocumentCompleteEventArgs(_isCompleted, _lastException, _documentFileInfo.Rows.Count, _totalDocumentSize));
				}
			}
			catch(Exception exe)
			{
				e.Completed = false;
				e.Exception = exe;
				_lastException = exe;
				_isCompleted = false;
				System.Console.WriteLine("Exception occurred in DocumentUploadCommand.PhysicalData_UploadComplete(): " + exe.Message);
				if (UploadDocumentComplete != null)
					UploadDocumentComplete(this,  new UploadDocumentCompleteEventArgs(_isCompleted, _lastException, _documentFileInfo.Rows.Count, _totalDocumentSize));
			}
		}

		private DataRow GetDocumentFileInfoRow(int dmsFileInfoID)
		{
			DataRow retVal = null;
			DataView dmsFileInfoView = new DataView(_documentInfo.Tables[TABLE_DOCUMENT_FILE_INFO]);
			dmsFileInfoView.RowFilter = "DMSFileInfoID = " + Convert.ToString(dmsFileInfoID);
			// Throws if no row has the requested id; with several matches the first is used.
			retVal = dmsFileInfoView[0].Row;
			return retVal;
		}

		void PhysicalData_TransferProgress(object sender, TransferProgressEventArgs e)
		{
			// there is a bit of a max value confusion here, the EventArgs for the transfer progress returns the
			// size of the file being uploaded, it adds that with total size of all previous uploadd files
			// the max is the total size of all documents being uploadd, not just one
			decimal transferredSoFar = _totalDocumentUploaded + (decimal)e.ProgressLength;
			//Raise the progress event to inform the caller how the doc transfer is going
			if (DocumentTransferProgress !=null)
			DocumentTransferProgress(this, new TransferProgressEventArgs(Convert.ToInt64(_totalDocumentSize),Convert.ToInt64(transferredSoFar)));

		}

		/// <summary>
		/// Calculates the number of bytes in the entire request
		/// </summary>
		/// <param name="fileRequestInfo">array list of FileUploadRequestInfo types</param>
		/// <returns>number of bytes in the request calculated from the file upload request info objects</returns>
		long GetDocumentSize(ICollection fileRequestInfo)
		{
			// Sizes are read from the local files, so a missing file throws before any upload
			// starts.
			long retVal= 0;
			
			foreach(FileUploadRequestInfo info in fileRequestInfo)
			{
				FileInfo fileInfo = new FileInfo(info.SourceFilePath);
				retVal += fileInfo.Length;
			}
			
			return retVal;

		}

		/// <summary>
		/// Removes a file from the request to upload
		/// </summary>
		/// <param name="request">the item to remove from the request</param>
		void RemoveFileFromUploadList(FileRequestInfo request)
		{
			_uploadFileList.Remove(request);
		}

		/// <summary>
		/// Uses the file extension to determine the mime type to save to the database. Uses the content type registry
		/// value to retrieve this information.
		/// </summary>
		/// <param name="fileExtension">gets the .xxx extension for the file being uploaded</param>
		/// <returns>the content type for this extension as registered with the windows operating system</returns>
		private string GetMimeType(string fileExtension)
		{
			string retVal="";
			// The extension, including its dot, is looked up as a key under HKEY_CLASSES_ROOT.
			RegistryKey ext = Registry.ClassesRoot.OpenSubKey(fileExtension);
			if(ext !=null)
			{
				retVal = (string)ext.GetValue("Content Type", "");
			}

			//Set it to a default if no type is returned
			if(retVal == "")
			{
				// Used both when the key is missing and when it has no Content Type value.
				return "application/octetstream";
			}

			return retVal;
		}
	}

	public class UploadDocumentCompleteEventArgs : EventArgs
	{
		public readonly bool Completed;
		/// <summary>
		/// Typed as object, so callers must cast to read exception details.
		/// </summary>
		public readonly object Exception;
		public readonly int Pages;
		public readonly decimal TotalSize;
		public UploadDocumentCompleteEventArgs(bool completed, Exception lastException, int pages, decimal totalSize)
		{
			Completed = completed;
			Exception = lastException;
			Pages = pages;
			TotalSize = totalSize;
		}
	}
}
