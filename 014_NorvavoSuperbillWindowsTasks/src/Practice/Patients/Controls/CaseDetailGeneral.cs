/*
 * Shows the general fields of a patient case in two columns: name and description on the left, the
 * referring provider button and link plus the active and statement checkboxes on the right. Below
 * them sit a payer scenario row and an expired-policies checkbox, and an insurance list fills the
 * rest of the control. The constructor builds the designed layout and then adds the insurance
 * list. OnResize recomputes the column widths so both halves keep sharing the width.
 */
using System;
using System.Windows.Forms;

using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public class CaseDetailGeneral : System.Windows.Forms.UserControl
    {
        internal Norvavo.Superbill.Windows.UI.Controls.OrderableListDetailControl InsuranceListDetail;
        private System.Windows.Forms.Panel MainPanel;
        private System.Windows.Forms.Panel LeftPanel;
        private System.Windows.Forms.Panel RightPanel;

        private Label LabelDescription;
        internal Button ReferringProvider;
        internal TextBox NameTextbox;
        internal TextBox DescriptionTextbox;
        internal Norvavo.Windows.Forms.LinkEditDeletable Referring;
        internal CheckBox ActiveCheckbox;
        private Panel InsurancePanel;
        private Panel TopPanel;
        private Panel MiddlePanel;
        private SeparatorDescription InsuranceSeparator;
        private SeparatorDescription Separator;
        private Panel LeftMiddlePanel;
        private Label PayerScenarioLabel;
        internal AutoCompleteComboBox PayerScenarioCombobox;
        private Panel RightMiddlePanel;
        internal CheckBox ShowExpiredInsurancePolicies;
        internal System.Windows.Forms.CheckBox cbStatementActive;
        private Label LabelName;

        void InitializeComponent()
        {
            this.MainPanel = new System.Windows.Forms.Panel();
            this.InsurancePanel = new System.Windows.Forms.Panel();
            this.InsuranceSeparator = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
            this.MiddlePanel = new System.Windows.Forms.Panel();
            this.RightMiddlePanel = new System.Windows.Forms.Panel();
            this.ShowExpiredInsurancePolicies = new System.Windows.Forms.CheckBox();
            this.LeftMiddlePanel = new System.Windows.Forms.Panel();
            this.PayerScenarioCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.PayerScenarioLabel = new System.Windows.Forms.Label();
            this.Separator = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
            this.TopPanel = new System.Windows.Forms.Panel();
            this.LeftPanel = new System.Windows.Forms.Panel();
            this.DescriptionTextbox = new System.Windows.Forms.TextBox();
            this.LabelDescription = new System.Windows.Forms.Label();
            this.NameTextbox = new System.Windows.Forms.TextBox();
            this.LabelName = new System.Windows.Forms.Label();
            this.RightPanel = new System.Windows.Forms.Panel();
            this.cbStatementActive = new System.Windows.Forms.CheckBox();
            this.ActiveCheckbox = new System.Windows.Forms.CheckBox();
            this.Referring = new Norvavo.Windows.Forms.LinkEditDeletable();
            this.ReferringProvider = new System.Windows.Forms.Button();
            this.MainPanel.SuspendLayout();
            this.InsurancePanel.SuspendLayout();
            this.MiddlePanel.SuspendLayout();
            this.RightMiddlePanel.SuspendLayout();
            this.LeftMiddlePanel.SuspendLayout();
            this.TopPanel.SuspendLayout();
            this.LeftPanel.SuspendLayout();
            this.RightPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.InsurancePanel);
            this.MainPanel.Controls.Add(this.MiddlePanel);
            this.MainPanel.Controls.Add(this.TopPanel);
            this.MainPanel.Location = new System.Drawing.Point(5, 5);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(490, 390);
            this.MainPanel.TabIndex = 0;
            // 
            // InsurancePanel
            // 
            this.InsurancePanel.Controls.Add(this.InsuranceSeparator);
            this.InsurancePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InsurancePanel.Location = new System.Drawing.Point(0, 124);
            this.InsurancePanel.Name = "InsurancePanel";
            this.InsurancePanel.Size = new System.Drawing.Size(490, 266);
            this.InsurancePanel.TabIndex = 3;
            // 
            // InsuranceSeparator
            // 
            this.InsuranceSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InsuranceSeparator.DescriptionText = "Insurance";
            this.InsuranceSeparator.DisplayDescription = true;
            this.InsuranceSeparator.FlushLeft = true;
            this.InsuranceSeparator.Location = new System.Drawing.Point(-2, 0);
            this.InsuranceSeparator.Name = "InsuranceSeparator";
            this.InsuranceSeparator.Size = new System.Drawing.Size(493, 16);
            this.InsuranceSeparator.TabIndex = 0;
            this.InsuranceSeparator.TabStop = false;
            // 
            // MiddlePanel
            // 
            this.MiddlePanel.Controls.Add(this.RightMiddlePanel);
            this.MiddlePanel.Controls.Add(this.LeftMiddlePanel);
            this.MiddlePanel.Controls.Add(this.Separator);
            this.MiddlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MiddlePanel.Location = new System.Drawing.Point(0, 82);
            this.MiddlePanel.Name = "MiddlePanel";
            this.MiddlePanel.Size = new System.Drawing.Size(490, 42);
            this.MiddlePanel.TabIndex = 2;
            // 
            // RightMiddlePanel
            // 
            this.RightMiddlePanel.Controls.Add(this.ShowExpiredInsurancePolicies);
            this.RightMiddlePanel.Location = new System.Drawing.Point(247, 20);
            this.RightMiddlePanel.Name = "RightMiddlePanel";
            this.RightMiddlePanel.Size = new System.Drawing.Size(243, 21);
            this.RightMiddlePanel.TabIndex = 4;
            // 
            // ShowExpiredInsurancePolicies
            // 
            this.ShowExpiredInsurancePolicies.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ShowExpiredInsurancePolicies.Location = new System.Drawing.Point(0, 0);
            this.ShowExpiredInsurancePolicies.Name = "ShowExpiredInsurancePolicies";
            this.ShowExpiredInsurancePolicies.Size = new System.Drawing.Size(148, 24);
            this.ShowExpiredInsurancePolicies.TabIndex = 4;
            this.ShowExpiredInsurancePolicies.Text = "Show expired policies?";
            // 
            // LeftMiddlePanel
            // 
            this.LeftMiddlePanel.Controls.Add(this.PayerScenarioCombobox);
            this.LeftMiddlePanel.Controls.Add(this.PayerScenarioLabel);
            this.LeftMiddlePanel.Location = new System.Drawing.Point(0, 19);
            this.LeftMiddlePanel.Name = "LeftMiddlePanel";
            this.LeftMiddlePanel.Size = new System.Drawing.Size(242, 21);
            this.LeftMiddlePanel.TabIndex = 3;
            // 
            // PayerScenarioCombobox
            // 
            this.PayerScenarioCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PayerScenarioCombobox.Location = new System.Drawing.Point(85, 0);
            this.PayerScenarioCombobox.Name = "PayerScenarioCombobox";
            this.PayerScenarioCombobox.Size = new System.Drawing.Size(155, 21);
            this.PayerScenarioCombobox.TabIndex = 0;
            // 
            // PayerScenarioLabel
            // 
            this.PayerScenarioLabel.Location = new System.Drawing.Point(0, 3);
            this.PayerScenarioLabel.Name = "PayerScenarioLabel";
            this.PayerScenarioLabel.Size = new System.Drawing.Size(85, 15);
            this.PayerScenarioLabel.TabIndex = 0;
            this.PayerScenarioLabel.Text = "Payer Scenario:";
            // 
            // Separator
            // 
            this.Separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Separator.DescriptionText = "";
            this.Separator.DisplayDescription = false;
            this.Separator.FlushLeft = true;
            this.Separator.Location = new System.Drawing.Point(1, 0);
            this.Separator.Name = "Separator";
            this.Separator.Size = new System.Drawing.Size(485, 16);
            this.Separator.TabIndex = 2;
            this.Separator.TabStop = false;
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.LeftPanel);
            this.TopPanel.Controls.Add(this.RightPanel);
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopPanel.Location = new System.Drawing.Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(490, 82);
            this.TopPanel.TabIndex = 1;
            // 
            // LeftPanel
            // 
            this.LeftPanel.Controls.Add(this.DescriptionTextbox);
            this.LeftPanel.Controls.Add(this.LabelDescription);
            this.LeftPanel.Controls.Add(this.NameTextbox);
            this.LeftPanel.Controls.Add(this.LabelName);
            this.LeftPanel.Location = new System.Drawing.Point(0, 0);
            this.LeftPanel.Name = "LeftPanel";
            this.LeftPanel.Size = new System.Drawing.Size(242, 80);
            this.LeftPanel.TabIndex = 0;
            // 
            // DescriptionTextbox
            // 
            this.DescriptionTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DescriptionTextbox.Location = new System.Drawing.Point(85, 30);
            this.DescriptionTextbox.Multiline = true;
            this.DescriptionTextbox.Name = "DescriptionTextbox";
            this.DescriptionTextbox.Size = new System.Drawing.Size(155, 50);
            this.DescriptionTextbox.TabIndex = 1;
            // 
            // LabelDescription
            // 
            this.LabelDescription.Location = new System.Drawing.Point(0, 30);
            this.LabelDescription.Name = "LabelDescription";
            this.LabelDescription.Size = new System.Drawing.Size(75, 23);
            this.LabelDescription.TabIndex = 2;
            this.LabelDescription.Text = "Description:";
            // 
            // NameTextbox
            // 
            this.NameTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NameTextbox.Location = new System.Drawing.Point(85, 5);
            this.NameTextbox.Name = "NameTextbox";
            this.NameTextbox.Size = new System.Drawing.Size(155, 20);
            this.NameTextbox.TabIndex = 0;
            // 
            // LabelName
            // 
            this.LabelName.Location = new System.Drawing.Point(0, 8);
            this.LabelName.Name = "LabelName";
            this.LabelName.Size = new System.Drawing.Size(75, 15);
            this.LabelName.TabIndex = 0;
            this.LabelName.Text = "Name:";
            // 
            // RightPanel
            // 
            this.RightPanel.Controls.Add(this.cbStatementActive);
            this.RightPanel.Controls.Add(this.ActiveCheckbox);
            this.RightPanel.Controls.Add(this.Referring);
            this.RightPanel.Controls.Add(this.ReferringProvider);
            this.RightPanel.Location = new System.Drawing.Point(247, 0);
            this.RightPanel.Name = "RightPanel";
            this.RightPanel.Size = new System.Drawing.Size(243, 80);
            this.RightPanel.TabIndex = 1;
            // 
            // cbStatementActive
            // 
            this.cbStatementActive.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cbStatementActive.Location = new System.Drawing.Point(-1, 59);
            this.cbStatementActive.Name = "cbStatementActive";
            this.cbStatementActive.Size = new System.Drawing.Size(149, 24);
            this.cbStatementActive.TabIndex = 4;
            this.cbStatementActive.Text = "Send patient statement?";
            this.cbStatementActive.UseVisualStyleBackColor = true;
            // 
            // ActiveCheckbox
            // 
            this.ActiveCheckbox.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ActiveCheckbox.Location = new System.Drawing.Point(-1, 33);
            this.ActiveCheckbox.Name = "ActiveCheckbox";
            this.ActiveCheckbox.Size = new System.Drawing.Size(149, 24);
            this.ActiveCheckbox.TabIndex = 3;
            this.ActiveCheckbox.Text = "Active?";
            // 
            // Referring
            // 
            this.Referring.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Referring.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Referring.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Referring.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.Referring.HighlightText = true;
            this.Referring.LinkText = "";
            this.Referring.Location = new System.Drawing.Point(134, 5);
            this.Referring.Name = "Referring";
            this.Referring.ReadOnly = true;
            this.Referring.Size = new System.Drawing.Size(109, 20);
            this.Referring.TabIndex = 1;
            this.Referring.TabStop = false;
            // 
            // ReferringProvider
            // 
            this.ReferringProvider.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ReferringProvider.Location = new System.Drawing.Point(0, 5);
            this.ReferringProvider.Name = "ReferringProvider";
            this.ReferringProvider.Size = new System.Drawing.Size(120, 22);
            this.ReferringProvider.TabIndex = 0;
            this.ReferringProvider.Text = "Referring Provider...";
            // 
            // CaseDetailGeneral
            // 
            this.Controls.Add(this.MainPanel);
            this.Name = "CaseDetailGeneral";
            this.Size = new System.Drawing.Size(500, 400);
            this.MainPanel.ResumeLayout(false);
            this.InsurancePanel.ResumeLayout(false);
            this.MiddlePanel.ResumeLayout(false);
            this.RightMiddlePanel.ResumeLayout(false);
            this.LeftMiddlePanel.ResumeLayout(false);
            this.TopPanel.ResumeLayout(false);
            this.LeftPanel.ResumeLayout(false);
            this.LeftPanel.PerformLayout();
            this.RightPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public CaseDetailGeneral()
        {
            InitializeComponent();
            // The list starts 4 pixels left of the insurance panel and is 4 pixels wider and 2
            // taller than it, so its edges extend past the panel; for the designed 490x266 panel
            // it is placed at (-4,0) with size 494x268.
            const int WidthAdjust = 4;
            // The insurance list is created here instead of in InitializeComponent, added after the
            // separator and brought to the front, so it sits on top of it.
            InsuranceListDetail = new OrderableListDetailControl("Insurance");
            InsuranceListDetail.Location = new System.Drawing.Point(-1 * WidthAdjust, 0);
            InsuranceListDetail.Size = new System.Drawing.Size(InsurancePanel.Width + WidthAdjust, InsurancePanel.Height + 2);
            InsuranceListDetail.Anchor = (((System.Windows.Forms.AnchorStyles.Top
                | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right);
            InsurancePanel.Controls.Add(this.InsuranceListDetail);
            InsuranceListDetail.BringToFront();
        }

        /// <summary>
        /// Panels are resized before base.OnResize raises the Resize event, so any Resize handlers
        /// already see the new panel sizes.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            ResizePanels();
            base.OnResize(e);
        }

        private void ResizePanels()
        {
            this.SuspendLayout();

            // MainPanel is not docked, so it is sized by hand, leaving a 5-pixel margin on each
            // side to match its (5,5) location.
            MainPanel.Width = this.Width - 10;
            MainPanel.Height = this.Height - 10;

            // The 5 pixels between the columns are taken off first; at a control width of 500,
            // MainPanel is 490, halfWidth is 242, and the right column starts at 247 with width
            // 243, matching the designed sizes. With an odd remainder, integer division gives the
            // extra pixel to the right column.
            int halfWidth = (MainPanel.Width - 5) / 2;
            LeftPanel.Width = halfWidth;
            LeftMiddlePanel.Width = LeftPanel.Width;
            RightPanel.Left = LeftPanel.Left + LeftPanel.Width + 5;
            RightPanel.Width = MainPanel.Width - halfWidth - 5;
            RightMiddlePanel.Left = RightPanel.Left;
            RightMiddlePanel.Width = RightPanel.Width;
            this.ResumeLayout(true);
        }
    }
}
