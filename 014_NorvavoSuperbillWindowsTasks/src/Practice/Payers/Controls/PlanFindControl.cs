/*
 * Adds an instruction strip above the inherited search panel of a find control, used for choosing
 * insurance plans. The strip holds an insurance card picture and an embedded HTML page of
 * instructions. The constructor builds the layout first and then renders the page, because the
 * HTML control only exists after InitializeComponent. SimpleMode hides the strip, moves the search
 * panel up and resizes the whole control to match.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
	public class PlanFindControl : FindControl
	{
		/// <summary>
		/// Only HtmlInstructions is used as the format string, so the CSS braces here need no
		/// escaping; literal braces added to HtmlInstructions would have to be doubled.
		/// </summary>
		private const string HtmlStyle = @"
				<style>
					BODY
					{
						background: #E7ECF3;
					}

					.pagetext
					{
						color: #000000;
						font-family: arial, tahoma, trebuchet, verdana;
						font-size: 8pt;
						text-decoration: none;
						line-height : 15px; 
						padding-left: 20px;
					}

				</style>";

		/// <summary>
		/// The {0} placeholder receives HtmlStyle inside the head element; the body handlers stop
		/// text selection and the context menu in the rendered page.
		/// </summary>
		private const string HtmlInstructions = "<html><head>{0}</head><body onselectstart=\"return false\" oncontextmenu=\"return false\">"
											  + "<div class=\"pagetext\">"
											  + " <b>Important Instructions for Selecting Insurance Plans:</b><br/>"
											  + "1) Find the claim remittance address on the patient's insurance card.<br/>"
											  + "2) Search for the insurance plan by entering the <b>Zip Code</b> or <b>P.O. Box</b>.<br/>"
											  + "3) Select an existing insurance plan ONLY if the company name, plan name, and address match.<br/>"
											  + "4) If you are unable to find the insurance plan, click <b>New</b> to enter a new insurance plan.<br/>"
											  + "</div></body></html>";
		private bool _simpleMode;
		private GenericHtmlControl htmlControl;
		private Panel htmlPanel;
		private Panel instructionPanel;
		private PictureBox insuranceCardPicture;
		public override bool SimpleMode
		{
			get
			{
				return this._simpleMode;
			}
			set
			{
				this._simpleMode = value;
				// Simple layout: the search panel sits 5 px from the top and the control is 10 px
				// taller than it, leaving a 5 px margin above and below.
				if (this._simpleMode)
				{
					this.instructionPanel.Visible = false;
					this.mainPanel.Top = 5;
					base.Height = this.mainPanel.Height + 10;
					return;
				}
				this.instructionPanel.Visible = true;
				// 102 is the instruction panel's top of 5 plus its height of 92 plus a 5 px gap;
				// 137 matches the full height used by the instruction layout.
				this.mainPanel.Top = 102;
				base.Height = 137;
			}
		}
		public System.Drawing.Image InsuranceCardImage
		{
			get
			{
				return this.insuranceCardPicture.Image;
			}
			set
			{
				this.insuranceCardPicture.Image = value;
			}
		}
		public PlanFindControl()
		{
			this.InitializeComponent();
			// Runs after InitializeComponent because htmlControl is null until that method creates
			// it.
			htmlControl.RenderHtml(String.Format(HtmlInstructions, HtmlStyle));
			this.Dock = DockStyle.Top;
		}

		private void InitializeComponent()
		{
			instructionPanel = new System.Windows.Forms.Panel();
			insuranceCardPicture = new System.Windows.Forms.PictureBox();
			htmlPanel = new System.Windows.Forms.Panel();
			htmlControl = new Norvavo.Windows.UI.Controls.Tasks.GenericHtmlControl();
			this.controlSpacing.SuspendLayout();
			this.mainPanel.SuspendLayout();
			instructionPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(insuranceCardPicture)).BeginInit();
			htmlPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainPanel
			// 
			this.mainPanel.Location = new System.Drawing.Point(5, 102);
			// 
			// instructionPanel
			// 
			instructionPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			instructionPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			instructionPanel.Controls.Add(insuranceCardPicture);
			instructionPanel.Controls.Add(htmlPanel);
			instructionPanel.Location = new System.Drawing.Point(5, 5);
			instructionPanel.Name = "instructionPanel";
			instructionPanel.Size = new System.Drawing.Size(630, 92);
			instructionPanel.TabIndex = 8;
			// 
			// insuranceCardPicture
			// 
			insuranceCardPicture.Location = new System.Drawing.Point(2, 1);
			insuranceCardPicture.Name = "insuranceCardPicture";
			insuranceCardPicture.Size = new System.Drawing.Size(175, 88);
			insuranceCardPicture.TabIndex = 1;
			insuranceCardPicture.TabStop = false;
			// 
			// htmlPanel
			// 
			htmlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			htmlPanel.Controls.Add(htmlControl);
			htmlPanel.Location = new System.Drawing.Point(160, -10);
			htmlPanel.Name = "htmlPanel";
			htmlPanel.Size = new System.Drawing.Size(470, 100);
			htmlPanel.TabIndex = 0;
			htmlPanel.AutoScroll = false;
			// 
			// htmlControl
			// 
			htmlControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			htmlControl.Location = new System.Drawing.Point(0, 0);
			htmlControl.Name = "htmlControl";
			htmlControl.Size = new System.Drawing.Size(500, 100);
			htmlControl.TabIndex = 0;
			htmlControl.TabStop = false;
			htmlControl.TransformData = null;
			htmlControl.TransformSource = null;
			htmlControl.AutoScroll = false;
			// 
			// PlanFindControl
			// 
			this.Controls.Add(instructionPanel);
			this.Name = "PlanFindControl";
			this.Size = new System.Drawing.Size(640, 147);
			this.Controls.SetChildIndex(instructionPanel, 0);
			this.Controls.SetChildIndex(this.mainPanel, 0);
			this.controlSpacing.ResumeLayout(false);
			this.controlSpacing.PerformLayout();
			this.mainPanel.ResumeLayout(false);
			instructionPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(insuranceCardPicture)).EndInit();
			htmlPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
