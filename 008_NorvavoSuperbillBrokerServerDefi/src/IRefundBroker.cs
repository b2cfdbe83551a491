/*
 * Declares refund listing per practice, plus reading, creating, updating from a DataSet and
 * deleting a refund by its ID.
 */
using System.Data;

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IRefundBroker
    {
        QueryServiceResponse GetRefundSummary(int practiceID, SearchCriteria sc);
        QueryServiceResponse GetRefundDetail(int refundID);
        CreateServiceResponse CreateRefundDetail();
        UpdateServiceResponse UpdateRefundDetail(DataSet data);
        UpdateServiceResponse DeleteRefund(int refundID);
    }
}
