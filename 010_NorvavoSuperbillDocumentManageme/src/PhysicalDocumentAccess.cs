using System;
using System.Data;
using System.Net;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Superbill.DocumentManagementServer.Client;

namespace Norvavo.Superbill.DocumentManagementServer.Client
{
	/// <summary>
	/// Responsible for going against the backend DMS service with XML
	/// messages.
	/// </summary>
	internal class PhysicalDocumentAccess
	{
		/// <summary>
		/// The confirm body is a fileInfo element wrapping one info element per key; values are
		/// inserted unescaped.
		/// </summary>
		private const string XmlFormat = @"<fileInfo>{0}</fileInfo>";
		private const string XmlKeyValueFormat = @"<info key=""{0}"" value=""{1}"" />";
		/// <summary>
		/// Thirty minutes in milliseconds, sized for large file transfers.
		/// </summary>
		private const int HTTP_WEB_REQUEST_TIMEOUT = 1800000; //30 min
		/// <summary>
		/// Chunk size for both CopyStream and each async read or write; it must not exceed the
		/// RequestState buffer length.
		/// </summary>
		private const int BUFFER_SIZE = 40960;


		/// <summary>
		/// Event: TransferProgress - occurs during the download of a document from the server.
		/// </summary>
		public event TransferProgressEventHandler TransferProgress;
		/// <summary>
		/// Event: DownloadComplate - occurs after a document has been downloaded from the server.
		/// </summary>
		public event DownloadCompleteEventHandler DownloadComplete;
		/// <summary>
		/// Event: UploadComplete - occurs after a document has been uploaded to the server.
		/// </summary>
		public event UploadCompleteEventHandler UploadComplete;

		// Access to the Logical Documents database
		private LogicalDocumentsDataAccess _data;
		/// <summary>
		/// The file being uploaded
		/// </summary>
		private string _fileName;

		/// <summary>
		/// Is the file being uploaded a new page of a document.
		/// </summary>
		private bool _newFile;

		/// <summary>
		/// Represents the current asynchronous HttpWebRequest object.
		/// </summary>
		private HttpWebRequest _request;
		/// <summary>
		/// State of the current asynchronous HttpWebRequest.
		/// </summary>
		private RequestState _requestState;
		/// <summary>
		/// Keeps up with the length of the data transfer (download or upload).
		/// </summary>
		private long _downloadedLength;
		/// <summary>
		/// Synchronizes control of the _downloadedLength field and its associated
		/// Monitor.
		/// </summary>
		private object _downloadedLengthLock = new object();

		/// <summary>
		/// Keeps up with the total file size during a download or upload operation.
		/// </summary>
		private long _length;

		/// <summary>
		/// Allows for transferring the document's fileinfo page to whatever handler is 
		/// subscribed to the the UploadComplete event.
		/// </summary>
		private DataSet _fileInfo;

		/// <summary>
		///  Event driven multithreading helper.
		/// </summary>
		private ManualResetEvent _allDone = new ManualResetEvent(false);

