/*
 * A Windows Forms user control for editing a template's general details: name, description, print
 * format, and two side-by-side columns for procedure codes and diagnosis codes. The constructor
 * runs the designer setup, then builds both grouping grids in code and puts gray placeholder text
 * into each code box. A flag per code box records whether the box holds the user's text or the
 * placeholder, and the code-text properties return "" while the placeholder shows. Pressing Enter
 * in a code box raises an event for the owner to act on, and resizing splitPanel re-splits the
 * four panels into two equal columns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;

using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Styling;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
	public class TemplateDetailControlGeneral : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Hint text shown in gray while a code box has no user text; the code-text getters never
		/// return it because they check the flags instead.
		/// </summary>
		protected const string DEFAULT_PROCEDURE_CODE_TEXT = "Type a procedure code to add";
		protected const string DEFAULT_DIAGNOSIS_CODE_TEXT = "Type a diagnosis code to add";

		/// <summary>
		/// Created in the constructor rather than in InitializeComponent, and internal so code
		/// outside the control can fill them.
		/// </summary>
		internal GroupingGrid ProceduresGrid;
		internal GroupingGrid DiagnosesGrid;
		private Label label1;
		private Panel splitPanel;
		private Panel leftPanel;
		private Panel rightPanel;
		private Panel leftPanel0;
		private Panel rightPanel0;
		private Label label2;
		internal Label proceduresCountLabel;
		internal Label diagnosesCountLabel;
		private Label label3;
		private Label label4;
		private TextBox procedureCodeTextBox;
		private TextBox diagnosisCodeTextBox;
		private Label label5;
		internal Button diagnosisAddButton;
		internal Button procedureAddButton;
		private Panel diagnosesGridPanel;
		internal Panel diagnosesTopPanel;
		private Panel diagnosesBottomPanel;
		internal Panel proceduresTopPanel;
		private Panel proceduresGridPanel;
		private Panel proceduresBottomPanel;
		private Panel linePanel1;
		private Panel linePanel2;
		
		/// <summary>
		/// Raised when the user presses Enter in the matching code box, so the owner can read
		/// DiagnosisCodeText or ProcedureCodeText and act on it.
		/// </summary>
		internal event EventHandler DiagnosisBoxEnterPressed;
		internal event EventHandler ProcedureBoxEnterPressed;
		
		private Panel panel1;
		internal TextBox _description;
		internal TextBox _name;
		private Label _labelName;
		private Label _labelDescription;
		private Panel panel2;
		private Label label7;
		internal AutoCompleteComboBox printFormatComboBox;
		internal ComboBox diagnosisCategoryComboBox;
		private Label label6;
		internal ComboBox procedureCategoryComboBox;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// True while procedureCodeTextBox holds user input rather than the placeholder;
		/// ProcedureCodeText and the toggle logic both depend on it.
		/// </summary>
		protected bool _textProcedureCodeEntered;
		protected bool _textDiagnosisCodeEntered;

		/// <summary>
		/// InitializeComponent must run first, because the grids are added to proceduresGridPanel
		/// and diagnosesGridPanel, which it creates.
		/// </summary>
		public TemplateDetailControlGeneral()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// set up grouping panel
			ProceduresGrid = new Norvavo.Superbill.Windows.UI.Controls.GroupingGrid();
			// With Fill docking the grid takes the panel's size, so the 300x300 Size below is only
			// its starting value.
			ProceduresGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			ProceduresGrid.DataSource = null;
			ProceduresGrid.GrildLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			ProceduresGrid.Location = new System.Drawing.Point(0, 0);
			ProceduresGrid.TabIndex = 18;
			ProceduresGrid.TabStop = true;
			ProceduresGrid.Name = "ProceduresGrid";
			ProceduresGrid.ReadOnly = true;
			ProceduresGrid.ReadOnlyBackColor = System.Drawing.Color.White;
			ProceduresGrid.Size = new System.Drawing.Size(300, 300);
			ProceduresGrid.Click += new EventHandler(ProceduresGrid_Click);
			proceduresGridPanel.Controls.Add(ProceduresGrid);

			DiagnosesGrid  = new Norvavo.Superbill.Windows.UI.Controls.GroupingGrid();
			DiagnosesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			DiagnosesGrid.DataSource = null;
			DiagnosesGrid.GrildLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			DiagnosesGrid.Location = new System.Drawing.Point(0, 0);
			DiagnosesGrid.TabIndex = 22;
			DiagnosesGrid.TabStop = true;
			DiagnosesGrid.Name = "DiagnosesGrid";
			DiagnosesGrid.ReadOnly = true;
			DiagnosesGrid.ReadOnlyBackColor = System.Drawing.Color.White;
			DiagnosesGrid.Size = new System.Drawing.Size(300, 300);
			DiagnosesGrid.Click +=new EventHandler(DiagnosesGrid_Click);
			diagnosesGridPanel.Controls.Add(DiagnosesGrid);


			// initialize default text box code
			ToggleDiagnosisCodeText(false);
			// Passing false writes the placeholder, sets gray and clears the flag, so both boxes
			// start in hint mode.
			ToggleProcedureCodeText(false);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.linePanel2 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.proceduresGridPanel = new System.Windows.Forms.Panel();
			this.procedureAddButton = new System.Windows.Forms.Button();
			this.procedureCodeTextBox = new System.Windows.Forms.TextBox();
			this.procedureCategoryComboBox = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.diagnosisAddButton = new System.Windows.Forms.Button();
			this.diagnosisCodeTextBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.splitPanel = new System.Windows.Forms.Panel();
			this.rightPanel = new System.Windows.Forms.Panel();
			this.diagnosesGridPanel = new System.Windows.Forms.Panel();
			this.diagnosesTopPanel = new System.Windows.Forms.Panel();
			this.diagnosisCategoryComboBox = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.diagnosesBottomPanel = new System.Windows.Forms.Panel();
			this.diagnosesCountLabel = new System.Windows.Forms.Label();
			this.rightPanel0 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.printFormatComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.leftPanel = new System.Windows.Forms.Panel();
			this.proceduresBottomPanel = new System.Windows.Forms.Panel();
			this.proceduresCountLabel = new System.Windows.Forms.Label();
			this.proceduresTopPanel = new System.Windows.Forms.Panel();
			this.linePanel1 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.leftPanel0 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this._description = new System.Windows.Forms.TextBox();
			this._name = new System.Windows.Forms.TextBox();
			this._labelName = new System.Windows.Forms.Label();
			this._labelDescription = new System.Windows.Forms.Label();
			this.splitPanel.SuspendLayout();
			this.rightPanel.SuspendLayout();
			this.diagnosesTopPanel.SuspendLayout();
			this.diagnosesBottomPanel.SuspendLayout();
			this.rightPanel0.SuspendLayout();
			this.panel2.SuspendLayout();
			this.leftPanel.SuspendLayout();
			this.proceduresBottomPanel.SuspendLayout();
			this.proceduresTopPanel.SuspendLayout();
			this.leftPanel0.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// linePanel2
			// 
			this.linePanel2.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.linePanel2.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.linePanel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linePanel2.Location = new System.Drawing.Point(64, 8);
			this.linePanel2.Name = "linePanel2";
			this.linePanel2.Size = new System.Drawing.Size(328, 1);
			this.linePanel2.TabIndex = 95;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 94;
			this.label1.Text = "Diagnoses";
			// 
			// proceduresGridPanel
			// 
			this.proceduresGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.proceduresGridPanel.Location = new System.Drawing.Point(0, 80);
			this.proceduresGridPanel.Name = "proceduresGridPanel";
			this.proceduresGridPanel.Size = new System.Drawing.Size(384, 293);
			this.proceduresGridPanel.TabIndex = 2;
			// 
			// procedureAddButton
			// 
			this.procedureAddButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.procedureAddButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.procedureAddButton.Location = new System.Drawing.Point(328, 48);
			this.procedureAddButton.Name = "procedureAddButton";
			this.procedureAddButton.Size = new System.Drawing.Size(56, 22);
			this.procedureAddButton.TabIndex = 2;
			this.procedureAddButton.Text = "Add...";
			this.procedureAddButton.Click += new System.EventHandler(this.procedureAddButton_Click);
			// 
			// procedureCodeTextBox
			// 
			this.procedureCodeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.procedureCodeTextBox.Location = new System.Drawing.Point(70, 50);
			this.procedureCodeTextBox.Name = "procedureCodeTextBox";
			this.procedureCodeTextBox.Size = new System.Drawing.Size(245, 20);
			this.procedureCodeTextBox.TabIndex = 1;
			this.procedureCodeTextBox.Enter += new System.EventHandler(this.procedureCodeTextBox_Enter);
			this.procedureCodeTextBox.Leave += new System.EventHandler(this.procedureCodeTextBox_Leave);
			this.procedureCodeTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.procedureCodeTextBox_KeyPress);
			this.procedureCodeTextBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.procedureCodeTextBox_MouseUp);
			// 
			// procedureCategoryComboBox
			// 
			this.procedureCategoryComboBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.procedureCategoryComboBox.Location = new System.Drawing.Point(70, 20);
			this.procedureCategoryComboBox.Name = "procedureCategoryComboBox";
			this.procedureCategoryComboBox.Size = new System.Drawing.Size(314, 21);
			this.procedureCategoryComboBox.TabIndex = 0;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(0, 48);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 20);
			this.label4.TabIndex = 93;
			this.label4.Text = "Code:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(60, 20);
			this.label3.TabIndex = 92;
			this.label3.Text = "Category:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// diagnosisAddButton
			// 
			this.diagnosisAddButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.diagnosisAddButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.diagnosisAddButton.Location = new System.Drawing.Point(325, 48);
			this.diagnosisAddButton.Name = "diagnosisAddButton";
			this.diagnosisAddButton.Size = new System.Drawing.Size(56, 22);
			this.diagnosisAddButton.TabIndex = 2;
			this.diagnosisAddButton.Text = "Add...";
			// 
			// diagnosisCodeTextBox
			// 
			this.diagnosisCodeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.diagnosisCodeTextBox.Location = new System.Drawing.Point(70, 50);
			this.diagnosisCodeTextBox.Name = "diagnosisCodeTextBox";
			this.diagnosisCodeTextBox.Size = new System.Drawing.Size(245, 20);
			this.diagnosisCodeTextBox.TabIndex = 1;
			this.diagnosisCodeTextBox.Enter += new System.EventHandler(this.diagnosisCodeTextBox_Enter);
			this.diagnosisCodeTextBox.Leave += new System.EventHandler(this.diagnosisCodeTextBox_Leave);
			this.diagnosisCodeTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.diagnosisCodeTextBox_KeyPress);
			this.diagnosisCodeTextBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.diagnosisCodeTextBox_MouseUp);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(0, 55);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 20);
			this.label5.TabIndex = 96;
			this.label5.Text = "Code:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// splitPanel
			// 
			this.splitPanel.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.splitPanel.Controls.Add(this.rightPanel);
			this.splitPanel.Controls.Add(this.rightPanel0);
			this.splitPanel.Controls.Add(this.leftPanel);
			this.splitPanel.Controls.Add(this.leftPanel0);
			this.splitPanel.Location = new System.Drawing.Point(0, 0);
			this.splitPanel.Name = "splitPanel";
			this.splitPanel.Size = new System.Drawing.Size(806, 465);
			this.splitPanel.TabIndex = 0;
			this.splitPanel.Resize += new System.EventHandler(this.splitPanel_Resize);
			// 
			// rightPanel
			// 
			this.rightPanel.Controls.Add(this.diagnosesGridPanel);
			this.rightPanel.Controls.Add(this.diagnosesTopPanel);
			this.rightPanel.Controls.Add(this.diagnosesBottomPanel);
			this.rightPanel.Location = new System.Drawing.Point(400, 68);
			this.rightPanel.Name = "rightPanel";
			this.rightPanel.Size = new System.Drawing.Size(384, 405);
			this.rightPanel.TabIndex = 40;
			// 
			// diagnosesGridPanel
			// 
			this.diagnosesGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.diagnosesGridPanel.Location = new System.Drawing.Point(0, 82);
			this.diagnosesGridPanel.Name = "diagnosesGridPanel";
			this.diagnosesGridPanel.Size = new System.Drawing.Size(384, 291);
			this.diagnosesGridPanel.TabIndex = 2;
			// 
			// diagnosesTopPanel
			// 
			this.diagnosesTopPanel.Controls.Add(this.diagnosisCategoryComboBox);
			this.diagnosesTopPanel.Controls.Add(this.label6);
			this.diagnosesTopPanel.Controls.Add(this.linePanel2);
			this.diagnosesTopPanel.Controls.Add(this.label1);
			this.diagnosesTopPanel.Controls.Add(this.label5);
			this.diagnosesTopPanel.Controls.Add(this.diagnosisCodeTextBox);
			this.diagnosesTopPanel.Controls.Add(this.diagnosisAddButton);
			this.diagnosesTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.diagnosesTopPanel.Location = new System.Drawing.Point(0, 0);
			this.diagnosesTopPanel.Name = "diagnosesTopPanel";
			this.diagnosesTopPanel.Size = new System.Drawing.Size(384, 82);
			this.diagnosesTopPanel.TabIndex = 1;
			// 
			// diagnosisCategoryComboBox
			// 
			this.diagnosisCategoryComboBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.diagnosisCategoryComboBox.Location = new System.Drawing.Point(70, 20);
			this.diagnosisCategoryComboBox.Name = "diagnosisCategoryComboBox";
			this.diagnosisCategoryComboBox.Size = new System.Drawing.Size(313, 21);
			this.diagnosisCategoryComboBox.TabIndex = 0;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(0, 25);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(60, 20);
			this.label6.TabIndex = 99;
			this.label6.Text = "Category:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// diagnosesBottomPanel
			// 
			this.diagnosesBottomPanel.Controls.Add(this.diagnosesCountLabel);
			this.diagnosesBottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.diagnosesBottomPanel.Location = new System.Drawing.Point(0, 373);
			this.diagnosesBottomPanel.Name = "diagnosesBottomPanel";
			this.diagnosesBottomPanel.Size = new System.Drawing.Size(384, 32);
			this.diagnosesBottomPanel.TabIndex = 101;
			// 
			// diagnosesCountLabel
			// 
			this.diagnosesCountLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.diagnosesCountLabel.Location = new System.Drawing.Point(0, 0);
			this.diagnosesCountLabel.Name = "diagnosesCountLabel";
			this.diagnosesCountLabel.Size = new System.Drawing.Size(384, 32);
			this.diagnosesCountLabel.TabIndex = 93;
			this.diagnosesCountLabel.Text = "Items 1-2 of 2";
			this.diagnosesCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// rightPanel0
			// 
			this.rightPanel0.Controls.Add(this.panel2);
			this.rightPanel0.Location = new System.Drawing.Point(400, 8);
			this.rightPanel0.Name = "rightPanel0";
			this.rightPanel0.Size = new System.Drawing.Size(384, 48);
			this.rightPanel0.TabIndex = 22;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.printFormatComboBox);
			this.panel2.Controls.Add(this.label7);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(384, 55);
			this.panel2.TabIndex = 0;
			// 
			// printFormatComboBox
			// 
			this.printFormatComboBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.printFormatComboBox.Location = new System.Drawing.Point(70, 24);
			this.printFormatComboBox.Name = "printFormatComboBox";
			this.printFormatComboBox.Size = new System.Drawing.Size(313, 21);
			this.printFormatComboBox.TabIndex = 0;
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(-1, 25);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 20);
			this.label7.TabIndex = 93;
			this.label7.Text = "Print Format:";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// leftPanel
			// 
			this.leftPanel.Controls.Add(this.proceduresGridPanel);
			this.leftPanel.Controls.Add(this.proceduresBottomPanel);
			this.leftPanel.Controls.Add(this.proceduresTopPanel);
			this.leftPanel.Location = new System.Drawing.Point(0, 68);
			this.leftPanel.Name = "leftPanel";
			this.leftPanel.Size = new System.Drawing.Size(384, 405);
			this.leftPanel.TabIndex = 30;
			// 
			// proceduresBottomPanel
			// 
			this.proceduresBottomPanel.Controls.Add(this.proceduresCountLabel);
			this.proceduresBottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.proceduresBottomPanel.Location = new System.Drawing.Point(0, 373);
			this.proceduresBottomPanel.Name = "proceduresBottomPanel";
			this.proceduresBottomPanel.Size = new System.Drawing.Size(384, 32);
			this.proceduresBottomPanel.TabIndex = 100;
			// 
			// proceduresCountLabel
			// 
			this.proceduresCountLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.proceduresCountLabel.Location = new System.Drawing.Point(0, 0);
			this.proceduresCountLabel.Name = "proceduresCountLabel";
			this.proceduresCountLabel.Size = new System.Drawing.Size(384, 32);
			this.proceduresCountLabel.TabIndex = 92;
			this.proceduresCountLabel.Text = "Items 1-2 of 2";
			this.proceduresCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// proceduresTopPanel
			// 
			this.proceduresTopPanel.Controls.Add(this.linePanel1);
			this.proceduresTopPanel.Controls.Add(this.label2);
			this.proceduresTopPanel.Controls.Add(this.procedureAddButton);
			this.proceduresTopPanel.Controls.Add(this.procedureCodeTextBox);
			this.proceduresTopPanel.Controls.Add(this.procedureCategoryComboBox);
			this.proceduresTopPanel.Controls.Add(this.label4);
			this.proceduresTopPanel.Controls.Add(this.label3);
			this.proceduresTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.proceduresTopPanel.Location = new System.Drawing.Point(0, 0);
			this.proceduresTopPanel.Name = "proceduresTopPanel";
			this.proceduresTopPanel.Size = new System.Drawing.Size(384, 80);
			this.proceduresTopPanel.TabIndex = 1;
			// 
			// linePanel1
			// 
			this.linePanel1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.linePanel1.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.linePanel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.linePanel1.Location = new System.Drawing.Point(64, 8);
			this.linePanel1.Name = "linePanel1";
			this.linePanel1.Size = new System.Drawing.Size(368, 1);
			this.linePanel1.TabIndex = 95;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 94;
			this.label2.Text = "Procedures:";
			// 
			// leftPanel0
			// 
			this.leftPanel0.Controls.Add(this.panel1);
			this.leftPanel0.Location = new System.Drawing.Point(0, 8);
			this.leftPanel0.Name = "leftPanel0";
			this.leftPanel0.Size = new System.Drawing.Size(384, 48);
			this.leftPanel0.TabIndex = 10;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this._description);
			this.panel1.Controls.Add(this._name);
			this.panel1.Controls.Add(this._labelName);
			this.panel1.Controls.Add(this._labelDescription);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(384, 55);
			this.panel1.TabIndex = 0;
			// 
			// _description
			// 
			this._description.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this._description.Location = new System.Drawing.Point(72, 25);
			this._description.Name = "_description";
			this._description.Size = new System.Drawing.Size(312, 20);
			this._description.TabIndex = 1;
			// 
			// _name
			// 
			this._name.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this._name.Location = new System.Drawing.Point(72, 0);
			this._name.Name = "_name";
			this._name.Size = new System.Drawing.Size(312, 20);
			this._name.TabIndex = 0;
			// 
			// _labelName
			// 
			this._labelName.Location = new System.Drawing.Point(-1, 0);
			this._labelName.Name = "_labelName";
			this._labelName.Size = new System.Drawing.Size(72, 20);
			this._labelName.TabIndex = 91;
			this._labelName.Text = "Name:";
			this._labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _labelDescription
			// 
			this._labelDescription.Location = new System.Drawing.Point(-1, 25);
			this._labelDescription.Name = "_labelDescription";
			this._labelDescription.Size = new System.Drawing.Size(72, 20);
			this._labelDescription.TabIndex = 93;
			this._labelDescription.Text = "Description:";
			this._labelDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// TemplateDetailControlGeneral
			// 
			this.Controls.Add(this.splitPanel);
			this.Name = "TemplateDetailControlGeneral";
			this.Size = new System.Drawing.Size(806, 464);
			this.Load += new System.EventHandler(this.TemplateDetailControlGeneral_Load);
			this.splitPanel.ResumeLayout(false);
			this.rightPanel.ResumeLayout(false);
			this.diagnosesTopPanel.ResumeLayout(false);
			this.diagnosesTopPanel.PerformLayout();
			this.diagnosesBottomPanel.ResumeLayout(false);
			this.rightPanel0.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.leftPanel.ResumeLayout(false);
			this.proceduresBottomPanel.ResumeLayout(false);
			this.proceduresTopPanel.ResumeLayout(false);
			this.proceduresTopPanel.PerformLayout();
			this.leftPanel0.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region Public methods
		/// <summary>
		/// With true, the box switches to normal text color and is emptied only if it still shows
		/// the placeholder, so text already typed survives. With false, the placeholder overwrites
		/// whatever is in the box.
		/// </summary>
		internal void ToggleProcedureCodeText(bool enabled)
		{
			if (enabled)
			{
				procedureCodeTextBox.ForeColor = System.Drawing.Color.FromKnownColor(KnownColor.ControlText);
				
				if (!this._textProcedureCodeEntered)
				{
					this.procedureCodeTextBox.Text = "";
				}

				_textProcedureCodeEntered = true;
			}
			else
			{
				procedureCodeTextBox.Text = TemplateDetailControlGeneral.DEFAULT_PROCEDURE_CODE_TEXT;
				procedureCodeTextBox.ForeColor = System.Drawing.Color.FromKnownColor(KnownColor.GrayText);
				_textProcedureCodeEntered = false;
			}
		}
		
		/// <summary>
		/// The getter returns "" whenever the placeholder is showing, so callers never mistake the
		/// hint for a code; the setter marks any assigned value as user text.
		/// </summary>
		public string ProcedureCodeText
		{
			get
			{
				if (_textProcedureCodeEntered)
				{
					return procedureCodeTextBox.Text;
				}

				return "";
			}
			set
			{
				this.procedureCodeTextBox.Text = value;
				_textProcedureCodeEntered = true;
			}
		}
		
		/// <summary>
		/// Clear and Toggle(false) bring back the placeholder. If the box is not already focused,
		/// Focus then raises Enter, which clears the placeholder again for typing. If it is already
		/// focused, the hint stays until the next keypress.
		/// </summary>
		public void ProcedureCodeTextBoxClear()
		{
			this.procedureCodeTextBox.Clear();
			this.ToggleProcedureCodeText(false);

			this.procedureCodeTextBox.Focus();
		}


		/// <summary>
		/// Same placeholder logic as ToggleProcedureCodeText, applied to the diagnosis box and its
		/// flag.
		/// </summary>
		internal void ToggleDiagnosisCodeText(bool enabled)
		{
			if ( enabled )
			{
				diagnosisCodeTextBox.ForeColor = System.Drawing.Color.FromKnownColor(KnownColor.ControlText);

				if ( !this._textDiagnosisCodeEntered)
				{
					this.diagnosisCodeTextBox.Text = "";
				}

				_textDiagnosisCodeEntered = true;
			}
			else
			{
				diagnosisCodeTextBox.Text = TemplateDetailControlGeneral.DEFAULT_DIAGNOSIS_CODE_TEXT;
				diagnosisCodeTextBox.ForeColor = System.Drawing.Color.FromKnownColor(KnownColor.GrayText);
				_textDiagnosisCodeEntered = false;
			}
		}

		public string DiagnosisCodeText
		{
			get
			{
				if (_textDiagnosisCodeEntered)
				{
					return diagnosisCodeTextBox.Text;
				}

				return "";
			}
			set
			{
				this.diagnosisCodeTextBox.Text = value;
				_textDiagnosisCodeEntered = true;
			}
		}
		
		public void DiagnosisCodeTextBoxClear()
		{
			this.diagnosisCodeTextBox.Clear();
			this.ToggleDiagnosisCodeText(false);

			this.diagnosisCodeTextBox.Focus();
		}

        #endregion

		#region Event handlers

		private void DiagnosesGrid_Click(object sender, System.EventArgs e)
		{
		}

		private void ProceduresGrid_Click(object sender, System.EventArgs e)
		{
		}

		private void TemplateDetailControlGeneral_Load(object sender, System.EventArgs e)
		{

		}

		// splitter event forwarders
		private void splitPanel_Resize(object sender, System.EventArgs e)
		{
			// Re-running the layout on every resize keeps the two columns at half the panel width
			// each.
			this.layoutSplitPanel();
		}
		#endregion

		#region Layout methods

		/// <summary>
		/// Suspending layout makes the moves and resizes of all four panels apply in one layout
		/// pass when ResumeLayout(true) runs.
		/// </summary>
		private void layoutSplitPanel()
		{
			this.splitPanel.SuspendLayout();

			// Example: width 806 gives 806/2-5 = 398 for each column. The right column starts at x
			// = 408, leaving a 10-pixel gap. Integer division makes a width of 807 give the same
			// result.
			int panelWidth = splitPanel.Width;

			this.leftPanel0.Location = new Point(0, 8);
			this.leftPanel0.Width = panelWidth/2-5;
			this.leftPanel0.Height = leftPanel0.Height;

			// don't know why panel needs additional fudge factor here :-(
			this.leftPanel.Location = new Point(0, this.leftPanel0.Height + 5);
			this.leftPanel.Width = panelWidth/2-5;
			this.leftPanel.Height = this.splitPanel.Height - this.leftPanel0.Height;


			this.rightPanel0.Location = new Point(panelWidth/2+5, 8);
			this.rightPanel0.Width = panelWidth/2-5;
			this.rightPanel0.Height = rightPanel0.Height;

			this.rightPanel.Location = new Point(panelWidth/2+5, this.rightPanel0.Height + 5);
			this.rightPanel.Width = panelWidth/2-5;
			this.rightPanel.Height = this.splitPanel.Height - this.rightPanel0.Height;

			this.splitPanel.ResumeLayout(true);
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Focusing the box clears the placeholder and switches to normal color before the user
		/// types.
		/// </summary>
		private void diagnosisCodeTextBox_Enter(object sender, System.EventArgs e)
		{
			this.ToggleDiagnosisCodeText(true);
			this._textDiagnosisCodeEntered = true;
		}

		/// <summary>
		/// Only a completely empty box goes back to the placeholder; whitespace or any other text
		/// is kept as user input.
		/// </summary>
		private void diagnosisCodeTextBox_Leave(object sender, System.EventArgs e)
		{
			if (this.diagnosisCodeTextBox.Text == "")
			{
				this.ToggleDiagnosisCodeText(false);
			}
		}

		private void diagnosisCodeTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Marking the carriage return handled keeps it out of the TextBox. The event is raised
			// only when it has subscribers.
			if ( e.KeyChar == 13 ) // Carriage Return hit
			{
				e.Handled = true;

				if ( DiagnosisBoxEnterPressed != null ) 
				{
					DiagnosisBoxEnterPressed(this, EventArgs.Empty);
				}
			}
			else if (!this._textDiagnosisCodeEntered)
			{
				this.ToggleDiagnosisCodeText(true);
			}
		}

		private void diagnosisCodeTextBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		}

		/// <summary>
		/// Mirrors diagnosisCodeTextBox_Enter for the procedure box.
		/// </summary>
		private void procedureCodeTextBox_Enter(object sender, System.EventArgs e)
		{
			this.ToggleProcedureCodeText(true);
			this._textProcedureCodeEntered = true;
		}

		private void procedureCodeTextBox_Leave(object sender, System.EventArgs e)
		{
			if (this.procedureCodeTextBox.Text == "")
			{
				this.ToggleProcedureCodeText(false);
			}
		}

		/// <summary>
		/// Enter raises ProcedureBoxEnterPressed. Any other key clears the placeholder first if it
		/// is still showing, as in the diagnosis handler.
		/// </summary>
		private void procedureCodeTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if ( e.KeyChar == 13 ) // Carriage Return hit
			{
				e.Handled = true;

				if ( this.ProcedureBoxEnterPressed != null )
				{
					this.ProcedureBoxEnterPressed(this, EventArgs.Empty);
				}
			}
			else if (!this._textProcedureCodeEntered)
			{
				this.ToggleProcedureCodeText(true);
			}
			
		}

		private void procedureCodeTextBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		}

        private void procedureAddButton_Click(object sender, EventArgs e)
        {

        }
		
		#endregion
	}
}
