/*
 * Holds a printing form's ID and name, a Loaded flag that callers set, and a table of detail text
 * looked up by SVG definition ID. PrintingFormDetail describes one SVG definition, its text, and
 * whether that definition is an SVG transform.
 */
using System.Collections;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class PrintingForm
    {
        /// <summary>
        /// Keys are boxed SVG definition IDs and values are strings. Callers fill the table through
        /// the exposed Hashtable.
        /// </summary>
        private Hashtable _printingFormDetails = new Hashtable();
        public Hashtable PrintingFormDetails
        {
            get { return _printingFormDetails; }
        }

        private int _id;
        public int ID
        {
            get { return _id; }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
        }

        private bool _loaded;
        public bool Loaded
        {
            get { return _loaded; }
            set { _loaded = value; }
        }

        public PrintingForm(int id, string name)
        {
            _id = id;
            _name = name;
        }

        /// <summary>
        /// Returns the stored string for the ID, or an empty string when there is none. The key
        /// must have been added as an int, because a boxed long with the same value does not match.
        /// </summary>
        public string GetPrintingFormDetails(int svgDefinitionID)
        {
            if (_printingFormDetails.ContainsKey(svgDefinitionID))
                return (string)_printingFormDetails[svgDefinitionID];
            else
                return "";
       }
    }

    public class PrintingFormDetail
    {
        private int _id;
        public int ID
        {
            get { return _id; }
        }

        private int _svgDefinitionID;
        public int SVGDefinitionID
        {
            get { return _svgDefinitionID; }
        }

        private string _svgDefinition;
        public string SVGDefintion
        {
            get { return _svgDefinition; }
        }

        private bool _isDefinitionAnSvgTransform;
        public bool IsDefinitionAnSvgTransform
        {
            get { return _isDefinitionAnSvgTransform; }
        }

        public PrintingFormDetail(int id, int svgDefinitionID, string svgDefinition, bool isDefinitionAnSvgTransform)
        {
            _id = id;
            _svgDefinitionID = svgDefinitionID;
            _svgDefinition = svgDefinition;
            _isDefinitionAnSvgTransform = isDefinitionAnSvgTransform;
        }

    }
}
