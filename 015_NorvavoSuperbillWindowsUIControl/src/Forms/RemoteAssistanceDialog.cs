using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls.Forms
{
    /// <summary>
    /// Offers a remote assistance session with a support representative: OK starts one with the
    /// representative chosen for the user; with no representative online it only says so.
    /// </summary>
    public class RemoteAssistanceDialog : Form
    {
        public enum AssistMode
        {
            /// <summary>No representative is online.</summary>
            Unavailable,
            /// <summary>The first representative online is chosen for the user.</summary>
            WeChoose
        }

        private readonly Label _message = new Label();
        private readonly Button _ok = new Button();
        private AssistMode _assistance;

        public RemoteAssistanceDialog()
        {
            Text = "Remote Assistance";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 110);
            _message.SetBounds(12, 12, 336, 54);
            _ok.Text = "OK";
            _ok.DialogResult = DialogResult.OK;
            _ok.SetBounds(192, 74, 75, 24);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(273, 74, 75, 24);
            AcceptButton = _ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { _message, _ok, cancel });
            Assistance = AssistMode.Unavailable;
        }

        /// <summary>The representatives online (each shows as its text).</summary>
        public IList Representatives { get; set; }

        public AssistMode Assistance
        {
            get { return _assistance; }
            set
            {
                _assistance = value;
                _ok.Enabled = value != AssistMode.Unavailable;
                _message.Text = value == AssistMode.Unavailable
                    ? "No support representative is available right now. Please try again later."
                    : "A support representative will be chosen for you. Click OK to start the remote assistance session.";
            }
        }

        /// <summary>The representative to start the session with; null when none is online.</summary>
        public object SelectedRepresentative
        {
            get
            {
                if (_assistance == AssistMode.Unavailable || Representatives == null || Representatives.Count == 0)
                    return null;
                return Representatives[0];
            }
        }
    }
}
