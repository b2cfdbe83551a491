/*
 * Lays out the workers' comp office fields, with the office name and address on the left and
 * phone, fax and extensions on the right. The panels are kept split in half as the control
 * resizes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Admin.WorkersCompContacts.Controls
{
    public class WorkersCompDetailGeneral : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Panel LeftPanel;
        private Panel RightPanel;
        private Label label6;
        /// <summary>
        /// Internal so the detail control in the same assembly can bind these fields directly.
        /// </summary>
        internal Norvavo.Windows.Forms.AutoAddressControl Address;
        private Label label7;
        internal TextBox PhoneExt;
        internal TextBox Phone;
        private Label label3;
        private Label label4;
        private Label label5;
        internal TextBox Fax;
        internal TextBox FaxExt;
        private Panel MainPanel;
        internal TextBox OfficeName;

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.MainPanel = new System.Windows.Forms.Panel();
            this.RightPanel = new System.Windows.Forms.Panel();
            this.PhoneExt = new System.Windows.Forms.TextBox();
            this.FaxExt = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.Fax = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.Phone = new System.Windows.Forms.TextBox();
            this.LeftPanel = new System.Windows.Forms.Panel();
            this.Address = new Norvavo.Windows.Forms.AutoAddressControl();
            this.label6 = new System.Windows.Forms.Label();
            this.OfficeName = new System.Windows.Forms.TextBox();
            this.MainPanel.SuspendLayout();
            this.RightPanel.SuspendLayout();
            this.LeftPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.RightPanel);
            this.MainPanel.Controls.Add(this.LeftPanel);
            this.MainPanel.Location = new System.Drawing.Point(5, 5);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(490, 100);
            this.MainPanel.TabIndex = 2;
            // 
            // RightPanel
            // 
            this.RightPanel.Controls.Add(this.Phone);
            this.RightPanel.Controls.Add(this.Fax);
            this.RightPanel.Controls.Add(this.FaxExt);
            this.RightPanel.Controls.Add(this.PhoneExt);
            this.RightPanel.Controls.Add(this.label4);
            this.RightPanel.Controls.Add(this.label5);
            this.RightPanel.Controls.Add(this.label3);
            this.RightPanel.Controls.Add(this.label7);
            this.RightPanel.Location = new System.Drawing.Point(245, 0);
            this.RightPanel.Name = "RightPanel";
            this.RightPanel.Size = new System.Drawing.Size(243, 100);
            this.RightPanel.TabIndex = 4;
            // 
            // PhoneExt
            // 
            this.PhoneExt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PhoneExt.Location = new System.Drawing.Point(178, 0);
            this.PhoneExt.Name = "PhoneExt";
            this.PhoneExt.Size = new System.Drawing.Size(67, 20);
            this.PhoneExt.TabIndex = 1;
            // 
            // FaxExt
            // 
            this.FaxExt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.FaxExt.Location = new System.Drawing.Point(178, 25);
            this.FaxExt.Name = "FaxExt";
            this.FaxExt.Size = new System.Drawing.Size(67, 20);
            this.FaxExt.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.Location = new System.Drawing.Point(150, 25);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(31, 20);
            this.label4.TabIndex = 120;
            this.label4.Text = "Ext:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(0, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(45, 20);
            this.label5.TabIndex = 119;
            this.label5.Text = "Fax:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Fax
            // 
            this.Fax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Fax.Location = new System.Drawing.Point(44, 25);
            this.Fax.Name = "Fax";
            this.Fax.Size = new System.Drawing.Size(100, 20);
            this.Fax.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.Location = new System.Drawing.Point(150, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 20);
            this.label3.TabIndex = 116;
            this.label3.Text = "Ext:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(0, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(40, 20);
            this.label7.TabIndex = 115;
            this.label7.Text = "Phone:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Phone
            // 
            this.Phone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Phone.Location = new System.Drawing.Point(44, 0);
            this.Phone.Name = "Phone";
            this.Phone.Size = new System.Drawing.Size(100, 20);
            this.Phone.TabIndex = 0;
            // 
            // LeftPanel
            // 
            this.LeftPanel.Controls.Add(this.Address);
            this.LeftPanel.Controls.Add(this.label6);
            this.LeftPanel.Controls.Add(this.OfficeName);
            this.LeftPanel.Location = new System.Drawing.Point(0, 0);
            this.LeftPanel.Name = "LeftPanel";
            this.LeftPanel.Size = new System.Drawing.Size(245, 100);
            this.LeftPanel.TabIndex = 3;
            // 
            // Address
            // 
            this.Address.AddressButtonText = "Address...";
            this.Address.AddressButtonWidth = 76;
            this.Address.AddressCity = "";
            this.Address.AddressCountry = "United States of America";
            this.Address.AddressLine1MaxLength = -1;
            this.Address.AddressLine2MaxLength = -1;
            this.Address.AddressState = "";
            this.Address.AddressStreetLine1 = "";
            this.Address.AddressStreetLine2 = "";
            this.Address.AddressText = "\r\nUnited States of America";
            this.Address.AddressZipCode = "";
            this.Address.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Address.ButtonFlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Address.CityMaxLength = -1;
            this.Address.CountryDataSource = null;
            this.Address.CountryDisplayMember = "";
            this.Address.CountryMaxLength = -1;
            this.Address.CountryValueMember = "";
            this.Address.ImageShown = false;
            this.Address.Location = new System.Drawing.Point(-4, 25);
            this.Address.Name = "Address";
            this.Address.ReadOnly = false;
            this.Address.Size = new System.Drawing.Size(245, 75);
            this.Address.StateMaxLength = -1;
            this.Address.TabIndex = 2;
            this.Address.ZipCodeMaxLength = -1;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(0, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(80, 20);
            this.label6.TabIndex = 3;
            this.label6.Text = "Office Name:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OfficeName
            // 
            this.OfficeName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OfficeName.Location = new System.Drawing.Point(85, 0);
            this.OfficeName.Name = "OfficeName";
            this.OfficeName.Size = new System.Drawing.Size(155, 20);
            this.OfficeName.TabIndex = 0;
            // 
            // WorkersCompDetailGeneral
            // 
            this.Controls.Add(this.MainPanel);
            this.Name = "WorkersCompDetailGeneral";
            this.Size = new System.Drawing.Size(500, 110);
            this.MainPanel.ResumeLayout(false);
            this.RightPanel.ResumeLayout(false);
            this.RightPanel.PerformLayout();
            this.LeftPanel.ResumeLayout(false);
            this.LeftPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        public WorkersCompDetailGeneral()
        {            
            InitializeComponent();
        }

        /// <summary>
        /// Panels are resized before the base handler runs, so resize listeners see the new layout.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            ResizePanels();
            base.OnResize(e);
        }

        /// <summary>
        /// Keeps a 5-pixel margin on each side and splits the main panel in half. For example,
        /// width 500 gives MainPanel 490, LeftPanel 245 and RightPanel at x 245 with width 245. An
        /// odd width such as 491 yields halves of 240 from 481, leaving one pixel unused.
        /// </summary>
        private void ResizePanels()
        {
            this.SuspendLayout();
            MainPanel.Width = this.Width - 10;
            MainPanel.Height = this.Height - 10;
            LeftPanel.Width = MainPanel.Width / 2;
            LeftPanel.Height = MainPanel.Height;
            RightPanel.Left = MainPanel.Width / 2;
            RightPanel.Width = MainPanel.Width / 2;
            RightPanel.Height = MainPanel.Height;
            this.ResumeLayout(true);
        }
    }
}
