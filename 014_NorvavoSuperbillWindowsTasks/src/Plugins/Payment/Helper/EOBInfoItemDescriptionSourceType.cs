/*
 * Where an EOB info item's description comes from: none, a code, a reason code, or unknown.
 */
namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper
{
    public enum EOBInfoItemDescriptionSourceType
    {
        None,
        Code,
        ReasonCode,
        Unknown
    }
}
