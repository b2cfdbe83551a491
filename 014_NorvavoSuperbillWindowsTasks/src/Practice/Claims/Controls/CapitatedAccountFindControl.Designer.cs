namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public class CapitatedAccountFindControl : Norvavo.Superbill.Windows.UI.Controls.FindControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Constructor
        /// </summary>
        public CapitatedAccountFindControl()
        {
            InitializeComponent();

            this.Anchor = (System.Windows.Forms.AnchorStyles.Top
                            | System.Windows.Forms.AnchorStyles.Left
                            | System.Windows.Forms.AnchorStyles.Right);
        }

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
            ((System.Windows.Forms.Control)(this.controlSpacing)).SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            

            ((System.Windows.Forms.Control)(this.controlSpacing)).Location = new System.Drawing.Point(5, 3);

            this.mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mainPanel.Size = new System.Drawing.Size(630, 28);


            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Name = "CapitatedAccountFindControl";
            this.Size = new System.Drawing.Size(640, 38);

            ((System.Windows.Forms.Control)(this.controlSpacing)).ResumeLayout(false);
            ((System.Windows.Forms.Control)(this.controlSpacing)).PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
