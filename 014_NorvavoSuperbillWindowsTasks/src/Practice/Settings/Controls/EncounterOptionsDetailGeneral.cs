/*
 * Builds the general encounter settings page as a Windows Forms user control: provider and
 * location defaults, procedure list options, encounter flags, an optional eligibility section and
 * claim format choices, all stacked in one scrolling panel. Which sections appear and where each
 * one sits are decided inside InitializeComponent from PracticeController feature flags and the
 * eligibility access check. They are therefore fixed once the constructor finishes. The control
 * holds no setting values itself; other code in the assembly reaches the inputs through the
 * internal fields.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class EncounterOptionsDetailGeneral : UserControl
    {        
        #region Construction

        public EncounterOptionsDetailGeneral()
        {
            InitializeComponent();
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// Write-only. Hides or shows the combo box and its label together, but leaves the other
        /// controls and the fixed 270-pixel height of ClaimFormatsPanel unchanged.
        /// </summary>
        public bool ShowDefaultBackgroundPrinting
        {
            set
            {
                DefaultBackgroundPrintingComboBox.Visible = value;
                DefaultBackgroundPrintingLabel.Visible = value;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// True only when the eligibility feature flag is on and the user has either the
        /// non-business-days permission or practice-settings login access. InitializeComponent uses
        /// this result to decide whether the eligibility panel is added and how far down the claim
        /// formats panel goes.
        /// </summary>
        private bool ValidateEligibilityAccess()
        {
            return PracticeController.EligibilityEnhancementsPracticeSettingsFeatureEnabled && (SystemSettingsController.HasPermission(SecurityPermission.EligibilityEditNonBusinessDaysSettings) || PracticeController.HasLoginUserAccessForPracticeSettings);
        }

        #endregion


        #region Protected Overriden Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Vertical positions are hard-coded for each flag combination, so adding or resizing a
        /// section means updating every branch. For example, with both flags off the claim formats
        /// panel sits at 224, or at 314 when eligibility is shown; the extra 90 is the eligibility
        /// panel's height.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new System.Windows.Forms.Panel();
            panel5 = new System.Windows.Forms.Panel();
            procedurePanel = new System.Windows.Forms.Panel();
            cbEnableCheckOrphanCodes = new System.Windows.Forms.CheckBox();
            labelOrphanCode = new System.Windows.Forms.Label();
            cbEnableCheckCodesOnApproval = new System.Windows.Forms.CheckBox();
            label7 = new System.Windows.Forms.Label();
            cbShowAllEncounters = new System.Windows.Forms.CheckBox();
            label6 = new System.Windows.Forms.Label();
            panel6 = new System.Windows.Forms.Panel();
            label8 = new System.Windows.Forms.Label();
            ClaimFormatsPanel = new System.Windows.Forms.Panel();
            WarningLabel = new System.Windows.Forms.Label();
            ClaimFormatsLabel = new System.Windows.Forms.Label();
            DefaultRevenueCodeAutoCompleteCB = new AutoCompleteComboBox();
            panel4 = new System.Windows.Forms.Panel();
            panelEligibility = new System.Windows.Forms.Panel();
            panelEligibilityLine = new System.Windows.Forms.Panel();
            labelEligibility = new System.Windows.Forms.Label();
            labelShowEligibility = new System.Windows.Forms.Label();
            labelAutoEligibilityCheck = new System.Windows.Forms.Label();
            labelSmartCheckMessage = new System.Windows.Forms.Label();
            cbShowEligibility = new System.Windows.Forms.CheckBox();
            cbAutoEligibilityCheck = new System.Windows.Forms.CheckBox();
            DefaultRevenueCodeLabel = new System.Windows.Forms.Label();
            EncounterLayoutsCheckedListBox = new System.Windows.Forms.CheckedListBox();
            AvailableFormatsLabel = new System.Windows.Forms.Label();
            EncounterTypeDefaultComboBox = new System.Windows.Forms.ComboBox();
            DefaultFormatLabel = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            panel3 = new System.Windows.Forms.Panel();
            cbAutoCopay = new System.Windows.Forms.CheckBox();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            panel2 = new System.Windows.Forms.Panel();
            lineTop = new System.Windows.Forms.Panel();
            label1 = new System.Windows.Forms.Label();
            lblShowProcedureDescriptions = new System.Windows.Forms.Label();
            lblTimeFormat = new System.Windows.Forms.Label();
            lblServiceLocation = new System.Windows.Forms.Label();
            lblSupervisingProvider = new System.Windows.Forms.Label();
            lblRenderingProvider = new System.Windows.Forms.Label();
            lblSchedulingProvider = new System.Windows.Forms.Label();
            cbShowDiagnosisDescription = new System.Windows.Forms.CheckBox();
            cbShowProcedureDescription = new System.Windows.Forms.CheckBox();
            edtTimeFormat = new System.Windows.Forms.ComboBox();
            edtServiceLocation = new System.Windows.Forms.ComboBox();
            edtSupervisingProvider = new System.Windows.Forms.ComboBox();
            edtRenderingProvider = new System.Windows.Forms.ComboBox();
            edtSchedulingProvider = new System.Windows.Forms.ComboBox();
            DefaultPrintFormatLabel = new System.Windows.Forms.Label();
            ClaimTypeDefaultPrintComboBox = new System.Windows.Forms.ComboBox();
            DefaultBackgroundPrintingLabel = new System.Windows.Forms.Label();
            DefaultBackgroundPrintingComboBox = new System.Windows.Forms.ComboBox();
            bool claimFormatsPanelDisplayed = ValidateEligibilityAccess();
            panel1.SuspendLayout();
            panel5.SuspendLayout();
            procedurePanel.SuspendLayout();
            ClaimFormatsPanel.SuspendLayout();
            panelEligibility.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(panel5);
            panel1.Controls.Add(procedurePanel);
            if (claimFormatsPanelDisplayed)
                panel1.Controls.Add(panelEligibility);

            panel1.Controls.Add(ClaimFormatsPanel);
            if (PracticeController.EncounterTimeFormatFeatureEnabled)
            {
                panel1.Controls.Add(edtTimeFormat);
                panel1.Controls.Add(lblTimeFormat);
            }
            panel1.Controls.Add(label2);
            panel1.Controls.Add(lineTop);
            panel1.Controls.Add(lblServiceLocation);
            panel1.Controls.Add(lblSupervisingProvider);
            panel1.Controls.Add(lblRenderingProvider);
            panel1.Controls.Add(lblSchedulingProvider);           
            panel1.Controls.Add(edtServiceLocation);
            panel1.Controls.Add(edtSupervisingProvider);
            panel1.Controls.Add(edtRenderingProvider);
            panel1.Controls.Add(edtSchedulingProvider);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.AutoScroll = true;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Padding = new System.Windows.Forms.Padding(2);
            panel1.Size = new System.Drawing.Size(544, 584);
            panel1.TabIndex = 1;
            // 
            // procedurePanel
            // 
            procedurePanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            procedurePanel.Controls.Add(cbShowProcedureDescription);
            procedurePanel.Controls.Add(cbShowDiagnosisDescription);
            procedurePanel.Controls.Add(lblShowProcedureDescriptions);
            procedurePanel.Controls.Add(label1);
            procedurePanel.Controls.Add(label3);
            procedurePanel.Controls.Add(label4);
            procedurePanel.Controls.Add(label5);
            procedurePanel.Controls.Add(panel2);
            procedurePanel.Controls.Add(panel3);
            procedurePanel.Controls.Add(cbAutoCopay);
            if (PracticeController.EncounterTimeFormatFeatureEnabled)
            {
                procedurePanel.Location = new System.Drawing.Point(0, 145);
            }
            else
            {
                procedurePanel.Location = new System.Drawing.Point(0, 118);
            }
            procedurePanel.Name = "procedurePanel";
            procedurePanel.Size = new System.Drawing.Size(544, 160);
            procedurePanel.TabIndex = 29;
            // 
            // panel5
            // 
            panel5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;

            if (PracticeController.PmOrphanDxCodesUIFeatureEnabled)
            {
                panel5.Controls.Add(cbEnableCheckOrphanCodes);
                panel5.Controls.Add(labelOrphanCode);
                panel5.Size = new System.Drawing.Size(544, 89);
            }
            else
            {
                panel5.Size = new System.Drawing.Size(544, 64);
            }
            panel5.Controls.Add(cbEnableCheckCodesOnApproval);
            panel5.Controls.Add(label7);
            panel5.Controls.Add(cbShowAllEncounters);
            panel5.Controls.Add(label6);
            panel5.Controls.Add(panel6);
            panel5.Controls.Add(label8);
            if (PracticeController.EncounterTimeFormatFeatureEnabled)
            {
                panel5.Location = new System.Drawing.Point(0, 252);
            }
            else
            {
                panel5.Location = new System.Drawing.Point(0, 227);
            }
            panel5.Name = "panel5";
            panel5.TabIndex = 29;

            cbEnableCheckOrphanCodes.AutoSize = true;
            cbEnableCheckOrphanCodes.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbEnableCheckOrphanCodes.Location = new System.Drawing.Point(5, 76);
            cbEnableCheckOrphanCodes.Name = "cbEnableCheckCodesOnApproval";
            cbEnableCheckOrphanCodes.Size = new System.Drawing.Size(15, 14);
            cbEnableCheckOrphanCodes.TabIndex = 30;
            cbEnableCheckOrphanCodes.UseVisualStyleBackColor = true;
            // 
            // labelOrphanCode
            // 
            labelOrphanCode.Location = new System.Drawing.Point(30, 75);
            labelOrphanCode.Name = "labelOrphanCode";
            labelOrphanCode.Size = new System.Drawing.Size(320, 32);
            labelOrphanCode.TabIndex = 29;
            labelOrphanCode.Text = "Enable submission of additional diagnosis codes with claims";
            // 
            // cbEnableCheckCodesOnApproval
            // 
            cbEnableCheckCodesOnApproval.AutoSize = true;
            cbEnableCheckCodesOnApproval.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbEnableCheckCodesOnApproval.Location = new System.Drawing.Point(5, 51);
            cbEnableCheckCodesOnApproval.Name = "cbEnableCheckCodesOnApproval";
            cbEnableCheckCodesOnApproval.Size = new System.Drawing.Size(15, 14);
            cbEnableCheckCodesOnApproval.TabIndex = 28;
            cbEnableCheckCodesOnApproval.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            label7.Location = new System.Drawing.Point(30, 50);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(250, 13);
            label7.TabIndex = 27;
            label7.Text = "Enable check codes upon approval";
            // 
            // cbShowAllEncounters
            // 
            cbShowAllEncounters.AutoSize = true;
            cbShowAllEncounters.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbShowAllEncounters.Location = new System.Drawing.Point(5, 26);
            cbShowAllEncounters.Name = "cbShowAllEncounters";
            cbShowAllEncounters.Size = new System.Drawing.Size(15, 14);
            cbShowAllEncounters.TabIndex = 26;
            cbShowAllEncounters.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(5, 5);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(56, 13);
            label6.TabIndex = 20;
            label6.Text = "Encounter";
            label6.UseMnemonic = false;
            // 
            // panel6
            // 
            panel6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel6.Location = new System.Drawing.Point(66, 12);
            panel6.Name = "panel6";
            panel6.Size = new System.Drawing.Size(475, 1);
            panel6.TabIndex = 21;
            // 
            // label8
            // 
            label8.Location = new System.Drawing.Point(30, 25);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(300, 32);
            label8.TabIndex = 25;
            label8.Text = "Show all encounters upon empty search on All tab";
            // 
            // ClaimFormatsPanel
            // 
            ClaimFormatsPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ClaimFormatsPanel.Controls.Add(DefaultBackgroundPrintingLabel);
            ClaimFormatsPanel.Controls.Add(DefaultBackgroundPrintingComboBox);
            ClaimFormatsPanel.Controls.Add(ClaimTypeDefaultPrintComboBox);
            ClaimFormatsPanel.Controls.Add(DefaultPrintFormatLabel);
            ClaimFormatsPanel.Controls.Add(WarningLabel);
            ClaimFormatsPanel.Controls.Add(ClaimFormatsLabel);
            ClaimFormatsPanel.Controls.Add(DefaultRevenueCodeAutoCompleteCB);
            ClaimFormatsPanel.Controls.Add(panel4);
            ClaimFormatsPanel.Controls.Add(DefaultRevenueCodeLabel);
            ClaimFormatsPanel.Controls.Add(EncounterLayoutsCheckedListBox);
            ClaimFormatsPanel.Controls.Add(AvailableFormatsLabel);
            ClaimFormatsPanel.Controls.Add(EncounterTypeDefaultComboBox);
            ClaimFormatsPanel.Controls.Add(DefaultFormatLabel);
            if (PracticeController.PmOrphanDxCodesUIFeatureEnabled)
            {
                if (PracticeController.EncounterTimeFormatFeatureEnabled)
                {
                    if (claimFormatsPanelDisplayed)
                    {
                        ClaimFormatsPanel.Location = new System.Drawing.Point(0,364);
                    }
                    else
                    {
                        ClaimFormatsPanel.Location = new System.Drawing.Point(0, 274);
                    }
                }
                else
                {
                    if (claimFormatsPanelDisplayed)
                    {
                        ClaimFormatsPanel.Location = new System.Drawing.Point(0,339);
                    }
                    else
                    {
                        ClaimFormatsPanel.Location = new System.Drawing.Point(0, 249);
                    }
                }                
            }
            else if (PracticeController.EncounterTimeFormatFeatureEnabled)
            {
                if (claimFormatsPanelDisplayed)
                {
                    ClaimFormatsPanel.Location = new System.Drawing.Point(0,339);
                }
                else
                {
                    ClaimFormatsPanel.Location = new System.Drawing.Point(0, 249);
                }
            }
            else
            {
                if (claimFormatsPanelDisplayed)
                {
                    ClaimFormatsPanel.Location = new System.Drawing.Point(0,314);
                }
                else
                {
                    ClaimFormatsPanel.Location = new System.Drawing.Point(0, 224);
                }
            }           
            ClaimFormatsPanel.Name = "ClaimFormatsPanel";
            ClaimFormatsPanel.Size = new System.Drawing.Size(544, 270);
            ClaimFormatsPanel.TabIndex = 28;

            // 
            // WarningLabel
            // 
            WarningLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            WarningLabel.Location = new System.Drawing.Point(5, 100);
            WarningLabel.Name = "WarningLabel";
            WarningLabel.Size = new System.Drawing.Size(531, 21);
            WarningLabel.TabIndex = 28;
            WarningLabel.Text = "Select the claim formats that are available for this practice.";
            // 
            // ClaimFormatsLabel
            // 
            ClaimFormatsLabel.AutoSize = true;
            ClaimFormatsLabel.Location = new System.Drawing.Point(5, 78);
            ClaimFormatsLabel.Name = "ClaimFormatsLabel";
            ClaimFormatsLabel.Size = new System.Drawing.Size(72, 13);
            ClaimFormatsLabel.TabIndex = 20;
            ClaimFormatsLabel.Text = "Claim Formats";
            ClaimFormatsLabel.UseMnemonic = false;
            // 
            // DefaultRevenueCodeAutoCompleteCB
            // 
            DefaultRevenueCodeAutoCompleteCB.FormattingEnabled = true;
            DefaultRevenueCodeAutoCompleteCB.Location = new System.Drawing.Point(165, 216);
            DefaultRevenueCodeAutoCompleteCB.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            DefaultRevenueCodeAutoCompleteCB.Name = "DefaultRevenueCodeAutoCompleteCB";
            DefaultRevenueCodeAutoCompleteCB.Size = new System.Drawing.Size(190, 21);
            DefaultRevenueCodeAutoCompleteCB.TabIndex = 27;
            // 
            // panel4
            // 
            panel4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel4.Location = new System.Drawing.Point(85, 85);
            panel4.Name = "panel4";
            panel4.Size = new System.Drawing.Size(456, 1);
            panel4.TabIndex = 21;
            // 
            // DefaultRevenueCodeLabel
            // 
            DefaultRevenueCodeLabel.AutoSize = true;
            DefaultRevenueCodeLabel.Location = new System.Drawing.Point(5, 219);
            DefaultRevenueCodeLabel.Name = "DefaultRevenueCodeLabel";
            DefaultRevenueCodeLabel.Size = new System.Drawing.Size(119, 13);
            DefaultRevenueCodeLabel.TabIndex = 26;
            DefaultRevenueCodeLabel.Text = "Default Revenue Code:";
            // 
            // EncounterLayoutsCheckedListBox
            // 
            EncounterLayoutsCheckedListBox.CheckOnClick = true;
            EncounterLayoutsCheckedListBox.FormattingEnabled = true;
            EncounterLayoutsCheckedListBox.Location = new System.Drawing.Point(165, 122);
            EncounterLayoutsCheckedListBox.Name = "ClaimTypesCheckedListBox";
            EncounterLayoutsCheckedListBox.Size = new System.Drawing.Size(190, 38);
            EncounterLayoutsCheckedListBox.TabIndex = 22;
            // 
            // AvailableFormatsLabel
            // 
            AvailableFormatsLabel.AutoSize = true;
            AvailableFormatsLabel.Location = new System.Drawing.Point(5, 124);
            AvailableFormatsLabel.Name = "AvailableFormatsLabel";
            AvailableFormatsLabel.Size = new System.Drawing.Size(93, 13);
            AvailableFormatsLabel.TabIndex = 25;
            AvailableFormatsLabel.Text = "Available Formats:";
            // 
            // EncounterTypeDefaultComboBox
            // 
            EncounterTypeDefaultComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            EncounterTypeDefaultComboBox.FormattingEnabled = true;
            EncounterTypeDefaultComboBox.Location = new System.Drawing.Point(165, 162);
            EncounterTypeDefaultComboBox.Name = "ClaimTypeDefaultComboBox";
            EncounterTypeDefaultComboBox.Size = new System.Drawing.Size(190, 15);
            EncounterTypeDefaultComboBox.TabIndex = 23;
            // 
            // DefaultFormatLabel
            // 
            DefaultFormatLabel.AutoSize = true;
            DefaultFormatLabel.Location = new System.Drawing.Point(5, 164);
            DefaultFormatLabel.Name = "DefaultFormatLabel";
            DefaultFormatLabel.Size = new System.Drawing.Size(79, 13);
            DefaultFormatLabel.TabIndex = 24;
            DefaultFormatLabel.Text = "Default Encounter Format:";
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(30, 91);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(250, 30);
            label5.TabIndex = 19;
            label5.Text = "Automatically bill patients for missed copays";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(5, 72);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(37, 13);
            label4.TabIndex = 18;
            label4.Text = "Copay";
            // 
            // panel3
            // 
            panel3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel3.Location = new System.Drawing.Point(44, 80);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(497, 1);
            panel3.TabIndex = 17;
            // 
            // labelEligibility
            // 
            labelEligibility.AutoSize = true;
            labelEligibility.Location = new System.Drawing.Point(5, 5);
            labelEligibility.Name = "labelEligibility";
            labelEligibility.Size = new System.Drawing.Size(72, 13);
            labelEligibility.TabIndex = 20;
            labelEligibility.Text = "Eligibility Check";

            labelShowEligibility.Location = new System.Drawing.Point(30, 25);
            labelShowEligibility.Name = "labelShowEligibility";
            labelShowEligibility.Size = new System.Drawing.Size(300, 13);
            labelShowEligibility.TabIndex = 25;
            labelShowEligibility.Text = "Show eligibility info and related issues on encounters";

            labelSmartCheckMessage.Location = new System.Drawing.Point(30, 75);
            labelSmartCheckMessage.Name = "labelSmartCheckMessage";
            labelSmartCheckMessage.Size = new System.Drawing.Size(795, 13);
            labelSmartCheckMessage.TabIndex = 25;
            labelSmartCheckMessage.Text = "Auto eligibility checks will help you submit cleaner claims. Please note that if you are a transactional rate customer, each auto check will incur additional costs.";

            labelAutoEligibilityCheck.Location = new System.Drawing.Point(30, 50);
            labelAutoEligibilityCheck.Name = "labelAutoEligibilityCheck";
            labelAutoEligibilityCheck.Size = new System.Drawing.Size(300, 13);
            labelAutoEligibilityCheck.TabIndex = 25;
            labelAutoEligibilityCheck.Text = "Enable auto eligibility checks when saving an encounter";

            cbShowEligibility.AutoSize = true;
            cbShowEligibility.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbShowEligibility.Location = new System.Drawing.Point(5, 26);
            cbShowEligibility.Name = "cbShowEligibility";
            cbShowEligibility.Size = new System.Drawing.Size(15, 14);
            cbShowEligibility.TabIndex = 26;
            cbShowEligibility.UseVisualStyleBackColor = true;

            cbAutoEligibilityCheck.AutoSize = true;
            cbAutoEligibilityCheck.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbAutoEligibilityCheck.Location = new System.Drawing.Point(5, 51);
            cbAutoEligibilityCheck.Name = "cbAutoEligibilityCheck";
            cbAutoEligibilityCheck.Size = new System.Drawing.Size(15, 14);
            cbAutoEligibilityCheck.TabIndex = 26;
            cbAutoEligibilityCheck.UseVisualStyleBackColor = true;


            panelEligibilityLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelEligibilityLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelEligibilityLine.Location = new System.Drawing.Point(95, 10);
            panelEligibilityLine.Name = "panelEligibilityLine";
            panelEligibilityLine.Size = new System.Drawing.Size(454, 1);
            panelEligibilityLine.TabIndex = 21;

            panelEligibility.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panelEligibility.Controls.Add(panelEligibilityLine);
            panelEligibility.Controls.Add(labelEligibility);
            panelEligibility.Controls.Add(labelShowEligibility);
            panelEligibility.Controls.Add(labelAutoEligibilityCheck);
            panelEligibility.Controls.Add(labelSmartCheckMessage);
            panelEligibility.Controls.Add(cbShowEligibility);
            panelEligibility.Controls.Add(cbAutoEligibilityCheck);

            if (PracticeController.PmOrphanDxCodesUIFeatureEnabled)
            {
                if (PracticeController.EncounterTimeFormatFeatureEnabled)
                {
                    panelEligibility.Location = new System.Drawing.Point(0, 345);
                }
                else
                {
                    panelEligibility.Location = new System.Drawing.Point(0, 325);
                }
            }
            else if (PracticeController.EncounterTimeFormatFeatureEnabled)
            {
                panelEligibility.Location = new System.Drawing.Point(0, 320);
            }
            else
            {
                panelEligibility.Location = new System.Drawing.Point(0, 295);
            }
            panelEligibility.Name = "panelEligibility";
            panelEligibility.Size = new System.Drawing.Size(544, 90);
            panelEligibility.TabIndex = 17;

            // 
            // cbAutoCopay
            // 
            cbAutoCopay.AutoSize = true;
            cbAutoCopay.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbAutoCopay.Location = new System.Drawing.Point(5, 92);
            cbAutoCopay.Name = "cbAutoCopay";
            cbAutoCopay.Size = new System.Drawing.Size(15, 14);
            cbAutoCopay.TabIndex = 16;
            cbAutoCopay.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(5, 5);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(80, 13);
            label3.TabIndex = 15;
            label3.Text = "Procedure Lists";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(5, 2);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(46, 13);
            label2.TabIndex = 14;
            label2.Text = "Defaults";
            // 
            // panel2
            // 
            panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel2.Location = new System.Drawing.Point(90, 12);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(497, 1);
            panel2.TabIndex = 13;
            // 
            // lineTop
            // 
            lineTop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lineTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lineTop.Location = new System.Drawing.Point(43, 8);
            lineTop.Name = "lineTop";
            lineTop.Size = new System.Drawing.Size(498, 1);
            lineTop.TabIndex = 12;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(30, 50);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(200, 13);
            label1.TabIndex = 11;
            label1.Text = "Show diagnosis descriptions";
            // 
            // lblShowProcedureDescriptions
            // 
            lblShowProcedureDescriptions.AutoSize = true;
            lblShowProcedureDescriptions.Location = new System.Drawing.Point(30, 25);
            lblShowProcedureDescriptions.Name = "lblShowProcedureDescriptions";
            lblShowProcedureDescriptions.Size = new System.Drawing.Size(200, 13);
            lblShowProcedureDescriptions.TabIndex = 10;
            lblShowProcedureDescriptions.Text = "Show procedure descriptions";
            // 
            // lblTimeFormat
            // 
            lblTimeFormat.AutoSize = true;
            lblTimeFormat.Location = new System.Drawing.Point(5, 126);
            lblTimeFormat.Name = "lblTimeFormat";
            lblTimeFormat.Size = new System.Drawing.Size(80, 13);
            lblTimeFormat.TabIndex = 10;
            lblTimeFormat.Text = "Time Format:";
            // 
            // lblServiceLocation
            // 
            lblServiceLocation.AutoSize = true;
            lblServiceLocation.Location = new System.Drawing.Point(5, 100);
            lblServiceLocation.Name = "lblServiceLocation";
            lblServiceLocation.Size = new System.Drawing.Size(90, 13);
            lblServiceLocation.TabIndex = 9;
            lblServiceLocation.Text = "Service Location:";
            // 
            // lblSupervisingProvider
            // 
            lblSupervisingProvider.AutoSize = true;
            lblSupervisingProvider.Location = new System.Drawing.Point(5, 74);
            lblSupervisingProvider.Name = "lblSupervisingProvider";
            lblSupervisingProvider.Size = new System.Drawing.Size(107, 13);
            lblSupervisingProvider.TabIndex = 8;
            lblSupervisingProvider.Text = "Supervising Provider:";
            // 
            // lblRenderingProvider
            // 
            lblRenderingProvider.AutoSize = true;
            lblRenderingProvider.Location = new System.Drawing.Point(5, 48);
            lblRenderingProvider.Name = "lblRenderingProvider";
            lblRenderingProvider.Size = new System.Drawing.Size(101, 13);
            lblRenderingProvider.TabIndex = 7;
            lblRenderingProvider.Text = "Rendering Provider:";
            // 
            // lblSchedulingProvider
            // 
            lblSchedulingProvider.AutoSize = true;
            lblSchedulingProvider.Location = new System.Drawing.Point(5, 22);
            lblSchedulingProvider.Name = "lblSchedulingProvider";
            lblSchedulingProvider.Size = new System.Drawing.Size(105, 13);
            lblSchedulingProvider.TabIndex = 6;
            lblSchedulingProvider.Text = "Scheduling Provider:";
            // 
            // cbShowDiagnosisDescription
            // 
            cbShowDiagnosisDescription.AutoSize = true;
            cbShowDiagnosisDescription.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbShowDiagnosisDescription.Location = new System.Drawing.Point(5, 50);
            cbShowDiagnosisDescription.Name = "cbShowDiagnosisDescription";
            cbShowDiagnosisDescription.Size = new System.Drawing.Size(15, 14);
            cbShowDiagnosisDescription.TabIndex = 5;
            cbShowDiagnosisDescription.UseVisualStyleBackColor = true;
            // 
            // cbShowProcedureDescription
            // 
            cbShowProcedureDescription.AutoSize = true;
            cbShowProcedureDescription.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            cbShowProcedureDescription.Location = new System.Drawing.Point(5, 25);
            cbShowProcedureDescription.Name = "cbShowProcedureDescription";
            cbShowProcedureDescription.Size = new System.Drawing.Size(15, 14);
            cbShowProcedureDescription.TabIndex = 4;
            cbShowProcedureDescription.UseVisualStyleBackColor = true;
            // 
            // edtTimeFormat
            // 
            edtTimeFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            edtTimeFormat.FormattingEnabled = true;
            edtTimeFormat.Location = new System.Drawing.Point(165, 123);
            edtTimeFormat.Name = "edtTimeFormat";
            edtTimeFormat.Size = new System.Drawing.Size(190, 21);
            edtTimeFormat.TabIndex = 4;
            // 
            // edtServiceLocation
            // 
            edtServiceLocation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            edtServiceLocation.FormattingEnabled = true;
            edtServiceLocation.Location = new System.Drawing.Point(165, 97);
            edtServiceLocation.Name = "edtServiceLocation";
            edtServiceLocation.Size = new System.Drawing.Size(190, 21);
            edtServiceLocation.TabIndex = 3;
            // 
            // edtSupervisingProvider
            // 
            edtSupervisingProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            edtSupervisingProvider.FormattingEnabled = true;
            edtSupervisingProvider.Location = new System.Drawing.Point(165, 71);
            edtSupervisingProvider.Name = "edtSupervisingProvider";
            edtSupervisingProvider.Size = new System.Drawing.Size(190, 21);
            edtSupervisingProvider.TabIndex = 2;
            // 
            // edtRenderingProvider
            // 
            edtRenderingProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            edtRenderingProvider.FormattingEnabled = true;
            edtRenderingProvider.Location = new System.Drawing.Point(165, 45);
            edtRenderingProvider.Name = "edtRenderingProvider";
            edtRenderingProvider.Size = new System.Drawing.Size(190, 21);
            edtRenderingProvider.TabIndex = 1;
            // 
            // edtSchedulingProvider
            // 
            edtSchedulingProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            edtSchedulingProvider.FormattingEnabled = true;
            edtSchedulingProvider.Location = new System.Drawing.Point(165, 19);
            edtSchedulingProvider.Name = "edtSchedulingProvider";
            edtSchedulingProvider.Size = new System.Drawing.Size(190, 21);
            edtSchedulingProvider.TabIndex = 0;
            // 
            // DefaultPrintFormatLabel
            // 
            DefaultPrintFormatLabel.AutoSize = true;
            DefaultPrintFormatLabel.Location = new System.Drawing.Point(5, 192);
            DefaultPrintFormatLabel.Name = "DefaultPrintFormatLabel";
            DefaultPrintFormatLabel.Size = new System.Drawing.Size(114, 13);
            DefaultPrintFormatLabel.TabIndex = 29;
            DefaultPrintFormatLabel.Text = "Default Printing Format";
            // 
            // ClaimTypeDefaultPrintComboBox
            // 
            ClaimTypeDefaultPrintComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            ClaimTypeDefaultPrintComboBox.FormattingEnabled = true;
            ClaimTypeDefaultPrintComboBox.Location = new System.Drawing.Point(166, 189);
            ClaimTypeDefaultPrintComboBox.Name = "ClaimTypeDefaultPrintComboBox";
            ClaimTypeDefaultPrintComboBox.Size = new System.Drawing.Size(190, 21);
            ClaimTypeDefaultPrintComboBox.TabIndex = 30;
            //
            // DefaultBackgroundPrintingLabel
            // 
            DefaultBackgroundPrintingLabel.AutoSize = true;
            DefaultBackgroundPrintingLabel.Location = new System.Drawing.Point(5, 245);
            DefaultBackgroundPrintingLabel.Name = "DefaultBackgroundPrintingLabel";
            DefaultBackgroundPrintingLabel.Size = new System.Drawing.Size(114, 13);
            DefaultBackgroundPrintingLabel.TabIndex = 31;
            DefaultBackgroundPrintingLabel.Text = "Default Background Printing";
            // 
            // DefaultBackgroundPrintingComboBox
            // 
            DefaultBackgroundPrintingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            DefaultBackgroundPrintingComboBox.Location = new System.Drawing.Point(166, 242);
            DefaultBackgroundPrintingComboBox.Name = "DefaultBackgroundPrintingComboBox";
            DefaultBackgroundPrintingComboBox.Size = new System.Drawing.Size(190, 21);
            DefaultBackgroundPrintingComboBox.TabIndex = 32;
            DefaultBackgroundPrintingComboBox.Items.Add("Print with claim background");
            DefaultBackgroundPrintingComboBox.Items.Add("Print without claim background");
            DefaultBackgroundPrintingComboBox.SelectedIndex = 0;
            // 
            // EncounterOptionsDetailGeneral
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(panel1);
            Name = "EncounterOptionsDetailGeneral";
            Size = new System.Drawing.Size(544, 569);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel5.ResumeLayout(false);
            panel5.PerformLayout();
            procedurePanel.ResumeLayout(false);
            procedurePanel.PerformLayout();
            panelEligibility.ResumeLayout(false);
            panelEligibility.PerformLayout();
            ClaimFormatsPanel.ResumeLayout(false);
            ClaimFormatsPanel.PerformLayout();
            ResumeLayout(false);
        }
        #endregion

        #region Private Fields

        /// <summary>
        /// Internal fields are the inputs and panels that other types in the assembly can reach;
        /// the private ones are labels and separators used only for layout.
        /// </summary>
        private IContainer components;
        private Panel panel1;
        internal CheckBox cbShowDiagnosisDescription;
        internal CheckBox cbShowProcedureDescription;
        internal ComboBox edtTimeFormat;
        internal ComboBox edtServiceLocation;
        internal ComboBox edtSupervisingProvider;
        internal ComboBox edtRenderingProvider;
        internal ComboBox edtSchedulingProvider;
        private Label lblTimeFormat;
        private Label lblServiceLocation;
        private Label lblSupervisingProvider;
        private Label lblRenderingProvider;
        private Label lblSchedulingProvider;
        private Label label1;
        private Label lblShowProcedureDescriptions;
        private Label label3;
        private Label label2;
        private Panel panel2;
        private Panel lineTop;
        internal CheckBox cbAutoCopay;
        private Label label4;
        private Panel panel3;

        private Panel panelEligibility;
        private Panel panelEligibilityLine;
        private Label labelEligibility;
        private Label labelShowEligibility;
        private Label labelAutoEligibilityCheck;
        internal Label labelSmartCheckMessage;
        internal CheckBox cbShowEligibility;
        internal CheckBox cbAutoEligibilityCheck;

        private Label label5;
        private Panel panel4;
        private Label ClaimFormatsLabel;
        private Label DefaultFormatLabel;
        internal ComboBox EncounterTypeDefaultComboBox;
        internal CheckedListBox EncounterLayoutsCheckedListBox;        
        private Label AvailableFormatsLabel;
        private Label DefaultRevenueCodeLabel;
        internal AutoCompleteComboBox DefaultRevenueCodeAutoCompleteCB;        
        internal Panel ClaimFormatsPanel;
        internal Panel panel5;
        internal Panel procedurePanel;
        private Label label6;
        private Panel panel6;        
        private Label label8;        
        internal CheckBox cbShowAllEncounters;        
        private Label WarningLabel;
        internal CheckBox cbEnableCheckCodesOnApproval;
        private Label label7;
        internal CheckBox cbEnableCheckOrphanCodes;
        private Label labelOrphanCode;
        internal ComboBox ClaimTypeDefaultPrintComboBox;
        private Label DefaultPrintFormatLabel;
        internal ComboBox DefaultBackgroundPrintingComboBox;
        private Label DefaultBackgroundPrintingLabel;     

        #endregion
    }
}
