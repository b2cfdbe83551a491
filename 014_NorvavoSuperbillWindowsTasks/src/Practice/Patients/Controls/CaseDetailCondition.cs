/*
 * A Windows Forms user control that collects a case's "condition related to" flags and a list of
 * dated case events. The top half holds checkboxes in left and right panels, and the bottom half
 * holds a date type list, start and end pickers, an add button and a read-only grid. The
 * constructor runs the designer layout, then docks the grid into its panel. Two handlers link
 * inputs: the auto accident box switches the State list on and off, and the EPSDT box does the
 * same for the code list. A resize handler splits the widths of both halves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    public class CaseDetailCondition : UserControl
    {
        #region Class Variables

        // Handle the grid and grid menu for CaseDates
        internal ContextMenu CaseDatesGridMenu = new ContextMenu();
        /// <summary>
        /// The grid is built here rather than in InitializeComponent, so the constructor must add
        /// it to GridPanel itself.
        /// </summary>
        internal GridBasic CaseDatesGrid = new GridBasic();          

        private Panel rightPanelCondition;
        internal NullableCheckbox OtherAccident;
        private Panel mainPanel;
        private Panel TopPanel;
        private SeparatorDescription ConditionHeader;
        internal NullableCheckbox FamilyPlanning;
        internal NullableCheckbox EPSDT;
        internal ComboBox edtEPSDTCode;
        internal NullableCheckbox EmergencyIndicator;
        private Panel BottomPanel;
        private SeparatorDescription DatesHeader;
        private Panel DateSelectionPanel;
        private Panel dateLeftPanel;
        internal AutoCompleteComboBox CaseDateTypeList;
        private Label DateTypeLabel;
        private Panel dateRightPanel;
        private Panel DatePickerPanel;
        private Panel StartDatePanel;
        internal DatePicker StartDatePicker;
        private Label label1;
        private Panel EndDatePanel;
        internal DatePicker EndDatePicker;
        private Label label2;
        private Panel AddDateButtonPanel;
        internal Button AddDateButton;
        private Panel GridPanel;
        private Panel leftPanelCondition;
        internal NullableCheckbox AbuseRelated;
        internal NullableCheckbox HomeBound;
        internal NullableCheckbox Pregnancy;
        internal AutoCompleteComboBox State;
        private Label label7;
        internal NullableCheckbox AutoAccident;
        internal NullableCheckbox EmploymentAccident;
        private System.ComponentModel.Container components = null;
        #endregion

        #region Constructor
        public CaseDetailCondition()
        {
            // This call must come first: GridPanel and edtEPSDTCode stay null until
            // InitializeComponent creates them.
            InitializeComponent();
            CaseDatesGrid.ContextMenu = CaseDatesGridMenu;
            CaseDatesGrid.Dock = DockStyle.Fill;
            CaseDatesGrid.DisplayColumnHeaders = true;
            CaseDatesGrid.GridLineStyle = DataGridLineStyle.None;
            CaseDatesGrid.ReadOnly = true;

            GridPanel.Controls.Add(CaseDatesGrid);

            // The code list starts disabled, and only EPSDT_ObjectValueChanged turns it on.
            edtEPSDTCode.Enabled = false;
        }
        #endregion

        // Dispose of resources
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.TopPanel = new Panel();
            this.ConditionHeader = new SeparatorDescription();
            this.rightPanelCondition = new Panel();
            this.EmergencyIndicator = new NullableCheckbox();
            this.edtEPSDTCode = new ComboBox();
            this.FamilyPlanning = new NullableCheckbox();
            this.EPSDT = new NullableCheckbox();
            this.OtherAccident = new NullableCheckbox();
            this.mainPanel = new Panel();
            this.DatesHeader = new SeparatorDescription();
            this.BottomPanel = new Panel();
            this.DateSelectionPanel = new Panel();
            this.dateLeftPanel = new Panel();
            this.CaseDateTypeList = new AutoCompleteComboBox();
            this.DateTypeLabel = new Label();
            this.AddDateButtonPanel = new Panel();
            this.dateRightPanel = new Panel();
            this.AddDateButton = new Button();
            this.DatePickerPanel = new Panel();
            this.EndDatePanel = new Panel();
            this.label2 = new Label();
            this.EndDatePicker = new DatePicker();
            this.StartDatePanel = new Panel();
            this.label1 = new Label();
            this.StartDatePicker = new DatePicker();
            this.GridPanel = new Panel();
            this.EmploymentAccident = new NullableCheckbox();
            this.AutoAccident = new NullableCheckbox();
            this.label7 = new Label();
            this.State = new AutoCompleteComboBox();
            this.Pregnancy = new NullableCheckbox();
            this.AbuseRelated = new NullableCheckbox();
            this.leftPanelCondition = new Panel();
            this.HomeBound = new NullableCheckbox();
            this.TopPanel.SuspendLayout();
            this.rightPanelCondition.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            this.DateSelectionPanel.SuspendLayout();
            this.dateLeftPanel.SuspendLayout();
            this.AddDateButtonPanel.SuspendLayout();
            this.dateRightPanel.SuspendLayout();
            this.DatePickerPanel.SuspendLayout();
            this.EndDatePanel.SuspendLayout();
            this.StartDatePanel.SuspendLayout();
            this.leftPanelCondition.SuspendLayout();
            this.SuspendLayout();
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.ConditionHeader);
            this.TopPanel.Controls.Add(this.rightPanelCondition);
            this.TopPanel.Controls.Add(this.leftPanelCondition);
            this.TopPanel.Dock = DockStyle.Top;
            this.TopPanel.Font = new Font("Microsoft Sans Serif", 8.24F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.TopPanel.Location = new Point(0, 0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new Size(760, 161);
            this.TopPanel.TabIndex = 66;
            // 
            // ConditionHeader
            // 
            this.ConditionHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ConditionHeader.DescriptionMargin = new Padding(3, 0, 3, 0);
            this.ConditionHeader.DescriptionText = "Condition related to";
            this.ConditionHeader.FlushLeft = true;
            this.ConditionHeader.Location = new Point(0, 10);
            this.ConditionHeader.Name = "ConditionHeader";
            this.ConditionHeader.Size = new Size(760, 16);
            this.ConditionHeader.TabIndex = 0;
            this.ConditionHeader.TabStop = false;
            // 
            // rightPanelCondition
            // 
            this.rightPanelCondition.Controls.Add(this.EmergencyIndicator);
            this.rightPanelCondition.Controls.Add(this.edtEPSDTCode);
            this.rightPanelCondition.Controls.Add(this.FamilyPlanning);
            this.rightPanelCondition.Controls.Add(this.EPSDT);
            this.rightPanelCondition.Controls.Add(this.OtherAccident);
            this.rightPanelCondition.Location = new Point(360, 27);
            this.rightPanelCondition.Name = "rightPanelCondition";
            this.rightPanelCondition.Size = new Size(390, 134);
            this.rightPanelCondition.TabIndex = 2;
            // 
            // EmergencyIndicator
            // 
            this.EmergencyIndicator.FlatStyle = FlatStyle.System;
            this.EmergencyIndicator.Location = new Point(6, 75);
            this.EmergencyIndicator.Name = "EmergencyIndicator";
            this.EmergencyIndicator.ObjectValue = false;
            this.EmergencyIndicator.Size = new Size(104, 24);
            this.EmergencyIndicator.StateWhenValueIsNull = CheckState.Unchecked;
            this.EmergencyIndicator.TabIndex = 5;
            this.EmergencyIndicator.Text = "Emergency?";
            // 
            // edtEPSDTCode
            // 
            this.edtEPSDTCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.edtEPSDTCode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.edtEPSDTCode.Enabled = false;
            this.edtEPSDTCode.FormattingEnabled = true;
            this.edtEPSDTCode.Location = new Point(106, 27);
            this.edtEPSDTCode.Name = "edtEPSDTCode";
            this.edtEPSDTCode.Size = new Size(278, 21);
            this.edtEPSDTCode.TabIndex = 3;
            // 
            // FamilyPlanning
            // 
            this.FamilyPlanning.FlatStyle = FlatStyle.System;
            this.FamilyPlanning.Location = new Point(6, 50);
            this.FamilyPlanning.Name = "FamilyPlanning";
            this.FamilyPlanning.ObjectValue = false;
            this.FamilyPlanning.Size = new Size(104, 24);
            this.FamilyPlanning.StateWhenValueIsNull = CheckState.Unchecked;
            this.FamilyPlanning.TabIndex = 4;
            this.FamilyPlanning.Text = "Family planning?";
            // 
            // EPSDT
            // 
            this.EPSDT.FlatStyle = FlatStyle.System;
            this.EPSDT.Location = new Point(6, 25);
            this.EPSDT.Name = "EPSDT";
            this.EPSDT.ObjectValue = false;
            this.EPSDT.Size = new Size(104, 24);
            this.EPSDT.StateWhenValueIsNull = CheckState.Unchecked;
            this.EPSDT.TabIndex = 2;
            this.EPSDT.Text = "EPSDT?";
            this.EPSDT.ObjectValueChanged += new EventHandler(this.EPSDT_ObjectValueChanged);
            // 
            // OtherAccident
            // 
            this.OtherAccident.FlatStyle = FlatStyle.System;
            this.OtherAccident.Location = new Point(6, 0);
            this.OtherAccident.Name = "OtherAccident";
            this.OtherAccident.ObjectValue = false;
            this.OtherAccident.Size = new Size(104, 24);
            this.OtherAccident.StateWhenValueIsNull = CheckState.Unchecked;
            this.OtherAccident.TabIndex = 1;
            this.OtherAccident.Text = "Other?";
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.BottomPanel);
            this.mainPanel.Controls.Add(this.TopPanel);
            this.mainPanel.Dock = DockStyle.Fill;
            this.mainPanel.Font = new Font("Microsoft Sans Serif", 8.24F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.mainPanel.Location = new Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new Size(760, 330);
            this.mainPanel.TabIndex = 73;
            // 
            // DatesHeader
            // 
            this.DatesHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DatesHeader.DescriptionMargin = new Padding(3, 0, 3, 0);
            this.DatesHeader.DescriptionText = "Dates";
            this.DatesHeader.FlushLeft = true;
            this.DatesHeader.Location = new Point(0, 0);
            this.DatesHeader.Name = "DatesHeader";
            this.DatesHeader.Size = new Size(760, 16);
            this.DatesHeader.TabIndex = 0;
            this.DatesHeader.TabStop = false;
            // 
            // BottomPanel
            // 
            this.BottomPanel.Controls.Add(this.DatesHeader);
            this.BottomPanel.Controls.Add(this.DateSelectionPanel);
            this.BottomPanel.Controls.Add(this.GridPanel);
            this.BottomPanel.Dock = DockStyle.Fill;
            this.BottomPanel.Location = new Point(0, 161);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new Size(760, 169);
            this.BottomPanel.TabIndex = 71;
            // 
            // DateSelectionPanel
            // 
            this.DateSelectionPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DateSelectionPanel.Controls.Add(this.dateLeftPanel);
            this.DateSelectionPanel.Controls.Add(this.dateRightPanel);
            this.DateSelectionPanel.Location = new Point(0, 16);
            this.DateSelectionPanel.Name = "DateSelectionPanel";
            this.DateSelectionPanel.Size = new Size(760, 34);
            this.DateSelectionPanel.TabIndex = 70;
            this.DateSelectionPanel.Resize += new EventHandler(this.DateSelectionPanel_Resize);
            // 
            // dateLeftPanel
            // 
            this.dateLeftPanel.Controls.Add(this.CaseDateTypeList);
            this.dateLeftPanel.Controls.Add(this.DateTypeLabel);
            this.dateLeftPanel.Dock = DockStyle.Left;
            this.dateLeftPanel.Location = new Point(0, 0);
            this.dateLeftPanel.Name = "dateLeftPanel";
            this.dateLeftPanel.Size = new Size(360, 34);
            this.dateLeftPanel.TabIndex = 0;
            // 
            // CaseDateTypeList
            // 
            this.CaseDateTypeList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.CaseDateTypeList.Location = new Point(65, 5);
            this.CaseDateTypeList.Name = "CaseDateTypeList";
            this.CaseDateTypeList.Size = new Size(295, 21);
            this.CaseDateTypeList.TabIndex = 1;
            // 
            // DateTypeLabel
            // 
            this.DateTypeLabel.Location = new Point(3, 4);
            this.DateTypeLabel.Name = "DateTypeLabel";
            this.DateTypeLabel.Size = new Size(61, 23);
            this.DateTypeLabel.TabIndex = 0;
            this.DateTypeLabel.Text = "Date Type:";
            this.DateTypeLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // AddDateButtonPanel
            // 
            this.AddDateButtonPanel.Controls.Add(this.AddDateButton);
            this.AddDateButtonPanel.Location = new Point(300, 0);
            this.AddDateButtonPanel.Name = "AddDateButtonPanel";
            this.AddDateButtonPanel.Size = new Size(100, 45);
            this.AddDateButtonPanel.TabIndex = 6;
            // 
            // dateRightPanel
            // 
            this.dateRightPanel.Controls.Add(this.DatePickerPanel);
            this.dateRightPanel.Controls.Add(this.AddDateButtonPanel);
            this.dateRightPanel.Dock = DockStyle.Right;
            this.dateRightPanel.Location = new Point(360, 0);
            this.dateRightPanel.Name = "dateRightPanel";
            this.dateRightPanel.Size = new Size(400, 34);
            this.dateRightPanel.TabIndex = 1;
            // 
            // AddDateButton
            // 
            this.AddDateButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.AddDateButton.FlatStyle = FlatStyle.Flat;
            this.AddDateButton.Location = new Point(10, 5);
            this.AddDateButton.Name = "AddDateButton";
            this.AddDateButton.Size = new Size(80, 21);
            this.AddDateButton.TabIndex = 5;
            this.AddDateButton.Text = "Add...";
            // 
            // DatePickerPanel
            // 
            this.DatePickerPanel.Controls.Add(this.StartDatePanel);
            this.DatePickerPanel.Controls.Add(this.EndDatePanel);
            this.DatePickerPanel.Location = new Point(0, 0);
            this.DatePickerPanel.Name = "DatePickerPanel";
            this.DatePickerPanel.Size = new Size(300, 45);
            this.DatePickerPanel.TabIndex = 5;
            // 
            // EndDatePanel
            // 
            this.EndDatePanel.Controls.Add(this.EndDatePicker);
            this.EndDatePanel.Controls.Add(this.label2);
            this.EndDatePanel.Location = new Point(150, 0);
            this.EndDatePanel.Name = "EndDatePanel";
            this.EndDatePanel.Size = new Size(150, 45);
            this.EndDatePanel.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.Location = new Point(5, 5);
            this.label2.Name = "label2";
            this.label2.Size = new Size(60, 21);
            this.label2.TabIndex = 8;
            this.label2.Text = "End Date:";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // EndDatePicker
            // 
            this.EndDatePicker.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.EndDatePicker.Drop = false;
            this.EndDatePicker.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.EndDatePicker.Location = new Point(65, 5);
            this.EndDatePicker.MaxLength = 32767;
            this.EndDatePicker.Name = "EndDatePicker";
            this.EndDatePicker.NoneAllowed = true;
            this.EndDatePicker.ObjectValue = new DateTime(2003, 11, 17, 0, 0, 0, 0);
            this.EndDatePicker.Size = new Size(85, 21);
            this.EndDatePicker.TabIndex = 9;
            // 
            // StartDatePanel
            // 
            this.StartDatePanel.Controls.Add(this.StartDatePicker);
            this.StartDatePanel.Controls.Add(this.label1);
            this.StartDatePanel.Location = new Point(0, 0);
            this.StartDatePanel.Name = "StartDatePanel";
            this.StartDatePanel.Size = new Size(150, 45);
            this.StartDatePanel.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.Location = new Point(5, 5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(60, 21);
            this.label1.TabIndex = 6;
            this.label1.Text = "Start Date:";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // StartDatePicker
            // 
            this.StartDatePicker.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.StartDatePicker.Drop = false;
            this.StartDatePicker.Font = new Font("Microsoft Sans Serif", 8.25F);
            this.StartDatePicker.Location = new Point(65, 5);
            this.StartDatePicker.MaxLength = 32767;
            this.StartDatePicker.Name = "StartDatePicker";
            this.StartDatePicker.NoneAllowed = true;
            this.StartDatePicker.ObjectValue = new DateTime(2003, 11, 17, 0, 0, 0, 0);
            this.StartDatePicker.Size = new Size(85, 21);
            this.StartDatePicker.TabIndex = 7;
            // 
            // GridPanel
            // 
            this.GridPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.GridPanel.Location = new Point(5, 55);
            this.GridPanel.Name = "GridPanel";
            this.GridPanel.Size = new Size(750, 104);
            this.GridPanel.TabIndex = 1;
            // 
            // EmploymentAccident
            // 
            this.EmploymentAccident.FlatStyle = FlatStyle.System;
            this.EmploymentAccident.Location = new Point(10, 25);
            this.EmploymentAccident.Name = "EmploymentAccident";
            this.EmploymentAccident.ObjectValue = false;
            this.EmploymentAccident.Size = new Size(104, 24);
            this.EmploymentAccident.StateWhenValueIsNull = CheckState.Unchecked;
            this.EmploymentAccident.TabIndex = 1;
            this.EmploymentAccident.Text = "Employment?";
            // 
            // AutoAccident
            // 
            this.AutoAccident.FlatStyle = FlatStyle.System;
            this.AutoAccident.Location = new Point(10, 0);
            this.AutoAccident.Name = "AutoAccident";
            this.AutoAccident.ObjectValue = false;
            this.AutoAccident.Size = new Size(104, 24);
            this.AutoAccident.StateWhenValueIsNull = CheckState.Unchecked;
            this.AutoAccident.TabIndex = 0;
            this.AutoAccident.Text = "Auto accident?";
            this.AutoAccident.CheckStateChanged += new EventHandler(this.AutoAccident_CheckStateChanged);
            // 
            // label7
            // 
            this.label7.Location = new Point(107, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(40, 23);
            this.label7.TabIndex = 2;
            this.label7.Text = "State:";
            this.label7.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // State
            // 
            this.State.ItemHeight = 13;
            this.State.Location = new Point(150, 0);
            this.State.Name = "State";
            this.State.Size = new Size(125, 21);
            this.State.TabIndex = 3;
            // 
            // Pregnancy
            // 
            this.Pregnancy.FlatStyle = FlatStyle.System;
            this.Pregnancy.Location = new Point(10, 50);
            this.Pregnancy.Name = "Pregnancy";
            this.Pregnancy.ObjectValue = false;
            this.Pregnancy.Size = new Size(104, 24);
            this.Pregnancy.StateWhenValueIsNull = CheckState.Unchecked;
            this.Pregnancy.TabIndex = 4;
            this.Pregnancy.Text = "Pregnancy?";
            // 
            // AbuseRelated
            // 
            this.AbuseRelated.FlatStyle = FlatStyle.System;
            this.AbuseRelated.Location = new Point(10, 75);
            this.AbuseRelated.Name = "AbuseRelated";
            this.AbuseRelated.ObjectValue = false;
            this.AbuseRelated.Size = new Size(104, 24);
            this.AbuseRelated.StateWhenValueIsNull = CheckState.Unchecked;
            this.AbuseRelated.TabIndex = 5;
            this.AbuseRelated.Text = "Abuse?";
            // 
            // leftPanelCondition
            // 
            this.leftPanelCondition.Controls.Add(this.AbuseRelated);
            this.leftPanelCondition.Controls.Add(this.HomeBound);
            this.leftPanelCondition.Controls.Add(this.Pregnancy);
            this.leftPanelCondition.Controls.Add(this.State);
            this.leftPanelCondition.Controls.Add(this.label7);
            this.leftPanelCondition.Controls.Add(this.AutoAccident);
            this.leftPanelCondition.Controls.Add(this.EmploymentAccident);
            this.leftPanelCondition.Location = new Point(0, 27);
            this.leftPanelCondition.Name = "leftPanelCondition";
            this.leftPanelCondition.Size = new Size(360, 134);
            this.leftPanelCondition.TabIndex = 1;
            // 
            // HomeBound
            // 
            this.HomeBound.FlatStyle = FlatStyle.System;
            this.HomeBound.Location = new Point(10, 100);
            this.HomeBound.Name = "HomeBound";
            this.HomeBound.ObjectValue = false;
            this.HomeBound.Size = new Size(104, 24);
            this.HomeBound.StateWhenValueIsNull = CheckState.Unchecked;
            this.HomeBound.TabIndex = 6;
            this.HomeBound.Text = "Homebound?";
            // 
            // CaseDetailCondition
            // 
            this.Controls.Add(this.mainPanel);
            this.Font = new Font("Microsoft Sans Serif", 8.24F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "CaseDetailCondition";
            this.Size = new Size(760, 330);
            this.TopPanel.ResumeLayout(false);
            this.rightPanelCondition.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.BottomPanel.ResumeLayout(false);
            this.DateSelectionPanel.ResumeLayout(false);
            this.dateLeftPanel.ResumeLayout(false);
            this.AddDateButtonPanel.ResumeLayout(false);
            this.dateRightPanel.ResumeLayout(false);
            this.DatePickerPanel.ResumeLayout(false);
            this.EndDatePanel.ResumeLayout(false);
            this.StartDatePanel.ResumeLayout(false);
            this.leftPanelCondition.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Auto Accident Events
        /// <summary>
        /// Both branches set the same tab indexes, so State always follows AutoAccident in tab
        /// order whether it is enabled or not.
        /// </summary>
        private void AutoAccident_CheckStateChanged(object sender, EventArgs e)
        {
            if (AutoAccident.Checked)
            {
                State.Enabled = true;
                State.TabIndex = 1;
                EmploymentAccident.TabIndex = 2;
                State.Focus();
            }
            else
            {
                // The selection is cleared before the list is disabled, so an unchecked auto
                // accident leaves no state behind.
                State.SelectedValue = "";
                State.Enabled = false;
                State.TabIndex = 1;
                EmploymentAccident.TabIndex = 2;
            }

            Validate();
        }
        #endregion

        #region Case Detail Dates Events
        /// <summary>
        /// Occurs when we resize date selection panels then we need to keep them Width equally.
        /// </summary>
        private void DateSelectionPanel_Resize(object sender, EventArgs e)
        {
            // This handler also sizes the top condition panels, because the date row's resize is
            // what triggers it. For example, a width of 760 gives two 380-pixel halves; an odd
            // width of 761 also gives 380 each, leaving one pixel unused.
            leftPanelCondition.Width = TopPanel.Width / 2;
            rightPanelCondition.Width = TopPanel.Width / 2;
            rightPanelCondition.Location = new Point(leftPanelCondition.Right, leftPanelCondition.Top);

            dateLeftPanel.Width = DateSelectionPanel.Width / 2;
            dateRightPanel.Width = DateSelectionPanel.Width / 2;

            // Worked example with dateRightPanel at 380: the picker panel gets 285, the start
            // panel 142, the end panel 143 (the remainder), and the add button panel 95.
            DatePickerPanel.Width = (int)(dateRightPanel.Width * 0.75);
            DatePickerPanel.Height = dateRightPanel.Height;
            DatePickerPanel.Location = new Point(0, 0);

            StartDatePanel.Size = new Size(DatePickerPanel.Width / 2, DatePickerPanel.Height);
            StartDatePanel.Location = new Point(0, 0);

            EndDatePanel.Size = new Size(DatePickerPanel.Width - StartDatePanel.Width, DatePickerPanel.Height);
            EndDatePanel.Location = new Point(StartDatePanel.Right, 0);

            AddDateButtonPanel.Width = dateRightPanel.Width - DatePickerPanel.Width;
            AddDateButtonPanel.Height = dateRightPanel.Height;
            AddDateButtonPanel.Location = new Point(DatePickerPanel.Right, 0);
        }
        #endregion

        #region Other
        private void EPSDT_ObjectValueChanged(object sender, EventArgs e)
        {
            // The code list is enabled only when the box is checked and its value is not null.
            edtEPSDTCode.Enabled = EPSDT.Checked && EPSDT.ObjectValue != null;

            if (!EPSDT.Checked)
            {
                // Unchecking resets the selection to 1 while the list stays disabled.
                edtEPSDTCode.SelectedValue = 1;
            }
        }
        #endregion
    }
}
