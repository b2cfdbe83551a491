using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Task.Controls
{
    public class UserTaskDetailGeneral : UserControl
    {
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Label SubjectLabel;
        private Label DueDateLabel;
        private Label PriorityLabel;
        private Label StatusLabel;
        private Label RelatedToLabel;
        private Label TypeLabel;
        protected internal SeparatorDescription CommentSeparator;
        protected internal LinkEditDeletable RecordIDEdit;
        protected internal Button AssignedToButton;
        protected internal Button RecordIDButton;
        protected internal TextBox CommentEdit;
        protected internal TextBox SubjectEdit;
        protected internal DatePicker DueDateEdit;
        protected internal AutoCompleteComboBox PriorityEdit;
        protected internal AutoCompleteComboBox StatusEdit;
        protected internal AutoCompleteComboBox RelatedToEdit;
        protected internal AutoCompleteComboBox TypeEdit;
        protected internal LookupBox AssignedToEdit;
        protected internal MessagePanel messagePanel;

        public UserTaskDetailGeneral()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.AssignedToEdit = new LookupBox();
            this.RecordIDEdit = new LinkEditDeletable();
            this.CommentSeparator = new SeparatorDescription();
            this.AssignedToButton = new Button();
            this.SubjectLabel = new Label();
            this.DueDateLabel = new Label();
            this.PriorityLabel = new Label();
            this.StatusLabel = new Label();
            this.RelatedToLabel = new Label();
            this.RecordIDButton = new Button();
            this.TypeLabel = new Label();
            this.CommentEdit = new TextBox();
            this.SubjectEdit = new TextBox();
            this.DueDateEdit = new DatePicker();
            this.PriorityEdit = new AutoCompleteComboBox();
            this.StatusEdit = new AutoCompleteComboBox();
            this.RelatedToEdit = new AutoCompleteComboBox();
            this.TypeEdit = new AutoCompleteComboBox();
            this.messagePanel = new MessagePanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 96F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 109F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.AssignedToEdit, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.RecordIDEdit, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.CommentSeparator, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.AssignedToButton, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.SubjectLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.DueDateLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.PriorityLabel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.StatusLabel, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.RelatedToLabel, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.RecordIDButton, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.TypeLabel, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.CommentEdit, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.SubjectEdit, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.DueDateEdit, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.PriorityEdit, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.StatusEdit, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.RelatedToEdit, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.TypeEdit, 3, 4);
            this.tableLayoutPanel1.Controls.Add(this.messagePanel, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 7;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(709, 499);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // AssignedToEdit
            // 
            this.AssignedToEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.AssignedToEdit.ForeColor = SystemColors.HotTrack;
            this.AssignedToEdit.Location = new Point(101, 26);
            this.AssignedToEdit.Margin = new Padding(5, 10, 5, 0);
            this.AssignedToEdit.Name = "AssignedToEdit";
            this.AssignedToEdit.ReadOnlyMode = false;
            this.AssignedToEdit.Size = new Size(242, 21);
            this.AssignedToEdit.TabIndex = 1;
            // 
            // RecordIDEdit
            // 
            this.RecordIDEdit.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.RecordIDEdit.HighlightText = true;
            this.RecordIDEdit.LinkText = "";
            this.RecordIDEdit.Location = new Point(460, 78);
            this.RecordIDEdit.Margin = new Padding(3, 5, 5, 0);
            this.RecordIDEdit.Name = "RecordIDEdit";
            this.RecordIDEdit.ReadOnly = true;
            this.RecordIDEdit.ShowDelete = false;
            this.RecordIDEdit.Size = new Size(244, 21);
            this.RecordIDEdit.TabIndex = 13;
            this.RecordIDEdit.TabStop = false;
            // 
            // CommentSeparator
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.CommentSeparator, 4);
            this.CommentSeparator.DescriptionText = "Comment";
            this.CommentSeparator.DisplayDescription = true;
            this.CommentSeparator.Dock = DockStyle.Fill;
            this.CommentSeparator.FlushLeft = true;
            this.CommentSeparator.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.CommentSeparator.Location = new Point(3, 128);
            this.CommentSeparator.Margin = new Padding(3, 3, 2, 5);
            this.CommentSeparator.Name = "CommentSeparator";
            this.CommentSeparator.Size = new Size(704, 16);
            this.CommentSeparator.TabIndex = 16;
            this.CommentSeparator.TabStop = false;
            // 
            // AssignedToButton
            // 
            this.AssignedToButton.FlatStyle = FlatStyle.Flat;
            this.AssignedToButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.AssignedToButton.Location = new Point(5, 26);
            this.AssignedToButton.Margin = new Padding(5, 10, 3, 0);
            this.AssignedToButton.Name = "AssignedToButton";
            this.AssignedToButton.Size = new Size(87, 20);
            this.AssignedToButton.TabIndex = 0;
            this.AssignedToButton.Text = "Assigned To...";
            this.AssignedToButton.TextAlign = ContentAlignment.MiddleLeft;
            this.AssignedToButton.UseVisualStyleBackColor = true;
            // 
            // SubjectLabel
            // 
            this.SubjectLabel.AutoSize = true;
            this.SubjectLabel.Location = new Point(5, 55);
            this.SubjectLabel.Margin = new Padding(5, 8, 3, 0);
            this.SubjectLabel.Name = "SubjectLabel";
            this.SubjectLabel.Size = new Size(46, 13);
            this.SubjectLabel.TabIndex = 2;
            this.SubjectLabel.Text = "Subject:";
            // 
            // DueDateLabel
            // 
            this.DueDateLabel.AutoSize = true;
            this.DueDateLabel.Location = new Point(5, 81);
            this.DueDateLabel.Margin = new Padding(5, 8, 3, 0);
            this.DueDateLabel.Name = "DueDateLabel";
            this.DueDateLabel.Size = new Size(56, 13);
            this.DueDateLabel.TabIndex = 4;
            this.DueDateLabel.Text = "Due Date:";
            // 
            // PriorityLabel
            // 
            this.PriorityLabel.AutoSize = true;
            this.PriorityLabel.Location = new Point(5, 107);
            this.PriorityLabel.Margin = new Padding(5, 8, 3, 0);
            this.PriorityLabel.Name = "PriorityLabel";
            this.PriorityLabel.Size = new Size(41, 13);
            this.PriorityLabel.TabIndex = 6;
            this.PriorityLabel.Text = "Priority:";
            // 
            // StatusLabel
            // 
            this.StatusLabel.AutoSize = true;
            this.StatusLabel.Location = new Point(353, 29);
            this.StatusLabel.Margin = new Padding(5, 13, 5, 0);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new Size(40, 13);
            this.StatusLabel.TabIndex = 8;
            this.StatusLabel.Text = "Status:";
            // 
            // RelatedToLabel
            // 
            this.RelatedToLabel.AutoSize = true;
            this.RelatedToLabel.Location = new Point(353, 55);
            this.RelatedToLabel.Margin = new Padding(5, 8, 3, 0);
            this.RelatedToLabel.Name = "RelatedToLabel";
            this.RelatedToLabel.Size = new Size(63, 13);
            this.RelatedToLabel.TabIndex = 10;
            this.RelatedToLabel.Text = "Related To:";
            // 
            // RecordIDButton
            // 
            this.RecordIDButton.FlatStyle = FlatStyle.Flat;
            this.RecordIDButton.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.RecordIDButton.Location = new Point(353, 78);
            this.RecordIDButton.Margin = new Padding(5, 5, 3, 0);
            this.RecordIDButton.Name = "RecordIDButton";
            this.RecordIDButton.Size = new Size(100, 20);
            this.RecordIDButton.TabIndex = 12;
            this.RecordIDButton.Text = "Appointment ID...";
            this.RecordIDButton.TextAlign = ContentAlignment.MiddleLeft;
            this.RecordIDButton.UseVisualStyleBackColor = true;
            // 
            // TypeLabel
            // 
            this.TypeLabel.AutoSize = true;
            this.TypeLabel.Location = new Point(353, 107);
            this.TypeLabel.Margin = new Padding(5, 8, 3, 0);
            this.TypeLabel.Name = "TypeLabel";
            this.TypeLabel.Size = new Size(34, 13);
            this.TypeLabel.TabIndex = 14;
            this.TypeLabel.Text = "Type:";
            // 
            // CommentEdit
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.CommentEdit, 4);
            this.CommentEdit.Dock = DockStyle.Fill;
            this.CommentEdit.Location = new Point(5, 149);
            this.CommentEdit.Margin = new Padding(5, 0, 5, 5);
            this.CommentEdit.Multiline = true;
            this.CommentEdit.Name = "CommentEdit";
            this.CommentEdit.Size = new Size(699, 353);
            this.CommentEdit.TabIndex = 17;
            // 
            // SubjectEdit
            // 
            this.SubjectEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SubjectEdit.Location = new Point(101, 52);
            this.SubjectEdit.Margin = new Padding(5, 5, 5, 0);
            this.SubjectEdit.Name = "SubjectEdit";
            this.SubjectEdit.Size = new Size(242, 20);
            this.SubjectEdit.TabIndex = 3;
            // 
            // DueDateEdit
            // 
            this.DueDateEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DueDateEdit.Drop = false;
            this.DueDateEdit.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.DueDateEdit.Location = new Point(101, 78);
            this.DueDateEdit.Margin = new Padding(5, 5, 5, 0);
            this.DueDateEdit.MaxLength = 32767;
            this.DueDateEdit.Name = "DueDateEdit";
            this.DueDateEdit.NoneAllowed = true;
            this.DueDateEdit.ObjectValue = new System.DateTime(2003, 11, 17, 0, 0, 0, 0);
            this.DueDateEdit.Size = new Size(242, 21);
            this.DueDateEdit.TabIndex = 5;
            // 
            // PriorityEdit
            // 
            this.PriorityEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PriorityEdit.FormattingEnabled = true;
            this.PriorityEdit.Location = new Point(101, 104);
            this.PriorityEdit.Margin = new Padding(5, 5, 5, 0);
            this.PriorityEdit.Name = "PriorityEdit";
            this.PriorityEdit.Size = new Size(242, 21);
            this.PriorityEdit.TabIndex = 7;
            // 
            // StatusEdit
            // 
            this.StatusEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.StatusEdit.FormattingEnabled = true;
            this.StatusEdit.Location = new Point(460, 26);
            this.StatusEdit.Margin = new Padding(3, 10, 5, 0);
            this.StatusEdit.Name = "StatusEdit";
            this.StatusEdit.Size = new Size(244, 21);
            this.StatusEdit.TabIndex = 9;
            // 
            // RelatedToEdit
            // 
            this.RelatedToEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.RelatedToEdit.FormattingEnabled = true;
            this.RelatedToEdit.Location = new Point(460, 52);
            this.RelatedToEdit.Margin = new Padding(3, 5, 5, 0);
            this.RelatedToEdit.Name = "RelatedToEdit";
            this.RelatedToEdit.Size = new Size(244, 21);
            this.RelatedToEdit.TabIndex = 11;
            // 
            // TypeEdit
            // 
            this.TypeEdit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TypeEdit.FormattingEnabled = true;
            this.TypeEdit.Location = new Point(460, 104);
            this.TypeEdit.Margin = new Padding(3, 5, 5, 0);
            this.TypeEdit.Name = "TypeEdit";
            this.TypeEdit.Size = new Size(244, 21);
            this.TypeEdit.TabIndex = 15;
            // 
            // messagePanel
            // 
            this.messagePanel.AlertMode = false;
            this.messagePanel.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.tableLayoutPanel1.SetColumnSpan(this.messagePanel, 4);
            this.messagePanel.Location = new Point(3, 3);
            this.messagePanel.Message = "";
            this.messagePanel.MessageTextAlign = ContentAlignment.MiddleCenter;
            this.messagePanel.Name = "messagePanel";
            this.messagePanel.Padding = new Padding(5, 5, 5, 0);
            this.messagePanel.Size = new Size(703, 10);
            this.messagePanel.TabIndex = 18;
            this.messagePanel.Visible = false;
            // 
            // UserTaskDetailGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UserTaskDetailGeneral";
            this.Size = new Size(709, 499);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
