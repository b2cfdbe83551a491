using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Patients.Controls
{
	partial class PatientDetailContactInfo
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel MainPanel;
		private System.Windows.Forms.TableLayoutPanel LeftPanel;
		private System.Windows.Forms.TableLayoutPanel RightPanel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		public Norvavo.Windows.Forms.AutoAddressControl Address;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatientDetailContactInfo));
			MainPanel = new System.Windows.Forms.TableLayoutPanel();
			RightPanel = new System.Windows.Forms.TableLayoutPanel();
			pnlEnableAutoPhoneCallReminders = new System.Windows.Forms.Panel();
			lblPhoneCallReminders = new Norvavo.Superbill.Windows.UI.Controls.UnderlinedTooltips();
			PhonecallRemindersEnabled = new System.Windows.Forms.CheckBox();
			HomePhone = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			label3 = new System.Windows.Forms.Label();
			HomePhoneExt = new System.Windows.Forms.TextBox();
			label4 = new System.Windows.Forms.Label();
			WorkPhone = new System.Windows.Forms.TextBox();
			label5 = new System.Windows.Forms.Label();
			WorkPhoneExt = new System.Windows.Forms.TextBox();
			label6 = new System.Windows.Forms.Label();
			MobilePhone = new System.Windows.Forms.TextBox();
			label7 = new System.Windows.Forms.Label();
			MobilePhoneExt = new System.Windows.Forms.TextBox();
			lnkUpsellWellalix = new System.Windows.Forms.LinkLabel();
			label1 = new System.Windows.Forms.Label();
			label8 = new System.Windows.Forms.Label();
			EmergencyName = new System.Windows.Forms.TextBox();
			EmergencyPhone = new System.Windows.Forms.TextBox();
			label9 = new System.Windows.Forms.Label();
			EmergencyPhoneExt = new System.Windows.Forms.TextBox();
			LeftPanel = new System.Windows.Forms.TableLayoutPanel();
			Address = new Norvavo.Windows.Forms.AutoAddressControl();
			PriorAddressLabel = new System.Windows.Forms.Label();
			PriorAddressData = new System.Windows.Forms.Label();
			LearnMoreLabel = new System.Windows.Forms.LinkLabel();
			EmailAddress = new System.Windows.Forms.TextBox();
			SendEmailNotificationsChk = new System.Windows.Forms.CheckBox();
			MainPanel.SuspendLayout();
			RightPanel.SuspendLayout();
			pnlEnableAutoPhoneCallReminders.SuspendLayout();
			LeftPanel.SuspendLayout();
			SuspendLayout();
			// 
			// MainPanel
			// 
			MainPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			MainPanel.AutoSize = true;
			MainPanel.ColumnCount = 2;
			MainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			MainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			MainPanel.Controls.Add(RightPanel, 1, 0);
			MainPanel.Controls.Add(LeftPanel, 0, 0);
			MainPanel.Location = new System.Drawing.Point(0, 0);
			MainPanel.Margin = new System.Windows.Forms.Padding(0);
			MainPanel.Name = "MainPanel";
			MainPanel.RowCount = 1;
			MainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			MainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			MainPanel.Size = new System.Drawing.Size(600, 175);
			MainPanel.TabIndex = 0;
			// 
			// RightPanel
			// 
			RightPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			RightPanel.ColumnCount = 4;
			RightPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
			RightPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 75F));
			RightPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			RightPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
			RightPanel.Controls.Add(pnlEnableAutoPhoneCallReminders, 0, 3);
			RightPanel.Controls.Add(HomePhone, 1, 0);
			RightPanel.Controls.Add(label2, 0, 0);
			RightPanel.Controls.Add(label3, 2, 0);
			RightPanel.Controls.Add(HomePhoneExt, 3, 0);
			RightPanel.Controls.Add(label4, 0, 1);
			RightPanel.Controls.Add(WorkPhone, 1, 1);
			RightPanel.Controls.Add(label5, 2, 1);
			RightPanel.Controls.Add(WorkPhoneExt, 3, 1);
			RightPanel.Controls.Add(label6, 0, 2);
			RightPanel.Controls.Add(MobilePhone, 1, 2);
			RightPanel.Controls.Add(label7, 2, 2);
			RightPanel.Controls.Add(MobilePhoneExt, 3, 2);
			RightPanel.Controls.Add(lnkUpsellWellalix, 0, 4);
			RightPanel.Controls.Add(label1, 0, 5);
			RightPanel.Controls.Add(label8, 0, 6);
			RightPanel.Controls.Add(EmergencyName, 1, 5);
			RightPanel.Controls.Add(EmergencyPhone, 1, 6);
			RightPanel.Controls.Add(label9, 2, 6);
			RightPanel.Controls.Add(EmergencyPhoneExt, 3, 6);
			RightPanel.Location = new System.Drawing.Point(300, 0);
			RightPanel.Margin = new System.Windows.Forms.Padding(0);
			RightPanel.Name = "RightPanel";
			RightPanel.RowCount = 7;
			RightPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			RightPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			RightPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			RightPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			RightPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			RightPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
			RightPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			RightPanel.Size = new System.Drawing.Size(300, 175);
			RightPanel.TabIndex = 1;
			// 
			// pnlEnableAutoPhoneCallReminders
			// 
			RightPanel.SetColumnSpan(pnlEnableAutoPhoneCallReminders, 2);
			pnlEnableAutoPhoneCallReminders.Controls.Add(lblPhoneCallReminders);
			pnlEnableAutoPhoneCallReminders.Controls.Add(PhonecallRemindersEnabled);
			pnlEnableAutoPhoneCallReminders.Location = new System.Drawing.Point(3, 78);
			pnlEnableAutoPhoneCallReminders.Name = "pnlEnableAutoPhoneCallReminders";
			pnlEnableAutoPhoneCallReminders.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
			pnlEnableAutoPhoneCallReminders.Size = new System.Drawing.Size(235, 19);
			pnlEnableAutoPhoneCallReminders.TabIndex = 7;
			// 
			// lblPhoneCallReminders
			// 
			lblPhoneCallReminders.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			lblPhoneCallReminders.Location = new System.Drawing.Point(23, 3);
			lblPhoneCallReminders.Margin = new System.Windows.Forms.Padding(0);
			lblPhoneCallReminders.Name = "lblPhoneCallReminders";
			lblPhoneCallReminders.Size = new System.Drawing.Size(173, 13);
			lblPhoneCallReminders.TabIndex = 1;
			lblPhoneCallReminders.TabStop = false;
			// 
			// PhonecallRemindersEnabled
			// 
			PhonecallRemindersEnabled.AutoSize = true;
			PhonecallRemindersEnabled.Location = new System.Drawing.Point(5, 3);
			PhonecallRemindersEnabled.Name = "PhonecallRemindersEnabled";
			PhonecallRemindersEnabled.Size = new System.Drawing.Size(15, 14);
			PhonecallRemindersEnabled.TabIndex = 0;
			PhonecallRemindersEnabled.UseVisualStyleBackColor = true;
			// 
			// HomePhone
			// 
			HomePhone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			HomePhone.Location = new System.Drawing.Point(165, 5);
			HomePhone.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			HomePhone.Name = "HomePhone";
			HomePhone.Size = new System.Drawing.Size(76, 20);
			HomePhone.TabIndex = 5;
			// 
			// label2
			// 
			label2.Location = new System.Drawing.Point(5, 5);
			label2.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(145, 20);
			label2.TabIndex = 4;
			label2.Text = "Home Phone:";
			label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			label3.Location = new System.Drawing.Point(246, 5);
			label3.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(26, 20);
			label3.TabIndex = 1;
			label3.Text = "Ext:";
			label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// HomePhoneExt
			// 
			HomePhoneExt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			HomePhoneExt.Location = new System.Drawing.Point(277, 5);
			HomePhoneExt.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			HomePhoneExt.Name = "HomePhoneExt";
			HomePhoneExt.Size = new System.Drawing.Size(23, 20);
			HomePhoneExt.TabIndex = 7;
			// 
			// label4
			// 
			label4.Location = new System.Drawing.Point(5, 30);
			label4.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(145, 20);
			label4.TabIndex = 4;
			label4.Text = "Work Phone:";
			label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// WorkPhone
			// 
			WorkPhone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			WorkPhone.Location = new System.Drawing.Point(165, 30);
			WorkPhone.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			WorkPhone.Name = "WorkPhone";
			WorkPhone.Size = new System.Drawing.Size(76, 20);
			WorkPhone.TabIndex = 8;
			// 
			// label5
			// 
			label5.Location = new System.Drawing.Point(246, 30);
			label5.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(26, 20);
			label5.TabIndex = 4;
			label5.Text = "Ext:";
			label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// WorkPhoneExt
			// 
			WorkPhoneExt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			WorkPhoneExt.Location = new System.Drawing.Point(277, 30);
			WorkPhoneExt.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			WorkPhoneExt.Name = "WorkPhoneExt";
			WorkPhoneExt.Size = new System.Drawing.Size(23, 20);
			WorkPhoneExt.TabIndex = 9;
			// 
			// label6
			// 
			label6.Location = new System.Drawing.Point(5, 55);
			label6.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(145, 20);
			label6.TabIndex = 8;
			label6.Text = "Mobile Phone:";
			label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MobilePhone
			// 
			MobilePhone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			MobilePhone.Location = new System.Drawing.Point(165, 55);
			MobilePhone.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			MobilePhone.Name = "MobilePhone";
			MobilePhone.Size = new System.Drawing.Size(76, 20);
			MobilePhone.TabIndex = 10;
			// 
			// label7
			// 
			label7.Location = new System.Drawing.Point(246, 55);
			label7.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(26, 20);
			label7.TabIndex = 7;
			label7.Text = "Ext:";
			label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MobilePhoneExt
			// 
			MobilePhoneExt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			MobilePhoneExt.Location = new System.Drawing.Point(277, 55);
			MobilePhoneExt.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			MobilePhoneExt.Name = "MobilePhoneExt";
			MobilePhoneExt.Size = new System.Drawing.Size(23, 20);
			MobilePhoneExt.TabIndex = 11;
			// 
			// lnkUpsellWellalix
			// 
			lnkUpsellWellalix.AutoSize = true;
			RightPanel.SetColumnSpan(lnkUpsellWellalix, 4);
			lnkUpsellWellalix.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			lnkUpsellWellalix.LinkArea = new System.Windows.Forms.LinkArea(0, 100);
			lnkUpsellWellalix.Location = new System.Drawing.Point(3, 100);
			lnkUpsellWellalix.Name = "lnkUpsellWellalix";
			lnkUpsellWellalix.Size = new System.Drawing.Size(281, 25);
			lnkUpsellWellalix.TabIndex = 12;
			lnkUpsellWellalix.TabStop = true;
			lnkUpsellWellalix.Text = "( Learn more about automated Email, Text Message, and Patient Recall Reminders )";
			lnkUpsellWellalix.UseCompatibleTextRendering = true;
			lnkUpsellWellalix.Visible = false;
			lnkUpsellWellalix.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkUpsellWellalix_LinkClicked);
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(5, 130);
			label1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(145, 20);
			label1.TabIndex = 5003;
			label1.Text = "Emergency Name:";
			label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label8
			// 
			label8.Location = new System.Drawing.Point(5, 155);
			label8.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(145, 15);
			label8.TabIndex = 5004;
			label8.Text = "Emergency Phone:";
			label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// EmergencyName
			// 
			EmergencyName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			RightPanel.SetColumnSpan(EmergencyName, 3);
			EmergencyName.Location = new System.Drawing.Point(165, 130);
			EmergencyName.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			EmergencyName.Name = "EmergencyName";
			EmergencyName.Size = new System.Drawing.Size(135, 20);
			EmergencyName.TabIndex = 12;
			// 
			// EmergencyPhone
			// 
			EmergencyPhone.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			EmergencyPhone.Location = new System.Drawing.Point(165, 155);
			EmergencyPhone.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			EmergencyPhone.Name = "EmergencyPhone";
			EmergencyPhone.Size = new System.Drawing.Size(76, 20);
			EmergencyPhone.TabIndex = 13;
			// 
			// label9
			// 
			label9.Location = new System.Drawing.Point(246, 155);
			label9.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(26, 15);
			label9.TabIndex = 5005;
			label9.Text = "Ext:";
			label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// EmergencyPhoneExt
			// 
			EmergencyPhoneExt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			EmergencyPhoneExt.Location = new System.Drawing.Point(277, 155);
			EmergencyPhoneExt.Margin = new System.Windows.Forms.Padding(5, 5, 0, 0);
			EmergencyPhoneExt.Name = "EmergencyPhoneExt";
			EmergencyPhoneExt.Size = new System.Drawing.Size(23, 20);
			EmergencyPhoneExt.TabIndex = 14;
			// 
			// LeftPanel
			// 
			LeftPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			LeftPanel.ColumnCount = 3;
			LeftPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 155F));
			LeftPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			LeftPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 75F));
			LeftPanel.Controls.Add(Address, 0, 0);
			LeftPanel.Controls.Add(PriorAddressLabel, 0, 3);
			LeftPanel.Controls.Add(PriorAddressData, 1, 3);
			LeftPanel.Controls.Add(LearnMoreLabel, 2, 3);
			LeftPanel.Controls.Add(EmailAddress, 1, 4);
			LeftPanel.Controls.Add(SendEmailNotificationsChk, 0, 4);
			LeftPanel.Location = new System.Drawing.Point(0, 0);
			LeftPanel.Margin = new System.Windows.Forms.Padding(0);
			LeftPanel.Name = "LeftPanel";
			LeftPanel.RowCount = 5;
			LeftPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			LeftPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			LeftPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			LeftPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			LeftPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			LeftPanel.Size = new System.Drawing.Size(300, 300);
			LeftPanel.TabIndex = 0;
			// 
			// Address
			// 
			Address.AddressButtonText = "Address...";
			Address.AddressButtonTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			Address.AddressButtonWidth = 147;
			Address.AddressCity = "";
			Address.AddressCountry = "";
			Address.AddressLine1MaxLength = -1;
			Address.AddressLine2MaxLength = -1;
			Address.AddressState = "";
			Address.AddressStreetLine1 = "";
			Address.AddressStreetLine2 = "";
			Address.AddressText = "";
			Address.AddressZipCode = "";
			Address.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			Address.ButtonFlatStyle = System.Windows.Forms.FlatStyle.Flat;
			Address.CityMaxLength = -1;
			LeftPanel.SetColumnSpan(Address, 2);
			Address.CountryDataSource = null;
			Address.CountryDisplayMember = "";
			Address.CountryMaxLength = -1;
			Address.CountryValueMember = "";
			Address.ImageShown = false;
			Address.Location = new System.Drawing.Point(0, 5);
			Address.Margin = new System.Windows.Forms.Padding(0, 5, 4, 0);
			Address.Name = "Address";
			Address.ReadOnly = false;
			LeftPanel.SetRowSpan(Address, 3);
			Address.Size = new System.Drawing.Size(296, 70);
			Address.StateMaxLength = -1;
			Address.TabIndex = 0;
			Address.UseSmartyStreets = false;
			Address.ValidateZipPlus4 = false;
			Address.ZipCodeMaxLength = -1;
			// 
			// PriorAddressLabel
			// 
			PriorAddressLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			PriorAddressLabel.Location = new System.Drawing.Point(0, 80);
			PriorAddressLabel.Margin = new System.Windows.Forms.Padding(0, 5, 5, 0);
			PriorAddressLabel.Name = "PriorAddressLabel";
			PriorAddressLabel.Size = new System.Drawing.Size(150, 20);
			PriorAddressLabel.TabIndex = 10;
			PriorAddressLabel.Text = "Prior Address:";
			PriorAddressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PriorAddressData
			// 
			PriorAddressData.Dock = System.Windows.Forms.DockStyle.Fill;
			PriorAddressData.Location = new System.Drawing.Point(160, 80);
			PriorAddressData.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
			PriorAddressData.Name = "PriorAddressData";
			PriorAddressData.TabIndex = 10;
			PriorAddressData.Text = GetPriorAddressData();
			PriorAddressData.AutoSize = true;
			PriorAddressData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LearnMoreLabel
			// 
			LearnMoreLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			LearnMoreLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 22);
			LearnMoreLabel.Location = new System.Drawing.Point(285, 80);
			LearnMoreLabel.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
			LearnMoreLabel.Name = "LearnMoreLabel";
			LearnMoreLabel.Size = new System.Drawing.Size(10, 20);
			LearnMoreLabel.TabIndex = 10;
			LearnMoreLabel.Text = "Learn More";
			LearnMoreLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			LearnMoreLabel.UseCompatibleTextRendering = true;
			LearnMoreLabel.Links.Add(24, 9, "https://help.vendor.example/Platform/020Basic_Patient_Information/Demographics/02Enter_Patient_Profile_Information");
			LearnMoreLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(LearnMoreLabelClicked);
			LearnMoreLabel.LinkColor = System.Drawing.Color.FromArgb(0, 72, 82);
			LearnMoreLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(0, 72, 82);
			// 
			// EmailAddress
			// 
			EmailAddress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			EmailAddress.Location = new System.Drawing.Point(160, 80);
			EmailAddress.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
			EmailAddress.Name = "EmailAddress";
			EmailAddress.Size = new System.Drawing.Size(135, 20);
			EmailAddress.TabIndex = 2;
			// 
			// SendEmailNotificationsChk
			// 
			SendEmailNotificationsChk.Location = new System.Drawing.Point(3, 78);
			SendEmailNotificationsChk.Name = "SendEmailNotificationsChk";
			SendEmailNotificationsChk.Size = new System.Drawing.Size(149, 24);
			SendEmailNotificationsChk.TabIndex = 1;
			SendEmailNotificationsChk.Text = "Send Email Notifications";
			SendEmailNotificationsChk.UseVisualStyleBackColor = true;
			// 
			// PatientDetailContactInfo
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(MainPanel);
			DoubleBuffered = true;
			Margin = new System.Windows.Forms.Padding(0);
			Name = "PatientDetailContactInfo";
			Size = new System.Drawing.Size(600, 150);
			MainPanel.ResumeLayout(false);
			RightPanel.ResumeLayout(false);
			RightPanel.PerformLayout();
			pnlEnableAutoPhoneCallReminders.ResumeLayout(false);
			pnlEnableAutoPhoneCallReminders.PerformLayout();
			LeftPanel.ResumeLayout(false);
			LeftPanel.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		public System.Windows.Forms.CheckBox SendEmailNotificationsChk;
		private System.Windows.Forms.Label PriorAddressLabel;
		public System.Windows.Forms.Label PriorAddressData;
		private System.Windows.Forms.LinkLabel LearnMoreLabel;
		public System.Windows.Forms.TextBox EmailAddress;
		public System.Windows.Forms.TextBox HomePhone;
		public System.Windows.Forms.TextBox HomePhoneExt;
		public System.Windows.Forms.TextBox WorkPhone;
		public System.Windows.Forms.TextBox WorkPhoneExt;
		public System.Windows.Forms.TextBox MobilePhone;
		public System.Windows.Forms.TextBox MobilePhoneExt;
		public System.Windows.Forms.CheckBox PhonecallRemindersEnabled;
		internal System.Windows.Forms.Panel pnlEnableAutoPhoneCallReminders;
		internal Norvavo.Superbill.Windows.UI.Controls.UnderlinedTooltips lblPhoneCallReminders;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label8;
		public System.Windows.Forms.TextBox EmergencyName;
		public System.Windows.Forms.TextBox EmergencyPhone;
		private System.Windows.Forms.Label label9;
		public System.Windows.Forms.TextBox EmergencyPhoneExt;
		internal System.Windows.Forms.LinkLabel lnkUpsellWellalix;
	}
}
