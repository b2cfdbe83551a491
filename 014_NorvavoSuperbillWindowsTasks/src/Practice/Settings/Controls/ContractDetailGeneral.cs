/*
 * Lays out and validates a panel for editing a contract's general settings: type, name,
 * description, effective dates, claim no-response day limits, anesthesia time increment and notes.
 * The designer code builds a two-column grid of panels over a full-width notes panel. Each
 * SizeChanged event calls ResizePanels to split the current width between the columns. Leaving the
 * name box raises CaptionChanged with the new text. The validation handlers turn negative numbers
 * positive and keep focus in a date picker left empty.
 */
using System;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
	public class ContractDetailGeneral : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel pnlLeftTop;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		internal System.Windows.Forms.TextBox edtDescription;
		internal System.Windows.Forms.TextBox edtName;
		internal Norvavo.Windows.Forms.DatePicker edtEffectiveStart;
		internal Norvavo.Windows.Forms.DatePicker edtEffectiveEnd;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Panel pnlRightTop;
		internal NumericUpDown edtElectronicDays;
		internal NumericUpDown edtPaperDays;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Taken off the control's width before it is halved into the two columns, leaving a small
		/// right margin.
		/// </summary>
		private const int _BORDER_WIDTH_ = 5;
		private Label label18;
		internal RadioButton rbStd;
		internal RadioButton rbSpecific;
		private Panel panelNotes;
		private Panel pnlRightMiddle;
		private Panel pnlLeftMiddle;
		private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription sepTriggers;
		internal TextBox edtNotes;
		private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription sepNotes;
		internal CheckBox cbCapiutated;
		internal NumericUpDown edtAnesthesiaTimeIncrement;
		private Label label5;
		private Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription sepAnesthesia;
		private const string CONTRACT_DATE_REQUIRED = "An 'Effective Start Date' and 'Effective End Date' must be entered.";

		public delegate void CaptionChangedEventHandler(object sender, string newCaption);

		/// <summary>
		/// A public delegate field, not an event, so it stays null until a handler is assigned.
		/// </summary>
		public CaptionChangedEventHandler CaptionChanged;

		public ContractDetailGeneral()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlLeftTop = new System.Windows.Forms.Panel();
			this.rbSpecific = new System.Windows.Forms.RadioButton();
			this.rbStd = new System.Windows.Forms.RadioButton();
			this.label18 = new System.Windows.Forms.Label();
			this.edtDescription = new System.Windows.Forms.TextBox();
			this.edtName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.pnlRightTop = new System.Windows.Forms.Panel();
			this.cbCapiutated = new System.Windows.Forms.CheckBox();
			this.edtEffectiveEnd = new Norvavo.Windows.Forms.DatePicker();
			this.edtEffectiveStart = new Norvavo.Windows.Forms.DatePicker();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.edtElectronicDays = new System.Windows.Forms.NumericUpDown();
			this.edtPaperDays = new System.Windows.Forms.NumericUpDown();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.panelNotes = new System.Windows.Forms.Panel();
			this.sepNotes = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
			this.edtNotes = new System.Windows.Forms.TextBox();
			this.pnlRightMiddle = new System.Windows.Forms.Panel();
			this.edtAnesthesiaTimeIncrement = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.sepAnesthesia = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
			this.sepTriggers = new Norvavo.Windows.UI.Controls.Tasks.SeparatorDescription();
			this.pnlLeftMiddle = new System.Windows.Forms.Panel();
			this.pnlLeftTop.SuspendLayout();
			this.pnlRightTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.edtElectronicDays)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edtPaperDays)).BeginInit();
			this.panelNotes.SuspendLayout();
			this.pnlRightMiddle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.edtAnesthesiaTimeIncrement)).BeginInit();
			this.pnlLeftMiddle.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlLeftTop
			// 
			this.pnlLeftTop.Controls.Add(this.rbSpecific);
			this.pnlLeftTop.Controls.Add(this.rbStd);
			this.pnlLeftTop.Controls.Add(this.label18);
			this.pnlLeftTop.Controls.Add(this.edtDescription);
			this.pnlLeftTop.Controls.Add(this.edtName);
			this.pnlLeftTop.Controls.Add(this.label2);
			this.pnlLeftTop.Controls.Add(this.label1);
			this.pnlLeftTop.Location = new System.Drawing.Point(0, 5);
			this.pnlLeftTop.Name = "pnlLeftTop";
			this.pnlLeftTop.Size = new System.Drawing.Size(410, 100);
			this.pnlLeftTop.TabIndex = 0;
			// 
			// rbSpecific
			// 
			this.rbSpecific.Location = new System.Drawing.Point(218, 0);
			this.rbSpecific.Name = "rbSpecific";
			this.rbSpecific.Size = new System.Drawing.Size(120, 18);
			this.rbSpecific.TabIndex = 2;
			this.rbSpecific.Text = "Insurance Specific";
			// 
			// rbStd
			// 
			this.rbStd.Checked = true;
			this.rbStd.Location = new System.Drawing.Point(90, 0);
			this.rbStd.Name = "rbStd";
			this.rbStd.Size = new System.Drawing.Size(122, 18);
			this.rbStd.TabIndex = 1;
			this.rbStd.TabStop = true;
			this.rbStd.Text = "Practice Standard";
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(5, 0);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(72, 15);
			this.label18.TabIndex = 0;
			this.label18.Text = "Type:";
			this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtDescription
			// 
			this.edtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edtDescription.Location = new System.Drawing.Point(90, 45);
			this.edtDescription.Multiline = true;
			this.edtDescription.Name = "edtDescription";
			this.edtDescription.Size = new System.Drawing.Size(315, 53);
			this.edtDescription.TabIndex = 6;
			// 
			// edtName
			// 
			this.edtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edtName.Location = new System.Drawing.Point(90, 20);
			this.edtName.Name = "edtName";
			this.edtName.Size = new System.Drawing.Size(315, 20);
			this.edtName.TabIndex = 4;
			this.edtName.Leave += new System.EventHandler(this.edtName_Leave);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(5, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 15);
			this.label2.TabIndex = 5;
			this.label2.Text = "Description:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(5, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(78, 15);
			this.label1.TabIndex = 3;
			this.label1.Text = "Name:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlRightTop
			// 
			this.pnlRightTop.Controls.Add(this.cbCapiutated);
			this.pnlRightTop.Controls.Add(this.edtEffectiveEnd);
			this.pnlRightTop.Controls.Add(this.edtEffectiveStart);
			this.pnlRightTop.Controls.Add(this.label3);
			this.pnlRightTop.Controls.Add(this.label4);
			this.pnlRightTop.Location = new System.Drawing.Point(410, 5);
			this.pnlRightTop.Name = "pnlRightTop";
			this.pnlRightTop.Size = new System.Drawing.Size(410, 100);
			this.pnlRightTop.TabIndex = 1;
			// 
			// cbCapiutated
			// 
			this.cbCapiutated.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.cbCapiutated.Enabled = false;
			this.cbCapiutated.Location = new System.Drawing.Point(5, 70);
			this.cbCapiutated.Name = "cbCapiutated";
			this.cbCapiutated.Size = new System.Drawing.Size(121, 18);
			this.cbCapiutated.TabIndex = 4;
			this.cbCapiutated.Text = "Capitated";
			this.cbCapiutated.UseVisualStyleBackColor = true;
			// 
			// edtEffectiveEnd
			// 
			this.edtEffectiveEnd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edtEffectiveEnd.Drop = false;
			this.edtEffectiveEnd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.edtEffectiveEnd.Location = new System.Drawing.Point(112, 45);
			this.edtEffectiveEnd.MaxLength = 32767;
			this.edtEffectiveEnd.Name = "edtEffectiveEnd";
			this.edtEffectiveEnd.NoneAllowed = false;
			this.edtEffectiveEnd.ObjectValue = new System.DateTime(2003, 11, 14, 0, 0, 0, 0);
			this.edtEffectiveEnd.Size = new System.Drawing.Size(298, 20);
			this.edtEffectiveEnd.TabIndex = 3;
			this.edtEffectiveEnd.Validating += new System.ComponentModel.CancelEventHandler(this.edtEffectiveStart_Validating);
			// 
			// edtEffectiveStart
			// 
			this.edtEffectiveStart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edtEffectiveStart.Drop = false;
			this.edtEffectiveStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.edtEffectiveStart.Location = new System.Drawing.Point(112, 20);
			this.edtEffectiveStart.MaxLength = 32767;
			this.edtEffectiveStart.Name = "edtEffectiveStart";
			this.edtEffectiveStart.NoneAllowed = false;
			this.edtEffectiveStart.ObjectValue = new System.DateTime(2003, 11, 14, 0, 0, 0, 0);
			this.edtEffectiveStart.Size = new System.Drawing.Size(298, 20);
			this.edtEffectiveStart.TabIndex = 1;
			this.edtEffectiveStart.Validating += new System.ComponentModel.CancelEventHandler(this.edtEffectiveStart_Validating);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(5, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(107, 15);
			this.label3.TabIndex = 2;
			this.label3.Text = "Effective End Date:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(5, 23);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(107, 15);
			this.label4.TabIndex = 0;
			this.label4.Text = "Effective Start Date:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(299, 49);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(48, 15);
			this.label16.TabIndex = 6;
			this.label16.Text = "days";
			this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// edtElectronicDays
			// 
			this.edtElectronicDays.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtElectronicDays.Location = new System.Drawing.Point(229, 46);
			this.edtElectronicDays.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.edtElectronicDays.Name = "edtElectronicDays";
			this.edtElectronicDays.Size = new System.Drawing.Size(64, 20);
			this.edtElectronicDays.TabIndex = 5;
			this.edtElectronicDays.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.edtElectronicDays.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.edtElectronicDays.Validating += new System.ComponentModel.CancelEventHandler(this.Days_Validating);
			// 
			// edtPaperDays
			// 
			this.edtPaperDays.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtPaperDays.Location = new System.Drawing.Point(229, 21);
			this.edtPaperDays.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.edtPaperDays.Name = "edtPaperDays";
			this.edtPaperDays.Size = new System.Drawing.Size(64, 20);
			this.edtPaperDays.TabIndex = 2;
			this.edtPaperDays.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.edtPaperDays.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.edtPaperDays.Validating += new System.ComponentModel.CancelEventHandler(this.Days_Validating);
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(299, 24);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(48, 15);
			this.label15.TabIndex = 3;
			this.label15.Text = "days";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(5, 49);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(227, 15);
			this.label14.TabIndex = 4;
			this.label14.Text = "Mark electronic claims as no response after";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(5, 24);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(208, 15);
			this.label13.TabIndex = 1;
			this.label13.Text = "Mark paper claims as no response after";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panelNotes
			// 
			this.panelNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelNotes.Controls.Add(this.sepNotes);
			this.panelNotes.Controls.Add(this.edtNotes);
			this.panelNotes.Location = new System.Drawing.Point(0, 172);
			this.panelNotes.Name = "panelNotes";
			this.panelNotes.Size = new System.Drawing.Size(820, 206);
			this.panelNotes.TabIndex = 5;
			// 
			// sepNotes
			// 
			this.sepNotes.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.sepNotes.DescriptionText = "Notes";
			this.sepNotes.FlushLeft = true;
			this.sepNotes.Location = new System.Drawing.Point(5, 0);
			this.sepNotes.Name = "sepNotes";
			this.sepNotes.Size = new System.Drawing.Size(200, 16);
			this.sepNotes.TabIndex = 0;
			this.sepNotes.TabStop = false;
			// 
			// edtNotes
			// 
			this.edtNotes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edtNotes.Location = new System.Drawing.Point(5, 20);
			this.edtNotes.Multiline = true;
			this.edtNotes.Name = "edtNotes";
			this.edtNotes.Size = new System.Drawing.Size(815, 181);
			this.edtNotes.TabIndex = 1;
			// 
			// pnlRightMiddle
			// 
			this.pnlRightMiddle.Controls.Add(this.edtAnesthesiaTimeIncrement);
			this.pnlRightMiddle.Controls.Add(this.label5);
			this.pnlRightMiddle.Controls.Add(this.sepAnesthesia);
			this.pnlRightMiddle.Location = new System.Drawing.Point(410, 105);
			this.pnlRightMiddle.Name = "pnlRightMiddle";
			this.pnlRightMiddle.Size = new System.Drawing.Size(410, 68);
			this.pnlRightMiddle.TabIndex = 5;
			// 
			// edtAnesthesiaTimeIncrement
			// 
			this.edtAnesthesiaTimeIncrement.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.edtAnesthesiaTimeIncrement.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.edtAnesthesiaTimeIncrement.Location = new System.Drawing.Point(112, 21);
			this.edtAnesthesiaTimeIncrement.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
			this.edtAnesthesiaTimeIncrement.Name = "edtAnesthesiaTimeIncrement";
			this.edtAnesthesiaTimeIncrement.Size = new System.Drawing.Size(298, 20);
			this.edtAnesthesiaTimeIncrement.TabIndex = 9;
			this.edtAnesthesiaTimeIncrement.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.edtAnesthesiaTimeIncrement.Validating += new System.ComponentModel.CancelEventHandler(this.Days_Validating);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(5, 24);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(101, 15);
			this.label5.TabIndex = 8;
			this.label5.Text = "Time Increment:";
			// 
			// sepAnesthesia
			// 
			this.sepAnesthesia.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.sepAnesthesia.DescriptionText = "Anesthesia";
			this.sepAnesthesia.FlushLeft = true;
			this.sepAnesthesia.Location = new System.Drawing.Point(5, 0);
			this.sepAnesthesia.Name = "sepAnesthesia";
			this.sepAnesthesia.Size = new System.Drawing.Size(200, 16);
			this.sepAnesthesia.TabIndex = 7;
			this.sepAnesthesia.TabStop = false;
			// 
			// sepTriggers
			// 
			this.sepTriggers.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.sepTriggers.DescriptionText = "No Response Triggers";
			this.sepTriggers.FlushLeft = true;
			this.sepTriggers.Location = new System.Drawing.Point(0, 0);
			this.sepTriggers.Name = "sepTriggers";
			this.sepTriggers.Size = new System.Drawing.Size(405, 16);
			this.sepTriggers.TabIndex = 0;
			this.sepTriggers.TabStop = false;
			// 
			// pnlLeftMiddle
			// 
			this.pnlLeftMiddle.Controls.Add(this.edtElectronicDays);
			this.pnlLeftMiddle.Controls.Add(this.sepTriggers);
			this.pnlLeftMiddle.Controls.Add(this.label16);
			this.pnlLeftMiddle.Controls.Add(this.edtPaperDays);
			this.pnlLeftMiddle.Controls.Add(this.label15);
			this.pnlLeftMiddle.Controls.Add(this.label14);
			this.pnlLeftMiddle.Controls.Add(this.label13);
			this.pnlLeftMiddle.Location = new System.Drawing.Point(0, 105);
			this.pnlLeftMiddle.Name = "pnlLeftMiddle";
			this.pnlLeftMiddle.Size = new System.Drawing.Size(410, 68);
			this.pnlLeftMiddle.TabIndex = 2;
			// 
			// ContractDetailGeneral
			// 
			this.Controls.Add(this.pnlLeftMiddle);
			this.Controls.Add(this.pnlRightMiddle);
			this.Controls.Add(this.panelNotes);
			this.Controls.Add(this.pnlRightTop);
			this.Controls.Add(this.pnlLeftTop);
			this.Name = "ContractDetailGeneral";
			this.Size = new System.Drawing.Size(825, 378);
			this.SizeChanged += new System.EventHandler(this.ContractDetailGeneral_SizeChanged);
			this.pnlLeftTop.ResumeLayout(false);
			this.pnlLeftTop.PerformLayout();
			this.pnlRightTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.edtElectronicDays)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edtPaperDays)).EndInit();
			this.panelNotes.ResumeLayout(false);
			this.panelNotes.PerformLayout();
			this.pnlRightMiddle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.edtAnesthesiaTimeIncrement)).EndInit();
			this.pnlLeftMiddle.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void ContractDetailGeneral_SizeChanged(object sender, System.EventArgs e)
		{
			ResizePanels();
		}

		public void ResizePanels() 
		{
			// Example: at the designer width of 825 this gives 820, so each column is 410 wide and
			// the right one starts at 410, matching the designer layout.
			int Width = this.Width - _BORDER_WIDTH_;

			pnlLeftTop.Width = Width / 2;
			pnlRightTop.Width = Width / 2;
			pnlRightTop.Left = Width / 2;

			pnlLeftMiddle.Width = Width / 2;
			pnlRightMiddle.Width = Width / 2;
			pnlRightMiddle.Left = Width / 2;

			sepTriggers.Left = 3;
			sepTriggers.Width = (Width / 2) - 3;

			sepAnesthesia.Left = 1;
			sepAnesthesia.Width = (Width / 2) + 3;

			// Notes panel...
			panelNotes.Width = Width;

			sepNotes.Left = 2;
			sepNotes.Width = Width + 2;
		}

		private void edtName_Leave(object sender, System.EventArgs e)
		{
			// Skipped when no handler is attached, since invoking a null delegate would throw.
			if (CaptionChanged != null)
				CaptionChanged.Invoke(this, edtName.Text);
		}

		private void Days_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The validating handler is shared by both day counts and the anesthesia increment.
			if (sender == null || e == null)
				return;

			NumericUpDown nud = (NumericUpDown)sender;

			// A negative entry is replaced by its absolute value, for example -3 becomes 3.
			// Validation is never cancelled, so focus always moves on.
			if (nud.Value < 0)
				nud.Value = (-1 * nud.Value);
		}

		private void edtEffectiveStart_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Both date pickers share this handler, so the cast depends on it being attached only
			// to DatePicker controls.
			Norvavo.Windows.Forms.DatePicker dp = (Norvavo.Windows.Forms.DatePicker)sender;

			if (dp.ObjectValue == null)
				MessageBoxHelper.ShowInformation(CONTRACT_DATE_REQUIRED);

			// Cancelling keeps focus in the empty picker, so the user must enter a date before
			// leaving it.
			e.Cancel = dp.ObjectValue == null;
		}
	}
}
