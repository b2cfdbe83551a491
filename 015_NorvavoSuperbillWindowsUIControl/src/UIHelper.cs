#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Grid;

#endregion

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// Static helpers that line up form controls beside labels or controls, stack them vertically,
    /// and center them on each other.
    /// </summary>
    public class UIHelper
    {
        /// <summary>
        /// Align Horizontally each control in passed controls to the right of left label. Each control is passed the 
        /// same width as that of the control to the left at time of positioning
        /// </summary>
        /// <param name="leftLabel">Label on the far left to align controls to</param>
        /// <param name="controls">Array of controls to space</param>
        /// <param name="distance">Distance between the controls</param>
        public static void SpaceHorizontalToLabel(Label leftLabel, Control[] controls, int distance)
        {
            var g = leftLabel.CreateGraphics();
            // Measures the rendered text, so the result does not depend on the label's current
            // Width or AutoSize.
            var width = TextRenderer.MeasureText(g, leftLabel.Text, leftLabel.Font).Width;
            foreach (var c in controls)
            {
                var type = c.GetType();
                // Every control gets the same X, e.g. a label at Left 10 with text 60 wide and
                // distance 5 puts each control at 75.
                var x = leftLabel.Left + width + distance;
                var diff = x - c.Left;
                c.Left = x;
                // Only types derived from ComboBox, not ComboBox itself, are nudged 2 pixels and
                // narrowed by the move, so their right edge ends 2 pixels right of where it was.
                // Other controls keep their width.
                if (type.IsSubclassOf(typeof (ComboBox)))
                {
                    c.Left += 2;
                    c.Width -= diff;
                }
            }
            g.Dispose();
        }

      


        /// <summary>
        /// Align Horizontally each control in passed controls to be the app default distance to the right 
        /// of left label. Each control is passed the same width as that of the control to the left.
        /// </summary>
        /// <param name="leftLabels">Array of Label on the far left to align controls to</param>
        /// <param name="controls">Array of controls to space</param>
        /// <param name="distance">Distance between the controls</param>
        public static void SpaceHorizontalToLabel(Label[] leftLabels, Control[] controls, int distance)
        {
            // Needs at least one label measuring wider than 0; otherwise null is passed to the
            // single-label overload.
            int maxLeftLabelWidth = 0;
            Label maxLeftLabel = null;

            foreach (Label leftLabel in leftLabels)
            {
                Graphics g = leftLabel.CreateGraphics();
                int width = TextRenderer.MeasureText(g, leftLabel.Text, leftLabel.Font).Width;

                // On equal widths the first label wins.
                if (width > maxLeftLabelWidth)
                {
                    maxLeftLabelWidth = width;
                    maxLeftLabel = leftLabel;
                }

                g.Dispose();
            }
            SpaceHorizontalToLabel(maxLeftLabel, controls, distance);
        }

        /// <summary>
        /// Align Horizontally each control in passed controls to the right of left label. Each control is passed the 
        /// same width as that of the control to the left at time of positioning
        /// </summary>
        /// <param name="leftControl">Control on the far left to align controls to</param>
        /// <param name="controls">Array of controls to space</param>
        /// <param name="distance">Distance between the controls</param>
        public static void SpaceHorizontalToControl(Control leftControl, Control[] controls, int distance)
        {
            // Uses PreferredSize width, which can differ from the current Width.
            var width = ControlSizer.GetWidth(leftControl);
            foreach (var c in controls)
            {
                var x = leftControl.Left + width + distance;
                var diff = x - c.Left;
                c.Left = x;

                // Every control is narrowed by the distance moved so its right edge stays put;
                // Left 50 and Width 200 moved to Left 80 gives Width 170.
                c.Width -= diff;
            }
        }

        /// <summary>
        /// Align Horizontally each control in rightSide array to be the distance passed to the right 
        /// of left control. Each control is passed the same width as that of the control to the left.
        /// </summary>
        /// <param name="leftSide">Control on the far left to align controls to</param>
        /// <param name="rightSide">Array of controls to space</param>
        /// <param name="distance">Distance between the controls</param>
        public static void SpaceHorizontalToControl(Control[] leftSide, Control[] rightSide, int distance)
        {
            // Needs at least one control with a preferred width above 0; otherwise null is passed
            // to the single-control overload.
            int max = 0;
            Control wide = null;
            foreach (Control c in leftSide)
            {
                int width = ControlSizer.GetWidth(c);

                // On equal widths the first control wins.
                if (width > max)
                {
                    max = width;
                    wide = c;
                }
            }
            SpaceHorizontalToControl(wide, rightSide, distance);
        }

        /// <summary>
        /// Align Horizontally each control in passed controls to the right of left label. Each control is passed the 
        /// same width as that of the control to the left at time of positioning
        /// </summary>
        /// <param name="leftLabel">Label on the far left to align controls to</param>
        /// <param name="controls">Array of controls to space</param>
        /// <param name="distance">Distance between the controls</param>
        public static void SpaceHorizontalToLabel(Label leftLabel, Control control, int distance)
        {
            SpaceHorizontalToLabel(leftLabel, new[]
                                                     {
                                                         control
                                                     }, distance);
        }

        /// <summary>
        /// Space the given controls so each is right below the last according to the distance passed in
        /// </summary>
        /// <param name="controls">Array of controls to space</param>
        /// <param name="distance">Distance apart</param>
        public static void SpaceVertical(Control[] controls, int distance)
        {
            // Nothing moves for an empty array or a single control.
            if (controls.Length == 0)
                return;

            Control above = controls[0];
            // Positions are worked out in screen coordinates so controls with different parents
            // can be stacked; each result is converted back into that control's own parent.
            Point lastCtrlLoc = above.Parent.PointToScreen(above.Location);

            // With the first control at screen Y 100, height 20 and distance 5, the next starts at
            // 125.
            int y = lastCtrlLoc.Y + above.Height + distance;
            for (int i = 1; i < controls.Length; i++)
            {
                Control c = controls[i];
                // Every control takes the first control's height, not its own.
                c.Height = controls[0].Height;

                Point newCtrlLoc = c.Parent.PointToScreen(c.Location);
                newCtrlLoc.Y = y;

                c.Location = c.Parent.PointToClient(newCtrlLoc);

                above = c;
                lastCtrlLoc = above.Parent.PointToScreen(above.Location);

                // Only Y changes; each control keeps its X.
                y = lastCtrlLoc.Y + above.Height + distance;
            }
        }

        /// <summary>
        /// Align the control based on the right side collection against the left assigned to it 
        /// in the dictionary.
        /// </summary>
        /// <param name="controls"></param>
        public static void AlignHorizontal(Dictionary<Control, Control> controls)
        {
            // Keys are the left controls and values the right ones; only the value control moves.
            foreach (Control ctrl in controls.Keys)
            {
                Control leftSide = ctrl;
                Control rightSide = controls[ctrl];

                // Entries with a null value are skipped. The right control is centered vertically:
                // left at Y 10 and height 30 with a right height of 20 gives Y 15, and the integer
                // division drops any half pixel.
                if (leftSide != null && rightSide != null)
                {
                    //Center align
                    rightSide.Location = new Point(rightSide.Location.X, leftSide.Location.Y + (leftSide.Height - rightSide.Height) / 2);
                }
            }
        }
    }
}
