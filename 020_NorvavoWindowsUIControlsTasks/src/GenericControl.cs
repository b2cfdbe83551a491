/*
 * Base user control that gives buttons themed enabled and disabled colors and lets any thread set
 * a control property by name.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Norvavo.Windows.Styling;

#pragma warning disable 1591

namespace Norvavo.Windows.UI.Controls.Tasks
{
    public class GenericControl : UserControl
    {
        #region Delegates

        private delegate void SetControlPropertyCallback(Control control, string property, object value);

        #endregion

        public GenericControl()
        {
        }

        #region Events

        /// <summary>
        /// Meant as an EnabledChanged handler; the sender must be a Button, or the cast throws, and
        /// the colors come from the shared styling controller.
        /// </summary>
        protected void Event_Button_EnabledChanged(object sender, EventArgs e)
        {
            var button = ((Button) sender);

            if (button.Enabled)
            {
                button.ForeColor = Controller.Instance.GetNamedColor(Colors.ButtonText);
                button.BackColor = Controller.Instance.GetNamedColor(Colors.ButtonFill);
            }
            else
            {
                button.ForeColor = Controller.Instance.GetNamedColor(Colors.ButtonTextDisabled);
                button.BackColor = Controller.Instance.GetNamedColor(Colors.ButtonFillDisabled);
            }
        }

        #endregion

        #region Proerty Setters

        protected void SetControlProperty(Control control, string property, object value)
        {
            // Off the UI thread, the call goes through this control's Invoke and waits until the
            // same method runs again on its thread.
            if (control.InvokeRequired)
            {
                var d = new SetControlPropertyCallback(SetControlProperty);
                Invoke(d, new object[] {control, property, value});
            }
            else
            {
                object[] args = {value};
                // Sets the named public or non-public instance property through reflection; an
                // unknown name or incompatible value throws.
                control.GetType().InvokeMember(property,
                    BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, control, args);
            }
        }

        #endregion
    }
}
