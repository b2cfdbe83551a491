namespace Norvavo.Windows.Forms
{
    partial class CaptionedListControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label _labelCaption;
        private System.Windows.Forms.ListBox _listBox;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._labelCaption = new System.Windows.Forms.Label();
            this._listBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // _labelCaption
            // 
            this._labelCaption.AutoSize = true;
            this._labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Underline);
            this._labelCaption.ForeColor = System.Drawing.SystemColors.ControlText;
            this._labelCaption.Location = new System.Drawing.Point(3, 0);
            this._labelCaption.Name = "_labelCaption";
            this._labelCaption.Size = new System.Drawing.Size(80, 13);
            this._labelCaption.TabIndex = 0;
            this._labelCaption.Text = "Available          ";
            // 
            // _listBox
            // 
            this._listBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._listBox.ColumnWidth = 400;
            this._listBox.FormattingEnabled = true;
            this._listBox.Location = new System.Drawing.Point(25, 24);
            this._listBox.Name = "_listBox";
            this._listBox.Size = new System.Drawing.Size(285, 78);
            this._listBox.Sorted = true;
            this._listBox.TabIndex = 1;
            this._listBox.DoubleClick += new System.EventHandler(this._listBox_DoubleClick);
            this._listBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this._listBox_KeyUp);
            // 
            // CaptionedListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this._listBox);
            this.Controls.Add(this._labelCaption);
            this.Name = "CaptionedListControl";
            this.Size = new System.Drawing.Size(313, 104);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
