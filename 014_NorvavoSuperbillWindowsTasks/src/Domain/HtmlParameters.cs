/*
 * Holds a single key for a URL parameter.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class HtmlParameters
    {
        public const string Url = "Url";
    }
}
