/*
 * Lays out entry fields for an attorney's contact details. The left panel holds name, company and
 * address, and the right panel holds phone and fax with extensions; notes fill the space below
 * both. On every resize the two middle panels are split again so together they span the main
 * panel.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// General Information for Attorney
    /// </summary>
    ///
    public class AttorneyDetailGeneral : UserControl
    {
        public AttorneyDetailGeneral()
        {
            this.InitializeComponent();
        }

        protected override void OnResize(EventArgs e)
        {
            // Panels are sized before base.OnResize raises the Resize event, so handlers see the
            // new layout.
            this.ResizePanels();
            base.OnResize(e);
        }

        private void ResizePanels()
        {
            // Layout is suspended while sizes change; ResumeLayout(true) then runs one pass so
            // anchored children follow the new panel widths.
            this.SuspendLayout();
            this.MainPanel.Width = this.Width - 10;
            this.MainPanel.Height = this.Height - 15;
            // Example: a 500-wide control gives MainPanel 490, halves (490-5)/2 = 242, right panel
            // at 247 with width 490-242-5 = 243. These match the designer sizes, and the 5-pixel
            // gap is kept.
            var size = (this.MainPanel.Width - 5) / 2;
            this.LeftMiddlePanel.Width = size;
            this.RightMiddlePanel.Left = this.LeftMiddlePanel.Left + size + 5;
            this.RightMiddlePanel.Width = this.MainPanel.Width - size - 5;

            this.ResumeLayout(true);
        }

        #region Layout

        private Panel MainPanel;
        private Panel MiddlePanel;
        private Panel LeftMiddlePanel;
        internal Norvavo.Windows.Forms.FullNameControl FullName;
        private Label label6;
        internal Norvavo.Windows.Forms.AutoAddressControl Address;
        private Label label7;
        internal TextBox PhoneExt;
        internal TextBox Phone;
        private Label label3;
        private Label label4;
        private Label label5;
        internal TextBox Fax;
        internal TextBox FaxExt;
        internal TextBox Notes;
        private Panel panel5;
        private Label label8;
        internal TextBox Company;
        private Panel NotesPanel;
        private Panel RightMiddlePanel;
        private void InitializeComponent()
        {
            this.MainPanel = new System.Windows.Forms.Panel();
            this.NotesPanel = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.Notes = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.MiddlePanel = new System.Windows.Forms.Panel();
            this.RightMiddlePanel = new System.Windows.Forms.Panel();
            this.PhoneExt = new System.Windows.Forms.TextBox();
            this.FaxExt = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.Fax = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.Phone = new System.Windows.Forms.TextBox();
            this.LeftMiddlePanel = new System.Windows.Forms.Panel();
            this.Address = new Norvavo.Windows.Forms.AutoAddressControl();
            this.label6 = new System.Windows.Forms.Label();
            this.Company = new System.Windows.Forms.TextBox();
            this.FullName = new Norvavo.Windows.Forms.FullNameControl();
            this.MainPanel.SuspendLayout();
            this.NotesPanel.SuspendLayout();
            this.MiddlePanel.SuspendLayout();
            this.RightMiddlePanel.SuspendLayout();
            this.LeftMiddlePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.NotesPanel);
            this.MainPanel.Controls.Add(this.MiddlePanel);
            this.MainPanel.Location = new System.Drawing.Point(5, 0);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(490, 375);
            this.MainPanel.TabIndex = 0;
            // 
            // NotesPanel
            // 
            this.NotesPanel.Controls.Add(this.panel5);
            this.NotesPanel.Controls.Add(this.Notes);
            this.NotesPanel.Controls.Add(this.label8);
            this.NotesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NotesPanel.Location = new System.Drawing.Point(0, 135);
            this.NotesPanel.Name = "NotesPanel";
            this.NotesPanel.Size = new System.Drawing.Size(490, 240);
            this.NotesPanel.TabIndex = 3;
            // 
            // panel5
            // 
            this.panel5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel5.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.panel5.Location = new System.Drawing.Point(40, 7);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(450, 1);
            this.panel5.TabIndex = 94;
            // 
            // Notes
            // 
            this.Notes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Notes.Location = new System.Drawing.Point(0, 15);
            this.Notes.Multiline = true;
            this.Notes.Name = "Notes";
            this.Notes.Size = new System.Drawing.Size(490, 220);
            this.Notes.TabIndex = 24;
            this.Notes.Text = "";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(0, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(35, 20);
            this.label8.TabIndex = 93;
            this.label8.Text = "Notes";
            // 
            // MiddlePanel
            // 
            this.MiddlePanel.Controls.Add(this.RightMiddlePanel);
            this.MiddlePanel.Controls.Add(this.LeftMiddlePanel);
            this.MiddlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MiddlePanel.Location = new System.Drawing.Point(0, 0);
            this.MiddlePanel.Name = "MiddlePanel";
            this.MiddlePanel.Size = new System.Drawing.Size(490, 135);
            this.MiddlePanel.TabIndex = 2;
            // 
            // RightMiddlePanel
            // 
            this.RightMiddlePanel.Controls.Add(this.PhoneExt);
            this.RightMiddlePanel.Controls.Add(this.FaxExt);
            this.RightMiddlePanel.Controls.Add(this.label4);
            this.RightMiddlePanel.Controls.Add(this.label5);
            this.RightMiddlePanel.Controls.Add(this.Fax);
            this.RightMiddlePanel.Controls.Add(this.label3);
            this.RightMiddlePanel.Controls.Add(this.label7);
            this.RightMiddlePanel.Controls.Add(this.Phone);
            this.RightMiddlePanel.Location = new System.Drawing.Point(247, 7);
            this.RightMiddlePanel.Name = "RightMiddlePanel";
            this.RightMiddlePanel.Size = new System.Drawing.Size(243, 125);
            this.RightMiddlePanel.TabIndex = 4;
            // 
            // PhoneExt
            // 
            this.PhoneExt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PhoneExt.Location = new System.Drawing.Point(180, 0);
            this.PhoneExt.Name = "PhoneExt";
            this.PhoneExt.Size = new System.Drawing.Size(63, 20);
            this.PhoneExt.TabIndex = 114;
            this.PhoneExt.Text = "";
            // 
            // FaxExt
            // 
            this.FaxExt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.FaxExt.Location = new System.Drawing.Point(180, 25);
            this.FaxExt.Name = "FaxExt";
            this.FaxExt.Size = new System.Drawing.Size(63, 20);
            this.FaxExt.TabIndex = 118;
            this.FaxExt.Text = "";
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
            this.Fax.Location = new System.Drawing.Point(45, 25);
            this.Fax.Name = "Fax";
            this.Fax.TabIndex = 117;
            this.Fax.Text = "";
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
            this.label7.Size = new System.Drawing.Size(45, 20);
            this.label7.TabIndex = 115;
            this.label7.Text = "Phone:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Phone
            // 
            this.Phone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Phone.Location = new System.Drawing.Point(45, 0);
            this.Phone.Name = "Phone";
            this.Phone.TabIndex = 113;
            this.Phone.Text = "";
            // 
            // LeftMiddlePanel
            // 
            this.LeftMiddlePanel.Controls.Add(this.Address);
            this.LeftMiddlePanel.Controls.Add(this.label6);
            this.LeftMiddlePanel.Controls.Add(this.Company);
            this.LeftMiddlePanel.Controls.Add(this.FullName);
            this.LeftMiddlePanel.Location = new System.Drawing.Point(0, 7);
            this.LeftMiddlePanel.Name = "LeftMiddlePanel";
            this.LeftMiddlePanel.Size = new System.Drawing.Size(242, 126);
            this.LeftMiddlePanel.TabIndex = 3;
            // 
            // Address
            // 
            this.Address.AddressButtonWidth = 76;
            this.Address.AddressCity = "";
            this.Address.AddressLine1MaxLength = -1;
            this.Address.AddressLine2MaxLength = -1;
            this.Address.AddressState = "";
            this.Address.AddressStreetLine1 = "";
            this.Address.AddressStreetLine2 = "";
            this.Address.AddressZipCode = "";
            this.Address.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Address.AddressCountry = "United States of America";
            this.Address.ButtonFlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Address.CityMaxLength = -1;
            this.Address.CountryDataSource = null;
            this.Address.CountryDisplayMember = "";
            this.Address.CountryMaxLength = -1;
            this.Address.CountryValueMember = "";
            this.Address.ImageShown = false;
            this.Address.Location = new System.Drawing.Point(-4, 50);
            this.Address.Name = "Address";
            this.Address.ReadOnly = false;
            this.Address.Size = new System.Drawing.Size(244, 75);
            this.Address.StateMaxLength = -1;
            this.Address.TabIndex = 12;
            this.Address.ZipCodeMaxLength = -1;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(0, 25);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(64, 20);
            this.label6.TabIndex = 3;
            this.label6.Text = "Company:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Company
            // 
            this.Company.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Company.Location = new System.Drawing.Point(85, 25);
            this.Company.Name = "Company";
            this.Company.Size = new System.Drawing.Size(153, 20);
            this.Company.TabIndex = 4;
            this.Company.Text = "";
            // 
            // FullName
            // 
            this.FullName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.FullName.ButtonFlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FullName.FirstName = "";
            this.FullName.FirstNameMaxLength = -1;
            this.FullName.FullName = "";
            this.FullName.FullNameButtonText = "Full Name...";
            this.FullName.FullNameButtonWidth = 76;
            this.FullName.LastName = "";
            this.FullName.LastNameMaxLength = -1;
            this.FullName.Location = new System.Drawing.Point(-4, 0);
            this.FullName.MiddleName = "";
            this.FullName.MiddleNameMaxLength = -1;
            this.FullName.Name = "FullName";
            this.FullName.Prefix = "";
            this.FullName.PrefixMaxLength = -1;
            this.FullName.ReadOnly = false;
            this.FullName.Size = new System.Drawing.Size(242, 20);
            this.FullName.Suffix = "";
            this.FullName.SuffixMaxLength = -1;
            this.FullName.TabIndex = 1;
            // 
            // AttorneyDetailGeneral
            // 
            this.Controls.Add(this.MainPanel);
            this.Name = "AttorneyDetailGeneral";
            this.Size = new System.Drawing.Size(500, 380);
            this.MainPanel.ResumeLayout(false);
            this.NotesPanel.ResumeLayout(false);
            this.MiddlePanel.ResumeLayout(false);
            this.RightMiddlePanel.ResumeLayout(false);
            this.LeftMiddlePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }


}
