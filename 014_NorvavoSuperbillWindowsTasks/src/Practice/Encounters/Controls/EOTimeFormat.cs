using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// The encounter option EOTimeFormat under the name the detail view reads it by (the same
    /// values as TimeElementsFormat: 0 the 12-hour clock, 1 the 24-hour clock).
    /// </summary>
    public enum EOTimeFormat
    {
        TwentyFourHours = TimeElementsFormat.TwentyFourHourFormat
    }
}
