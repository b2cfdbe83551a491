namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    // Control in which all the Procedure Code's general details are edited.
    public class ProcedureDetailGeneral : UserControl
    {
        private System.ComponentModel.IContainer components;

        public ProcedureDetailGeneral()
        {
            this.InitializeComponent();
        }
		
        private void CustomPCCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.CustomPCCheckBox.Checked && this.ProcedureCodeCPTTextBox.Text.Length > 5)
            {
                this.ProcedureCodeCPTTextBox.MaxLength = 5;
                this.ProcedureCodeCPTTextBox.Text = this.ProcedureCodeCPTTextBox.Text.Substring(0, 5);
            }
            else
            {
                this.ProcedureCodeCPTTextBox.MaxLength = 16;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.ProcedureCodeText = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ProcedureCodeCPTTextBox = new System.Windows.Forms.TextBox();
            this.CustomPCCheckBox = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.ProcedureIsUsedCheckBox = new System.Windows.Forms.CheckBox();
            this.DrugNameLabel = new System.Windows.Forms.Label();
            this.NDCNumberLabel = new System.Windows.Forms.Label();
            this.OfficialNameText = new System.Windows.Forms.TextBox();
            this.LocalNameText = new System.Windows.Forms.TextBox();
            this.TOSCodeList = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.DefaultUnitText = new System.Windows.Forms.TextBox();
            this.DrugInformationSeparatorLabel = new System.Windows.Forms.Label();
            this.DrugNameText = new System.Windows.Forms.TextBox();
            this.NDCNumberText = new System.Windows.Forms.TextBox();
            this.DrugInformationLabel = new System.Windows.Forms.Label();
            this.ProcedureCategory = new Norvavo.Windows.Forms.LinkEditDeletable();
            this._selectProcedureCategory = new System.Windows.Forms.Button();
            this.DefaultRevenueCodeAutoCompleteCB = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.DefaultRevenueCodeLabel = new System.Windows.Forms.Label();
            this.UnitOfMeasureComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.UnitCountLabel = new System.Windows.Forms.Label();
            this.UnitCountText = new System.Windows.Forms.TextBox();
            this.UnitOfMeasureLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 8, 5, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(140, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Procedure or Speed Code:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProcedureCodeText
            // 
            this.ProcedureCodeText.Location = new System.Drawing.Point(156, 9);
            this.ProcedureCodeText.Margin = new System.Windows.Forms.Padding(0, 3, 3, 5);
            this.ProcedureCodeText.MaxLength = 16;
            this.ProcedureCodeText.Name = "ProcedureCodeText";
            this.ProcedureCodeText.Size = new System.Drawing.Size(100, 20);
            this.ProcedureCodeText.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(3, 34);
            this.label2.Margin = new System.Windows.Forms.Padding(3, 8, 5, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(130, 20);
            this.label2.TabIndex = 2;
            this.label2.Text = "Procedure Code (CPT):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProcedureCodeCPTTextBox
            // 
            this.ProcedureCodeCPTTextBox.Location = new System.Drawing.Point(156, 34);
            this.ProcedureCodeCPTTextBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.ProcedureCodeCPTTextBox.Name = "ProcedureCodeCPTTextBox";
            this.ProcedureCodeCPTTextBox.Size = new System.Drawing.Size(100, 20);
            this.ProcedureCodeCPTTextBox.TabIndex = 3;
            // 
            // CustomPCCheckBox
            // 
            this.CustomPCCheckBox.AutoSize = true;
            this.CustomPCCheckBox.Location = new System.Drawing.Point(265, 35);
            this.CustomPCCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.CustomPCCheckBox.Name = "CustomPCCheckBox";
            this.CustomPCCheckBox.Size = new System.Drawing.Size(89, 17);
            this.CustomPCCheckBox.TabIndex = 4;
            this.CustomPCCheckBox.Text = "Custom Code";
            this.CustomPCCheckBox.UseVisualStyleBackColor = true;
            this.CustomPCCheckBox.CheckedChanged += new System.EventHandler(this.CustomPCCheckBox_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(3, 59);
            this.label3.Margin = new System.Windows.Forms.Padding(3, 8, 5, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 20);
            this.label3.TabIndex = 5;
            this.label3.Text = "Official Name:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(3, 84);
            this.label4.Margin = new System.Windows.Forms.Padding(3, 8, 5, 5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 20);
            this.label4.TabIndex = 6;
            this.label4.Text = "Local Name:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(3, 109);
            this.label5.Margin = new System.Windows.Forms.Padding(3, 8, 5, 5);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 20);
            this.label5.TabIndex = 8;
            this.label5.Text = "TOS:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(3, 135);
            this.label6.Margin = new System.Windows.Forms.Padding(3, 8, 5, 5);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(120, 20);
            this.label6.TabIndex = 10;
            this.label6.Text = "Default Units:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProcedureIsUsedCheckBox
            // 
            this.ProcedureIsUsedCheckBox.AutoSize = true;
            this.ProcedureIsUsedCheckBox.Location = new System.Drawing.Point(156, 218);
            this.ProcedureIsUsedCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 10);
            this.ProcedureIsUsedCheckBox.Name = "ProcedureIsUsedCheckBox";
            this.ProcedureIsUsedCheckBox.Size = new System.Drawing.Size(154, 17);
            this.ProcedureIsUsedCheckBox.TabIndex = 21;
            this.ProcedureIsUsedCheckBox.Text = "Procedure is currently used";
            this.ProcedureIsUsedCheckBox.UseVisualStyleBackColor = true;

            this.DrugNameLabel.Location = new System.Drawing.Point(3, 261);
            this.DrugNameLabel.Margin = new System.Windows.Forms.Padding(3, 0, 5, 8);
            this.DrugNameLabel.Name = "DrugNameLabel";
            this.DrugNameLabel.Size = new System.Drawing.Size(120, 20);
            this.DrugNameLabel.TabIndex = 15;
            this.DrugNameLabel.Text = "Drug Name:";
            this.DrugNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.NDCNumberLabel.Location = new System.Drawing.Point(3, 285);
            this.NDCNumberLabel.Margin = new System.Windows.Forms.Padding(3, 0, 5, 5);
            this.NDCNumberLabel.Name = "NDCNumberLabel";
            this.NDCNumberLabel.Size = new System.Drawing.Size(120, 20);
            this.NDCNumberLabel.TabIndex = 17;
            this.NDCNumberLabel.Text = "NDC Number:";
            this.NDCNumberLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficialNameText
            // 
            this.OfficialNameText.Location = new System.Drawing.Point(156, 59);
            this.OfficialNameText.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.OfficialNameText.Name = "OfficialNameText";
            this.OfficialNameText.Size = new System.Drawing.Size(400, 20);
            this.OfficialNameText.TabIndex = 5;
            // 
            // LocalNameText
            // 
            this.LocalNameText.Location = new System.Drawing.Point(156, 84);
            this.LocalNameText.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.LocalNameText.Name = "LocalNameText";
            this.LocalNameText.Size = new System.Drawing.Size(400, 20);
            this.LocalNameText.TabIndex = 7;
            // 
            // TOSCodeList
            // 
            this.TOSCodeList.FormattingEnabled = true;
            this.TOSCodeList.Location = new System.Drawing.Point(156, 109);
            this.TOSCodeList.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.TOSCodeList.Name = "TOSCodeList";
            this.TOSCodeList.Size = new System.Drawing.Size(400, 21);
            this.TOSCodeList.TabIndex = 9;
            // 
            // DefaultUnitText
            // 
            this.DefaultUnitText.Location = new System.Drawing.Point(156, 135);
            this.DefaultUnitText.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.DefaultUnitText.Name = "DefaultUnitText";
            this.DefaultUnitText.Size = new System.Drawing.Size(100, 20);
            this.DefaultUnitText.TabIndex = 11;
            // 
            // DrugInformationSeparatorLabel
            // 
            this.DrugInformationSeparatorLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.DrugInformationSeparatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.DrugInformationSeparatorLabel.Location = new System.Drawing.Point(69, 248);
            this.DrugInformationSeparatorLabel.Margin = new System.Windows.Forms.Padding(3, 0, 5, 0);
            this.DrugInformationSeparatorLabel.Name = "DrugInformationSeparatorLabel";
            this.DrugInformationSeparatorLabel.Size = new System.Drawing.Size(486, 1);
            this.DrugInformationSeparatorLabel.TabIndex = 14;
            // 
            // DrugNameText
            // 
            this.DrugNameText.Location = new System.Drawing.Point(156, 261);
            this.DrugNameText.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.DrugNameText.Name = "DrugNameText";
            this.DrugNameText.Size = new System.Drawing.Size(400, 20);
            this.DrugNameText.TabIndex = 23;
            // 
            // NDCNumberText
            // 
            this.NDCNumberText.Location = new System.Drawing.Point(156, 286);
            this.NDCNumberText.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.NDCNumberText.Name = "NDCNumberText";
            this.NDCNumberText.Size = new System.Drawing.Size(400, 20);
            this.NDCNumberText.TabIndex = 25;
            // 
            // DrugInformationLabel
            // 
            this.DrugInformationLabel.AutoSize = true;
            this.DrugInformationLabel.Location = new System.Drawing.Point(3, 241);
            this.DrugInformationLabel.Margin = new System.Windows.Forms.Padding(3, 0, 5, 8);
            this.DrugInformationLabel.Name = "DrugInformationLabel";
            this.DrugInformationLabel.Size = new System.Drawing.Size(85, 13);
            this.DrugInformationLabel.TabIndex = 13;
            this.DrugInformationLabel.Text = "Drug Information";
            this.DrugInformationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProcedureCategory
            // 
            this.ProcedureCategory.HighlightText = true;
            this.ProcedureCategory.LinkText = "";
            this.ProcedureCategory.Location = new System.Drawing.Point(156, 160);
            this.ProcedureCategory.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.ProcedureCategory.Name = "ProcedureCategory";
            this.ProcedureCategory.ReadOnly = true;
            this.ProcedureCategory.Size = new System.Drawing.Size(399, 20);
            this.ProcedureCategory.TabIndex = 19;
            // 
            // _selectProcedureCategory
            // 
            this._selectProcedureCategory.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._selectProcedureCategory.Location = new System.Drawing.Point(3, 160);
            this._selectProcedureCategory.Name = "_selectProcedureCategory";
            this._selectProcedureCategory.Size = new System.Drawing.Size(148, 23);
            this._selectProcedureCategory.TabIndex = 12;
            this._selectProcedureCategory.Text = "Procedure Code Category";
            this._selectProcedureCategory.UseVisualStyleBackColor = true;
            
            // DefaultRevenueCodeAutoCompleteCB
            // 
            this.DefaultRevenueCodeAutoCompleteCB.FormattingEnabled = true;
            this.DefaultRevenueCodeAutoCompleteCB.Location = new System.Drawing.Point(156, 188);
            this.DefaultRevenueCodeAutoCompleteCB.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.DefaultRevenueCodeAutoCompleteCB.Name = "DefaultRevenueCodeAutoCompleteCB";
            this.DefaultRevenueCodeAutoCompleteCB.Size = new System.Drawing.Size(400, 21);
            this.DefaultRevenueCodeAutoCompleteCB.TabIndex = 20;
            // 
            // DefaultRevenueCodeLabel
            // 
            this.DefaultRevenueCodeLabel.Location = new System.Drawing.Point(3, 187);
            this.DefaultRevenueCodeLabel.Margin = new System.Windows.Forms.Padding(3, 8, 5, 5);
            this.DefaultRevenueCodeLabel.Name = "DefaultRevenueCodeLabel";
            this.DefaultRevenueCodeLabel.Size = new System.Drawing.Size(140, 20);
            this.DefaultRevenueCodeLabel.TabIndex = 21;
            this.DefaultRevenueCodeLabel.Text = "Default Revenue Code:";
            this.DefaultRevenueCodeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // UnitOfMeasureComboBox
            // 
            this.UnitOfMeasureComboBox.FormattingEnabled = true;
            this.UnitOfMeasureComboBox.Location = new System.Drawing.Point(156, 310);
            this.UnitOfMeasureComboBox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.UnitOfMeasureComboBox.Name = "UnitOfMeasureComboBox";
            this.UnitOfMeasureComboBox.Size = new System.Drawing.Size(400, 21);
            this.UnitOfMeasureComboBox.TabIndex = 26;
            
            // UnitOfMeasureLabel
            // 
            this.UnitOfMeasureLabel.Location = new System.Drawing.Point(3, 310);
            this.UnitOfMeasureLabel.Margin = new System.Windows.Forms.Padding(3, 0, 5, 5);
            this.UnitOfMeasureLabel.Name = "UnitOfMeasureLabel";
            this.UnitOfMeasureLabel.Size = new System.Drawing.Size(120, 20);
            this.UnitOfMeasureLabel.TabIndex = 17;
            this.UnitOfMeasureLabel.Text = "Unit of measure:";
            this.UnitOfMeasureLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // UnitCountText
            // 
            this.UnitCountText.Location = new System.Drawing.Point(156, 334);
            this.UnitCountText.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.UnitCountText.Name = "UnitCountText";
            this.UnitCountText.Size = new System.Drawing.Size(400, 20);
            this.UnitCountText.TabIndex = 27;
            
            // UnitCountLabel
            // 
            this.UnitCountLabel.Location = new System.Drawing.Point(3, 334);
            this.UnitCountLabel.Margin = new System.Windows.Forms.Padding(3, 0, 5, 5);
            this.UnitCountLabel.Name = "UnitCountLabel";
            this.UnitCountLabel.Size = new System.Drawing.Size(120, 20);
            this.UnitCountLabel.TabIndex = 17;
            this.UnitCountLabel.Text = "Unit count:";
            this.UnitCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProcedureDetailGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DefaultRevenueCodeLabel);
            this.Controls.Add(this.DefaultRevenueCodeAutoCompleteCB);
            this.Controls.Add(this._selectProcedureCategory);
            this.Controls.Add(this.ProcedureCategory);
            this.Controls.Add(this.DrugInformationLabel);
            this.Controls.Add(this.NDCNumberText);
            this.Controls.Add(this.DrugNameText);
            this.Controls.Add(this.DrugInformationSeparatorLabel);
            this.Controls.Add(this.DefaultUnitText);
            this.Controls.Add(this.TOSCodeList);
            this.Controls.Add(this.LocalNameText);
            this.Controls.Add(this.OfficialNameText);
            this.Controls.Add(this.NDCNumberLabel);
            this.Controls.Add(this.DrugNameLabel);
            this.Controls.Add(this.ProcedureIsUsedCheckBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.CustomPCCheckBox);
            this.Controls.Add(this.ProcedureCodeCPTTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ProcedureCodeText);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.UnitCountText);
            this.Controls.Add(this.UnitCountLabel);
            this.Controls.Add(this.UnitOfMeasureComboBox);
            this.Controls.Add(this.UnitOfMeasureLabel);
            this.Name = "ProcedureDetailGeneral";
            this.Size = new System.Drawing.Size(560, 306);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        internal TextBox ProcedureCodeText;
        internal TextBox ProcedureCodeCPTTextBox;
        internal CheckBox ProcedureIsUsedCheckBox;
        internal CheckBox CustomPCCheckBox;
        internal TextBox OfficialNameText;
        internal TextBox LocalNameText;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox TOSCodeList;
        internal TextBox DefaultUnitText;
        internal TextBox DrugNameText;
        internal TextBox NDCNumberText;
        internal Norvavo.Windows.Forms.LinkEditDeletable ProcedureCategory;
        internal Button _selectProcedureCategory;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox DefaultRevenueCodeAutoCompleteCB;
        internal Label DrugNameLabel;
        internal Label NDCNumberLabel;
        internal Label DrugInformationSeparatorLabel;
        internal Label DrugInformationLabel;
        internal Label DefaultRevenueCodeLabel;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox UnitOfMeasureComboBox;
        internal Label UnitCountLabel;
        internal Label UnitOfMeasureLabel;
        internal TextBox UnitCountText;
    }
}
