using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// Tells that an encounter's insurance comes from its case, with a link that opens the case.
    /// </summary>
    public class EncounterDetailMessageBox : Form
    {
        private readonly LinkLabel _link = new LinkLabel { AutoSize = true };

        public EncounterDetailMessageBox()
        {
            Text = "Insurance";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            AcceptButton = CancelButton = ok;

            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10) };
            panel.Controls.Add(new Label { Text = "The insurance of this encounter comes from its case. Open the case to change it.", AutoSize = true });
            panel.Controls.Add(_link);
            panel.Controls.Add(ok);
            Controls.Add(panel);
        }

        /// <summary>
        /// Sets the link text and what a click on it does.
        /// </summary>
        public void SetLinkLabel(string text, EventHandler clicked)
        {
            _link.Text = text;
            _link.LinkClicked += (s, e) => clicked(s, e);
        }
    }
}
