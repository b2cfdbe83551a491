/*
 * How an EOB info item is shown: reason code with description, code with description, reason
 * description alone, or nothing.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    public enum EOBInfoItemDisplayType
    {
        ReasonCodeReasonDescription,
        CodeDescription,
        ReasonDescriptionOnly,
        None
    }
}
