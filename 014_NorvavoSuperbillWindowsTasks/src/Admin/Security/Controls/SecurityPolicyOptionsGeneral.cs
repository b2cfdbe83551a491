/*
 * Lays out a settings panel for security policy: password rules, the failed-login count before an
 * account is frozen, per-application auto-lock minutes and support contact details. The
 * constructor builds every child control through InitializeComponent and then rebrands one label's
 * text. Two checkboxes drive the Enabled state of their numeric partners through CheckedChanged
 * handlers. The control holds no load or save logic of its own.
 */
using System;
using Norvavo.Windows.UI.Controllers;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Security.Controls
{
	public class SecurityPolicyOptionsGeneral : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// The value controls are internal, so other code in the assembly reads and writes the
		/// policy values on them directly. Their allowed ranges are set in InitializeComponent.
		/// </summary>
		internal System.Windows.Forms.NumericUpDown PasswordMinimumLength;
		private System.Windows.Forms.Label label3;
		internal System.Windows.Forms.CheckBox PasswordRequireDifferentPassword;
		internal System.Windows.Forms.NumericUpDown PasswordRequireDifferentPasswordCount;
		private System.Windows.Forms.Label label4;
		internal System.Windows.Forms.CheckBox PasswordExpiration;
		internal System.Windows.Forms.NumericUpDown PasswordExpirationDays;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Panel panel2;
		internal System.Windows.Forms.NumericUpDown LockoutAttempts;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Panel panel3;
		internal System.Windows.Forms.NumericUpDown UILockMinutesNorvavo;
		internal System.Windows.Forms.NumericUpDown UILockMinutesPractitioner;
		internal System.Windows.Forms.CheckBox PasswordRequireAlphaNumeric;
		internal System.Windows.Forms.CheckBox PasswordRequireMixedCase;
		internal System.Windows.Forms.CheckBox PasswordRequireNonAlphaNumeric;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.Label label20;
		internal System.Windows.Forms.TextBox LockoutPhone;
		internal System.Windows.Forms.TextBox LockoutEmail;
		private System.Windows.Forms.Label label21;
		internal System.Windows.Forms.NumericUpDown UILockMinutesServiceManager;
		/// <summary>
		/// Its designer text is only a starting value, because the constructor replaces it with the
		/// rebranded string.
		/// </summary>
		internal System.Windows.Forms.Label NorvavoLockLabel;
		internal System.Windows.Forms.Label PractitionerLockLabel;
		internal System.Windows.Forms.Label NorvavoMinutesLabel;
		internal System.Windows.Forms.Label PractitionerMinutesLabel;
		internal System.Windows.Forms.Label ServiceManagerMinutesLabel;
		internal System.Windows.Forms.Label ServiceManagerLockLabel;
		/// <summary>
		/// Remains null unless designer code adds components to it, which is why Dispose checks it
		/// first.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SecurityPolicyOptionsGeneral()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// This must run after InitializeComponent, because the label has to exist and already
			// hold its designer text before that text can be rebranded.
			this.NorvavoLockLabel.Text = AppearanceManager.RebrandString(this.NorvavoLockLabel.Text);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The child controls are released by the base Dispose. Only the component container is
			// disposed here, and only on an explicit Dispose call, not during finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.PasswordMinimumLength = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.PasswordRequireDifferentPassword = new System.Windows.Forms.CheckBox();
			this.PasswordRequireDifferentPasswordCount = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.PasswordExpiration = new System.Windows.Forms.CheckBox();
			this.PasswordExpirationDays = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.LockoutAttempts = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.NorvavoLockLabel = new System.Windows.Forms.Label();
			this.PractitionerLockLabel = new System.Windows.Forms.Label();
			this.UILockMinutesNorvavo = new System.Windows.Forms.NumericUpDown();
			this.UILockMinutesPractitioner = new System.Windows.Forms.NumericUpDown();
			this.NorvavoMinutesLabel = new System.Windows.Forms.Label();
			this.PractitionerMinutesLabel = new System.Windows.Forms.Label();
			this.PasswordRequireAlphaNumeric = new System.Windows.Forms.CheckBox();
			this.PasswordRequireMixedCase = new System.Windows.Forms.CheckBox();
			this.PasswordRequireNonAlphaNumeric = new System.Windows.Forms.CheckBox();
			this.label17 = new System.Windows.Forms.Label();
			this.panel4 = new System.Windows.Forms.Panel();
			this.label18 = new System.Windows.Forms.Label();
			this.label19 = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.LockoutPhone = new System.Windows.Forms.TextBox();
			this.LockoutEmail = new System.Windows.Forms.TextBox();
			this.label21 = new System.Windows.Forms.Label();
			this.ServiceManagerMinutesLabel = new System.Windows.Forms.Label();
			this.UILockMinutesServiceManager = new System.Windows.Forms.NumericUpDown();
			this.ServiceManagerLockLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.PasswordMinimumLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PasswordRequireDifferentPasswordCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PasswordExpirationDays)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LockoutAttempts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.UILockMinutesNorvavo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.UILockMinutesPractitioner)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.UILockMinutesServiceManager)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(88, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Password Policy";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel1.Location = new System.Drawing.Point(96, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(672, 1);
			this.panel1.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(232, 20);
			this.label2.TabIndex = 2;
			this.label2.Text = "New password requires a minimum length of:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PasswordMinimumLength
			// 
			this.PasswordMinimumLength.Location = new System.Drawing.Point(240, 32);
			this.PasswordMinimumLength.Maximum = new System.Decimal(new int[] {
																				  99,
																				  0,
																				  0,
																				  0});
			this.PasswordMinimumLength.Minimum = new System.Decimal(new int[] {
																				  8,
																				  0,
																				  0,
																				  0});
			this.PasswordMinimumLength.Name = "PasswordMinimumLength";
			this.PasswordMinimumLength.Size = new System.Drawing.Size(40, 20);
			this.PasswordMinimumLength.TabIndex = 0;
			this.PasswordMinimumLength.Value = new System.Decimal(new int[] {
																				4,
																				0,
																				0,
																				0});
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(288, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 20);
			this.label3.TabIndex = 4;
			this.label3.Text = "characters";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PasswordRequireDifferentPassword
			// 
			this.PasswordRequireDifferentPassword.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.PasswordRequireDifferentPassword.Location = new System.Drawing.Point(8, 56);
			this.PasswordRequireDifferentPassword.Name = "PasswordRequireDifferentPassword";
			this.PasswordRequireDifferentPassword.Size = new System.Drawing.Size(232, 20);
			this.PasswordRequireDifferentPassword.TabIndex = 1;
			this.PasswordRequireDifferentPassword.Text = "New password must be different than last:";
			this.PasswordRequireDifferentPassword.CheckedChanged += new System.EventHandler(this.PasswordRequireDifferentPassword_CheckedChanged);
			// 
			// PasswordRequireDifferentPasswordCount
			// 
			this.PasswordRequireDifferentPasswordCount.Enabled = false;
			this.PasswordRequireDifferentPasswordCount.Location = new System.Drawing.Point(248, 56);
			this.PasswordRequireDifferentPasswordCount.Maximum = new System.Decimal(new int[] {
																								 99,
																								 0,
																								 0,
																								 0});
			this.PasswordRequireDifferentPasswordCount.Minimum = new System.Decimal(new int[] {
																								  1,
																								  0,
																								  0,
																								  0});
			this.PasswordRequireDifferentPasswordCount.Name = "PasswordRequireDifferentPasswordCount";
			this.PasswordRequireDifferentPasswordCount.Size = new System.Drawing.Size(40, 20);
			this.PasswordRequireDifferentPasswordCount.TabIndex = 2;
			this.PasswordRequireDifferentPasswordCount.Value = new System.Decimal(new int[] {
																								1,
																								0,
																								0,
																								0});
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(296, 56);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(64, 20);
			this.label4.TabIndex = 7;
			this.label4.Text = "passwords";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PasswordExpiration
			// 
			this.PasswordExpiration.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.PasswordExpiration.Location = new System.Drawing.Point(8, 80);
			this.PasswordExpiration.Name = "PasswordExpiration";
			this.PasswordExpiration.Size = new System.Drawing.Size(136, 20);
			this.PasswordExpiration.TabIndex = 3;
			this.PasswordExpiration.Text = "Passwords expire after:";
			this.PasswordExpiration.CheckedChanged += new System.EventHandler(this.PasswordExpiration_CheckedChanged);
			// 
			// PasswordExpirationDays
			// 
			this.PasswordExpirationDays.Enabled = false;
			this.PasswordExpirationDays.Location = new System.Drawing.Point(152, 80);
			this.PasswordExpirationDays.Maximum = new System.Decimal(new int[] {
																				   365,
																				   0,
																				   0,
																				   0});
			this.PasswordExpirationDays.Minimum = new System.Decimal(new int[] {
																				   1,
																				   0,
																				   0,
																				   0});
			this.PasswordExpirationDays.Name = "PasswordExpirationDays";
			this.PasswordExpirationDays.Size = new System.Drawing.Size(48, 20);
			this.PasswordExpirationDays.TabIndex = 4;
			this.PasswordExpirationDays.Value = new System.Decimal(new int[] {
																				 1,
																				 0,
																				 0,
																				 0});
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(208, 80);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(32, 20);
			this.label5.TabIndex = 10;
			this.label5.Text = "days";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 112);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 16);
			this.label6.TabIndex = 11;
			this.label6.Text = "Freeze Account";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel2.Location = new System.Drawing.Point(96, 120);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(288, 1);
			this.panel2.TabIndex = 12;
			// 
			// LockoutAttempts
			// 
			this.LockoutAttempts.Location = new System.Drawing.Point(190, 136);
			this.LockoutAttempts.Maximum = new System.Decimal(new int[] {
																			99,
																			0,
																			0,
																			0});
			this.LockoutAttempts.Minimum = new System.Decimal(new int[] {
																			3,
																			0,
																			0,
																			0});
			this.LockoutAttempts.Name = "LockoutAttempts";
			this.LockoutAttempts.Size = new System.Drawing.Size(40, 20);
			this.LockoutAttempts.TabIndex = 5;
			this.LockoutAttempts.Value = new System.Decimal(new int[] {
																		  3,
																		  0,
																		  0,
																		  0});
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(238, 136);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(112, 20);
			this.label7.TabIndex = 15;
			this.label7.Text = "failed login attempts";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 168);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(104, 16);
			this.label8.TabIndex = 16;
			this.label8.Text = "Application Locking";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel3.Location = new System.Drawing.Point(112, 176);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(272, 1);
			this.panel3.TabIndex = 17;
			// 
			// NorvavoLockLabel
			// 
			this.NorvavoLockLabel.Location = new System.Drawing.Point(8, 192);
			this.NorvavoLockLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 4);
			this.NorvavoLockLabel.Name = "NorvavoLockLabel";
			this.NorvavoLockLabel.Size = new System.Drawing.Size(208, 20);
			this.NorvavoLockLabel.TabIndex = 19;
			this.NorvavoLockLabel.Text = "Norvavo automatically locks after:";
			this.NorvavoLockLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PractitionerLockLabel
			// 
			this.PractitionerLockLabel.Location = new System.Drawing.Point(8, 216);
			this.PractitionerLockLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 4);
			this.PractitionerLockLabel.Name = "PractitionerLockLabel";
			this.PractitionerLockLabel.Size = new System.Drawing.Size(192, 20);
			this.PractitionerLockLabel.TabIndex = 20;
			this.PractitionerLockLabel.Text = "Practitioner automatically locks after:";
			this.PractitionerLockLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// UILockMinutesNorvavo
			// 
			this.UILockMinutesNorvavo.Location = new System.Drawing.Point(224, 192);
			this.UILockMinutesNorvavo.Margin = new System.Windows.Forms.Padding(3, 0, 3, 4);
			this.UILockMinutesNorvavo.Maximum = new System.Decimal(new int[] {
																			   480,
																			   0,
																			   0,
																			   0});
			this.UILockMinutesNorvavo.Minimum = new System.Decimal(new int[] {
																			   1,
																			   0,
																			   0,
																			   0});
			this.UILockMinutesNorvavo.Name = "UILockMinutesNorvavo";
			this.UILockMinutesNorvavo.Size = new System.Drawing.Size(48, 20);
			this.UILockMinutesNorvavo.TabIndex = 6;
			this.UILockMinutesNorvavo.Value = new System.Decimal(new int[] {
																			 30,
																			 0,
																			 0,
																			 0});
			// 
			// UILockMinutesPractitioner
			// 
			this.UILockMinutesPractitioner.Location = new System.Drawing.Point(224, 216);
			this.UILockMinutesPractitioner.Margin = new System.Windows.Forms.Padding(3, 0, 3, 4);
			this.UILockMinutesPractitioner.Maximum = new System.Decimal(new int[] {
																					  480,
																					  0,
																					  0,
																					  0});
			this.UILockMinutesPractitioner.Minimum = new System.Decimal(new int[] {
																					  1,
																					  0,
																					  0,
																					  0});
			this.UILockMinutesPractitioner.Name = "UILockMinutesPractitioner";
			this.UILockMinutesPractitioner.Size = new System.Drawing.Size(48, 20);
			this.UILockMinutesPractitioner.TabIndex = 9;
			this.UILockMinutesPractitioner.Value = new System.Decimal(new int[] {
																					30,
																					0,
																					0,
																					0});
			// 
			// NorvavoMinutesLabel
			// 
			this.NorvavoMinutesLabel.Location = new System.Drawing.Point(280, 192);
			this.NorvavoMinutesLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 4);
			this.NorvavoMinutesLabel.Name = "NorvavoMinutesLabel";
			this.NorvavoMinutesLabel.Size = new System.Drawing.Size(48, 20);
			this.NorvavoMinutesLabel.TabIndex = 26;
			this.NorvavoMinutesLabel.Text = "minutes";
			this.NorvavoMinutesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PractitionerMinutesLabel
			// 
			this.PractitionerMinutesLabel.Location = new System.Drawing.Point(280, 216);
			this.PractitionerMinutesLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 4);
			this.PractitionerMinutesLabel.Name = "PractitionerMinutesLabel";
			this.PractitionerMinutesLabel.Size = new System.Drawing.Size(48, 20);
			this.PractitionerMinutesLabel.TabIndex = 29;
			this.PractitionerMinutesLabel.Text = "minutes";
			this.PractitionerMinutesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PasswordRequireAlphaNumeric
			// 
			this.PasswordRequireAlphaNumeric.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.PasswordRequireAlphaNumeric.Location = new System.Drawing.Point(392, 32);
			this.PasswordRequireAlphaNumeric.Name = "PasswordRequireAlphaNumeric";
			this.PasswordRequireAlphaNumeric.Size = new System.Drawing.Size(328, 20);
			this.PasswordRequireAlphaNumeric.TabIndex = 11;
			this.PasswordRequireAlphaNumeric.Text = "Require alphabetic and numeric characters (a,b,... and 1,2,..)";
			// 
			// PasswordRequireMixedCase
			// 
			this.PasswordRequireMixedCase.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.PasswordRequireMixedCase.Location = new System.Drawing.Point(392, 56);
			this.PasswordRequireMixedCase.Name = "PasswordRequireMixedCase";
			this.PasswordRequireMixedCase.Size = new System.Drawing.Size(360, 20);
			this.PasswordRequireMixedCase.TabIndex = 12;
			this.PasswordRequireMixedCase.Text = "Require upper and lower case alphabetic characters (a,b,... and A,B,..)";
			// 
			// PasswordRequireNonAlphaNumeric
			// 
			this.PasswordRequireNonAlphaNumeric.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.PasswordRequireNonAlphaNumeric.Location = new System.Drawing.Point(392, 80);
			this.PasswordRequireNonAlphaNumeric.Name = "PasswordRequireNonAlphaNumeric";
			this.PasswordRequireNonAlphaNumeric.Size = new System.Drawing.Size(352, 20);
			this.PasswordRequireNonAlphaNumeric.TabIndex = 13;
			this.PasswordRequireNonAlphaNumeric.Text = "Require at least one non-alphanumeric character (*,!,%,$,...)";
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(392, 112);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(88, 16);
			this.label17.TabIndex = 33;
			this.label17.Text = "Support Contact";
			this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel4
			// 
			this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.panel4.BackColor = System.Drawing.SystemColors.ControlDark;
			this.panel4.Location = new System.Drawing.Point(480, 120);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(288, 1);
			this.panel4.TabIndex = 34;
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(392, 136);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(360, 16);
			this.label18.TabIndex = 14;
			this.label18.Text = "Support contact information for account lockout or password problems:";
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(392, 160);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(88, 20);
			this.label19.TabIndex = 36;
			this.label19.Text = "Contact Phone:";
			this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(392, 184);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(88, 20);
			this.label20.TabIndex = 37;
			this.label20.Text = "Contact Email:";
			this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LockoutPhone
			// 
			this.LockoutPhone.Location = new System.Drawing.Point(480, 160);
			this.LockoutPhone.Name = "LockoutPhone";
			this.LockoutPhone.Size = new System.Drawing.Size(272, 20);
			this.LockoutPhone.TabIndex = 15;
			// 
			// LockoutEmail
			// 
			this.LockoutEmail.Location = new System.Drawing.Point(480, 184);
			this.LockoutEmail.Name = "LockoutEmail";
			this.LockoutEmail.Size = new System.Drawing.Size(272, 20);
			this.LockoutEmail.TabIndex = 16;
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(8, 136);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(180, 20);
			this.label21.TabIndex = 40;
			this.label21.Text = "Prevent user from logging in after:";
			this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ServiceManagerMinutesLabel
			// 
			this.ServiceManagerMinutesLabel.Location = new System.Drawing.Point(280, 240);
			this.ServiceManagerMinutesLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 4);
			this.ServiceManagerMinutesLabel.Name = "ServiceManagerMinutesLabel";
			this.ServiceManagerMinutesLabel.Size = new System.Drawing.Size(48, 20);
			this.ServiceManagerMinutesLabel.TabIndex = 43;
			this.ServiceManagerMinutesLabel.Text = "minutes";
			this.ServiceManagerMinutesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// UILockMinutesServiceManager
			// 
			this.UILockMinutesServiceManager.Location = new System.Drawing.Point(224, 240);
			this.UILockMinutesServiceManager.Margin = new System.Windows.Forms.Padding(3, 0, 3, 4);
			this.UILockMinutesServiceManager.Maximum = new System.Decimal(new int[] {
																						480,
																						0,
																						0,
																						0});
			this.UILockMinutesServiceManager.Minimum = new System.Decimal(new int[] {
																						1,
																						0,
																						0,
																						0});
			this.UILockMinutesServiceManager.Name = "UILockMinutesServiceManager";
			this.UILockMinutesServiceManager.Size = new System.Drawing.Size(48, 20);
			this.UILockMinutesServiceManager.TabIndex = 10;
			this.UILockMinutesServiceManager.Value = new System.Decimal(new int[] {
																					  30,
																					  0,
																					  0,
																					  0});
			// 
			// ServiceManagerLockLabel
			// 
			this.ServiceManagerLockLabel.Location = new System.Drawing.Point(8, 240);
			this.ServiceManagerLockLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 4);
			this.ServiceManagerLockLabel.Name = "ServiceManagerLockLabel";
			this.ServiceManagerLockLabel.Size = new System.Drawing.Size(224, 20);
			this.ServiceManagerLockLabel.TabIndex = 41;
			this.ServiceManagerLockLabel.Text = "Service Manager automatically locks after:";
			this.ServiceManagerLockLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SecurityPolicyOptionsGeneral
			// 
			this.Controls.Add(this.ServiceManagerMinutesLabel);
			this.Controls.Add(this.UILockMinutesServiceManager);
			this.Controls.Add(this.ServiceManagerLockLabel);
			this.Controls.Add(this.label21);
			this.Controls.Add(this.LockoutEmail);
			this.Controls.Add(this.LockoutPhone);
			this.Controls.Add(this.label20);
			this.Controls.Add(this.label19);
			this.Controls.Add(this.label18);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.label17);
			this.Controls.Add(this.PasswordRequireNonAlphaNumeric);
			this.Controls.Add(this.PasswordRequireMixedCase);
			this.Controls.Add(this.PasswordRequireAlphaNumeric);
			this.Controls.Add(this.PractitionerMinutesLabel);
			this.Controls.Add(this.NorvavoMinutesLabel);
			this.Controls.Add(this.UILockMinutesPractitioner);
			this.Controls.Add(this.UILockMinutesNorvavo);
			this.Controls.Add(this.PractitionerLockLabel);
			this.Controls.Add(this.NorvavoLockLabel);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.LockoutAttempts);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.PasswordExpirationDays);
			this.Controls.Add(this.PasswordExpiration);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.PasswordRequireDifferentPasswordCount);
			this.Controls.Add(this.PasswordRequireDifferentPassword);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.PasswordMinimumLength);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.label1);
			this.Name = "SecurityPolicyOptionsGeneral";
			this.Size = new System.Drawing.Size(776, 320);
			((System.ComponentModel.ISupportInitialize)(this.PasswordMinimumLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PasswordRequireDifferentPasswordCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PasswordExpirationDays)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LockoutAttempts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.UILockMinutesNorvavo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.UILockMinutesPractitioner)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.UILockMinutesServiceManager)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Events
		/// <summary>
		/// The count box starts disabled to match the unchecked box. Changing Checked from code
		/// also raises this handler, so restoring a saved policy keeps the count box in step.
		/// </summary>
		private void PasswordRequireDifferentPassword_CheckedChanged(object sender, System.EventArgs e)
		{
			this.PasswordRequireDifferentPasswordCount.Enabled = this.PasswordRequireDifferentPassword.Checked;
		}

		/// <summary>
		/// Same pairing as above, for the expiry days box.
		/// </summary>
		private void PasswordExpiration_CheckedChanged(object sender, System.EventArgs e)
		{
			this.PasswordExpirationDays.Enabled = this.PasswordExpiration.Checked;
		}
		#endregion
	}
}
