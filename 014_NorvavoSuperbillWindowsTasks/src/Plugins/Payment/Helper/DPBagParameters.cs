/*
 * Holds one internal key constant whose text equals its name.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    class DPBagParameters
    {
        public const string HasContractualAdjustments = "HasContractualAdjustments";
    }
}
