/*
 * Mutable holder for EOB selections, starting at stage 0, status "D".
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    public class PaymentEOBSelectedValues
    {
        public int Stage = 0;
        public string Status = "D";
        public string DefaultAdjustmentCode = "";
    }
}
