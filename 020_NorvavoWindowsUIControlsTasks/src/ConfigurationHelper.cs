using System.Xml;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    /// <summary>
    /// Helper Class for commonly used XmlNode select functions
    /// </summary>
    public class ConfigurationHelper
    {
        /// <summary>
        /// Private constructor so the class is only used through its static methods.
        /// </summary>
        private ConfigurationHelper() {}

        /// <summary>
        /// Convient function for getting a behavior from a configuration node
        /// </summary>
        /// <param name="configuration">Contains a collection of parameter elements</param>
        /// <param name="name">The parameter name</param>
        /// <returns>XmlElement: the matching xml behavior element, null is returned if no match was found</returns>
        public static XmlElement getBehavior(XmlElement configuration, string name)
        {
            // The name is placed straight into the XPath, so a name holding a single quote breaks
            // the expression. A null configuration throws before any lookup.
            return (XmlElement)configuration.SelectSingleNode(string.Format("./parameter[@type='behavior'][@name='{0}']", name));
        }

        /// <summary>
        /// Convient function for getting a behavior's InnerText from a configuration node
        /// </summary>
        /// <param name="configuration">Contains a collection of parameter elements</param>
        /// <param name="name">The parameter name</param>
        /// <returns>string: the behavior matching behavior element's inner text, null is returned if no match was found</returns>
        public static string getBehaviorText(XmlElement configuration, string name)
        {
            // Returns null both when no behavior matches and when getBehavior returns null, so
            // callers cannot tell the two apart.
            XmlElement behavior = getBehavior(configuration, name);
            return behavior == null ? null : behavior.InnerText;
        }

        /// <summary>
        /// Convient function for getting a parameter from a configuration node
        /// </summary>
        /// <param name="configuration">Contains a collection of parameter elements</param>
        /// <param name="name">The parameter name</param>
        /// <returns>XmlElement: the matching xml parameter element, null is returned if no match was found</returns>
        public static XmlElement getParameter(XmlElement configuration, string name)
        {
            // Same lookup as getBehavior but for type='parameter'; only direct children are
            // searched, and if several match the first in document order wins.
            return (XmlElement)configuration.SelectSingleNode(string.Format("./parameter[@type='parameter'][@name='{0}']", name));
        }

        /// <summary>
        /// Convient function for getting a parameter's InnerText from a configuration node
        /// </summary>
        /// <param name="configuration">Contains a collection of parameter elements</param>
        /// <param name="name">The parameter name</param>
        /// <returns>string: the matching  parameter element's inner text, null is returned if no match was found</returns>
        public static string getParameterText(XmlElement configuration, string name)
        {
            // Null means no matching parameter; an empty element gives an empty string, not null.
            XmlElement parameter = getParameter(configuration, name);
            return parameter == null ? null : parameter.InnerText;
        }

    }
}
