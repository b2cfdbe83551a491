/*
 * Covers document management: building URLs for an operation and Guid, and listing documents by
 * record or practice. It also reads, updates, deletes and copies document associations between
 * records, and removes unattached encounter documents.
 */
#region Using

using System;
using System.Data;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IDMSBroker
    {
        /// <summary>
        /// GetDMSUrl and GetGlobalDMSUrl take identical DMSOperation and Guid arguments; only the
        /// method chosen differs.
        /// </summary>
        QueryServiceResponse GetDMSUrl(DMSOperation operation, Guid guid);

        QueryServiceResponse GetGlobalDMSUrl(DMSOperation operation, Guid guid);

        QueryServiceResponse GetDocumentListForRecord(DMSRecordType recordType, int recordId);

        QueryServiceResponse GetDocumentExtensionList(int practiceId);

        /// <summary>
        /// This overload adds a clientExtensionXml string; both GetDocumentList overloads otherwise
        /// take practice, status type, criteria, sort column and sort order.
        /// </summary>
        QueryServiceResponse GetDocumentList(int practiceId, int documentStatusTypeID, SearchCriteria criteria, string sortColumn, string sortOrder, string clientExtensionXml);

        QueryServiceResponse GetDocumentList(int practiceId, int documentStatusTypeID, SearchCriteria criteria, string sortColumn, string sortOrder);

        QueryServiceResponse GetDocumentDetail(int dmsDocumentId);

        UpdateServiceResponse UpdateDocumentDetail(DataSet data);

        /// <summary>
        /// One DeleteDocument overload names the owning record type and ID as well as the document
        /// ID, while the other takes the document ID alone. Both return a QueryServiceResponse.
        /// </summary>
        QueryServiceResponse DeleteDocument(DMSRecordType recordType, int recordID, int dmsDocumentID);

        QueryServiceResponse DeleteDocument(int dmsDocumentID);

        UpdateServiceResponse CopyDocumentAssocation(DMSRecordType recordType, int existingRecordID, int newRecordID);

        QueryServiceResponse RemoveUnattachedEncounterDocuments();
    }
}
