/*
 * Builds a dialog body from a vertically stacked, scrolling parameter container plus OK and Cancel
 * buttons. Each button click is relayed as its own event with this control as sender, so the task
 * that owns the dialog decides what each button does.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    /// <summary>
    /// Dialog body of ReportCustomizeParametersTask: the report's extended parameters one under
    /// the other, with OK and Cancel.
    /// </summary>
    public class ReportCustomizeParametersControl : TemplateFormControl
    {
        public event EventHandler OKClicked;
        public event EventHandler CancelClicked;

        public ReportCustomizeParametersControl()
        {
            ParametersContainer = new ReportParameterContainer(Orientation.Vertical) { Dock = DockStyle.Fill, AutoScroll = true };
            AddControl(ParametersContainer);

            var ok = new Button { Text = "OK" };
            // The button's own click args are dropped and handlers receive EventArgs.Empty. When
            // no handler is attached, a click does nothing.
            ok.Click += (s, e) => { if (OKClicked != null) OKClicked(this, EventArgs.Empty); };
            var cancel = new Button { Text = "Cancel" };
            cancel.Click += (s, e) => { if (CancelClicked != null) CancelClicked(this, EventArgs.Empty); };
            AddButton(ok);
            AddButton(cancel);
        }

        public ReportParameterContainer ParametersContainer { get; private set; }
    }
}
