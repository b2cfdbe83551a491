/*
 * Plain holder for one claim transaction's type code, adjustment reason, reversible flag and
 * amount, with both strings starting empty.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    public class PaymentClaimTransactionValues
    {
        public string ClaimTransactionTypeCode = "";
        public string AdjustmentReasonCode = "";
        public bool Reversible;
        public decimal Amount;
    }
}
