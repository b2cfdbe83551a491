/*
 * A wizard step panel that asks whether the forms printed correctly for all appointments. The
 * answer is read from two public radio buttons, and "Yes" starts checked, so the default answer is
 * yes.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
	public class AppointmentPrintingWizardStep3General : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Public so the hosting wizard can read Checked directly. Both buttons sit in mainPanel,
		/// so checking one unchecks the other.
		/// </summary>
		public System.Windows.Forms.RadioButton NoAppointmentsPrinted;
		public System.Windows.Forms.RadioButton AppointmentsPrinted;
		private System.ComponentModel.Container components = null;

		public AppointmentPrintingWizardStep3General()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.mainPanel = new System.Windows.Forms.Panel();
			this.NoAppointmentsPrinted = new System.Windows.Forms.RadioButton();
			this.AppointmentsPrinted = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.mainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.NoAppointmentsPrinted);
			this.mainPanel.Controls.Add(this.AppointmentsPrinted);
			this.mainPanel.Controls.Add(this.label1);
			this.mainPanel.Location = new System.Drawing.Point(5, 5);
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.Size = new System.Drawing.Size(295, 100);
			this.mainPanel.TabIndex = 0;
			// 
			// NoAppointmentsPrinted
			// 
			this.NoAppointmentsPrinted.Location = new System.Drawing.Point(15, 50);
			this.NoAppointmentsPrinted.Name = "NoAppointmentsPrinted";
			this.NoAppointmentsPrinted.Size = new System.Drawing.Size(190, 20);
			this.NoAppointmentsPrinted.TabIndex = 2;
			this.NoAppointmentsPrinted.Text = "No, I didn\'t print any forms.";
			// 
			// AppointmentsPrinted
			// 
			this.AppointmentsPrinted.Checked = true;
			this.AppointmentsPrinted.Location = new System.Drawing.Point(15, 25);
			this.AppointmentsPrinted.Name = "AppointmentsPrinted";
			this.AppointmentsPrinted.Size = new System.Drawing.Size(225, 20);
			this.AppointmentsPrinted.TabIndex = 1;
			this.AppointmentsPrinted.TabStop = true;
			this.AppointmentsPrinted.Text = "Yes, all forms printed correctly.";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(-2, 5);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(262, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "Did the forms print correctly for all appointments?";
			// 
			// AppointmentPrintingWizardStep3General
			// 
			this.Controls.Add(this.mainPanel);
			this.Name = "AppointmentPrintingWizardStep3General";
			this.Size = new System.Drawing.Size(305, 110);
			this.mainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
