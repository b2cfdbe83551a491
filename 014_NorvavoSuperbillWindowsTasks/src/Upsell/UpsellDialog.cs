/*
 * Shows an upsell task's browser control in a modal form sized to the control, and closes that
 * form when the task raises its close event.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Upsell
{
    public class UpsellDialog
    {
        private Form dialogForm;
        private UserControl uControl;
        private IUpsellTask task;

        public UpsellDialog(IUpsellTask task)
        {
            this.task = task;

            uControl = task.BrowserControl;

            task.CloseDialogHandler += new EventHandler(usrControl_CloseDialog);

            dialogForm = new Form();

            if (uControl != null)
            {
                dialogForm.Controls.Add(uControl);
            }
        }

        public void Show()
        {
            if (dialogForm != null)
            {
                dialogForm.Width = uControl.Size.Width;
                dialogForm.Height = uControl.Size.Height;
                dialogForm.Focus();
                // Blocks until the form closes, either by the user or through
                // usrControl_CloseDialog.
                dialogForm.ShowDialog();
            }
        }

        public void usrControl_CloseDialog(object sender, EventArgs args)
        {
            // The close event may arrive on another thread; Invoke runs Close on the thread that
            // owns the form, as WinForms requires.
            if (dialogForm.InvokeRequired)
            {
                dialogForm.Invoke(new MethodInvoker(delegate
                {
                    dialogForm.Close();
                }));
            }
            else
            {
                dialogForm.Close();
            }
        }

    }
}
