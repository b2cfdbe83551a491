// Stand-in for DevExpress.XtraEditors.DXErrorProvider: the error icon an editor shows beside
// itself, with its error text as the icon's tip, while it has an error text.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    internal sealed class ErrorIcon : IDisposable
    {
        private readonly Control _control;
        private readonly ErrorProvider _provider = new ErrorProvider();
        private string _text = string.Empty;

        public ErrorIcon(Control control)
        {
            _control = control;
            _provider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                _provider.SetError(_control, _text);
            }
        }

        public void Dispose()
        {
            _provider.Dispose();
        }
    }
}
