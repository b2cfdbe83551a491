/*
 * A wait screen for a wizard step, showing a centered animated image, a message, an optional
 * detail line and a progress bar that stays hidden until ProgressVisible is set. Callers change
 * its text and progress through properties whose setters go through the inherited
 * SetControlProperty, while the getters read the controls directly. StartAnimation and
 * StopAnimation process pending window messages before switching the animation, and the resize
 * handler keeps the animation panel centered horizontally.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	public class WizardStepWait : GenericControl
	{
		private System.Windows.Forms.Panel animationPanel;
		private System.Windows.Forms.Label messageLabel;
		private AnimatedImage _animation;
		private System.Windows.Forms.ProgressBar progress;
		private System.Windows.Forms.Label messageDetail;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Gets and sets the progress of the progress bar.
		/// </summary>
		public int Progress
		{
			get { return progress.Value; }
			// ProgressBar rejects a Value outside its Minimum to Maximum range, so raise
			// ProgressMaximum before setting a larger Progress.
			set { SetControlProperty(progress, "Value", value); }
		}

		/// <summary>
		/// Makes the progress bar visible or not visible.
		/// </summary>
		public bool ProgressVisible
		{
			get { return progress.Visible; }
			set { SetControlProperty(progress, "Visible", value); }
		}
		
		/// <summary>
		/// Gets and sets the maximum value for the progress bar.
		/// </summary>
		public int ProgressMaximum
		{
			get { return progress.Maximum; }
			set { SetControlProperty(progress, "Maximum", value); }
		}

		public string MessageLabel
		{
			get { return messageLabel.Text; }
			set { SetControlProperty(messageLabel, "Text", value); }
		}

		public string MessageDetail
		{
			get { return messageDetail.Text; }
			set { SetControlProperty(messageDetail, "Text", value); }
		}


		public WizardStepWait()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WizardStepWait));
			this.animationPanel = new System.Windows.Forms.Panel();
			this._animation = new AnimatedImage();
			this.messageLabel = new System.Windows.Forms.Label();
			this.progress = new System.Windows.Forms.ProgressBar();
			this.messageDetail = new System.Windows.Forms.Label();
			this.animationPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// animationPanel
			// 
			this.animationPanel.Controls.Add(this._animation);
			this.animationPanel.Location = new System.Drawing.Point(270, 90);
			this.animationPanel.Name = "animationPanel";
			this.animationPanel.Size = new System.Drawing.Size(120, 100);
			this.animationPanel.TabIndex = 0;
			// 
			// _animation
			// 
			this._animation.FileName = "";
			this._animation.Image = ((System.Drawing.Image)(resources.GetObject("_animation.Image")));
			this._animation.Location = new System.Drawing.Point(39, 29);
			this._animation.Name = "_animation";
			this._animation.Size = new System.Drawing.Size(42, 43);
			this._animation.TabIndex = 2;
			this._animation.TransparentColor = System.Drawing.Color.Empty;
			// 
			// messageLabel
			// 
			this.messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
																				| System.Windows.Forms.AnchorStyles.Right)));
			this.messageLabel.Location = new System.Drawing.Point(10, 210);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(655, 50);
			this.messageLabel.TabIndex = 1;
			this.messageLabel.Text = "Please wait...";
			this.messageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progress
			// 
			this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
																			| System.Windows.Forms.AnchorStyles.Right)));
			this.progress.Location = new System.Drawing.Point(40, 270);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(595, 23);
			this.progress.TabIndex = 2;
			this.progress.Visible = false;
			// 
			// messageDetail
			// 
			this.messageDetail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
																				| System.Windows.Forms.AnchorStyles.Right)));
			this.messageDetail.Location = new System.Drawing.Point(40, 305);
			this.messageDetail.Name = "messageDetail";
			this.messageDetail.Size = new System.Drawing.Size(595, 50);
			this.messageDetail.TabIndex = 3;
			this.messageDetail.Text = "";
			this.messageDetail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// WizardStepWait
			// 
			this.Controls.Add(this.messageDetail);
			this.Controls.Add(this.progress);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.animationPanel);
			this.Name = "WizardStepWait";
			this.Size = new System.Drawing.Size(675, 390);
			this.Resize += new System.EventHandler(this.WizardStepWait_Resize);
			this.animationPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public void StartAnimation()
		{
			// DoEvents handles queued window messages before the animation starts, and Refresh
			// then repaints the control at once.
			System.Windows.Forms.Application.DoEvents();
			_animation.StartAnimation();
			this.Refresh();
		}

		public void StopAnimation()
		{
			System.Windows.Forms.Application.DoEvents();
			_animation.StopAnimation();
		}

		private void WizardStepWait_Resize(object sender, System.EventArgs e)
		{
			// Integer division centers the panel: a width of 675 and a panel width of 120 give
			// (675 - 120) / 2 = 277.
			animationPanel.Left = (this.Width - animationPanel.Width)/2;
		}
	}
}
