/*
 * Lists, reads, creates, updates and deletes business rules, with listings scoped by practice ID
 * and SearchCriteria.
 */
#region Using

using System.Data;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface IBusinessRuleEngineBroker
    {
        QueryServiceResponse GetBusinessRuleSummary(int practiceID, SearchCriteria sc);

        UpdateServiceResponse DeleteBusinessRule(int businessRuleID);

        /// <summary>
        /// Creation takes no input; rule contents are supplied only as a DataSet through
        /// UpdateBusinessRuleDetail.
        /// </summary>
        CreateServiceResponse CreateBusinessRuleDetail();

        QueryServiceResponse GetBusinessRuleDetail(int businessRuleID);

        UpdateServiceResponse UpdateBusinessRuleDetail(DataSet data);

        int NoOp();
    }
}
