/*
 * Builds the document-processing screen. An instructions banner sits at the top. The left panel
 * holds a checkbox page list above stacked property panels: action, label and name, record type
 * and lookup, page status and notes, document status and notes, and an OK button. A splitter
 * separates it from a right panel that shows the page image. The designer code lays out every
 * control except the image viewer, which the constructor creates afterwards and adds to the right
 * panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    public class DocumentProcessGeneral : System.Windows.Forms.UserControl
    {
        #region Row and Page Numbers Constants

        /// <summary>
        /// Width in pixels of the first list column, which holds the page label.
        /// </summary>
        private const int PAGE_LIST_COLUMN_WIDTH_PAGES = 80;
        /// <summary>
        /// The Status column is made far wider than the 268-pixel list, so it always reaches the
        /// right edge and overflows into horizontal scrolling.
        /// </summary>
        private const int PAGE_LIST_COLUMN_WIDTH_STATUS = 2000;

        #endregion

        #region Controls

        /// <summary>
        /// Created in the constructor rather than in InitializeComponent, so Dispose releases it
        /// explicitly.
        /// </summary>
        internal ZoomableImageBoxX PageDetailViewer;
        internal Panel TopPanel;
        internal Panel LeftPanel;
        internal Splitter LtRtPanelSplitter;
        internal Panel RightPanel;
        internal Panel PagePropPanel;
        internal Panel InstructionsPanel;
        internal Label InstructionHeaderLabel;
        internal Label InstructionTextLabel;
        internal Panel PagePropPanel1;
        internal Panel PagePropPanel2;
        internal Panel PagePropPanel3;
        internal Label DocumentActionLabel;
        internal AutoCompleteComboBox DocumentActionList;
        internal Label DocumentNameLabel;
        internal Label DocumentLabelTypeLabel;
        internal TextBox DocumentNameTextBox;
        internal Panel PageListPanel;
        internal ListView PageListView;
        internal CheckBox ShowUnprocessedCheckBox;
        internal AutoCompleteComboBox DocumentLabelTypeList;
        internal Panel PagePropPanel4;
        internal Panel PagePropPanel6;
        internal Button OKButton;
        internal Panel PagePropPanel5;
        internal TextBox DocumentNotesTextBox;
        internal AutoCompleteComboBox DocumentStatusTypeList;
        internal Label label3;
        internal Label label4;
        internal TextBox PageNotesTextBox;
        internal AutoCompleteComboBox PageStatusTypeList;
        internal Label NotesLabel;
        internal Label PageStatusLabel;
        internal LookupBox RecordLookupBox;
        internal AutoCompleteComboBox RecordTypeList;
        internal Button RecordSelectorButton;
        internal Label RecordTypeLabel;
        /// <summary>
        /// Nothing in this class assigns it, so it stays null unless set elsewhere; Dispose checks
        /// for that.
        /// </summary>
        private System.ComponentModel.Container components;

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first, because every step below uses panels and lists that
        /// it creates.
        /// </summary>
        public DocumentProcessGeneral()
            : base()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            //
            // Create Document Detail View
            //
            PageDetailViewer = new ZoomableImageBoxX();
            // Fills RightPanel, which is itself docked Fill, so the image takes all the space
            // right of the splitter.
            PageDetailViewer.Dock = DockStyle.Fill;
            // TabStop false keeps the viewer out of keyboard tab order.
            PageDetailViewer.PagerVisible = false;
            PageDetailViewer.TabStop = false;

            //
            // Add PageDetailViewer to RightPanel
            //
            RightPanel.Controls.Add(PageDetailViewer);
            //
            // Add columns to PageList ListView
            //
            PageListView.Columns.Add("Pages", PAGE_LIST_COLUMN_WIDTH_PAGES, HorizontalAlignment.Left);
            PageListView.Columns.Add("Status", PAGE_LIST_COLUMN_WIDTH_STATUS, HorizontalAlignment.Left);
            // A zero-width column stays in each row without being visible, so a page ID can be
            // carried alongside what is shown.
            PageListView.Columns.Add("ID", 0, HorizontalAlignment.Left);
            // This overrides the designer's Scrollable = false so the 2000-pixel Status column can
            // be scrolled.
            PageListView.Scrollable = true;
            //
            // Automatic properties changes
            //
            DocumentActionList.DropDownStyle = ComboBoxStyle.DropDownList;
            // DropDownList limits these lists to their items, with no free typing.
            DocumentLabelTypeList.DropDownStyle = ComboBoxStyle.DropDownList;
            RecordTypeList.DropDownStyle = ComboBoxStyle.DropDownList;
            PageStatusTypeList.DropDownStyle = ComboBoxStyle.DropDownList;
            //
            // Work around for a flaky .NET framework issue
            //
            PageNotesTextBox.Text = "";
        }
        #endregion

    #region Dispose

        /// <summary>
        /// Cleanup
        /// </summary>
        /// <remarks>
        /// Dispose of controls created on the fly
        /// </remarks>
        protected override void Dispose(bool disposing)
        {
            // The finally block makes base.Dispose run even if disposing a child control throws.
            try
            {
                if (disposing)
                {
                    //
                    // Dispose of the controls
                    //
                    PageDetailViewer.Dispose();

                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
            }
            finally
            {
                //
                // cleanup the base
                //
                base.Dispose(disposing);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TopPanel = new System.Windows.Forms.Panel();
            this.InstructionsPanel = new System.Windows.Forms.Panel();
            this.InstructionHeaderLabel = new System.Windows.Forms.Label();
            this.InstructionTextLabel = new System.Windows.Forms.Label();
            this.LeftPanel = new System.Windows.Forms.Panel();
            this.PageListPanel = new System.Windows.Forms.Panel();
            this.PageListView = new System.Windows.Forms.ListView();
            this.ShowUnprocessedCheckBox = new System.Windows.Forms.CheckBox();
            this.PagePropPanel = new System.Windows.Forms.Panel();
            this.PagePropPanel3 = new System.Windows.Forms.Panel();
            this.RecordLookupBox = new Norvavo.Windows.Forms.LookupBox();
            this.RecordTypeList = new AutoCompleteComboBox();
            this.RecordSelectorButton = new System.Windows.Forms.Button();
            this.RecordTypeLabel = new System.Windows.Forms.Label();
            this.PagePropPanel2 = new System.Windows.Forms.Panel();
            this.DocumentNameTextBox = new System.Windows.Forms.TextBox();
            this.DocumentLabelTypeLabel = new System.Windows.Forms.Label();
            this.DocumentLabelTypeList = new AutoCompleteComboBox();
            this.DocumentNameLabel = new System.Windows.Forms.Label();
            this.PagePropPanel1 = new System.Windows.Forms.Panel();
            this.DocumentActionList = new AutoCompleteComboBox();
            this.DocumentActionLabel = new System.Windows.Forms.Label();
            this.LtRtPanelSplitter = new System.Windows.Forms.Splitter();
            this.RightPanel = new System.Windows.Forms.Panel();
            this.PagePropPanel4 = new System.Windows.Forms.Panel();
            this.PageNotesTextBox = new System.Windows.Forms.TextBox();
            this.PageStatusTypeList = new AutoCompleteComboBox();
            this.NotesLabel = new System.Windows.Forms.Label();
            this.PageStatusLabel = new System.Windows.Forms.Label();
            this.PagePropPanel6 = new System.Windows.Forms.Panel();
            this.OKButton = new System.Windows.Forms.Button();
            this.PagePropPanel5 = new System.Windows.Forms.Panel();
            this.DocumentNotesTextBox = new System.Windows.Forms.TextBox();
            this.DocumentStatusTypeList = new AutoCompleteComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.TopPanel.SuspendLayout();
            this.InstructionsPanel.SuspendLayout();
            this.LeftPanel.SuspendLayout();
            this.PageListPanel.SuspendLayout();
            this.PagePropPanel.SuspendLayout();
            this.PagePropPanel3.SuspendLayout();
            this.PagePropPanel2.SuspendLayout();
            this.PagePropPanel1.SuspendLayout();
            this.PagePropPanel4.SuspendLayout();
            this.PagePropPanel6.SuspendLayout();
            this.PagePropPanel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.InstructionsPanel);
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopPanel.Location = new System.Drawing.Point(5, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.TopPanel.Size = new System.Drawing.Size(800, 55);
            this.TopPanel.TabIndex = 0;
            // 
            // InstructionsPanel
            // 
            this.InstructionsPanel.BackColor = System.Drawing.SystemColors.Info;
            this.InstructionsPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.InstructionsPanel.Controls.Add(this.InstructionHeaderLabel);
            this.InstructionsPanel.Controls.Add(this.InstructionTextLabel);
            this.InstructionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.InstructionsPanel.Location = new System.Drawing.Point(0, 0);
            this.InstructionsPanel.Name = "InstructionsPanel";
            this.InstructionsPanel.Size = new System.Drawing.Size(800, 50);
            this.InstructionsPanel.TabIndex = 0;
            // 
            // InstructionHeaderLabel
            // 
            this.InstructionHeaderLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InstructionHeaderLabel.Location = new System.Drawing.Point(5, 5);
            this.InstructionHeaderLabel.Name = "InstructionHeaderLabel";
            this.InstructionHeaderLabel.Size = new System.Drawing.Size(70, 12);
            this.InstructionHeaderLabel.TabIndex = 1;
            this.InstructionHeaderLabel.Text = "Instructions:";
            // 
            // InstructionTextLabel
            // 
            this.InstructionTextLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InstructionTextLabel.Location = new System.Drawing.Point(5, 5);
            this.InstructionTextLabel.Name = "InstructionTextLabel";
            this.InstructionTextLabel.Size = new System.Drawing.Size(790, 38);
            this.InstructionTextLabel.TabIndex = 2;
            // 
            // LeftPanel
            // 
            this.LeftPanel.Controls.Add(this.PageListPanel);
            this.LeftPanel.Controls.Add(this.PagePropPanel);
            this.LeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftPanel.Location = new System.Drawing.Point(5, 55);
            this.LeftPanel.Name = "LeftPanel";
            this.LeftPanel.Size = new System.Drawing.Size(268, 542);
            this.LeftPanel.TabIndex = 1;
            // 
            // PageListPanel
            // 
            this.PageListPanel.Controls.Add(this.PageListView);
            this.PageListPanel.Controls.Add(this.ShowUnprocessedCheckBox);
            this.PageListPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PageListPanel.Location = new System.Drawing.Point(0, 0);
            this.PageListPanel.Name = "PageListPanel";
            this.PageListPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.PageListPanel.Size = new System.Drawing.Size(268, 223);
            this.PageListPanel.TabIndex = 6;
            this.PageListPanel.TabStop = true;
            // 
            // PageListView
            // 
            this.PageListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PageListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PageListView.CheckBoxes = true;
            this.PageListView.FullRowSelect = true;
            this.PageListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.PageListView.Location = new System.Drawing.Point(0, 30);
            this.PageListView.MultiSelect = false;
            this.PageListView.Name = "PageListView";
            this.PageListView.Scrollable = false;
            this.PageListView.Size = new System.Drawing.Size(268, 188);
            this.PageListView.TabIndex = 9;
            this.PageListView.UseCompatibleStateImageBehavior = false;
            this.PageListView.View = System.Windows.Forms.View.Details;
            // 
            // ShowUnprocessedCheckBox
            // 
            this.ShowUnprocessedCheckBox.Location = new System.Drawing.Point(10, 5);
            this.ShowUnprocessedCheckBox.Name = "ShowUnprocessedCheckBox";
            this.ShowUnprocessedCheckBox.Size = new System.Drawing.Size(215, 20);
            this.ShowUnprocessedCheckBox.TabIndex = 8;
            this.ShowUnprocessedCheckBox.Text = "Show unprocessed pages only";
            // 
            // PagePropPanel
            // 
            this.PagePropPanel.AutoSize = true;
            this.PagePropPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.PagePropPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PagePropPanel.Controls.Add(this.PagePropPanel5);
            this.PagePropPanel.Controls.Add(this.PagePropPanel6);
            this.PagePropPanel.Controls.Add(this.PagePropPanel4);
            this.PagePropPanel.Controls.Add(this.PagePropPanel3);
            this.PagePropPanel.Controls.Add(this.PagePropPanel2);
            this.PagePropPanel.Controls.Add(this.PagePropPanel1);
            this.PagePropPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PagePropPanel.Location = new System.Drawing.Point(0, 223);
            this.PagePropPanel.Name = "PagePropPanel";
            this.PagePropPanel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.PagePropPanel.Size = new System.Drawing.Size(268, 319);
            this.PagePropPanel.TabIndex = 5;
            this.PagePropPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.PagePropPanel_Paint);
            // 
            // PagePropPanel3
            // 
            this.PagePropPanel3.Controls.Add(this.RecordLookupBox);
            this.PagePropPanel3.Controls.Add(this.RecordTypeList);
            this.PagePropPanel3.Controls.Add(this.RecordSelectorButton);
            this.PagePropPanel3.Controls.Add(this.RecordTypeLabel);
            this.PagePropPanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.PagePropPanel3.Location = new System.Drawing.Point(0, 81);
            this.PagePropPanel3.Name = "PagePropPanel3";
            this.PagePropPanel3.Size = new System.Drawing.Size(266, 50);
            this.PagePropPanel3.TabIndex = 18;
            // 
            // RecordLookupBox
            // 
            this.RecordLookupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RecordLookupBox.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.RecordLookupBox.Location = new System.Drawing.Point(105, 26);
            this.RecordLookupBox.Name = "RecordLookupBox";
            this.RecordLookupBox.Size = new System.Drawing.Size(158, 20);
            this.RecordLookupBox.TabIndex = 11;
            // 
            // RecordTypeList
            // 
            this.RecordTypeList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RecordTypeList.Location = new System.Drawing.Point(105, 0);
            this.RecordTypeList.Name = "RecordTypeList";
            this.RecordTypeList.Size = new System.Drawing.Size(158, 21);
            this.RecordTypeList.TabIndex = 9;
            // 
            // RecordSelectorButton
            // 
            this.RecordSelectorButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RecordSelectorButton.Location = new System.Drawing.Point(2, 26);
            this.RecordSelectorButton.Name = "RecordSelectorButton";
            this.RecordSelectorButton.Size = new System.Drawing.Size(88, 20);
            this.RecordSelectorButton.TabIndex = 10;
            this.RecordSelectorButton.Text = "Appointment...";
            this.RecordSelectorButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RecordTypeLabel
            // 
            this.RecordTypeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.RecordTypeLabel.Location = new System.Drawing.Point(2, 0);
            this.RecordTypeLabel.Name = "RecordTypeLabel";
            this.RecordTypeLabel.Size = new System.Drawing.Size(75, 21);
            this.RecordTypeLabel.TabIndex = 8;
            this.RecordTypeLabel.Text = "Record Type:";
            this.RecordTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PagePropPanel2
            // 
            this.PagePropPanel2.Controls.Add(this.DocumentNameTextBox);
            this.PagePropPanel2.Controls.Add(this.DocumentLabelTypeLabel);
            this.PagePropPanel2.Controls.Add(this.DocumentLabelTypeList);
            this.PagePropPanel2.Controls.Add(this.DocumentNameLabel);
            this.PagePropPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.PagePropPanel2.Location = new System.Drawing.Point(0, 31);
            this.PagePropPanel2.Name = "PagePropPanel2";
            this.PagePropPanel2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.PagePropPanel2.Size = new System.Drawing.Size(266, 50);
            this.PagePropPanel2.TabIndex = 17;
            // 
            // DocumentNameTextBox
            // 
            this.DocumentNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DocumentNameTextBox.Location = new System.Drawing.Point(105, 25);
            this.DocumentNameTextBox.Name = "DocumentNameTextBox";
            this.DocumentNameTextBox.Size = new System.Drawing.Size(158, 20);
            this.DocumentNameTextBox.TabIndex = 3;
            // 
            // DocumentLabelTypeLabel
            // 
            this.DocumentLabelTypeLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.DocumentLabelTypeLabel.Location = new System.Drawing.Point(2, 0);
            this.DocumentLabelTypeLabel.Name = "DocumentLabelTypeLabel";
            this.DocumentLabelTypeLabel.Size = new System.Drawing.Size(75, 21);
            this.DocumentLabelTypeLabel.TabIndex = 0;
            this.DocumentLabelTypeLabel.Text = "Label:";
            this.DocumentLabelTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DocumentLabelTypeList
            // 
            this.DocumentLabelTypeList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DocumentLabelTypeList.Location = new System.Drawing.Point(105, 0);
            this.DocumentLabelTypeList.Name = "DocumentLabelTypeList";
            this.DocumentLabelTypeList.Size = new System.Drawing.Size(158, 21);
            this.DocumentLabelTypeList.TabIndex = 1;
            // 
            // DocumentNameLabel
            // 
            this.DocumentNameLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.DocumentNameLabel.Location = new System.Drawing.Point(2, 25);
            this.DocumentNameLabel.Name = "DocumentNameLabel";
            this.DocumentNameLabel.Size = new System.Drawing.Size(75, 20);
            this.DocumentNameLabel.TabIndex = 2;
            this.DocumentNameLabel.Text = "Name:";
            this.DocumentNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PagePropPanel1
            // 
            this.PagePropPanel1.Controls.Add(this.DocumentActionList);
            this.PagePropPanel1.Controls.Add(this.DocumentActionLabel);
            this.PagePropPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.PagePropPanel1.Location = new System.Drawing.Point(0, 5);
            this.PagePropPanel1.Name = "PagePropPanel1";
            this.PagePropPanel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.PagePropPanel1.Size = new System.Drawing.Size(266, 26);
            this.PagePropPanel1.TabIndex = 16;
            // 
            // DocumentActionList
            // 
            this.DocumentActionList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DocumentActionList.Location = new System.Drawing.Point(105, 0);
            this.DocumentActionList.Name = "DocumentActionList";
            this.DocumentActionList.Size = new System.Drawing.Size(158, 21);
            this.DocumentActionList.TabIndex = 1;
            // 
            // DocumentActionLabel
            // 
            this.DocumentActionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.DocumentActionLabel.Location = new System.Drawing.Point(3, 0);
            this.DocumentActionLabel.Name = "DocumentActionLabel";
            this.DocumentActionLabel.Size = new System.Drawing.Size(75, 20);
            this.DocumentActionLabel.TabIndex = 0;
            this.DocumentActionLabel.Text = "Action:";
            this.DocumentActionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LtRtPanelSplitter
            // 
            this.LtRtPanelSplitter.Location = new System.Drawing.Point(273, 55);
            this.LtRtPanelSplitter.MinExtra = 50;
            this.LtRtPanelSplitter.MinSize = 255;
            this.LtRtPanelSplitter.Name = "LtRtPanelSplitter";
            this.LtRtPanelSplitter.Size = new System.Drawing.Size(5, 542);
            this.LtRtPanelSplitter.TabIndex = 2;
            this.LtRtPanelSplitter.TabStop = false;
            // 
            // RightPanel
            // 
            this.RightPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RightPanel.Location = new System.Drawing.Point(278, 55);
            this.RightPanel.Name = "RightPanel";
            this.RightPanel.Size = new System.Drawing.Size(527, 542);
            this.RightPanel.TabIndex = 3;
            // 
            // PagePropPanel4
            // 
            this.PagePropPanel4.Controls.Add(this.PageNotesTextBox);
            this.PagePropPanel4.Controls.Add(this.PageStatusTypeList);
            this.PagePropPanel4.Controls.Add(this.NotesLabel);
            this.PagePropPanel4.Controls.Add(this.PageStatusLabel);
            this.PagePropPanel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.PagePropPanel4.Location = new System.Drawing.Point(0, 131);
            this.PagePropPanel4.Name = "PagePropPanel4";
            this.PagePropPanel4.Size = new System.Drawing.Size(266, 78);
            this.PagePropPanel4.TabIndex = 21;
            // 
            // PageNotesTextBox
            // 
            this.PageNotesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PageNotesTextBox.Location = new System.Drawing.Point(105, 25);
            this.PageNotesTextBox.Multiline = true;
            this.PageNotesTextBox.Name = "PageNotesTextBox";
            this.PageNotesTextBox.Size = new System.Drawing.Size(158, 51);
            this.PageNotesTextBox.TabIndex = 7;
            // 
            // PageStatusTypeList
            // 
            this.PageStatusTypeList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PageStatusTypeList.Location = new System.Drawing.Point(105, 0);
            this.PageStatusTypeList.Name = "PageStatusTypeList";
            this.PageStatusTypeList.Size = new System.Drawing.Size(158, 21);
            this.PageStatusTypeList.TabIndex = 5;
            // 
            // NotesLabel
            // 
            this.NotesLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.NotesLabel.Location = new System.Drawing.Point(2, 25);
            this.NotesLabel.Name = "NotesLabel";
            this.NotesLabel.Size = new System.Drawing.Size(75, 20);
            this.NotesLabel.TabIndex = 6;
            this.NotesLabel.Text = "Notes:";
            this.NotesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PageStatusLabel
            // 
            this.PageStatusLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.PageStatusLabel.Location = new System.Drawing.Point(2, 0);
            this.PageStatusLabel.Name = "PageStatusLabel";
            this.PageStatusLabel.Size = new System.Drawing.Size(75, 21);
            this.PageStatusLabel.TabIndex = 4;
            this.PageStatusLabel.Text = "Page Status:";
            this.PageStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PagePropPanel6
            // 
            this.PagePropPanel6.Controls.Add(this.OKButton);
            this.PagePropPanel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PagePropPanel6.Location = new System.Drawing.Point(0, 287);
            this.PagePropPanel6.Name = "PagePropPanel6";
            this.PagePropPanel6.Size = new System.Drawing.Size(266, 30);
            this.PagePropPanel6.TabIndex = 24;
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.OKButton.Location = new System.Drawing.Point(188, 5);
            this.OKButton.Margin = new System.Windows.Forms.Padding(5);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 20);
            this.OKButton.TabIndex = 21;
            this.OKButton.Text = "OK";
            // 
            // PagePropPanel5
            // 
            this.PagePropPanel5.Controls.Add(this.DocumentNotesTextBox);
            this.PagePropPanel5.Controls.Add(this.DocumentStatusTypeList);
            this.PagePropPanel5.Controls.Add(this.label3);
            this.PagePropPanel5.Controls.Add(this.label4);
            this.PagePropPanel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.PagePropPanel5.Location = new System.Drawing.Point(0, 209);
            this.PagePropPanel5.Name = "PagePropPanel5";
            this.PagePropPanel5.Size = new System.Drawing.Size(266, 78);
            this.PagePropPanel5.TabIndex = 23;
            // 
            // DocumentNotesTextBox
            // 
            this.DocumentNotesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DocumentNotesTextBox.Location = new System.Drawing.Point(105, 26);
            this.DocumentNotesTextBox.Multiline = true;
            this.DocumentNotesTextBox.Name = "DocumentNotesTextBox";
            this.DocumentNotesTextBox.Size = new System.Drawing.Size(158, 51);
            this.DocumentNotesTextBox.TabIndex = 3;
            // 
            // DocumentStatusTypeList
            // 
            this.DocumentStatusTypeList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DocumentStatusTypeList.Location = new System.Drawing.Point(105, 0);
            this.DocumentStatusTypeList.Name = "DocumentStatusTypeList";
            this.DocumentStatusTypeList.Size = new System.Drawing.Size(158, 21);
            this.DocumentStatusTypeList.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label3.Location = new System.Drawing.Point(2, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(75, 20);
            this.label3.TabIndex = 2;
            this.label3.Text = "Notes:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label4.Location = new System.Drawing.Point(2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(75, 20);
            this.label4.TabIndex = 0;
            this.label4.Text = "Status:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DocumentProcessGeneral
            // 
            this.Controls.Add(this.RightPanel);
            this.Controls.Add(this.LtRtPanelSplitter);
            this.Controls.Add(this.LeftPanel);
            this.Controls.Add(this.TopPanel);
            this.Name = "DocumentProcessGeneral";
            this.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.Size = new System.Drawing.Size(810, 602);
            this.TopPanel.ResumeLayout(false);
            this.InstructionsPanel.ResumeLayout(false);
            this.LeftPanel.ResumeLayout(false);
            this.LeftPanel.PerformLayout();
            this.PageListPanel.ResumeLayout(false);
            this.PagePropPanel.ResumeLayout(false);
            this.PagePropPanel3.ResumeLayout(false);
            this.PagePropPanel2.ResumeLayout(false);
            this.PagePropPanel2.PerformLayout();
            this.PagePropPanel1.ResumeLayout(false);
            this.PagePropPanel4.ResumeLayout(false);
            this.PagePropPanel4.PerformLayout();
            this.PagePropPanel6.ResumeLayout(false);
            this.PagePropPanel5.ResumeLayout(false);
            this.PagePropPanel5.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Attached to PagePropPanel.Paint in InitializeComponent; it draws nothing, so the panel
        /// keeps its default painting.
        /// </summary>
        private void PagePropPanel_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
