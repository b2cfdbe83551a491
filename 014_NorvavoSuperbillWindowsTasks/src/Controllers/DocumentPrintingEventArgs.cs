/*
 * Declares sender-and-event-args handler delegates for form printing and document printing events.
 */
using System.Drawing.Printing;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public delegate void FormPrintingEventHandler(object sender, FormPrintingEventArgs e);

    public delegate void DocumentPrintingEventHandler(object sender, DocumentPrintingEventArgs e);
}
