/*
 * Wraps a page-rendering callback for a PrintPage handler. PrintForm switches the page to inch
 * units, shifts the origin by the offset's Left and Top, runs the callback, and cancels the print
 * job if the callback reported an exception through its ref parameter.
 */
using System;
using System.Drawing.Printing;
using System.Drawing;
using System.Xml;

namespace Norvavo.Superbill.Windows.Tasks.Controllers {
    public class PrintingDelegate {
        public delegate void PrintDelegate(Graphics gr, PrintingOffset offset, System.Xml.XmlDocument data, System.Xml.XmlDocument form, bool breakOnException, ref Exception exception);
        public PrintDelegate Print;
        public PrintingDelegate(PrintDelegate pDelegate) {
            this.Print = pDelegate;
        }

        public virtual void PrintForm(PrintPageEventArgs e, PrintingOffset o, XmlDocument data, XmlDocument form, bool breakOnException, ref Exception exception) {
            Graphics g = e.Graphics;
            g.PageUnit = GraphicsUnit.Inch;
            g.TranslateTransform((float)o.Left,(float)o.Top);
            
            this.Print(g, o, data, form, breakOnException, ref exception);

            if (exception != null) {
                e.Cancel = true;
            }
        }
    }
}
