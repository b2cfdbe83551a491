using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public partial class ClaimBrowserTransactionNote
    {
        private System.Windows.Forms.TextBox _txtMemo;
        private System.Windows.Forms.Label _lblMemo;
        private Norvavo.Windows.Forms.DatePicker _dtPostingDate;
        private System.Windows.Forms.Label _lblPostingDate;

        private void InitializeComponent()
        {
            this._txtMemo = new System.Windows.Forms.TextBox();
            this._lblMemo = new System.Windows.Forms.Label();
            this._lblPostingDate = new System.Windows.Forms.Label();
            this._dtPostingDate = new Norvavo.Windows.Forms.DatePicker();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // _txtMemo
            // 
            this._txtMemo.Location = new System.Drawing.Point(412, 8);
            this._txtMemo.Multiline = true;
            this._txtMemo.Name = "_txtMemo";
            this._txtMemo.Size = new System.Drawing.Size(172, 72);
            this._txtMemo.TabIndex = 2;
            // 
            // _lblMemo
            // 
            this._lblMemo.Location = new System.Drawing.Point(304, 8);
            this._lblMemo.Name = "_lblMemo";
            this._lblMemo.Size = new System.Drawing.Size(57, 23);
            this._lblMemo.TabIndex = 17;
            this._lblMemo.Text = "Note:";
            this._lblMemo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lblPostingDate
            // 
            this._lblPostingDate.Location = new System.Drawing.Point(8, 35);
            this._lblPostingDate.Name = "_lblPostingDate";
            this._lblPostingDate.Size = new System.Drawing.Size(100, 15);
            this._lblPostingDate.TabIndex = 15;
            this._lblPostingDate.Text = "Posting Date:";
            this._lblPostingDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _dtPostingDate
            // 
            this._dtPostingDate.Drop = false;
            this._dtPostingDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._dtPostingDate.Location = new System.Drawing.Point(116, 35);
            this._dtPostingDate.MaxLength = 32767;
            this._dtPostingDate.Name = "_dtPostingDate";
            this._dtPostingDate.NoneAllowed = true;
            this._dtPostingDate.ObjectValue = new System.DateTime(2003, 11, 17, 0, 0, 0, 0);
            this._dtPostingDate.Size = new System.Drawing.Size(172, 20);
            this._dtPostingDate.TabIndex = 18;
            // 
            // ClaimBrowserTransactionNote
            // 
            this.Controls.Add(this._dtPostingDate);
            this.Controls.Add(this._txtMemo);
            this.Controls.Add(this._lblMemo);
            this.Controls.Add(this._lblPostingDate);
            this.Name = "ClaimBrowserTransactionNote";
            this.Controls.SetChildIndex(this._lblTransaction, 0);
            this.Controls.SetChildIndex(this._lblPostingDate, 0);
            this.Controls.SetChildIndex(this._lblMemo, 0);
            this.Controls.SetChildIndex(this._txtMemo, 0);
            this.Controls.SetChildIndex(this._dtPostingDate, 0);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
