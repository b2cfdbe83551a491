using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	/// <summary>
	/// Search bar for finding refunds; only the layout differs from the FindControl base.
	/// </summary>
	public class RefundFindControl : FindControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public RefundFindControl()
		{
			InitializeComponent();

			// Set after InitializeComponent, so the bar stays at the top and stretches its width
			// with the parent.
			this.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on explicit disposal; base.Dispose runs in both cases.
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
			this.controlSpacing.SuspendLayout();
			this.mainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lookFor
			// 
			this._lookFor.Size = new System.Drawing.Size(204, 20);
			// 
			// searchInLabel
			// 
			this._searchInLabel.Location = new System.Drawing.Point(276, 4);
			// 
			// findNow
			// 
			this._findNow.Location = new System.Drawing.Point(472, 0);
			// 
			// showAll
			// 
			this._showAll.Location = new System.Drawing.Point(553, 0);
			// 
			// searchIn
			// 
			this._searchIn.Location = new System.Drawing.Point(342, 0);
			// 
			// controlSpacing
			// 
			this.controlSpacing.Size = new System.Drawing.Size(618, 21);
			// 
			// mainPanel
			// 
			this.mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			// 
			// RefundFindControl
			// 
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Name = "RefundFindControl";
			this.controlSpacing.ResumeLayout(false);
			this.controlSpacing.PerformLayout();
			this.mainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
