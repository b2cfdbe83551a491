/*
 * Runs an XSLT stylesheet over an XML document and returns the output as a string.
 * TransformDocumentData compiles the stylesheet and registers an extension object under a fixed
 * namespace URI, along with any caller parameters. It writes the transform output to a memory
 * stream, then decodes it as UTF-8 after ContainsBOM says whether to skip a leading byte order
 * mark.
 */
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;
using System.IO;

namespace Norvavo.Windows.UI.Controls.Tasks
{
	/// <summary>
	/// Centralized functionality for performing XSLT transformations inside of 
	/// NES and Application xslt files.
	/// </summary>
	public static class HtmlXslTransformer
	{
        public static string TransformDocumentData(XmlDocument transformSource, XmlDocument transformData, params GenericHtmlControl.TransformParameter[] parameters)
        {
			string result;
            using (MemoryStream mem = new MemoryStream())
            {
                //create our transform
                XslCompiledTransform trans = new XslCompiledTransform();
                trans.Load(transformSource);

                XsltArgumentList arguments = new XsltArgumentList();
				arguments.AddExtensionObject("http://schemas.norvavo.com/extensions", new GenericHtmlControl.NorvavoXslExtensions());

                // A null params array, passed explicitly, adds no parameters.
                if (parameters != null)
                {
                    foreach (GenericHtmlControl.TransformParameter parameter in parameters)
                    {
                        arguments.AddParam(parameter.Name, parameter.Namespace, parameter.Data);
                    }
                }
                trans.Transform(transformData, arguments, mem);

                byte[] bytes = mem.ToArray();
                int start = 0;
                int length = bytes.Length;

                // Skipping the preamble keeps a U+FEFF character out of the returned string; the
                // bytes are decoded as UTF-8 whatever encoding the stylesheet's output settings
                // name.
                if (ContainsBOM(bytes))
                {
                    start = System.Text.Encoding.UTF8.GetPreamble().Length;
                    length = length - start;
                }

                char[] chars = System.Text.Encoding.UTF8.GetChars(bytes, start, length);

                result = new string(chars);
            }
			return result;
        }

        /// <summary>
        /// True when the array starts with every byte of the UTF-8 preamble; an array shorter than
        /// the preamble returns false before any indexing.
        /// </summary>
        private static bool ContainsBOM(byte[] bytes)
        {
            if (bytes.Length < System.Text.Encoding.UTF8.GetPreamble().Length)
            {
                return false;
            }

            bool isBOM = true;
            for(int i = 0; i < System.Text.Encoding.UTF8.GetPreamble().Length; i++)
            {
                if(bytes[i] != System.Text.Encoding.UTF8.GetPreamble()[i])
                {
                    isBOM = false;
                    break;
                }
            }
            return isBOM;
        }
	}
}
