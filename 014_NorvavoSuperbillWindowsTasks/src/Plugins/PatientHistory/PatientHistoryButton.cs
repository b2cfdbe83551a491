/*
 * Base for the history buttons, wrapping a WinForms Button with an enabled flag, a permission flag
 * and a hide-when-disabled option. PatientHistoryView sets Enabled from the setup XML and then
 * calls UpdateState with the current grid row to push that state onto the control.
 */
using System.Data;
using System.Windows.Forms;
using System.Xml;


namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory
{
    internal abstract class PatientHistoryButton : IPatientHistoryButton
    {
        #region Public members

        protected Button _button;
        protected bool _invisibleWhenDisabled;
        /// <summary>
        /// Starts false, so a button stays disabled until setup turns it on.
        /// </summary>
        private bool _enabled;
        private bool _hasPermission;

        #endregion Public members

        #region Public Interface

        protected PatientHistoryButton()
        {
        }

        public PatientHistoryButton(Button button, bool invisibleWhenDisabled) : this(button, invisibleWhenDisabled, true)
        {
        }

        public PatientHistoryButton(Button button, bool invisibleWhenDisabled, bool hasPermission)
        {
            _button = button;
            _invisibleWhenDisabled = invisibleWhenDisabled;
            _hasPermission = hasPermission;
        }

        

        #region IPatientHistoryButton Members

        public bool Enabled
        {
            get 
            { 
                return _enabled && _hasPermission; 
            }
            set 
            { 
                _enabled = value; 
            }
        }

        public virtual void ParseSetup(XmlElement setup)
        {
            
        }

        public virtual void UpdateState(DataRowView currentRow)
        {
            _button.Enabled = this.Enabled;
            // Visibility follows _enabled alone, not the permission, so a button that is set up
            // but lacks permission shows as disabled rather than hidden.
            _button.Visible = (!_invisibleWhenDisabled || _enabled);
        }
        #endregion

        #endregion Public Interface
    }
}
