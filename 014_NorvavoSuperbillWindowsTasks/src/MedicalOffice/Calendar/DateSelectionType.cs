namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
    /// <summary>
    /// Workweek is kept separate from Week as its own range choice.
    /// </summary>
    public enum DateSelectionType
    {
        Day,
        Week,
        Workweek,
        Month,
        /// <summary>The calendar view before a selection type is first set: no view shown.</summary>
        None
    }
}
