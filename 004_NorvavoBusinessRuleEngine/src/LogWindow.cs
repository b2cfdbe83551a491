/*
 * Lists rule-run entries on the left and shows the chosen entry's Data and OtherData in a
 * read-only text pane. A bottom button raises ShowBinLog so the owner can open the binary log.
 * Callers fill the window through Log, which the list is bound to.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvavo.BusinessRule.Engine
{
    /// <summary>
    /// Debug window that lists the archived runs; picking one shows its text log and other data.
    /// </summary>
    public class LogWindow : Form
    {
        private readonly BindingList<Entry> _log = new BindingList<Entry>();
        private readonly ListBox _entries = new ListBox();
        private readonly TextBox _details = new TextBox();
        private readonly Button _binLog = new Button();

        public event EventHandler ShowBinLog;

        public LogWindow()
        {
            Text = "Rule Log";
            _entries.Dock = DockStyle.Left;
            _entries.Width = 250;
            // Bound to the BindingList, so entries added or removed through Log show in the list
            // at once.
            _entries.DataSource = _log;
            _entries.SelectedIndexChanged += new EventHandler(Entries_SelectedIndexChanged);
            _details.Dock = DockStyle.Fill;
            _details.Multiline = true;
            _details.ReadOnly = true;
            _details.ScrollBars = ScrollBars.Both;
            _binLog.Dock = DockStyle.Bottom;
            _binLog.Text = "Binary log";
            _binLog.Click += delegate(object sender, EventArgs e) { if (ShowBinLog != null) ShowBinLog(this, e); };
            // The Fill pane is added first. WinForms docks later-added controls first, so the
            // bottom button and the left list take their space and the text box gets the rest.
            Controls.Add(_details);
            Controls.Add(_entries);
            Controls.Add(_binLog);
        }

        public BindingList<Entry> Log
        {
            get { return _log; }
        }

        private void Entries_SelectedIndexChanged(object sender, EventArgs e)
        {
            Entry entry = _entries.SelectedItem as Entry;
            // With no selection, SelectedItem gives null here and the pane is cleared.
            _details.Text = entry == null ? string.Empty : entry.Data + Environment.NewLine + entry.OtherData;
        }
    }
}
