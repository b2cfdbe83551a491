/*
 * Shows a fixed dialog with a fixed notice and three buttons, each closing the form with its own
 * DialogResult: "Skip Validation" returns Ignore, "Manually Edit" returns Abort, and "Convert
 * Codes" returns Yes. No button returns Cancel, so when ShowDialog returns Cancel the user closed
 * the window from its title bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    /// <summary>
    /// A dialog that prompts the user with three options 
    /// to Convert the ICD-9 codes to ICD-10
    /// </summary>
    public class ICDCodeValidationDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The DialogResult of each button, not its text, is what callers see, so changing a result
        /// changes how the caller branches.
        /// </summary>
        private System.Windows.Forms.Button skipValidation;
        private System.Windows.Forms.Button manuallyEdit;
        private System.Windows.Forms.Button convertCodes;
        private System.Windows.Forms.Label label1;

        public ICDCodeValidationDialog()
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
            this.skipValidation = new System.Windows.Forms.Button();
            this.manuallyEdit = new System.Windows.Forms.Button();
            this.convertCodes = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // skipValidation
            // 
            this.skipValidation.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.skipValidation.Location = new System.Drawing.Point(18, 89);
            this.skipValidation.Name = "skipValidation";
            this.skipValidation.Size = new System.Drawing.Size(88, 23);
            this.skipValidation.TabIndex = 0;
            this.skipValidation.Text = "Skip Validation";
            this.skipValidation.UseVisualStyleBackColor = true;
            // 
            // manuallyEdit
            // 
            this.manuallyEdit.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.manuallyEdit.Location = new System.Drawing.Point(134, 89);
            this.manuallyEdit.Name = "manuallyEdit";
            this.manuallyEdit.Size = new System.Drawing.Size(93, 23);
            this.manuallyEdit.TabIndex = 1;
            this.manuallyEdit.Text = "Manually Edit";
            this.manuallyEdit.UseVisualStyleBackColor = true;
            // 
            // convertCodes
            // 
            this.convertCodes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.convertCodes.Location = new System.Drawing.Point(257, 89);
            this.convertCodes.Name = "convertCodes";
            this.convertCodes.Size = new System.Drawing.Size(90, 23);
            this.convertCodes.TabIndex = 2;
            this.convertCodes.Text = "Convert Codes";
            this.convertCodes.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(46, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(312, 39);
            this.label1.TabIndex = 3;
            this.label1.Text = "This encounter contains ICD-9-CM diagnosis code(s).Medicare B\n Florida requires " +
                "ICD-10-CM diagnosis codes for claims submitted\n with Date-of-service on or after" +
                " 10/01/2014";
            // 
            // ICDCodeValidationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(395, 137);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.convertCodes);
            this.Controls.Add(this.manuallyEdit);
            this.Controls.Add(this.skipValidation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ICDCodeValidationDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ICD-CM Code Validation";
            this.ResumeLayout(false);
            this.PerformLayout();
                     
            }

        #endregion
    }
}
