/*
 * Holds one page of a printed form as a parsed SVG document, together with the form's id and name.
 * Both constructors only set properties, so the parameterless one leaves FormId at 0 and FormName
 * and Svg null.
 */
using System.Xml;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// One SVG page of a printed form.
    /// </summary>
    public class FormPage
    {
        public FormPage()
        {
        }

        public FormPage(int formId, string formName, XmlDocument svg)
        {
            FormId = formId;
            FormName = formName;
            Svg = svg;
        }

        public int FormId { get; set; }

        public string FormName { get; set; }

        public XmlDocument Svg { get; set; }
    }
}
