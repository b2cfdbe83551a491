using System;
using System.Data;
using System.IO;

using Microsoft.Win32;

using Norvavo.Superbill.BrokerServer.Definition;

using Norvavo.Superbill.DocumentManagementServer.Client;


namespace Norvavo.Superbill.DocumentManagementServer.Client
{
	/// <summary>
	/// Documents Class - This class holds all of the database access for the Logical Document Database
	/// </summary>
	internal class LogicalDocumentsDataAccess
	{
		#region Constructors
		/// <summary>
		/// Constructs the Logical Documents Data Access class.  This class has no internal state.
		/// </summary>
		public LogicalDocumentsDataAccess()
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets a list of documents for a record
		/// </summary>
		public DataSet GetDocumentList(DMSRecordType recordType, int recordId)
		{
			// A broker is fetched per call, so this class keeps no connection state between calls.
			IDMSBroker dmsBroker = BrokerFactory.GetDMSBroker();

			Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response = dmsBroker.GetDocumentListForRecord(recordType, recordId);
			// HandleServiceResponseError throws when the response carries a violation message, so
			// null is returned only for a failure with no message.
			if (!response.Success)
			{
				HandleServiceResponseError(response);
				return null;
			}

			return response.Data;
		}

		/// <summary>
		/// Returns the raw response so the caller inspects Success itself; no error is raised here.
		/// </summary>
		public Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse GetDocumentExtensionList(int practiceId)
		{
			IDMSBroker dmsBroker = BrokerFactory.GetDMSBroker();

			return dmsBroker.GetDocumentExtensionList(practiceId);
		}

		public Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse GetDocumentList(int practiceID, int documentStatusTypeID, SearchCriteria criteria, string sortColumn, string sortOrder
					, string clientExtensionXML)
		{
			IDMSBroker dmsBroker = BrokerFactory.GetDMSBroker();

			return dmsBroker.GetDocumentList(practiceID, documentStatusTypeID, criteria, sortColumn, sortOrder, clientExtensionXML);
		}

		/// <summary>
		/// Deletes a logical document and all of its children.
		/// </summary>
		public DataSet DeleteDocument(DMSRecordType recordType, int recordId, int dmsDocumentId)
		{
			IDMSBroker dmsBroker = BrokerFactory.GetDMSBroker();

			Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response = dmsBroker.DeleteDocument(recordType, recordId, dmsDocumentId);
			if (!response.Success)
			{
				HandleServiceResponseError(response);
				return null;
			}

			return response.Data;
		}

