/*
 * Contract for a runnable object exposing its current WinForms control and dialog result, with
 * events for control changes and for exit.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public interface IStateManager
    {
        event EventHandler Exited;
        event EventHandler ControlChanged;
        void Run();

        Control Control
        {
            get;
        }

        DialogResult Result
        {
            get;
        }
    }
}
