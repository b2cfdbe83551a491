namespace Norvavo.Superbill.DocumentManagementServer.Client
{
	using System;
	using System.Collections;
	using System.Threading;
	using System.Net;


	/// <summary>
	/// Downloads a list of files one after another, each starting when the previous one completes,
	/// and reports progress against the combined size of all files.
	/// </summary>
	public class DocumentDownloadCommand
	{
		public event TransferProgressEventHandler DocumentTransferProgress;
		
		public delegate void DownloadPageCompleteEventHandler(object sender, DownloadPageCompleteEventArgs e);
		public event DownloadPageCompleteEventHandler DownloadPageComplete;
		
		public delegate void DownloadDocumentCompleteEventHandler(object sender, DownloadDocumentCompleteEventArgs e);
		public event DownloadDocumentCompleteEventHandler DownloadDocumentComplete;


		PhysicalDocumentAccess _physicalData;
		ArrayList _downloadFileList;
		HttpWebRequest _currentWebRequest;
		Thread _currentThread;
		int _pagesDownloaded;
		decimal _totalDocumentDownloaded;
		decimal _totalDocumentSize;
		Exception _lastException;
		bool _isCompleted = true;
		bool _doAsync = true;

		/// <summary>
		/// Default method, will do a Asychronous callback
		/// </summary>
		public DocumentDownloadCommand()
		{
			
		}

        /// <summary>
        /// Will do a Asychronous callback if the value of doAsync is true else will Synchronously.
        /// </summary>
        /// <param name="doAsync"></param>
        public DocumentDownloadCommand(bool doAsync)
		{
			_doAsync = doAsync;
		}

		/// <summary>
		/// Takes in a collection of request information returned from the DocumentRequestQueryEngine class.
		/// </summary>
		/// <param name="fileRequestInfo">ICollection  of type FileRequestInfo</param>
		public void GetDocument(ICollection fileRequestInfo)
		{
			_downloadFileList = new ArrayList();
			// Only download requests are kept; any other request types in the collection are
			// ignored.
			foreach(FileRequestInfo fileRequest in fileRequestInfo)
			{
				if(fileRequest is FileDownloadRequestInfo)
				{
					_downloadFileList.Add(fileRequest);
				}
			}
			
			_pagesDownloaded = 0;
			_isCompleted = true;
			_lastException = null;
			_totalDocumentDownloaded = 0;
			// The total is taken from the sizes declared in the requests, not from the downloaded
			// data.
			_totalDocumentSize=GetDocumentRequestSize(_downloadFileList);

			// With nothing to download the completion event fires at once with zero pages.
			if (!DownloadNextFile() &&
				DownloadDocumentComplete != null)
				DownloadDocumentComplete(this, new DownloadDocumentCompleteEventArgs(_isCompleted, _lastException, _pagesDownloaded, _totalDocumentSize));
		}

		/// <summary>
		/// Gets the web response, a .net object from the http protocol, from the download initiated. If
		/// you encounter a Being Used exception check to see if you may have called a getdocument twice
		/// then getting the connection object to fast.
		/// </summary>
		public HttpWebRequest ConnectionRequest
		{
			get{return _currentWebRequest;}
		}

		/// <summary>
		/// Calculates the number of bytes in the entire request
		/// </summary>
		/// <param name="fileDownloadRequestInfo">array list of FileDownloadInfo types</param>
		/// <returns>number of bytes in the request calculated from the file download request info objects</returns>
		private decimal GetDocumentRequestSize(ArrayList fileDownloadRequestInfo)
		{
			decimal retVal= 0;
			for(int i=0;i<fileDownloadRequestInfo.Count;i++)
			{
				FileDownloadRequestInfo info= (FileDownloadRequestInfo)fileDownloadRequestInfo[i];
				retVal = retVal + info.FileSizeInBytes;
			}
			return retVal;
		}

		/// <summary>
		/// This method recursively downloads the next file in the file list
		/// </summary>
		/// <returns>true if there is another file to download, false otherwise</returns>
		bool DownloadNextFile()
		{
			// The list doubles as the queue: the head is the file in flight and is removed only
			// after it completes.
			bool retVal = _downloadFileList.Count > 0;

			if (retVal)
			{
				FileDownloadRequestInfo downloadRequest = (FileDownloadRequestInfo)_downloadFileList[0];
				DownloadFile(downloadRequest);
			}
			return retVal;
		}

		/// <summary>
		/// This method starts the process of downloading a file from the server.
		/// It sets up an event watcher and calls the method that starts the
		/// web request.
		/// </summary>
		/// <param name="fileRequest">FileDownloadRequestInfo for the file to download</param>
		void DownloadFile(FileDownloadRequestInfo fileRequest)
		{
			_currentThread = Thread.CurrentThread;
			// A fresh access object per file, so handlers from earlier files do not fire again.
			_physicalData = new PhysicalDocumentAccess();
			_physicalData.TransferProgress +=new TransferProgressEventHandler(PhysicalData_TransferProgress);
		 	_physicalData.DownloadComplete += new DownloadCompleteEventHandler(PhysicalData_DownloadComplete);
			_currentWebRequest =_physicalData.GetDocument((Guid)fileRequest.DMSFileInfoKey, fileRequest.TargetFilePath, _doAsync); // Document Downloader , start
		}
		
		void PhysicalData_TransferProgress(object sender, TransferProgressEventArgs e)
		{
			// there is a bit of a max value confusion here, the EventArgs for the transfer progress returns the
			// size of the file being downloaded, it adds that with total size of all previous downloaded files
			// the max is the total size of all documents being downloaded, not just one
			decimal transferredSoFar = _totalDocumentDownloaded + (decimal)e.ProgressLength;

			//Raise the progress event to inform the caller how the doc transfer is going
			if (DocumentTransferProgress !=null)
			{
				TransferProgressEventArgs newArgs = new TransferProgressEventArgs(Convert.ToInt64(_totalDocumentSize), Convert.ToInt64(transferredSoFar));
				newArgs.ContentName = e.ContentName;
				DocumentTransferProgress(this,newArgs);
			}
		}

		void PhysicalData_DownloadComplete(object sender, DownloadCompleteEventArgs e)
		{
			try
			{
				if(e.Completed)
				{
					_pagesDownloaded=_pagesDownloaded+1;
			
					FileDownloadRequestInfo completeFile = (FileDownloadRequestInfo)_downloadFileList[0];

					// Uses the declared size so later progress matches the declared total.
					_totalDocumentDownloaded = _totalDocumentDownloaded + completeFile.FileSizeInBytes;
					DownloadPageCompleteEventArgs pageComplete  = new DownloadPageCompleteEventArgs(completeFile, _pagesDownloaded);
				
					if (DownloadPageComplete !=null)
						DownloadPageComplete(this, pageComplete);
				
					RemoveFileFromDownloadList(completeFile);
			
					if (!DownloadNextFile() && DownloadDocumentComplete != null)
						DownloadDocumentComplete(this, new DownloadDocumentCompleteEventArgs(_isCompleted, _lastException, _pagesDownloaded, _totalDocumentSize));
				}
				else
				{
					// A failed file is removed and followed by the next; the document is reported
					// as not completed.
					_isCompleted= false;
					if (e.Exception != null)
						_lastException = e.Exception;
					RemoveFileFromDownloadList((FileRequestInfo)_downloadFileList[0]);

					if (!DownloadNextFile() && DownloadDocumentComplete != null)
						DownloadDocumentComplete(this, new DownloadDocumentCompleteEventArgs(_isCompleted, _lastException, _pagesDownloaded, _totalDocumentSize));
				}
			}
			catch(Exception exe)
			{
				e.Exception = exe;
				_lastException = exe;
				_isCompleted = false;
				// The exception is recorded but not rethrown, and the remaining files are not
				// started; the caller is told through the document-complete event.
				System.Console.WriteLine("Exception occurred in DocumentDownloadCommand.PhysicalData_DownloadComplete(): " + exe.Message);
				if (_downloadFileList.Count > 0)
				{
					_downloadFileList.Clear();
					if (DownloadDocumentComplete != null)
						DownloadDocumentComplete(this, new DownloadDocumentCompleteEventArgs(_isCompleted, _lastException, _pagesDownloaded, _totalDocumentSize));
				}
			}
		}

		private void RemoveFileFromDownloadList(FileRequestInfo fileRequestInfo)
		{
			_downloadFileList.Remove(fileRequestInfo);
		}
	}

	public class DownloadPageCompleteEventArgs : EventArgs
	{ 

		public readonly FileRequestInfo RequestInfo;
		public readonly int PageNumber;

		public DownloadPageCompleteEventArgs(FileRequestInfo requestInfo, int pageNumber)
		{
			RequestInfo = requestInfo;
			PageNumber = pageNumber;
		}
	}
	

	public class DownloadDocumentCompleteEventArgs : EventArgs
	{
		public readonly bool Completed;
		public readonly Exception Exception;
		public readonly int Pages;
		public readonly decimal TotalSize;

		public DownloadDocumentCompleteEventArgs(bool completed, Exception lastException, int pages, decimal totalSize)
		{
			Completed = completed;
			Exception = lastException;
			Pages = pages;
			TotalSize = totalSize;
		}
	}
}
