// Stands in for the broker server's DMSBroker (serves IDMSBroker from the in-memory Store).
using System;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class DMSBroker : BrokerBase, IDMSBroker
    {
        public QueryServiceResponse GetDMSUrl(DMSOperation operation, Guid guid) => throw NotYet();
        public QueryServiceResponse GetGlobalDMSUrl(DMSOperation operation, Guid guid) => throw NotYet();
        public QueryServiceResponse GetDocumentListForRecord(DMSRecordType recordType, int recordId) => throw NotYet();
        public QueryServiceResponse GetDocumentExtensionList(int practiceId) => throw NotYet();
        public QueryServiceResponse GetDocumentList(int practiceId, int documentStatusTypeID, SearchCriteria criteria, string sortColumn, string sortOrder, string clientExtensionXml) => throw NotYet();
        public QueryServiceResponse GetDocumentList(int practiceId, int documentStatusTypeID, SearchCriteria criteria, string sortColumn, string sortOrder) => throw NotYet();
        
        /// <summary>
        /// The document (Document) with its files (DocumentFileInfo).
        /// </summary>
        public QueryServiceResponse GetDocumentDetail(int dmsDocumentId)
        {
            Session();
            DataSet data = Store.Get("Document", dmsDocumentId, "DocumentFileInfo");
            return data.Tables["Document"].Rows.Count == 0 ? QueryRefused("The document no longer exists.") : Query(data);
        }

        public UpdateServiceResponse UpdateDocumentDetail(DataSet data) => throw NotYet();
        public QueryServiceResponse DeleteDocument(DMSRecordType recordType, int recordID, int dmsDocumentID) => throw NotYet();
        public QueryServiceResponse DeleteDocument(int dmsDocumentID) => throw NotYet();
        public UpdateServiceResponse CopyDocumentAssocation(DMSRecordType recordType, int existingRecordID, int newRecordID) => throw Uncalled();
        public QueryServiceResponse RemoveUnattachedEncounterDocuments() => throw NotYet();
    }
}
