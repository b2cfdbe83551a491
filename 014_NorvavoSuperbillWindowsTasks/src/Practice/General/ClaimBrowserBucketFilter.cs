/*
 * Claim browser buckets with fixed, non-consecutive int values (8, 11, 12, 13), which must stay as
 * they are when edited.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.General
{
    public enum ClaimBrowserBucketFilter : int
    {
        ReadyToSubmit = 8,
        NoResponse = 11,
        Rejections = 12,
        Denied = 13
    }
}
