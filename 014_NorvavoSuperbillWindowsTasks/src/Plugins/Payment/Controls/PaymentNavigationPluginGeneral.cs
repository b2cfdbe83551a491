/*
 * Builds the payment navigation view. The constructor runs the designer-generated
 * InitializeComponent first, which creates the panels. It then runs Init, which sets up four
 * MultilineGrid instances, the alert label and the tooltip, and places them in those panels. These
 * objects come from field initializers, which run before the constructor body, so they already
 * exist when Init uses them. Init has to come after InitializeComponent because the host panels
 * only exist once it has run. Dispose releases the tooltip and the designer container.
 */
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using System.Drawing;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    public partial class PaymentNavigationPluginGeneral : UserControl
    {
        public PaymentNavigationPluginGeneral()
        {
            InitializeComponent();
            Init();
        }


        private void Init()
        {
            // Layout is suspended on the control and each host panel before any Dock or
            // Controls.Add change, so these changes do not each trigger a layout pass. Every panel
            // suspended here is resumed at the end of the method: the grids first, then the
            // panels, then the control.
            SuspendLayout();
            PatientsPanel.SuspendLayout();
            EncountersAndChargesPanel.SuspendLayout();
            EncountersPanel.SuspendLayout();
            EncounterDetailsPanel.SuspendLayout();
            EncountersToServiceLinesGridPanel.SuspendLayout();
            EncountersGridPanel.SuspendLayout();
            ServiceLinesSimpleGridPanel.SuspendLayout();
            ServiceLinesExtendedGridPanel.SuspendLayout();
            this.PatientsGrid.SuspendLayout();
            // All four grids get the same block of settings except ReadOnly, which is false only
            // for ServiceLinesExtendedGrid. A change to the look of the grids has to be repeated
            // in every block.
            this.PatientsGrid.AutoFitColumns = true;
            this.PatientsGrid.AutoScroll = true;
            this.PatientsGrid.BackColor = SystemColors.Window;
            this.PatientsGrid.Dock = DockStyle.Fill;
            this.PatientsGrid.BoldField = "";
            // A null DataSource leaves the grid empty until a source is assigned.
            this.PatientsGrid.DataSource = null;
            this.PatientsGrid.DisplayColumnHeaders = true;
            this.PatientsGrid.GridLineStyle = DataGridLineStyle.None;
            this.PatientsGrid.MaxRowScrollRegions = 10;
            this.PatientsGrid.MultilineSelectAllowed = false;
            this.PatientsGrid.Name = "PatientsGrid";
            this.PatientsGrid.ReadOnly = true;
            this.PatientsGrid.ReadOnlyForeColor = SystemColors.ControlText;
            this.PatientsGrid.TabIndex = 0;
            this.PatientsGrid.TabStop = true;
            this.EncountersGrid.SuspendLayout();
            this.EncountersGrid.AutoFitColumns = true;
            this.EncountersGrid.AutoScroll = true;
            this.EncountersGrid.BackColor = SystemColors.Window;
            this.EncountersGrid.Dock = DockStyle.Fill;
            this.EncountersGrid.BoldField = "";
            this.EncountersGrid.DataSource = null;
            this.EncountersGrid.DisplayColumnHeaders = true;
            this.EncountersGrid.GridLineStyle = DataGridLineStyle.None;
            this.EncountersGrid.MaxRowScrollRegions = 10;
            this.EncountersGrid.MultilineSelectAllowed = false;
            this.EncountersGrid.Name = "EncountersGrid";
            this.EncountersGrid.ReadOnly = true;
            this.EncountersGrid.ReadOnlyForeColor = SystemColors.ControlText;
            this.EncountersGrid.TabIndex = 0;
            this.EncountersGrid.TabStop = true;
            this.ServiceLinesSimpleGrid.SuspendLayout();
            this.ServiceLinesSimpleGrid.AutoFitColumns = true;
            this.ServiceLinesSimpleGrid.AutoScroll = true;
            this.ServiceLinesSimpleGrid.BackColor = SystemColors.Window;
            this.ServiceLinesSimpleGrid.Dock = DockStyle.Fill;
            this.ServiceLinesSimpleGrid.BoldField = "";
            this.ServiceLinesSimpleGrid.DataSource = null;
            this.ServiceLinesSimpleGrid.DisplayColumnHeaders = true;
            this.ServiceLinesSimpleGrid.GridLineStyle = DataGridLineStyle.None;
            this.ServiceLinesSimpleGrid.MaxRowScrollRegions = 10;
            this.ServiceLinesSimpleGrid.MultilineSelectAllowed = false;
            this.ServiceLinesSimpleGrid.Name = "ServiceLinesSimpleGrid";
            this.ServiceLinesSimpleGrid.ReadOnly = true;
            this.ServiceLinesSimpleGrid.ReadOnlyForeColor = SystemColors.ControlText;
            this.ServiceLinesSimpleGrid.TabIndex = 0;
            this.ServiceLinesSimpleGrid.TabStop = true;
            this.ServiceLinesExtendedGrid.SuspendLayout();
            this.ServiceLinesExtendedGrid.AutoFitColumns = true;
            this.ServiceLinesExtendedGrid.AutoScroll = true;
            this.ServiceLinesExtendedGrid.BackColor = SystemColors.Window;
            this.ServiceLinesExtendedGrid.Dock = DockStyle.Fill;
            this.ServiceLinesExtendedGrid.BoldField = "";
            this.ServiceLinesExtendedGrid.DataSource = null;
            this.ServiceLinesExtendedGrid.DisplayColumnHeaders = true;
            this.ServiceLinesExtendedGrid.GridLineStyle = DataGridLineStyle.None;
            this.ServiceLinesExtendedGrid.MaxRowScrollRegions = 10;
            this.ServiceLinesExtendedGrid.MultilineSelectAllowed = false;
            this.ServiceLinesExtendedGrid.Name = "ServiceLinesExtendedGrid";
            this.ServiceLinesExtendedGrid.ReadOnly = false;
            this.ServiceLinesExtendedGrid.ReadOnlyForeColor = SystemColors.ControlText;
            this.ServiceLinesExtendedGrid.TabIndex = 0;
            this.ServiceLinesExtendedGrid.TabStop = true;
            // Each grid fills its host panel minus that panel's Padding. For example,
            // EncountersGridPanel is 155 by 296 with right padding 8 and bottom padding 5, which
            // leaves its grid 147 by 291.
            this.PatientsPanel.Controls.Add(this.PatientsGrid);
            this.EncountersGridPanel.Controls.Add(this.EncountersGrid);
            this.ServiceLinesSimpleGridPanel.Controls.Add(this.ServiceLinesSimpleGrid);
            this.ServiceLinesExtendedGridPanel.Controls.Add(this.ServiceLinesExtendedGrid);
            // The label fills PatientAlertPanel, which is docked to the top, 26 high, with bottom
            // padding 5, so the label is 21 high. Because AutoSize is off and AutoEllipsis is on,
            // long text ends in an ellipsis instead of enlarging the strip.
            this.PatientAlertLabel.BackColor = SystemColors.Info;
            this.PatientAlertLabel.BorderStyle = BorderStyle.FixedSingle;
            this.PatientAlertLabel.Dock = DockStyle.Fill;
            this.PatientAlertLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.PatientAlertLabel.AutoEllipsis = true;
            this.PatientAlertLabel.AutoSize = false;
            this.PatientAlertPanel.Controls.Add(this.PatientAlertLabel);
            // The alert strip starts hidden. While it is hidden, docking gives its 26 pixels to
            // EncounterDetailsPanel, which fills the rest of EncountersPanel.
            this.PatientAlertPanel.Visible = false;
            // The delays are in milliseconds. A tip appears after 1 second of hover and stays for
            // 5 seconds, and moving to another control shows the next tip after half a second.
            // ShowAlways shows tips even when the form is not active.
            this.MainToolTip.AutoPopDelay = 5000;
            this.MainToolTip.InitialDelay = 1000;
            this.MainToolTip.ReshowDelay = 500;
            this.MainToolTip.ShowAlways = true;
            this.PatientsGrid.ResumeLayout();
            this.EncountersGrid.ResumeLayout();
            this.ServiceLinesSimpleGrid.ResumeLayout();
            this.ServiceLinesExtendedGrid.ResumeLayout();
            PatientsPanel.ResumeLayout();
            EncountersAndChargesPanel.ResumeLayout();
            EncountersPanel.ResumeLayout();
            EncounterDetailsPanel.ResumeLayout();
            EncountersToServiceLinesGridPanel.ResumeLayout();
            EncountersGridPanel.ResumeLayout();
            ServiceLinesSimpleGridPanel.ResumeLayout();
            ServiceLinesExtendedGridPanel.ResumeLayout();
            ResumeLayout();
        }

        /// <summary>
        /// These fields are internal, so other code in the assembly can reach the grids, label and
        /// tooltip that Init configures.
        /// </summary>
        internal MultilineGrid PatientsGrid = new MultilineGrid();
        internal MultilineGrid EncountersGrid = new MultilineGrid();
        internal MultilineGrid ServiceLinesSimpleGrid = new MultilineGrid();
        internal MultilineGrid ServiceLinesExtendedGrid = new MultilineGrid();
        internal Label PatientAlertLabel = new Label();
        internal ToolTip MainToolTip = new ToolTip();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tooltip is not added to components, so it is disposed directly. components
                // is disposed only when non-null, because the designer code never assigns it.
                MainToolTip.Dispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
