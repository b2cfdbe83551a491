/*
 * Lays out the provider-number fields in a left panel and switches which insurance selector, the
 * plan button and link or the company button and link, is shown for the chosen scope. Setting
 * ViewInsuranceScope or EnableHiding reruns UpdateViewToInsuranceScope, which shows the chosen
 * pair at y=81 and hides the other pair only once hiding is enabled. On resize, ResizePanels
 * splits the main panel into two equal halves.
 */
#region Using

using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

using System.ComponentModel;
using Norvavo.Windows.Forms;


#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
	public class ProviderNumberDetailGeneral : UserControl
	{	
		private System.Windows.Forms.Label label2;
		internal System.Windows.Forms.Button InsurancePlan;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		internal Norvavo.Windows.Forms.LinkEditDeletable InsurancePlanName;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox LocationField;
		internal System.Windows.Forms.Label DoctorName;
		private System.Windows.Forms.Label label6;
		internal System.Windows.Forms.TextBox ProviderNumber;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox ProviderNumberType;
		internal Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox AttachToField;
		private Label label1;
		private Panel MainPanel;
		private Panel pnlLeft;
		private Panel pnlRight;
		private Label label5;
		internal AutoCompleteComboBox BillingNumberInsuranceScope;
		internal LinkEditDeletable InsuranceCompanyName;
		internal Button InsuranceCompany;
		private Container components;
		/// <summary>
		/// The scope starts as InsuranceCompany until it is set.
		/// </summary>
		private InsuranceScope _insuranceScope = InsuranceScope.InsuranceCompany; 
		private bool _enableHiding;


		public ProviderNumberDetailGeneral()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public bool EnableHiding
		{
			set
			{
				this._enableHiding = value;
				UpdateViewToInsuranceScope();
			}
		}

		public InsuranceScope ViewInsuranceScope
		{
			get { return _insuranceScope; }
			set
			{
				this._insuranceScope = value;
				UpdateViewToInsuranceScope();
			}
		}
		private void UpdateViewToInsuranceScope()
		{
			Control showControl = null;
			Control showControlLabel = null;
			List<Control> controlsToHide = new List<Control>();

			switch (this._insuranceScope)
			{
				// AllPayers shows the plan pair but disabled, since no single payer is chosen.
				case (InsuranceScope.AllPayers):
					showControl = this.InsurancePlan;
					showControlLabel = this.InsurancePlanName;
					this.InsurancePlan.Enabled = false;
					this.InsurancePlanName.Enabled = false;
					controlsToHide.AddRange(new Control[] { this.InsuranceCompany, this.InsuranceCompanyName });
					break;
				case (InsuranceScope.InsuranceCompany):
					showControl = this.InsuranceCompany;
					showControlLabel = this.InsuranceCompanyName;
					controlsToHide.AddRange(new Control[] { this.InsurancePlan, this.InsurancePlanName });
					break;
				case (InsuranceScope.InsurancePlan):
					showControl = this.InsurancePlan;
					showControlLabel = this.InsurancePlanName;
					controlsToHide.AddRange(new Control[] { this.InsuranceCompany, this.InsuranceCompanyName });
					break;
				default:
					// Any other value throws, e.g. 0 cast from a bad ID; in the detail control
					// that ends in its catch block.
					throw new NotImplementedException();
			}

			// Without hiding, the other pair keeps whatever visibility it had before.
			if (this._enableHiding)
			{
				controlsToHide.ForEach(c => c.Visible = false);
			}

			// AllPayers skips this step so the disabling above stays in effect.
			if (InsuranceScope.AllPayers != this._insuranceScope)
			{
				showControl.Enabled = true;
				showControlLabel.Enabled = true;
			}
			showControl.Show();
			showControlLabel.Show();

			// Both pairs share the row at y=81, so the company pair moves up from its designer
			// position at y=199.
			showControl.Location = new Point(0, 81);
			showControlLabel.Top = 81;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnResize(EventArgs e)
		{
			ResizePanels();
			base.OnResize(e);
		}

		/// <summary>
		/// For example a width of 822 gives a main panel of 812 with halves of 406 and the right
		/// panel starting at x=406; integer division drops the odd pixel.
		/// </summary>
		void ResizePanels()
		{
			SuspendLayout();

			MainPanel.Width = this.Width - 10;
			MainPanel.Height = this.Height - 10;

			pnlLeft.Width = MainPanel.Width / 2;
			pnlLeft.Height = MainPanel.Height;

			pnlRight.Left = MainPanel.Width / 2;
			pnlRight.Width = MainPanel.Width / 2;
			pnlRight.Height = MainPanel.Height;

			ResumeLayout(true);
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
			this.ProviderNumber = new System.Windows.Forms.TextBox();
			this.DoctorName = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.MainPanel = new Panel();
			this.pnlLeft = new Panel();
			this.InsuranceCompanyName = new Norvavo.Windows.Forms.LinkEditDeletable();
			this.InsuranceCompany = new System.Windows.Forms.Button();
			this.label5 = new Label();
			this.BillingNumberInsuranceScope = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.AttachToField = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.ProviderNumberType = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.LocationField = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
			this.pnlRight = new Panel();
			this.MainPanel.SuspendLayout();
			this.pnlLeft.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 28);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 23);
			this.label2.TabIndex = 1;
			this.label2.Text = "Type:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// InsurancePlan
			// 
			this.InsurancePlan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.InsurancePlan.Location = new System.Drawing.Point(0, 81);
			this.InsurancePlan.Name = "InsurancePlan";
			this.InsurancePlan.Size = new System.Drawing.Size(133, 23);
			this.InsurancePlan.TabIndex = 3;
			this.InsurancePlan.Text = "Insurance Plan...";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 106);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(96, 23);
			this.label3.TabIndex = 3;
			this.label3.Text = "Location:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(0, 132);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 23);
			this.label4.TabIndex = 4;
			this.label4.Text = "Provider Number:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// InsurancePlanName
			// 
			this.InsurancePlanName.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
			            | AnchorStyles.Right));
			this.InsurancePlanName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.InsurancePlanName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.InsurancePlanName.HighlightText = true;
			this.InsurancePlanName.LinkText = "";
			this.InsurancePlanName.Location = new System.Drawing.Point(139, 81);
			this.InsurancePlanName.Name = "InsurancePlanName";
			this.InsurancePlanName.ReadOnly = true;
			this.InsurancePlanName.RespondToSingleClick = true;
			this.InsurancePlanName.Size = new System.Drawing.Size(266, 20);
			this.InsurancePlanName.TabIndex = 4;
			// 
			// ProviderNumber
			// 
			this.ProviderNumber.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
			            | AnchorStyles.Right));
			this.ProviderNumber.Location = new System.Drawing.Point(139, 132);
			this.ProviderNumber.Name = "ProviderNumber";
			this.ProviderNumber.Size = new System.Drawing.Size(266, 20);
			this.ProviderNumber.TabIndex = 9;
			//
			// DoctorName
			// 
			this.DoctorName.Location = new System.Drawing.Point(139, 0);
			this.DoctorName.Name = "DoctorName";
			this.DoctorName.Size = new System.Drawing.Size(266, 23);
			this.DoctorName.TabIndex = 0;
			this.DoctorName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(0, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 23);
			this.label6.TabIndex = 7;
			this.label6.Text = "Doctor:";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 157);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(96, 23);
			this.label1.TabIndex = 9;
			this.label1.Text = "Attach To:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// MainPanel
			// 
			this.MainPanel.Controls.Add(this.pnlLeft);
			this.MainPanel.Controls.Add(this.pnlRight);
			this.MainPanel.Location = new System.Drawing.Point(5, 5);
			this.MainPanel.Name = "MainPanel";
			this.MainPanel.Size = new System.Drawing.Size(810, 247);
			this.MainPanel.TabIndex = 11;
			// 
			// pnlLeft
			// 
			this.pnlLeft.Controls.Add(this.InsuranceCompanyName);
			this.pnlLeft.Controls.Add(this.InsuranceCompany);
			this.pnlLeft.Controls.Add(this.label5);
			this.pnlLeft.Controls.Add(this.BillingNumberInsuranceScope);
			this.pnlLeft.Controls.Add(this.label6);
			this.pnlLeft.Controls.Add(this.label1);
			this.pnlLeft.Controls.Add(this.AttachToField);
			this.pnlLeft.Controls.Add(this.label4);
			this.pnlLeft.Controls.Add(this.DoctorName);
			this.pnlLeft.Controls.Add(this.ProviderNumberType);
			this.pnlLeft.Controls.Add(this.ProviderNumber);
			this.pnlLeft.Controls.Add(this.InsurancePlanName);
			this.pnlLeft.Controls.Add(this.LocationField);
			this.pnlLeft.Controls.Add(this.label3);
			this.pnlLeft.Controls.Add(this.InsurancePlan);
			this.pnlLeft.Controls.Add(this.label2);
			this.pnlLeft.Location = new System.Drawing.Point(0, 0);
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new System.Drawing.Size(405, 244);
			this.pnlLeft.TabIndex = 0;
			// 
			// InsuranceCompanyName
			// 
			this.InsuranceCompanyName.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
			            | AnchorStyles.Right));
			this.InsuranceCompanyName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.InsuranceCompanyName.ForeColor = System.Drawing.SystemColors.ControlText;
			this.InsuranceCompanyName.HighlightText = true;
			this.InsuranceCompanyName.LinkText = "";
			this.InsuranceCompanyName.Location = new System.Drawing.Point(139, 199);
			this.InsuranceCompanyName.Name = "InsuranceCompanyName";
			this.InsuranceCompanyName.ReadOnly = true;
			this.InsuranceCompanyName.RespondToSingleClick = true;
			this.InsuranceCompanyName.Size = new System.Drawing.Size(266, 20);
			this.InsuranceCompanyName.TabIndex = 6;
			// 
			// InsuranceCompany
			// 
			this.InsuranceCompany.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.InsuranceCompany.Location = new System.Drawing.Point(0, 199);
			this.InsuranceCompany.Name = "InsuranceCompany";
			this.InsuranceCompany.Size = new System.Drawing.Size(133, 23);
			this.InsuranceCompany.TabIndex = 5;
			this.InsuranceCompany.Text = "Insurance Company...";
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(0, 55);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 23);
			this.label5.TabIndex = 11;
			this.label5.Text = "Insurance Scope:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// BillingNumberInsuranceScope
			// 
			this.BillingNumberInsuranceScope.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
			            | AnchorStyles.Right));
			this.BillingNumberInsuranceScope.Location = new System.Drawing.Point(139, 55);
			this.BillingNumberInsuranceScope.Name = "BillingNumberInsuranceScope";
			this.BillingNumberInsuranceScope.Size = new System.Drawing.Size(266, 21);
			this.BillingNumberInsuranceScope.TabIndex = 2;
			// 
			// AttachToField
			// 
			this.AttachToField.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
			            | AnchorStyles.Right));
			this.AttachToField.Location = new System.Drawing.Point(139, 157);
			this.AttachToField.Name = "AttachToField";
			this.AttachToField.Size = new System.Drawing.Size(266, 21);
			this.AttachToField.TabIndex = 10;
			// 
			// ProviderNumberType
			// 
			this.ProviderNumberType.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
			            | AnchorStyles.Right));
			this.ProviderNumberType.Location = new System.Drawing.Point(139, 28);
			this.ProviderNumberType.Name = "ProviderNumberType";
			this.ProviderNumberType.Size = new System.Drawing.Size(266, 21);
			this.ProviderNumberType.TabIndex = 1;
			// 
			// LocationField
			// 
			this.LocationField.Anchor = (((AnchorStyles.Top | AnchorStyles.Left)
			            | AnchorStyles.Right));
			this.LocationField.Location = new System.Drawing.Point(139, 106);
			this.LocationField.Name = "LocationField";
			this.LocationField.Size = new System.Drawing.Size(266, 21);
			this.LocationField.TabIndex = 8;
			// 
			// pnlRight
			// 
			this.pnlRight.Location = new System.Drawing.Point(405, 0);
			this.pnlRight.Name = "pnlRight";
			this.pnlRight.Size = new System.Drawing.Size(405, 244);
			this.pnlRight.TabIndex = 1;
			// 
			// ProviderNumberDetailGeneral
			// 
			this.Controls.Add(this.MainPanel);
			this.Name = "ProviderNumberDetailGeneral";
			this.Size = new Size(822, 321);
			this.MainPanel.ResumeLayout(false);
			this.pnlLeft.ResumeLayout(false);
			this.pnlLeft.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
		public enum InsuranceScope
		{
			/// <summary>
			/// Values start at 1; SaveProviderNumber compares against these numbers and the scope
			/// combo box's integer value is cast to this type.
			/// </summary>
			AllPayers = 1,
			InsuranceCompany,
			InsurancePlan
		}
	}
}
