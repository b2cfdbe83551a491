/*
 * Lays out a form for one document's details: a File button with a path box, label, name and
 * status fields, read-only type and date labels, a claim-processing section with a checkbox and a
 * document-type combo, and a multiline notes box. Most inputs are internal fields, so code
 * elsewhere in the assembly fills them, reads them and wires their events. Four panels are added
 * to _mainPanel in reverse order because docking places the last-added one first: FilePanel sits
 * at the top, then LastModifiedPanel, then ClaimProcessingPanel, and NotesPanel fills what
 * remains.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using System.ComponentModel;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    public class DocumentDetailGeneral : System.Windows.Forms.UserControl
    {
        private Panel _mainPanel;
        /// <summary>
        /// FileButton gets no click handler here; other code in the assembly wires it and reads or
        /// writes FileText.
        /// </summary>
        internal System.Windows.Forms.Button FileButton;
        internal System.Windows.Forms.TextBox FileText;
        private System.Windows.Forms.Label lblName;
        internal System.Windows.Forms.TextBox NameText;
        internal System.Windows.Forms.TextBox NotesText;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel FilePanel;
        internal System.Windows.Forms.Panel LastModifiedPanel;
        private System.Windows.Forms.Panel NotesPanel;
        internal System.Windows.Forms.Panel ClaimProcessingPanel;
        /// <summary>
        /// LastModified, Type and CreatedDate are given no text in this class, so they stay blank
        /// until outside code sets them.
        /// </summary>
        internal System.Windows.Forms.Label LastModified;
        internal System.Windows.Forms.Label NameLabel;
        internal AutoCompleteComboBox DocumentLabelType;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// LastModifiedSeparator is drawn as a one-pixel black line, like label1 and
        /// claimProcessingPanelLabel1.
        /// </summary>
        private System.Windows.Forms.Label LastModifiedSeparator;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label claimProcessingPanelLabel3;
        private System.Windows.Forms.Label claimProcessingPanelLabel1;
        private System.Windows.Forms.Label claimProcessingPanelLabel2;
        internal System.Windows.Forms.Label claimProcessingPanelLabel4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// This checkbox starts unchecked because InitializeComponent sets Checked to false through
        /// a CheckBox cast.
        /// </summary>
        internal NullableCheckbox claimProcessingPanelCheckBox;
        internal AutoCompleteComboBox ElectronicDocumentType;
        internal System.Windows.Forms.Label Type;
        internal AutoCompleteComboBox DocumentStatus;
        private Label label5;
        internal Label CreatedDate;
        private Label label8;

        private System.ComponentModel.Container components;

        public DocumentDetailGeneral()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the container's components only on an explicit dispose. Base cleanup runs in
        /// both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this._mainPanel = new System.Windows.Forms.Panel();
            this.ClaimProcessingPanel = new System.Windows.Forms.Panel();
            this.claimProcessingPanelLabel3 = new System.Windows.Forms.Label();
            this.claimProcessingPanelLabel1 = new System.Windows.Forms.Label();
            this.claimProcessingPanelLabel2 = new System.Windows.Forms.Label();
            this.claimProcessingPanelCheckBox = new Norvavo.Windows.Forms.NullableCheckbox();
            this.claimProcessingPanelLabel4 = new System.Windows.Forms.Label();
            this.ElectronicDocumentType = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.NotesPanel = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.NotesText = new System.Windows.Forms.TextBox();
            this.LastModifiedPanel = new System.Windows.Forms.Panel();
            this.CreatedDate = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.Type = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.LastModifiedSeparator = new System.Windows.Forms.Label();
            this.LastModified = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.FilePanel = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.DocumentStatus = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.DocumentLabelType = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.NameLabel = new System.Windows.Forms.Label();
            this.FileText = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.NameText = new System.Windows.Forms.TextBox();
            this.FileButton = new System.Windows.Forms.Button();
            this._mainPanel.SuspendLayout();
            this.ClaimProcessingPanel.SuspendLayout();
            this.NotesPanel.SuspendLayout();
            this.LastModifiedPanel.SuspendLayout();
            this.FilePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mainPanel
            // 
            this._mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._mainPanel.Controls.Add(this.NotesPanel);
            this._mainPanel.Controls.Add(this.ClaimProcessingPanel);
            this._mainPanel.Controls.Add(this.LastModifiedPanel);
            this._mainPanel.Controls.Add(this.FilePanel);
            this._mainPanel.Location = new System.Drawing.Point(5, 5);
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.Size = new System.Drawing.Size(460, 440);
            this._mainPanel.TabIndex = 0;
            // 
            // ClaimProcessingPanel
            // 
            this.ClaimProcessingPanel.Controls.Add(this.claimProcessingPanelLabel3);
            this.ClaimProcessingPanel.Controls.Add(this.claimProcessingPanelLabel1);
            this.ClaimProcessingPanel.Controls.Add(this.claimProcessingPanelLabel2);
            this.ClaimProcessingPanel.Controls.Add(this.claimProcessingPanelCheckBox);
            this.ClaimProcessingPanel.Controls.Add(this.claimProcessingPanelLabel4);
            this.ClaimProcessingPanel.Controls.Add(this.ElectronicDocumentType);
            this.ClaimProcessingPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ClaimProcessingPanel.Location = new System.Drawing.Point(0, 174);
            this.ClaimProcessingPanel.Name = "ClaimProcessingPanel";
            this.ClaimProcessingPanel.Size = new System.Drawing.Size(460, 66);
            this.ClaimProcessingPanel.TabIndex = 3;
            // 
            // claimProcessingPanelLabel3
            // 
            this.claimProcessingPanelLabel3.AutoSize = true;
            this.claimProcessingPanelLabel3.Location = new System.Drawing.Point(-2, 0);
            this.claimProcessingPanelLabel3.Name = "claimProcessingPanelLabel3";
            this.claimProcessingPanelLabel3.Size = new System.Drawing.Size(87, 13);
            this.claimProcessingPanelLabel3.TabIndex = 1;
            this.claimProcessingPanelLabel3.Text = "Claim Processing";
            // 
            // claimProcessingPanelLabel1
            // 
            this.claimProcessingPanelLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.claimProcessingPanelLabel1.BackColor = System.Drawing.Color.Black;
            this.claimProcessingPanelLabel1.Location = new System.Drawing.Point(34, 6);
            this.claimProcessingPanelLabel1.Name = "claimProcessingPanelLabel1";
            this.claimProcessingPanelLabel1.Size = new System.Drawing.Size(430, 1);
            this.claimProcessingPanelLabel1.TabIndex = 2;
            this.claimProcessingPanelLabel1.Text = "claimProcessingPanelLabel1";
            // 
            // claimProcessingPanelLabel2
            // 
            this.claimProcessingPanelLabel2.AutoSize = true;
            this.claimProcessingPanelLabel2.Location = new System.Drawing.Point(-2, 20);
            this.claimProcessingPanelLabel2.Name = "claimProcessingPanelLabel2";
            this.claimProcessingPanelLabel2.Size = new System.Drawing.Size(94, 13);
            this.claimProcessingPanelLabel2.TabIndex = 8;
            this.claimProcessingPanelLabel2.Text = "Include with claim:";
            // 
            // claimProcessingPanelCheckBox
            // 
            this.claimProcessingPanelCheckBox.AutoSize = true;
            this.claimProcessingPanelCheckBox.Location = new System.Drawing.Point(98, 20);
            this.claimProcessingPanelCheckBox.Name = "claimProcessingPanelCheckBox";
            this.claimProcessingPanelCheckBox.Size = new System.Drawing.Size(15, 14);
            this.claimProcessingPanelCheckBox.TabIndex = 8;
            ((System.Windows.Forms.CheckBox)this.claimProcessingPanelCheckBox).Checked = false;
            // 
            // claimProcessingPanelLabel4
            // 
            this.claimProcessingPanelLabel4.AutoSize = true;
            this.claimProcessingPanelLabel4.Location = new System.Drawing.Point(-2, 40);
            this.claimProcessingPanelLabel4.Name = "claimProcessingPanelLabel4";
            this.claimProcessingPanelLabel4.Size = new System.Drawing.Size(86, 13);
            this.claimProcessingPanelLabel4.TabIndex = 8;
            this.claimProcessingPanelLabel4.Text = "Document Type:";
            // 
            // ElectronicDocumentType
            // 
            this.ElectronicDocumentType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ElectronicDocumentType.Location = new System.Drawing.Point(90, 38);
            this.ElectronicDocumentType.Name = "ElectronicDocumentType";
            this.ElectronicDocumentType.Size = new System.Drawing.Size(370, 21);
            this.ElectronicDocumentType.TabIndex = 4;
            // 
            // NotesPanel
            // 
            this.NotesPanel.Controls.Add(this.label3);
            this.NotesPanel.Controls.Add(this.label1);
            this.NotesPanel.Controls.Add(this.NotesText);
            this.NotesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NotesPanel.Location = new System.Drawing.Point(0, 240);
            this.NotesPanel.Name = "NotesPanel";
            this.NotesPanel.Size = new System.Drawing.Size(460, 196);
            this.NotesPanel.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(-2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "Notes";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(34, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(430, 1);
            this.label1.TabIndex = 7;
            this.label1.Text = "label1";
            // 
            // NotesText
            // 
            this.NotesText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NotesText.Location = new System.Drawing.Point(0, 17);
            this.NotesText.Multiline = true;
            this.NotesText.Name = "NotesText";
            this.NotesText.Size = new System.Drawing.Size(460, 163);
            this.NotesText.TabIndex = 0;
            // 
            // LastModifiedPanel
            // 
            this.LastModifiedPanel.Controls.Add(this.CreatedDate);
            this.LastModifiedPanel.Controls.Add(this.label8);
            this.LastModifiedPanel.Controls.Add(this.Type);
            this.LastModifiedPanel.Controls.Add(this.label4);
            this.LastModifiedPanel.Controls.Add(this.LastModifiedSeparator);
            this.LastModifiedPanel.Controls.Add(this.LastModified);
            this.LastModifiedPanel.Controls.Add(this.label2);
            this.LastModifiedPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LastModifiedPanel.Location = new System.Drawing.Point(0, 105);
            this.LastModifiedPanel.Name = "LastModifiedPanel";
            this.LastModifiedPanel.Size = new System.Drawing.Size(460, 69);
            this.LastModifiedPanel.TabIndex = 2;
            // 
            // CreatedDate
            // 
            this.CreatedDate.Location = new System.Drawing.Point(87, 30);
            this.CreatedDate.Name = "CreatedDate";
            this.CreatedDate.Size = new System.Drawing.Size(285, 16);
            this.CreatedDate.TabIndex = 10;
            this.CreatedDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(-2, 30);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(80, 16);
            this.label8.TabIndex = 9;
            this.label8.Text = "Date Created:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Type
            // 
            this.Type.Location = new System.Drawing.Point(87, 10);
            this.Type.Name = "Type";
            this.Type.Size = new System.Drawing.Size(285, 16);
            this.Type.TabIndex = 8;
            this.Type.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(-2, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(75, 16);
            this.label4.TabIndex = 7;
            this.label4.Text = "Type:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LastModifiedSeparator
            // 
            this.LastModifiedSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LastModifiedSeparator.BackColor = System.Drawing.Color.Black;
            this.LastModifiedSeparator.Location = new System.Drawing.Point(0, 2);
            this.LastModifiedSeparator.Name = "LastModifiedSeparator";
            this.LastModifiedSeparator.Size = new System.Drawing.Size(460, 1);
            this.LastModifiedSeparator.TabIndex = 6;
            this.LastModifiedSeparator.Text = "label1";
            // 
            // LastModified
            // 
            this.LastModified.Location = new System.Drawing.Point(87, 50);
            this.LastModified.Name = "LastModified";
            this.LastModified.Size = new System.Drawing.Size(285, 16);
            this.LastModified.TabIndex = 5;
            this.LastModified.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(-2, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(82, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Last Modified:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FilePanel
            // 
            this.FilePanel.Controls.Add(this.label5);
            this.FilePanel.Controls.Add(this.DocumentStatus);
            this.FilePanel.Controls.Add(this.DocumentLabelType);
            this.FilePanel.Controls.Add(this.label7);
            this.FilePanel.Controls.Add(this.NameLabel);
            this.FilePanel.Controls.Add(this.FileText);
            this.FilePanel.Controls.Add(this.lblName);
            this.FilePanel.Controls.Add(this.NameText);
            this.FilePanel.Controls.Add(this.FileButton);
            this.FilePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.FilePanel.Location = new System.Drawing.Point(0, 0);
            this.FilePanel.Name = "FilePanel";
            this.FilePanel.Size = new System.Drawing.Size(460, 105);
            this.FilePanel.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(-2, 80);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(80, 23);
            this.label5.TabIndex = 97;
            this.label5.Text = "Status:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DocumentStatus
            // 
            this.DocumentStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DocumentStatus.Location = new System.Drawing.Point(90, 80);
            this.DocumentStatus.Name = "DocumentStatus";
            this.DocumentStatus.Size = new System.Drawing.Size(370, 21);
            this.DocumentStatus.TabIndex = 4;
            // 
            // DocumentLabelType
            // 
            this.DocumentLabelType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DocumentLabelType.Location = new System.Drawing.Point(90, 30);
            this.DocumentLabelType.Name = "DocumentLabelType";
            this.DocumentLabelType.Size = new System.Drawing.Size(370, 21);
            this.DocumentLabelType.TabIndex = 2;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(-2, 30);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(96, 20);
            this.label7.TabIndex = 95;
            this.label7.Text = "Document Label:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NameLabel
            // 
            this.NameLabel.AutoSize = true;
            this.NameLabel.Location = new System.Drawing.Point(90, 60);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(0, 13);
            this.NameLabel.TabIndex = 4;
            // 
            // FileText
            // 
            this.FileText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FileText.Location = new System.Drawing.Point(90, 5);
            this.FileText.Name = "FileText";
            this.FileText.Size = new System.Drawing.Size(370, 20);
            this.FileText.TabIndex = 1;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(-2, 57);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(82, 16);
            this.lblName.TabIndex = 2;
            this.lblName.Text = "Name:";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NameText
            // 
            this.NameText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.NameText.Location = new System.Drawing.Point(90, 55);
            this.NameText.Name = "NameText";
            this.NameText.Size = new System.Drawing.Size(370, 20);
            this.NameText.TabIndex = 3;
            // 
            // FileButton
            // 
            this.FileButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FileButton.Location = new System.Drawing.Point(1, 5);
            this.FileButton.Name = "FileButton";
            this.FileButton.Size = new System.Drawing.Size(77, 21);
            this.FileButton.TabIndex = 0;
            this.FileButton.Text = "&File";
            // 
            // DocumentDetailGeneral
            // 
            this.Controls.Add(this._mainPanel);
            this.Name = "DocumentDetailGeneral";
            this.Size = new System.Drawing.Size(470, 440);
            this._mainPanel.ResumeLayout(false);
            this.ClaimProcessingPanel.ResumeLayout(false);
            this.ClaimProcessingPanel.PerformLayout();
            this.NotesPanel.ResumeLayout(false);
            this.NotesPanel.PerformLayout();
            this.LastModifiedPanel.ResumeLayout(false);
            this.FilePanel.ResumeLayout(false);
            this.FilePanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
