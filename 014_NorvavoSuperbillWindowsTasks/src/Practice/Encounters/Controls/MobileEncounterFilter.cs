namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// Enum describing what type of encounters should be shown in the encounter browser.
    /// </summary>
    public enum MobileEncounterFilter
    {
        /// <summary>
        /// A shorter set than EncounterFilter; values do not line up with it beyond All.
        /// </summary>
        All,
        ForReview,
        Processed
    }
}
