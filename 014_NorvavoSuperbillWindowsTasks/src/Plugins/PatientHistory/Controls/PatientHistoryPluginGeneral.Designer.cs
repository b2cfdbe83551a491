namespace Norvavo.Superbill.Windows.Tasks.Plugins.PatientHistory.Controls
{
    partial class PatientHistoryPluginGeneral
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.panelUpperLeft = new System.Windows.Forms.Panel();
            this.Employer = new System.Windows.Forms.Label();
            this.SecondaryInsurance = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.Guarantor = new System.Windows.Forms.Label();
            this.PrimaryInsurance = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.PatientCase = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.panelUpperRight = new System.Windows.Forms.Panel();
            this.StatementNote = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.CollectionCategory = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.panelUpperRight2 = new System.Windows.Forms.Panel();
            this.LastPayment = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.UnappliedPayments = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.panelUpperRight1 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.LastVisit = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.LastStatement = new System.Windows.Forms.Label();
            this.LastDiagnosis = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.panelMiddleRight = new System.Windows.Forms.Panel();
            this.StatusCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.TransactionTypeCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.ProviderCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.TransactionTypeLabel = new System.Windows.Forms.Label();
            this.panelMiddleLeft = new System.Windows.Forms.Panel();
            this.ToDatePicker = new Norvavo.Windows.Forms.DatePicker();
            this.label12 = new System.Windows.Forms.Label();
            this.FromDatePicker = new Norvavo.Windows.Forms.DatePicker();
            this.label9 = new System.Windows.Forms.Label();
            this.ShowCombobox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.mainTable = new System.Windows.Forms.TableLayoutPanel();
            this.PanelGrid = new System.Windows.Forms.Panel();
            this.panelGridFront = new System.Windows.Forms.Panel();
            this.panelAddNote = new System.Windows.Forms.Panel();
            this.panelAddNoteInternal = new System.Windows.Forms.Panel();
            this.tableLayoutAddNote = new System.Windows.Forms.TableLayoutPanel();
            this.panelAddNoteLeft = new System.Windows.Forms.Panel();
            this.label14 = new System.Windows.Forms.Label();
            this.Note = new System.Windows.Forms.TextBox();
            this.panelAddNoteMiddle = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.AddNoteToStatementCheckBox = new System.Windows.Forms.CheckBox();
            this.AddNoteToJournalCheckBox = new System.Windows.Forms.CheckBox();
            this.panelAddNoteToChargeCheck = new System.Windows.Forms.Panel();
            this.AddNoteToChargeCheckBox = new System.Windows.Forms.CheckBox();
            this.panelAddNoteRight = new System.Windows.Forms.Panel();
            this.OkAddNote = new System.Windows.Forms.Button();
            this.CancelAddNote = new System.Windows.Forms.Button();
            this.panelChangeCollectionCategory = new System.Windows.Forms.Panel();
            this.panelCangeCollectionCategoryInternal = new System.Windows.Forms.Panel();
            this.tableLayoutPanelChangeCollectionCategory = new System.Windows.Forms.TableLayoutPanel();
            this.panelChangeCollectionCategoryLeft = new System.Windows.Forms.Panel();
            this.CollectionCategoriesComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.panelChangeCollectionCategoryRight = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.CancelCollectionCategory = new System.Windows.Forms.Button();
            this.OkChangeCollectionCategory = new System.Windows.Forms.Button();
            this.panelButtomButtons = new System.Windows.Forms.Panel();
            this.PatientStatements = new System.Windows.Forms.Button();
            this.ClearStatementNoteButton = new Norvavo.Superbill.Windows.UI.Controls.AddNoteButton();
            this.Open = new System.Windows.Forms.Button();
            this.PrintReport = new System.Windows.Forms.Button();
            this.changeCollectionCategoryButton = new System.Windows.Forms.Button();
            this.ReprintClaim = new System.Windows.Forms.Button();
            this.AddNote = new Norvavo.Superbill.Windows.UI.Controls.AddNoteButton();
            this.Separator = new System.Windows.Forms.Label();
            this.PatientStatementStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ViewPatientStatement = new System.Windows.Forms.ToolStripMenuItem();
            this.EmailAndPrintStatement = new System.Windows.Forms.ToolStripMenuItem();
            this.PrintOnlyPatientStatement = new System.Windows.Forms.ToolStripMenuItem();
            this.EmailOnlyStatement = new System.Windows.Forms.ToolStripMenuItem();
            this.TextOnlyStatement = new System.Windows.Forms.ToolStripMenuItem();
            this.panelUpperLeft.SuspendLayout();
            this.panelUpperRight.SuspendLayout();
            this.panelUpperRight2.SuspendLayout();
            this.panelUpperRight1.SuspendLayout();
            this.panelMiddleRight.SuspendLayout();
            this.panelMiddleLeft.SuspendLayout();
            this.mainTable.SuspendLayout();
            this.PanelGrid.SuspendLayout();
            this.panelAddNote.SuspendLayout();
            this.panelAddNoteInternal.SuspendLayout();
            this.tableLayoutAddNote.SuspendLayout();
            this.panelAddNoteLeft.SuspendLayout();
            this.panelAddNoteMiddle.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelAddNoteToChargeCheck.SuspendLayout();
            this.panelAddNoteRight.SuspendLayout();
            this.panelChangeCollectionCategory.SuspendLayout();
            this.panelCangeCollectionCategoryInternal.SuspendLayout();
            this.tableLayoutPanelChangeCollectionCategory.SuspendLayout();
            this.panelChangeCollectionCategoryLeft.SuspendLayout();
            this.panelChangeCollectionCategoryRight.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelButtomButtons.SuspendLayout();
            this.PatientStatementStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelUpperLeft
            // 
            this.panelUpperLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelUpperLeft.Controls.Add(this.Employer);
            this.panelUpperLeft.Controls.Add(this.SecondaryInsurance);
            this.panelUpperLeft.Controls.Add(this.label5);
            this.panelUpperLeft.Controls.Add(this.Guarantor);
            this.panelUpperLeft.Controls.Add(this.PrimaryInsurance);
            this.panelUpperLeft.Controls.Add(this.label2);
            this.panelUpperLeft.Controls.Add(this.label10);
            this.panelUpperLeft.Controls.Add(this.label1);
            this.panelUpperLeft.Controls.Add(this.PatientCase);
            this.panelUpperLeft.Controls.Add(this.label3);
            this.panelUpperLeft.Location = new System.Drawing.Point(3, 3);
            this.panelUpperLeft.Margin = new System.Windows.Forms.Padding(3, 3, 5, 2);
            this.panelUpperLeft.Name = "panelUpperLeft";
            this.panelUpperLeft.Size = new System.Drawing.Size(377, 119);
            this.panelUpperLeft.TabIndex = 0;
            // 
            // Employer
            // 
            this.Employer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Employer.AutoSize = true;
            this.Employer.Location = new System.Drawing.Point(69, 25);
            this.Employer.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.Employer.Name = "Employer";
            this.Employer.Size = new System.Drawing.Size(0, 13);
            this.Employer.TabIndex = 16;
            this.Employer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SecondaryInsurance
            // 
            this.SecondaryInsurance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SecondaryInsurance.AutoSize = true;
            this.SecondaryInsurance.Location = new System.Drawing.Point(69, 99);
            this.SecondaryInsurance.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.SecondaryInsurance.Name = "SecondaryInsurance";
            this.SecondaryInsurance.Size = new System.Drawing.Size(0, 13);
            this.SecondaryInsurance.TabIndex = 11;
            this.SecondaryInsurance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(0, 0);
            this.label5.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(63, 20);
            this.label5.TabIndex = 11;
            this.label5.Text = "Guarantor:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Guarantor
            // 
            this.Guarantor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Guarantor.AutoSize = true;
            this.Guarantor.Location = new System.Drawing.Point(69, 0);
            this.Guarantor.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.Guarantor.Name = "Guarantor";
            this.Guarantor.Size = new System.Drawing.Size(0, 13);
            this.Guarantor.TabIndex = 12;
            this.Guarantor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PrimaryInsurance
            // 
            this.PrimaryInsurance.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PrimaryInsurance.AutoSize = true;
            this.PrimaryInsurance.Location = new System.Drawing.Point(69, 75);
            this.PrimaryInsurance.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.PrimaryInsurance.Name = "PrimaryInsurance";
            this.PrimaryInsurance.Size = new System.Drawing.Size(0, 13);
            this.PrimaryInsurance.TabIndex = 10;
            this.PrimaryInsurance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 98);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 20);
            this.label2.TabIndex = 9;
            this.label2.Text = "Secondary:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(0, 25);
            this.label10.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(63, 20);
            this.label10.TabIndex = 15;
            this.label10.Text = "Employer:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 74);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 20);
            this.label1.TabIndex = 8;
            this.label1.Text = "Primary:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PatientCase
            // 
            this.PatientCase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PatientCase.Location = new System.Drawing.Point(69, 50);
            this.PatientCase.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.PatientCase.Name = "PatientCase";
            this.PatientCase.Size = new System.Drawing.Size(308, 21);
            this.PatientCase.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 50);
            this.label3.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 20);
            this.label3.TabIndex = 6;
            this.label3.Text = "Case:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelUpperRight
            // 
            this.panelUpperRight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelUpperRight.Controls.Add(this.StatementNote);
            this.panelUpperRight.Controls.Add(this.label18);
            this.panelUpperRight.Controls.Add(this.CollectionCategory);
            this.panelUpperRight.Controls.Add(this.label17);
            this.panelUpperRight.Controls.Add(this.panelUpperRight2);
            this.panelUpperRight.Controls.Add(this.panelUpperRight1);
            this.panelUpperRight.Controls.Add(this.LastDiagnosis);
            this.panelUpperRight.Controls.Add(this.label11);
            this.panelUpperRight.Location = new System.Drawing.Point(390, 3);
            this.panelUpperRight.Margin = new System.Windows.Forms.Padding(5, 3, 3, 2);
            this.panelUpperRight.Name = "panelUpperRight";
            this.panelUpperRight.Size = new System.Drawing.Size(381, 119);
            this.panelUpperRight.TabIndex = 2;
            this.panelUpperRight.Resize += new System.EventHandler(this.panelUpperRight_Resize);
            // 
            // StatementNote
            // 
            this.StatementNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StatementNote.Location = new System.Drawing.Point(107, 26);
            this.StatementNote.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.StatementNote.MaximumSize = new System.Drawing.Size(265, 15);
            this.StatementNote.Name = "StatementNote";
            this.StatementNote.Size = new System.Drawing.Size(265, 15);
            this.StatementNote.TabIndex = 28;
            this.StatementNote.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(-2, 25);
            this.label18.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(106, 20);
            this.label18.TabIndex = 27;
            this.label18.Text = "Statement Note:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CollectionCategory
            // 
            this.CollectionCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CollectionCategory.AutoSize = true;
            this.CollectionCategory.Location = new System.Drawing.Point(107, 1);
            this.CollectionCategory.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.CollectionCategory.Name = "CollectionCategory";
            this.CollectionCategory.Size = new System.Drawing.Size(0, 13);
            this.CollectionCategory.TabIndex = 26;
            this.CollectionCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(-2, 0);
            this.label17.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(106, 20);
            this.label17.TabIndex = 25;
            this.label17.Text = "Collection Category:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelUpperRight2
            // 
            this.panelUpperRight2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelUpperRight2.Controls.Add(this.LastPayment);
            this.panelUpperRight2.Controls.Add(this.label16);
            this.panelUpperRight2.Controls.Add(this.label19);
            this.panelUpperRight2.Controls.Add(this.UnappliedPayments);
            this.panelUpperRight2.Controls.Add(this.label7);
            this.panelUpperRight2.Location = new System.Drawing.Point(191, 74);
            this.panelUpperRight2.Margin = new System.Windows.Forms.Padding(0);
            this.panelUpperRight2.Name = "panelUpperRight2";
            this.panelUpperRight2.Size = new System.Drawing.Size(192, 44);
            this.panelUpperRight2.TabIndex = 24;
            // 
            // LastPayment
            // 
            this.LastPayment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LastPayment.AutoSize = true;
            this.LastPayment.Location = new System.Drawing.Point(91, 0);
            this.LastPayment.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.LastPayment.Name = "LastPayment";
            this.LastPayment.Size = new System.Drawing.Size(0, 13);
            this.LastPayment.TabIndex = 25;
            this.LastPayment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label16
            // 
            this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(91, 1);
            this.label16.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(0, 13);
            this.label16.TabIndex = 24;
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(-3, 0);
            this.label19.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(89, 20);
            this.label19.TabIndex = 23;
            this.label19.Text = "Last Payment:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UnappliedPayments
            // 
            this.UnappliedPayments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.UnappliedPayments.AutoSize = true;
            this.UnappliedPayments.Location = new System.Drawing.Point(91, 26);
            this.UnappliedPayments.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.UnappliedPayments.Name = "UnappliedPayments";
            this.UnappliedPayments.Size = new System.Drawing.Size(0, 13);
            this.UnappliedPayments.TabIndex = 22;
            this.UnappliedPayments.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(-3, 25);
            this.label7.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 20);
            this.label7.TabIndex = 21;
            this.label7.Text = "Unapplied Pmts:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelUpperRight1
            // 
            this.panelUpperRight1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelUpperRight1.Controls.Add(this.label6);
            this.panelUpperRight1.Controls.Add(this.LastVisit);
            this.panelUpperRight1.Controls.Add(this.label8);
            this.panelUpperRight1.Controls.Add(this.LastStatement);
            this.panelUpperRight1.Location = new System.Drawing.Point(0, 74);
            this.panelUpperRight1.Name = "panelUpperRight1";
            this.panelUpperRight1.Size = new System.Drawing.Size(190, 44);
            this.panelUpperRight1.TabIndex = 23;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(-2, 0);
            this.label6.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(77, 20);
            this.label6.TabIndex = 13;
            this.label6.Text = "Last Visit:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LastVisit
            // 
            this.LastVisit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LastVisit.AutoSize = true;
            this.LastVisit.Location = new System.Drawing.Point(107, 1);
            this.LastVisit.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.LastVisit.Name = "LastVisit";
            this.LastVisit.Size = new System.Drawing.Size(0, 13);
            this.LastVisit.TabIndex = 14;
            this.LastVisit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(-2, 25);
            this.label8.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(89, 20);
            this.label8.TabIndex = 17;
            this.label8.Text = "Last Statement:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LastStatement
            // 
            this.LastStatement.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LastStatement.AutoSize = true;
            this.LastStatement.Location = new System.Drawing.Point(107, 26);
            this.LastStatement.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.LastStatement.Name = "LastStatement";
            this.LastStatement.Size = new System.Drawing.Size(0, 13);
            this.LastStatement.TabIndex = 18;
            this.LastStatement.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LastDiagnosis
            // 
            this.LastDiagnosis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LastDiagnosis.AutoSize = true;
            this.LastDiagnosis.Location = new System.Drawing.Point(107, 50);
            this.LastDiagnosis.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.LastDiagnosis.Name = "LastDiagnosis";
            this.LastDiagnosis.Size = new System.Drawing.Size(0, 13);
            this.LastDiagnosis.TabIndex = 20;
            this.LastDiagnosis.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(-2, 50);
            this.label11.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(118, 20);
            this.label11.TabIndex = 19;
            this.label11.Text = "Last Diagnosis:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelMiddleRight
            // 
            this.panelMiddleRight.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMiddleRight.Controls.Add(this.StatusCombobox);
            this.panelMiddleRight.Controls.Add(this.StatusLabel);
            this.panelMiddleRight.Controls.Add(this.TransactionTypeCombobox);
            this.panelMiddleRight.Controls.Add(this.ProviderCombobox);
            this.panelMiddleRight.Controls.Add(this.label13);
            this.panelMiddleRight.Controls.Add(this.TransactionTypeLabel);
            this.panelMiddleRight.Location = new System.Drawing.Point(390, 128);
            this.panelMiddleRight.Margin = new System.Windows.Forms.Padding(5, 3, 3, 2);
            this.panelMiddleRight.Name = "panelMiddleRight";
            this.panelMiddleRight.Size = new System.Drawing.Size(381, 52);
            this.panelMiddleRight.TabIndex = 2;
            // 
            // StatusCombobox
            // 
            this.StatusCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StatusCombobox.Location = new System.Drawing.Point(108, 31);
            this.StatusCombobox.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.StatusCombobox.Name = "StatusCombobox";
            this.StatusCombobox.Size = new System.Drawing.Size(271, 21);
            this.StatusCombobox.TabIndex = 1;
            this.StatusCombobox.VisibleChanged += new System.EventHandler(this.Event_StatusTransactionCombobox_VisibleChanged);
            // 
            // StatusLabel
            // 
            this.StatusLabel.Location = new System.Drawing.Point(-2, 31);
            this.StatusLabel.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(56, 20);
            this.StatusLabel.TabIndex = 14;
            this.StatusLabel.Text = "Status:";
            this.StatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TransactionTypeCombobox
            // 
            this.TransactionTypeCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TransactionTypeCombobox.Location = new System.Drawing.Point(109, 31);
            this.TransactionTypeCombobox.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.TransactionTypeCombobox.Name = "TransactionTypeCombobox";
            this.TransactionTypeCombobox.Size = new System.Drawing.Size(269, 21);
            this.TransactionTypeCombobox.TabIndex = 13;
            this.TransactionTypeCombobox.VisibleChanged += new System.EventHandler(this.Event_StatusTransactionCombobox_VisibleChanged);
            // 
            // ProviderCombobox
            // 
            this.ProviderCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProviderCombobox.Location = new System.Drawing.Point(108, 5);
            this.ProviderCombobox.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.ProviderCombobox.Name = "ProviderCombobox";
            this.ProviderCombobox.Size = new System.Drawing.Size(271, 21);
            this.ProviderCombobox.TabIndex = 0;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(-2, 5);
            this.label13.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(79, 20);
            this.label13.TabIndex = 10;
            this.label13.Text = "Provider:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TransactionTypeLabel
            // 
            this.TransactionTypeLabel.Location = new System.Drawing.Point(-2, 31);
            this.TransactionTypeLabel.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.TransactionTypeLabel.Name = "TransactionTypeLabel";
            this.TransactionTypeLabel.Size = new System.Drawing.Size(94, 20);
            this.TransactionTypeLabel.TabIndex = 12;
            this.TransactionTypeLabel.Text = "Transactions:";
            this.TransactionTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelMiddleLeft
            // 
            this.panelMiddleLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelMiddleLeft.Controls.Add(this.ToDatePicker);
            this.panelMiddleLeft.Controls.Add(this.label12);
            this.panelMiddleLeft.Controls.Add(this.FromDatePicker);
            this.panelMiddleLeft.Controls.Add(this.label9);
            this.panelMiddleLeft.Controls.Add(this.ShowCombobox);
            this.panelMiddleLeft.Controls.Add(this.label4);
            this.panelMiddleLeft.Location = new System.Drawing.Point(3, 128);
            this.panelMiddleLeft.Margin = new System.Windows.Forms.Padding(3, 3, 5, 2);
            this.panelMiddleLeft.Name = "panelMiddleLeft";
            this.panelMiddleLeft.Size = new System.Drawing.Size(377, 52);
            this.panelMiddleLeft.TabIndex = 1;
            // 
            // ToDatePicker
            // 
            this.ToDatePicker.Drop = false;
            this.ToDatePicker.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ToDatePicker.Location = new System.Drawing.Point(208, 31);
            this.ToDatePicker.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.ToDatePicker.MaxLength = 32767;
            this.ToDatePicker.Name = "ToDatePicker";
            this.ToDatePicker.NoneAllowed = true;
            this.ToDatePicker.ObjectValue = null;
            this.ToDatePicker.Size = new System.Drawing.Size(91, 20);
            this.ToDatePicker.TabIndex = 2;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(178, 31);
            this.label12.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(82, 20);
            this.label12.TabIndex = 12;
            this.label12.Text = "To:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FromDatePicker
            // 
            this.FromDatePicker.Drop = false;
            this.FromDatePicker.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FromDatePicker.Location = new System.Drawing.Point(69, 31);
            this.FromDatePicker.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.FromDatePicker.MaxLength = 32767;
            this.FromDatePicker.Name = "FromDatePicker";
            this.FromDatePicker.NoneAllowed = true;
            this.FromDatePicker.ObjectValue = null;
            this.FromDatePicker.Size = new System.Drawing.Size(91, 20);
            this.FromDatePicker.TabIndex = 1;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(0, 31);
            this.label9.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(82, 20);
            this.label9.TabIndex = 10;
            this.label9.Text = "From:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ShowCombobox
            // 
            this.ShowCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ShowCombobox.Location = new System.Drawing.Point(69, 5);
            this.ShowCombobox.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.ShowCombobox.Name = "ShowCombobox";
            this.ShowCombobox.Size = new System.Drawing.Size(308, 21);
            this.ShowCombobox.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(0, 5);
            this.label4.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(82, 20);
            this.label4.TabIndex = 8;
            this.label4.Text = "Show:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mainTable
            // 
            this.mainTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainTable.ColumnCount = 2;
            this.mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 49.87082F));
            this.mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50.12918F));
            this.mainTable.Controls.Add(this.PanelGrid, 0, 3);
            this.mainTable.Controls.Add(this.panelMiddleLeft, 0, 2);
            this.mainTable.Controls.Add(this.panelMiddleRight, 1, 2);
            this.mainTable.Controls.Add(this.panelUpperRight, 1, 0);
            this.mainTable.Controls.Add(this.panelUpperLeft, 0, 0);
            this.mainTable.Controls.Add(this.Separator, 0, 1);
            this.mainTable.Location = new System.Drawing.Point(0, 3);
            this.mainTable.Margin = new System.Windows.Forms.Padding(2, 3, 2, 0);
            this.mainTable.Name = "mainTable";
            this.mainTable.RowCount = 4;
            this.mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 124F));
            this.mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 57F));
            this.mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 296F));
            this.mainTable.Size = new System.Drawing.Size(774, 482);
            this.mainTable.TabIndex = 0;
            // 
            // PanelGrid
            // 
            this.PanelGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainTable.SetColumnSpan(this.PanelGrid, 2);
            this.PanelGrid.Controls.Add(this.panelGridFront);
            this.PanelGrid.Controls.Add(this.panelAddNote);
            this.PanelGrid.Controls.Add(this.panelChangeCollectionCategory);
            this.PanelGrid.Controls.Add(this.panelButtomButtons);
            this.PanelGrid.Location = new System.Drawing.Point(5, 187);
            this.PanelGrid.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.PanelGrid.Name = "PanelGrid";
            this.PanelGrid.Size = new System.Drawing.Size(764, 295);
            this.PanelGrid.TabIndex = 3;
            // 
            // panelGridFront
            // 
            this.panelGridFront.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGridFront.Location = new System.Drawing.Point(0, 0);
            this.panelGridFront.Margin = new System.Windows.Forms.Padding(5);
            this.panelGridFront.Name = "panelGridFront";
            this.panelGridFront.Size = new System.Drawing.Size(764, 111);
            this.panelGridFront.TabIndex = 0;
            // 
            // panelAddNote
            // 
            this.panelAddNote.Controls.Add(this.panelAddNoteInternal);
            this.panelAddNote.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelAddNote.Location = new System.Drawing.Point(0, 111);
            this.panelAddNote.Margin = new System.Windows.Forms.Padding(5);
            this.panelAddNote.Name = "panelAddNote";
            this.panelAddNote.Size = new System.Drawing.Size(764, 83);
            this.panelAddNote.TabIndex = 1;
            // 
            // panelAddNoteInternal
            // 
            this.panelAddNoteInternal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelAddNoteInternal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelAddNoteInternal.Controls.Add(this.tableLayoutAddNote);
            this.panelAddNoteInternal.Location = new System.Drawing.Point(0, 5);
            this.panelAddNoteInternal.Margin = new System.Windows.Forms.Padding(5);
            this.panelAddNoteInternal.Name = "panelAddNoteInternal";
            this.panelAddNoteInternal.Size = new System.Drawing.Size(764, 78);
            this.panelAddNoteInternal.TabIndex = 0;
            // 
            // tableLayoutAddNote
            // 
            this.tableLayoutAddNote.ColumnCount = 3;
            this.tableLayoutAddNote.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55.04323F));
            this.tableLayoutAddNote.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 44.95677F));
            this.tableLayoutAddNote.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 107F));
            this.tableLayoutAddNote.Controls.Add(this.panelAddNoteLeft, 0, 0);
            this.tableLayoutAddNote.Controls.Add(this.panelAddNoteMiddle, 1, 0);
            this.tableLayoutAddNote.Controls.Add(this.panelAddNoteRight, 2, 0);
            this.tableLayoutAddNote.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutAddNote.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutAddNote.Margin = new System.Windows.Forms.Padding(1);
            this.tableLayoutAddNote.Name = "tableLayoutAddNote";
            this.tableLayoutAddNote.RowCount = 1;
            this.tableLayoutAddNote.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutAddNote.Size = new System.Drawing.Size(762, 76);
            this.tableLayoutAddNote.TabIndex = 0;
            // 
            // panelAddNoteLeft
            // 
            this.panelAddNoteLeft.Controls.Add(this.label14);
            this.panelAddNoteLeft.Controls.Add(this.Note);
            this.panelAddNoteLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAddNoteLeft.Location = new System.Drawing.Point(0, 0);
            this.panelAddNoteLeft.Margin = new System.Windows.Forms.Padding(0);
            this.panelAddNoteLeft.Name = "panelAddNoteLeft";
            this.panelAddNoteLeft.Size = new System.Drawing.Size(360, 76);
            this.panelAddNoteLeft.TabIndex = 16;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(5, 5);
            this.label14.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(57, 20);
            this.label14.TabIndex = 14;
            this.label14.Text = "Add Note:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Note
            // 
            this.Note.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Note.Location = new System.Drawing.Point(65, 5);
            this.Note.Multiline = true;
            this.Note.Name = "Note";
            this.Note.Size = new System.Drawing.Size(295, 66);
            this.Note.TabIndex = 13;
            // 
            // panelAddNoteMiddle
            // 
            this.panelAddNoteMiddle.Controls.Add(this.panel1);
            this.panelAddNoteMiddle.Controls.Add(this.panelAddNoteToChargeCheck);
            this.panelAddNoteMiddle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAddNoteMiddle.Location = new System.Drawing.Point(361, 1);
            this.panelAddNoteMiddle.Margin = new System.Windows.Forms.Padding(1);
            this.panelAddNoteMiddle.Name = "panelAddNoteMiddle";
            this.panelAddNoteMiddle.Size = new System.Drawing.Size(292, 74);
            this.panelAddNoteMiddle.TabIndex = 17;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.AddNoteToStatementCheckBox);
            this.panel1.Controls.Add(this.AddNoteToJournalCheckBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 21);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(292, 50);
            this.panel1.TabIndex = 1;
            // 
            // AddNoteToStatementCheckBox
            // 
            this.AddNoteToStatementCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.AddNoteToStatementCheckBox.AutoSize = true;
            this.AddNoteToStatementCheckBox.Location = new System.Drawing.Point(10, 21);
            this.AddNoteToStatementCheckBox.Name = "AddNoteToStatementCheckBox";
            this.AddNoteToStatementCheckBox.Size = new System.Drawing.Size(188, 17);
            this.AddNoteToStatementCheckBox.TabIndex = 20;
            this.AddNoteToStatementCheckBox.Text = "Add note to next patient statement";
            this.AddNoteToStatementCheckBox.UseVisualStyleBackColor = true;
            // 
            // AddNoteToJournalCheckBox
            // 
            this.AddNoteToJournalCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.AddNoteToJournalCheckBox.AutoSize = true;
            this.AddNoteToJournalCheckBox.Location = new System.Drawing.Point(10, 3);
            this.AddNoteToJournalCheckBox.Name = "AddNoteToJournalCheckBox";
            this.AddNoteToJournalCheckBox.Size = new System.Drawing.Size(150, 17);
            this.AddNoteToJournalCheckBox.TabIndex = 19;
            this.AddNoteToJournalCheckBox.Text = "Add note to patient journal";
            this.AddNoteToJournalCheckBox.UseVisualStyleBackColor = true;
            // 
            // panelAddNoteToChargeCheck
            // 
            this.panelAddNoteToChargeCheck.Controls.Add(this.AddNoteToChargeCheckBox);
            this.panelAddNoteToChargeCheck.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelAddNoteToChargeCheck.Location = new System.Drawing.Point(0, 0);
            this.panelAddNoteToChargeCheck.Margin = new System.Windows.Forms.Padding(0);
            this.panelAddNoteToChargeCheck.Name = "panelAddNoteToChargeCheck";
            this.panelAddNoteToChargeCheck.Size = new System.Drawing.Size(292, 21);
            this.panelAddNoteToChargeCheck.TabIndex = 0;
            // 
            // AddNoteToChargeCheckBox
            // 
            this.AddNoteToChargeCheckBox.AutoSize = true;
            this.AddNoteToChargeCheckBox.Checked = true;
            this.AddNoteToChargeCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AddNoteToChargeCheckBox.Location = new System.Drawing.Point(10, 5);
            this.AddNoteToChargeCheckBox.Name = "AddNoteToChargeCheckBox";
            this.AddNoteToChargeCheckBox.Size = new System.Drawing.Size(117, 17);
            this.AddNoteToChargeCheckBox.TabIndex = 18;
            this.AddNoteToChargeCheckBox.Text = "Add note to charge";
            this.AddNoteToChargeCheckBox.UseVisualStyleBackColor = true;
            // 
            // panelAddNoteRight
            // 
            this.panelAddNoteRight.Controls.Add(this.OkAddNote);
            this.panelAddNoteRight.Controls.Add(this.CancelAddNote);
            this.panelAddNoteRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelAddNoteRight.Location = new System.Drawing.Point(655, 1);
            this.panelAddNoteRight.Margin = new System.Windows.Forms.Padding(1);
            this.panelAddNoteRight.Name = "panelAddNoteRight";
            this.panelAddNoteRight.Size = new System.Drawing.Size(106, 74);
            this.panelAddNoteRight.TabIndex = 18;
            // 
            // OkAddNote
            // 
            this.OkAddNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OkAddNote.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OkAddNote.Location = new System.Drawing.Point(0, 5);
            this.OkAddNote.Name = "OkAddNote";
            this.OkAddNote.Size = new System.Drawing.Size(101, 21);
            this.OkAddNote.TabIndex = 16;
            this.OkAddNote.Text = "OK";
            this.OkAddNote.UseVisualStyleBackColor = true;
            // 
            // CancelAddNote
            // 
            this.CancelAddNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelAddNote.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelAddNote.Location = new System.Drawing.Point(0, 31);
            this.CancelAddNote.Name = "CancelAddNote";
            this.CancelAddNote.Size = new System.Drawing.Size(101, 21);
            this.CancelAddNote.TabIndex = 17;
            this.CancelAddNote.Text = "Cancel";
            this.CancelAddNote.UseVisualStyleBackColor = true;
            // 
            // panelChangeCollectionCategory
            // 
            this.panelChangeCollectionCategory.Controls.Add(this.panelCangeCollectionCategoryInternal);
            this.panelChangeCollectionCategory.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelChangeCollectionCategory.Location = new System.Drawing.Point(0, 194);
            this.panelChangeCollectionCategory.Margin = new System.Windows.Forms.Padding(5);
            this.panelChangeCollectionCategory.Name = "panelChangeCollectionCategory";
            this.panelChangeCollectionCategory.Size = new System.Drawing.Size(764, 73);
            this.panelChangeCollectionCategory.TabIndex = 2;
            // 
            // panelCangeCollectionCategoryInternal
            // 
            this.panelCangeCollectionCategoryInternal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelCangeCollectionCategoryInternal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelCangeCollectionCategoryInternal.Controls.Add(this.tableLayoutPanelChangeCollectionCategory);
            this.panelCangeCollectionCategoryInternal.Location = new System.Drawing.Point(0, 5);
            this.panelCangeCollectionCategoryInternal.Margin = new System.Windows.Forms.Padding(5);
            this.panelCangeCollectionCategoryInternal.Name = "panelCangeCollectionCategoryInternal";
            this.panelCangeCollectionCategoryInternal.Size = new System.Drawing.Size(764, 68);
            this.panelCangeCollectionCategoryInternal.TabIndex = 0;
            // 
            // tableLayoutPanelChangeCollectionCategory
            // 
            this.tableLayoutPanelChangeCollectionCategory.ColumnCount = 3;
            this.tableLayoutPanelChangeCollectionCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55.04F));
            this.tableLayoutPanelChangeCollectionCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 44.96F));
            this.tableLayoutPanelChangeCollectionCategory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 107F));
            this.tableLayoutPanelChangeCollectionCategory.Controls.Add(this.panelChangeCollectionCategoryLeft, 0, 0);
            this.tableLayoutPanelChangeCollectionCategory.Controls.Add(this.panelChangeCollectionCategoryRight, 1, 0);
            this.tableLayoutPanelChangeCollectionCategory.Controls.Add(this.panel2, 2, 0);
            this.tableLayoutPanelChangeCollectionCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelChangeCollectionCategory.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelChangeCollectionCategory.Margin = new System.Windows.Forms.Padding(1);
            this.tableLayoutPanelChangeCollectionCategory.Name = "tableLayoutPanelChangeCollectionCategory";
            this.tableLayoutPanelChangeCollectionCategory.RowCount = 1;
            this.tableLayoutPanelChangeCollectionCategory.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelChangeCollectionCategory.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 66F));
            this.tableLayoutPanelChangeCollectionCategory.Size = new System.Drawing.Size(762, 66);
            this.tableLayoutPanelChangeCollectionCategory.TabIndex = 0;
            // 
            // panelChangeCollectionCategoryLeft
            // 
            this.panelChangeCollectionCategoryLeft.Controls.Add(this.CollectionCategoriesComboBox);
            this.panelChangeCollectionCategoryLeft.Controls.Add(this.label15);
            this.panelChangeCollectionCategoryLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelChangeCollectionCategoryLeft.Location = new System.Drawing.Point(1, 1);
            this.panelChangeCollectionCategoryLeft.Margin = new System.Windows.Forms.Padding(1);
            this.panelChangeCollectionCategoryLeft.Name = "panelChangeCollectionCategoryLeft";
            this.panelChangeCollectionCategoryLeft.Size = new System.Drawing.Size(358, 64);
            this.panelChangeCollectionCategoryLeft.TabIndex = 17;
            // 
            // CollectionCategoriesComboBox
            // 
            this.CollectionCategoriesComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CollectionCategoriesComboBox.Location = new System.Drawing.Point(132, 5);
            this.CollectionCategoriesComboBox.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.CollectionCategoriesComboBox.MaxLength = 100;
            this.CollectionCategoriesComboBox.MinimumSize = new System.Drawing.Size(30, 0);
            this.CollectionCategoriesComboBox.Name = "CollectionCategoriesComboBox";
            this.CollectionCategoriesComboBox.Size = new System.Drawing.Size(224, 21);
            this.CollectionCategoriesComboBox.TabIndex = 13;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(1, 5);
            this.label15.Margin = new System.Windows.Forms.Padding(5, 5, 10, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(134, 20);
            this.label15.TabIndex = 12;
            this.label15.Text = "New Collection Category:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelChangeCollectionCategoryRight
            // 
            this.panelChangeCollectionCategoryRight.Controls.Add(this.panel3);
            this.panelChangeCollectionCategoryRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelChangeCollectionCategoryRight.Location = new System.Drawing.Point(361, 1);
            this.panelChangeCollectionCategoryRight.Margin = new System.Windows.Forms.Padding(1);
            this.panelChangeCollectionCategoryRight.Name = "panelChangeCollectionCategoryRight";
            this.panelChangeCollectionCategoryRight.Size = new System.Drawing.Size(292, 64);
            this.panelChangeCollectionCategoryRight.TabIndex = 18;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(292, 64);
            this.panel3.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.CancelCollectionCategory);
            this.panel2.Controls.Add(this.OkChangeCollectionCategory);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(655, 1);
            this.panel2.Margin = new System.Windows.Forms.Padding(1);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(106, 64);
            this.panel2.TabIndex = 19;
            // 
            // CancelCollectionCategory
            // 
            this.CancelCollectionCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelCollectionCategory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelCollectionCategory.Location = new System.Drawing.Point(0, 31);
            this.CancelCollectionCategory.Name = "CancelCollectionCategory";
            this.CancelCollectionCategory.Size = new System.Drawing.Size(101, 21);
            this.CancelCollectionCategory.TabIndex = 2;
            this.CancelCollectionCategory.Text = "Cancel";
            this.CancelCollectionCategory.UseVisualStyleBackColor = true;
            // 
            // OkChangeCollectionCategory
            // 
            this.OkChangeCollectionCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OkChangeCollectionCategory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OkChangeCollectionCategory.Location = new System.Drawing.Point(0, 5);
            this.OkChangeCollectionCategory.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.OkChangeCollectionCategory.Name = "OkChangeCollectionCategory";
            this.OkChangeCollectionCategory.Size = new System.Drawing.Size(101, 21);
            this.OkChangeCollectionCategory.TabIndex = 1;
            this.OkChangeCollectionCategory.Text = "OK";
            this.OkChangeCollectionCategory.UseVisualStyleBackColor = true;
            // 
            // panelButtomButtons
            // 
            this.panelButtomButtons.Controls.Add(this.PatientStatements);
            this.panelButtomButtons.Controls.Add(this.ClearStatementNoteButton);
            this.panelButtomButtons.Controls.Add(this.Open);
            this.panelButtomButtons.Controls.Add(this.PrintReport);
            this.panelButtomButtons.Controls.Add(this.changeCollectionCategoryButton);
            this.panelButtomButtons.Controls.Add(this.ReprintClaim);
            this.panelButtomButtons.Controls.Add(this.AddNote);
            this.panelButtomButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtomButtons.Location = new System.Drawing.Point(0, 267);
            this.panelButtomButtons.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.panelButtomButtons.Name = "panelButtomButtons";
            this.panelButtomButtons.Size = new System.Drawing.Size(764, 28);
            this.panelButtomButtons.TabIndex = 5;
            // 
            // PatientStatements
            // 
            this.PatientStatements.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PatientStatements.Location = new System.Drawing.Point(716, 4);
            this.PatientStatements.Name = "PatientStatements";
            this.PatientStatements.Size = new System.Drawing.Size(145, 22);
            this.PatientStatements.TabIndex = 6;
            this.PatientStatements.Text = "Patient Statements...";
            this.PatientStatements.Click += new System.EventHandler(this.PatientStatements_Click);
            this.PatientStatements.Visible = false;
            this.PatientStatements.Enabled = true;
            //
            // ClearStatementNoteButton
            // 
            this.ClearStatementNoteButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ClearStatementNoteButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ClearStatementNoteButton.Location = new System.Drawing.Point(184, 4);
            this.ClearStatementNoteButton.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.ClearStatementNoteButton.Name = "ClearStatementNoteButton";
            this.ClearStatementNoteButton.Size = new System.Drawing.Size(150, 22);
            this.ClearStatementNoteButton.TabIndex = 2;
            this.ClearStatementNoteButton.Text = "Clear Statement Note...";
            // 
            // Open
            // 
            this.Open.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.Open.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Open.Location = new System.Drawing.Point(0, 4);
            this.Open.Margin = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.Open.Name = "Open";
            this.Open.Size = new System.Drawing.Size(77, 22);
            this.Open.TabIndex = 0;
            this.Open.Text = "Open...";
            // 
            // PrintReport
            // 
            this.PrintReport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.PrintReport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.PrintReport.Location = new System.Drawing.Point(522, 4);
            this.PrintReport.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.PrintReport.Name = "PrintReport";
            this.PrintReport.Size = new System.Drawing.Size(84, 22);
            this.PrintReport.TabIndex = 4;
            this.PrintReport.Text = "Print Report...";
            // 
            // changeCollectionCategoryButton
            // 
            this.changeCollectionCategoryButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.changeCollectionCategoryButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.changeCollectionCategoryButton.Location = new System.Drawing.Point(344, 4);
            this.changeCollectionCategoryButton.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.changeCollectionCategoryButton.Name = "changeCollectionCategoryButton";
            this.changeCollectionCategoryButton.Size = new System.Drawing.Size(168, 22);
            this.changeCollectionCategoryButton.TabIndex = 3;
            this.changeCollectionCategoryButton.Text = "Change Collection Category...";
            // 
            // ReprintClaim
            // 
            this.ReprintClaim.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.ReprintClaim.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ReprintClaim.Location = new System.Drawing.Point(616, 4);
            this.ReprintClaim.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.ReprintClaim.Name = "ReprintClaim";
            this.ReprintClaim.Size = new System.Drawing.Size(89, 22);
            this.ReprintClaim.TabIndex = 5;
            this.ReprintClaim.Text = "Reprint Claim...";
            // 
            // AddNote
            // 
            this.AddNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.AddNote.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddNote.Location = new System.Drawing.Point(87, 4);
            this.AddNote.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
            this.AddNote.Name = "AddNote";
            this.AddNote.Size = new System.Drawing.Size(87, 22);
            this.AddNote.TabIndex = 1;
            this.AddNote.Text = "Add Note...";
            // 
            // Separator
            // 
            this.Separator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Separator.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mainTable.SetColumnSpan(this.Separator, 2);
            this.Separator.Location = new System.Drawing.Point(3, 124);
            this.Separator.Name = "Separator";
            this.Separator.Size = new System.Drawing.Size(768, 1);
            this.Separator.TabIndex = 5;
            // 
            // PatientStatementStrip
            // 
            this.PatientStatementStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ViewPatientStatement,
            this.EmailAndPrintStatement,
            this.PrintOnlyPatientStatement,
            this.EmailOnlyStatement,
            this.TextOnlyStatement});
            this.PatientStatementStrip.Name = "PatientStatementStrip";
            this.PatientStatementStrip.Size = new System.Drawing.Size(192, 92);
            // 
            // ViewPatientStatement
            // 
            this.ViewPatientStatement.Name = "ViewPatientStatement";
            this.ViewPatientStatement.Size = new System.Drawing.Size(191, 22);
            this.ViewPatientStatement.Text = "View";
            //
            // EmailAndPrintStatement
            //
            this.EmailAndPrintStatement.Name = "EmailAndPrintStatement";
            this.EmailAndPrintStatement.Size = new System.Drawing.Size(191, 22);
            this.EmailAndPrintStatement.Text = "Email and Send";
            this.EmailAndPrintStatement.Visible = false;
            this.EmailAndPrintStatement.Enabled = true;
            //
            // PrintOnlyPatientStatement
            //
            this.PrintOnlyPatientStatement.Name = "PrintOnlyPatientStatement";
            this.PrintOnlyPatientStatement.Size = new System.Drawing.Size(191, 22);
            this.PrintOnlyPatientStatement.Text = "Send Only";
            this.PrintOnlyPatientStatement.Enabled = true;
            //
            // EmailOnlyStatement
            // 
            this.EmailOnlyStatement.Name = "EmailOnlyStatement";
            this.EmailOnlyStatement.Size = new System.Drawing.Size(191, 22);
            this.EmailOnlyStatement.Text = "Email Only";
            this.EmailOnlyStatement.Visible = false;
            this.EmailOnlyStatement.Enabled = true;
            // 
            // TextOnlyStatement
            // 
            this.TextOnlyStatement.Name = "TextOnlyStatement";
            this.TextOnlyStatement.Size = new System.Drawing.Size(191, 22);
            this.TextOnlyStatement.Text = "Text Only";
            this.TextOnlyStatement.Visible = false;
            this.TextOnlyStatement.Enabled = true;
            // 
            // PatientHistoryPluginGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainTable);
            this.Name = "PatientHistoryPluginGeneral";
            this.Size = new System.Drawing.Size(780, 488);
            this.Resize += new System.EventHandler(this.PatientHistoryGeneral_Resize);
            this.panelUpperLeft.ResumeLayout(false);
            this.panelUpperLeft.PerformLayout();
            this.panelUpperRight.ResumeLayout(false);
            this.panelUpperRight.PerformLayout();
            this.panelUpperRight2.ResumeLayout(false);
            this.panelUpperRight2.PerformLayout();
            this.panelUpperRight1.ResumeLayout(false);
            this.panelUpperRight1.PerformLayout();
            this.panelMiddleRight.ResumeLayout(false);
            this.panelMiddleLeft.ResumeLayout(false);
            this.mainTable.ResumeLayout(false);
            this.PanelGrid.ResumeLayout(false);
            this.panelAddNote.ResumeLayout(false);
            this.panelAddNoteInternal.ResumeLayout(false);
            this.tableLayoutAddNote.ResumeLayout(false);
            this.panelAddNoteLeft.ResumeLayout(false);
            this.panelAddNoteLeft.PerformLayout();
            this.panelAddNoteMiddle.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelAddNoteToChargeCheck.ResumeLayout(false);
            this.panelAddNoteToChargeCheck.PerformLayout();
            this.panelAddNoteRight.ResumeLayout(false);
            this.panelChangeCollectionCategory.ResumeLayout(false);
            this.panelCangeCollectionCategoryInternal.ResumeLayout(false);
            this.tableLayoutPanelChangeCollectionCategory.ResumeLayout(false);
            this.panelChangeCollectionCategoryLeft.ResumeLayout(false);
            this.panelChangeCollectionCategoryRight.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panelButtomButtons.ResumeLayout(false);
            this.PatientStatementStrip.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelUpperLeft;
        private System.Windows.Forms.Panel panelUpperRight;
        private System.Windows.Forms.Panel panelMiddleRight;
        private System.Windows.Forms.Panel panelMiddleLeft;
        internal System.Windows.Forms.TableLayoutPanel mainTable;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox PatientCase;  
        private System.Windows.Forms.Label label3;
        internal System.Windows.Forms.Label PrimaryInsurance;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.Label SecondaryInsurance;
        private System.Windows.Forms.Label Separator;
        internal System.Windows.Forms.Label Guarantor;
        private System.Windows.Forms.Label label5;
        internal System.Windows.Forms.Label LastVisit;
        private System.Windows.Forms.Label label6;
        internal System.Windows.Forms.Label LastStatement;
        private System.Windows.Forms.Label label8;
        internal System.Windows.Forms.Label Employer;
        private System.Windows.Forms.Label label10;
        internal System.Windows.Forms.Label UnappliedPayments;
        private System.Windows.Forms.Label label7;
        internal System.Windows.Forms.Label LastDiagnosis;
        private System.Windows.Forms.Label label11;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox ShowCombobox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label9;
        internal Norvavo.Windows.Forms.DatePicker ToDatePicker;
        private System.Windows.Forms.Label label12;
        internal Norvavo.Windows.Forms.DatePicker FromDatePicker;
        private System.Windows.Forms.Label TransactionTypeLabel;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox ProviderCombobox;
        private System.Windows.Forms.Label label13;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox StatusCombobox;
        private System.Windows.Forms.Label StatusLabel;
        internal System.Windows.Forms.Panel PanelGrid;
        private System.Windows.Forms.Panel panelUpperRight1;
        private System.Windows.Forms.Panel panelUpperRight2;
        internal System.Windows.Forms.Panel panelGridFront;
        internal System.Windows.Forms.Label StatementNote;
        private System.Windows.Forms.Label label18;
        internal System.Windows.Forms.Label CollectionCategory;
        private System.Windows.Forms.Label label17;
        internal System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label14;
        internal System.Windows.Forms.TextBox Note;
        internal System.Windows.Forms.CheckBox AddNoteToStatementCheckBox;
        internal System.Windows.Forms.CheckBox AddNoteToJournalCheckBox;
        internal System.Windows.Forms.CheckBox AddNoteToChargeCheckBox;
        internal System.Windows.Forms.Button OkAddNote;
        internal System.Windows.Forms.Panel panelAddNoteLeft;
        internal System.Windows.Forms.Panel panelAddNoteMiddle;
        internal System.Windows.Forms.Panel panelAddNote;
        private System.Windows.Forms.TableLayoutPanel tableLayoutAddNote;
        private System.Windows.Forms.Panel panelAddNoteRight;
        internal System.Windows.Forms.Button CancelAddNote;
        internal System.Windows.Forms.Panel panelChangeCollectionCategory;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelChangeCollectionCategory;
        internal System.Windows.Forms.Panel panelChangeCollectionCategoryRight;
        protected internal System.Windows.Forms.Panel panelButtomButtons;
        internal System.Windows.Forms.Button Open;
        internal System.Windows.Forms.Button PrintReport;
        internal System.Windows.Forms.Button changeCollectionCategoryButton;
        internal System.Windows.Forms.Button ReprintClaim;
        internal Norvavo.Superbill.Windows.UI.Controls.AddNoteButton AddNote;
        private System.Windows.Forms.Panel panel1;
        internal System.Windows.Forms.Panel panelAddNoteToChargeCheck;
        private System.Windows.Forms.Panel panelAddNoteInternal;
        private System.Windows.Forms.Panel panelCangeCollectionCategoryInternal;
        internal System.Windows.Forms.Label LastPayment;
        internal System.Windows.Forms.Panel panelChangeCollectionCategoryLeft;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox CollectionCategoriesComboBox;  
        private System.Windows.Forms.Label label15;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox TransactionTypeCombobox;
        internal System.Windows.Forms.Button OkChangeCollectionCategory;
        internal System.Windows.Forms.Button CancelCollectionCategory;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        internal Norvavo.Superbill.Windows.UI.Controls.AddNoteButton ClearStatementNoteButton;
        private System.Windows.Forms.Button PatientStatements;
        private System.Windows.Forms.ContextMenuStrip PatientStatementStrip;
        internal System.Windows.Forms.ToolStripMenuItem ViewPatientStatement;
        internal System.Windows.Forms.ToolStripMenuItem PrintOnlyPatientStatement;
        internal System.Windows.Forms.ToolStripMenuItem EmailAndPrintStatement;
        internal System.Windows.Forms.ToolStripMenuItem EmailOnlyStatement;
        internal System.Windows.Forms.ToolStripMenuItem TextOnlyStatement;
    }
}
