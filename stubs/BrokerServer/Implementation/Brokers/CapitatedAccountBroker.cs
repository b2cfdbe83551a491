// Stands in for the broker server's CapitatedAccountBroker (serves ICapitatedAccountBroker from the in-memory Store).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// A capitated account (CAPITATEDACCOUNT): a plan's capitation payments, or the parts of
    /// payments (CAPITATEDACCOUNTPAYMENTS), set aside from posting to claims.
    /// </summary>
    public class CapitatedAccountBroker : BrokerBase, ICapitatedAccountBroker
    {
        internal const string Account = "CAPITATEDACCOUNT", AccountPayments = "CAPITATEDACCOUNTPAYMENTS";

        /// <summary>
        /// The columns each CapitatedAccountSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "CapitatedAccountID", new[] { "CapitatedAccountID" } },
            { "CapitatedAccountName", new[] { "Name" } },
        };

        /// <summary>
        /// Gives the added rows of the child table that name no parent the id of the parent
        /// table's (first) row, so they are saved with it.
        /// </summary>
        internal static void Children(DataSet data, string parent, string child)
        {
            string key = Store.Key(parent);
            if (!data.Tables.Contains(parent) || !data.Tables.Contains(child) || data.Tables[parent].Rows.Count == 0 || data.Tables[parent].Rows[0].RowState == DataRowState.Deleted)
                return;
            foreach (DataRow row in data.Tables[child].Rows)
                if (row.RowState == DataRowState.Added && (row[key] == DBNull.Value || Convert.ToInt32(row[key]) == 0))
                    row[key] = data.Tables[parent].Rows[0][key];
        }

        /// <summary>
        /// The practice's accounts with their total and the earliest posting date of the
        /// payments they hold (the browser refuses to delete one in a closed period).
        /// </summary>
        public QueryServiceResponse GetCapitatedAccountSummary(int practiceID, SearchCriteria sc)
        {
            Session();
            DataTable accounts = Store.Copy(Account, Store.Eq("PracticeID", practiceID), null, "CAPITATEDACCOUNTS");
            accounts.Columns.Add("TotalAmount", typeof(decimal));
            accounts.Columns.Add("MinPaymentPostingDate", typeof(DateTime));
            foreach (DataRow account in accounts.Rows)
            {
                DataRow[] payments = PaymentBroker.WithPayment(Store.Copy(AccountPayments, Store.Eq("CapitatedAccountID", account["CapitatedAccountID"]))).Select();
                account["TotalAmount"] = payments.Sum(p => ClaimBroker.Amount(p["CapitatedAmount"]));
                account["MinPaymentPostingDate"] = payments.Where(p => p["PaymentPostingDate"] != DBNull.Value).Select(p => p["PaymentPostingDate"]).OrderBy(d => d).FirstOrDefault() ?? DBNull.Value;
            }
            accounts.AcceptChanges();
            return Store.Search(accounts, sc, null, "Name", Domains);
        }

        public QueryServiceResponse GetCapitatedAccountDetail(int CapitatedAccountID)
        {
            Session();
            DataSet data = Store.Get(Account, CapitatedAccountID, AccountPayments);
            if (data.Tables[Account].Rows.Count == 0)
                return QueryRefused("The capitated account no longer exists.");
            PaymentBroker.WithPayment(data.Tables[AccountPayments]);
            return Query(data);
        }

        public CreateServiceResponse CreateCapitatedAccountDetail()
        {
            Session();
            DataSet blank = Store.Blank(Account);
            blank.Tables.Add(PaymentBroker.WithPayment(Store.Copy(AccountPayments, "false")));
            return new CreateServiceResponse(blank);
        }

        public UpdateServiceResponse UpdateCapitatedAccountDetail(DataSet data)
        {
            Session();
            Children(data, Account, AccountPayments);
            return Saved(data, Account, AccountPayments);
        }

        public UpdateServiceResponse DeleteCapitatedAccount(int CapitatedAccountID)
        {
            Session();
            foreach (DataRow payment in Store.Copy(AccountPayments, Store.Eq("CapitatedAccountID", CapitatedAccountID)).Rows)
                Store.Delete(AccountPayments, (int)payment["CapitatedAccountPaymentID"]);
            return Deleted(Account, CapitatedAccountID);
        }
    }
}
