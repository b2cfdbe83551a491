/*
 * Shows a waiting page for a wizard, with an animation, a headline message, an optional progress
 * bar and a detail text. The public properties read straight from the child controls but write
 * through the base class's SetControlProperty. StartAnimation and StopAnimation handle pending
 * window messages before switching the animation, and the Resize handler keeps the animation panel
 * horizontally centered.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
	public class WizardStepWait : Norvavo.Windows.UI.Controls.Tasks.GenericControl
	{
		private System.Windows.Forms.Panel animationPanel;
		private System.Windows.Forms.Label messageLabel;
		private Norvavo.Windows.Forms.AnimatedImage _animation;
		private System.Windows.Forms.ProgressBar progress;
		private System.Windows.Forms.Label messageDetail;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public int Progress
		{
			get {return progress.Value;}
			set {base.SetControlProperty(progress, "Value", value);}
		}
		public bool ProgressVisible
		{
			get {return progress.Visible;}
			// The bar is created hidden, so callers must set this to true before Progress values
			// can be seen.
			set {base.SetControlProperty(progress, "Visible", value);}
		}
		public string MessageLabel
		{
			get {return messageLabel.Text;}
			set {base.SetControlProperty(messageLabel, "Text", value);}
		}
		public string MessageDetail
		{
			get {return messageDetail.Text;}
			set {base.SetControlProperty(messageDetail, "Text", value);}
		}

		public WizardStepWait()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The components container stays null unless the designer added components, hence
				// the guard.
				if(components != null) components.Dispose();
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
         this._animation = new Norvavo.Windows.Forms.AnimatedImage();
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
         this.messageDetail.Size = new System.Drawing.Size(595, 75);
         this.messageDetail.TabIndex = 3;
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
			// Handles queued window messages first; Refresh then forces an immediate repaint once
			// the animation has started.
			Application.DoEvents();
			_animation.StartAnimation();
			Refresh();
		}

		public void StopAnimation()
		{
			Application.DoEvents();
			_animation.StopAnimation();
		}

		private void WizardStepWait_Resize(object sender, EventArgs e)
		{
			// Integer centering: with width 675 and panel width 120 the panel's Left becomes (675
			// - 120) / 2 = 277, while the designer's starting value is 270.
			animationPanel.Left = ( Width - animationPanel.Width ) / 2;
		}

	}
}
