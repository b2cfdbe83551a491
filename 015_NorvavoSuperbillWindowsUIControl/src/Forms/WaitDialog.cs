using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.UI.Controls.Forms
{
    /// <summary>
    /// A small window that tells the user to wait while the main window refreshes, with a moving
    /// bar; the owner closes it when the work is done.
    /// </summary>
    public class WaitDialog : Form
    {
        private readonly Label _text = new Label();
        private readonly WaitDisplay _wait = new WaitDisplay();

        public WaitDialog()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(300, 80);
            _text.Dock = DockStyle.Top;
            _text.Height = 40;
            _text.TextAlign = ContentAlignment.MiddleCenter;
            _wait.Dock = DockStyle.Fill;
            Controls.Add(_wait);
            Controls.Add(_text);
        }

        /// <summary>
        /// Shows the window, without waiting for it, while the data is refreshed.
        /// </summary>
        public void ShowRefresh()
        {
            Text = Application.ProductName;
            _text.Text = "Refreshing, please wait...";
            Show();
            _wait.Start();
            Refresh();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _wait.Stop();
            base.OnFormClosed(e);
        }
    }
}
