/*
 * A WinForms user control lays out the four screens of a document printing wizard: a print-range
 * and page-header options form, a download progress screen, a printing progress screen, and a
 * post-print confirmation. Each screen is a panel docked to Fill, so all four cover the same area
 * of the control. The constructor builds the controls, then hooks Resize so that both progress
 * panels are re-sized and re-positioned whenever the control changes size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    public class DocumentPrintingWizardGeneral : UserControl
    {
        internal Panel Step1Panel;
        internal Panel PageRangePanel;
        internal AutoCompleteComboBox PageStatusTypeFilterList;
        internal SeparatorDescription PageRangeHeaderSeparator;
        /// <summary>
        /// Starts checked, while the page text box and the status filter list both start disabled.
        /// </summary>
        internal RadioButton PageRangeOption1;
        internal TextBox PageRangeTextBox;
        internal Label PrintRangeInstructionLabel;
        internal Panel PageHeaderOptionsPanel;
        internal SeparatorDescription PageHeaderOptionsHeaderSeparator;
        internal System.Windows.Forms.CheckBox PrintPageMessageCheckBox;
        internal System.Windows.Forms.CheckBox PrintPageStatusCheckBox;
        internal Panel Step2Panel;
        internal Panel Step3Panel;
        internal Panel Step4Panel;
        internal Label ConfirmationHeaderLabel;
        internal RadioButton PostPrintOption1;
        internal RadioButton PostPrintOption2;
        internal Panel PrintingProgressPanel;
        internal Label PrintingStatusTopLabel;
        internal Label PrintingStatusBottomLabel;
        internal ProgressBar PrintingProgressBar;
        internal Panel DownloadProgressPanel;
        internal ProgressBar DownloadProgressBar;
        internal Label DownloadStatusBottomLabel;
        internal Label DownloadStatusTopLabel;
        internal RadioButton PageRangeOption3;
        internal RadioButton PageRangeOption2;
        internal Panel Step1HeaderPanel;
        internal Label Step1HeaderLabel1;
        private System.ComponentModel.Container components;
        public DocumentPrintingWizardGeneral() : base()
        {
            //This call is required by the Windows Form Designer.
            InitializeComponent();

            //Add any initialization after the InitializeComponent() call
            this.Resize += DocumentPrintingWizardGeneral_Resize;

            // The separator starts one pixel to the left and is one pixel wider than its panel, so
            // its left edge is hidden; for example, an 800-wide panel gives a width of 801.
            // Anchoring it left and right keeps it at full width when the panel resizes.
            PageRangeHeaderSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            PageRangeHeaderSeparator.Location = new System.Drawing.Point(-1, 0);
            PageRangeHeaderSeparator.Width = PageRangePanel.Width + 1;

            PageHeaderOptionsHeaderSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            PageHeaderOptionsHeaderSeparator.Location = new System.Drawing.Point(-1, 0);
            PageHeaderOptionsHeaderSeparator.Width = PageHeaderOptionsPanel.Width + 1;
        }

        //UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // Disposes the container only when it exists and only on an explicit dispose, not
            // during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private void InitializeComponent()
        {
            this.Step1Panel = new System.Windows.Forms.Panel();
            this.PageHeaderOptionsPanel = new System.Windows.Forms.Panel();
            this.PrintPageMessageCheckBox = new System.Windows.Forms.CheckBox();
            this.PrintPageStatusCheckBox = new System.Windows.Forms.CheckBox();
            this.PageHeaderOptionsHeaderSeparator = new SeparatorDescription();
            this.PageRangePanel = new System.Windows.Forms.Panel();
            this.PrintRangeInstructionLabel = new System.Windows.Forms.Label();
            this.PageRangeTextBox = new System.Windows.Forms.TextBox();
            this.PageRangeOption3 = new System.Windows.Forms.RadioButton();
            this.PageRangeOption2 = new System.Windows.Forms.RadioButton();
            this.PageRangeOption1 = new System.Windows.Forms.RadioButton();
            this.PageRangeHeaderSeparator = new SeparatorDescription();
            this.PageStatusTypeFilterList = new AutoCompleteComboBox();
            this.Step1HeaderPanel = new System.Windows.Forms.Panel();
            this.Step1HeaderLabel1 = new System.Windows.Forms.Label();
            this.Step2Panel = new System.Windows.Forms.Panel();
            this.DownloadProgressPanel = new System.Windows.Forms.Panel();
            this.DownloadProgressBar = new System.Windows.Forms.ProgressBar();
            this.DownloadStatusBottomLabel = new System.Windows.Forms.Label();
            this.DownloadStatusTopLabel = new System.Windows.Forms.Label();
            this.Step3Panel = new System.Windows.Forms.Panel();
            this.PrintingProgressPanel = new System.Windows.Forms.Panel();
            this.PrintingProgressBar = new System.Windows.Forms.ProgressBar();
            this.PrintingStatusBottomLabel = new System.Windows.Forms.Label();
            this.PrintingStatusTopLabel = new System.Windows.Forms.Label();
            this.Step4Panel = new System.Windows.Forms.Panel();
            this.PostPrintOption2 = new System.Windows.Forms.RadioButton();
            this.PostPrintOption1 = new System.Windows.Forms.RadioButton();
            this.ConfirmationHeaderLabel = new System.Windows.Forms.Label();
            this.Step1Panel.SuspendLayout();
            this.PageHeaderOptionsPanel.SuspendLayout();
            this.PageRangePanel.SuspendLayout();
            this.Step1HeaderPanel.SuspendLayout();
            this.Step2Panel.SuspendLayout();
            this.DownloadProgressPanel.SuspendLayout();
            this.Step3Panel.SuspendLayout();
            this.PrintingProgressPanel.SuspendLayout();
            this.Step4Panel.SuspendLayout();
            this.SuspendLayout();
            //Step1Panel
            this.Step1Panel.Controls.Add(this.PageHeaderOptionsPanel);
            this.Step1Panel.Controls.Add(this.PageRangePanel);
            this.Step1Panel.Controls.Add(this.Step1HeaderPanel);
            this.Step1Panel.Dock = DockStyle.Fill;
            this.Step1Panel.Location = new Point(0, 0);
            this.Step1Panel.Name = "Step1Panel";
            this.Step1Panel.Size = new Size(800, 600);
            this.Step1Panel.TabIndex = 0;
            //PageHeaderOptionsPanel
            this.PageHeaderOptionsPanel.Controls.Add(this.PrintPageMessageCheckBox);
            this.PageHeaderOptionsPanel.Controls.Add(this.PrintPageStatusCheckBox);
            this.PageHeaderOptionsPanel.Controls.Add(this.PageHeaderOptionsHeaderSeparator);
            this.PageHeaderOptionsPanel.Dock = DockStyle.Top;
            this.PageHeaderOptionsPanel.Location = new Point(0, 175);
            this.PageHeaderOptionsPanel.Name = "PageHeaderOptionsPanel";
            this.PageHeaderOptionsPanel.Size = new Size(800, 115);
            this.PageHeaderOptionsPanel.TabIndex = 13;
            //PrintPageMessageCheckBox
            this.PrintPageMessageCheckBox.Location = new Point(15, 45);
            this.PrintPageMessageCheckBox.Name = "PrintPageMessageCheckBox";
            this.PrintPageMessageCheckBox.Size = new Size(180, 24);
            this.PrintPageMessageCheckBox.TabIndex = 2;
            this.PrintPageMessageCheckBox.Text = "Print page notes";
            //PrintPageStatusCheckBox
            this.PrintPageStatusCheckBox.Location = new Point(15, 20);
            this.PrintPageStatusCheckBox.Name = "PrintPageStatusCheckBox";
            this.PrintPageStatusCheckBox.Size = new Size(180, 24);
            this.PrintPageStatusCheckBox.TabIndex = 1;
            this.PrintPageStatusCheckBox.Text = "Print page status";
            //PageHeaderOptionsHeaderSeparator
            this.PageHeaderOptionsHeaderSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PageHeaderOptionsHeaderSeparator.DescriptionMargin = new Padding(3, 0, 3, 0);
            this.PageHeaderOptionsHeaderSeparator.DescriptionText = "Page Header Options";
            this.PageHeaderOptionsHeaderSeparator.FlushLeft = true;
            this.PageHeaderOptionsHeaderSeparator.Location = new Point(-5, 0);
            this.PageHeaderOptionsHeaderSeparator.Name = "PageHeaderOptionsHeaderSeparator";
            this.PageHeaderOptionsHeaderSeparator.Size = new Size(200, 16);
            this.PageHeaderOptionsHeaderSeparator.TabIndex = 0;
            this.PageHeaderOptionsHeaderSeparator.TabStop = false;
            //PageRangePanel
            this.PageRangePanel.Controls.Add(this.PrintRangeInstructionLabel);
            this.PageRangePanel.Controls.Add(this.PageRangeTextBox);
            this.PageRangePanel.Controls.Add(this.PageRangeOption3);
            this.PageRangePanel.Controls.Add(this.PageRangeOption2);
            this.PageRangePanel.Controls.Add(this.PageRangeOption1);
            this.PageRangePanel.Controls.Add(this.PageRangeHeaderSeparator);
            this.PageRangePanel.Controls.Add(this.PageStatusTypeFilterList);
            this.PageRangePanel.Dock = DockStyle.Top;
            this.PageRangePanel.Location = new Point(0, 45);
            this.PageRangePanel.Name = "PageRangePanel";
            this.PageRangePanel.Size = new Size(800, 130);
            this.PageRangePanel.TabIndex = 10;
            //PrintRangeInstructionLabel
            this.PrintRangeInstructionLabel.Location = new Point(30, 100);
            this.PrintRangeInstructionLabel.Name = "PrintRangeInstructionLabel";
            this.PrintRangeInstructionLabel.Size = new Size(275, 30);
            this.PrintRangeInstructionLabel.TabIndex = 6;
            this.PrintRangeInstructionLabel.Text = "Enter page numbers and/or page ranges separated by commas. For example, 1, 3, 5-12";
            //PageRangeTextBox
            this.PageRangeTextBox.Enabled = false;
            this.PageRangeTextBox.Location = new Point(73, 71);
            this.PageRangeTextBox.Name = "PageRangeTextBox";
            this.PageRangeTextBox.Size = new Size(140, 20);
            this.PageRangeTextBox.TabIndex = 5;
            //PageRangeOption3
            this.PageRangeOption3.FlatStyle = FlatStyle.System;
            this.PageRangeOption3.Location = new Point(15, 71);
            this.PageRangeOption3.Name = "PageRangeOption3";
            this.PageRangeOption3.Size = new Size(56, 24);
            this.PageRangeOption3.TabIndex = 4;
            this.PageRangeOption3.Text = "Pages:";
            //PageRangeOption2
            this.PageRangeOption2.FlatStyle = FlatStyle.System;
            this.PageRangeOption2.Location = new Point(15, 45);
            this.PageRangeOption2.Name = "PageRangeOption2";
            this.PageRangeOption2.Size = new Size(56, 24);
            this.PageRangeOption2.TabIndex = 2;
            this.PageRangeOption2.Text = "Status:";
            //PageRangeOption1
            this.PageRangeOption1.Checked = true;
            this.PageRangeOption1.FlatStyle = FlatStyle.System;
            this.PageRangeOption1.Location = new Point(15, 20);
            this.PageRangeOption1.Name = "PageRangeOption1";
            this.PageRangeOption1.Size = new Size(100, 24);
            this.PageRangeOption1.TabIndex = 1;
            this.PageRangeOption1.TabStop = true;
            this.PageRangeOption1.Text = "All";
            //PageRangeHeaderSeparator
            this.PageRangeHeaderSeparator.DescriptionMargin = new Padding(3, 0, 3, 0);
            this.PageRangeHeaderSeparator.DescriptionText = "Print Range";
            this.PageRangeHeaderSeparator.FlushLeft = true;
            this.PageRangeHeaderSeparator.Location = new Point(4, 0);
            this.PageRangeHeaderSeparator.Name = "PageRangeHeaderSeparator";
            this.PageRangeHeaderSeparator.Size = new Size(800, 16);
            this.PageRangeHeaderSeparator.TabIndex = 0;
            this.PageRangeHeaderSeparator.TabStop = false;
            //PageStatusTypeFilterList
            this.PageStatusTypeFilterList.Enabled = false;
            this.PageStatusTypeFilterList.Location = new Point(73, 45);
            this.PageStatusTypeFilterList.Name = "PageStatusTypeFilterList";
            this.PageStatusTypeFilterList.Size = new Size(140, 21);
            this.PageStatusTypeFilterList.TabIndex = 3;
            //Step1HeaderPanel
            this.Step1HeaderPanel.Controls.Add(this.Step1HeaderLabel1);
            this.Step1HeaderPanel.Dock = DockStyle.Top;
            this.Step1HeaderPanel.Location = new Point(0, 0);
            this.Step1HeaderPanel.Name = "Step1HeaderPanel";
            this.Step1HeaderPanel.Size = new Size(800, 45);
            this.Step1HeaderPanel.TabIndex = 14;
            //Step1HeaderLabel1
            this.Step1HeaderLabel1.FlatStyle = FlatStyle.System;
            this.Step1HeaderLabel1.Location = new Point(4, 0);
            this.Step1HeaderLabel1.Name = "Step1HeaderLabel1";
            this.Step1HeaderLabel1.Size = new Size(735, 23);
            this.Step1HeaderLabel1.TabIndex = 1;
            //Step2Panel
            this.Step2Panel.Controls.Add(this.DownloadProgressPanel);
            this.Step2Panel.Dock = DockStyle.Fill;
            this.Step2Panel.Location = new Point(0, 0);
            this.Step2Panel.Name = "Step2Panel";
            this.Step2Panel.Size = new Size(800, 600);
            this.Step2Panel.TabIndex = 1;
            //DownloadProgressPanel
            this.DownloadProgressPanel.Controls.Add(this.DownloadProgressBar);
            this.DownloadProgressPanel.Controls.Add(this.DownloadStatusBottomLabel);
            this.DownloadProgressPanel.Controls.Add(this.DownloadStatusTopLabel);
            this.DownloadProgressPanel.Location = new Point(100, 233);
            this.DownloadProgressPanel.Name = "DownloadProgressPanel";
            this.DownloadProgressPanel.Size = new Size(600, 135);
            this.DownloadProgressPanel.TabIndex = 5;
            //DownloadProgressBar
            this.DownloadProgressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DownloadProgressBar.Location = new Point(0, 50);
            this.DownloadProgressBar.Name = "DownloadProgressBar";
            this.DownloadProgressBar.Size = new Size(600, 20);
            this.DownloadProgressBar.TabIndex = 1;
            //DownloadStatusBottomLabel
            this.DownloadStatusBottomLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DownloadStatusBottomLabel.Location = new Point(0, 75);
            this.DownloadStatusBottomLabel.Name = "DownloadStatusBottomLabel";
            this.DownloadStatusBottomLabel.Size = new Size(595, 55);
            this.DownloadStatusBottomLabel.TabIndex = 3;
            this.DownloadStatusBottomLabel.Text = "Downloading X of Y (Z.ZZ%)";
            //DownloadStatusTopLabel
            this.DownloadStatusTopLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DownloadStatusTopLabel.Font = new Font("Microsoft Sans Serif", 11.25f);
            this.DownloadStatusTopLabel.Location = new Point(5, 5);
            this.DownloadStatusTopLabel.Name = "DownloadStatusTopLabel";
            this.DownloadStatusTopLabel.Size = new Size(590, 45);
            this.DownloadStatusTopLabel.TabIndex = 0;
            this.DownloadStatusTopLabel.Text = "Downloading the document - [NAME]";
            this.DownloadStatusTopLabel.TextAlign = ContentAlignment.MiddleCenter;
            //Step3Panel
            this.Step3Panel.Controls.Add(this.PrintingProgressPanel);
            this.Step3Panel.Dock = DockStyle.Fill;
            this.Step3Panel.Location = new Point(0, 0);
            this.Step3Panel.Name = "Step3Panel";
            this.Step3Panel.Size = new Size(800, 600);
            this.Step3Panel.TabIndex = 2;
            //PrintingProgressPanel
            this.PrintingProgressPanel.Controls.Add(this.PrintingProgressBar);
            this.PrintingProgressPanel.Controls.Add(this.PrintingStatusBottomLabel);
            this.PrintingProgressPanel.Controls.Add(this.PrintingStatusTopLabel);
            this.PrintingProgressPanel.Location = new Point(95, 233);
            this.PrintingProgressPanel.Name = "PrintingProgressPanel";
            this.PrintingProgressPanel.Size = new Size(600, 135);
            this.PrintingProgressPanel.TabIndex = 4;
            //PrintingProgressBar
            this.PrintingProgressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PrintingProgressBar.Location = new Point(0, 50);
            this.PrintingProgressBar.Name = "PrintingProgressBar";
            this.PrintingProgressBar.Size = new Size(600, 20);
            this.PrintingProgressBar.TabIndex = 1;
            //PrintingStatusBottomLabel
            this.PrintingStatusBottomLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PrintingStatusBottomLabel.Location = new Point(0, 75);
            this.PrintingStatusBottomLabel.Name = "PrintingStatusBottomLabel";
            this.PrintingStatusBottomLabel.Size = new Size(595, 55);
            this.PrintingStatusBottomLabel.TabIndex = 3;
            this.PrintingStatusBottomLabel.Text = "Printing Page X of Y (Z.ZZ%)";
            //PrintingStatusTopLabel
            this.PrintingStatusTopLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PrintingStatusTopLabel.Font = new Font("Microsoft Sans Serif", 11.25f);
            this.PrintingStatusTopLabel.Location = new Point(5, 5);
            this.PrintingStatusTopLabel.Name = "PrintingStatusTopLabel";
            this.PrintingStatusTopLabel.Size = new Size(590, 45);
            this.PrintingStatusTopLabel.TabIndex = 0;
            this.PrintingStatusTopLabel.Text = "Printing the document - [NAME]";
            this.PrintingStatusTopLabel.TextAlign = ContentAlignment.MiddleCenter;
            //Step4Panel
            this.Step4Panel.Controls.Add(this.PostPrintOption2);
            this.Step4Panel.Controls.Add(this.PostPrintOption1);
            this.Step4Panel.Controls.Add(this.ConfirmationHeaderLabel);
            this.Step4Panel.Dock = DockStyle.Fill;
            this.Step4Panel.Location = new Point(0, 0);
            this.Step4Panel.Name = "Step4Panel";
            this.Step4Panel.Size = new Size(800, 600);
            this.Step4Panel.TabIndex = 3;
            //PostPrintOption2
            this.PostPrintOption2.FlatStyle = FlatStyle.System;
            this.PostPrintOption2.Location = new Point(10, 65);
            this.PostPrintOption2.Name = "PostPrintOption2";
            this.PostPrintOption2.Size = new Size(230, 24);
            this.PostPrintOption2.TabIndex = 2;
            this.PostPrintOption2.Text = "No, please print all selected pages again";
            //PostPrintOption1
            this.PostPrintOption1.FlatStyle = FlatStyle.System;
            this.PostPrintOption1.Location = new Point(10, 40);
            this.PostPrintOption1.Name = "PostPrintOption1";
            this.PostPrintOption1.Size = new Size(230, 24);
            this.PostPrintOption1.TabIndex = 1;
            this.PostPrintOption1.Text = "Yes, all of my selected pages printed correctly";
            //ConfirmationHeaderLabel
            this.ConfirmationHeaderLabel.Location = new Point(5, 15);
            this.ConfirmationHeaderLabel.Name = "ConfirmationHeaderLabel";
            this.ConfirmationHeaderLabel.Size = new Size(785, 23);
            this.ConfirmationHeaderLabel.TabIndex = 0;
            this.ConfirmationHeaderLabel.Text = "Did all pages of your document print correctly?";
            //DocumentPrintingWizardGeneral
            this.Controls.Add(this.Step1Panel);
            this.Controls.Add(this.Step4Panel);
            this.Controls.Add(this.Step3Panel);
            this.Controls.Add(this.Step2Panel);
            this.Name = "DocumentPrintingWizardGeneral";
            this.Size = new Size(800, 600);
            this.Step1Panel.ResumeLayout(false);
            this.PageHeaderOptionsPanel.ResumeLayout(false);
            this.PageRangePanel.ResumeLayout(false);
            this.PageRangePanel.PerformLayout();
            this.Step1HeaderPanel.ResumeLayout(false);
            this.Step2Panel.ResumeLayout(false);
            this.DownloadProgressPanel.ResumeLayout(false);
            this.Step3Panel.ResumeLayout(false);
            this.PrintingProgressPanel.ResumeLayout(false);
            this.Step4Panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private void Step2Panel_Paint(object sender, PaintEventArgs e)
        {
        }

        private void DocumentPrintingWizardGeneral_Resize(object sender, System.EventArgs e)
        {
            int DownloadProgressPanelWidth;
            int DownloadProgressPanelLocationLeft;
            int PrintingProgressPanelWidth;
            int PrintingProgressPanelLocationLeft;
            // Each progress panel gets 60% of the control's width, starting 20% in from the left,
            // with its bottom edge at the vertical middle. For example, at 800x600 a 135-high
            // panel gets width 480, left 160 and top 300-135=165. Convert.ToInt32 rounds to the
            // nearest integer, so a width of 801 gives 481.
            DownloadProgressPanelWidth = Convert.ToInt32(this.Width * 0.60);
            DownloadProgressPanelLocationLeft = Convert.ToInt32(this.Width * 0.20);
            DownloadProgressPanel.Top = Convert.ToInt32(this.Height * 0.5 - DownloadProgressPanel.Height);
            DownloadProgressPanel.Left = DownloadProgressPanelLocationLeft;
            DownloadProgressPanel.Width = DownloadProgressPanelWidth;
            // Uses the same sizing as the download panel, so the two progress screens line up at
            // any size.
            PrintingProgressPanelWidth = Convert.ToInt32(this.Width * 0.60);
            PrintingProgressPanelLocationLeft = Convert.ToInt32(this.Width * 0.20);
            PrintingProgressPanel.Top = Convert.ToInt32(this.Height * 0.5 - PrintingProgressPanel.Height);
            PrintingProgressPanel.Left = PrintingProgressPanelLocationLeft;
            PrintingProgressPanel.Width = PrintingProgressPanelWidth;
        }
    }
}