		/// <summary>
		/// Reports false only for a failure without violation text; a failure with text throws
		/// instead.
		/// </summary>
		public bool RemoveUnattachedEncounterDocuments()
		{
			IDMSBroker dmsBroker = BrokerFactory.GetDMSBroker();

			Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response = dmsBroker.RemoveUnattachedEncounterDocuments();
			if (!response.Success)
			{
				HandleServiceResponseError(response);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Gets the data that goes along with a document.
		/// </summary>
		public DataSet GetDocumentDetail(int dmsDocumentId)
		{
			IDMSBroker dmsBroker = BrokerFactory.GetDMSBroker();

			Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response = dmsBroker.GetDocumentDetail(dmsDocumentId);
			if (!response.Success)
			{
				HandleServiceResponseError(response);
				return null;
			}

			return response.Data;
		}

		/// <summary>
		/// Saves the data that goes along with a document.
		/// </summary>
		public bool SaveDocumentData(DataSet data)
		{
			IDMSBroker dmsBroker = BrokerFactory.GetDMSBroker();
            // Same broker call as UpdateDocumentDetail; both names exist for callers, with
            // identical behaviour.
            Norvavo.Superbill.BrokerServer.Definition.UpdateServiceResponse response = dmsBroker.UpdateDocumentDetail(data);
			if (!response.Success)
			{
				HandleServiceResponseError(response);
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Updates the data that goes along with a document.
		/// </summary>
		public bool UpdateDocumentDetail(DataSet data)
		{
			IDMSBroker dmsBroker = BrokerFactory.GetDMSBroker();
            Norvavo.Superbill.BrokerServer.Definition.UpdateServiceResponse response = dmsBroker.UpdateDocumentDetail(data);
			if (!response.Success)
			{
				HandleServiceResponseError(response);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Retrieves the URL for a document.
		/// </summary>
		public string GetDMSUrl(DMSOperation operation, Guid guid)
		{
			IDMSBroker dmsBroker = BrokerFactory.GetDMSBroker();

			Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response = dmsBroker.GetDMSUrl(operation, guid);
			// An empty string is returned on a silent failure; callers append query text to it, so
			// the HTTP request then fails with a malformed URL.
			if (!response.Success)
			{
				HandleServiceResponseError(response);
				return "";
			}

			// Expects a table named DMSUrl with at least one row holding a Url column; anything
			// else throws.
			return response.Data.Tables["DMSUrl"].Rows[0]["Url"].ToString();
		}

		/// <summary>
		/// Retrieves the global URL for a document.
		/// </summary>
		public string GetGlobalDMSUrl(DMSOperation operation, Guid guid)
		{
			IDMSBroker dmsBroker = BrokerFactory.GetDMSBroker();

			Norvavo.Superbill.BrokerServer.Definition.QueryServiceResponse response = dmsBroker.GetGlobalDMSUrl(operation, guid);
			if (!response.Success)
			{
				HandleServiceResponseError(response);
				return "";
			}

			return response.Data.Tables["DMSUrl"].Rows[0]["Url"].ToString();
		}

		/// <summary>
		/// Fills the first file-info row from the local file; returns false and changes nothing
		/// when the file does not exist.
		/// </summary>
		public bool PrepareDataForSave(DataSet data, string file)
		{
			DataRow fileInfoRow = data.Tables[Enumeration.DocumentDetailRecord.FileInfo].Rows[0];

			FileInfo fileInfo = new FileInfo(file);
			if (!fileInfo.Exists) return false;

			// FileInfo.Extension includes the leading dot, so "scan.pdf" gives ".pdf" and is
			// stored as "pdf"; a file without an extension stores "".
			if (fileInfo.Extension.Length > 0)
				fileInfoRow[Enumeration.DMSFileInfo.Ext] = fileInfo.Extension.Substring(1);	// remove extension character
			else
				fileInfoRow[Enumeration.DMSFileInfo.Ext] = "";
			// The MIME lookup needs the dotted form, so the original Extension is passed rather
			// than the stored one.
			fileInfoRow[Enumeration.DMSFileInfo.MimeType] = GetMimeType(fileInfo.Extension);
			fileInfoRow[Enumeration.DMSFileInfo.SizeInBytes] = fileInfo.Length;
			fileInfoRow[Enumeration.DMSFileInfo.OriginalFilename] = fileInfo.Name;
			fileInfoRow[Enumeration.DMSFileInfo.FileCreatedDate] = fileInfo.CreationTime;
			fileInfoRow[Enumeration.DMSFileInfo.FileModifiedDate] = fileInfo.LastWriteTime;

			return true;
		}

		/// <summary>
		/// Gets the MIME type from a file extension
		/// </summary>
		private string GetMimeType(string fileExtension)
		{
			string retVal = "";

			// The registry subkey under HKEY_CLASSES_ROOT is named by the dotted extension, e.g.
			// ".pdf"; an empty extension opens the root's default key and yields no Content Type.
			RegistryKey regKey = Registry.ClassesRoot.OpenSubKey(fileExtension);
			if (regKey != null)
				retVal = (string)regKey.GetValue("Content Type",  "");

			// Any unknown extension or missing Content Type value falls back to a generic binary
			// type.
			if (retVal == "")
				return "application/octetstream";
			else
				return retVal;
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Handle service response errors by appending all errors inside the service response
		/// property and throwing an Exception with all of the error messages.
		/// </summary>
		private string HandleServiceResponseError(ServiceResponse response)
		{
			// Joins security and business violations with CRLF and throws if either is present;
			// the return is reached only when both are empty, so it is always "".
			string errMessage = "";

			if (response.SecurityViolation != null && response.SecurityViolation.Length > 0)
			{
				errMessage += response.SecurityViolation;
			}

			if (response.BusinessViolation != null && response.BusinessViolation.Length > 0)
			{
				if (errMessage.Length > 0)
					errMessage += "\r\n";
				errMessage += response.BusinessViolation;
			}

			if (errMessage.Length > 0)
				throw new ApplicationException(errMessage);

			return errMessage;
		}
		#endregion
	}
}
