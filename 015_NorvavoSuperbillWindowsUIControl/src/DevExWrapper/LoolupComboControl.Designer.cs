namespace Norvavo.Superbill.Windows.UI.Controls.DevExWrapper
{
	partial class LoolupComboControl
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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btn = new DevExpress.XtraEditors.SimpleButton();
			this.edtText = new Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.UnderlinedTextBox();
			((System.ComponentModel.ISupportInitialize)(this.edtText.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// Btn
			// 
			this.btn.Appearance.Options.UseTextOptions = true;
			this.btn.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
			this.btn.Location = new System.Drawing.Point(0, 0);
			this.btn.Name = "Btn";
			this.btn.Size = new System.Drawing.Size(103, 20);
			this.btn.TabIndex = 0;
			this.btn.Text = "Button";
			this.btn.Click += new System.EventHandler(this.Btn_Click);
			// 
			// edtText
			// 
			this.edtText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.edtText.Location = new System.Drawing.Point(123, 0);
			this.edtText.Name = "edtText";
			this.edtText.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Close)});
			this.edtText.Size = new System.Drawing.Size(221, 20);
			this.edtText.TabIndex = 1;
			this.edtText.UnderlineColor = System.Drawing.Color.Red;
			this.edtText.UnderlineKind = Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.UnderlinedTextBox.Underlines.Zigzag;
			this.edtText.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEdit_ButtonClick);
			// 
			// LoolupComboControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.edtText);
			this.Controls.Add(this.btn);
			this.Name = "LoolupComboControl";
			this.Size = new System.Drawing.Size(344, 20);
			((System.ComponentModel.ISupportInitialize)(this.edtText.Properties)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private UnderlinedTextBox edtText;
		private DevExpress.XtraEditors.SimpleButton btn;
	}
}
