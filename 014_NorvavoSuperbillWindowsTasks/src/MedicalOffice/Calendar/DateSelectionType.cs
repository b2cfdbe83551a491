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
        Month
    }
}
