// Stands in for the broker server's WorkersCompContactBroker (serves IWorkersCompContactBroker from the in-memory Store).
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class WorkersCompContactBroker : BrokerBase, IWorkersCompContactBroker
    {
        private const string Contact = "WorkersCompContactInfo";

        /// <summary>
        /// The columns each WorkersCompContactSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "ID", new[] { "WorkersCompContactInfoID" } },
            { "OfficeName", new[] { "OfficeName" } },
            { "Address", new[] { "AddressLine1", "AddressLine2", "City", "State", "ZipCode" } },
            { "Phone", new[] { "WorkPhone" } },
        };

        public QueryServiceResponse GetWorkersCompContactDetail(int workersCompContactInfoID)
        {
            Session();
            DataSet data = Store.Get(Contact, workersCompContactInfoID);
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The workers' compensation contact no longer exists.") : Query(data);
        }

        public CreateServiceResponse CreateWorkersCompContactDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(Contact));
        }

        public UpdateServiceResponse UpdateWorkersCompContactetail(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Contact));
        }

        public QueryServiceResponse GetWorkersCompContactSummary(SearchCriteria sc)
        {
            Session();
            return Store.Search(Contact, sc, null, "OfficeName", Domains);
        }

        public UpdateServiceResponse DeleteWorkersCompContact(int workersCompContactInfoID)
        {
            Session();
            string refused = Store.Delete(Contact, workersCompContactInfoID);
            return refused == null ? new UpdateServiceResponse() : new UpdateServiceResponse(null, refused);
        }
    }
}
