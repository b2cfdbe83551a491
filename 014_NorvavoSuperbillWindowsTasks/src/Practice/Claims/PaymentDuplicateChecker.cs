/*
 * Looks for an existing payment matching a new one. GetPaymentFieldsFromRow pulls the amount,
 * number, payer type and payer ID from a data row, and ValidateFields rejects fields that cannot
 * be checked. CheckForDuplicate asks the payment broker for the practice's payments matching the
 * payment number, page by page. On each page it keeps only rows with the same amount and payer ID,
 * and returns the first match's PaymentID, or 0. PracticeID, MaxPagesToScan and
 * CancellationPending come from the DuplicateChecker base class. PaymentFields gives the four
 * fields value equality.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    public class PaymentDuplicateChecker : DuplicateChecker<PaymentDuplicateChecker.PaymentFields>
    {
        public PaymentDuplicateChecker(int practiceID)
            : base(practiceID)
        {
        }

        /// <summary>
        /// Casting PaymentAmount throws if the column is DBNull. PayerID comes from PATIENTPayerID
        /// for type "P" and from INSURANCEPayerID for type "I"; for any other type, or a null
        /// column, it stays 0.
        /// </summary>
        public PaymentFields GetPaymentFieldsFromRow(DataRow row)
        {
            var fields = new PaymentFields();

            fields.Amount = (Decimal) row["PaymentAmount"];
            fields.Number = row["PaymentNumber"].ToString();

            fields.TypeCode = row["PayerTypeCode"].ToString();

            if (fields.TypeCode == "P" && row["PATIENTPayerID"] != DBNull.Value)
                fields.PayerID = (int) row["PATIENTPayerID"];
            else if (fields.TypeCode == "I" && row["INSURANCEPayerID"] != DBNull.Value)
                fields.PayerID = (int) row["INSURANCEPayerID"];

            return fields;
        }

        /// <summary>
        /// Requires a positive amount, a non-empty number and a type code of "P" or "I".
        /// </summary>
        protected override bool ValidateFields(PaymentFields fields)
        {
            if (fields.Amount <= 0 || string.IsNullOrEmpty(fields.Number)) return false;

            if (fields.TypeCode != "P" && fields.TypeCode != "I") return false;

            return true;
        }

        /// <summary>
        /// The server search matches only the payment number; amount and payer are then matched
        /// locally on each page. Any exception is swallowed, so the method returns 0 just as it
        /// does when nothing matches.
        /// </summary>
        public override int CheckForDuplicate(PaymentFields fields)
        {
            try
            {
                int maxPages = Int32.MaxValue;
                var criteria = new PagedSearchCriteria(1, 100) {Query = fields.Number, QueryDomain = "PaymentNumber"};
                QueryServiceResponse response;

                do
                {
                    IPaymentBroker paymentBroker = BrokerFactory.GetPaymentBroker();
                    response = paymentBroker.GetPaymentSummary(PracticeID,
                                                               PaymentAppliedStatus.
                                                                   NotSpecified, criteria);
                    if (response.Success)
                    {
                        using (var dataView = new DataView(response.Data.Tables[0]))
                        {
                            // Payer matching relies on PayerName ending in the ID in parentheses;
                            // payer ID 17 matches a name ending in "(17)".
                            dataView.RowFilter = string.Format("PaymentAmount = '{0}' AND PayerName LIKE '%({1})'",
                                                               fields.Amount, fields.PayerID);

                            if (dataView.Count > 0)
                            {
                                return (int) dataView[0]["PaymentID"];
                            }
                        }

                        // Recomputed after every successful page. With a PageSize of 100, 250
                        // records give 250/100+1 = 3, so pages up to 3 are read; 200 records also
                        // give 3.
                        maxPages = response.TotalRecords/criteria.PageSize + 1;

                        // Only a successful response advances the page, and a failed one also ends
                        // the loop.
                        criteria.PageIndex++;
                    }
                } while (response.Success && criteria.PageIndex <= maxPages && criteria.PageIndex <= MaxPagesToScan &&
                         !CancellationPending);
            }
            catch
            {
            }

            return 0;
        }

        #region Nested type: PaymentFields

        /// <summary>
        /// Two instances are equal when all four fields are equal.
        /// </summary>
        public class PaymentFields
        {
            public decimal Amount;
            public int PayerID;
            public string Number;
            public string TypeCode;

            public bool Equals(PaymentFields other)
            {
                if (ReferenceEquals(null, other)) return false;
                if (ReferenceEquals(this, other)) return true;
                return other.Amount == Amount && Equals(other.Number, Number) && Equals(other.TypeCode, TypeCode) &&
                       other.PayerID == PayerID;
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                // The exact type check means an instance of a derived type never equals a
                // PaymentFields.
                if (obj.GetType() != typeof (PaymentFields)) return false;
                return Equals((PaymentFields) obj);
            }

            public override int GetHashCode()
            {
                // Combines the same four fields as Equals, using a multiplier of 397; null strings
                // contribute 0.
                int result = Amount.GetHashCode();
                result = (result*397) ^ (Number != null ? Number.GetHashCode() : 0);
                result = (result*397) ^ (TypeCode != null ? TypeCode.GetHashCode() : 0);
                result = (result*397) ^ PayerID;
                return result;
            }
        }

        #endregion
    }
}
