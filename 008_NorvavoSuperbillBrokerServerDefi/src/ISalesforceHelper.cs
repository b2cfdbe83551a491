namespace Norvavo.Superbill.BrokerServer.Definition
{
    public interface ISalesforceHelper
    {
        /// <summary>
        /// Two methods take the same arguments under similar names: CancelAccount and
        /// CancellAccount.
        /// </summary>
        void CancelAccount(int customerID, int userID);
        void CancellAccount(int customerID, int userID);

        /// <summary>
        /// Determines if the defined customer represents an assisted Signup customer
        /// or not.  Used by our account services workflow. 
        /// </summary>
        bool HasAssistedEnrollments(int customerID);

        /// <summary>
        /// This will set the max product edition for a
        /// given customer. Used in the account services.
        /// </summary>
        void UpdateCustomerPlanLevel(int customerID, string maxEditionName);

        /// <summary>
        /// Called to warm up the Salesforce link in advance.
        /// </summary>
        void WarmupSalesforce();
    }
}
