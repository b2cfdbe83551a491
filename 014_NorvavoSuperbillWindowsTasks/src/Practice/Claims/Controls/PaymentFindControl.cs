/*
 * Extends the base FindControl with a "Show unapplied only" check box placed in controlSpacing
 * ahead of the Find Now and Show All buttons. The constructor finds the right edge of the
 * rightmost non-button control and places the check box 20 pixels past it. It then shifts both
 * buttons right and widens the control, mainPanel and controlSpacing by the check box width plus
 * 20. The check box state is read and written through ShowUnappliedOnly, and changes to it are
 * relayed as ShowUnappliedChanged.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using System.Drawing;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public class PaymentFindControl : FindControl
    {
        /// <summary>
        /// Show unpayed payments
        /// </summary>
        private CheckBox _showUnappliedCheckBox;

        /// <summary>
        /// Sets/Return whether only unapplied payments should be shown
        /// </summary>
        public bool ShowUnappliedOnly
        {
            get { return this._showUnappliedCheckBox.Checked; }
            // Setting a different value raises CheckedChanged, so a programmatic change also fires
            // ShowUnappliedChanged.
            set { this._showUnappliedCheckBox.Checked = value; }
        }

        public PaymentFindControl()
        {
            // Layout is suspended so the positions and widths below are applied in one pass when
            // it is resumed at the end.
            this.controlSpacing.SuspendLayout();
            mainPanel.SuspendLayout();
            SuspendLayout();

            int _previousrightmostposition = 0;
            int _totalWidthFromNewControls = 0;
            // Buttons are ignored, so the check box lines up after the search fields rather than
            // after Find Now or Show All.
            Control _rightmostControl = FindRightmostControl(this.controlSpacing.Controls);
            if (_rightmostControl != null)
                _previousrightmostposition = _rightmostControl.Left + _rightmostControl.Width;

            //Create Show Unapplied Checkbox
            _showUnappliedCheckBox = new CheckBox();
            this._showUnappliedCheckBox.Text = "Show unapplied only";
            this._showUnappliedCheckBox.AutoCheck = true;
            this._showUnappliedCheckBox.FlatStyle = FlatStyle.System;
            this._showUnappliedCheckBox.Left = _previousrightmostposition + 20;
            // Measured text width plus 20 pixels, which leaves room for the box glyph; a 110-pixel
            // label gives a width of 130.
            this._showUnappliedCheckBox.Width = GetNecessaryWidth(this._showUnappliedCheckBox) + 20;
            this._showUnappliedCheckBox.Top = -1;
            this._showUnappliedCheckBox.CheckedChanged += new EventHandler(this.ShowUnapplied_CheckedChanged);
            this._showUnappliedCheckBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.controlSpacing.Controls.Add(this._showUnappliedCheckBox);
            // Each shift below adds the check box width plus a 20-pixel gap; with a width of 130,
            // everything moves or grows by 150.
            _totalWidthFromNewControls = this._showUnappliedCheckBox.Width + 20;

            //Move Find Now and Show All
            this._findNow.Left += _totalWidthFromNewControls;
            this._showAll.Left += _totalWidthFromNewControls;

            //Resize main control.
            this.Width += _totalWidthFromNewControls;
            this.mainPanel.Width += _totalWidthFromNewControls;

            mainPanel.BorderStyle = BorderStyle.FixedSingle;
            
            //Resize controlspacing
            this.controlSpacing.Width += _totalWidthFromNewControls;

            //Adding Anchor style to find control
            this.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            TabOrderController _myTabOrder = new TabOrderController();
            _myTabOrder.Add(this._lookFor);
            _myTabOrder.Add(this._searchIn);
            _myTabOrder.Add(this._showUnappliedCheckBox);
            _myTabOrder.Add(this._findNow);
            _myTabOrder.Add(this._showAll);

            this.controlSpacing.ResumeLayout(false);
            mainPanel.ResumeLayout(true);
            ResumeLayout(true);
        }


        /// <summary>
        /// This method returns the necessary width of a control to display its content.
        /// </summary>
        /// <param name="control">The reference to the control whose width to measure.</param>
        /// <returns>A value that specifies the control's necessary width.</returns>
        private static int GetNecessaryWidth(Control control)
        {
            Graphics _graphics = control.CreateGraphics();
            SizeF _necessaryWidth = _graphics.MeasureString(control.Text, control.Font);
            _graphics.Dispose();
            // Rounded up so the text is never clipped; a measured width of 110.2 becomes 111.
            return (int)Math.Ceiling((double)_necessaryWidth.Width);
        }

        private static Control FindRightmostControl(Control.ControlCollection controls)
        {
            int _rightmostposition = 0;
            Control _rightmostcontrol = null;
            foreach (Control _control in controls)
            {
                // Compares the exact type, so controls derived from Button are still counted.
                if (_control.GetType() != typeof(System.Windows.Forms.Button))
                {
                    // The comparison uses >=, so on a tie the control later in the collection
                    // wins. An empty or all-button collection returns null, which leaves the
                    // starting position at 0.
                    if ((_control.Left + _control.Width) >= _rightmostposition)
                    {
                        _rightmostposition = _control.Left + _control.Width;
                        _rightmostcontrol = _control;
                    }
                }
            }
            return _rightmostcontrol;
        }

        private void InitializeComponent()
        {
			this._lookForLabel.Name = "_lookForLabel";
			this._lookFor.Name = "_lookFor";
			this._searchInLabel.Name = "_searchInLabel";
			this._findNow.Name = "_findNow";
			this._showAll.Name = "_showAll";
			this._searchIn.Name = "_searchIn";
			this.controlSpacing.Name = "controlSpacing";
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.Controls.SetChildIndex(this.controlSpacing, 0);
			this.Name = "PaymentFindControl";

        }

        /// <summary>
        /// Relays the check box change as ShowUnappliedChanged with empty arguments, and only when
        /// there are subscribers.
        /// </summary>
        private void ShowUnapplied_CheckedChanged(object sender, EventArgs args)
        {
            if (ShowUnappliedChanged != null)
            {
                ShowUnappliedChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler ShowUnappliedChanged;
    }
}
