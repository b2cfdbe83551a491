using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Norvavo.Windows.Tasks
{
    /// <summary>
    /// Base of the parameters handed to a task; two requests for the same task with the same hash
    /// reach the same running task.
    /// </summary>
    public class ParametersObject : IXmlSerializable
    {
        /// <summary>
        /// Set by subclasses to the text that identifies their values.
        /// </summary>
        protected string __Data = string.Empty;

        public string UniqueHash()
        {
            return __Data ?? string.Empty;
        }

        /// <summary>
        /// A DataSet that holds parameters in a column (as the home pages' link tables do) writes
        /// them as their identifying text.
        /// </summary>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            __Data = reader.ReadElementContentAsString();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            writer.WriteString(UniqueHash());
        }
    }
}
