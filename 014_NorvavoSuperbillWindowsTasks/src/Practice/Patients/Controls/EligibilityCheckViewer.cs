/*
 * Turns the generic list-detail control into a list of eligibility checks. It relabels the three
 * inherited buttons, stacks them in a column to the right of a narrowed grid, and exposes them
 * under eligibility names. Read-only mode hides the add and delete buttons and moves the view
 * button up into the top slot. The constructor records the view button's starting height so the
 * ReadOnly setter can put it back when editing is re-enabled.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Properties;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.TabContent;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public class EligibilityCheckViewer : ListDetailControl, ITabContent
    {
        private int _defaultEditYLocation;

        public EligibilityCheckViewer(string _itemName)
            : base(_itemName)
        {
            this.Add.Text = "&Check Eligibility...";
            this.Edit.Text = "&View...";
            this.Remove.Text = "&Delete...";

            // With the grid 530 wide and the buttons at left 545, there is a 15-pixel gap between
            // the grid and the button column.
            this.Grid.Width = 530;
            this.Add.Left = 545;
            this.Edit.Left = this.Add.Left;
            this.Remove.Left = this.Add.Left;
            this.Add.Width = 100;
            this.Edit.Width = 100;
            this.Remove.Width = 100;

            // This is read after the base constructor has laid out the buttons and before any
            // ReadOnly change moves them.
            _defaultEditYLocation = this.Edit.Location.Y;
        }

        /// <summary>
        /// Get the Do Eligibility Check button
        /// </summary>
        public Button DoEligibilityCheck
        {
            // This returns the inherited button itself, not a copy, so a handler attached here is
            // attached to Add.
            get { return Add; }
        }

        /// <summary>
        /// Get the View EligibilityCheck button
        /// </summary>
        public Button ViewEligibilityCheck
        {
            get { return Edit; }
        }

        /// <summary>
        /// Get the Delete EligibilityCheck button
        /// </summary>
        public Button DeleteEligibilityCheck
        {
            get { return Remove; }
        }

        public override bool ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                base.ReadOnly = value;
                // One chained assignment sets both buttons, so both are always shown or hidden
                // together.
                this.Add.Visible = this.Remove.Visible = !value;
                if (value)
                {
                    // This moves View into Add's slot, so no empty gap is left above it while Add
                    // is hidden.
                    this.Edit.Location = new Point(this.Edit.Location.X, this.Add.Location.Y);

                }
                else
                {
                    this.Edit.Location = new Point(this.Edit.Location.X, _defaultEditYLocation);
                }
            }
        }
    }
}
