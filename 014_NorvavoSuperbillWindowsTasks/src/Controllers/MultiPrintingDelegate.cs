using System.Drawing;
using System.Drawing.Printing;
using System.Xml;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Renders one page of a multi-page form with the given drawing method, in inches from the
    /// printer offset, as PrintingDelegate does for single-page forms.
    /// </summary>
    public class MultiPrintingDelegate
    {
        public delegate void RenderDelegate(Graphics graphics, PrintingOffset offset, XmlDocument page, bool breakOnException);

        private readonly RenderDelegate _render;

        public MultiPrintingDelegate(RenderDelegate render)
        {
            _render = render;
        }

        public void RenderFormPage(PrintPageEventArgs e, PrintingOffset offset, XmlDocument page, bool breakOnException)
        {
            Graphics g = e.Graphics;
            g.PageUnit = GraphicsUnit.Inch;
            g.TranslateTransform((float)offset.Left, (float)offset.Top);
            _render(g, offset, page, breakOnException);
        }
    }
}
