/*
 * Builds a hidden Windows Forms status bar with two panels, a status panel with a fixed minimum
 * width and a text panel that stretches, and lets callers set the text of each.
 */
using System.Windows.Forms;

namespace Norvavo.Windows.UI.Controllers
{
    public class StatusbarController
    {
        /// <summary>
        /// Minimum pixel width of the status panel; the spring-sized text panel takes whatever
        /// width is left.
        /// </summary>
        protected const int _StatusWidth = 200;

        protected StatusBar _statusBar;
        protected StatusBarPanel _textPanel;
        protected StatusBarPanel _statusPanel;

        public Control Statusbar
        {
            get { return _statusBar; }
        }

        public StatusbarController()
        {
            _statusBar = new StatusBar();
            _statusBar.Visible = false;
            _statusBar.ShowPanels = true;
            _statusPanel = new StatusBarPanel();
            _textPanel = new StatusBarPanel();

            _statusPanel.MinWidth = _StatusWidth;
            _textPanel.AutoSize = (StatusBarPanelAutoSize.Spring);

            // Panels appear in the order they are added, so the status panel sits to the left of
            // the text panel.
            _statusBar.Panels.Add(_statusPanel);
            _statusBar.Panels.Add(_textPanel);
        }

        public void SetStatus(string text)
        {
            _statusPanel.Text = text;
        }

        public void SetText(string text)
        {
            _textPanel.Text = text;
        }
    }
}
