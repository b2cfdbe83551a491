using System.Xml;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    /// Summary description for IConfigurationProvider.
    /// </summary>
    public interface IConfigurationProvider
    {
        /// <summary>
        /// Returns the configuration as an XML element for the caller to read.
        /// </summary>
        XmlElement getConfiguration(); 
    }

}
