/*
 * Shows the encounter's status and its created and submitted dates as three value labels, each
 * beside a caption. The value labels are internal so other code in the assembly can fill their
 * Text. This class only builds the labels and sets their positions.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls {
	using System.Windows.Forms;
	
	using System.Drawing;
	
	using Norvavo.Superbill.Windows.UI.Controls;
	
	public class EncounterDetailLog : UserControl {
		private Label label5;
		private Label label1;
		private Label label2;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		internal Label EncounterStatusDesc;
		internal Label EncounterCreatedDate;
		internal Label EncounterSubmittedDate;

		public EncounterDetailLog() {
			InitializeComponent();
		}
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
            label5 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            EncounterStatusDesc = new System.Windows.Forms.Label();
            EncounterCreatedDate = new System.Windows.Forms.Label();
            EncounterSubmittedDate = new System.Windows.Forms.Label();

            this.SuspendLayout();

            label5.Location = new System.Drawing.Point(10, 74);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(105, 20);
            label5.TabIndex = 29;
            label5.Text = "Submitted:";
            label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            label1.Location = new System.Drawing.Point(10, 46);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(105, 20);
            label1.TabIndex = 31;
            label1.Text = "Created:";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            label2.Location = new System.Drawing.Point(10, 18);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(105, 20);
            label2.TabIndex = 33;
            label2.Text = "Current Status:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            EncounterStatusDesc.Location = new System.Drawing.Point(120, 18);
            EncounterStatusDesc.Name = "EncounterStatusDesc";
            EncounterStatusDesc.Size = new System.Drawing.Size(187, 20);
            EncounterStatusDesc.TabIndex = 34;
            EncounterStatusDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            EncounterCreatedDate.Location = new System.Drawing.Point(120, 46);
            EncounterCreatedDate.Name = "EncounterCreatedDate";
            EncounterCreatedDate.Size = new System.Drawing.Size(187, 20);
            EncounterCreatedDate.TabIndex = 35;
            EncounterCreatedDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            EncounterSubmittedDate.Location = new System.Drawing.Point(120, 74);
            EncounterSubmittedDate.Name = "EncounterSubmittedDate";
            EncounterSubmittedDate.Size = new System.Drawing.Size(187, 20);
            EncounterSubmittedDate.TabIndex = 36;
            EncounterSubmittedDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.Controls.Add(this.EncounterSubmittedDate);
            this.Controls.Add(this.EncounterCreatedDate);
            this.Controls.Add(this.EncounterStatusDesc);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.24f);
            this.Name = "EncounterDetailLog";
            this.Size = new System.Drawing.Size(565, 425);
            this.ResumeLayout(false);
		}
	}
}
