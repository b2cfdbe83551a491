using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Base of the wizard tasks: a wizard control whose steps the task shows one at a time
    /// (_step counts them from 1), with the Finish and Cancel buttons. Finish and Cancel close the
    /// task; a wizard overrides them to ask first or to stop work in progress.
    /// </summary>
    public class BaseWizardTaskController : GenericTaskController
    {
        protected WizardControl _wizard;
        protected Button _finishButton;
        protected Button _cancelButton;

        /// <summary>
        /// The step shown, from 1.
        /// </summary>
        protected int _step = 1;

        /// <summary>
        /// Whether the wizard's work was done, reported as the task's result when it closes.
        /// </summary>
        protected bool _result;

        public BaseWizardTaskController()
        {
            _wizard = new WizardControl();
            _wizard.Dock = DockStyle.Fill;
            _control = _wizard;

            _finishButton = new Button();
            _finishButton.Text = "Finish";
            _finishButton.Click += delegate { OnFinishClicked(); };

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += delegate { OnCancelClicked(); };
        }

        /// <summary>
        /// The wizard's name; the title is that name and the step shown.
        /// </summary>
        public string TitleTaskName { get; set; }

        public override string Title
        {
            get
            {
                return string.IsNullOrEmpty(TitleTaskName)
                    ? base.Title
                    : string.Format("{0} - Step {1}", TitleTaskName, _step);
            }
        }

        /// <summary>
        /// Adds the buttons named (a separator, Finish, Cancel, in that order) after the ones
        /// there.
        /// </summary>
        protected void AddButtons(WizardButtons buttons)
        {
            AddButtons(buttons, null);
        }

        /// <summary>
        /// As AddButtons, with the Cancel button's text (null keeps "Cancel").
        /// </summary>
        protected void AddButtons(WizardButtons buttons, string cancelText)
        {
            if ((buttons & WizardButtons.Separator) != 0)
            {
                _wizard.AddButton(new Separator());
            }
            if ((buttons & WizardButtons.Finish) != 0)
            {
                _finishButton.Text = "Finish";
                _wizard.AddButton(_finishButton);
            }
            if ((buttons & WizardButtons.Cancel) != 0)
            {
                _cancelButton.Text = cancelText ?? "Cancel";
                _wizard.AddButton(_cancelButton);
            }
        }

        protected void RemoveAllButtons()
        {
            _wizard.RemoveAllButtons();
        }

        protected virtual void OnFinishClicked()
        {
            OnResult(new ResultObject(_result));
            Close();
        }

        protected virtual void OnCancelClicked()
        {
            Close();
        }
    }
}
