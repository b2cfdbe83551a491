/*
 * A user control that shows a claim's general details in three side-by-side panels of labelled
 * fields: patient, encounter, case, provider and location on the left; date of service, procedure,
 * modifiers and type of service in the middle; four diagnosis slots and a clearing tracking number
 * on the right. InitializeComponent builds the controls, the constructor then applies a styled
 * background, and each resize splits the main panel's width among the three panels so their
 * anchored fields stretch with it.
 */
using System;
using System.Windows.Forms;

using Norvavo.Windows.Styling;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	public class ClaimDetailGeneral : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.Panel panelTopLeft;
		/// <summary>
		/// Internal so other code in the assembly can reach and fill these fields; this class sets
		/// no values on them after setup.
		/// </summary>
		internal Norvavo.Windows.Forms.LinkEditDeletable PatientText;
		internal System.Windows.Forms.Button PatientButton;
		internal Norvavo.Windows.Forms.LinkEditDeletable CaseText;
		internal System.Windows.Forms.Button CaseButton;
		/// <summary>
		/// Each diagnosis button carries its slot number, "1" to "4", as a string Tag.
		/// </summary>
		internal System.Windows.Forms.Button Diagnosis1Button;
		internal Norvavo.Windows.Forms.LinkEditDeletable Diagnosis1Textbox;
		internal Norvavo.Windows.Forms.LinkEditDeletable Diagnosis2Textbox;
		internal System.Windows.Forms.Button Diagnosis2Button;
		internal Norvavo.Windows.Forms.LinkEditDeletable Diagnosis3Textbox;
		internal System.Windows.Forms.Button Diagnosis3Button;
		internal Norvavo.Windows.Forms.LinkEditDeletable Diagnosis4Textbox;
		internal System.Windows.Forms.Button Diagnosis4Button;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// A Label, so the tracking number is display-only and cannot be edited here.
		/// </summary>
		internal System.Windows.Forms.Label ClearingTrackingNumber;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox ProviderCombobox;
		internal Norvavo.Windows.Forms.DatePicker DateOfService;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox LocationCombobox;
		internal Norvavo.Windows.Forms.LinkEditDeletable ProcedureTextbox;
		internal System.Windows.Forms.Button ProcedureButton;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		internal Norvavo.Windows.Forms.LinkEditDeletable EncounterTextbox;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox Modifier1Combobox;
		private System.Windows.Forms.Label label15;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox Modifier2Combobox;
		private System.Windows.Forms.Panel panelTopRight;
		private System.Windows.Forms.Panel panelTopMiddle;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox TypeOfServiceComboBox;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label label21;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ClaimDetailGeneral()
		{
			InitializeComponent();
			BackColor = Norvavo.Windows.Styling.Controller.Instance.GetNamedColor(Norvavo.Windows.Styling.Colors.MainContentArea1);
		}

		protected override void OnResize(EventArgs e)
		{
			// Panels are resized before the base handler raises Resize, so subscribers see the new
			// layout.
			this.ResizePanels();
			base.OnResize(e);
		}

		private void ResizePanels()
		{
			// Layout is suspended so the width and position changes below cost one layout pass,
			// done by ResumeLayout(true).
			this.SuspendLayout();
			// Despite its name, this is the gap between adjacent panels; the left panel stays at
			// Left 0.
			int OffLeft = 10; //10 px from the left of the Main panel is where the top left panel will be startleft.

			//set inital size of main panel
			panelMain.Width = this.Width - 10;
			// The main panel sits at (5,5), so at the default 630 width this gives 620.
			panelMain.Height = Height - 5;

			//width is total width divided in thirds
			int Width = (this.panelMain.Width - 2 * OffLeft) / 3;
			// The right panel takes the remainder of the integer division: at 620, both widths are
			// (620-20)/3 = 200; at 621, Width is 200 and Width2 is 201.
			int Width2 = panelMain.Width - (Width * 2) - (2 * OffLeft);

			//set the panels to the width divided by 3
			panelTopLeft.Width = Width;
			panelTopMiddle.Width = Width;
			panelTopRight.Width = Width2;

			//offset for 2 middle panel
			int Offset = Width + OffLeft;

			//offset for 3rd panel
			int Offset3 = Offset + Width + OffLeft;

			// At a 620 main width this gives 210 and, for the right panel, 420, matching the
			// designer positions.
			panelTopMiddle.Left = Offset; //this is how much right of main panel it is.

			panelTopRight.Left = Offset3;//Offset3 is how much right of main panel it is.

			this.ResumeLayout(true);



		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Contained components are released only on an explicit Dispose, not from a finalizer.
			if( disposing )
			{
				if (components != null)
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
			this.panelMain = new System.Windows.Forms.Panel();
			this.panelTopLeft = new System.Windows.Forms.Panel();
			this.label21 = new System.Windows.Forms.Label();
			this.PatientText = new Norvavo.Windows.Forms.LinkEditDeletable();
			this.PatientButton = new System.Windows.Forms.Button();
			this.label14 = new System.Windows.Forms.Label();
			this.EncounterTextbox = new Norvavo.Windows.Forms.LinkEditDeletable();
			this.CaseText = new Norvavo.Windows.Forms.LinkEditDeletable();
			this.CaseButton = new System.Windows.Forms.Button();
			this.label13 = new System.Windows.Forms.Label();
			this.ProviderCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.LocationCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.panelTopMiddle = new System.Windows.Forms.Panel();
			this.label15 = new System.Windows.Forms.Label();
			this.TypeOfServiceComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.label20 = new System.Windows.Forms.Label();
			this.Modifier2Combobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.DateOfService = new Norvavo.Windows.Forms.DatePicker();
			this.label6 = new System.Windows.Forms.Label();
			this.Modifier1Combobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.ProcedureTextbox = new Norvavo.Windows.Forms.LinkEditDeletable();
			this.ProcedureButton = new System.Windows.Forms.Button();
			this.panelTopRight = new System.Windows.Forms.Panel();
			this.Diagnosis3Button = new System.Windows.Forms.Button();
			this.Diagnosis1Button = new System.Windows.Forms.Button();
			this.Diagnosis2Textbox = new Norvavo.Windows.Forms.LinkEditDeletable();
			this.Diagnosis2Button = new System.Windows.Forms.Button();
			this.Diagnosis4Textbox = new Norvavo.Windows.Forms.LinkEditDeletable();
			this.Diagnosis4Button = new System.Windows.Forms.Button();
			this.Diagnosis1Textbox = new Norvavo.Windows.Forms.LinkEditDeletable();
			this.Diagnosis3Textbox = new Norvavo.Windows.Forms.LinkEditDeletable();
			this.label1 = new System.Windows.Forms.Label();
			this.ClearingTrackingNumber = new System.Windows.Forms.Label();
			this.panelMain.SuspendLayout();
			this.panelTopLeft.SuspendLayout();
			this.panelTopMiddle.SuspendLayout();
			this.panelTopRight.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelMain.Controls.Add(this.panelTopLeft);
			this.panelMain.Controls.Add(this.panelTopMiddle);
			this.panelMain.Controls.Add(this.panelTopRight);
			this.panelMain.Location = new System.Drawing.Point(5, 5);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(620, 123);
			this.panelMain.TabIndex = 0;
			// 
			// panelTopLeft
			// 
			this.panelTopLeft.Controls.Add(this.label21);
			this.panelTopLeft.Controls.Add(this.PatientText);
			this.panelTopLeft.Controls.Add(this.PatientButton);
			this.panelTopLeft.Controls.Add(this.label14);
			this.panelTopLeft.Controls.Add(this.EncounterTextbox);
			this.panelTopLeft.Controls.Add(this.CaseText);
			this.panelTopLeft.Controls.Add(this.CaseButton);
			this.panelTopLeft.Controls.Add(this.label13);
			this.panelTopLeft.Controls.Add(this.ProviderCombobox);
			this.panelTopLeft.Controls.Add(this.label5);
			this.panelTopLeft.Controls.Add(this.LocationCombobox);
			this.panelTopLeft.Location = new System.Drawing.Point(0, 0);
			this.panelTopLeft.Name = "panelTopLeft";
			this.panelTopLeft.Size = new System.Drawing.Size(200, 123);
			this.panelTopLeft.TabIndex = 0;
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(-2, 0);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(105, 20);
			this.label21.TabIndex = 27;
			this.label21.Text = "Patient:";
			this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PatientText
			// 
			this.PatientText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.PatientText.Cursor = System.Windows.Forms.Cursors.Hand;
			this.PatientText.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.PatientText.HighlightText = true;
			this.PatientText.LinkText = "";
			this.PatientText.Location = new System.Drawing.Point(115, 0);
			this.PatientText.Name = "PatientText";
			this.PatientText.ReadOnly = true;
			this.PatientText.ShowDelete = false;
			this.PatientText.Size = new System.Drawing.Size(85, 20);
			this.PatientText.TabIndex = 1;
			this.PatientText.TabStop = false;
			// 
			// PatientButton
			// 
			this.PatientButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.PatientButton.Location = new System.Drawing.Point(0, 0);
			this.PatientButton.Name = "PatientButton";
			this.PatientButton.Size = new System.Drawing.Size(110, 20);
			this.PatientButton.TabIndex = 0;
			this.PatientButton.Text = "Patient...";
			this.PatientButton.Visible = false;
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(-2, 25);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(80, 20);
			this.label14.TabIndex = 25;
			this.label14.Text = "Encounter:";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// EncounterTextbox
			// 
			this.EncounterTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.EncounterTextbox.Cursor = System.Windows.Forms.Cursors.Hand;
			this.EncounterTextbox.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.EncounterTextbox.HighlightText = true;
			this.EncounterTextbox.LinkText = "";
			this.EncounterTextbox.Location = new System.Drawing.Point(115, 25);
			this.EncounterTextbox.Name = "EncounterTextbox";
			this.EncounterTextbox.ReadOnly = true;
			this.EncounterTextbox.ShowDelete = false;
			this.EncounterTextbox.Size = new System.Drawing.Size(85, 20);
			this.EncounterTextbox.TabIndex = 2;
			this.EncounterTextbox.TabStop = false;
			// 
			// CaseText
			// 
			this.CaseText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.CaseText.Cursor = System.Windows.Forms.Cursors.Hand;
			this.CaseText.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.CaseText.HighlightText = true;
			this.CaseText.LinkText = "";
			this.CaseText.Location = new System.Drawing.Point(115, 50);
			this.CaseText.Name = "CaseText";
			this.CaseText.ReadOnly = true;
			this.CaseText.ShowDelete = false;
			this.CaseText.Size = new System.Drawing.Size(85, 20);
			this.CaseText.TabIndex = 4;
			this.CaseText.TabStop = false;
			// 
			// CaseButton
			// 
			this.CaseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.CaseButton.Location = new System.Drawing.Point(0, 50);
			this.CaseButton.Name = "CaseButton";
			this.CaseButton.Size = new System.Drawing.Size(85, 20);
			this.CaseButton.TabIndex = 3;
			this.CaseButton.Text = "Case...";
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(-2, 75);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(90, 20);
			this.label13.TabIndex = 0;
			this.label13.Text = "Provider:";
			this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ProviderCombobox
			// 
			this.ProviderCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ProviderCombobox.Location = new System.Drawing.Point(115, 75);
			this.ProviderCombobox.Name = "ProviderCombobox";
			this.ProviderCombobox.Size = new System.Drawing.Size(85, 21);
			this.ProviderCombobox.TabIndex = 5;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(-2, 100);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(110, 20);
			this.label5.TabIndex = 13;
			this.label5.Text = "Location:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LocationCombobox
			// 
			this.LocationCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.LocationCombobox.Location = new System.Drawing.Point(115, 100);
			this.LocationCombobox.Name = "LocationCombobox";
			this.LocationCombobox.Size = new System.Drawing.Size(85, 21);
			this.LocationCombobox.TabIndex = 6;
			// 
			// panelTopMiddle
			// 
			this.panelTopMiddle.Controls.Add(this.label15);
			this.panelTopMiddle.Controls.Add(this.TypeOfServiceComboBox);
			this.panelTopMiddle.Controls.Add(this.label20);
			this.panelTopMiddle.Controls.Add(this.Modifier2Combobox);
			this.panelTopMiddle.Controls.Add(this.label3);
			this.panelTopMiddle.Controls.Add(this.DateOfService);
			this.panelTopMiddle.Controls.Add(this.label6);
			this.panelTopMiddle.Controls.Add(this.Modifier1Combobox);
			this.panelTopMiddle.Controls.Add(this.ProcedureTextbox);
			this.panelTopMiddle.Controls.Add(this.ProcedureButton);
			this.panelTopMiddle.Location = new System.Drawing.Point(210, 0);
			this.panelTopMiddle.Name = "panelTopMiddle";
			this.panelTopMiddle.Size = new System.Drawing.Size(200, 123);
			this.panelTopMiddle.TabIndex = 1;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(-2, 75);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(90, 20);
			this.label15.TabIndex = 16;
			this.label15.Text = "Modifier 2:";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TypeOfServiceComboBox
			// 
			this.TypeOfServiceComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.TypeOfServiceComboBox.Location = new System.Drawing.Point(90, 100);
			this.TypeOfServiceComboBox.Name = "TypeOfServiceComboBox";
			this.TypeOfServiceComboBox.Size = new System.Drawing.Size(110, 21);
			this.TypeOfServiceComboBox.TabIndex = 5;
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(-2, 100);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(90, 20);
			this.label20.TabIndex = 26;
			this.label20.Text = "Type of Service:";
			this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Modifier2Combobox
			// 
			this.Modifier2Combobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Modifier2Combobox.Location = new System.Drawing.Point(90, 75);
			this.Modifier2Combobox.Name = "Modifier2Combobox";
			this.Modifier2Combobox.Size = new System.Drawing.Size(110, 21);
			this.Modifier2Combobox.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(-2, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(85, 20);
			this.label3.TabIndex = 11;
			this.label3.Text = "Date of Service:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DateOfService
			// 
			this.DateOfService.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.DateOfService.Drop = false;
			this.DateOfService.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.DateOfService.Location = new System.Drawing.Point(90, 0);
			this.DateOfService.MaxLength = 32767;
			this.DateOfService.Name = "DateOfService";
			this.DateOfService.NoneAllowed = false;
			this.DateOfService.ObjectValue = new System.DateTime(2005, 7, 21, 0, 0, 0, 0);
			this.DateOfService.Size = new System.Drawing.Size(110, 21);
			this.DateOfService.TabIndex = 0;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(-2, 50);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(90, 20);
			this.label6.TabIndex = 14;
			this.label6.Text = "Modifier 1:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Modifier1Combobox
			// 
			this.Modifier1Combobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Modifier1Combobox.Location = new System.Drawing.Point(90, 50);
			this.Modifier1Combobox.Name = "Modifier1Combobox";
			this.Modifier1Combobox.Size = new System.Drawing.Size(110, 21);
			this.Modifier1Combobox.TabIndex = 3;
			// 
			// ProcedureTextbox
			// 
			this.ProcedureTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ProcedureTextbox.Cursor = System.Windows.Forms.Cursors.Hand;
			this.ProcedureTextbox.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.ProcedureTextbox.HighlightText = true;
			this.ProcedureTextbox.LinkText = "";
			this.ProcedureTextbox.Location = new System.Drawing.Point(90, 25);
			this.ProcedureTextbox.Name = "ProcedureTextbox";
			this.ProcedureTextbox.ReadOnly = true;
			this.ProcedureTextbox.RespondToDoubleClick = false;
			this.ProcedureTextbox.ShowDelete = false;
			this.ProcedureTextbox.Size = new System.Drawing.Size(110, 20);
			this.ProcedureTextbox.TabIndex = 2;
			this.ProcedureTextbox.TabStop = false;
			// 
			// ProcedureButton
			// 
			this.ProcedureButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ProcedureButton.Location = new System.Drawing.Point(0, 25);
			this.ProcedureButton.Name = "ProcedureButton";
			this.ProcedureButton.Size = new System.Drawing.Size(85, 20);
			this.ProcedureButton.TabIndex = 1;
			this.ProcedureButton.Text = "Procedure...";
			// 
			// panelTopRight
			// 
			this.panelTopRight.Controls.Add(this.Diagnosis3Button);
			this.panelTopRight.Controls.Add(this.Diagnosis1Button);
			this.panelTopRight.Controls.Add(this.Diagnosis2Textbox);
			this.panelTopRight.Controls.Add(this.Diagnosis2Button);
			this.panelTopRight.Controls.Add(this.Diagnosis4Textbox);
			this.panelTopRight.Controls.Add(this.Diagnosis4Button);
			this.panelTopRight.Controls.Add(this.Diagnosis1Textbox);
			this.panelTopRight.Controls.Add(this.Diagnosis3Textbox);
			this.panelTopRight.Controls.Add(this.label1);
			this.panelTopRight.Controls.Add(this.ClearingTrackingNumber);
			this.panelTopRight.Location = new System.Drawing.Point(420, 0);
			this.panelTopRight.Name = "panelTopRight";
			this.panelTopRight.Size = new System.Drawing.Size(200, 123);
			this.panelTopRight.TabIndex = 2;
			// 
			// Diagnosis3Button
			// 
			this.Diagnosis3Button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Diagnosis3Button.Location = new System.Drawing.Point(0, 50);
			this.Diagnosis3Button.Name = "Diagnosis3Button";
			this.Diagnosis3Button.Size = new System.Drawing.Size(85, 20);
			this.Diagnosis3Button.TabIndex = 4;
			this.Diagnosis3Button.Tag = "3";
			this.Diagnosis3Button.Text = "Diagnosis 3...";
			// 
			// Diagnosis1Button
			// 
			this.Diagnosis1Button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Diagnosis1Button.Location = new System.Drawing.Point(0, 0);
			this.Diagnosis1Button.Name = "Diagnosis1Button";
			this.Diagnosis1Button.Size = new System.Drawing.Size(85, 20);
			this.Diagnosis1Button.TabIndex = 0;
			this.Diagnosis1Button.Tag = "1";
			this.Diagnosis1Button.Text = "Diagnosis 1...";
			// 
			// Diagnosis2Textbox
			// 
			this.Diagnosis2Textbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Diagnosis2Textbox.Cursor = System.Windows.Forms.Cursors.Default;
			this.Diagnosis2Textbox.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.Diagnosis2Textbox.HighlightText = true;
			this.Diagnosis2Textbox.LinkText = "";
			this.Diagnosis2Textbox.Location = new System.Drawing.Point(90, 25);
			this.Diagnosis2Textbox.Name = "Diagnosis2Textbox";
			this.Diagnosis2Textbox.ReadOnly = true;
			this.Diagnosis2Textbox.RespondToDoubleClick = false;
			this.Diagnosis2Textbox.Size = new System.Drawing.Size(110, 20);
			this.Diagnosis2Textbox.TabIndex = 3;
			// 
			// Diagnosis2Button
			// 
			this.Diagnosis2Button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Diagnosis2Button.Location = new System.Drawing.Point(0, 25);
			this.Diagnosis2Button.Name = "Diagnosis2Button";
			this.Diagnosis2Button.Size = new System.Drawing.Size(85, 20);
			this.Diagnosis2Button.TabIndex = 2;
			this.Diagnosis2Button.Tag = "2";
			this.Diagnosis2Button.Text = "Diagnosis 2...";
			// 
			// Diagnosis4Textbox
			// 
			this.Diagnosis4Textbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Diagnosis4Textbox.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Diagnosis4Textbox.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.Diagnosis4Textbox.HighlightText = true;
			this.Diagnosis4Textbox.LinkText = "";
			this.Diagnosis4Textbox.Location = new System.Drawing.Point(90, 75);
			this.Diagnosis4Textbox.Name = "Diagnosis4Textbox";
			this.Diagnosis4Textbox.ReadOnly = true;
			this.Diagnosis4Textbox.RespondToDoubleClick = false;
			this.Diagnosis4Textbox.Size = new System.Drawing.Size(110, 20);
			this.Diagnosis4Textbox.TabIndex = 7;
			// 
			// Diagnosis4Button
			// 
			this.Diagnosis4Button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Diagnosis4Button.Location = new System.Drawing.Point(0, 75);
			this.Diagnosis4Button.Name = "Diagnosis4Button";
			this.Diagnosis4Button.Size = new System.Drawing.Size(85, 20);
			this.Diagnosis4Button.TabIndex = 6;
			this.Diagnosis4Button.Tag = "4";
			this.Diagnosis4Button.Text = "Diagnosis 4...";
			// 
			// Diagnosis1Textbox
			// 
			this.Diagnosis1Textbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Diagnosis1Textbox.HighlightText = true;
			this.Diagnosis1Textbox.LinkText = "";
			this.Diagnosis1Textbox.Location = new System.Drawing.Point(90, 0);
			this.Diagnosis1Textbox.Name = "Diagnosis1Textbox";
			this.Diagnosis1Textbox.ReadOnly = true;
			this.Diagnosis1Textbox.RespondToDoubleClick = false;
			this.Diagnosis1Textbox.Size = new System.Drawing.Size(110, 20);
			this.Diagnosis1Textbox.TabIndex = 1;
			// 
			// Diagnosis3Textbox
			// 
			this.Diagnosis3Textbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Diagnosis3Textbox.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Diagnosis3Textbox.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.Diagnosis3Textbox.HighlightText = true;
			this.Diagnosis3Textbox.LinkText = "";
			this.Diagnosis3Textbox.Location = new System.Drawing.Point(90, 50);
			this.Diagnosis3Textbox.Name = "Diagnosis3Textbox";
			this.Diagnosis3Textbox.ReadOnly = true;
			this.Diagnosis3Textbox.RespondToDoubleClick = false;
			this.Diagnosis3Textbox.Size = new System.Drawing.Size(110, 20);
			this.Diagnosis3Textbox.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(-2, 100);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(90, 20);
			this.label1.TabIndex = 10;
			this.label1.Text = "Clearing Trk #:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ClearingTrackingNumber
			// 
			this.ClearingTrackingNumber.Location = new System.Drawing.Point(90, 100);
			this.ClearingTrackingNumber.Name = "ClearingTrackingNumber";
			this.ClearingTrackingNumber.Size = new System.Drawing.Size(110, 20);
			this.ClearingTrackingNumber.TabIndex = 8;
			this.ClearingTrackingNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ClaimDetailGeneral
			// 
			this.Controls.Add(this.panelMain);
			this.Name = "ClaimDetailGeneral";
			this.Size = new System.Drawing.Size(630, 133);
			this.panelMain.ResumeLayout(false);
			this.panelTopLeft.ResumeLayout(false);
			this.panelTopMiddle.ResumeLayout(false);
			this.panelTopRight.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
