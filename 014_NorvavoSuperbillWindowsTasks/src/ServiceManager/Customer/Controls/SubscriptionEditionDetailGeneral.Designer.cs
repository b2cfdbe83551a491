namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls {
    partial class SubscriptionEditionDetailGeneral {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._topPanel = new System.Windows.Forms.Panel();
            this._topSplitContainer = new System.Windows.Forms.SplitContainer();
            this.Description = new System.Windows.Forms.TextBox();
            this.EditionTypeCaption = new System.Windows.Forms.TextBox();
            this.Active = new System.Windows.Forms.CheckBox();
            this.ShowToAllCustomers = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.Panel _separator = new System.Windows.Forms.Panel();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            this._featuresPanel = new System.Windows.Forms.Panel();
            this._gridPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this._topPanel.SuspendLayout();
            this._topSplitContainer.Panel1.SuspendLayout();
            this._topSplitContainer.Panel2.SuspendLayout();
            this._topSplitContainer.SuspendLayout();
            this._featuresPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _separator
            // 
            _separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            _separator.BackColor = System.Drawing.SystemColors.ControlDark;
            _separator.Location = new System.Drawing.Point(59, 12);
            _separator.Name = "_separator";
            _separator.Size = new System.Drawing.Size(536, 1);
            _separator.TabIndex = 2;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(5, 8);
            label1.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(38, 13);
            label1.TabIndex = 0;
            label1.Text = "Name:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(5, 33);
            label3.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(63, 13);
            label3.TabIndex = 3;
            label3.Text = "Description:";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _topPanel
            // 
            this._topPanel.Controls.Add(this._topSplitContainer);
            this._topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._topPanel.Location = new System.Drawing.Point(0, 0);
            this._topPanel.Name = "_topPanel";
            this._topPanel.Size = new System.Drawing.Size(600, 56);
            this._topPanel.TabIndex = 0;
            // 
            // _topSplitContainer
            // 
            this._topSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._topSplitContainer.IsSplitterFixed = true;
            this._topSplitContainer.Location = new System.Drawing.Point(0, 0);
            this._topSplitContainer.Name = "_topSplitContainer";
            // 
            // _topSplitContainer.Panel1
            // 
            this._topSplitContainer.Panel1.Controls.Add(this.Description);
            this._topSplitContainer.Panel1.Controls.Add(label3);
            this._topSplitContainer.Panel1.Controls.Add(this.EditionTypeCaption);
            this._topSplitContainer.Panel1.Controls.Add(label1);
            this._topSplitContainer.Panel1.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            // 
            // _topSplitContainer.Panel2
            // 
            this._topSplitContainer.Panel2.Controls.Add(this.Active);
            this._topSplitContainer.Panel2.Controls.Add(this.ShowToAllCustomers);
            this._topSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this._topSplitContainer.Size = new System.Drawing.Size(600, 56);
            this._topSplitContainer.SplitterDistance = 297;
            this._topSplitContainer.SplitterWidth = 5;
            this._topSplitContainer.TabIndex = 0;
            // 
            // Description
            // 
            this.Description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Description.Location = new System.Drawing.Point(73, 30);
            this.Description.Margin = new System.Windows.Forms.Padding(5, 0, 0, 5);
            this.Description.Name = "Description";
            this.Description.Size = new System.Drawing.Size(224, 20);
            this.Description.TabIndex = 4;
            // 
            // EditionTypeCaption
            // 
            this.EditionTypeCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.EditionTypeCaption.Location = new System.Drawing.Point(73, 5);
            this.EditionTypeCaption.Margin = new System.Windows.Forms.Padding(5, 0, 0, 5);
            this.EditionTypeCaption.Name = "EditionTypeCaption";
            this.EditionTypeCaption.Size = new System.Drawing.Size(224, 20);
            this.EditionTypeCaption.TabIndex = 2;
            // 
            // Active
            // 
            this.Active.AutoSize = true;
            this.Active.Location = new System.Drawing.Point(5, 32);
            this.Active.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.Active.Name = "Active";
            this.Active.Size = new System.Drawing.Size(56, 17);
            this.Active.TabIndex = 3;
            this.Active.Text = "Active";
            this.Active.UseVisualStyleBackColor = true;
            // 
            // ShowToAllCustomers
            // 
            this.ShowToAllCustomers.AutoSize = true;
            this.ShowToAllCustomers.Location = new System.Drawing.Point(5, 7);
            this.ShowToAllCustomers.Margin = new System.Windows.Forms.Padding(0);
            this.ShowToAllCustomers.Name = "ShowToAllCustomers";
            this.ShowToAllCustomers.Size = new System.Drawing.Size(135, 17);
            this.ShowToAllCustomers.TabIndex = 0;
            this.ShowToAllCustomers.Text = "Show To All Customers";
            this.ShowToAllCustomers.UseVisualStyleBackColor = true;
            // 
            // _featuresPanel
            // 
            this._featuresPanel.Controls.Add(_separator);
            this._featuresPanel.Controls.Add(this._gridPanel);
            this._featuresPanel.Controls.Add(this.label2);
            this._featuresPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._featuresPanel.Location = new System.Drawing.Point(0, 56);
            this._featuresPanel.Name = "_featuresPanel";
            this._featuresPanel.Padding = new System.Windows.Forms.Padding(5);
            this._featuresPanel.Size = new System.Drawing.Size(600, 500);
            this._featuresPanel.TabIndex = 1;
            // 
            // _gridPanel
            // 
            this._gridPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._gridPanel.Location = new System.Drawing.Point(5, 23);
            this._gridPanel.Margin = new System.Windows.Forms.Padding(0);
            this._gridPanel.Name = "_gridPanel";
            this._gridPanel.Size = new System.Drawing.Size(590, 472);
            this._gridPanel.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 5);
            this.label2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Features";
            // 
            // SubscriptionEditionDetailGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._featuresPanel);
            this.Controls.Add(this._topPanel);
            this.Name = "SubscriptionEditionDetailGeneral";
            this.Size = new System.Drawing.Size(600, 556);
            this._topPanel.ResumeLayout(false);
            this._topSplitContainer.Panel1.ResumeLayout(false);
            this._topSplitContainer.Panel1.PerformLayout();
            this._topSplitContainer.Panel2.ResumeLayout(false);
            this._topSplitContainer.Panel2.PerformLayout();
            this._topSplitContainer.ResumeLayout(false);
            this._featuresPanel.ResumeLayout(false);
            this._featuresPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel _topPanel;
        private System.Windows.Forms.Panel _featuresPanel;
        private System.Windows.Forms.SplitContainer _topSplitContainer;
        private System.Windows.Forms.Panel _gridPanel;
        private System.Windows.Forms.Label label2;
        internal System.Windows.Forms.CheckBox Active;
        internal System.Windows.Forms.TextBox EditionTypeCaption;
        internal System.Windows.Forms.CheckBox ShowToAllCustomers;
        internal System.Windows.Forms.TextBox Description;
    }
}
