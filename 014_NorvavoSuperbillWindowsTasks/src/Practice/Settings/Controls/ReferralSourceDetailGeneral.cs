/*
 * Lays out the editing fields for a referral source. A LayoutControl fills the control and holds
 * the "Referral Source:" editor above the "Description:" editor in the left half, with empty space
 * on the right. A hidden message panel is docked at the top. The editors and the LayoutControl are
 * protected internal, so ReferralSourceDetailControl can bind data to them, set length limits,
 * show errors and move focus.
 */
#region Using Directives

using System.Windows.Forms;

using DevExpress.XtraLayout;

using Norvavo.Superbill.Windows.UI.Controls;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class ReferralSourceDetailGeneral : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private LayoutControlGroup Root;
        /// <summary>
        /// Second row of the layout, placed at y 25; its item is stretched to fill the remaining
        /// height.
        /// </summary>
        protected internal DevExpress.XtraEditors.TextEdit DescriptionEdit;
        /// <summary>
        /// First row of the layout, with tab index 4, just ahead of the description's 5.
        /// </summary>
        protected internal DevExpress.XtraEditors.TextEdit ReferralSourceEdit;
        private DevExpress.XtraLayout.LayoutControlItem ReferralSourceItem;
        private DevExpress.XtraLayout.LayoutControlItem DescriptionItem;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem;
        /// <summary>
        /// Layout Control
        /// </summary>
        protected internal Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.LayoutControl LayoutControl;
        /// <summary>
        /// Created hidden here; this type never sets its message or makes it visible.
        /// </summary>
        protected internal Norvavo.Superbill.Windows.UI.Controls.MessagePanel MessagePanel;

        public ReferralSourceDetailGeneral()
        {
            // initialize the controls
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.LayoutControl = new Norvavo.Superbill.Windows.UI.Controls.DevExWrapper.LayoutControl();
            this.DescriptionEdit = new DevExpress.XtraEditors.TextEdit();
            this.ReferralSourceEdit = new DevExpress.XtraEditors.TextEdit();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.ReferralSourceItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.DescriptionItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem = new DevExpress.XtraLayout.EmptySpaceItem();
            this.MessagePanel = new Norvavo.Superbill.Windows.UI.Controls.MessagePanel();
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControl)).BeginInit();
            this.LayoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DescriptionEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReferralSourceEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReferralSourceItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DescriptionItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem)).BeginInit();
            this.SuspendLayout();
            // 
            // LayoutControl
            // 
            this.LayoutControl.AllowCustomizationMenu = false;
            this.LayoutControl.Controls.Add(this.DescriptionEdit);
            this.LayoutControl.Controls.Add(this.ReferralSourceEdit);
            this.LayoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LayoutControl.Location = new System.Drawing.Point(0, 0);
            this.LayoutControl.LookAndFeel.SkinName = "Norvavo";
            this.LayoutControl.LookAndFeel.UseDefaultLookAndFeel = false;
            this.LayoutControl.Name = "LayoutControl";
            this.LayoutControl.Root = this.Root;
            this.LayoutControl.Size = new System.Drawing.Size(716, 548);
            this.LayoutControl.TabIndex = 0;
            this.LayoutControl.Text = "layoutControl1";
            // 
            // DescriptionEdit
            // 
            this.DescriptionEdit.Location = new System.Drawing.Point(89, 35);
            this.DescriptionEdit.Name = "DescriptionEdit";
            this.DescriptionEdit.Size = new System.Drawing.Size(264, 20);
            this.DescriptionEdit.StyleController = this.LayoutControl;
            this.DescriptionEdit.TabIndex = 5;
            // 
            // ReferralSourceEdit
            // 
            this.ReferralSourceEdit.Location = new System.Drawing.Point(89, 10);
            this.ReferralSourceEdit.Name = "ReferralSourceEdit";
            this.ReferralSourceEdit.Size = new System.Drawing.Size(264, 20);
            this.ReferralSourceEdit.StyleController = this.LayoutControl;
            this.ReferralSourceEdit.TabIndex = 4;
            this.ReferralSourceEdit.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Question;
            // 
            // Root
            // 
            this.Root.CustomizationFormText = "Root";
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ReferralSourceItem,
            this.DescriptionItem,
            this.emptySpaceItem});
            this.Root.Location = new System.Drawing.Point(0, 0);
            this.Root.Name = "Root";
            this.Root.OptionsItemText.TextToControlDistance = 5;
            this.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 8, 8);
            this.Root.Size = new System.Drawing.Size(716, 548);
            this.Root.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.Root.Text = "Root";
            this.Root.TextVisible = false;
            // 
            // ReferralSourceItem
            // 
            this.ReferralSourceItem.Control = this.ReferralSourceEdit;
            this.ReferralSourceItem.CustomizationFormText = "Referral Source";
            this.ReferralSourceItem.Location = new System.Drawing.Point(0, 0);
            this.ReferralSourceItem.Name = "ReferralSourceItem";
            this.ReferralSourceItem.Size = new System.Drawing.Size(358, 25);
            this.ReferralSourceItem.Text = "Referral Source:";
            this.ReferralSourceItem.TextSize = new System.Drawing.Size(79, 13);
            this.ReferralSourceItem.TextToControlDistance = 5;
            // 
            // DescriptionItem
            // 
            this.DescriptionItem.Control = this.DescriptionEdit;
            this.DescriptionItem.CustomizationFormText = "Description";
            this.DescriptionItem.Location = new System.Drawing.Point(0, 25);
            this.DescriptionItem.Name = "DescriptionItem";
            this.DescriptionItem.Size = new System.Drawing.Size(358, 507);
            this.DescriptionItem.Text = "Description:";
            this.DescriptionItem.TextSize = new System.Drawing.Size(79, 13);
            this.DescriptionItem.TextToControlDistance = 5;
            // 
            // emptySpaceItem
            // 
            this.emptySpaceItem.CustomizationFormText = "emptySpaceItem";
            this.emptySpaceItem.Location = new System.Drawing.Point(358, 0);
            this.emptySpaceItem.Name = "emptySpaceItem";
            this.emptySpaceItem.Size = new System.Drawing.Size(358, 532);
            this.emptySpaceItem.Text = "emptySpaceItem";
            this.emptySpaceItem.TextSize = new System.Drawing.Size(0, 0);
            // 
            // MessagePanel
            // 
            this.MessagePanel.AlertMode = false;
            this.MessagePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MessagePanel.Location = new System.Drawing.Point(0, 0);
            this.MessagePanel.Message = "";
            this.MessagePanel.MessageTextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.MessagePanel.Name = "MessagePanel";
            this.MessagePanel.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.MessagePanel.Size = new System.Drawing.Size(716, 10);
            this.MessagePanel.TabIndex = 1;
            this.MessagePanel.Visible = false;
            // 
            // ReferralSourceDetailGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MessagePanel);
            this.Controls.Add(this.LayoutControl);
            this.Name = "ReferralSourceDetailGeneral";
            this.Size = new System.Drawing.Size(716, 548);
            ((System.ComponentModel.ISupportInitialize)(this.LayoutControl)).EndInit();
            this.LayoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DescriptionEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReferralSourceEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ReferralSourceItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DescriptionItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
