// Stands in for the broker server's RefundBroker (serves IRefundBroker from the in-memory Store).
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// A refund (REFUND) to an insurance plan ("I"), a patient ("P") or another recipient ("O"),
    /// drawn on the unapplied part of one or more payments (REFUNDPAYMENTS).
    /// </summary>
    public class RefundBroker : BrokerBase, IRefundBroker
    {
        internal const string Refund = "REFUND", RefundPayments = "REFUNDPAYMENTS";

        /// <summary>
        /// The columns each RefundSearchQueryDomain searches (PaymentID: the refunds drawn on
        /// that payment).
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "RefundID", new[] { "RefundID" } },
            { "RefundDate", new[] { "RefundDate" } },
            { "RecipientName", new[] { "RecipientName" } },
            { "RecipientID", new[] { "RecipientID" } },
        };

        /// <summary>
        /// The practice's refunds with their recipient, date and amount (the sum drawn on
        /// payments).
        /// </summary>
        public QueryServiceResponse GetRefundSummary(int practiceID, SearchCriteria sc)
        {
            Session();
            DataTable refunds = Store.Copy(Refund, Store.Eq("PracticeID", practiceID), null, "REFUNDS");
            refunds.Columns.Add("RefundDate", typeof(DateTime), "PostingDate");
            refunds.Columns.Add("RecipientName", typeof(string), "IIF(RecipientTypeCode = 'I', InsuranceRecipientName, IIF(RecipientTypeCode = 'P', PatientRecipientName, OtherRecipientName))");
            refunds.Columns.Add("RecipientID", typeof(int), "IIF(RecipientTypeCode = 'I', InsuranceRecipientID, IIF(RecipientTypeCode = 'P', PatientRecipientID, OtherRecipientID))");
            refunds.Columns.Add("RefundAmount", typeof(decimal));
            foreach (DataRow refund in refunds.Rows)
                refund["RefundAmount"] = Store.Copy(RefundPayments, Store.Eq("RefundID", refund["RefundID"])).Select().Sum(p => ClaimBroker.Amount(p["RefundAmount"]));
            refunds.AcceptChanges();
            string filter = null;
            if (sc != null && sc.QueryDomain == "PaymentID")
            {
                int paymentID;
                filter = int.TryParse(sc.Query, out paymentID) ? "RefundID IN (" + string.Join(",", Store.Copy(RefundPayments, Store.Eq("PaymentID", paymentID)).Select().Select(p => p["RefundID"]).DefaultIfEmpty(0)) + ")" : "false";
                sc = new SearchCriteria { StartRecord = sc.StartRecord, MaxRecords = sc.MaxRecords };
            }
            return Store.Search(refunds, sc, filter, "PostingDate DESC, RefundID DESC", Domains);
        }

        public QueryServiceResponse GetRefundDetail(int refundID)
        {
            Session();
            DataSet data = Store.Get(Refund, refundID, RefundPayments);
            if (data.Tables[Refund].Rows.Count == 0)
                return QueryRefused("The refund no longer exists.");
            PaymentBroker.WithPayment(data.Tables[RefundPayments]);
            return Query(data);
        }

        public CreateServiceResponse CreateRefundDetail()
        {
            Session();
            DataSet blank = Store.Blank(Refund);
            // A new refund is issued today unless the screen says otherwise, as a new payment.
            blank.Tables[Refund].Columns["PostingDate"].DefaultValue = DateTime.Today;
            blank.Tables.Add(PaymentBroker.WithPayment(Store.Copy(RefundPayments, "false")));
            return new CreateServiceResponse(blank);
        }

        /// <summary>
        /// Saves the refund and the payments it draws on (a new payment row belongs to the refund
        /// saved with it).
        /// </summary>
        public UpdateServiceResponse UpdateRefundDetail(DataSet data)
        {
            Session();
            CapitatedAccountBroker.Children(data, Refund, RefundPayments);
            return Saved(data, Refund, RefundPayments);
        }

        public UpdateServiceResponse DeleteRefund(int refundID)
        {
            Session();
            foreach (DataRow payment in Store.Copy(RefundPayments, Store.Eq("RefundID", refundID)).Rows)
                Store.Delete(RefundPayments, (int)payment["RefundPaymentID"]);
            return Deleted(Refund, refundID);
        }
    }
}
