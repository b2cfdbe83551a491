/*
 * Card-scan stages in order, from Normal through the start sentinel, track 1 and track 2, to
 * CardScanCompleted.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public enum ScanStates
    {
        Normal,
        StartSentinelRcvd,
        ScanningTrack1,
        Track1Completed,
        ScanningTrack2,
        Track2Completed,
        CardScanCompleted
    }
}
