/*
 * Lays out the options panel for the first appointment printing step. Whenever the control is
 * resized, it keeps the main panel inset by 10 pixels in total and splits it into equal options
 * and right halves.
 */
using System;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Styling;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    public partial class AppointmentPrintingWizardStep1General : UserControl
    {
        #region Constructors
        public AppointmentPrintingWizardStep1General()
        {
            InitializeComponent();
        }
        #endregion Constructors

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Events
        /// <summary>
        /// Resizes the panels before the base raises Resize, so handlers see the new layout.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            ResizePanels();
            base.OnResize(e);
        }
        #endregion Events

        #region Design Time Methods
        /// <summary>
        /// Example: width 510 gives panelMain 500, with both halves 250 wide and the right half
        /// starting at 250. Width 511 gives 501, but integer division still makes both halves 250,
        /// leaving 1 pixel unused.
        /// </summary>
        private void ResizePanels()
        {
            // Suspends layout so the five size and position changes are laid out once, when
            // ResumeLayout(true) runs.
            this.SuspendLayout();

            panelMain.Width = this.Width - 10;
            panelMain.Height = this.Height - 10;
            panelOptions.Width = panelMain.Width / 2;

            panelRight.Left = panelMain.Width / 2;
            panelRight.Width = panelMain.Width / 2;

            this.ResumeLayout(true);
        }
        #endregion Design Time Methods
    }
}
