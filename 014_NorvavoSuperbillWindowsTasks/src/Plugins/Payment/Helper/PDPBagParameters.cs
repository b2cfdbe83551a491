/*
 * Holds three internal key constants named for their own text; the first two match entries in
 * CPBagParameters.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    class PDPBagParameters
    {
        public const string HasContractualAdjustments = "HasContractualAdjustments";
        public const string ContractualAdjustments = "ContractualAdjustments";
        public const string PastPaymentAmount = "PastPaymentAmount";
    }
}
