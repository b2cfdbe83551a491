namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Kinds of stored grid layout; each value is also where the layout's text starts in the
    /// stream its grid writes (ConversionUtil.ConvertMemoryStreamToString skips the mark before it).
    /// </summary>
    public static class PreferenceTypeEnum
    {
        public const int EncounterCreationHybridEncountersProcedureCharges = 3;
    }
}
