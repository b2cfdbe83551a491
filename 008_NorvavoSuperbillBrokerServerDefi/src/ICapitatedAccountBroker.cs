/*
 * Lists, reads, creates, updates and deletes capitated accounts. Listings take a practice ID with
 * SearchCriteria, while the other operations work from an account ID or a DataSet.
 */
#region Using

using System.Data;

#endregion

namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface ICapitatedAccountBroker
    {
        QueryServiceResponse GetCapitatedAccountSummary(int practiceID, SearchCriteria sc);

        QueryServiceResponse GetCapitatedAccountDetail(int CapitatedAccountID);

        /// <summary>
        /// Creation takes no arguments, so account data is supplied afterwards through
        /// UpdateCapitatedAccountDetail.
        /// </summary>
        CreateServiceResponse CreateCapitatedAccountDetail();

        UpdateServiceResponse UpdateCapitatedAccountDetail(DataSet data);

        UpdateServiceResponse DeleteCapitatedAccount(int CapitatedAccountID);
    }
}
