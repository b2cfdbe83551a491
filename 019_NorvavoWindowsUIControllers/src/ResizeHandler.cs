using System;
using System.Windows.Forms;

namespace Norvavo.Windows.UI.Controllers
{
    /// <summary>
    /// Lays the control's children out again once a resize has finished. Deeply nested docked
    /// controls can miss the size change otherwise, so the layout is posted to run after it.
    /// </summary>
    public class ResizeHandler
    {
        private Control _control;

        public ResizeHandler(Control control)
        {
            _control = control;
            _control.SizeChanged += Control_SizeChanged;
        }

        private void Control_SizeChanged(object sender, EventArgs e)
        {
            if (_control.IsHandleCreated && !_control.IsDisposed)
            {
                _control.BeginInvoke((MethodInvoker)delegate
                {
                    if (!_control.IsDisposed) _control.PerformLayout();
                });
            }
        }
    }
}
