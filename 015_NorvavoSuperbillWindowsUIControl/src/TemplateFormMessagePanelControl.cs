using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// A task form with a message band across its top: setting DisplayMessage shows the band with
    /// that text, and an empty message hides it.
    /// </summary>
    public class TemplateFormMessagePanelControl : TemplateFormControl
    {
        protected MessagePanel _message;

        public TemplateFormMessagePanelControl()
        {
            _message = new MessagePanel();
            _message.Dock = DockStyle.Top;
            _message.Visible = false;
            _message.initilizeStandardLinkClicked();
            // Added after the main panel: docking runs from the last control added, so the band
            // takes the top before the main panel fills the rest.
            Controls.Add(_message);
        }

        public string DisplayMessage
        {
            get { return _message.Message; }
            set
            {
                _message.Message = value;
                _message.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public bool AlertMode
        {
            get { return _message.AlertMode; }
            set { _message.AlertMode = value; }
        }
    }
}
