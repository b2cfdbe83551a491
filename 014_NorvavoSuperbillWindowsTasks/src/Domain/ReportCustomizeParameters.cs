/*
 * Parameter object for customizing a report. It carries a title, an XML description of the
 * parameters, the current values and an optional help topic override, all set once in the
 * constructor and read back through get-only properties.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    using Norvavo.Windows.Tasks;
    using System.Xml;
    using System.Collections;

    /// <summary>
    /// All four values are fixed at construction, because no property has a setter.
    /// </summary>
    public class ReportCustomizeParameters : ParametersObject
    {
        /// <summary>
        /// Defaults to an empty string, but the constructors always overwrite it.
        /// </summary>
        private string _title = "";
        private XmlDocument _parameters = null;
        private Hashtable _currentParameters = null;
        private string _overrideHelpTopicID = "";
        public string Title
        {
            get
            {
                return this._title;
            }
        }
        public Hashtable CurrentParameters
        {
            get
            {
                return this._currentParameters;
            }
        }
        public XmlDocument Parameters
        {
            get
            {
                return this._parameters;
            }
        }

        public string OverrideHelpTopicID
        {
            get
            {
                return this._overrideHelpTopicID;
            }
        }

        /// <summary>
        /// Passes an empty string as the help topic override.
        /// </summary>
        public ReportCustomizeParameters(string title, XmlDocument parameters, Hashtable currentParameters) : this(title, parameters, currentParameters, "")
        {
        }

        /// <summary>
        /// Stores the arguments as given. Null for parameters or currentParameters is kept as null.
        /// </summary>
        public ReportCustomizeParameters(string title, XmlDocument parameters, Hashtable currentParameters, string overrideHelpTopicID)
        {
            this._title = title;
            this._parameters = parameters;
            this._currentParameters = currentParameters;
            this._overrideHelpTopicID = overrideHelpTopicID;
        }
    }
}
