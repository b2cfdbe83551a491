namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// How times show on the encounter screens (the practice's encounter option EOTimeFormat).
    /// </summary>
    public enum TimeElementsFormat
    {
        TwelveHourFormat = 0,
        TwentyFourHourFormat = 1
    }
}
