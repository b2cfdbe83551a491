/*
 * Extends the insurance company find control with a top instruction strip that holds an insurance
 * card picture and rendered HTML guidance for choosing a plan. The constructor builds the layout
 * and then renders the instructions, and SimpleMode hides that strip and resizes the control to
 * match.
 */
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

using System.Drawing;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
	public class InsurancePlanFindControl : InsuranceCompanyFindControl
	{
		private GenericHtmlControl htmlControl = new GenericHtmlControl();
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
		/// The {0} in the head receives HtmlStyle through string.Format, so any other literal brace
		/// added to this text must be doubled or formatting throws.
		/// </summary>
		private const string HtmlInstructions = @"<html><head>{0}</head><body onselectstart=""return false"" oncontextmenu=""return false""><div class=""pagetext""> <b>Important Instructions for Selecting Insurance Plans:</b><br/>1) Find the claim remittance address on the patient's insurance card.<br/>2) Search for the insurance plan by entering the <b>Zip Code</b> or <b>P.O. Box</b>.<br/>3) Select an existing insurance plan ONLY if the company name, plan name, and address match.<br/>4) If you are unable to find the insurance plan, click <b>New</b> to enter a new insurance plan.<br/></div></body></html>";

		private Panel htmlPanel = new Panel();
		private Panel instructionPanel = new Panel();
		private PictureBox insuranceCardPicture = new PictureBox();

		/// <summary>
		/// Initialize an instance of <see cref="InsurancePlanFindControl" />.
		/// </summary>
		public InsurancePlanFindControl(bool hasShowSelector)
			: base(hasShowSelector)
		{
			InitializeComponent();
			htmlControl.RenderHtml(string.Format(HtmlInstructions, HtmlStyle));
		}

		private bool _simpleMode = false;
		public override bool SimpleMode
		{
			get
			{
				return _simpleMode;
			}
			set
			{
				_simpleMode = value;
				if (_simpleMode)
				{
					instructionPanel.Visible = false;
					// 67 is 157 minus the 90-pixel instruction panel height, which leaves only the
					// search area.
					this.Height = 67;
				}
				else
				{
					instructionPanel.Visible = true;
					this.Height = 157;
				}
			}
		}


		/// <summary>
		/// Reads and writes the picture box on the instruction panel directly; assigning null
		/// clears the shown card.
		/// </summary>
		public Image InsuranceCardImage
		{
			get
			{
				return insuranceCardPicture.Image;
			}
			set
			{
				insuranceCardPicture.Image = value;
			}
		}

		private void InitializeComponent()
		{
			controlSpacing.SuspendLayout();
			this.mainPanel.SuspendLayout();
			this.instructionPanel.SuspendLayout();
			this.htmlPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _lookForLabel
			// 
			this._lookForLabel.Name = "_lookForLabel";
			// 
			// _lookFor
			// 
			this._lookFor.Name = "_lookFor";
			// 
			// _searchInLabel
			// 
			this._searchInLabel.Name = "_searchInLabel";
			// 
			// _findNow
			// 
			this._findNow.Name = "_findNow";
			// 
			// _showAll
			// 
			this._showAll.Name = "_showAll";
			// 
			// _searchIn
			// 
			this._searchIn.Name = "_searchIn";
			// 
			// controlSpacing
			// 
			this.controlSpacing.Name = "controlSpacing";
			// 
			// mainPanel
			// 
			this.mainPanel.Location = new System.Drawing.Point(5, 100);
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.BorderStyle = BorderStyle.FixedSingle;
			// 
			// instructionPanel
			// 
			this.instructionPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.instructionPanel.BorderStyle = BorderStyle.FixedSingle;
			this.instructionPanel.Controls.Add(this.insuranceCardPicture);
			this.instructionPanel.Controls.Add(this.htmlPanel);
			this.instructionPanel.Location = new System.Drawing.Point(5, 5);
			this.instructionPanel.Name = "instructionPanel";
			this.instructionPanel.Size = new System.Drawing.Size(630, 90);
			this.instructionPanel.TabIndex = 8;
			this.instructionPanel.Dock = DockStyle.Top;
			// 
			// insuranceCardPicture
			// 
			this.insuranceCardPicture.Location = new System.Drawing.Point(2, 1);
			this.insuranceCardPicture.Name = "insuranceCardPicture";
			this.insuranceCardPicture.Size = new System.Drawing.Size(175, 88);
			this.insuranceCardPicture.TabIndex = 1;
			this.insuranceCardPicture.TabStop = false;
			// 
			// htmlPanel
			// 
			this.htmlPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.htmlPanel.Controls.Add(this.htmlControl);
			this.htmlPanel.Location = new System.Drawing.Point(160, 7);
			this.htmlPanel.Name = "htmlPanel";
			this.htmlPanel.Size = new System.Drawing.Size(470, 80);
			this.htmlPanel.TabIndex = 0;
			// 
			// htmlControl
			// 
			this.htmlControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.htmlControl.Location = new System.Drawing.Point(-10, -19);
			this.htmlControl.Name = "htmlControl";
			this.htmlControl.Size = new System.Drawing.Size(500, 110);
			this.htmlControl.TabIndex = 0;
			this.htmlControl.TabStop = false;
			this.htmlControl.TransformData = null;
			this.htmlControl.TransformSource = null;
			// 
			// PlanFindControl
			// 
			this.Controls.Add(this.instructionPanel);
			this.Name = "PlanFindControl";
			this.Size = new System.Drawing.Size(640, 137);
			this.Controls.SetChildIndex(this.instructionPanel, 0);
			this.Controls.SetChildIndex(this.mainPanel, 0);
			controlSpacing.ResumeLayout(false);
			this.mainPanel.ResumeLayout(false);
			this.instructionPanel.ResumeLayout(false);
			this.htmlPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
