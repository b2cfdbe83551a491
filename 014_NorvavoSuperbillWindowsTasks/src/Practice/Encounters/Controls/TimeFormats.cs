namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// The encounter option EOTimeFormat as the detail view reads it: 0 is the 12-hour clock (the
    /// settings list "12 Hour"), 1 the 24-hour clock ("24 Hour").
    /// </summary>
    public enum EOTimeFormat
    {
        TwentyFourHours = 1
    }

    /// <summary>
    /// The same option as the charges grid reads it (its TimeFormat property).
    /// </summary>
    public enum TimeElementsFormat
    {
        TwentyFourHourFormat = EOTimeFormat.TwentyFourHours
    }
}
