namespace Norvavo.Superbill.DocumentManagementServer.Client
{
	using System;
	using System.Data;
	using System.Threading;
	using System.Net;
	using Norvavo.Superbill.BrokerServer.Definition;

	/// <summary>
	/// Provides methods to manipulate both physical PDF documents and their meta data information
	/// </summary>
	public class DMSClient
	{
		PhysicalDocumentAccess _physical;
		LogicalDocumentsDataAccess _logical;
		Thread _currentThread;

		public event TransferProgressEventHandler TransferProgress;
		
		public event DownloadCompleteEventHandler DownloadComplete;

		public event UploadCompleteEventHandler UploadComplete;

		/// <summary>
		/// Constructor
		/// </summary>
		public DMSClient()
		{
			_logical = new LogicalDocumentsDataAccess();
			_physical = new PhysicalDocumentAccess();
			// Events from the physical layer are re-raised with this client as sender.
			_physical.TransferProgress+=new Norvavo.Superbill.DocumentManagementServer.Client.TransferProgressEventHandler(Event_Physical_TransferProgress);
			_physical.DownloadComplete+=new Norvavo.Superbill.DocumentManagementServer.Client.DownloadCompleteEventHandler(Event_Physical_DownloadComplete);
			_physical.UploadComplete+=new Norvavo.Superbill.DocumentManagementServer.Client.UploadCompleteEventHandler(Event_Physical_UploadComplete);
		}


		/// <summary>
		/// Adds a new document to the document manager
		/// </summary>
		/// <param name="path">the path to the file on the users local file system</param>
		/// <param name="data">the meta data information about the file</param>
		/// <returns>a httpwebrequest for tracking purposes</returns>
		public HttpWebRequest AddDocument(string path, DataSet data)
		{
			// The calling thread is stored so the upload-complete handler, which may run on
			// another thread, can copy its logical call context back.
			_currentThread=Thread.CurrentThread;
			return _physical.AddDocument(path, data, true);
		}


		/// <summary>
		/// Saves an update to an existing document
		/// </summary>
		/// <param name="path">the path to the file on the users local file system</param>
		/// <param name="data">the meta data information about the file</param>
		/// <returns>a httpwebrequest for tracking purposes</returns>
		public HttpWebRequest UpdateDocument(string path, DataSet data)
		{
			_currentThread=Thread.CurrentThread;
			return _physical.AddDocument(path, data, false);
		}

		/// <summary>
		/// Updates the meta data for a document without saving any physical file data
		/// </summary>
		/// <param name="data">meta data for a document</param>
		/// <returns>success/failure</returns>
		public bool UpdateDocumentDetail(DataSet data)
		{
			return _logical.UpdateDocumentDetail(data);
		}

		/// <summary>
		/// Gets a document based on it's guid, streaming it to a file
		/// </summary>
		/// <param name="guid">The guid associated with this document on its original save</param>
		/// <param name="path">file system path to stream document data to</param>
		/// <returns>A httpwebrequest for tracking purposes</returns>
		public HttpWebRequest GetDocument(Guid guid, string path)
		{
			return _physical.GetDocument(guid, path);
		}

		/// <summary>
		/// Gets a document based on it's guid returning a web response
		/// </summary>
		/// <param name="guid">The guid associated with this document on its original save</param>
		/// <returns>httpwebresponse with the document data</returns>
		public HttpWebResponse GetDocument(Guid guid)
		{
			return _physical.GetDocument(guid);
		}

		/// <summary>
		/// Gets a document based on its guid returning a web response. This calls a
		/// page specifically made to handle css, image and js files. This should not
		/// be used for PDFs or other UI type files for which non Global Content Types
		/// are defined.
		/// </summary>
		/// <param name="guid">The guid associated with this document on its original save</param>
		/// <returns>httpwebresponse with the document data</returns>
		public HttpWebResponse GetGlobalDocument(Guid guid)
		{
			return _physical.GetGlobalDocument(guid);
		}

		/// <summary>
		/// Gets a dataset of all the meta data associated with a specific record
		/// </summary>
		/// <param name="recordType">PatientCase or Encounter</param>
		/// <param name="recordId">the patientcaseid or encounterid</param>
		/// <returns>all meta data associated with the record passed in</returns>
		public DataSet GetDocumentList(DMSRecordType recordType, int recordId)
		{
			return _logical.GetDocumentList(recordType, recordId);
		}

		/// <summary>
		/// Returns the document extension list for the given practice.
		/// </summary>
		public QueryServiceResponse GetDocumentExtensionList(int practiceId)
		{
			return _logical.GetDocumentExtensionList(practiceId);
		}

		public QueryServiceResponse GetDocumentList(int practiceID, int documentStatusTypeID, SearchCriteria criteria, string sortColumn, string sortOrder, string clientExtensionXML)
		{
			return _logical.GetDocumentList(practiceID, documentStatusTypeID, criteria, sortColumn, sortOrder, clientExtensionXML);
		}

