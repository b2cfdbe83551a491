/*
 * Holds four internal key constants whose text equals their names; IsAvailable has the same text
 * as the CPLVBagParameters constant.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    class SPBagParameters
    {
        public const string IsAvailable = "IsAvailable";
        public const string ReversiblePayment = "ReversiblePayment";
        public const string ReversibleAdjustments = "ReversibleAdjustments";
        public const string ReversiblePRC = "ReversiblePRC";
    }
}
