/*
 * Lays out a deactivation form as a two-column table inside a padded panel, with full-width
 * labels, answer controls indented by the 25-pixel first column, and fixed-height spacer rows
 * between them. The constructor adds a hidden policy control and message panel below the designer
 * rows, and a resize handler keeps the outer panel tall enough for the table.
 */
using Norvavo.Superbill.Windows.UI.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    public class DeactivateDetailGeneral : UserControl
    {

        #region "  Windows Form Designer generated code  "

        public DeactivateDetailGeneral()
        {
            // This must run first because it creates DeactivateTable and sets its RowCount, which
            // the row indexes below depend on.
            InitializeComponent();
            AutoSize = true;

            policyControl = new PolicyControl();
            policyControl.Visible = false;
            policyControl.Dock = DockStyle.Top;

            adMessagePanel = new HtmlMessagePanel();
            adMessagePanel.Visible = false;
            adMessagePanel.Dock = DockStyle.Top;

            // RowCount is 15 here, so the policy control goes in row 14 and the message panel in
            // row 15; both start hidden.
            DeactivateTable.Controls.Add(policyControl, 0, DeactivateTable.RowCount - 1);
            DeactivateTable.Controls.Add(adMessagePanel, 0, DeactivateTable.RowCount - 1+1);
            DeactivateTable.SetColumnSpan(policyControl, 2);
            DeactivateTable.SetColumnSpan(adMessagePanel, 2);

            DeactivateTable.Resize += new EventHandler(DeactivateTable_Resize);
        }


        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        internal System.Windows.Forms.TableLayoutPanel DeactivateTable;
        internal System.Windows.Forms.Label introText;
        internal System.Windows.Forms.Label deactivationQuestion;
        internal System.Windows.Forms.FlowLayoutPanel ReasonsFlow;
        internal System.Windows.Forms.Panel mainPanel;
        internal System.Windows.Forms.Label reasonQuestion;
        internal System.Windows.Forms.TextBox reasonResponse;
        internal System.Windows.Forms.Label retentionOffer;
        internal System.Windows.Forms.Panel retentionPanel;
        internal System.Windows.Forms.RadioButton retentionNo;
        internal System.Windows.Forms.RadioButton retentionYes;
        internal PolicyControl policyControl;
        internal HtmlMessagePanel adMessagePanel;

        private void DeactivateTable_Resize(object sender, EventArgs e)
        {
            // mainPanel does not size itself, so its height follows the table: a 139-pixel table
            // gives a 159-pixel panel.
            mainPanel.Height = DeactivateTable.Height + 20;
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The reason and retention controls start hidden, and layout stays suspended until every
        /// property is set.
        /// </summary>
        private void InitializeComponent()
        {
            DeactivateTable = new System.Windows.Forms.TableLayoutPanel();
            this.introText = new System.Windows.Forms.Label();
            this.deactivationQuestion = new System.Windows.Forms.Label();
            this.ReasonsFlow = new System.Windows.Forms.FlowLayoutPanel();
            this.reasonQuestion = new System.Windows.Forms.Label();
            this.reasonResponse = new System.Windows.Forms.TextBox();
            this.retentionOffer = new System.Windows.Forms.Label();
            this.retentionPanel = new System.Windows.Forms.Panel();
            this.retentionNo = new System.Windows.Forms.RadioButton();
            this.retentionYes = new System.Windows.Forms.RadioButton();
            this.mainPanel = new System.Windows.Forms.Panel();
            DeactivateTable.SuspendLayout();
            this.retentionPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // DeactivateTable
            // 
            DeactivateTable.AutoSize = true;
            DeactivateTable.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            DeactivateTable.ColumnCount = 2;
            DeactivateTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            DeactivateTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            DeactivateTable.Controls.Add(this.introText, 0, 0);
            DeactivateTable.Controls.Add(this.deactivationQuestion, 0, 2);
            DeactivateTable.Controls.Add(this.ReasonsFlow, 1, 4);
            DeactivateTable.Controls.Add(this.reasonQuestion, 0, 6);
            DeactivateTable.Controls.Add(this.reasonResponse, 1, 8);
            DeactivateTable.Controls.Add(this.retentionOffer, 0, 10);
            DeactivateTable.Controls.Add(this.retentionPanel, 1, 12);
            DeactivateTable.Dock = System.Windows.Forms.DockStyle.Top;
            DeactivateTable.Location = new System.Drawing.Point(5, 5);
            DeactivateTable.Margin = new System.Windows.Forms.Padding(0);
            DeactivateTable.Name = "DeactivateTable";
            DeactivateTable.RowCount = 15;
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 0F));
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            DeactivateTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            DeactivateTable.Size = new System.Drawing.Size(611, 139);
            DeactivateTable.TabIndex = 0;
            // 
            // IntroText
            // 
            this.introText.AutoSize = true;
            DeactivateTable.SetColumnSpan(this.introText, 2);
            this.introText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.introText.Location = new System.Drawing.Point(0, 0);
            this.introText.Margin = new System.Windows.Forms.Padding(0);
            this.introText.Name = "introText";
            this.introText.Size = new System.Drawing.Size(611, 13);
            this.introText.TabIndex = 0;
            this.introText.Text = "IntroText";
            // 
            // DeactivationQuestion
            // 
            this.deactivationQuestion.AutoSize = true;
            DeactivateTable.SetColumnSpan(this.deactivationQuestion, 2);
            this.deactivationQuestion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deactivationQuestion.Location = new System.Drawing.Point(0, 23);
            this.deactivationQuestion.Margin = new System.Windows.Forms.Padding(0);
            this.deactivationQuestion.Name = "deactivationQuestion";
            this.deactivationQuestion.Size = new System.Drawing.Size(611, 13);
            this.deactivationQuestion.TabIndex = 1;
            this.deactivationQuestion.Text = "Deactivation Question";
            // 
            // ReasonsFlow
            // 
            this.ReasonsFlow.AutoSize = true;
            this.ReasonsFlow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ReasonsFlow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ReasonsFlow.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.ReasonsFlow.Location = new System.Drawing.Point(25, 41);
            this.ReasonsFlow.Margin = new System.Windows.Forms.Padding(0);
            this.ReasonsFlow.Name = "ReasonsFlow";
            this.ReasonsFlow.Size = new System.Drawing.Size(586, 1);
            this.ReasonsFlow.TabIndex = 2;
            // 
            // reasonQuestion
            // 
            this.reasonQuestion.AutoSize = true;
            DeactivateTable.SetColumnSpan(this.reasonQuestion, 2);
            this.reasonQuestion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reasonQuestion.Location = new System.Drawing.Point(0, 51);
            this.reasonQuestion.Margin = new System.Windows.Forms.Padding(0);
            this.reasonQuestion.Name = "reasonQuestion";
            this.reasonQuestion.Size = new System.Drawing.Size(611, 13);
            this.reasonQuestion.TabIndex = 4;
            this.reasonQuestion.Text = "Reason Question?";
            this.reasonQuestion.Visible = false;
            // 
            // reasonResponse
            // 
            this.reasonResponse.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reasonResponse.Location = new System.Drawing.Point(25, 69);
            this.reasonResponse.Margin = new System.Windows.Forms.Padding(0);
            this.reasonResponse.Name = "reasonResponse";
            this.reasonResponse.Size = new System.Drawing.Size(586, 20);
            this.reasonResponse.TabIndex = 5;
            this.reasonResponse.Visible = false;
            // 
            // retentionOffer
            // 
            this.retentionOffer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.retentionOffer.AutoSize = true;
            DeactivateTable.SetColumnSpan(this.retentionOffer, 2);
            this.retentionOffer.Location = new System.Drawing.Point(0, 99);
            this.retentionOffer.Margin = new System.Windows.Forms.Padding(0);
            this.retentionOffer.Name = "retentionOffer";
            this.retentionOffer.Size = new System.Drawing.Size(611, 13);
            this.retentionOffer.TabIndex = 6;
            this.retentionOffer.Text = "Retention Offer";
            this.retentionOffer.Visible = false;
            // 
            // retentionPanel
            // 
            this.retentionPanel.AutoSize = true;
            this.retentionPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.retentionPanel.Controls.Add(this.retentionNo);
            this.retentionPanel.Controls.Add(this.retentionYes);
            this.retentionPanel.Location = new System.Drawing.Point(25, 112);
            this.retentionPanel.Margin = new System.Windows.Forms.Padding(0);
            this.retentionPanel.Name = "retentionPanel";
            this.retentionPanel.Size = new System.Drawing.Size(82, 17);
            this.retentionPanel.TabIndex = 9;
            this.retentionPanel.Visible = false;
            // 
            // retentionNo
            // 
            this.retentionNo.AutoSize = true;
            this.retentionNo.Location = new System.Drawing.Point(43, 0);
            this.retentionNo.Margin = new System.Windows.Forms.Padding(0);
            this.retentionNo.Name = "retentionNo";
            this.retentionNo.Size = new System.Drawing.Size(39, 17);
            this.retentionNo.TabIndex = 8;
            this.retentionNo.TabStop = true;
            this.retentionNo.Text = "No";
            this.retentionNo.UseVisualStyleBackColor = true;
            // 
            // retentionYes
            // 
            this.retentionYes.AutoSize = true;
            this.retentionYes.Location = new System.Drawing.Point(0, 0);
            this.retentionYes.Margin = new System.Windows.Forms.Padding(0);
            this.retentionYes.Name = "retentionYes";
            this.retentionYes.Size = new System.Drawing.Size(43, 17);
            this.retentionYes.TabIndex = 7;
            this.retentionYes.TabStop = true;
            this.retentionYes.Text = "Yes";
            this.retentionYes.UseVisualStyleBackColor = true;
            // 
            // mainPanel
            // 
            this.mainPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mainPanel.Controls.Add(DeactivateTable);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Padding = new System.Windows.Forms.Padding(5);
            this.mainPanel.Size = new System.Drawing.Size(621, 146);
            this.mainPanel.TabIndex = 2;
            // 
            // DeactivateDetailGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.mainPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DeactivateDetailGeneral";
            this.Size = new System.Drawing.Size(621, 152);
            DeactivateTable.ResumeLayout(false);
            DeactivateTable.PerformLayout();
            this.retentionPanel.ResumeLayout(false);
            this.retentionPanel.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
