using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    internal class ICD10DiagnosisFindControl : FindControl
    {
        public ICD10DiagnosisFindControl()
        {
            // Layout is suspended while controls are moved, and resumed once they are in place.
            mainPanel.SuspendLayout();
            this.SuspendLayout();

            this.SimpleMode = true;
            // Each control is placed 10 pixels to the right of the one before it, with the Find
            // button after the search box.
            _lookFor.Left = _lookForLabel.Left + _lookForLabel.Width + 10;
            _findNow.Left = _lookFor.Left + _lookFor.Width + 10;
            _findNow.Text = "&Find";
            
            _showAll.Visible = false;

            mainPanel.ResumeLayout();
            this.ResumeLayout();
        }
        
    }
}
