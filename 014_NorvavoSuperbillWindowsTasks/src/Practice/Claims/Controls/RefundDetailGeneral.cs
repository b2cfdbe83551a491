/*
 * A user control for a refund's general details: recipient type and payment source, issue date and
 * refund method, status and reference number, a memo, and a payments grid with add and delete
 * buttons and a total label. The constructor runs the designer setup, then places a new read-only
 * grid in the payments panel. Each resize splits the header width into thirds across three field
 * panels, with a memo panel spanning two thirds. Source-button clicks, double-clicks on the source
 * link and its delete action are raised again as the control's own events, with the control as
 * sender.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class RefundDetailGeneral : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// InitializeComponent does not create this grid, so it stays null until the constructor
        /// assigns it afterwards.
        /// </summary>
        internal Norvavo.Superbill.Windows.UI.Controls.GroupingGridWithID PaymentsGrid;
        internal Norvavo.Windows.Forms.LinkEditDeletable PaymentSource;
        internal Norvavo.Windows.Forms.DatePicker PostingDate;
        internal System.Windows.Forms.TextBox RefNumber;
        internal System.Windows.Forms.TextBox Memo;
        private System.Windows.Forms.Label _refNumber;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox PmtMethod;
        private System.Windows.Forms.Label _memo;
        private System.Windows.Forms.Label _pmtMethod;
        internal System.Windows.Forms.Button PaymentSourceButton;
        internal System.Windows.Forms.Label OtherLabel;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox RecipientType;
        private System.Windows.Forms.Label _recipientType;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox RefundStatus;
        private System.Windows.Forms.Label _status;
        private System.Windows.Forms.Panel paymentsPanel;
        internal System.Windows.Forms.Button AddPaymentButton;
        internal System.Windows.Forms.Button RemovePaymentButton;
        internal System.Windows.Forms.Label TotalRefundAmountLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label _postingDate;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelMiddle;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Panel panelMemo;

        public RefundDetailGeneral()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            
            // replace the PaymentsGrid
            this.PaymentsGrid = new Norvavo.Superbill.Windows.UI.Controls.GroupingGridWithID();
            // Fill docking makes the grid follow the anchored payments panel's size, so the
            // Location and Size below only matter until the first layout.
            this.PaymentsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PaymentsGrid.DataSource = null;
            this.PaymentsGrid.Location = new System.Drawing.Point(0, 0);
            this.PaymentsGrid.TabIndex = 9;
            this.PaymentsGrid.TabStop = true;
            this.PaymentsGrid.Name = "PaymentsGrid";
            this.PaymentsGrid.ReadOnly = true;
            this.PaymentsGrid.Size = new System.Drawing.Size(784, 414);

            this.paymentsPanel.Controls.Add(this.PaymentsGrid);
        }

        /// <summary>
        /// Panels are resized before the base call raises Resize, so handlers of that event already
        /// see the new panel widths.
        /// </summary>
        protected override void OnResize(EventArgs e)
		{
            ResizePanels();

            base.OnResize(e);
        }

        private void ResizePanels()
        {
            // Layout is suspended so the seven bound changes below cause one layout pass at
            // ResumeLayout(true) instead of one each.
            this.SuspendLayout();

            // Five pixels are held back. At the designer width of 794, usable is 789 and a third
            // is 263, giving left 0–263, middle 263–526, right 526–789, the same as the designer
            // bounds.
            int usableWidth = this.Width - 5;

            this.panelLeft.Width = usableWidth / 3;
            this.panelMiddle.Left = usableWidth / 3;
            this.panelMiddle.Width = usableWidth / 3;
            this.panelMemo.Left = usableWidth / 3;
            // The memo panel sits under the middle and right panels, so it takes two thirds (526
            // at the designer width).
            this.panelMemo.Width = (usableWidth / 3) * 2;
            this.panelRight.Left = (usableWidth / 3) * 2;
            this.panelRight.Width = usableWidth / 3;

            this.ResumeLayout(true);
        }

        private void InitializeComponent()
        {
            this.PaymentSource = new Norvavo.Windows.Forms.LinkEditDeletable();
            this.PostingDate = new Norvavo.Windows.Forms.DatePicker();
            this.RefNumber = new System.Windows.Forms.TextBox();
            this.Memo = new System.Windows.Forms.TextBox();
            this._refNumber = new System.Windows.Forms.Label();
            this.PmtMethod = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._postingDate = new System.Windows.Forms.Label();
            this._memo = new System.Windows.Forms.Label();
            this._pmtMethod = new System.Windows.Forms.Label();
            this.RecipientType = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.PaymentSourceButton = new System.Windows.Forms.Button();
            this._recipientType = new System.Windows.Forms.Label();
            this.OtherLabel = new System.Windows.Forms.Label();
            this.RefundStatus = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this._status = new System.Windows.Forms.Label();
            this.paymentsPanel = new System.Windows.Forms.Panel();
            this.AddPaymentButton = new System.Windows.Forms.Button();
            this.RemovePaymentButton = new System.Windows.Forms.Button();
            this.TotalRefundAmountLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelMemo = new System.Windows.Forms.Panel();
            this.panelLeft.SuspendLayout();
            this.panelMiddle.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelMemo.SuspendLayout();
            this.SuspendLayout();
            // 
            // PaymentSource
            // 
            this.PaymentSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PaymentSource.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PaymentSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Regular | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PaymentSource.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.PaymentSource.HighlightText = true;
            this.PaymentSource.LinkText = "";
            this.PaymentSource.Location = new System.Drawing.Point(95, 31);
            this.PaymentSource.Name = "PaymentSource";
            this.PaymentSource.ReadOnly = true;
            this.PaymentSource.Size = new System.Drawing.Size(168, 20);
            this.PaymentSource.TabIndex = 2;
            this.PaymentSource.DoubleClicked += new System.EventHandler(this.PaymentSource_DoubleClicked);
			this.PaymentSource.DeleteEvent += new System.EventHandler(this.PaymentSource_Clear);
            // 
            // PostingDate
            // 
            this.PostingDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PostingDate.Drop = false;
            this.PostingDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.PostingDate.Location = new System.Drawing.Point(94, 5);
            this.PostingDate.MaxLength = 32767;
            this.PostingDate.Name = "PostingDate";
            this.PostingDate.NoneAllowed = true;
            this.PostingDate.ObjectValue = new System.DateTime(2003, 11, 18, 0, 0, 0, 0);
            this.PostingDate.Size = new System.Drawing.Size(169, 20);
            this.PostingDate.TabIndex = 3;
            // 
            // RefNumber
            // 
            this.RefNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RefNumber.Location = new System.Drawing.Point(50, 31);
            this.RefNumber.Name = "RefNumber";
            this.RefNumber.Size = new System.Drawing.Size(213, 20);
            this.RefNumber.TabIndex = 7;
            // 
            // Memo
            // 
            this.Memo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Memo.Location = new System.Drawing.Point(94, 0);
            this.Memo.Name = "Memo";
            this.Memo.Size = new System.Drawing.Size(432, 20);
            this.Memo.TabIndex = 5;
            // 
            // _refNumber
            // 
            this._refNumber.Location = new System.Drawing.Point(5, 34);
            this._refNumber.Name = "_refNumber";
            this._refNumber.Size = new System.Drawing.Size(45, 15);
            this._refNumber.TabIndex = 43;
            this._refNumber.Text = "Ref. #:";
            this._refNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PmtMethod
            // 
            this.PmtMethod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PmtMethod.Location = new System.Drawing.Point(94, 30);
            this.PmtMethod.Name = "PmtMethod";
            this.PmtMethod.Size = new System.Drawing.Size(169, 21);
            this.PmtMethod.TabIndex = 4;
            // 
            // _postingDate
            // 
            this._postingDate.Location = new System.Drawing.Point(5, 8);
            this._postingDate.Name = "_postingDate";
            this._postingDate.Size = new System.Drawing.Size(80, 15);
            this._postingDate.TabIndex = 42;
            this._postingDate.Text = "Issue Date:";
            this._postingDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _memo
            // 
            this._memo.Location = new System.Drawing.Point(5, 3);
            this._memo.Name = "_memo";
            this._memo.Size = new System.Drawing.Size(80, 15);
            this._memo.TabIndex = 41;
            this._memo.Text = "Memo:";
            this._memo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _pmtMethod
            // 
            this._pmtMethod.Location = new System.Drawing.Point(5, 33);
            this._pmtMethod.Name = "_pmtMethod";
            this._pmtMethod.Size = new System.Drawing.Size(90, 15);
            this._pmtMethod.TabIndex = 40;
            this._pmtMethod.Text = "Refund Method:";
            this._pmtMethod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RecipientType
            // 
            this.RecipientType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RecipientType.Location = new System.Drawing.Point(95, 5);
            this.RecipientType.Name = "RecipientType";
            this.RecipientType.Size = new System.Drawing.Size(168, 21);
            this.RecipientType.TabIndex = 0;
            // 
            // PaymentSourceButton
            // 
            this.PaymentSourceButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PaymentSourceButton.Location = new System.Drawing.Point(5, 31);
            this.PaymentSourceButton.Name = "PaymentSourceButton";
            this.PaymentSourceButton.Size = new System.Drawing.Size(80, 23);
            this.PaymentSourceButton.TabIndex = 1;
            this.PaymentSourceButton.Text = "Insurance...";
            this.PaymentSourceButton.Click += new System.EventHandler(this.PaymentSourceButton_Click);
            // 
            // _recipientType
            // 
            this._recipientType.Location = new System.Drawing.Point(5, 8);
            this._recipientType.Name = "_recipientType";
            this._recipientType.Size = new System.Drawing.Size(88, 15);
            this._recipientType.TabIndex = 37;
            this._recipientType.Text = "Recipient Type:";
            this._recipientType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OtherLabel
            // 
            this.OtherLabel.Location = new System.Drawing.Point(3, 29);
            this.OtherLabel.Name = "OtherLabel";
            this.OtherLabel.Size = new System.Drawing.Size(81, 15);
            this.OtherLabel.TabIndex = 45;
            this.OtherLabel.Text = "Other:";
            this.OtherLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.OtherLabel.Visible = false;
            // 
            // RefundStatus
            // 
            this.RefundStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RefundStatus.Location = new System.Drawing.Point(50, 5);
            this.RefundStatus.Name = "RefundStatus";
            this.RefundStatus.Size = new System.Drawing.Size(213, 21);
            this.RefundStatus.TabIndex = 6;
            // 
            // _status
            // 
            this._status.Location = new System.Drawing.Point(5, 8);
            this._status.Name = "_status";
            this._status.Size = new System.Drawing.Size(45, 15);
            this._status.TabIndex = 48;
            this._status.Text = "Status:";
            this._status.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // paymentsPanel
            // 
            this.paymentsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.paymentsPanel.Location = new System.Drawing.Point(5, 81);
            this.paymentsPanel.Name = "paymentsPanel";
            this.paymentsPanel.Size = new System.Drawing.Size(784, 414);
            this.paymentsPanel.TabIndex = 8;
            // 
            // AddPaymentButton
            // 
            this.AddPaymentButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.AddPaymentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddPaymentButton.Location = new System.Drawing.Point(5, 500);
            this.AddPaymentButton.Name = "AddPaymentButton";
            this.AddPaymentButton.Size = new System.Drawing.Size(75, 23);
            this.AddPaymentButton.TabIndex = 9;
            this.AddPaymentButton.Text = "Add...";
            // 
            // RemovePaymentButton
            // 
            this.RemovePaymentButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.RemovePaymentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RemovePaymentButton.Location = new System.Drawing.Point(90, 500);
            this.RemovePaymentButton.Name = "RemovePaymentButton";
            this.RemovePaymentButton.Size = new System.Drawing.Size(75, 23);
            this.RemovePaymentButton.TabIndex = 10;
            this.RemovePaymentButton.Text = "Delete";
            // 
            // TotalRefundAmountLabel
            // 
            this.TotalRefundAmountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.TotalRefundAmountLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TotalRefundAmountLabel.Location = new System.Drawing.Point(722, 508);
            this.TotalRefundAmountLabel.Name = "TotalRefundAmountLabel";
            this.TotalRefundAmountLabel.Size = new System.Drawing.Size(64, 15);
            this.TotalRefundAmountLabel.TabIndex = 52;
            this.TotalRefundAmountLabel.Text = "$250.00";
            this.TotalRefundAmountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(609, 508);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 15);
            this.label2.TabIndex = 53;
            this.label2.Text = "Total Refund Amount:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this._recipientType);
            this.panelLeft.Controls.Add(this.RecipientType);
            this.panelLeft.Controls.Add(this.PaymentSourceButton);
            this.panelLeft.Controls.Add(this.PaymentSource);
            this.panelLeft.Controls.Add(this.OtherLabel);
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(263, 56);
            this.panelLeft.TabIndex = 0;
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.PmtMethod);
            this.panelMiddle.Controls.Add(this._postingDate);
            this.panelMiddle.Controls.Add(this.PostingDate);
            this.panelMiddle.Controls.Add(this._pmtMethod);
            this.panelMiddle.Location = new System.Drawing.Point(263, 0);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Size = new System.Drawing.Size(263, 56);
            this.panelMiddle.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this._status);
            this.panelRight.Controls.Add(this.RefundStatus);
            this.panelRight.Controls.Add(this._refNumber);
            this.panelRight.Controls.Add(this.RefNumber);
            this.panelRight.Location = new System.Drawing.Point(526, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(263, 56);
            this.panelRight.TabIndex = 3;
            // 
            // panelMemo
            // 
            this.panelMemo.Controls.Add(this._memo);
            this.panelMemo.Controls.Add(this.Memo);
            this.panelMemo.Location = new System.Drawing.Point(263, 56);
            this.panelMemo.Name = "panelMemo";
            this.panelMemo.Size = new System.Drawing.Size(526, 25);
            this.panelMemo.TabIndex = 2;
            // 
            // RefundDetailGeneral
            // 
            this.Controls.Add(this.panelMemo);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelMiddle);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.TotalRefundAmountLabel);
            this.Controls.Add(this.RemovePaymentButton);
            this.Controls.Add(this.AddPaymentButton);
            this.Controls.Add(this.paymentsPanel);
            this.Name = "RefundDetailGeneral";
            this.Size = new System.Drawing.Size(794, 528);
            this.panelLeft.ResumeLayout(false);
            this.panelMiddle.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            this.panelMemo.ResumeLayout(false);
            this.panelMemo.PerformLayout();
            this.ResumeLayout(false);
        }


        #region Event Handling

        /// <summary>
        /// Backing delegate for the explicit add/remove accessors; it is null while nothing is
        /// subscribed.
        /// </summary>
        private EventHandler ClearPaymentSourceEventHandler;
        public event EventHandler ClearPaymentSource
        {
            add { ClearPaymentSourceEventHandler += value; }
            remove { ClearPaymentSourceEventHandler -= value; }
        }

        private EventHandler ShowPaymentSourceDetailsEventHandler;
        public event EventHandler ShowPaymentSourceDetails
        {
            add { this.ShowPaymentSourceDetailsEventHandler += value; }
            remove { this.ShowPaymentSourceDetailsEventHandler -= value; }
        }

        private EventHandler SelectPaymentSourceEventHandler;
        public event EventHandler SelectPaymentSource
        {
            add { this.SelectPaymentSourceEventHandler += value; }
            remove { this.SelectPaymentSourceEventHandler -= value; }
        }
        #endregion


        #region event handlers

        /// <summary>
        /// Wired to PaymentSourceButton.Click; the null check skips the call when nobody
        /// subscribed.
        /// </summary>
        private void PaymentSourceButton_Click(object sender, System.EventArgs e)
        {
            if (this.SelectPaymentSourceEventHandler != null)
            {
                this.SelectPaymentSourceEventHandler(this, EventArgs.Empty);
            }
        }

		/// <summary>
		/// Wired to PaymentSource.DeleteEvent and raised as ClearPaymentSource.
		/// </summary>
		private void PaymentSource_Clear(object sender, System.EventArgs e)
		{
			if (this.ClearPaymentSourceEventHandler != null)
			{
				this.ClearPaymentSourceEventHandler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Wired to PaymentSource.DoubleClicked and raised as ShowPaymentSourceDetails.
		/// </summary>
		private void PaymentSource_DoubleClicked(object sender, EventArgs e)
		{
			if (this.ShowPaymentSourceDetailsEventHandler != null)
				this.ShowPaymentSourceDetailsEventHandler(this, EventArgs.Empty);
		}

		#endregion
    }
}