		#region Constructors
		/// <summary>
		/// Constructs an instance of the P.D.A. class.
		/// </summary>
		public PhysicalDocumentAccess()
		{
			_data = new LogicalDocumentsDataAccess();
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Sends an XML string to the DMS service.  Used to create a
		/// new document in DMS.
		/// </summary>
		public HttpWebRequest AddDocument(string path, DataSet fileInfo, bool newFile)
		{
			// Store the data for later use in the completion event handler.
			_fileInfo = fileInfo;
			
			// Add the file.
			try
			{
				// Call broker to get the DMS URL
				string URL = _data.GetDMSUrl(DMSOperation.Add, Guid.Empty);

				// Add the filename to the URL
				URL += "&filename=" + path.Substring(path.LastIndexOf("\\")+1);

				// Post the data to the URL and hook up to the appropriate events
				// to handle the completed upload.
				HttpPutData(URL, path, newFile);

				// The request is returned so the caller can abort it; an abort surfaces as
				// RequestCanceled in the callbacks.
				return _request;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}


		/// <summary>
		/// Sends an XML string to the DMS service.  Used to tell DMS
		/// to confirm an uncommitted document (associate it with something
        /// permanent).
		/// </summary>
		public bool ConfirmDocument(Guid guid, string mimeType, string recordTypeId, string recordId)
		{
			// A confirm succeeds only when the response body is exactly "OK".
			try
			{
				// Call broker to get the DMS URL
				string URL = _data.GetDMSUrl(DMSOperation.Confirm, guid);

				// Set up the stream to be sent.
				MemoryStream stream = new MemoryStream();
				StreamWriter writer = new StreamWriter(stream);

				// Set up the xml document to tell the service what to do with the document
				// and to turn the Uncommitted document into a permanent document.
				string xml = string.Format(XmlKeyValueFormat, "MimeType", mimeType) +
							string.Format(XmlKeyValueFormat, "RecordTypeID", recordTypeId) +
							string.Format(XmlKeyValueFormat, "RecordID", recordId);

				// Wrap the xml
				xml = string.Format(XmlFormat, xml);

				// Write out the XML and set position back a the beginning
				// of the stream.
				writer.Write(xml);
				// Flush pushes the writer's buffered text into the memory stream; without it,
				// Length can be zero and an empty body is sent.
				writer.Flush();

				// Rewind so CopyStream sends the body from its first byte.
				stream.Position = 0;

				// Use a using statement to make sure the stream is closed and flushed.
				using (stream)
				{
					return HttpPutData(URL, stream) == "OK";
				}
			}
			catch (WebException WebEx)
			{

				// WebEx.Response is null on network failures, which makes this line throw a
				// NullReferenceException instead.
				throw new ApplicationException(HttpGetResponseString(WebEx.Response));
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Gets the document from the DMS server.
		/// </summary>
		/// <param name="guid">[Input] The document to get.</param>
		/// <param name="path">[Input] The full path of the location where the file will be downloaded.</param>
		/// <param name="doAsync">[Input] Flag to indicate whether the download should be
		/// done asynchronously or not.</param>
		/// <returns>The <see cref="HttpWebRequest" /> that is used to get the document
		/// from the server.</returns>
		public HttpWebRequest GetDocument(Guid guid, string path, Boolean doAsync)
		{
			// The public overload always uses the practice URL; only the explicit global methods
			// use the global one.
			return GetDocument(guid, path, false, doAsync);
		}


		/// <summary>
		/// Gets the document from the DMS server using asynchronous threads.
		/// </summary>
		/// <param name="guid">[Input] The document to get.</param>
		/// <param name="path">[Input] The full path of the location where the file will be downloaded.</param>
		/// <returns>The <see cref="HttpWebRequest" /> that is used to get the document
		/// from the server.</returns>
		public HttpWebRequest GetDocument(Guid guid, string path)
		{
			return GetDocument(guid, path, false, true);
		}

		/// <summary>
		/// Gets the global document from the DMS server using asynchronous threads.
		/// </summary>
		/// <param name="guid">[Input] The document to get.</param>
		/// <param name="path">[Input] The full path of the location where the file will be downloaded.</param>
		/// <returns>The <see cref="HttpWebRequest" /> that is used to get the document
		/// from the server.</returns>
		public HttpWebRequest GetGlobalDocument(Guid guid, string path)
		{
			return GetDocument(guid, path, true, true);
		}

		/// <summary>
		/// Gets the document from the DMS server synchronously.
		/// </summary>
		/// <param name="guid">[Input] The document to get.</param>
		/// <returns>The <see cref="HttpWebResponse" /> that is used to get the document
		/// from the server.</returns>
		public HttpWebResponse GetDocument(Guid guid)
		{
			return GetDocument(guid, false);
		}

		/// <summary>
		/// Gets the global document from the DMS server synchronously.
		/// </summary>
		/// <param name="guid">[Input] The document to get.</param>
		/// <returns>The <see cref="HttpWebResponse" /> that is used to get the document
		/// from the server.</returns>
		public HttpWebResponse GetGlobalDocument(Guid guid)
		{
			return GetDocument(guid, true);
		}

		/// <summary>
		/// Delete an uncommitted logical document in the DMS server.
		/// </summary>
		/// <param name="guid">[Input] The document to be deleted.</param>
		/// <returns>true if the uncommitted document is deleted, false otherwise.</returns>
		public bool DeleteDocument(Guid guid)
		{
			try
			{
                // Call the broker to get the DMS URL
				string URL = _data.GetDMSUrl(DMSOperation.Delete, guid);
				// Any non-WebException failure becomes false, while a WebException is rethrown
				// with the server's response text.
				return HttpGetString(URL) == "OK";
			}
			catch (WebException WebEx)
			{

				throw new ApplicationException(HttpGetResponseString(WebEx.Response));
			}
			catch (Exception)
			{
				return false;
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Gets a document from the DMS server.
		/// </summary>
		/// <param name="guid">[Input] The document to get.</param>
		/// <param name="path">[Input] The full path of the location where the file will be downloaded.</param>
		/// <param name="asyncDownload">[Input] Flag to indicate whether the download should be
		/// done asynchronously or not.</param>
		/// <returns>The <see cref="HttpWebRequest" /> that is used to get the document
		/// from the server.</returns>
		private HttpWebRequest GetDocument(Guid guid, string path, Boolean global, Boolean asyncDownload)
		{
			try
			{
				// Call broker to get the DMS URL
				string URL = "";

				if (global)
				{
					URL = _data.GetGlobalDMSUrl(DMSOperation.Retrieve, guid);
				}
				else
				{
					URL = _data.GetDMSUrl(DMSOperation.Retrieve, guid);
				}

				// Post the data to the URL
				HttpGetData(URL, path, asyncDownload);

				// With asyncDownload false the download has already finished on this thread, and
				// DownloadComplete fired, before this returns.
				return _request;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Gets a document from the DMS server synchronously.
		/// </summary>
		/// <param name="guid">[Input] The document to get.</param>
		/// <returns>The <see cref="HttpWebResponse" /> that is used to get the document
		/// from the server.</returns>
		private HttpWebResponse GetDocument(Guid guid, Boolean global)
		{
			try
			{
				// Call broker to get the DMS URL
				string URL = "";

				if (global)
				{
					URL = _data.GetGlobalDMSUrl(DMSOperation.Retrieve, guid);
				}
				else
				{
					URL = _data.GetDMSUrl(DMSOperation.Retrieve, guid);
				}

				// Get the document from the server
				return HttpGetDataSynchronously(URL);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		#region Synchronous HTTP Code

		/// <summary>
		/// Uses HTTP to PUT data (upload a file) to a site.
		/// </summary>
		private void HttpPutData(string url, string fileName, bool newFile)
		{
			// Get the length of the file for progress calculations
			Stream stream = File.OpenRead(fileName);
			// Opened only to read the size; ContentLength must equal the bytes written later, or
			// the request fails.
			_length = stream.Length;
			stream.Close();

			// Get the request object and set its properties.
			_request = (HttpWebRequest)HttpWebRequest.Create(url);
			_request.Method = "PUT";
			// Buffering is turned off so large files stream directly; this requires ContentLength
			// to be set before the request stream is opened.
			_request.AllowWriteStreamBuffering = false;
			_request.ContentLength = _length;
			_request.ContentType = "application/octet-stream";
			_request.Timeout = HTTP_WEB_REQUEST_TIMEOUT;
			_fileName = fileName;
			_newFile = newFile;
			// Start the asynchronous upload of the document.
			StartAsyncUpload();
		}

		/// <summary>
		/// Uses HTTP to PUT data (metadata) to a site.
		/// </summary>
		private string HttpPutData(string url, Stream data)
		{
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
			request.Method = "PUT";
			request.ContentLength = data.Length;
			request.ContentType = "application/octet-stream";
			request.Timeout = HTTP_WEB_REQUEST_TIMEOUT;

			Stream dataStream = request.GetRequestStream();
			CopyStream(data, dataStream);
			dataStream.Close();
			// On a WebException this sets fields on _requestState, which is null until an async
			// transfer has run on this instance.
			return this.HttpGetResponseString(request);
		}

		// Get an asynchronous response stream
		private void HttpGetData(string url, string fileName, Boolean asyncDownload)
		{
			_request = (HttpWebRequest)HttpWebRequest.Create(url);
			_request.Method = "GET";
			_request.ContentType = "application/octet-stream";
			_request.Timeout = HTTP_WEB_REQUEST_TIMEOUT;
			_fileName = fileName;

			// The async path returns at once and reports through DownloadComplete; the sync path
			// blocks the caller for the whole transfer.
			if (asyncDownload)
			{
				StartAsyncDownload();
			}
			else
			{
				StartDownload();
			}
		}

		// Get a synchronous response stream
		private HttpWebResponse HttpGetDataSynchronously(string url)
		{
			_request = (HttpWebRequest)HttpWebRequest.Create(url);
			_request.Method = "GET";
			_request.ContentType = "application/octet-stream";
			_request.Timeout = HTTP_WEB_REQUEST_TIMEOUT;

			// GetResponse throws a WebException for error statuses, so the status check below
			// catches only other non-OK successes.
			HttpWebResponse objResponse = _request.GetResponse() as HttpWebResponse;

			if (objResponse.StatusCode != HttpStatusCode.OK)
			{
				throw new ApplicationException("Document Management cound not find the required data on the server.");
			}

			return objResponse;
		}

		/// <summary>
		/// Uses HTTP to GET simple string data
		/// </summary>
		private string HttpGetString(string url)
		{
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
			request.Method = "GET";
			request.ContentType = "application/octet-stream";

			return this.HttpGetResponseString(request);
		}

		/// <summary>
		/// Uses HTTP to GET and return data from the web response.
		/// </summary>
		private string HttpGetResponseString(HttpWebRequest request)
		{
			string retVal = "";
			
			try
			{
				HttpWebResponse response = (HttpWebResponse)request.GetResponse();

				StreamReader reader = new StreamReader(response.GetResponseStream());
				retVal = reader.ReadToEnd();
				reader.Close();
			}
			catch (WebException WebEx)
			{
				// Errors are recorded on the shared request state and "" is returned, so callers
				// see an empty result rather than an exception.
				_requestState.Completed = false;
				_requestState.Exception = new ApplicationException(HttpGetResponseString(WebEx.Response));
			}

			return retVal;
		}

		/// <summary>
		/// Closes all of the streams and returns the string result from the web response.
		/// </summary>
		private string HttpGetResponseString(WebResponse response)
		{
			// Callers must pass a non-null response; on network errors WebException.Response is
			// null.
			StreamReader reader = new StreamReader(response.GetResponseStream());
			string retVal = reader.ReadToEnd();
			reader.Close();

			return retVal;
		}

		// Utility Method
		private void CopyStream(Stream input, Stream output)
		{
			byte[] buffer = new byte[BUFFER_SIZE];

			// Write passed data to the stream to be sent.
			int bytesRead;
			while ((bytesRead = input.Read(buffer, 0, BUFFER_SIZE)) > 0)
				output.Write(buffer, 0, bytesRead);

			// Flush before the caller closes the request stream so every buffered byte is sent.
			output.Flush();
		}

		#endregion

		#region Asynchronous Download

		/// <summary>
		/// Starts the asynchronous download.
		/// </summary>
		private void StartAsyncDownload()
		{
			Thread downloadThread = new Thread(new ThreadStart(this.StartDownload));
			// Set the thread to a background thread so that it will not prevent
			// the application from exiting.
			downloadThread.IsBackground = true;
			downloadThread.Start();
		}

		/// <summary>
		/// Starts the download.
		/// </summary>
		private void StartDownload()
		{
			// Runs on the caller's thread or a background thread; the event is therefore raised on
			// that thread and handlers must marshal to the UI themselves.
			Boolean success = Download();

			DownloadCompleteEventArgs args = new DownloadCompleteEventArgs(success);
			
			// Log error if not successful.
			if(!success && _requestState.Exception != null)
			{
				args.Exception = _requestState.Exception;
			}

			// Raise the download complete event.
			if (DownloadComplete != null)
			{
				DownloadComplete.Invoke(this, args);
			}
		}

		/// <summary>
		/// Downloads the file automatically.
		/// </summary>
		private bool Download()
		{
			Boolean success = true;

			try
			{
				// Reset before starting I/O so a signal left over from an earlier transfer does
				// not release the wait immediately.
				_allDone.Reset();

				_downloadedLength = 0;

				_requestState = new RequestState();

				_requestState.Request = _request;

				_requestState.TargetFilename = _fileName;

				// Get the responses of all things.
				_requestState.Request.BeginGetResponse(
					new AsyncCallback(ResponseCallback),
					_requestState);

				// Wait for the download to complete before returning the results.
				_allDone.WaitOne();

				Boolean requestState = _requestState.Completed;
				// Make sure the length matches
				Boolean bytesCount = _downloadedLength == _length;

				// Return the result of the completed state and the bytes transferred.
				success = requestState && bytesCount;
			}
			catch (WebException WebEx)
			{
				success = false;
				_requestState.Completed = false;
				_requestState.Exception = new ApplicationException(HttpGetResponseString(WebEx.Response));
			}
			catch (Exception ex)
			{
				success = false;
				_requestState.Completed = false;
				_requestState.Exception = ex;
			}

			return success;
		}

		/// <summary>
		/// Uses the Begin/End asynchronous pattern to do all downloading asynchronously.
		/// </summary>
		private void ResponseCallback(IAsyncResult ar)
		{
			// The call back object has state that we need to pass on
			RequestState requestState = ar.AsyncState as RequestState;

			try
			{
				// Get web summary information
				HttpWebRequest request = requestState.Request;
				HttpWebResponse response = request.EndGetResponse(ar) as HttpWebResponse;

				// Get web page as stream
				requestState.ResponseStream = response.GetResponseStream();
				// This overwrites any expected size with the server's value; progress and the
				// final check both use it.
				_length = response.ContentLength;

				// Start reading data from the server by using the response stream.
				requestState.ResponseStream.BeginRead(requestState.Buffer, 0, BUFFER_SIZE, new AsyncCallback(ReadCallback), requestState);
			}
			catch (WebException WebEx)
			{
				// The wait is released before Exception is stored, so the waiting thread may read
				// it while it is still unset.
				_allDone.Set();

				// WebResponse is null when network error occurs.
				if(WebEx.Response != null)
				{
					requestState.Exception = new ApplicationException(HttpGetResponseString(WebEx.Response));
				}
				else
				{
					requestState.Exception = WebEx;
				}
			}
			catch (Exception ex)
			{				
				_allDone.Set();
				requestState.Exception = ex;
			}
		}

		/// <summary>
		/// Uses the Begin/End asynchronous pattern to do all downloading asynchronously.
		/// </summary>
		private void ReadCallback(IAsyncResult asyncResult)
		{
			RequestState requestState = null;

			try
			{
				requestState = asyncResult.AsyncState as RequestState;
				// Get the streams.
				Stream responseStream = requestState.ResponseStream;
				// EndRead returning 0 marks end of stream; that is the only normal completion
				// path.
				int bytesRead = responseStream.EndRead(asyncResult);
				// Read the HTML page and then use the associated response object to append the
				// end of the response stream.
				if (bytesRead > 0)
				{
					// Append the data to the file.
					requestState.AppendDataToFile(bytesRead);

					// Keep track of the total bytes transferred.
					lock (_downloadedLengthLock)
					{
						_downloadedLength += bytesRead;
					}

					if (TransferProgress != null)
					{
						// The counter is read outside the lock for the event, so the value passed
						// may lag a concurrent update.
						TransferProgressEventArgs args = new TransferProgressEventArgs(_length, _downloadedLength);
						args.ContentName = GetTargetFileName(asyncResult);
						TransferProgress.Invoke(this, args);
					}

					// Start back up again for more data.
					responseStream.BeginRead(requestState.Buffer, 0, BUFFER_SIZE, new
						AsyncCallback(ReadCallback), requestState);
				}
				else
				{
					//close the response stream and the file stream
					responseStream.Close();
					requestState.CloseFile();
					requestState.Completed = true;
					this._allDone.Set();
				}
			}
			catch (WebException WebEx)
			{
				//When cancelled, throws network connection has been closed exception
				if (WebEx.Status == WebExceptionStatus.RequestCanceled
				&& requestState != null)
				{
					requestState.ResponseStream.Close();
					requestState.CloseFile();
					requestState.Completed = true;
					this._allDone.Set();
				}
				else
				{
					//Some other web exception
					_allDone.Set();
					// WebEx.Response is null when a network error occurs.
					requestState.Exception = WebEx.Response != null
						? new ApplicationException(HttpGetResponseString(WebEx.Response))
						: WebEx;
				}
			}
			catch (Exception ex)
			{
				// Pass exception to waiting thread
				_allDone.Set();
				requestState.Exception = ex;
			}
		}

		/// <summary>
		/// Retrieve the target file name form the result object.
		/// </summary>
		private string GetTargetFileName(IAsyncResult res)
		{
			string result = string.Empty;

			if (res.AsyncState is RequestState)
			{
				FileInfo fileInfo = new FileInfo(((RequestState)res.AsyncState).TargetFilename);
				// Removes every occurrence of the extension text from the name, not just the
				// trailing one, e.g. "a.pdf.pdf" becomes "a".
				result = fileInfo.Name.Replace(fileInfo.Extension, string.Empty);
			}

			return result;
		}

		#endregion

		#region Asynchronous Upload

		/// <summary>
		/// Starts the asynchronous upload.
		/// </summary>
		private void StartAsyncUpload()
		{
			Thread uploadThread = new Thread(new ThreadStart(this.AsyncUpload));
			// Set the thread to a background thread so that it will not prevent
			// the application from exiting.
			uploadThread.IsBackground = true;
			uploadThread.Start();
		}

		/// <summary>
		/// Performs the upload of the file.
		/// </summary>
		private void AsyncUpload()
		{
			Boolean success = false;
			// The server reply is expected as "guid,length" with the literal "null" for no length,
			// e.g. "…,2048" gives length 2048.
			string str = Upload(ref success);
			Guid guid = Guid.Empty;
			long? length = null;
			UploadCompleteEventArgs args = null;
			
			if(success)
			{
				string[] data = str.Split(',');
				guid = new Guid(data[0]);
				// A reply without a comma makes data[1] throw on this background thread, and no
				// event is raised.
				if(!data[1].Equals("null"))
				{
					length = Convert.ToInt64(data[1]);
				}
				args = new UploadCompleteEventArgs(success, guid, length, _fileInfo, _newFile, _fileName);
			}
			else
			{
				args = new UploadCompleteEventArgs(success, guid, length, _fileInfo, _newFile, _fileName);
				if(_requestState.Exception != null)
				{
					args.Exception = _requestState.Exception;
				}
				else
				{
					// With no recorded exception the server's reply text serves as the error
					// message.
					args.Exception = new ApplicationException(str);
				}
			}
			
			if(UploadComplete != null)
			{
				UploadComplete.Invoke(this, args);
			}
		}

		/// <summary>
		/// Responsible that needs to do the actual I/O
		/// </summary>
		/// <param name="success">Flag to indicator whether the upload was successful or not.</param>
		/// <returns>String representing the outcome of the upload.</returns>
		private string Upload(ref Boolean success)
		{
			string str = "";

			try
			{
				// Allow reset.
				_allDone.Reset();
				_downloadedLength = 0;
				_requestState = new RequestState();
				_requestState.Request = _request;
				_requestState.SourceFilename = _fileName;
				// Opening the request stream sends headers; the content length and buffering
				// settings must be final by now.
				_requestState.RequestStream = _request.GetRequestStream();
				// A zero-length write only starts the callback chain; the first WriteCallback
				// reads the first chunk from the file.
				_requestState.RequestStream.BeginWrite(_requestState.Buffer, 0, 0, new AsyncCallback(WriteCallback), _requestState);

				// Wait until the specified document have been transferred.
				_allDone.WaitOne();

				// The response is read only after all chunks are written and the stream is closed
				// in WriteCallback; a length mismatch surfaces here.
				_requestState.RequestStream.Flush();
				str = HttpGetResponseString(_requestState.Request);
			
				// Finish upload
				Boolean requestState = _requestState.Completed;
				// Make sure the length matches
				Boolean bytesCount = _downloadedLength == _length;

				// Return the result of the completed state and the bytes transferred.
				success = requestState && bytesCount;
			}
			catch (WebException WebEx)
			{
				success = false;
				_requestState.Completed = false;
				_requestState.Exception = new ApplicationException(HttpGetResponseString(WebEx.Response));
			}
			catch (Exception ex)
			{
				success = false;
				_requestState.Completed = false;
				_requestState.Exception = ex;
			}

			return str;
		}

		/// <summary>
		/// Each callback ends the previous write, reads the next chunk from the file and starts the
		/// next write, until the file returns zero bytes.
		/// </summary>
		private void WriteCallback(IAsyncResult asyncResult)
		{
			RequestState requestState = null;

			try
			{
				requestState = asyncResult.AsyncState as RequestState;
				requestState.RequestStream.EndWrite(asyncResult);
				Stream requestStream = requestState.RequestStream;
				int bytesRead = requestState.ReadDataFromFile();

				if (bytesRead > 0)
				{
					// Keep track of the total bytes transferred.
					lock (_downloadedLengthLock)
					{
						_downloadedLength += bytesRead;
					}

					if (TransferProgress != null)
					{
						// Upload progress events carry no ContentName, unlike download progress.
						TransferProgress.Invoke(this, new TransferProgressEventArgs(_length, _downloadedLength));
					}

					//pass on to the next write
					requestStream.BeginWrite(requestState.Buffer, 0, bytesRead, new AsyncCallback(WriteCallback), requestState);
				}
				else
				{
					// Closing the request stream ends the body; Upload then reads the server's
					// reply.
					requestStream.Close();
					requestState.CloseFile();

					requestState.Completed = true;
					_allDone.Set();
				}
			}
			catch (WebException WebEx)
			{
				//When cancelled, throws network connection has been closed exception
				if (WebEx.Status == WebExceptionStatus.RequestCanceled
				&& requestState != null)
				{
					requestState.RequestStream.Close();
					requestState.CloseFile();
					requestState.Completed = true;
					_allDone.Set();
				}
				else
				{
					//Some other web exception
					_allDone.Set();
					// WebEx.Response is null when a network error occurs.
					requestState.Exception = WebEx.Response != null
						? new ApplicationException(HttpGetResponseString(WebEx.Response))
						: WebEx;
				}
			}
			catch (Exception ex)
			{
				// Pass exception to waiting thread
				_allDone.Set();
				requestState.Exception = ex;
			}
		}

		#endregion

		#endregion
	}
}
