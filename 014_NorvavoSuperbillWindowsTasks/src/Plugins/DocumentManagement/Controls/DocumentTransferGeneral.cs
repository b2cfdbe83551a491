using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
	/// <summary>
	/// Summary description for DocumentTransferGeneral.
	/// </summary>
	public class DocumentTransferGeneral : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Progress 
		/// </summary>
		public int Progress
		{
			get { return (_progress.Value); }
			set 
			{ 
				// ProgressBar throws ArgumentOutOfRangeException for values outside
				// Minimum..Maximum, which default to 0..100.
				_progress.Value = value; 
				// Repaints right away so the bar updates even when the caller keeps the UI thread
				// busy between updates.
				Refresh();
			}
		}
		/// <summary>
		/// Status 
		/// </summary>
		public string Status
		{
			get { return (_status.Text); }
			set { _status.Text = value; }
		}

		/// <summary>
		/// Description 
		/// </summary>
		public string Description
		{
			get { return (_description.Text); }
			set { _description.Text = value; }
		}
		#region fields

		private System.Windows.Forms.Panel _mainPanel;
		internal System.Windows.Forms.Label _status;
		internal System.Windows.Forms.ProgressBar _progress;
		internal System.Windows.Forms.Label _description;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		/// <summary>
		/// All three child controls are created here, so the properties are usable only after
		/// construction.
		/// </summary>
		public DocumentTransferGeneral()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}  // end of DocumentTransferGeneral 

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base call disposes the child controls, including the panel, labels and progress
			// bar, even though components holds none of them.
			base.Dispose( disposing );
		}  // end of Dispose

		#region Windows.Forms Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			_mainPanel = new System.Windows.Forms.Panel();
			_description = new System.Windows.Forms.Label();
			_status = new System.Windows.Forms.Label();
			_progress = new System.Windows.Forms.ProgressBar();

			_mainPanel.SuspendLayout();
			SuspendLayout();
			// 
			// _mainPanel
			// 
			_mainPanel.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
			_mainPanel.Controls.Add(_description);
			_mainPanel.Controls.Add(_status);
			_mainPanel.Controls.Add(_progress);
			_mainPanel.Location = new System.Drawing.Point(5, 5);
			_mainPanel.Name = "_mainPanel";
			_mainPanel.Size = new System.Drawing.Size(380, 140);
			_mainPanel.TabIndex = 0;

			// 
			// _description
			// 
			_description.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
			_description.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			_description.Location = new System.Drawing.Point(5, 3);
			_description.Name = "_description";
			_description.Size = new System.Drawing.Size(370, 23);
			_description.TabIndex = 2;
			_description.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			// 
			// _status
			// 
			_status.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
			_status.Location = new System.Drawing.Point(76, 62);
			_status.Name = "_status";
			_status.Size = new System.Drawing.Size(229, 23);
			_status.TabIndex = 0;
	
			// 
			// _progress
			// 
			_progress.Anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
			_progress.Location = new System.Drawing.Point(76, 34);
			_progress.Name = "_progress";
			_progress.Size = new System.Drawing.Size(228, 23);
			_progress.TabIndex = 1;

			// 
			// DocumentTransferGeneral
			// 
			Controls.Add(this._mainPanel);
			Name = "DocumentTransferGeneral";
			Size = new System.Drawing.Size(390, 150);
			_mainPanel.ResumeLayout(false);
			ResumeLayout(false);
		}  // end of InitializeComponent

		#endregion
	}  // end of DocumentTransferGeneral
}  // end of Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
