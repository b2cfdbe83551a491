/*
 * Contract for an upsell task that exposes its GenericHtml5Control and a CloseDialogHandler event.
 */
using Norvavo.Windows.UI.Controls.Tasks;
using System;

namespace Norvavo.Superbill.Windows.Tasks.Upsell
{
    public interface IUpsellTask
    {
        event EventHandler CloseDialogHandler;
        GenericHtml5Control BrowserControl { get; }
    }
}
