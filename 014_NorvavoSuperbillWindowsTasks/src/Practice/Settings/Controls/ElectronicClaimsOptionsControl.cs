/*
 * A Windows Forms panel with an enrollment-status combo box and claim checkboxes across the top,
 * and a multiline notes box filling the rest. OnResize sizes the panels by hand from the control's
 * own size. Whenever the status selection changes, enableDisableControls runs again. It lets the
 * disable-submissions checkbox be used only when the third status is selected and ReadOnly is
 * false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
	public class ElectronicClaimsOptionsControl : UserControl
	{
		private Panel TopLeftPanel;
		private Panel TopRightPanel;
		private Panel fillPanel;
		private Label label1;
		internal UI.Controls.AutoCompleteComboBox enrollmentStatusComboBox;
		internal TextBox notesTextBox;
		private Panel notesHeaderPanel;
		private Panel notesLinePanel;
		private Label label5;
		private Panel notesPanel;
        internal CheckBox disableSubmissionsCheckBox;
        internal CheckBox enableAutomaticClaimsSubmissionCheckbox;
        /// <summary>
        /// The owner sets this flag. It is read only in enableDisableControls, so a change takes
        /// effect on the next call.
        /// </summary>
        public bool ReadOnly;
        private System.ComponentModel.Container components;

		public ElectronicClaimsOptionsControl()
		{
			this.InitializeComponent();           
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (this.components != null)
					this.components.Dispose();

			base.Dispose(disposing);
		}

		#region Public methods

		public void enableDisableControls()
		{
            // Index 2 with ReadOnly false enables the checkbox. Any other index, including -1 when
            // nothing is selected, disables it.
            if (enrollmentStatusComboBox.SelectedIndex == 2)
                disableSubmissionsCheckBox.Enabled = !ReadOnly;
            else
                disableSubmissionsCheckBox.Enabled = false;
		}

		#endregion

		#region Resizing/panel logic

		protected override void OnResize(EventArgs e)
		{
			this.ResizePanels();

			base.OnResize(e);
		}

		private void ResizePanels()
		{
			this.SuspendLayout();

			fillPanel.Width = this.Width;
			// The 31 pixels are the top strip's height, which is also fillPanel's Y offset.
			fillPanel.Height = this.Height - 31;

			notesHeaderPanel.Width = this.Width;
			// notesLinePanel starts at x=44, so 49 leaves a 5-pixel right margin: 912 wide gives
			// 863.
			notesLinePanel.Width = notesHeaderPanel.Width - 49;

			notesPanel.Width = this.Width - 10;
			// 25 is the header height, so a 648-high control gives fillPanel 617 and notesPanel
			// 592.
			notesPanel.Height = fillPanel.Height - 25;

			TopLeftPanel.Width = fillPanel.Width / 2;
			// Integer halves: a width of 913 gives 456 for each half and drops one pixel.
			TopRightPanel.Left = fillPanel.Width / 2;
			TopRightPanel.Width = fillPanel.Width / 2;

			this.ResumeLayout(true);
		}

		#endregion

		#region Designer-generated code
		private void InitializeComponent()
		{
			this.TopLeftPanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.disableSubmissionsCheckBox = new System.Windows.Forms.CheckBox();
			this.enableAutomaticClaimsSubmissionCheckbox = new System.Windows.Forms.CheckBox();
			this.TopRightPanel = new System.Windows.Forms.Panel();
			this.notesTextBox = new System.Windows.Forms.TextBox();
			this.fillPanel = new System.Windows.Forms.Panel();
			this.notesPanel = new System.Windows.Forms.Panel();
			this.notesHeaderPanel = new System.Windows.Forms.Panel();
			this.notesLinePanel = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.enrollmentStatusComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.TopLeftPanel.SuspendLayout();
			this.TopRightPanel.SuspendLayout();
			this.fillPanel.SuspendLayout();
			this.notesPanel.SuspendLayout();
			this.notesHeaderPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// TopLeftPanel
			// 
			this.TopLeftPanel.Controls.Add(this.enrollmentStatusComboBox);
			this.TopLeftPanel.Controls.Add(this.label1);
			this.TopLeftPanel.Location = new System.Drawing.Point(0, 0);
			this.TopLeftPanel.Name = "TopLeftPanel";
			this.TopLeftPanel.Size = new System.Drawing.Size(459, 31);
			this.TopLeftPanel.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(5, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 15);
			this.label1.TabIndex = 4;
			this.label1.Text = "Enrollment status:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// disableSubmissionsCheckBox
			// 
			this.disableSubmissionsCheckBox.Location = new System.Drawing.Point(17, 7);
			this.disableSubmissionsCheckBox.Name = "disableSubmissionsCheckBox";
			this.disableSubmissionsCheckBox.Size = new System.Drawing.Size(233, 18);
			this.disableSubmissionsCheckBox.TabIndex = 1;
			this.disableSubmissionsCheckBox.Text = "Disable electronic claims for this practice";
			// 
			// enableAutomaticClaimsSubmissionCheckbox
			// 
			this.enableAutomaticClaimsSubmissionCheckbox.Location = new System.Drawing.Point(256, 7);
			this.enableAutomaticClaimsSubmissionCheckbox.Name = "enableAutomaticClaimsSubmissionCheckbox";
			this.enableAutomaticClaimsSubmissionCheckbox.Size = new System.Drawing.Size(288, 18);
			this.enableAutomaticClaimsSubmissionCheckbox.TabIndex = 2;
			this.enableAutomaticClaimsSubmissionCheckbox.Text = "Enable automatic claim submission for this practice";
			this.enableAutomaticClaimsSubmissionCheckbox.Visible = false;
			// 
			// TopRightPanel
			// 
			this.TopRightPanel.Controls.Add(this.disableSubmissionsCheckBox);
			this.TopRightPanel.Controls.Add(this.enableAutomaticClaimsSubmissionCheckbox);
			this.TopRightPanel.Location = new System.Drawing.Point(412, 0);
			this.TopRightPanel.Name = "TopRightPanel";
			this.TopRightPanel.Size = new System.Drawing.Size(495, 31);
			this.TopRightPanel.TabIndex = 3;
			// 
			// notesTextBox
			// 
			this.notesTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.notesTextBox.Location = new System.Drawing.Point(0, 0);
			this.notesTextBox.Multiline = true;
			this.notesTextBox.Name = "notesTextBox";
			this.notesTextBox.Size = new System.Drawing.Size(902, 587);
			this.notesTextBox.TabIndex = 2;
			// 
			// fillPanel
			// 
			this.fillPanel.Controls.Add(this.notesPanel);
			this.fillPanel.Controls.Add(this.notesHeaderPanel);
			this.fillPanel.Location = new System.Drawing.Point(0, 31);
			this.fillPanel.Name = "fillPanel";
			this.fillPanel.Padding = new System.Windows.Forms.Padding(5);
			this.fillPanel.Size = new System.Drawing.Size(912, 617);
			this.fillPanel.TabIndex = 4;
			// 
			// notesPanel
			// 
			this.notesPanel.Controls.Add(this.notesTextBox);
			this.notesPanel.Location = new System.Drawing.Point(5, 25);
			this.notesPanel.Name = "notesPanel";
			this.notesPanel.Size = new System.Drawing.Size(902, 592);
			this.notesPanel.TabIndex = 13;
			// 
			// notesHeaderPanel
			// 
			this.notesHeaderPanel.Controls.Add(this.notesLinePanel);
			this.notesHeaderPanel.Controls.Add(this.label5);
			this.notesHeaderPanel.Location = new System.Drawing.Point(0, 0);
			this.notesHeaderPanel.Name = "notesHeaderPanel";
			this.notesHeaderPanel.Size = new System.Drawing.Size(912, 25);
			this.notesHeaderPanel.TabIndex = 12;
			// 
			// notesLinePanel
			// 
			this.notesLinePanel.BackColor = System.Drawing.SystemColors.ControlText;
			this.notesLinePanel.Location = new System.Drawing.Point(44, 14);
			this.notesLinePanel.Name = "notesLinePanel";
			this.notesLinePanel.Size = new System.Drawing.Size(863, 1);
			this.notesLinePanel.TabIndex = 10;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(5, 5);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 15);
			this.label5.TabIndex = 9;
			this.label5.Text = "Notes";
			// 
			// enrollmentStatusComboBox
			// 
			this.enrollmentStatusComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.enrollmentStatusComboBox.Location = new System.Drawing.Point(102, 5);
			this.enrollmentStatusComboBox.Name = "enrollmentStatusComboBox";
			this.enrollmentStatusComboBox.Size = new System.Drawing.Size(352, 21);
			this.enrollmentStatusComboBox.TabIndex = 0;
			this.enrollmentStatusComboBox.SelectedIndexChanged += new System.EventHandler(this.enrollmentStatusComboBox_SelectedIndexChanged);
			// 
			// ElectronicClaimsOptionsControl
			// 
			this.Controls.Add(this.TopLeftPanel);
			this.Controls.Add(this.fillPanel);
			this.Controls.Add(this.TopRightPanel);
			this.Name = "ElectronicClaimsOptionsControl";
			this.Size = new System.Drawing.Size(912, 648);
			this.TopLeftPanel.ResumeLayout(false);
			this.TopRightPanel.ResumeLayout(false);
			this.fillPanel.ResumeLayout(false);
			this.notesPanel.ResumeLayout(false);
			this.notesPanel.PerformLayout();
			this.notesHeaderPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void enrollmentStatusComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.enableDisableControls();
		}
	}
}
