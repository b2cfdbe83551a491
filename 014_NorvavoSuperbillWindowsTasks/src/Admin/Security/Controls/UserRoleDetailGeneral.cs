/*
 * Lays out the role detail fields: text boxes for name and description and an auto-complete
 * dashboard combo, each with a label. The three inputs are internal so the detail control in this
 * namespace can bind them; beyond layout and disposal there is no logic.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Security.Controls
{
    public class UserRoleDetailGeneral : UserControl
    {
        private IContainer components;
        internal TextBox Description;
        private Label label2;
        internal TextBox UserRoleName;
        private Label label1;
        internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox DashboardTypeList;
        private Label label9;

        public UserRoleDetailGeneral()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Description = new TextBox();
            this.label2 = new Label();
            this.UserRoleName = new TextBox();
            this.label1 = new Label();
            this.DashboardTypeList = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label9 = new Label();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Description.Location = new Point(75, 31);
            this.Description.Margin = new Padding(3, 0, 3, 5);
            this.Description.Name = "Description";
            this.Description.Size = new Size(481, 20);
            this.Description.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.Location = new Point(7, 31);
            this.label2.Margin = new Padding(3, 8, 5, 5);
            this.label2.Name = "label2";
            this.label2.Size = new Size(67, 20);
            this.label2.TabIndex = 8;
            this.label2.Text = "Description:";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // UserRoleName
            // 
            this.UserRoleName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.UserRoleName.Location = new Point(75, 6);
            this.UserRoleName.Margin = new Padding(0, 3, 3, 5);
            this.UserRoleName.Name = "UserRoleName";
            this.UserRoleName.Size = new Size(480, 20);
            this.UserRoleName.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.Location = new Point(7, 9);
            this.label1.Margin = new Padding(3, 8, 5, 5);
            this.label1.Name = "label1";
            this.label1.Size = new Size(140, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "Name:";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // DashboardTypeList
            // 
            this.DashboardTypeList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.DashboardTypeList.FormattingEnabled = true;
            this.DashboardTypeList.Location = new Point(75, 55);
            this.DashboardTypeList.Margin = new Padding(3, 0, 3, 5);
            this.DashboardTypeList.Name = "DashboardTypeList";
            this.DashboardTypeList.Size = new Size(481, 21);
            this.DashboardTypeList.TabIndex = 11;
            // 
            // label9
            // 
            this.label9.Location = new Point(7, 56);
            this.label9.Margin = new Padding(3, 8, 5, 5);
            this.label9.Name = "label9";
            this.label9.Size = new Size(76, 20);
            this.label9.TabIndex = 10;
            this.label9.Text = "Dashboard:";
            this.label9.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // UserRoleDetailGeneral
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.DashboardTypeList);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.Description);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.UserRoleName);
            this.Controls.Add(this.label1);
            this.Name = "UserRoleDetailGeneral";
            this.Size = new Size(560, 284);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
