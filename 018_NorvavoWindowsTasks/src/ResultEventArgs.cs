using System;
using System.Windows.Forms;

namespace Norvavo.Windows.Tasks
{
    public class ResultEventArgs : EventArgs
    {
        private ResultObject _resultObject;
        private DialogResult _dialogResult = DialogResult.None;

        public ResultEventArgs()
        {
        }

        public ResultEventArgs(ResultObject resultObject)
        {
            _resultObject = resultObject;
        }

        public ResultObject ResultObject
        {
            get { return _resultObject; }
            set { _resultObject = value; }
        }

        /// <summary>
        /// How the task that sent the result was closed, e.g. Cancel from the title bar's close button.
        /// </summary>
        public DialogResult DialogResult
        {
            get { return _dialogResult; }
            set { _dialogResult = value; }
        }
    }
}
