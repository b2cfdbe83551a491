/*
 * Lays out the filter inputs for the first step of claim printing: a date range, insurance and
 * patient links with their buttons, payer scenario and claim type combos, and two option
 * checkboxes. Most child controls are internal or public fields, so other code in the assembly
 * reads and fills them directly. On every resize the options panel and right panel each take half
 * of the main panel's width. Choosing the HardcopyCMS claim type disables and clears the
 * background checkbox after saving its state, and choosing another type restores it.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    #region Namespaces

    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Norvavo.Superbill.DataAccess.Accessors.Enums;

    #endregion

    /// <summary>
    /// Represents the general step (the first) in the printing
    /// claims wizard
    /// </summary>
    public class ClaimPrintingWizardStep1General : UserControl
    {
        #region UI

        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox PayerScenarioCombobox;
        private Label PayerScenarioLabel;
        internal Button PatientButton;
        internal Button InsuranceButton;
        internal Norvavo.Windows.Forms.LinkEditDeletable Patient;
        internal Norvavo.Windows.Forms.LinkEditDeletable Insurance;
        private Panel panelOptions;
        private Panel panelMain;
        internal Label FilterLabel;
        private Label label2;
        internal Panel panelTop;
        internal RichTextBox ClaimCountMessage;
        private Panel panelRight;
        internal CheckBox IncludeSettledClaimsCheckbox;
        internal Label IncludeSettledClaimsLabel;
        internal CheckBox PrintWithBackgroundCheckbox;
        internal Label PrintWithBackgroundLabel;

        #endregion
        private Label label1;
        internal Norvavo.Windows.Forms.DatePicker StartDate;
        internal Norvavo.Windows.Forms.DatePicker EndDate;
        private Label label4;
        internal Label lblClaimType;
        public Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox ClaimTypeComboBox;
        /// <summary>
        /// Holds the background checkbox state saved when HardcopyCMS is chosen; it is read back
        /// only when a later selection re-enables the checkbox.
        /// </summary>
        private bool _lastBackgroundCheckStatus = false;

        private Container components = null;
        #region construtors

        public ClaimPrintingWizardStep1General()
        {
            InitializeComponent();
        }
        #endregion construtors

        #region private/protected methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Resize events
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // Panels are resized before base.OnResize raises the Resize event, so handlers of that
            // event see the new layout.
            ResizePanels();
            base.OnResize(e);
        }
        #endregion

        private void ResizePanels()
        {
            // Layout is suspended so the several size changes below apply in one pass;
            // ResumeLayout(true) then performs the pending layout.
            this.SuspendLayout();

            // panelMain sits at (5, 5), so taking 10 away leaves a 5-pixel margin on each side; a
            // 686 by 224 control gives a 676 by 214 panel.
            panelMain.Width = this.Width - 10;
            panelMain.Height = this.Height - 10;

            // Integer halving: width 676 gives 338 for the options panel and a right panel
            // starting at 338 with width 338; an odd width such as 677 also gives 338 each and
            // leaves one pixel unused.
            panelOptions.Width = panelMain.Width / 2;

            panelRight.Left = panelMain.Width / 2;
            panelRight.Width = panelMain.Width / 2;
            
            this.ResumeLayout(true);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelOptions = new System.Windows.Forms.Panel();
            this.lblClaimType = new System.Windows.Forms.Label();
            this.ClaimTypeComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.EndDate = new Norvavo.Windows.Forms.DatePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.StartDate = new Norvavo.Windows.Forms.DatePicker();
            this.label1 = new System.Windows.Forms.Label();
            this.IncludeSettledClaimsCheckbox = new System.Windows.Forms.CheckBox();
            this.IncludeSettledClaimsLabel = new System.Windows.Forms.Label();
            this.PrintWithBackgroundCheckbox = new System.Windows.Forms.CheckBox();
            this.PrintWithBackgroundLabel = new System.Windows.Forms.Label();
            this.Insurance = new Norvavo.Windows.Forms.LinkEditDeletable();
            this.Patient = new Norvavo.Windows.Forms.LinkEditDeletable();
            this.InsuranceButton = new System.Windows.Forms.Button();
            this.PatientButton = new System.Windows.Forms.Button();
            this.PayerScenarioCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.PayerScenarioLabel = new System.Windows.Forms.Label();
            this.panelMain = new System.Windows.Forms.Panel();
            this.FilterLabel = new System.Windows.Forms.Label();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.ClaimCountMessage = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panelOptions.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelOptions
            // 
            this.panelOptions.Controls.Add(this.lblClaimType);
            this.panelOptions.Controls.Add(this.ClaimTypeComboBox);
            this.panelOptions.Controls.Add(this.EndDate);
            this.panelOptions.Controls.Add(this.label4);
            this.panelOptions.Controls.Add(this.StartDate);
            this.panelOptions.Controls.Add(this.label1);
            this.panelOptions.Controls.Add(this.IncludeSettledClaimsCheckbox);
            this.panelOptions.Controls.Add(this.IncludeSettledClaimsLabel);
            this.panelOptions.Controls.Add(this.PrintWithBackgroundCheckbox);
            this.panelOptions.Controls.Add(this.PrintWithBackgroundLabel);
            this.panelOptions.Controls.Add(this.Insurance);
            this.panelOptions.Controls.Add(this.Patient);
            this.panelOptions.Controls.Add(this.InsuranceButton);
            this.panelOptions.Controls.Add(this.PatientButton);
            this.panelOptions.Controls.Add(this.PayerScenarioCombobox);
            this.panelOptions.Controls.Add(this.PayerScenarioLabel);
            this.panelOptions.Location = new System.Drawing.Point(0, 50);
            this.panelOptions.Name = "panelOptions";
            this.panelOptions.Size = new System.Drawing.Size(338, 167);
            this.panelOptions.TabIndex = 1;
            // 
            // lblClaimType
            // 
            this.lblClaimType.Location = new System.Drawing.Point(0, 108);
            this.lblClaimType.Name = "lblClaimType";
            this.lblClaimType.Size = new System.Drawing.Size(85, 15);
            this.lblClaimType.TabIndex = 10;
            this.lblClaimType.Text = "Claim Type:";
            this.lblClaimType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ClaimTypeComboBox
            // 
            this.ClaimTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ClaimTypeComboBox.Location = new System.Drawing.Point(115, 106);
            this.ClaimTypeComboBox.Name = "ClaimTypeComboBox";
            this.ClaimTypeComboBox.Size = new System.Drawing.Size(223, 21);
            this.ClaimTypeComboBox.TabIndex = 7;
            this.ClaimTypeComboBox.SelectedValueChanged += new System.EventHandler(this.ClaimTypeComboBox_SelectedValueChanged);
            // 
            // EndDate
            // 
            this.EndDate.Drop = false;
            this.EndDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.EndDate.Location = new System.Drawing.Point(261, 2);
            this.EndDate.MaxLength = 32767;
            this.EndDate.Name = "EndDate";
            this.EndDate.NoneAllowed = true;
            this.EndDate.ObjectValue = null;
            this.EndDate.Size = new System.Drawing.Size(77, 21);
            this.EndDate.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(201, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(63, 15);
            this.label4.TabIndex = 9;
            this.label4.Text = "End Date:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // StartDate
            // 
            this.StartDate.Drop = false;
            this.StartDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.StartDate.Location = new System.Drawing.Point(113, 2);
            this.StartDate.MaxLength = 32767;
            this.StartDate.Name = "StartDate";
            this.StartDate.NoneAllowed = true;
            this.StartDate.ObjectValue = null;
            this.StartDate.Size = new System.Drawing.Size(77, 21);
            this.StartDate.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 15);
            this.label1.TabIndex = 7;
            this.label1.Text = "Start Date:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // IncludeSettledClaimsCheckbox
            // 
            this.IncludeSettledClaimsCheckbox.AutoSize = true;
            this.IncludeSettledClaimsCheckbox.Location = new System.Drawing.Point(115, 135);
            this.IncludeSettledClaimsCheckbox.Name = "IncludeSettledClaimsCheckbox";
            this.IncludeSettledClaimsCheckbox.Size = new System.Drawing.Size(15, 14);
            this.IncludeSettledClaimsCheckbox.TabIndex = 7;
            this.IncludeSettledClaimsCheckbox.UseVisualStyleBackColor = true;
            // 
            // IncludeSettledClaimsLabel
            // 
            this.IncludeSettledClaimsLabel.Location = new System.Drawing.Point(-3, 134);
            this.IncludeSettledClaimsLabel.Name = "IncludeSettledClaimsLabel";
            this.IncludeSettledClaimsLabel.Size = new System.Drawing.Size(120, 15);
            this.IncludeSettledClaimsLabel.TabIndex = 6;
            this.IncludeSettledClaimsLabel.Text = "Include settled claims:";
            this.IncludeSettledClaimsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PrintWithBackgroundCheckbox
            // 
            this.PrintWithBackgroundCheckbox.AutoSize = true;
            this.PrintWithBackgroundCheckbox.Location = new System.Drawing.Point(115, 150);
            this.PrintWithBackgroundCheckbox.Name = "PrintWithBackgroundCheckbox";
            this.PrintWithBackgroundCheckbox.Size = new System.Drawing.Size(15, 14);
            this.PrintWithBackgroundCheckbox.TabIndex = 9;
            this.PrintWithBackgroundCheckbox.UseVisualStyleBackColor = true;
            this.PrintWithBackgroundCheckbox.Visible = true;
            // 
            // PrintWithBackgroundLabel
            // 
            this.PrintWithBackgroundLabel.Location = new System.Drawing.Point(-3, 150);
            this.PrintWithBackgroundLabel.Name = "PrintWithBackgroundLabel";
            this.PrintWithBackgroundLabel.Size = new System.Drawing.Size(120, 15);
            this.PrintWithBackgroundLabel.TabIndex = 8;
            this.PrintWithBackgroundLabel.Text = "Print with background:";
            this.PrintWithBackgroundLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PrintWithBackgroundLabel.Visible = true;
            // 
            // Insurance
            // 
            this.Insurance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Insurance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Insurance.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.Insurance.HighlightText = true;
            this.Insurance.LinkText = "";
            this.Insurance.Location = new System.Drawing.Point(115, 29);
            this.Insurance.Name = "Insurance";
            this.Insurance.ReadOnly = true;
            this.Insurance.Size = new System.Drawing.Size(223, 20);
            this.Insurance.TabIndex = 3;
            this.Insurance.TabStop = false;
            // 
            // Patient
            // 
            this.Patient.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Patient.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Patient.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.Patient.HighlightText = true;
            this.Patient.LinkText = "";
            this.Patient.Location = new System.Drawing.Point(115, 54);
            this.Patient.Name = "Patient";
            this.Patient.ReadOnly = true;
            this.Patient.Size = new System.Drawing.Size(223, 20);
            this.Patient.TabIndex = 5;
            this.Patient.TabStop = false;
            // 
            // InsuranceButton
            // 
            this.InsuranceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.InsuranceButton.Location = new System.Drawing.Point(0, 29);
            this.InsuranceButton.Name = "InsuranceButton";
            this.InsuranceButton.Size = new System.Drawing.Size(109, 21);
            this.InsuranceButton.TabIndex = 2;
            this.InsuranceButton.Text = "Insurance...";
            // 
            // PatientButton
            // 
            this.PatientButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PatientButton.Location = new System.Drawing.Point(0, 54);
            this.PatientButton.Name = "PatientButton";
            this.PatientButton.Size = new System.Drawing.Size(109, 21);
            this.PatientButton.TabIndex = 4;
            this.PatientButton.Text = "Patient...";
            // 
            // PayerScenarioCombobox
            // 
            this.PayerScenarioCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PayerScenarioCombobox.Location = new System.Drawing.Point(115, 79);
            this.PayerScenarioCombobox.Name = "PayerScenarioCombobox";
            this.PayerScenarioCombobox.Size = new System.Drawing.Size(223, 21);
            this.PayerScenarioCombobox.TabIndex = 6;
            // 
            // PayerScenarioLabel
            // 
            this.PayerScenarioLabel.Location = new System.Drawing.Point(0, 82);
            this.PayerScenarioLabel.Name = "PayerScenarioLabel";
            this.PayerScenarioLabel.Size = new System.Drawing.Size(85, 15);
            this.PayerScenarioLabel.TabIndex = 1;
            this.PayerScenarioLabel.Text = "Payer Scenario:";
            this.PayerScenarioLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelMain
            // 
            this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMain.Controls.Add(this.FilterLabel);
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Controls.Add(this.panelTop);
            this.panelMain.Controls.Add(this.label2);
            this.panelMain.Controls.Add(this.panelOptions);
            this.panelMain.Location = new System.Drawing.Point(5, 5);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(676, 220);
            this.panelMain.TabIndex = 1;
            // 
            // FilterLabel
            // 
            this.FilterLabel.AutoSize = true;
            this.FilterLabel.Location = new System.Drawing.Point(-2, 30);
            this.FilterLabel.Name = "FilterLabel";
            this.FilterLabel.Size = new System.Drawing.Size(106, 13);
            this.FilterLabel.TabIndex = 1;
            this.FilterLabel.Text = "Select Claims to Print";
            this.FilterLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelRight
            // 
            this.panelRight.Location = new System.Drawing.Point(338, 50);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(338, 153);
            this.panelRight.TabIndex = 5;
            // 
            // panelTop
            // 
            this.panelTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTop.Controls.Add(this.ClaimCountMessage);
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(676, 30);
            this.panelTop.TabIndex = 3;
            // 
            // ClaimCountMessage
            // 
            this.ClaimCountMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ClaimCountMessage.BackColor = System.Drawing.SystemColors.Control;
            this.ClaimCountMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ClaimCountMessage.Location = new System.Drawing.Point(-1, 0);
            this.ClaimCountMessage.Name = "ClaimCountMessage";
            this.ClaimCountMessage.ReadOnly = true;
            this.ClaimCountMessage.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.ClaimCountMessage.Size = new System.Drawing.Size(677, 30);
            this.ClaimCountMessage.TabIndex = 0;
            this.ClaimCountMessage.TabStop = false;
            this.ClaimCountMessage.Text = "";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BackColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(110, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(566, 1);
            this.label2.TabIndex = 2;
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ClaimPrintingWizardStep1General
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "ClaimPrintingWizardStep1General";
            this.Size = new System.Drawing.Size(686, 224);
            this.panelOptions.ResumeLayout(false);
            this.panelOptions.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private void ClaimTypeComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (ClaimTypeComboBox.SelectedItem != null)
            {
                // The cast expects ClaimTypeOption items; any other item type throws
                // InvalidCastException.
                var item = (ClaimPrintingWizardStep1Control.ClaimTypeOption)ClaimTypeComboBox.SelectedItem;

                if (item.Id == (int) eClaimType.HardcopyCMS)
                {
                    // The state is saved before the forced uncheck, otherwise the user's choice
                    // would be lost.
                    _lastBackgroundCheckStatus = PrintWithBackgroundCheckbox.Checked;
                    PrintWithBackgroundCheckbox.Enabled = false;
                    PrintWithBackgroundCheckbox.Checked = false;
                }
                else
                {
                    // Only a disabled checkbox, which means the previous type was HardcopyCMS, is
                    // restored. For example, checked, then HardcopyCMS, saves true and unchecks; a
                    // later other type re-enables it checked. Moving between two non-HardcopyCMS
                    // types leaves the checkbox untouched.
                    if (!PrintWithBackgroundCheckbox.Enabled)
                    {
                        PrintWithBackgroundCheckbox.Enabled = true;
                        PrintWithBackgroundCheckbox.Checked = _lastBackgroundCheckStatus;
                    }
                }
            }
        }
    }
}
