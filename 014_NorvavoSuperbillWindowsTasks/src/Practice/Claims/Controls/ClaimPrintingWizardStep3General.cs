/*
 * Shows the third wizard step, where the user reports the print result with one of three radio
 * buttons, defaulting to printed and marked as submitted. The separator, error label and error
 * grid stay hidden until ShowErrorsGrid is called with an error count. That call builds a
 * read-only grid filling the lower panel and shows the count in the label above it.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{

    #region Namespaces

    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using Norvavo.Superbill.Windows.UI.Controls;   
    #endregion

    #region Comments
    /// <summary>
    /// this class displays the claim printing wizard Step 3 : claim printing progress
    /// </summary>
    #endregion
    public class ClaimPrintingWizardStep3General : UserControl
    {
        /// <summary>
        /// {0} receives the error count; passing 3 yields "3 of the following claims had errors and
        /// will not be marked as submitted."
        /// </summary>
        private const string ERROR_FORMAT = "{0} of the following claims had errors and will not be marked as submitted.";
        internal GridBasic ErrorsGrid;
        private System.Windows.Forms.Panel selectionPanel;
        public System.Windows.Forms.RadioButton ClaimsPrinted;
        public System.Windows.Forms.RadioButton NoClaimsPrinted;
        public System.Windows.Forms.RadioButton ClaimsPrintedNotSubmitted;
        private System.Windows.Forms.Panel mainPanel;
        private Label separator;
        private Label errorLabel;
        private Panel gridPanel;
        internal Label ClaimSubmissionMessage;
        private Container components = null;

        public ClaimPrintingWizardStep3General()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Create and show the error grid
        /// </summary>
        /// <param name="totalErrors"></param>
        public void ShowErrorsGrid(int totalErrors)
        {
            // Each call creates a new grid, adds it to gridPanel and points ErrorsGrid at it. The
            // grid starts unbound and shows rows only once a data source is assigned through that
            // field.
            ErrorsGrid = new GridBasic();
            ErrorsGrid.AlternateRowBackColor = Color.Empty;
            ErrorsGrid.Dock = DockStyle.Fill;
            ErrorsGrid.DataSource = null;
            ErrorsGrid.GridLineStyle = DataGridLineStyle.None;
            ErrorsGrid.Name = "ErrorsGrid";
            ErrorsGrid.ReadOnly = true;
            ErrorsGrid.TabIndex = 200;
            gridPanel.Controls.Add(ErrorsGrid);
            separator.Visible = true;
            errorLabel.Text = string.Format(ERROR_FORMAT, totalErrors);
            errorLabel.Visible = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.selectionPanel = new System.Windows.Forms.Panel();
            this.separator = new System.Windows.Forms.Label();
            this.errorLabel = new System.Windows.Forms.Label();
            this.ClaimsPrintedNotSubmitted = new System.Windows.Forms.RadioButton();
            this.NoClaimsPrinted = new System.Windows.Forms.RadioButton();
            this.ClaimsPrinted = new System.Windows.Forms.RadioButton();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.gridPanel = new System.Windows.Forms.Panel();
            this.ClaimSubmissionMessage = new System.Windows.Forms.Label();
            this.selectionPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // selectionPanel
            // 
            this.selectionPanel.Controls.Add(this.ClaimSubmissionMessage);
            this.selectionPanel.Controls.Add(this.separator);
            this.selectionPanel.Controls.Add(this.errorLabel);
            this.selectionPanel.Controls.Add(this.ClaimsPrintedNotSubmitted);
            this.selectionPanel.Controls.Add(this.NoClaimsPrinted);
            this.selectionPanel.Controls.Add(this.ClaimsPrinted);
            this.selectionPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.selectionPanel.Location = new System.Drawing.Point(0, 0);
            this.selectionPanel.Name = "selectionPanel";
            this.selectionPanel.Size = new System.Drawing.Size(609, 105);
            this.selectionPanel.TabIndex = 0;
            // 
            // separator
            // 
            this.separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.separator.BackColor = System.Drawing.Color.Black;
            this.separator.Location = new System.Drawing.Point(-3, 80);
            this.separator.Name = "separator";
            this.separator.Size = new System.Drawing.Size(610, 1);
            this.separator.TabIndex = 5;
            this.separator.Visible = false;
            // 
            // errorLabel
            // 
            this.errorLabel.AutoSize = true;
            this.errorLabel.Location = new System.Drawing.Point(3, 86);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new System.Drawing.Size(0, 13);
            this.errorLabel.TabIndex = 4;
            this.errorLabel.Visible = false;
            // 
            // ClaimsPrintedNotSubmitted
            // 
            this.ClaimsPrintedNotSubmitted.Location = new System.Drawing.Point(3, 54);
            this.ClaimsPrintedNotSubmitted.Name = "ClaimsPrintedNotSubmitted";
            this.ClaimsPrintedNotSubmitted.Size = new System.Drawing.Size(320, 20);
            this.ClaimsPrintedNotSubmitted.TabIndex = 3;
            this.ClaimsPrintedNotSubmitted.Text = "The claims printed but DO NOT mark them as submitted.";
            // 
            // NoClaimsPrinted
            // 
            this.NoClaimsPrinted.Location = new System.Drawing.Point(3, 28);
            this.NoClaimsPrinted.Name = "NoClaimsPrinted";
            this.NoClaimsPrinted.Size = new System.Drawing.Size(190, 20);
            this.NoClaimsPrinted.TabIndex = 2;
            this.NoClaimsPrinted.Text = "The claims did not print.";
            // 
            // ClaimsPrinted
            // 
            this.ClaimsPrinted.Checked = true;
            this.ClaimsPrinted.Location = new System.Drawing.Point(3, 3);
            this.ClaimsPrinted.Name = "ClaimsPrinted";
            this.ClaimsPrinted.Size = new System.Drawing.Size(250, 20);
            this.ClaimsPrinted.TabIndex = 1;
            this.ClaimsPrinted.TabStop = true;
            this.ClaimsPrinted.Text = "The claims printed, mark them as submitted.";
            // 
            // mainPanel
            // 
            this.mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainPanel.Controls.Add(this.gridPanel);
            this.mainPanel.Controls.Add(this.selectionPanel);
            this.mainPanel.Location = new System.Drawing.Point(3, 3);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(609, 382);
            this.mainPanel.TabIndex = 1;
            // 
            // gridPanel
            // 
            this.gridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPanel.Location = new System.Drawing.Point(0, 105);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.Size = new System.Drawing.Size(609, 277);
            this.gridPanel.TabIndex = 1;
            // 
            // ClaimSubmissionMessage
            // 
            this.ClaimSubmissionMessage.AutoSize = true;
            this.ClaimSubmissionMessage.Location = new System.Drawing.Point(3, 6);
            this.ClaimSubmissionMessage.Name = "ClaimSubmissionMessage";
            this.ClaimSubmissionMessage.Size = new System.Drawing.Size(0, 13);
            this.ClaimSubmissionMessage.TabIndex = 6;
            this.ClaimSubmissionMessage.Visible = false;
            // 
            // ClaimPrintingWizardStep3General
            // 
            this.Controls.Add(this.mainPanel);
            this.Name = "ClaimPrintingWizardStep3General";
            this.Size = new System.Drawing.Size(615, 388);
            this.selectionPanel.ResumeLayout(false);
            this.selectionPanel.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
