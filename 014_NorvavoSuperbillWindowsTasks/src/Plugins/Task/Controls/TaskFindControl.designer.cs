namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task.Controls
{
    partial class TaskFindControl
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.RecordTypeEdit = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.TaskTypeEdit = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.DueDateEdit = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.AssignedToUserEdit = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.controlSpacing.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lookForLabel
            // 
            this._lookForLabel.Location = new System.Drawing.Point(1, 4);
            this._lookForLabel.Visible = false;
            // 
            // _lookFor
            // 
            this._lookFor.Location = new System.Drawing.Point(4, 0);
            this._lookFor.Size = new System.Drawing.Size(337, 20);
            this._lookFor.Text = "Search";
            // 
            // _searchInLabel
            // 
            this._searchInLabel.Location = new System.Drawing.Point(440, 30);
            this._searchInLabel.Visible = false;
            // 
            // _findNow
            // 
            this._findNow.Location = new System.Drawing.Point(550, 0);
            this._findNow.Size = new System.Drawing.Size(71, 21);
            // 
            // _showAll
            // 
            this._showAll.Location = new System.Drawing.Point(550, 26);
            this._showAll.Size = new System.Drawing.Size(71, 20);
            // 
            // _searchIn
            // 
            this._searchIn.Location = new System.Drawing.Point(443, 25);
            this._searchIn.Size = new System.Drawing.Size(34, 21);
            this._searchIn.Visible = false;
            // 
            // controlSpacing
            // 
            this.controlSpacing.Controls.Add(this.TaskTypeEdit);
            this.controlSpacing.Controls.Add(this.label4);
            this.controlSpacing.Controls.Add(this.RecordTypeEdit);
            this.controlSpacing.Controls.Add(this.label2);
            this.controlSpacing.Controls.Add(this.AssignedToUserEdit);
            this.controlSpacing.Controls.Add(this.DueDateEdit);
            this.controlSpacing.Controls.Add(this.label3);
            this.controlSpacing.Controls.Add(this.label1);
            this.controlSpacing.Location = new System.Drawing.Point(2, 5);
            this.controlSpacing.Margin = new System.Windows.Forms.Padding(0);
            this.controlSpacing.Size = new System.Drawing.Size(621, 48);
            this.controlSpacing.Controls.SetChildIndex(this.label1, 0);
            this.controlSpacing.Controls.SetChildIndex(this.label3, 0);
            this.controlSpacing.Controls.SetChildIndex(this.DueDateEdit, 0);
            this.controlSpacing.Controls.SetChildIndex(this.AssignedToUserEdit, 0);
            this.controlSpacing.Controls.SetChildIndex(this._searchIn, 0);
            this.controlSpacing.Controls.SetChildIndex(this._searchInLabel, 0);
            this.controlSpacing.Controls.SetChildIndex(this.label2, 0);
            this.controlSpacing.Controls.SetChildIndex(this._findNow, 0);
            this.controlSpacing.Controls.SetChildIndex(this.RecordTypeEdit, 0);
            this.controlSpacing.Controls.SetChildIndex(this.label4, 0);
            this.controlSpacing.Controls.SetChildIndex(this._showAll, 0);
            this.controlSpacing.Controls.SetChildIndex(this.TaskTypeEdit, 0);
            this.controlSpacing.Controls.SetChildIndex(this._lookForLabel, 0);
            this.controlSpacing.Controls.SetChildIndex(this._lookFor, 0);
            // 
            // mainPanel
            // 
            this.mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mainPanel.Size = new System.Drawing.Size(630, 58);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(345, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 16;
            this.label1.Text = "Due Date:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(1, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 13);
            this.label2.TabIndex = 17;
            this.label2.Text = "Record:";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(182, 29);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 18;
            this.label3.Text = "Type:";
            // 
            // RecordTypeEdit
            // 
            this.RecordTypeEdit.FormattingEnabled = true;
            this.RecordTypeEdit.Location = new System.Drawing.Point(60, 26);
            this.RecordTypeEdit.Name = "RecordTypeEdit";
            this.RecordTypeEdit.Size = new System.Drawing.Size(111, 21);
            this.RecordTypeEdit.TabIndex = 19;
            this.RecordTypeEdit.SelectedValueChanged += new System.EventHandler(this.AnyLookup_SelectedValueChanged);
            // 
            // TaskTypeEdit
            // 
            this.TaskTypeEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TaskTypeEdit.FormattingEnabled = true;
            this.TaskTypeEdit.Location = new System.Drawing.Point(231, 26);
            this.TaskTypeEdit.Name = "TaskTypeEdit";
            this.TaskTypeEdit.Size = new System.Drawing.Size(110, 21);
            this.TaskTypeEdit.TabIndex = 20;
            this.TaskTypeEdit.SelectedValueChanged += new System.EventHandler(this.AnyLookup_SelectedValueChanged);
            // 
            // DueDateEdit
            // 
            this.DueDateEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DueDateEdit.FormattingEnabled = true;
            this.DueDateEdit.Location = new System.Drawing.Point(415, 26);
            this.DueDateEdit.Name = "DueDateEdit";
            this.DueDateEdit.Size = new System.Drawing.Size(129, 21);
            this.DueDateEdit.TabIndex = 21;
            this.DueDateEdit.SelectedValueChanged += new System.EventHandler(this.AnyLookup_SelectedValueChanged);
            // 
            // AssignedToUserEdit
            // 
            this.AssignedToUserEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.AssignedToUserEdit.FormattingEnabled = true;
            this.AssignedToUserEdit.Location = new System.Drawing.Point(415, 0);
            this.AssignedToUserEdit.Name = "AssignedToUserEdit";
            this.AssignedToUserEdit.Size = new System.Drawing.Size(129, 21);
            this.AssignedToUserEdit.TabIndex = 22;
            this.AssignedToUserEdit.SelectedValueChanged += new System.EventHandler(this.AnyLookup_SelectedValueChanged);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(345, 4);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 13);
            this.label4.TabIndex = 23;
            this.label4.Text = "Assigned To:";
            // 
            // TaskFindControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Name = "TaskFindControl";
            this.Size = new System.Drawing.Size(640, 68);
            this.SizeChanged += new System.EventHandler(this.TaskFindControl_SizeChanged);
            this.controlSpacing.ResumeLayout(false);
            this.controlSpacing.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        protected internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox RecordTypeEdit;
        protected internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox TaskTypeEdit;
        protected internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox DueDateEdit;
        protected internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox AssignedToUserEdit;
        private System.Windows.Forms.Label label4;
    }
}
