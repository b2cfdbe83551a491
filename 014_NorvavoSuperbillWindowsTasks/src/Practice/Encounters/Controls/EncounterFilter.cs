namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// Enum describing what type of encounters should be shown in the encounter browser.
    /// </summary>
    public enum EncounterFilter
    {
        /// <summary>
        /// All is the zero value, so an unset filter shows every encounter.
        /// </summary>
        All,
        Drafts,
        ForReview,
        Approved,
        Rejected,
        Unpayable,
        Billed,
        Collected
    }
}
