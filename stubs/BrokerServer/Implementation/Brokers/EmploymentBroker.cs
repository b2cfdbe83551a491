// Stands in for the broker server's EmploymentBroker (serves IEmployerBroker from the in-memory Store).
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// Each call first runs Session(), then works on the EMPLOYER table through Store: a search
    /// over the Domains columns sorted by EmployerName, a fetch by id, a blank data set, a save, or
    /// a delete that answers Store's refusal text.
    /// </summary>
    public class EmploymentBroker : BrokerBase, IEmployerBroker
    {
        private const string Employer = "EMPLOYER";

        /// <summary>
        /// The columns each EmployerSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "EmployerID", new[] { "EmployerID" } },
            { "EmployerName", new[] { "EmployerName" } },
            { "EmployerAddress", new[] { "AddressLine1", "AddressLine2", "City", "State", "ZipCode" } },
        };

        public QueryServiceResponse GetEmployerSummary(SearchCriteria sc)
        {
            Session();
            return Store.Search(Employer, sc, null, "EmployerName", Domains);
        }

        public QueryServiceResponse GetEmployerDetail(int employerID)
        {
            Session();
            DataSet data = Store.Get(Employer, employerID);
            return data.Tables[Employer].Rows.Count == 0 ? QueryRefused("The employer no longer exists.") : Query(data);
        }

        public QueryServiceResponse GetEmployerNames(IList selections) => throw Uncalled();

        public CreateServiceResponse CreateEmployerDetail()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(Employer));
        }

        public UpdateServiceResponse UpdateEmployerDetail(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Employer));
        }

        public UpdateServiceResponse DeleteEmployer(int employerID)
        {
            Session();
            string refused = Store.Delete(Employer, employerID);
            return refused == null ? new UpdateServiceResponse() : new UpdateServiceResponse(null, refused);
        }
    }
}