		/// <summary>
		/// Same as the overload above with an empty client extension string.
		/// </summary>
		public QueryServiceResponse GetDocumentList(int practiceID, int documentStatusTypeID, SearchCriteria criteria, string sortColumn, string sortOrder)
		{
			return _logical.GetDocumentList(practiceID, documentStatusTypeID, criteria, sortColumn, sortOrder, string.Empty);
		}
		/// <summary>
		/// Gets the detail about a specific document, including the list of pages
		/// </summary>
		/// <param name="dmsDocumentId">the ID of the document in the DMS system</param>
		/// <returns>the meta data about this document</returns>
		public DataSet GetDocumentDetail(int dmsDocumentId)
		{
			return _logical.GetDocumentDetail(dmsDocumentId);
		}
		

		/// <summary>
		/// Deletes a specific document
		/// </summary>
		/// <param name="recordType">PatientCase or Encounter</param>
		/// <param name="recordId">PatientCaseID or EncounterID</param>
		/// <param name="documentId">the document id in the DMS system</param>
		/// <returns>true if all physical files were removed, else false</returns>
		public bool RemoveDocument(DMSRecordType recordType, int recordId, int documentId)
		{
			// An empty first table means no files to delete, so the method returns true.
			bool success = true;
			// get the document id of all attached files
			// removes document from the database
			DataSet ds = _logical.DeleteDocument(recordType, recordId, documentId);
			// remove physical document from IIS
			if (ds.Tables[0].Rows.Count > 0)
			{
				foreach (DataRow row in ds.Tables[0].Rows)
				{
					// Every file is attempted even after one fails; success stays false once any
					// delete returns false.
					success = _physical.DeleteDocument((Guid)row["DMSFileInfoKey"]) ? success : false;
				}
			}

			return success;
		}


		/// <summary>
		/// Deletes all encounter documents which are not associated with any encounter.
		/// </summary>
		/// <returns>True if the operation is succesful, else false.</returns>
		public bool RemoveUnattachedEncounterDocuments()
		{
			
			return _logical.RemoveUnattachedEncounterDocuments();

		}

		/// <summary>
		/// Finds the first added row in the passed in data table
		/// </summary>
		/// <param name="table">table to search add row states in</param>
		/// <returns>datarow that is in the added row state</returns>
		DataRow GetAddedRow(DataTable table)
		{
			// Falls back to the first row when no row is in the Added state; throws if the table
			// is empty.
			DataRow retVal=table.Rows[0];
			foreach(DataRow row in table.Rows)
			{
				if (row.RowState == DataRowState.Added)
				{
					retVal = row;
					break;
				}
			}

			return retVal;
		}

		void Event_Physical_DownloadComplete(object sender, DownloadCompleteEventArgs e)
		{
			if (this.DownloadComplete!=null)
				this.DownloadComplete(this, e);
	   }

		void Event_Physical_TransferProgress(object sender, TransferProgressEventArgs e)
		{
			if (TransferProgress!=null)
				TransferProgress(this, e);
		}


		void Event_Physical_UploadComplete(object sender, UploadCompleteEventArgs e)
		{
			// Any failure while saving details is reported through the event args rather than
			// thrown, so UploadComplete is always raised.
			try
			{
				if (e.Completed)
				{
					// restore 'call context' in new thread, its lost the calling threads info
					ThreadHelper.CopyLogicalCallContext(_currentThread, Thread.CurrentThread);

					DataTable dmsFileInfoTab = e.FileInfo.Tables["DocumentFileInfo"];
					DataTable docRecordAssociationTab = e.FileInfo.Tables["DocumentToRecordAssociation"];
					DataRow dmsFileInfoRow = dmsFileInfoTab.Rows[0];
					DataRow addedDocToRecordAssocRow = GetAddedRow(docRecordAssociationTab);

					_logical.PrepareDataForSave(e.FileInfo, e.FileName);
					// The new key overwrites the current value, while the Original version keeps
					// the old key used by the update branch to delete the replaced file.
					dmsFileInfoRow["DMSFileInfoKey"] = e.FileGuid;
					dmsFileInfoRow["ContentDescriptorId"] = e.ContentDescriptorId;

					if (e.NewFile)
					{
						_logical.SaveDocumentData(e.FileInfo);
					}
					else
					{
						// 'update' detail about existing document
						_logical.UpdateDocumentDetail(e.FileInfo);
						// remove the old file
						_physical.DeleteDocument((Guid)dmsFileInfoRow["DMSFileInfoKey", DataRowVersion.Original]);
					}

					// The record type and id come from the first Added association row, or from
					// the first row if none was added.
					_physical.ConfirmDocument(e.FileGuid,
						Convert.ToString(dmsFileInfoRow["MimeType"]),
						Convert.ToString(addedDocToRecordAssocRow["RecordTypeID"]),
						Convert.ToString(addedDocToRecordAssocRow["RecordID"])
						);
				}
			}
			catch (Exception exe)
			{
				e.Completed = false;
				e.Exception = exe;
			}

			if (this.UploadComplete!=null)
				UploadComplete(this, e);
		}
	}
}
