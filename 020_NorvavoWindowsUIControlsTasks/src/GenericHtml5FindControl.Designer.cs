namespace Norvavo.Windows.UI.Controls.Tasks
{
    partial class GenericHtml5FindControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.searchCriteriaTextBox = new System.Windows.Forms.TextBox();
            this.findLabel = new System.Windows.Forms.Label();
            this.matchCaseCheckBox = new System.Windows.Forms.CheckBox();
            this.previousButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // searchCriteriaTextBox
            // 
            this.searchCriteriaTextBox.Location = new System.Drawing.Point(76, 14);
            this.searchCriteriaTextBox.Name = "searchCriteriaTextBox";
            this.searchCriteriaTextBox.Size = new System.Drawing.Size(304, 25);
            this.searchCriteriaTextBox.TabIndex = 0;
            this.searchCriteriaTextBox.TextChanged += new System.EventHandler(this.searchCriteriaTextBox_TextChanged);
            this.searchCriteriaTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.searchCriteriaTextBox_KeyDown);
            this.searchCriteriaTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.searchCriteriaTextBox_PreviewKeyDown);
            // 
            // findLabel
            // 
            this.findLabel.AutoSize = true;
            this.findLabel.Location = new System.Drawing.Point(3, 17);
            this.findLabel.Name = "findLabel";
            this.findLabel.Size = new System.Drawing.Size(40, 17);
            this.findLabel.TabIndex = 0;
            this.findLabel.Text = "&Find:";
            // 
            // matchCaseCheckBox
            // 
            this.matchCaseCheckBox.AutoSize = true;
            this.matchCaseCheckBox.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.matchCaseCheckBox.Location = new System.Drawing.Point(76, 45);
            this.matchCaseCheckBox.Name = "matchCaseCheckBox";
            this.matchCaseCheckBox.Size = new System.Drawing.Size(105, 21);
            this.matchCaseCheckBox.TabIndex = 1;
            this.matchCaseCheckBox.Text = "Match &case";
            this.matchCaseCheckBox.UseVisualStyleBackColor = true;
            this.matchCaseCheckBox.CheckedChanged += new System.EventHandler(this.matchCaseCheckBox_CheckedChanged);
            this.matchCaseCheckBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.matchCaseCheckBox_KeyDown);
            // 
            // previousButton
            // 
            this.previousButton.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.previousButton.Location = new System.Drawing.Point(138, 86);
            this.previousButton.Name = "previousButton";
            this.previousButton.Size = new System.Drawing.Size(108, 28);
            this.previousButton.TabIndex = 2;
            this.previousButton.Text = "&Previous";
            this.previousButton.UseVisualStyleBackColor = true;
            this.previousButton.Click += new System.EventHandler(this.previousButton_Click);
            this.previousButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.previousButton_KeyDown);
            // 
            // nextButton
            // 
            this.nextButton.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nextButton.Location = new System.Drawing.Point(268, 86);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(112, 28);
            this.nextButton.TabIndex = 3;
            this.nextButton.Text = "&Next";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            this.nextButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.nextButton_KeyDown);
            // 
            // GenericHtml5FindControl
            // 
            this.AcceptButton = this.nextButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(385, 128);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.previousButton);
            this.Controls.Add(this.matchCaseCheckBox);
            this.Controls.Add(this.findLabel);
            this.Controls.Add(this.searchCriteriaTextBox);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GenericHtml5FindControl";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Find";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.GenericHtml5FindControl_Load);
            this.VisibleChanged += new System.EventHandler(this.GenericHtml5FindControl_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GenericHtml5FindControl_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox searchCriteriaTextBox;
        private System.Windows.Forms.Label findLabel;
        private System.Windows.Forms.CheckBox matchCaseCheckBox;
        private System.Windows.Forms.Button previousButton;
        private System.Windows.Forms.Button nextButton;
    }
}
