using System;
using System.Windows.Forms;

namespace Norvavo.Windows.Styling
{
    public static class Styler
    {
        private static Action<Control> applyButtonStyling =
           (cnt) =>
           {
               // Non-buttons are ignored, so the traversal can hand this any control.
               if (cnt is Button)
               {
                   Button button = (Button)cnt;
                   ApplyStyle(button);
               }
           };

        /// <summary>
        /// Applies button styling to a button instance
        /// </summary>
        /// <param name="button"></param>
        public static void ApplyStyle(this Button button)
        {
            button.BackColor = Controller.Instance.GetNamedColor(Colors.ButtonFill);
            button.ForeColor = Controller.Instance.GetNamedColor(Colors.ButtonText);
            // Hover and border colours live on FlatAppearance, which only takes effect when the
            // button uses flat style; this method does not set that.
            button.FlatAppearance.MouseOverBackColor = Controller.Instance.GetNamedColor(Colors.ButtonFillHover);
            button.FlatAppearance.BorderColor = Controller.Instance.GetNamedColor(Colors.ButtonOutline);
        }

        /// <summary>
        /// Traverses a control heirarchy for buttons and styles them as it finds them
        /// </summary>
        /// <param name="control"></param>
        public static void StyleButtons(this Control control)
        {
            TraverseControls(control, applyButtonStyling);
        }

        /// <summary>
        /// Recursion depth follows nesting depth of containers; root must not be null.
        /// </summary>
        private static void TraverseControls(Control root, Action<Control> action)
        {
            // visit the node
            if (root is Button && action != null)
            {
               action.Invoke(root);
            }

            // do the children
            foreach (Control child in root.Controls)
            {
                // Always true for items of a control collection, so every child is visited.
                if (child is Control)
                {
                    TraverseControls(child, action);
                }
            }
        }
    }
}
