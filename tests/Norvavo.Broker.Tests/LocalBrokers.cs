using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Xunit;

// BrokerFactory and SecurityChecker are process-wide: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Lets LocalBrokerFactory find its "...Implementation" broker classes in this test assembly.
/// </summary>
static class LocalBrokers
{
    static LocalBrokers()
    {
        AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            new AssemblyName(e.Name).Name == "Norvavo.Superbill.BrokerServer.Implementation" ? typeof(LocalBrokers).Assembly : null;
    }

    public static void Use()
    {
        BrokerFactory.SetInstance(new LocalBrokerFactory());
    }
}

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// Answers each request by calling the named broker of this namespace, as a server does.
    /// </summary>
    public class BatchBroker : IBatchBroker
    {
        public static int Calls;

        public BatchRequestServiceResponse ProcessBatch(IList<BatchRequest> requests)
        {
            Calls++;
            var response = new BatchRequestServiceResponse();
            foreach (BatchRequest request in requests)
            {
                Type broker = GetType().Assembly.GetType(GetType().Namespace + "." + request.InterfaceType, true);
                response.Responses.Add((ServiceResponse)broker.GetMethod(request.MethodName)
                    .Invoke(Activator.CreateInstance(broker), request.Arguments.ToArray()));
            }
            return response;
        }
    }

    public class AdvertisementBroker : MarshalByRefObject, IAdvertisementBroker
    {
        public QueryServiceResponse GetAdvertisementByName(string advertisementName)
            => new QueryServiceResponse { Success = true, Text = "ad " + advertisementName };

        public QueryServiceResponse GetAdvertisementByID(int advertisementID)
            => new QueryServiceResponse { Success = true, Text = "ad #" + advertisementID };

        public QueryServiceResponse GetAllAdvertisements() => throw new NotImplementedException();
        public CreateServiceResponse CreateAdvertisementOptOut(int advertisementID, int userID) => throw new NotImplementedException();
        public GenericResponse IsAdvertisementVisibleToUser(int advertisementID, int customerID, int userID) => throw new NotImplementedException();
    }

    /// <summary>
    /// Document detail for a positive id; a refusal with both violations otherwise.
    /// </summary>
    public class DMSBroker : IDMSBroker
    {
        public QueryServiceResponse GetDocumentDetail(int dmsDocumentId)
        {
            if (dmsDocumentId < 0)
                return new QueryServiceResponse { Success = false, SecurityViolation = "No access", BusinessViolation = "No such document" };
            var data = new DataSet();
            data.Tables.Add("Document").Columns.Add("DMSDocumentID", typeof(int));
            data.Tables["Document"].Rows.Add(dmsDocumentId);
            return new QueryServiceResponse { Success = true, Data = data };
        }

        public QueryServiceResponse GetDMSUrl(DMSOperation operation, Guid guid) => throw new NotImplementedException();
        public QueryServiceResponse GetGlobalDMSUrl(DMSOperation operation, Guid guid) => throw new NotImplementedException();
        public QueryServiceResponse GetDocumentListForRecord(DMSRecordType recordType, int recordId) => throw new NotImplementedException();
        public QueryServiceResponse GetDocumentExtensionList(int practiceId) => throw new NotImplementedException();
        public QueryServiceResponse GetDocumentList(int practiceId, int documentStatusTypeID, SearchCriteria criteria, string sortColumn, string sortOrder, string clientExtensionXml) => throw new NotImplementedException();
        public QueryServiceResponse GetDocumentList(int practiceId, int documentStatusTypeID, SearchCriteria criteria, string sortColumn, string sortOrder) => throw new NotImplementedException();
        public UpdateServiceResponse UpdateDocumentDetail(DataSet data) => throw new NotImplementedException();
        public QueryServiceResponse DeleteDocument(DMSRecordType recordType, int recordID, int dmsDocumentID) => throw new NotImplementedException();
        public QueryServiceResponse DeleteDocument(int dmsDocumentID) => throw new NotImplementedException();
        public UpdateServiceResponse CopyDocumentAssocation(DMSRecordType recordType, int existingRecordID, int newRecordID) => throw new NotImplementedException();
        public QueryServiceResponse RemoveUnattachedEncounterDocuments() => throw new NotImplementedException();
    }
}
