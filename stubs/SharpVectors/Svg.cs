// Stands in for SharpVectors' SVG window, document and GDI renderer: a renderer, so a plain stand-in. Documents
// load as XML and report their size; rendering draws nothing.
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using SharpVectors.Dom.Svg;

namespace SharpVectors.Dom.Svg
{
    public class SvgWindow
    {
        public SvgWindow(long innerWidth, long innerHeight, int dpi)
        {
            InnerWidth = innerWidth;
            InnerHeight = innerHeight;
            Dpi = dpi;
        }

        public long InnerWidth { get; private set; }
        public long InnerHeight { get; private set; }
        public int Dpi { get; private set; }
        public SharpVectors.Renderer.Gdi.GdiRenderer Renderer { get; set; }
        public IExternalDocumentManager.IDocumentManager DocumentManager { get; set; }
        public SvgDocument Document { get; set; }
    }

    /// <summary>
    /// An SVG document as XML; external DTDs are never fetched.
    /// </summary>
    public class SvgDocument : XmlDocument
    {
        private static readonly Regex Length = new Regex(@"^\s*([-+]?[0-9]*\.?[0-9]+(?:[eE][-+]?[0-9]+)?)\s*(in|cm|mm|pt|pc|px)?\s*$");

        public SvgDocument(SvgWindow window)
        {
            Window = window;
            XmlResolver = null;
        }

        public SvgWindow Window { get; private set; }

        public float GetDocumentWidthInPixels(int dpi)
        {
            return ToPixels("width", 2, dpi);
        }

        public float GetDocumentHeightInPixels(int dpi)
        {
            return ToPixels("height", 3, dpi);
        }

        /// <summary>
        /// The root's width or height in pixels at the dpi (a length without a unit is in pixels); when the
        /// attribute is missing or not a plain length, the matching viewBox number; else 0.
        /// </summary>
        private float ToPixels(string attribute, int viewBoxIndex, int dpi)
        {
            XmlElement root = DocumentElement;
            if (root == null) return 0;
            Match match = Length.Match(root.GetAttribute(attribute));
            if (match.Success)
            {
                float value = float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                switch (match.Groups[2].Value)
                {
                    case "in": return value * dpi;
                    case "cm": return value * dpi / 2.54f;
                    case "mm": return value * dpi / 25.4f;
                    case "pt": return value * dpi / 72f;
                    case "pc": return value * dpi / 6f;
                    default: return value;
                }
            }
            string[] viewBox = root.GetAttribute("viewBox").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            float number;
            if (viewBox.Length == 4 && float.TryParse(viewBox[viewBoxIndex], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number;
            return 0;
        }
    }
}

namespace SharpVectors.Renderer.Gdi
{
    public class GraphicsWrapper
    {
    }

    /// <summary>
    /// Draws nothing: the SVG engine is not part of the stand-in.
    /// </summary>
    public class GdiRenderer
    {
        public SvgWindow Window { get; set; }
        public GraphicsWrapper GraphicsWrapper { get; set; }
        public Graphics Graphics { get; set; }

        public void Render(SvgDocument document)
        {
        }
    }
}
