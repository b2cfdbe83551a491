/*
 * Contract for parsers that read from an XPathNavigator into an EOBInfo and one of its EOBInfoItem
 * entries.
 */
using System.Xml.XPath;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Helper
{
    /// <summary>
    /// Provider parsing functionality.
    /// </summary>
    interface IERAParser
    {
        void Parse(EOBInfo eob, EOBInfoItem infoItem, XPathNavigator xml);
    }
}
