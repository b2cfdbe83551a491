/*
 * Lays out a group-number detail form whose insurance selector row changes with the chosen
 * insurance scope. Setting ViewInsuranceScope or EnableHiding reruns UpdateViewToInsuranceScope.
 * That method picks either the plan pair or the company pair, moves it to the row at y 54 under
 * the scope selector, and hides the other pair when hiding is on. Neither setter runs at
 * construction, so until one is assigned both pairs keep their designer positions. Resizing splits
 * the inner panel into two equal halves, and loading focuses the type selector.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class GroupNumberDetailGeneral : UserControl
    {
        private Label label2;
        internal Button InsurancePlan;
        private Label label3;
        private Label label4;
        internal LinkEditDeletable InsurancePlanName;
        internal TextBox GroupNumber;
        internal AutoCompleteComboBox LocationField;
        internal AutoCompleteComboBox GroupNumberType;
        internal AutoCompleteComboBox AttachToField;
        private Label label1;
        private Panel panelLeft;
        private Panel panelRight;
        private Panel panelMain;
        private Label label5;
        internal AutoCompleteComboBox BillingNumberInsuranceScope;
        internal Button InsuranceCompany;
        internal LinkEditDeletable InsuranceCompanyName;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// When false, UpdateViewToInsuranceScope only moves, shows and enables the chosen pair and
        /// leaves the other pair visible.
        /// </summary>
        private bool _enableHiding;

        public GroupNumberDetailGeneral()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        public enum InsuranceScope
        {
            AllPayers = 1,
            InsuranceCompany = 2,
            InsurancePlan = 3
        }

        public bool EnableHiding
        {
            set
            {
                _enableHiding = value;
                UpdateViewToInsuranceScope();

            }
        }

        /// <summary>
        /// Defaults to company scope, but the layout only reflects it once one of the setters runs.
        /// </summary>
        private InsuranceScope _insuranceScope = InsuranceScope.InsuranceCompany;

        public InsuranceScope ViewInsuranceScope
        {
            get
            {
                return _insuranceScope;
            }
            set
            {
                _insuranceScope = value;
                UpdateViewToInsuranceScope();
            }
        }

        /// <summary>
        /// The chosen button goes to (0, 54), and its link box keeps its x of 139 but takes Top 54.
        /// For company scope that lifts the pair from its designer rows at 206 and 209. Show runs
        /// on the chosen pair on every call, so a pair hidden by an earlier scope comes back into
        /// view when selected again.
        /// </summary>
        private void UpdateViewToInsuranceScope()
        {
            var labelToUploadTo = default(Control);
            var valueToUploadTo = default(Control);
            var controlsToHide = new List<Control>();
            switch (_insuranceScope)
            {
                // All-payers reuses the plan slot but disables it, and, unlike the other scopes,
                // nothing below re-enables it. A later switch to plan scope re-enables the pair
                // through the enabling step below.
                case InsuranceScope.AllPayers:
                    InsurancePlan.Enabled = false;
                    InsurancePlanName.Enabled = false;
                    labelToUploadTo = InsurancePlan;
                    valueToUploadTo = InsurancePlanName;
                    controlsToHide.AddRange(new Control[] { InsuranceCompany, InsuranceCompanyName});
                    break;
                case InsuranceScope.InsuranceCompany:
                    labelToUploadTo = InsuranceCompany;
                    valueToUploadTo = InsuranceCompanyName;
                    controlsToHide.AddRange(new Control[] { InsurancePlan, InsurancePlanName });
                    break;
                case InsuranceScope.InsurancePlan:
                    labelToUploadTo = InsurancePlan;
                    valueToUploadTo = InsurancePlanName;
                    controlsToHide.AddRange(new Control[] { InsuranceCompany, InsuranceCompanyName });
                    break;
                default:
                    // Values cast from outside the three members land here and throw before any
                    // control is changed.
                    throw new NotImplementedException();
            }
            // Without hiding, the other pair stays at its current position and may overlap nothing
            // only because it was never moved.
            if (_enableHiding)
                controlsToHide.ForEach(c => c.Visible = false);

            labelToUploadTo.Show();
            valueToUploadTo.Show();
            // Company and plan scopes enable their pair, undoing the disabling that all-payers
            // scope leaves on the plan pair.
            if (InsuranceScope.AllPayers != _insuranceScope)
            {
                labelToUploadTo.Enabled = true;
                valueToUploadTo.Enabled = true;
            }

            labelToUploadTo.Location = new Point(0, 54);
            valueToUploadTo.Top = 54;

        }

        /// <summary> 
        /// Clean up any resources being used.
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

        protected override void OnResize(EventArgs e)
        {
            // Panels are sized before base.OnResize raises the Resize event, so handlers see the
            // new panel sizes.
            ResizePanels();
            base.OnResize(e);
        }
        
        /// <summary>
        /// panelMain keeps a 5-pixel margin on each side, matching its designer location of (5, 5),
        /// and is split by integer division. A 722-wide control gives a 712-wide main panel with
        /// two 356-wide halves starting at 0 and 356; an odd main width leaves its last pixel
        /// uncovered.
        /// </summary>
        private void ResizePanels()
        {
            // Layout is suspended so the panel size changes are laid out in one pass when resumed.
            this.SuspendLayout();
            panelMain.Width = this.Width - 10;
            panelMain.Height = this.Height - 10;
            panelLeft.Width = panelMain.Width / 2;
            panelLeft.Height = panelMain.Height;
            panelRight.Left = panelMain.Width / 2;
            panelRight.Width = panelMain.Width / 2;
            panelRight.Height = panelMain.Height;
            this.ResumeLayout(true);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.InsurancePlan = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.InsurancePlanName = new Norvavo.Windows.Forms.LinkEditDeletable();
            this.LocationField = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.GroupNumber = new System.Windows.Forms.TextBox();
            this.GroupNumberType = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.AttachToField = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.InsuranceCompany = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.BillingNumberInsuranceScope = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.InsuranceCompanyName = new Norvavo.Windows.Forms.LinkEditDeletable();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelLeft.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 15);
            this.label2.TabIndex = 1;
            this.label2.Text = "Type:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // InsurancePlan
            // 
            this.InsurancePlan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.InsurancePlan.Location = new System.Drawing.Point(0, 54);
            this.InsurancePlan.Name = "InsurancePlan";
            this.InsurancePlan.Size = new System.Drawing.Size(133, 23);
            this.InsurancePlan.TabIndex = 2;
            this.InsurancePlan.Text = "Insurance Plan...";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 82);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 15);
            this.label3.TabIndex = 3;
            this.label3.Text = "Location:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(0, 108);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(96, 15);
            this.label4.TabIndex = 4;
            this.label4.Text = "Group Number:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // InsurancePlanName
            // 
            this.InsurancePlanName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.InsurancePlanName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InsurancePlanName.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.InsurancePlanName.HighlightText = true;
            this.InsurancePlanName.LinkText = "";
            this.InsurancePlanName.Location = new System.Drawing.Point(139, 54);
            this.InsurancePlanName.Name = "InsurancePlanName";
            this.InsurancePlanName.ReadOnly = true;
            this.InsurancePlanName.RespondToDoubleClick = false;
            this.InsurancePlanName.Size = new System.Drawing.Size(217, 20);
            this.InsurancePlanName.TabIndex = 3;
            // 
            // LocationField
            // 
            this.LocationField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.LocationField.Location = new System.Drawing.Point(139, 79);
            this.LocationField.Name = "LocationField";
            this.LocationField.Size = new System.Drawing.Size(217, 21);
            this.LocationField.TabIndex = 7;
            // 
            // GroupNumber
            // 
            this.GroupNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupNumber.Location = new System.Drawing.Point(139, 105);
            this.GroupNumber.Name = "GroupNumber";
            this.GroupNumber.Size = new System.Drawing.Size(217, 20);
            this.GroupNumber.TabIndex = 8;
            // 
            // GroupNumberType
            // 
            this.GroupNumberType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupNumberType.Location = new System.Drawing.Point(139, 0);
            this.GroupNumberType.Name = "GroupNumberType";
            this.GroupNumberType.Size = new System.Drawing.Size(217, 21);
            this.GroupNumberType.TabIndex = 0;
            // 
            // AttachToField
            // 
            this.AttachToField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.AttachToField.Location = new System.Drawing.Point(139, 130);
            this.AttachToField.Name = "AttachToField";
            this.AttachToField.Size = new System.Drawing.Size(217, 21);
            this.AttachToField.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(0, 133);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 15);
            this.label1.TabIndex = 5;
            this.label1.Text = "Attach To:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.InsuranceCompany);
            this.panelLeft.Controls.Add(this.label5);
            this.panelLeft.Controls.Add(this.BillingNumberInsuranceScope);
            this.panelLeft.Controls.Add(this.InsuranceCompanyName);
            this.panelLeft.Controls.Add(this.label2);
            this.panelLeft.Controls.Add(this.label1);
            this.panelLeft.Controls.Add(this.AttachToField);
            this.panelLeft.Controls.Add(this.InsurancePlan);
            this.panelLeft.Controls.Add(this.GroupNumberType);
            this.panelLeft.Controls.Add(this.label4);
            this.panelLeft.Controls.Add(this.GroupNumber);
            this.panelLeft.Controls.Add(this.InsurancePlanName);
            this.panelLeft.Controls.Add(this.LocationField);
            this.panelLeft.Controls.Add(this.label3);
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(356, 253);
            this.panelLeft.TabIndex = 0;
            // 
            // InsuranceCompany
            // 
            this.InsuranceCompany.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.InsuranceCompany.Location = new System.Drawing.Point(0, 206);
            this.InsuranceCompany.Name = "InsuranceCompany";
            this.InsuranceCompany.Size = new System.Drawing.Size(133, 23);
            this.InsuranceCompany.TabIndex = 5;
            this.InsuranceCompany.Text = "Insurance Company...";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(0, 30);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 15);
            this.label5.TabIndex = 7;
            this.label5.Text = "Insurance Scope:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // BillingNumberInsuranceScope
            // 
            this.BillingNumberInsuranceScope.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.BillingNumberInsuranceScope.Location = new System.Drawing.Point(139, 27);
            this.BillingNumberInsuranceScope.Name = "BillingNumberInsuranceScope";
            this.BillingNumberInsuranceScope.Size = new System.Drawing.Size(217, 21);
            this.BillingNumberInsuranceScope.TabIndex = 1;
            // 
            // InsuranceCompanyName
            // 
            this.InsuranceCompanyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.InsuranceCompanyName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InsuranceCompanyName.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.InsuranceCompanyName.HighlightText = true;
            this.InsuranceCompanyName.LinkText = "";
            this.InsuranceCompanyName.Location = new System.Drawing.Point(139, 209);
            this.InsuranceCompanyName.Name = "InsuranceCompanyName";
            this.InsuranceCompanyName.ReadOnly = true;
            this.InsuranceCompanyName.RespondToDoubleClick = false;
            this.InsuranceCompanyName.Size = new System.Drawing.Size(217, 20);
            this.InsuranceCompanyName.TabIndex = 6;
            // 
            // panelRight
            // 
            this.panelRight.Location = new System.Drawing.Point(356, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(356, 253);
            this.panelRight.TabIndex = 8;
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelLeft);
            this.panelMain.Controls.Add(this.panelRight);
            this.panelMain.Location = new System.Drawing.Point(5, 5);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(712, 256);
            this.panelMain.TabIndex = 9;
            // 
            // GroupNumberDetailGeneral
            // 
            this.Controls.Add(this.panelMain);
            this.Name = "GroupNumberDetailGeneral";
            this.Size = new System.Drawing.Size(722, 292);
            this.Load += new System.EventHandler(this.GroupNumberDetailGeneral_Load);
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void GroupNumberDetailGeneral_Load(object sender, EventArgs e)
        {
            // Puts the cursor in the type selector, the top field of the form, when the control
            // loads.
            GroupNumberType.Focus();
        }
    }
}
