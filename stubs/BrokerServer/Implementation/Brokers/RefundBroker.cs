// Stands in for the broker server's RefundBroker (serves IRefundBroker from the in-memory Store).
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class RefundBroker : BrokerBase, IRefundBroker
    {
        public QueryServiceResponse GetRefundSummary(int practiceID, SearchCriteria sc) => throw NotYet();
        public QueryServiceResponse GetRefundDetail(int refundID) => throw NotYet();
        public CreateServiceResponse CreateRefundDetail() => throw NotYet();
        public UpdateServiceResponse UpdateRefundDetail(DataSet data) => throw NotYet();
        public UpdateServiceResponse DeleteRefund(int refundID) => throw NotYet();
    }
}
