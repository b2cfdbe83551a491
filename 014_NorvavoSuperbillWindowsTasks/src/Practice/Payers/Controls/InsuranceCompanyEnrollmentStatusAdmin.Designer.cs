namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls {
	partial class InsuranceCompanyEnrollmentStatusAdmin	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.PayersPracticesGrid = new Norvavo.Superbill.Windows.UI.Controls.PagingGrid();
            this.topPanel = new System.Windows.Forms.Panel();
            this.PayersPracticesLabel = new System.Windows.Forms.Label();
            this.PayerPracticesSeparator = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.fillPanel = new System.Windows.Forms.Panel();
            this.topPanel.SuspendLayout();
            this.PayerPracticesSeparator.SuspendLayout();
            this.fillPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // PayersPracticesGrid
            // 
            this.PayersPracticesGrid.DataSource = null;
            this.PayersPracticesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PayersPracticesGrid.Location = new System.Drawing.Point(0, 0);
            this.PayersPracticesGrid.Name = "PayersPracticesGrid";
            this.PayersPracticesGrid.ReadOnly = true;
            this.PayersPracticesGrid.Size = new System.Drawing.Size(800, 376);
            this.PayersPracticesGrid.TabIndex = 10;
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.PayersPracticesLabel);
            this.topPanel.Controls.Add(this.PayerPracticesSeparator);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(800, 32);
            this.topPanel.TabIndex = 0;
            // 
            // PayersPracticesLabel
            // 
            this.PayersPracticesLabel.Location = new System.Drawing.Point(0, 8);
            this.PayersPracticesLabel.Name = "PayersPracticesLabel";
            this.PayersPracticesLabel.Size = new System.Drawing.Size(160, 16);
            this.PayersPracticesLabel.TabIndex = 88;
            this.PayersPracticesLabel.Text = "Enrollment Status by Practice";
            this.PayersPracticesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PayerPracticesSeparator
            // 
            this.PayerPracticesSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PayerPracticesSeparator.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.PayerPracticesSeparator.Controls.Add(this.panel3);
            this.PayerPracticesSeparator.Location = new System.Drawing.Point(150, 16);
            this.PayerPracticesSeparator.Name = "PayerPracticesSeparator";
            this.PayerPracticesSeparator.Size = new System.Drawing.Size(1100, 1);
            this.PayerPracticesSeparator.TabIndex = 89;
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1100, 1);
            this.panel3.TabIndex = 60;
            // 
            // fillPanel
            // 
            this.fillPanel.Controls.Add(this.PayersPracticesGrid);
            this.fillPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fillPanel.Location = new System.Drawing.Point(0, 32);
            this.fillPanel.Name = "fillPanel";
            this.fillPanel.Size = new System.Drawing.Size(800, 376);
            this.fillPanel.TabIndex = 1;
            // 
            // InsuranceCompanyEnrollmentStatusAdmin
            // 
            this.Controls.Add(this.fillPanel);
            this.Controls.Add(this.topPanel);
            this.Name = "InsuranceCompanyEnrollmentStatusAdmin";
            this.Size = new System.Drawing.Size(800, 408);
            this.topPanel.ResumeLayout(false);
            this.PayerPracticesSeparator.ResumeLayout(false);
            this.fillPanel.ResumeLayout(false);
            this.ResumeLayout(false);
		}
		#endregion

        internal System.Windows.Forms.Panel PayerPracticesSeparator;
        internal Norvavo.Superbill.Windows.UI.Controls.PagingGrid PayersPracticesGrid;
        internal System.Windows.Forms.Label PayersPracticesLabel;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Panel fillPanel;
	}
}
