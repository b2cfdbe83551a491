// Stands in for the broker server's EnrollmentBroker (serves IEnrollmentBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class EnrollmentBroker : BrokerBase, IEnrollmentBroker
    {
        public QueryServiceResponse GetPayers(int? practiceID, int? enrollmentPayerID) => throw Uncalled();
        public UpdateServiceResponse UpdatePayer(DataSet enrollmentDS) => throw Uncalled();
        public UpdateServiceResponse DeletePayer(int enrollmentPayerID) => throw Uncalled();
        public UpdateServiceResponse MarkPayerComplete(int enrollmentPayerID, int insuranceCompanyID) => throw Uncalled();
    }
}
