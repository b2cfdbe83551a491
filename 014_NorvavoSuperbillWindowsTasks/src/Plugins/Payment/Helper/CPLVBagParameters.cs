/*
 * Holds internal string key constants whose values match their names. Every one but IsAvailable
 * also appears in CPBagParameters, so both classes yield identical keys for those entries.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    class CPLVBagParameters
    {
        public const string IsAvailable = "IsAvailable";
        public const string IsDenial = "IsDenial";
        public const string IsEncounterDenial = "IsEncounterDenial";
        public const string HasCrossover = "HasCrossover";
        public const string HasPayments = "HasPayments";
        public const string SumPayments = "SumPayments";
        public const string HasContractualAdjustments = "HasContractualAdjustments";
        public const string ContractualAdjustments = "ContractualAdjustments";
        public const string IsError = "IsError";
    }
}
