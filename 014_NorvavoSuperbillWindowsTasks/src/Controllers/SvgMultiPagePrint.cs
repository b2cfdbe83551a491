/*
 * Renders SVG form pages onto a print Graphics with the SharpVectors GDI renderer. PrintForm wraps
 * SvgFormPage_Render in a MultiPrintingDelegate and passes it, with the pages, to
 * SvgMultiPageFormPrinter, which calls it once per page. Each render measures the document at
 * DEFAULT_DPI, builds an SvgWindow of that size, reparses the markup into a new SvgDocument and
 * draws it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using SharpVectors.Dom.Svg;
using SharpVectors.Renderer.Gdi;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class SvgMultiPagePrint
    {
        #region Constructors

        public SvgMultiPagePrint()
        {
        }

        #endregion

        #region Constants
        
        /// <summary>
        /// Used both to measure the document in pixels and as the render window's DPI.
        /// </summary>
        public const int DEFAULT_DPI = 100;

        #endregion

        #region Public/Internal Methods

        public void PrintForm(IList<FormPage> pages,
            string documentName, bool shouldBreakOnException, Control owner)
        {
            var _svgMultiPageFormPrinter =
                new SvgMultiPageFormPrinter(
                    new MultiPrintingDelegate(SvgFormPage_Render), 
                    pages,
                    shouldBreakOnException, owner);
            _svgMultiPageFormPrinter.Print(documentName);
        }

        /// <summary>
        /// When shouldBreakOnException is true, errors go to ExceptionHandler and the method
        /// returns normally; when it is false, the exception is rethrown with its stack intact.
        /// </summary>
        public void SvgFormPage_Render(Graphics graphics, PrintingOffset offset,
                                       XmlDocument svgDoc, bool shouldBreakOnException)
        {
            try
            {

                GdiRenderer renderer = new GdiRenderer();
                Size documentSize = GetSvgWindowSize(svgDoc);
                SvgWindow window = new SvgWindow((long) documentSize.Width, (long) documentSize.Height, DEFAULT_DPI);
                window.Renderer = renderer;
                renderer.Window = window;
                window.DocumentManager = new DMSDocumentManager();
                SvgDocument doc = new SvgDocument(window);
                ((System.Xml.XmlDocument) doc).LoadXml(svgDoc.OuterXml);
                renderer.GraphicsWrapper = new GraphicsWrapper();
                renderer.Graphics = graphics;
                renderer.Render(((object) window.Document) as SharpVectors.Dom.Svg.SvgDocument);
                
            }
            catch (System.Exception exception)
            {
                if (shouldBreakOnException)
                {
                    ExceptionHandler.HandleException(exception);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Parses the markup into a throwaway document on a 1x1 window only to read its size; the
        /// int casts truncate, so a width of 850.7 pixels becomes 850.
        /// </summary>
        private Size GetSvgWindowSize(XmlDocument svgDoc)
        {
            SvgDocument document = new SvgDocument(new SvgWindow(1, 1, DEFAULT_DPI){DocumentManager = new DMSDocumentManager()});
            ((System.Xml.XmlDocument)document).LoadXml(svgDoc.OuterXml);

            return new Size((int)document.GetDocumentWidthInPixels(DEFAULT_DPI), (int)document.GetDocumentHeightInPixels(DEFAULT_DPI));
        }
        #endregion
    }
}
