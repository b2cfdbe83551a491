/*
 * A button whose enabled state depends on the view: in the Charges Summary view it needs a
 * selected row, and in every other view it is always enabled.
 */
using System.Data;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal class PatientHistoryAddNoteButton : PatientHistoryButton
    {
        private string _currentViewName = string.Empty;

        public PatientHistoryAddNoteButton(Button button, bool invisibleWhenDisabled, string currentViewName)
            : base(button, invisibleWhenDisabled)
        {
            _currentViewName = currentViewName;
        }

        /// <summary>
        /// Sets only the control's Enabled; Visible, the base Enabled flag and the permission flag
        /// are not consulted.
        /// </summary>
        public override void UpdateState(DataRowView currentRow)
        {
            if (_currentViewName == "Charges Summary")
            {
                _button.Enabled = currentRow != null;
            }
            else
            {
                _button.Enabled = true;
            }
        }
    }
}
