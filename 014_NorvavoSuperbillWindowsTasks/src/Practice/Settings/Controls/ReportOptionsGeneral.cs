/*
 * Lays out one labelled date picker that the report options control binds through the internal
 * ClosingDate field. The picker allows an empty value, and its ObjectValue is the bound property.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls 
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Norvavo.Windows.Forms;

	public class ReportOptionsGeneral : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Internal so the options control can bind to ObjectValue directly.
		/// </summary>
		internal Norvavo.Windows.Forms.DatePicker ClosingDate;

		private System.ComponentModel.Container components = null;

		public ReportOptionsGeneral()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The container is disposed only on explicit disposal and only when it exists.
			if( disposing )
			{
				if(components != null)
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
			this.ClosingDate = new Norvavo.Windows.Forms.DatePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ClosingDate
			// 
			this.ClosingDate.Drop = false;
			this.ClosingDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.ClosingDate.Location = new System.Drawing.Point(112, 5);
			this.ClosingDate.MaxLength = 32767;
			this.ClosingDate.Name = "ClosingDate";
			this.ClosingDate.NoneAllowed = true;
			this.ClosingDate.ObjectValue = new System.DateTime(2004, 10, 5, 0, 0, 0, 0);
			this.ClosingDate.Size = new System.Drawing.Size(88, 20);
			this.ClosingDate.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(105, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Report Closing Date:";
			// 
			// ReportOptionsGeneral
			// 
			this.Controls.Add(this.ClosingDate);
			this.Controls.Add(this.label1);
			this.Name = "ReportOptionsGeneral";
			this.Size = new System.Drawing.Size(248, 40);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
