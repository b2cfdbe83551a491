// Stands in for the broker server's DMSBroker (serves IDMSBroker from the in-memory Store).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class DMSBroker : BrokerBase, IDMSBroker
    {
        private const string Document = "Document", FileInfo = "DocumentFileInfo", Association = "DocumentToRecordAssociation";

        /// <summary>
        /// The columns each DocumentSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "ID", new[] { "DMSDocumentID" } },
            { "Label", new[] { "DocumentLabelTypeID" } },
            { "Name", new[] { "DocumentName" } },
            { "Type", new[] { "DocumentTypeID" } },
            { "Notes", new[] { "Notes" } },
        };

        /// <summary>
        /// The document store's address for an operation on a file: the "DMS" service address, else
        /// "dms/" at the host's HTTP stand-ins (which serve it).
        /// </summary>
        private static QueryServiceResponse Url(string scope, DMSOperation operation, Guid guid)
        {
            Session();
            string root = Store.ServiceAddress("DMS") ?? Store.HttpBase + "dms/";
            var url = new DataTable("DMSUrl");
            url.Columns.Add("Url", typeof(string));
            url.Rows.Add(root + scope + operation.ToString().ToLowerInvariant() + "/" + guid.ToString("D"));
            return Query(url);
        }

        public QueryServiceResponse GetDMSUrl(DMSOperation operation, Guid guid) => Url("", operation, guid);
        public QueryServiceResponse GetGlobalDMSUrl(DMSOperation operation, Guid guid) => Url("global/", operation, guid);

        /// <summary>
        /// Documents (DocumentList) with their number of pages, size and first file's extension.
        /// </summary>
        private static DataTable DocumentRows(string filter, string name)
        {
            DataTable documents = Store.Copy(Document, filter, "CreatedDate DESC", name);
            Records.Fill(documents, "PageCount", typeof(int), r => Store.Table(FileInfo).Select(Store.Eq("DMSDocumentID", r["DMSDocumentID"])).Sum(f => f["PageCount"] is int ? (int)f["PageCount"] : 1));
            Records.Fill(documents, "SizeInBytes", typeof(decimal), r => Store.Table(FileInfo).Select(Store.Eq("DMSDocumentID", r["DMSDocumentID"])).Sum(f => f["SizeInBytes"] is decimal ? (decimal)f["SizeInBytes"] : 0m));
            Records.Fill(documents, "Ext", typeof(string), r => Store.Table(FileInfo).Select(Store.Eq("DMSDocumentID", r["DMSDocumentID"]), "SortOrder").Select(f => f["Ext"]).FirstOrDefault());
            return Store.Loose(documents);
        }

        private static IEnumerable<object> Attached(object recordType, object recordID)
        {
            return Store.Copy(Association, Store.And(Store.Eq("RecordTypeID", recordType), Store.Eq("RecordID", recordID))).Rows.Cast<DataRow>().Select(r => r["DMSDocumentID"]);
        }

        /// <summary>
        /// The documents attached to a record (DocumentList), with whether they go with its claims.
        /// </summary>
        public QueryServiceResponse GetDocumentListForRecord(DMSRecordType recordType, int recordId)
        {
            Session();
            DataTable documents = DocumentRows(Records.In("DMSDocumentID", Attached((int)recordType, recordId)), "DocumentList");
            return Query(Records.Fill(documents, "IncludeWithClaim", typeof(bool), r => Store.Table(Association).Select(Store.And(Store.Eq("DMSDocumentID", r["DMSDocumentID"]),
                Store.Eq("RecordTypeID", (int)recordType), Store.Eq("RecordID", recordId))).Any(a => true.Equals(a["IncludeWithClaim"]))));
        }

        /// <summary>
        /// The file extensions of the practice's documents (one column).
        /// </summary>
        public QueryServiceResponse GetDocumentExtensionList(int practiceId)
        {
            Session();
            var extensions = new DataTable("EXTENSIONS");
            extensions.Columns.Add("Ext", typeof(string));
            int[] documents = Store.Copy(Document, Store.Eq("PracticeID", practiceId)).Rows.Cast<DataRow>().Select(r => (int)r["DMSDocumentID"]).ToArray();
            foreach (string ext in Store.Copy(FileInfo, Records.In("DMSDocumentID", documents)).Rows.Cast<DataRow>().Select(r => Convert.ToString(r["Ext"]).ToLowerInvariant()).Distinct().OrderBy(e => e))
                extensions.Rows.Add(ext);
            return Query(extensions);
        }

        /// <summary>
        /// The practice's documents in the status (all for none or less) that match the search.
        /// </summary>
        public QueryServiceResponse GetDocumentList(int practiceId, int documentStatusTypeID, SearchCriteria criteria, string sortColumn, string sortOrder, string clientExtensionXml)
        {
            Session();
            DataTable documents = DocumentRows(Store.And(Store.Eq("PracticeID", practiceId), documentStatusTypeID > 0 ? Store.Eq("DocumentStatusTypeID", documentStatusTypeID) : null), "DocumentList");
            return Store.Search(documents, criteria, null, Records.Sort(documents, sortColumn, sortOrder, "CreatedDate DESC"), Domains);
        }

        public QueryServiceResponse GetDocumentList(int practiceId, int documentStatusTypeID, SearchCriteria criteria, string sortColumn, string sortOrder)
            => GetDocumentList(practiceId, documentStatusTypeID, criteria, sortColumn, sortOrder, null);

        /// <summary>
        /// The document (Document) with its files (DocumentFileInfo) and the records it is attached
        /// to (DocumentToRecordAssociation) and the largest file allowed (DocumentMaxSize); for an
        /// id of 0 or less, the tables of a new one.
        /// </summary>
        public QueryServiceResponse GetDocumentDetail(int dmsDocumentId)
        {
            Session();
            DataSet data = dmsDocumentId <= 0 ? Store.Blank(Document, FileInfo, Association) : Store.Editable(Store.Get(Document, dmsDocumentId, FileInfo, Association));
            data.Tables.Add(Store.Copy("DocumentMaxSize"));
            return data.Tables[Document].Rows.Count == 0 && dmsDocumentId > 0 ? QueryRefused("The document no longer exists.") : Query(data);
        }

        /// <summary>
        /// Saves a document with its files and attachments: new ones record who and when, a new
        /// file gets its key. Answers the document's id first.
        /// </summary>
        public UpdateServiceResponse UpdateDocumentDetail(DataSet data)
        {
            var session = Session();
            foreach (DataRow row in data.Tables.Cast<DataTable>().Where(t => t.TableName == Document || t.TableName == FileInfo)
                .SelectMany(t => t.Rows.Cast<DataRow>()).Where(r => r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified))
            {
                string prefix = row.RowState == DataRowState.Added ? "Created" : "Modified";
                row[prefix + "Date"] = DateTime.Now;
                row[prefix + "UserID"] = session.UserId;
                if (row.Table.TableName == FileInfo && row["DMSFileInfoKey"] == DBNull.Value)
                    row["DMSFileInfoKey"] = Guid.NewGuid();
            }
            IDictionary<string, int> ids = Store.Save(data, Document, FileInfo, Association);
            DataRow document = data.Tables.Contains(Document) ? data.Tables[Document].Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted) : null;
            return new UpdateServiceResponse(document == null ? ids : AppointmentBroker.First(ids, "DMSDocumentID", (int)document["DMSDocumentID"]));
        }

        /// <summary>
        /// Deletes a document with its files and attachments; answers the deleted files
        /// (DocumentFileInfo), so the client removes them from the document store.
        /// </summary>
        private static QueryServiceResponse Remove(int dmsDocumentID)
        {
            lock (Store.Sync)
            {
                DataTable files = Store.Copy(FileInfo, Store.Eq("DMSDocumentID", dmsDocumentID));
                foreach (string child in new[] { FileInfo, Association })
                {
                    foreach (DataRow row in Store.Table(child).Select(Store.Eq("DMSDocumentID", dmsDocumentID)))
                        row.Delete();
                    Store.Table(child).AcceptChanges();
                }
                string refused = Store.Delete(Document, dmsDocumentID);
                return refused == null ? Query(Store.Loose(files)) : QueryRefused(refused);
            }
        }

        /// <summary>
        /// Takes a document off a record; a document attached to nothing else is deleted (its files
        /// answered, as Remove does).
        /// </summary>
        public QueryServiceResponse DeleteDocument(DMSRecordType recordType, int recordID, int dmsDocumentID)
        {
            Session();
            lock (Store.Sync)
            {
                foreach (DataRow link in Store.Table(Association).Select(Store.And(Store.Eq("DMSDocumentID", dmsDocumentID), Store.Eq("RecordTypeID", (int)recordType), Store.Eq("RecordID", recordID))))
                    link.Delete();
                Store.Table(Association).AcceptChanges();
                if (Store.Table(Association).Select(Store.Eq("DMSDocumentID", dmsDocumentID)).Length > 0)
                    return Query(Store.Loose(Store.Copy(FileInfo, "false")));
                return Remove(dmsDocumentID);
            }
        }

        public QueryServiceResponse DeleteDocument(int dmsDocumentID)
        {
            Session();
            return Remove(dmsDocumentID);
        }

        public UpdateServiceResponse CopyDocumentAssocation(DMSRecordType recordType, int existingRecordID, int newRecordID) => throw Uncalled();

        /// <summary>
        /// Deletes the documents attached to an encounter not saved yet (record id 0 or less).
        /// </summary>
        public QueryServiceResponse RemoveUnattachedEncounterDocuments()
        {
            Session();
            var files = new DataSet();
            foreach (int document in Store.Copy(Association, Store.And(Store.Eq("RecordTypeID", (int)DMSRecordType.Encounter), "RecordID <= 0")).Rows.Cast<DataRow>()
                .Select(r => (int)r["DMSDocumentID"]).Distinct().ToList())
            {
                QueryServiceResponse removed = Remove(document);
                if (removed.Success)
                    files.Merge(removed.Data);
            }
            return Query(files);
        }
    }
}
