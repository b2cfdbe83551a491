/*
 * Shows a bold title above a borderless, multiline detail text box in Courier New that is kept
 * read-only. After the designer setup, the box background is taken from the appearance manager's
 * window background color.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    using Norvavo.Windows.UI.Controllers;

    public class ClaimTransactionsFooterControl : UserControl
    {
        internal TextBox _txtDetailDescription;
        internal Label _detailTitle;
        private Container components = null;

        public ClaimTransactionsFooterControl()
        {
            InitializeComponent();

            // Setting BackColor explicitly stops the read-only box from taking the default grey
            // that WinForms gives read-only text boxes.
            _txtDetailDescription.BackColor = AppearanceManager.Colors["framework.window.background"];
        }

        protected override void Dispose( bool disposing )
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this._txtDetailDescription = new System.Windows.Forms.TextBox();
            this._detailTitle = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // _txtDetailDescription
            // 
            this._txtDetailDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._txtDetailDescription.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._txtDetailDescription.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._txtDetailDescription.Location = new System.Drawing.Point(0, 23);
            this._txtDetailDescription.Multiline = true;
            this._txtDetailDescription.Name = "_txtDetailDescription";
            this._txtDetailDescription.ReadOnly = true;
            this._txtDetailDescription.Size = new System.Drawing.Size(300, 121);
            this._txtDetailDescription.TabIndex = 0;
            this._txtDetailDescription.Text = "";
            this._txtDetailDescription.ReadOnlyChanged += new System.EventHandler(this._txtDetailDescription_ReadOnlyChanged);
            // 
            // _detailTitle
            // 
            this._detailTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._detailTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this._detailTitle.Location = new System.Drawing.Point(0, 0);
            this._detailTitle.Name = "_detailTitle";
            this._detailTitle.Size = new System.Drawing.Size(300, 23);
            this._detailTitle.TabIndex = 1;
            this._detailTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ClaimTransactionsFooterControl
            // 
            this.Controls.Add(this._detailTitle);
            this.Controls.Add(this._txtDetailDescription);
            this.Name = "ClaimTransactionsFooterControl";
            this.Size = new System.Drawing.Size(300, 144);
            this.ResumeLayout(false);

        }

        private void _txtDetailDescription_ReadOnlyChanged(object sender, EventArgs e)
        {
            // Forces ReadOnly back to true after any change. Setting it to true when it is already
            // true changes nothing and raises no further event, so this does not recurse.
            _txtDetailDescription.ReadOnly = true;
        }
    }
}
