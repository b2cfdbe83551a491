/*
 * Kinds of payer. Unknown is 0, so a default-initialized value reads as Unknown.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public enum PayerTypeState
    {
        Unknown,
        Patient,
        Insurance,
        Other
    }
}
