/*
 * A WinForms user control that lays out a payment entry form: batch, post date, payer,
 * appointment, category, method, reference and amount fields on the left, a summary of applied
 * amounts on the right, and a notes box below. InitializeComponent builds the controls and docks
 * the panels. OnResize keeps the two top columns equal in width. Edits to the notes box refresh a
 * remaining-characters label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    public class ReceivePaymentGeneralNew : UserControl
    {
		/// <summary>
		/// Sets the notes box's MaxLength. lblCharactersLeft starts with the fixed text for 1000,
		/// so a new value shows only after the first edit.
		/// </summary>
		private const int PaymentNotesTextBoxMaxLength = 1000;
		private IContainer components;
        private Panel RightPanel;
        internal Label UnappliedPaymentAmountLabel;
        private Label label19;
        internal Label RefundAmountLabel;
        private Label label17;
        internal Label AdjustmentAmountLabel;
        private Label label15;
        internal Label CapitatedPaymentAmountLabel;
        private Label label13;
        internal Label ChargePaymentAmountLabel;
        private Label label11;
        internal Label TotalPaymentAmountLabel;
        private Label label9;
        private Label label8;
        private Label SummarySeparator;
        public TextBox PaymentNotesTextBox;
        private Label label7;
        private Label label12;
        public Button ProcessButton;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox PaymentCategory;
        internal Label PaymentCategoryLabel;
        internal Button AppointmentButton;
        internal Norvavo.Windows.Forms.LinkEditDeletable AppointmentLookupBox;
        internal DateEditEx AdjudicationDatePicker;
        internal Label label10;
        internal DateEditEx PostingDatePicker;
        public Button ApplyPaymentButton;
        public TextBox PaymentAmountTextBox;
        public Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox PaymentMethodComboBox;
        private Label label5;
        public TextBox RefNumberTextBox;
        public Button SelectPayerButton;
        public Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox PayerTypeComboBox;
        private Label label3;
        private Label label2;
        public TextBox BatchNumberTextBox;
        private Label label1;
        internal Label OtherLabel;
        internal Norvavo.Windows.Forms.LookupBox PayerLookupBox;
        internal TextBox OtherPayerTextBox;
        internal LinkLabel AuthorizationEdit;
        internal Panel LeftPanel;
        internal Panel BottomPanel;
        internal Label AmountLabel;
        internal Label ReferenceLabel;
        internal Panel TopPanel;
        protected internal Label AuthorizationLabel;
        private Label lblCharactersLeft;

        public ReceivePaymentGeneralNew()
        {
            InitializeComponent();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // RightPanel docks Fill, so halving LeftPanel splits the top area evenly; an 800-wide
            // TopPanel gives 400 to each side.
            this.LeftPanel.Width = TopPanel.Width / 2;
        }

        protected void OnKeyPressPaymentNotesTextBox(object sender, EventArgs e)
        {
            // This runs on TextChanged, so typing, pasting and deleting all update the count. For
            // example, 1000 minus 250 typed characters shows "750 characters left".
            int remainingChars = this.PaymentNotesTextBox.MaxLength - this.PaymentNotesTextBox.Text.Length;
            lblCharactersLeft.Text = remainingChars.ToString() + " characters left";
        }

        protected override void Dispose(bool disposing)
        {
            // Child components are disposed only when disposing is true; the base class is always
            // called afterward.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TopPanel = new System.Windows.Forms.Panel();
            this.RightPanel = new System.Windows.Forms.Panel();
            this.UnappliedPaymentAmountLabel = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.RefundAmountLabel = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.AdjustmentAmountLabel = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.CapitatedPaymentAmountLabel = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.ChargePaymentAmountLabel = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.TotalPaymentAmountLabel = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.SummarySeparator = new System.Windows.Forms.Label();
            this.LeftPanel = new System.Windows.Forms.Panel();
            this.AuthorizationEdit = new System.Windows.Forms.LinkLabel();
            this.ProcessButton = new System.Windows.Forms.Button();
            this.PaymentCategory = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.PaymentCategoryLabel = new System.Windows.Forms.Label();
            this.AppointmentButton = new System.Windows.Forms.Button();
            this.AppointmentLookupBox = new Norvavo.Windows.Forms.LinkEditDeletable();
            this.AdjudicationDatePicker = new Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.DateEditEx();
            this.label10 = new System.Windows.Forms.Label();
            this.PostingDatePicker = new Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.DateEditEx();
            this.ApplyPaymentButton = new System.Windows.Forms.Button();
            this.PaymentAmountTextBox = new System.Windows.Forms.TextBox();
            this.AmountLabel = new System.Windows.Forms.Label();
            this.PaymentMethodComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.RefNumberTextBox = new System.Windows.Forms.TextBox();
            this.ReferenceLabel = new System.Windows.Forms.Label();
            this.SelectPayerButton = new System.Windows.Forms.Button();
            this.PayerTypeComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.BatchNumberTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.OtherLabel = new System.Windows.Forms.Label();
            this.PayerLookupBox = new Norvavo.Windows.Forms.LookupBox();
            this.OtherPayerTextBox = new System.Windows.Forms.TextBox();
            this.BottomPanel = new System.Windows.Forms.Panel();
            this.PaymentNotesTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.AuthorizationLabel = new System.Windows.Forms.Label();
            this.lblCharactersLeft = new System.Windows.Forms.Label();
            this.TopPanel.SuspendLayout();
            this.RightPanel.SuspendLayout();
            this.LeftPanel.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.RightPanel);
            this.TopPanel.Controls.Add(this.LeftPanel);
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopPanel.Location = new System.Drawing.Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(800, 232);
            this.TopPanel.TabIndex = 0;
            // 
            // RightPanel
            // 
            this.RightPanel.Controls.Add(this.UnappliedPaymentAmountLabel);
            this.RightPanel.Controls.Add(this.label19);
            this.RightPanel.Controls.Add(this.RefundAmountLabel);
            this.RightPanel.Controls.Add(this.label17);
            this.RightPanel.Controls.Add(this.AdjustmentAmountLabel);
            this.RightPanel.Controls.Add(this.label15);
            this.RightPanel.Controls.Add(this.CapitatedPaymentAmountLabel);
            this.RightPanel.Controls.Add(this.label13);
            this.RightPanel.Controls.Add(this.ChargePaymentAmountLabel);
            this.RightPanel.Controls.Add(this.label11);
            this.RightPanel.Controls.Add(this.TotalPaymentAmountLabel);
            this.RightPanel.Controls.Add(this.label9);
            this.RightPanel.Controls.Add(this.label8);
            this.RightPanel.Controls.Add(this.SummarySeparator);
            this.RightPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RightPanel.Location = new System.Drawing.Point(400, 0);
            this.RightPanel.Margin = new System.Windows.Forms.Padding(0);
            this.RightPanel.Name = "RightPanel";
            this.RightPanel.Size = new System.Drawing.Size(400, 232);
            this.RightPanel.TabIndex = 3;
            // 
            // UnappliedPaymentAmountLabel
            // 
            this.UnappliedPaymentAmountLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.UnappliedPaymentAmountLabel.Location = new System.Drawing.Point(295, 156);
            this.UnappliedPaymentAmountLabel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.UnappliedPaymentAmountLabel.Name = "UnappliedPaymentAmountLabel";
            this.UnappliedPaymentAmountLabel.Size = new System.Drawing.Size(100, 21);
            this.UnappliedPaymentAmountLabel.TabIndex = 14;
            this.UnappliedPaymentAmountLabel.Text = "$9,999,999.99";
            this.UnappliedPaymentAmountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(5, 156);
            this.label19.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(200, 21);
            this.label19.TabIndex = 13;
            this.label19.Text = "Unapplied Amount:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RefundAmountLabel
            // 
            this.RefundAmountLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.RefundAmountLabel.Location = new System.Drawing.Point(295, 130);
            this.RefundAmountLabel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.RefundAmountLabel.Name = "RefundAmountLabel";
            this.RefundAmountLabel.Size = new System.Drawing.Size(100, 21);
            this.RefundAmountLabel.TabIndex = 12;
            this.RefundAmountLabel.Text = "$9,999,999.99";
            this.RefundAmountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(5, 130);
            this.label17.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(200, 21);
            this.label17.TabIndex = 11;
            this.label17.Text = "Refunds from Payment:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AdjustmentAmountLabel
            // 
            this.AdjustmentAmountLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.AdjustmentAmountLabel.Location = new System.Drawing.Point(295, 105);
            this.AdjustmentAmountLabel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.AdjustmentAmountLabel.Name = "AdjustmentAmountLabel";
            this.AdjustmentAmountLabel.Size = new System.Drawing.Size(100, 21);
            this.AdjustmentAmountLabel.TabIndex = 10;
            this.AdjustmentAmountLabel.Text = "$9,999,999.99";
            this.AdjustmentAmountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(5, 105);
            this.label15.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(200, 21);
            this.label15.TabIndex = 9;
            this.label15.Text = "Adjustments Related to Payment:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CapitatedPaymentAmountLabel
            // 
            this.CapitatedPaymentAmountLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.CapitatedPaymentAmountLabel.Location = new System.Drawing.Point(295, 80);
            this.CapitatedPaymentAmountLabel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.CapitatedPaymentAmountLabel.Name = "CapitatedPaymentAmountLabel";
            this.CapitatedPaymentAmountLabel.Size = new System.Drawing.Size(100, 21);
            this.CapitatedPaymentAmountLabel.TabIndex = 8;
            this.CapitatedPaymentAmountLabel.Text = "$9,999,999.99";
            this.CapitatedPaymentAmountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(5, 80);
            this.label13.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(200, 21);
            this.label13.TabIndex = 7;
            this.label13.Text = "Payment Applied to Capitated:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ChargePaymentAmountLabel
            // 
            this.ChargePaymentAmountLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.ChargePaymentAmountLabel.Location = new System.Drawing.Point(295, 54);
            this.ChargePaymentAmountLabel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.ChargePaymentAmountLabel.Name = "ChargePaymentAmountLabel";
            this.ChargePaymentAmountLabel.Size = new System.Drawing.Size(100, 21);
            this.ChargePaymentAmountLabel.TabIndex = 6;
            this.ChargePaymentAmountLabel.Text = "$9,999,999.99";
            this.ChargePaymentAmountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(5, 54);
            this.label11.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(200, 21);
            this.label11.TabIndex = 5;
            this.label11.Text = "Payment Applied to Charges:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TotalPaymentAmountLabel
            // 
            this.TotalPaymentAmountLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.TotalPaymentAmountLabel.Location = new System.Drawing.Point(295, 29);
            this.TotalPaymentAmountLabel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.TotalPaymentAmountLabel.Name = "TotalPaymentAmountLabel";
            this.TotalPaymentAmountLabel.Size = new System.Drawing.Size(100, 21);
            this.TotalPaymentAmountLabel.TabIndex = 4;
            this.TotalPaymentAmountLabel.Text = "$9,999,999.99";
            this.TotalPaymentAmountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(5, 29);
            this.label9.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(200, 21);
            this.label9.TabIndex = 3;
            this.label9.Text = "Total Amount:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(5, 8);
            this.label8.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(50, 13);
            this.label8.TabIndex = 1;
            this.label8.Text = "Summary";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SummarySeparator
            // 
            this.SummarySeparator.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.SummarySeparator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SummarySeparator.Location = new System.Drawing.Point(8, 14);
            this.SummarySeparator.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.SummarySeparator.Name = "SummarySeparator";
            this.SummarySeparator.Size = new System.Drawing.Size(387, 1);
            this.SummarySeparator.TabIndex = 2;
            this.SummarySeparator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LeftPanel
            // 
            this.LeftPanel.Controls.Add(this.AuthorizationLabel);
            this.LeftPanel.Controls.Add(this.AuthorizationEdit);
            this.LeftPanel.Controls.Add(this.ProcessButton);
            this.LeftPanel.Controls.Add(this.PaymentCategory);
            this.LeftPanel.Controls.Add(this.PaymentCategoryLabel);
            this.LeftPanel.Controls.Add(this.AppointmentButton);
            this.LeftPanel.Controls.Add(this.AppointmentLookupBox);
            this.LeftPanel.Controls.Add(this.AdjudicationDatePicker);
            this.LeftPanel.Controls.Add(this.label10);
            this.LeftPanel.Controls.Add(this.PostingDatePicker);
            this.LeftPanel.Controls.Add(this.ApplyPaymentButton);
            this.LeftPanel.Controls.Add(this.PaymentAmountTextBox);
            this.LeftPanel.Controls.Add(this.AmountLabel);
            this.LeftPanel.Controls.Add(this.PaymentMethodComboBox);
            this.LeftPanel.Controls.Add(this.label5);
            this.LeftPanel.Controls.Add(this.RefNumberTextBox);
            this.LeftPanel.Controls.Add(this.ReferenceLabel);
            this.LeftPanel.Controls.Add(this.SelectPayerButton);
            this.LeftPanel.Controls.Add(this.PayerTypeComboBox);
            this.LeftPanel.Controls.Add(this.label3);
            this.LeftPanel.Controls.Add(this.label2);
            this.LeftPanel.Controls.Add(this.BatchNumberTextBox);
            this.LeftPanel.Controls.Add(this.label1);
            this.LeftPanel.Controls.Add(this.OtherLabel);
            this.LeftPanel.Controls.Add(this.PayerLookupBox);
            this.LeftPanel.Controls.Add(this.OtherPayerTextBox);
            this.LeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftPanel.Location = new System.Drawing.Point(0, 0);
            this.LeftPanel.Margin = new System.Windows.Forms.Padding(0);
            this.LeftPanel.Name = "LeftPanel";
            this.LeftPanel.Size = new System.Drawing.Size(400, 232);
            this.LeftPanel.TabIndex = 2;
            // 
            // AuthorizationEdit
            // 
            this.AuthorizationEdit.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.AuthorizationEdit.AutoSize = true;
            this.AuthorizationEdit.Location = new System.Drawing.Point(113, 181);
            this.AuthorizationEdit.Name = "AuthorizationEdit";
            this.AuthorizationEdit.Size = new System.Drawing.Size(68, 13);
            this.AuthorizationEdit.TabIndex = 22;
            this.AuthorizationEdit.TabStop = true;
            this.AuthorizationEdit.Text = "Authorization";
            // 
            // ProcessButton
            // 
            this.ProcessButton.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.ProcessButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ProcessButton.Location = new System.Drawing.Point(116, 199);
            this.ProcessButton.Margin = new System.Windows.Forms.Padding(5);
            this.ProcessButton.Name = "ProcessButton";
            this.ProcessButton.Size = new System.Drawing.Size(225, 23);
            this.ProcessButton.TabIndex = 16;
            this.ProcessButton.Text = "Process...";
            this.ProcessButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ProcessButton.UseVisualStyleBackColor = true;
            // 
            // PaymentCategory
            // 
            this.PaymentCategory.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.PaymentCategory.Location = new System.Drawing.Point(115, 131);
            this.PaymentCategory.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.PaymentCategory.Name = "PaymentCategory";
            this.PaymentCategory.Size = new System.Drawing.Size(280, 21);
            this.PaymentCategory.TabIndex = 13;
            // 
            // PaymentCategoryLabel
            // 
            this.PaymentCategoryLabel.Location = new System.Drawing.Point(5, 130);
            this.PaymentCategoryLabel.Name = "PaymentCategoryLabel";
            this.PaymentCategoryLabel.Size = new System.Drawing.Size(100, 20);
            this.PaymentCategoryLabel.TabIndex = 12;
            this.PaymentCategoryLabel.Text = "Category:";
            this.PaymentCategoryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // AppointmentButton
            // 
            this.AppointmentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AppointmentButton.Location = new System.Drawing.Point(8, 104);
            this.AppointmentButton.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.AppointmentButton.Name = "AppointmentButton";
            this.AppointmentButton.Size = new System.Drawing.Size(97, 21);
            this.AppointmentButton.TabIndex = 10;
            this.AppointmentButton.Text = "Appointment...";
            this.AppointmentButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.AppointmentButton.UseVisualStyleBackColor = true;
            // 
            // AppointmentLookupBox
            // 
            this.AppointmentLookupBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.AppointmentLookupBox.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.AppointmentLookupBox.HighlightText = true;
            this.AppointmentLookupBox.LinkText = "";
            this.AppointmentLookupBox.Location = new System.Drawing.Point(115, 105);
            this.AppointmentLookupBox.Name = "AppointmentLookupBox";
            this.AppointmentLookupBox.ReadOnly = true;
            this.AppointmentLookupBox.Size = new System.Drawing.Size(280, 20);
            this.AppointmentLookupBox.TabIndex = 11;
            // 
            // AdjudicationDatePicker
            // 
            this.AdjudicationDatePicker.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.AdjudicationDatePicker.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.AdjudicationDatePicker.Location = new System.Drawing.Point(115, 105);
            this.AdjudicationDatePicker.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.AdjudicationDatePicker.Name = "AdjudicationDatePicker";
            this.AdjudicationDatePicker.Properties.NullDate = DateTime.Now;
            this.AdjudicationDatePicker.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.AdjudicationDatePicker.Properties.NullText = "None";
            this.AdjudicationDatePicker.Properties.MinValue = new DateTime(2003, 11, 18, 0, 0, 0, 0);
            this.AdjudicationDatePicker.Size = new System.Drawing.Size(280, 20);
            this.AdjudicationDatePicker.TabIndex = 9;
            this.AdjudicationDatePicker.Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Optimistic;
            this.AdjudicationDatePicker.Properties.Mask.EditMask = "(0?[1-9]|1[012])/([012]?[1-9]|[123]0|31)/([123][0-9])?[0-9][0-9]";
            this.AdjudicationDatePicker.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(5, 104);
            this.label10.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(100, 21);
            this.label10.TabIndex = 9;
            this.label10.Text = "Adjudication Date:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PostingDatePicker
            // 
            this.PostingDatePicker.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.PostingDatePicker.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.PostingDatePicker.Location = new System.Drawing.Point(115, 30);
            this.PostingDatePicker.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.PostingDatePicker.Name = "PostingDatePicker";
            this.PostingDatePicker.Properties.NullDate = DateTime.Now;
            this.PostingDatePicker.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.PostingDatePicker.Properties.MinValue = new DateTime(2003, 11, 18, 0, 0, 0, 0);
            this.PostingDatePicker.Properties.MaxValue = DateTime.Now;
            this.PostingDatePicker.Size = new System.Drawing.Size(280, 20);
            this.PostingDatePicker.TabIndex = 3;
            this.PostingDatePicker.Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Optimistic;
            this.PostingDatePicker.Properties.Mask.EditMask = "(0?[1-9]|1[012])/([012]?[1-9]|[123]0|31)/([123][0-9])?[0-9][0-9]";
            this.PostingDatePicker.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            // 
            // ApplyPaymentButton
            // 
            this.ApplyPaymentButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.ApplyPaymentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ApplyPaymentButton.Location = new System.Drawing.Point(314, 208);
            this.ApplyPaymentButton.Margin = new System.Windows.Forms.Padding(5);
            this.ApplyPaymentButton.Name = "ApplyPaymentButton";
            this.ApplyPaymentButton.Size = new System.Drawing.Size(81, 23);
            this.ApplyPaymentButton.TabIndex = 20;
            this.ApplyPaymentButton.Text = "Apply Now...";
            this.ApplyPaymentButton.UseVisualStyleBackColor = true;
            // 
            // PaymentAmountTextBox
            // 
            this.PaymentAmountTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.PaymentAmountTextBox.Location = new System.Drawing.Point(115, 208);
            this.PaymentAmountTextBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.PaymentAmountTextBox.Name = "PaymentAmountTextBox";
            this.PaymentAmountTextBox.Size = new System.Drawing.Size(189, 20);
            this.PaymentAmountTextBox.TabIndex = 19;
            // 
            // AmountLabel
            // 
            this.AmountLabel.Location = new System.Drawing.Point(5, 206);
            this.AmountLabel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.AmountLabel.Name = "AmountLabel";
            this.AmountLabel.Size = new System.Drawing.Size(100, 21);
            this.AmountLabel.TabIndex = 18;
            this.AmountLabel.Text = "Amount:";
            this.AmountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PaymentMethodComboBox
            // 
            this.PaymentMethodComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.PaymentMethodComboBox.FormattingEnabled = true;
            this.PaymentMethodComboBox.Location = new System.Drawing.Point(115, 156);
            this.PaymentMethodComboBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.PaymentMethodComboBox.Name = "PaymentMethodComboBox";
            this.PaymentMethodComboBox.Size = new System.Drawing.Size(280, 21);
            this.PaymentMethodComboBox.TabIndex = 15;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(5, 155);
            this.label5.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 21);
            this.label5.TabIndex = 14;
            this.label5.Text = "Method:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RefNumberTextBox
            // 
            this.RefNumberTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.RefNumberTextBox.Location = new System.Drawing.Point(115, 182);
            this.RefNumberTextBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.RefNumberTextBox.MaxLength = 30;
            this.RefNumberTextBox.Name = "RefNumberTextBox";
            this.RefNumberTextBox.Size = new System.Drawing.Size(280, 20);
            this.RefNumberTextBox.TabIndex = 18;
            // 
            // ReferenceLabel
            // 
            this.ReferenceLabel.Location = new System.Drawing.Point(5, 181);
            this.ReferenceLabel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.ReferenceLabel.Name = "ReferenceLabel";
            this.ReferenceLabel.Size = new System.Drawing.Size(100, 21);
            this.ReferenceLabel.TabIndex = 17;
            this.ReferenceLabel.Text = "Reference #:";
            this.ReferenceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SelectPayerButton
            // 
            this.SelectPayerButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SelectPayerButton.Location = new System.Drawing.Point(8, 79);
            this.SelectPayerButton.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.SelectPayerButton.Name = "SelectPayerButton";
            this.SelectPayerButton.Size = new System.Drawing.Size(97, 21);
            this.SelectPayerButton.TabIndex = 7;
            this.SelectPayerButton.Text = "Insurance...";
            this.SelectPayerButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SelectPayerButton.UseVisualStyleBackColor = true;
            // 
            // PayerTypeComboBox
            // 
            this.PayerTypeComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.PayerTypeComboBox.FormattingEnabled = true;
            this.PayerTypeComboBox.Location = new System.Drawing.Point(115, 55);
            this.PayerTypeComboBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.PayerTypeComboBox.Name = "PayerTypeComboBox";
            this.PayerTypeComboBox.Size = new System.Drawing.Size(280, 21);
            this.PayerTypeComboBox.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(5, 54);
            this.label3.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 21);
            this.label3.TabIndex = 4;
            this.label3.Text = "Type:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(5, 29);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 21);
            this.label2.TabIndex = 2;
            this.label2.Text = "Post Date:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BatchNumberTextBox
            // 
            this.BatchNumberTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.BatchNumberTextBox.Location = new System.Drawing.Point(115, 5);
            this.BatchNumberTextBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.BatchNumberTextBox.MaxLength = 50;
            this.BatchNumberTextBox.Name = "BatchNumberTextBox";
            this.BatchNumberTextBox.Size = new System.Drawing.Size(280, 20);
            this.BatchNumberTextBox.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 4);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "Batch #:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OtherLabel
            // 
            this.OtherLabel.Location = new System.Drawing.Point(5, 77);
            this.OtherLabel.Margin = new System.Windows.Forms.Padding(0);
            this.OtherLabel.Name = "OtherLabel";
            this.OtherLabel.Size = new System.Drawing.Size(100, 26);
            this.OtherLabel.TabIndex = 6;
            this.OtherLabel.Text = "Other:";
            this.OtherLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PayerLookupBox
            // 
            this.PayerLookupBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.PayerLookupBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PayerLookupBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PayerLookupBox.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.PayerLookupBox.Location = new System.Drawing.Point(115, 80);
            this.PayerLookupBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.PayerLookupBox.Name = "PayerLookupBox";
            this.PayerLookupBox.ReadOnlyMode = false;
            this.PayerLookupBox.Size = new System.Drawing.Size(280, 20);
            this.PayerLookupBox.TabIndex = 8;
            // 
            // OtherPayerTextBox
            // 
            this.OtherPayerTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.OtherPayerTextBox.Location = new System.Drawing.Point(115, 80);
            this.OtherPayerTextBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.OtherPayerTextBox.Name = "OtherPayerTextBox";
            this.OtherPayerTextBox.Size = new System.Drawing.Size(280, 20);
            this.OtherPayerTextBox.TabIndex = 8;
            // 
            // BottomPanel
            // 
            this.BottomPanel.Controls.Add(this.PaymentNotesTextBox);
            this.BottomPanel.Controls.Add(this.label7);
            this.BottomPanel.Controls.Add(this.label12);
            this.BottomPanel.Controls.Add(this.lblCharactersLeft);
            this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BottomPanel.Location = new System.Drawing.Point(0, 232);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new System.Drawing.Size(800, 368);
            this.BottomPanel.TabIndex = 1;
            // 
            // PaymentNotesTextBox
            // 
            this.PaymentNotesTextBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.PaymentNotesTextBox.Location = new System.Drawing.Point(5, 31);
            this.PaymentNotesTextBox.Margin = new System.Windows.Forms.Padding(5);
            this.PaymentNotesTextBox.Multiline = true;
            this.PaymentNotesTextBox.Name = "PaymentNotesTextBox";
            this.PaymentNotesTextBox.Size = new System.Drawing.Size(790, 312);
            this.PaymentNotesTextBox.TabIndex = 20;
            this.PaymentNotesTextBox.MaxLength = PaymentNotesTextBoxMaxLength;
            this.PaymentNotesTextBox.TextChanged +=
                new EventHandler(OnKeyPressPaymentNotesTextBox);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(5, 5);
            this.label7.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(42, 21);
            this.label7.TabIndex = 19;
            this.label7.Text = "Notes";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.label12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label12.Location = new System.Drawing.Point(8, 15);
            this.label12.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(787, 1);
            this.label12.TabIndex = 21;
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCharactersLeft
            // 
            this.lblCharactersLeft.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.lblCharactersLeft.Location = new System.Drawing.Point(680, 346);
            this.lblCharactersLeft.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.lblCharactersLeft.Name = "lblCharactersLeft";
            this.lblCharactersLeft.Size = new System.Drawing.Size(110, 21);
            this.lblCharactersLeft.TabIndex = 22;
            this.lblCharactersLeft.Text = "1000 characters left";
            this.lblCharactersLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // AuthorizationLabel
            // 
            this.AuthorizationLabel.AutoSize = true;
            this.AuthorizationLabel.Location = new System.Drawing.Point(5, 185);
            this.AuthorizationLabel.Name = "AuthorizationLabel";
            this.AuthorizationLabel.Size = new System.Drawing.Size(71, 13);
            this.AuthorizationLabel.TabIndex = 23;
            this.AuthorizationLabel.Text = "Authorization:";
            // 
            // ReceivePaymentGeneralNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.BottomPanel);
            this.Controls.Add(this.TopPanel);
            this.Name = "ReceivePaymentGeneralNew";
            this.Size = new System.Drawing.Size(800, 600);
            this.TopPanel.ResumeLayout(false);
            this.RightPanel.ResumeLayout(false);
            this.RightPanel.PerformLayout();
            this.LeftPanel.ResumeLayout(false);
            this.LeftPanel.PerformLayout();
            this.BottomPanel.ResumeLayout(false);
            this.BottomPanel.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
