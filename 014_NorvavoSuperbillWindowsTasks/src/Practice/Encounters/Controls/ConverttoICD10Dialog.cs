/*
 * Shows a fixed-size dialog with a read-only, initially empty message box above a panel of three
 * buttons, and each button closes the form with its own DialogResult: Cancel returns Cancel, "Skip
 * Conversion and Approve" returns Ignore, and "Convert Codes" returns Yes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// A dialog that prompts the user with two options 
    /// to Convert to ICD10
    /// </summary>
    public class ConverttoICD10Dialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button Cancel;
        /// <summary>
        /// Internal rather than private, so other code in the assembly can reach this button
        /// directly.
        /// </summary>
        internal System.Windows.Forms.Button SkipandApprove;
        private System.Windows.Forms.Button ConvertCodes;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Internal so other code in the assembly can set the message text before the dialog is
        /// shown.
        /// </summary>
        internal System.Windows.Forms.RichTextBox codeConversionMessage;

        public ConverttoICD10Dialog()
        {
            this.InitializeComponent();

        }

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
            this.Cancel = new System.Windows.Forms.Button();
            this.SkipandApprove = new System.Windows.Forms.Button();
            this.ConvertCodes = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.codeConversionMessage = new System.Windows.Forms.RichTextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Cancel
            // 
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(335, 20);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.TabIndex = 0;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;

            // 
            // SkipandApprove
            // 
            this.SkipandApprove.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.SkipandApprove.Location = new System.Drawing.Point(63, 20);
            this.SkipandApprove.Name = "SkipandApprove";
            this.SkipandApprove.Size = new System.Drawing.Size(170, 23);
            this.SkipandApprove.TabIndex = 1;
            this.SkipandApprove.Text = "Skip Conversion and Approve";
            this.SkipandApprove.UseVisualStyleBackColor = true;
            // 
            // ConvertCodes
            // 
            this.ConvertCodes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.ConvertCodes.Location = new System.Drawing.Point(240, 20);
            this.ConvertCodes.Name = "ConvertCodes";
            this.ConvertCodes.Size = new System.Drawing.Size(89, 23);
            this.ConvertCodes.TabIndex = 2;
            this.ConvertCodes.Text = "Convert Codes";
            this.ConvertCodes.UseVisualStyleBackColor = true;

            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Menu;
            this.panel1.Controls.Add(this.Cancel);
            this.panel1.Controls.Add(this.SkipandApprove);
            this.panel1.Controls.Add(this.ConvertCodes);
            this.panel1.Location = new System.Drawing.Point(-1, 117);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(433, 60);
            this.panel1.TabIndex = 7;


            // 
            // codeConversionMessage
            // 
            this.codeConversionMessage.BackColor = System.Drawing.Color.White;
            this.codeConversionMessage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.codeConversionMessage.Location = new System.Drawing.Point(21, 18);
            this.codeConversionMessage.Name = "codeConversionMessage";
            this.codeConversionMessage.ReadOnly = true;
            this.codeConversionMessage.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.codeConversionMessage.Size = new System.Drawing.Size(388, 96);
            this.codeConversionMessage.TabIndex = 9;
            this.codeConversionMessage.Text = "";

            
            // 
            // ConverttoICD10Dialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(431, 177);
            this.Controls.Add(this.codeConversionMessage);
            this.Controls.Add(this.panel1);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConverttoICD10Dialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ICD Code Conversion";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
