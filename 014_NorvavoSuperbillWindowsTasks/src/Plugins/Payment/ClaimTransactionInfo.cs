/*
 * Works out a claim's status and money totals on demand from a DataView of its transaction rows,
 * where each row holds a type code, an amount, flags and payer columns. The ClaimTransactions
 * setter must run before any other property is read, because every computed getter reads the view
 * and none of them caches a result. The setter sorts the view by RID ascending. Forward loops
 * therefore meet the lowest RID first, and backward loops find the highest-RID match first, which
 * is how the "first" and "current" properties choose their rows. Every computed property except
 * MaxRowID skips rows whose IsDeleted is nonzero, and PatientResponsibilityAmount builds on
 * several of the others.
 */
using System;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    public class ClaimTransactionInfo
    {
        /// <summary>
        /// The setter applies this sort, and the index loops below rely on the RID order it gives
        /// to tell the first row from the latest.
        /// </summary>
        public const string DEFAULT_CLAIM_TRANSACTIONS_SORT = "RID ASC";
        /// <summary>
        /// Stays null until ClaimTransactions is set, and every computed getter dereferences it
        /// without checking.
        /// </summary>
        private DataView _claimTransactions;

        public ClaimTransactionInfo()
        {
        }

        /// <summary>
        /// The result is the latest posting date among every CST row, the lowest-RID ASN row and
        /// the lowest-RID BLL row, using only rows that are neither deleted nor new.
        /// </summary>
        public DateTime NextTransactionPostableDate
        {
            get
            {
                // Starting at DateTime.MinValue.Date means a claim with no qualifying rows returns
                // that minimum date.
                DateTime result = DateTime.MinValue.Date;

                bool firstASN = true;
                bool firstBLL = true;
                for (int index = 0; index < _claimTransactions.Count; index++)
                {
                    DataRowView claimTransaction = _claimTransactions[index];

                    // Rows with IsNew equal to 1 are left out here along with deleted ones, a
                    // filter no other property applies.
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0
                        && Convert.ToInt16(claimTransaction["IsNew"]) != 1)
                    {
                        if (Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "CST")
                            if (Convert.ToDateTime(claimTransaction["PostingDate"]).Date > result)
                                result = Convert.ToDateTime(claimTransaction["PostingDate"]).Date;

                        // Only the first ASN row in RID order counts, and the same holds for BLL
                        // below, so a later ASN is ignored even when its posting date is later.
                        // Example: a CST on day 3 and ASN rows on day 5 and day 9 give day 5.
                        if (Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "ASN")
                            if (firstASN)
                            {
                                if (Convert.ToDateTime(claimTransaction["PostingDate"]).Date > result)
                                    result = Convert.ToDateTime(claimTransaction["PostingDate"]).Date;
                                // The flag is cleared only after a row has passed the deleted and
                                // new filter, so a skipped row never uses up the first slot.
                                firstASN = false;
                            }

                        if (Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "BLL")
                            if (firstBLL)
                            {
                                if (Convert.ToDateTime(claimTransaction["PostingDate"]).Date > result)
                                    result = Convert.ToDateTime(claimTransaction["PostingDate"]).Date;
                                firstBLL = false;
                            }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Scans every row, deleted ones included, for the largest RID. An empty view gives 0, and
        /// so does a view whose RIDs are all zero or negative.
        /// </summary>
        public int MaxRowID
        {
            get
            {
                int result = 0;

                foreach (DataRowView claimTransaction in _claimTransactions)
                {
                    if (Convert.ToInt32(claimTransaction["RID"]) > result)
                        result = Convert.ToInt32(claimTransaction["RID"]);
                }

                return result;
            }
        }

        
        public DataView ClaimTransactions
        {
            get
            {
                return _claimTransactions;
            }
            set
            {
                _claimTransactions = value;
                // Setting Sort changes the view object the caller passed in, so the caller's own
                // view also switches to RID order.
                _claimTransactions.Sort = DEFAULT_CLAIM_TRANSACTIONS_SORT;
            }
        }

        public decimal OriginalChargeAmount
        {
            get
            {
                decimal result = 0.00m;

                for (int index = 0; index < _claimTransactions.Count; index++)
                {
                    DataRowView claimTransaction = _claimTransactions[index];

                    // Takes the Amount of the lowest-RID non-deleted CST row and stops there, so
                    // later CST rows are not added. With no CST row the result is 0.
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "CST")
                    {
                        result = result + Convert.ToDecimal(claimTransaction["Amount"]);
                        break;
                    }
                }

                return result;
            }
        }

        public bool IsOpen
        {
            get
            {
                /* IMPORTANT
                 * Be careful in modifing the logic of IsOpen because existing records
                 * dont have both Claim Stop and Claim Start Transactions
                 */

                bool result = true;

                // Any non-deleted END row closes the claim at once, whatever the other rows hold.
                foreach (DataRowView claimTransaction in _claimTransactions)
                {
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "END")
                    {
                        result = false;
                        return result;
                    }
                }

                bool CLIfound = false;
                bool CLSfound = false;
                // The loop walks from the highest RID down, so the REO rows it meets before
                // reaching the first CLS are exactly those newer than the latest CLS. The claim is
                // open only if such an REO exists, and with no CLS at all the result stays true.
                // Example: CLS at RID 4 followed by REO at RID 7 gives true, while REO at 4 and
                // CLS at 7 gives false.
                for (int index = _claimTransactions.Count - 1; index > -1; index--)
                {
                    DataRowView claimTransaction = _claimTransactions[index];

                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "REO")
                        CLIfound = true;

                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "CLS")
                    {
                        CLSfound = true;
                        result = CLSfound && CLIfound;
                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Sums every non-deleted PRC amount, giving 0 when there are none.
        /// </summary>
        public decimal CopayAmount
        {
            get
            {
                decimal result = 0.00m;

                foreach (DataRowView claimTransaction in _claimTransactions)
                {
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "PRC")
                    {
                        result = result + Convert.ToDecimal(claimTransaction["Amount"]);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Counts only PAY rows whose Type is P in any case, whereas TotalPaymentAmount below takes
        /// PAY rows of every Type.
        /// </summary>
        public decimal TotalPatientPaymentAmount
        {
            get
            {
                decimal result = 0.00m;

                foreach (DataRowView claimTransaction in _claimTransactions)
                {
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        (Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "PAY" &&
                            Convert.ToString(claimTransaction["Type"]).ToUpper() == "P"))
                    {
                        result = result + Convert.ToDecimal(claimTransaction["Amount"]);
                    }
                }

                return result;
            }
        }

        public decimal PatientResponsibilityAmount
        {
            get
            {
                decimal result = 0.00m;

                //if no payer assigned then everything is patientAmount
                if (!IsAssigned)
                {
                    result = TotalBalance;
                }
                else
                {
                    //Get currently Assigned Payer Type 
                    string payerType = CurrentAssignedPayerType;

                    if (payerType.ToUpper() == "P")
                    {
                        result = TotalBalance;
                    }
                    else if (payerType.ToUpper() == "I")
                    {
                        result = CopayAmount - TotalPatientPaymentAmount;
                    }
                }
                //Roudning of near with small amount to zero.
                return RoundingHelper.ZeroOutIfPossible(result);
            }
        }

        public decimal TotalPaymentAmount
        {
            get
            {
                decimal result = 0.00m;

                foreach (DataRowView claimTransaction in _claimTransactions)
                {
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        (Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "PAY"))
                    {
                        result = result + Convert.ToDecimal(claimTransaction["Amount"]);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Adds PAY and ADJ amounts with the signs they are stored with and skips every other code.
        /// </summary>
        public decimal TotalPaymentsAndAdjustmentAmount
        {
            get
            {
                decimal result = 0.00m;
                string claimTransactionTypeCode;
                foreach (DataRowView claimTransaction in _claimTransactions)
                {
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0)
                    {
                        claimTransactionTypeCode = Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper();
                        if (claimTransactionTypeCode == "PAY" || claimTransactionTypeCode == "ADJ")
                        {
                            result = result + Convert.ToDecimal(claimTransaction["Amount"]);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The balance is the CST amounts minus the PAY and ADJ amounts, and every other code, PRC
        /// included, has no effect. Example: CST 100, PAY 60 and ADJ 25 give 15 before the rounding
        /// helper runs.
        /// </summary>
        public decimal TotalBalance
        {
            get
            {
                decimal result = 0.00m;
                string claimTransactionTypeCode;
                foreach (DataRowView claimTransaction in _claimTransactions)
                {
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0)
                    {
                        claimTransactionTypeCode = Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper();
                        if (claimTransactionTypeCode == "CST")
                        {
                            result = result + Convert.ToDecimal(claimTransaction["Amount"]);
                        }
                        else if (claimTransactionTypeCode == "PAY")
                        {
                            result = result - Convert.ToDecimal(claimTransaction["Amount"]);
                        }
                        else if (claimTransactionTypeCode == "ADJ")
                        {
                            result = result - Convert.ToDecimal(claimTransaction["Amount"]);
                        }
                    }
                }

                //Roudning of near with small amount to zero.
                return RoundingHelper.ZeroOutIfPossible(result);
            }
        }

        /// <summary>
        /// Returns true as soon as one non-deleted ASN row exists, whatever its Type.
        /// </summary>
        public bool IsAssigned
        {
            get
            {
                bool result = false;

                foreach (DataRowView claimTransaction in _claimTransactions)
                {
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "ASN")
                    {
                        result = true;
                        break;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// This and the next three CurrentAssigned properties each walk from the highest RID down
        /// and read one column of the newest non-deleted ASN row. They return an empty string or 0
        /// when there is no such row.
        /// </summary>
        public string CurrentAssignedPayerName
        {
            get
            {
                string result = "";
                for (int index = _claimTransactions.Count - 1; index > -1; index--)
                {
                    DataRowView claimTransaction = _claimTransactions[index];

                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "ASN")
                    {
                        result = Convert.ToString(claimTransaction["InsuranceCompanyName"]);
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// This one also requires Type I, so when the newest ASN row has another Type it reads an
        /// older ASN row than the one CurrentAssignedPayerName reads.
        /// </summary>
        public int CurrentAssignedPayerPrecedence
        {
            get
            {
                int result = 0;
                for (int index = _claimTransactions.Count - 1; index > -1; index--)
                {
                    DataRowView claimTransaction = _claimTransactions[index];

                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "ASN" &&
                        Convert.ToString(claimTransaction["Type"]).ToUpper() == "I")
                    {
                        result = Convert.ToInt32(claimTransaction["Precedence"]);
                        break;
                    }
                }

                return result;
            }
        }

        public int CurrentAssignedPolicyID
        {
            get
            {
                int result = 0;
                for (int index = _claimTransactions.Count - 1; index > -1; index--)
                {
                    DataRowView claimTransaction = _claimTransactions[index];

                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "ASN")
                    {
                        result = Convert.ToInt32(claimTransaction["InsPolicyID"]);
                        break;
                    }
                }

                return result;
            }
        }

        public string CurrentAssignedPayerType
        {
            get
            {
                string result = "";
                for (int index = _claimTransactions.Count - 1; index > -1; index--)
                {
                    DataRowView claimTransaction = _claimTransactions[index];
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "ASN")
                    {
                        // The Type comes back in its stored case, and PatientResponsibilityAmount
                        // upper-cases it before comparing.
                        result = Convert.ToString(claimTransaction["Type"]);
                        break;
                    }
                }
                return result;
            }
        }

        public bool IsVoidable
        {
            get
            {
                // True when the non-deleted PAY amounts sum to zero, which also happens when
                // positive and negative payments cancel out.
                return TotalPaymentAmount == 0;
            }
        }

        // Check whether the claim is voided or not
        public bool IsVoided
        {
            get
            {
                // A single non-deleted XXX row is enough, and the scan stops at it.
                bool result = false;
                foreach (DataRowView claimTransaction in _claimTransactions)
                {
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "XXX")
                    {
                        result = true;
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Sums non-deleted PAY rows whose IsPosted converts to false, and UnpostedAdjustmentAmount
        /// below does the same for ADJ rows.
        /// </summary>
        public decimal UnpostedAppliedPaymentAmount
        {
            get
            {
                decimal result = 0.00m;

                foreach (DataRowView claimTransaction in _claimTransactions)
                {
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "PAY" &&
                        !Convert.ToBoolean(claimTransaction["IsPosted"]))
                    {
                        result = result + Convert.ToDecimal(claimTransaction["Amount"]);
                    }
                }

                return result;
            }
        }

        public decimal UnpostedAdjustmentAmount
        {
            get
            {
                decimal result = 0.00m;

                foreach (DataRowView claimTransaction in _claimTransactions)
                {
                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0 &&
                        Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "ADJ" &&
                        !Convert.ToBoolean(claimTransaction["IsPosted"]))
                    {
                        result = result + Convert.ToDecimal(claimTransaction["Amount"]);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the newest non-deleted END row itself, the same kind of row that makes IsOpen
        /// false, or null when there is none.
        /// </summary>
        public DataRowView LastSettledTransaction
        {
            get
            {
                DataRowView result = null;
                for (int index = _claimTransactions.Count - 1; index > -1; index--)
                {
                    DataRowView claimTransaction = _claimTransactions[index];

                    if (Convert.ToInt16(claimTransaction["IsDeleted"]) == 0)
                        if (Convert.ToString(claimTransaction["ClaimTransactionTypeCode"]).ToUpper() == "END")
                        {
                            result = claimTransaction;
                            break;
                        }
                }
                return result;
            }
        }
    }
}
