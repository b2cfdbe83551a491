/*
 * Hosts an alert message editor beside a set of checkboxes choosing where the alert shows, with an
 * optional Select All box kept in sync with them. Resizing splits the width between the message
 * panel and the checkbox panel. Select All pushes its state to every other CheckBox in the
 * location panel, and each of those recomputes Select All's state. A shared flag stops these two
 * handlers from triggering each other. On load, a practice feature setting decides whether Select
 * All is shown.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public partial class PatientDetailAlerts : UserControl
    {
        public int PracticeId { get; set; }
        
        public PatientDetailAlerts(int practiceId)
        {
            // PracticeId is set before InitializeComponent, so it already holds a value when the
            // Load handler reads it.
            PracticeId = practiceId;
            InitializeComponent();
            AlertMessageText.Focus();
            CustomerSettingsController.IsFeatureEnabled(this.PracticeId, "dark-feature.pm-insurance-all-practice-warning");
        }

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnResize(EventArgs e)
        {
            ResizePanels();
            base.OnResize(e);
            Refresh();
        }

        #endregion Overrides

        protected void ResizePanels()
        {
            this.SuspendLayout();

            AlertsPanel.Size = new Size(this.Width, this.Height);
            // The message panel gets 66% of the width, truncated, and the location panel gets the
            // remainder; at 880 wide that is 580 and 300, with the location panel starting at
            // x=580.
            AlertMsgPanel.Size = new Size((int)(AlertsPanel.Width * 0.66), AlertsPanel.Height);
            AlertLocPanel.Size = new Size((AlertsPanel.Width - AlertMsgPanel.Width), AlertsPanel.Height);
            AlertLocPanel.Left = AlertMsgPanel.Width;
            
            this.ResumeLayout(true);
        }

        #region Select All

        /// <summary>
        /// Set while either handler is updating checkboxes, so the CheckedChanged events those
        /// updates raise return without acting.
        /// </summary>
        private bool IsCheckBoxStateChanged;

        private void SelectAll_CheckedChanged(object sender, EventArgs e)
        {
            if (!IsCheckBoxStateChanged)
            {
                IsCheckBoxStateChanged = true;

                // Once ThreeState is on, a click on a checked box moves it to Indeterminate; that
                // is forced to Unchecked here, so the click clears all boxes.
                if (SelectAll.CheckState == CheckState.Indeterminate)
                {
                    SelectAll.CheckState = CheckState.Unchecked;
                    SelectAll.Checked = false;
                }

                ChangeAllCheckBoxState(SelectAll.Checked);

                IsCheckBoxStateChanged = false;
            }
        }

        private void ChangeAllCheckBoxState(bool isChecked)
        {
            foreach(Control control in AlertLocPanel.Controls)
            {
                // An exact type match picks only the plain CheckBoxes and leaves out the
                // separator; SelectAll itself is excluded by reference.
                if (control.GetType() == SelectAll.GetType() && control != SelectAll)
                {
                    ((CheckBox)control).Checked = isChecked;
                }
            }
        }

        private void CheckBoxChangeCheck(object sender, EventArgs e)
        {
            if (!IsCheckBoxStateChanged)
            {
                IsCheckBoxStateChanged = true;

                CheckIsAllSelected();

                IsCheckBoxStateChanged = false;
            }
        }

        private void CheckIsAllSelected()
        {
            int checkedNumber = 0;
            int totalNumber = 0;
            
            foreach (Control control in AlertLocPanel.Controls)
            {
                if (control.GetType() == SelectAll.GetType() && control != SelectAll)
                {
                    totalNumber++;
                    if (((CheckBox)control).Checked)
                    {
                        checkedNumber++;
                    }
                }
            }

            SelectAll.ThreeState = true;

            // Equality is tested first, so with 6 of 6 checked the result is Checked, 0 of 6 gives
            // Unchecked and 2 of 6 gives Indeterminate.
            if (checkedNumber == totalNumber)
            {
                SelectAll.CheckState = CheckState.Checked;
            }
            else if (checkedNumber == 0)
            {
                SelectAll.CheckState = CheckState.Unchecked;
            }
            else
            {
                SelectAll.CheckState = CheckState.Indeterminate;
            }           
        }

        private void PatientDetailAlerts_Load(object sender, EventArgs e)
        {
            var isSelectAllEnabled = CustomerSettingsController.IsFeatureEnabled(this.PracticeId, "dark-feature.platform-patient-alerts-select-all");    
            if (!isSelectAllEnabled)
            {
                SelectAll.Visible = false;

                foreach (Control control in AlertLocPanel.Controls)
                {
                    if (control.GetType() == SelectAll.GetType() && control != SelectAll)
                    {
                        // Each checkbox moves up 34 pixels into the gap left by the hidden Select
                        // All, so the one at y=60 takes Select All's y=26 slot.
                        control.Location = new Point(5, control.Location.Y - (25 + 9));
                    }
                }
            }
        }

        #endregion
    }
}
