/*
 * Lays out the referring physician fields in two side-by-side panels under a hidden message strip.
 * The left panel holds name, UPIN and address, and the right panel holds degree, other ID, and
 * work and fax phones with extensions. Resizing splits the width between the two panels.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls 
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Norvavo.Windows.Forms;
	using Norvavo.Superbill.Windows.UI.Controls;
	using Norvavo.Superbill.Windows.Tasks.Controllers;
	
	public class ReferringPhysicianDetailGeneral : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel pnlLeft;
		/// <summary>
		/// These internal fields are the controls that the detail control binds to data columns.
		/// </summary>
		internal Norvavo.Windows.Forms.AutoAddressControl Address;
		internal Norvavo.Windows.Forms.FullNameControl NameControl;
		private System.Windows.Forms.Label _upinLabel;
		internal System.Windows.Forms.TextBox UpinBox;
		private System.Windows.Forms.Panel pnlRight;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		internal System.Windows.Forms.TextBox DegreeBox;
		private System.Windows.Forms.Label _degreeLabel;
		internal System.Windows.Forms.TextBox WorkPhone;
		internal System.Windows.Forms.TextBox WorkPhoneExt;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		internal System.Windows.Forms.TextBox FaxPhoneExt;
		internal System.Windows.Forms.TextBox FaxPhone;
		/// <summary>
		/// The message strip starts hidden and one pixel tall; the detail control shows it and sets
		/// its text.
		/// </summary>
		internal MessagePanel MessagePanel;
		private System.Windows.Forms.Label _otherIdLabel;
		internal System.Windows.Forms.TextBox OtherID;
		private System.Windows.Forms.Panel MainPanel;

		public ReferringPhysicianDetailGeneral()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.pnlLeft = new System.Windows.Forms.Panel();
			this._upinLabel = new System.Windows.Forms.Label();
			this.Address = new Norvavo.Windows.Forms.AutoAddressControl();
			this.NameControl = new Norvavo.Windows.Forms.FullNameControl();
			this.UpinBox = new System.Windows.Forms.TextBox();
			this.pnlRight = new System.Windows.Forms.Panel();
			this._degreeLabel = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.DegreeBox = new System.Windows.Forms.TextBox();
			this.WorkPhone = new System.Windows.Forms.TextBox();
			this.WorkPhoneExt = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.FaxPhoneExt = new System.Windows.Forms.TextBox();
			this.FaxPhone = new System.Windows.Forms.TextBox();
			this._otherIdLabel = new System.Windows.Forms.Label();
			this.OtherID = new System.Windows.Forms.TextBox();
			this.MainPanel = new System.Windows.Forms.Panel();
			this.MessagePanel = new Norvavo.Superbill.Windows.UI.Controls.MessagePanel();
			this.pnlLeft.SuspendLayout();
			this.pnlRight.SuspendLayout();
			this.MainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlLeft
			// 
			this.pnlLeft.Controls.Add(this._upinLabel);
			this.pnlLeft.Controls.Add(this.Address);
			this.pnlLeft.Controls.Add(this.NameControl);
			this.pnlLeft.Controls.Add(this.UpinBox);
			this.pnlLeft.Location = new System.Drawing.Point(0, 0);
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new System.Drawing.Size(405, 135);
			this.pnlLeft.TabIndex = 0;
			// 
			// _upinLabel
			// 
			this._upinLabel.Location = new System.Drawing.Point(2, 25);
			this._upinLabel.Name = "_upinLabel";
			this._upinLabel.Size = new System.Drawing.Size(72, 20);
			this._upinLabel.TabIndex = 1;
			this._upinLabel.Text = "UPIN:";
			this._upinLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

			this.Address.AddressButtonWidth = 72;
			this.Address.AddressStreetLine1 = "";
			this.Address.AddressLine1MaxLength = -1;
			this.Address.AddressStreetLine2 = "";
			this.Address.AddressLine2MaxLength = -1;
			this.Address.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.Address.ButtonFlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Address.AddressCity = "";
			this.Address.CityMaxLength = -1;
			this.Address.AddressCountry = "United States of America";
			this.Address.CountryDataSource = null;
			this.Address.CountryDisplayMember = "";
			this.Address.CountryMaxLength = -1;
			this.Address.CountryValueMember = "";
			this.Address.ImageShown = false;
			this.Address.Location = new System.Drawing.Point(0, 50);
			this.Address.Name = "Address";
			this.Address.ReadOnly = false;
			this.Address.Size = new System.Drawing.Size(402, 75);
			this.Address.AddressState = "";
			this.Address.StateMaxLength = -1;
			this.Address.TabIndex = 2;
			this.Address.AddressZipCode = "";
			this.Address.ZipCodeMaxLength = -1;

			this.NameControl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.NameControl.ButtonFlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.NameControl.FirstName = "";
			this.NameControl.FirstNameMaxLength = -1;
			this.NameControl.FullName = "";
			this.NameControl.FullNameButtonText = "Full Name...";
			this.NameControl.FullNameButtonWidth = 72;
			this.NameControl.LastName = "";
			this.NameControl.LastNameMaxLength = -1;
			this.NameControl.Location = new System.Drawing.Point(0, 0);
			this.NameControl.MiddleName = "";
			this.NameControl.MiddleNameMaxLength = -1;
			this.NameControl.Name = "NameControl";
			this.NameControl.Prefix = "";
			this.NameControl.PrefixMaxLength = -1;
			this.NameControl.ReadOnly = false;
			this.NameControl.Size = new System.Drawing.Size(400, 23);
			this.NameControl.Suffix = "";
			this.NameControl.SuffixMaxLength = -1;
			this.NameControl.TabIndex = 0;
			this.UpinBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.UpinBox.Location = new System.Drawing.Point(85, 25);
			this.UpinBox.Name = "UpinBox";
			this.UpinBox.Size = new System.Drawing.Size(315, 20);
			this.UpinBox.TabIndex = 1;
			this.UpinBox.Text = "";
			// 
			// pnlRight
			// 
			this.pnlRight.Controls.Add(this._degreeLabel);
			this.pnlRight.Controls.Add(this.label4);
			this.pnlRight.Controls.Add(this.label3);
			this.pnlRight.Controls.Add(this.DegreeBox);
			this.pnlRight.Controls.Add(this.WorkPhone);
			this.pnlRight.Controls.Add(this.WorkPhoneExt);
			this.pnlRight.Controls.Add(this.label1);
			this.pnlRight.Controls.Add(this.label2);
			this.pnlRight.Controls.Add(this.FaxPhoneExt);
			this.pnlRight.Controls.Add(this.FaxPhone);
			this.pnlRight.Controls.Add(this._otherIdLabel);
			this.pnlRight.Controls.Add(this.OtherID);
			this.pnlRight.Location = new System.Drawing.Point(400, 0);
			this.pnlRight.Name = "pnlRight";
			this.pnlRight.Size = new System.Drawing.Size(405, 100);
			this.pnlRight.TabIndex = 2;
			// 
			// _degreeLabel
			// 
			this._degreeLabel.Location = new System.Drawing.Point(0, 0);
			this._degreeLabel.Name = "_degreeLabel";
			this._degreeLabel.Size = new System.Drawing.Size(45, 20);
			this._degreeLabel.TabIndex = 0;
			this._degreeLabel.Text = "Degree:";
			this._degreeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.label4.Location = new System.Drawing.Point(265, 50);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(25, 20);
			this.label4.TabIndex = 4;
			this.label4.Text = "Ext:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.label3.Location = new System.Drawing.Point(265, 75);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(25, 20);
			this.label3.TabIndex = 8;
			this.label3.Text = "Ext:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// DegreeBox
			// 
			this.DegreeBox.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.DegreeBox.Location = new System.Drawing.Point(50, 0);
			this.DegreeBox.Name = "DegreeBox";
			this.DegreeBox.Size = new System.Drawing.Size(352, 20);
			this.DegreeBox.TabIndex = 0;
			this.DegreeBox.Text = "";
			// 
			// WorkPhone
			// 
			this.WorkPhone.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.WorkPhone.Location = new System.Drawing.Point(50, 50);
			this.WorkPhone.Name = "WorkPhone";
			this.WorkPhone.Size = new System.Drawing.Size(210, 20);
			this.WorkPhone.TabIndex = 2;
			this.WorkPhone.Text = "";
			// 
			// WorkPhoneExt
			// 
			this.WorkPhoneExt.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.WorkPhoneExt.Location = new System.Drawing.Point(295, 50);
			this.WorkPhoneExt.Name = "WorkPhoneExt";
			this.WorkPhoneExt.Size = new System.Drawing.Size(107, 20);
			this.WorkPhoneExt.TabIndex = 3;
			this.WorkPhoneExt.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 50);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(45, 20);
			this.label1.TabIndex = 2;
			this.label1.Text = "Work:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 75);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(45, 20);
			this.label2.TabIndex = 6;
			this.label2.Text = "Fax:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FaxPhoneExt
			// 
			this.FaxPhoneExt.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.FaxPhoneExt.Location = new System.Drawing.Point(295, 75);
			this.FaxPhoneExt.Name = "FaxPhoneExt";
			this.FaxPhoneExt.Size = new System.Drawing.Size(107, 20);
			this.FaxPhoneExt.TabIndex = 5;
			this.FaxPhoneExt.Text = "";
			// 
			// FaxPhone
			// 
			this.FaxPhone.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.FaxPhone.Location = new System.Drawing.Point(50, 75);
			this.FaxPhone.Name = "FaxPhone";
			this.FaxPhone.Size = new System.Drawing.Size(210, 20);
			this.FaxPhone.TabIndex = 4;
			this.FaxPhone.Text = "";
			// 
			// _otherIdLabel
			// 
			this._otherIdLabel.Location = new System.Drawing.Point(0, 25);
			this._otherIdLabel.Name = "_otherIdLabel";
			this._otherIdLabel.Size = new System.Drawing.Size(50, 20);
			this._otherIdLabel.TabIndex = 4;
			this._otherIdLabel.Text = "Other ID:";
			this._otherIdLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// OtherID
			// 
			this.OtherID.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.OtherID.Location = new System.Drawing.Point(50, 25);
			this.OtherID.Name = "OtherID";
			this.OtherID.Size = new System.Drawing.Size(352, 20);
			this.OtherID.TabIndex = 1;
			this.OtherID.Text = "";
            // 
            // MainPanel
            // 
            this.MainPanel.Controls.Add(this.pnlLeft);
            this.MainPanel.Controls.Add(this.pnlRight);
            this.MainPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.MainPanel.Location = new System.Drawing.Point(5, 6);
            this.MainPanel.Name = "MainPanel";
            this.MainPanel.Size = new System.Drawing.Size(810, 165);
            this.MainPanel.TabIndex = 0;
            // 
			// MessagePanel
			// 
			this.MessagePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.MessagePanel.DockPadding.All = 1;
			this.MessagePanel.Location = new System.Drawing.Point(5, 5);
			this.MessagePanel.Message = "";
			this.MessagePanel.MessageTextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.MessagePanel.Name = "MessagePanel";
			this.MessagePanel.Size = new System.Drawing.Size(810, 1);
			this.MessagePanel.TabIndex = 13;
			this.MessagePanel.Visible = false;

			this.Controls.Add(this.MainPanel);
			this.Controls.Add (this.MessagePanel);
			this.DockPadding.All = 5;
			this.Name = "ReferringPhysicianDetailGeneral";
			this.Size = new System.Drawing.Size(820, 176);
			this.Load += new EventHandler(ReferringPhysicianDetailGeneral_Load);
			this.pnlLeft.ResumeLayout(false);
			this.pnlRight.ResumeLayout(false);
			this.MainPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#region Events

		private void ReferringPhysicianDetailGeneral_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Panels are resized before the base handler runs, so the layout it raises uses the new
		/// sizes.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			this.ResizePanels();
			base.OnResize (e);
		}
		
		/// <summary>
		/// Resizes the panels - sets width/height appopriately.
		/// </summary>
		private void ResizePanels()
		{
			this.SuspendLayout();

			this.MainPanel.Width = this.Width - 10;
			this.MainPanel.Height = this.Height - 10;

			// Integer halves minus the gap. For example, a width of 820 gives a main width of 810
			// and a half of (810-5)/2 = 402. The right panel then starts 5 past the left panel's
			// right edge and is 407 wide.
			int width = ((this.MainPanel.Width - 5) / 2);
			
			this.pnlLeft.Width = width;
			this.pnlLeft.Height = this.MainPanel.Height - this.pnlLeft.Top - 5;

			this.pnlRight.Left = this.pnlLeft.Left + this.pnlLeft.Width + 5;   
			this.pnlRight.Width = width + 5;
			this.pnlRight.Height = this.MainPanel.Height - this.pnlRight.Top - 5;    			

			this.ResumeLayout(true);
		}

		#endregion
	}
}
