/*
 * Draws one line of text taken from PipedText, where pipe-delimited runs are underlined hotspots
 * and caret-delimited runs are bold. Calculate splits and measures the text into TextPositions
 * with pixel x-ranges and pairs underlined runs, in order, with TooltipControls. OnPaint draws
 * from that list, and the mouse handlers hit-test against its underlined subset. Clicking a
 * hotspot shows its paired control in the shared WizardPopup. Setting TooltipText builds
 * PolicyControl instances and passes them through TooltipControls, so changing either the text or
 * the tooltips recomputes the layout.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
	public class UnderlinedTooltips : UserControl
	{
		public string AlternativeTitle { get; set; }

		/// <summary>
		/// Colour used for underlined runs, assigned in the constructor.
		/// </summary>
		private readonly Color FontColor = new Color(); 
		/// <summary>
		/// Surface from CreateGraphics, used by Calculate to measure text.
		/// </summary>
		private Graphics graphics;
		/// <summary>
		/// Underlined run the cursor last entered, or null when it is over none.
		/// </summary>
		private TextPosition ActiveTooltip;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Subset of TextPositions with Underlined set, rebuilt on every successful Calculate.
		/// </summary>
		private List<TextPosition> UnderlinedTextPositions = new List<TextPosition>();
		private List<TextPosition> TextPositions = new List<TextPosition>();

		public UnderlinedTooltips()
		{
			InitializeComponent();
			FontColor = Color.FromArgb(0, 72, 82);
		}

		#region " Override draws the text "
		/// <summary>
		/// Each run is drawn at its own Left and at y 0. Fonts made here for underline or bold are
		/// disposed after use, but the control's own Font never is.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.Clear(BackColor);
			e.Graphics.TextContrast = 1;
			foreach (TextPosition text in TextPositions)
			{
				Font txtFont = this.Font;
				Color txtColor = Color.Black;

				if (text.Underlined)
				{
					txtFont = new Font(txtFont, FontStyle.Underline);
					txtColor = FontColor;
				}
				if (text.Bold)
				{
					Font boldFont = new Font(txtFont, FontStyle.Bold);
					// Once the bold font replaces it, the intermediate underline font is released
					// unless it is the control's Font.
					if (!ReferenceEquals(txtFont, this.Font))
						txtFont.Dispose();
					txtFont = boldFont;
				}
				TextRenderer.DrawText(e.Graphics, text.Text, txtFont,
											new Point(text.Left, 0), txtColor,
											TextFormatFlags.NoPadding);
				if (!ReferenceEquals(txtFont, this.Font))
					txtFont.Dispose();
			}
		} 
		#endregion

		#region " Properties "

		/// <summary>
		/// Setting the text triggers a layout. For example, "See |terms| and ^notes^" gives plain
		/// "See ", underlined "terms", plain " and ", bold "notes", plus an empty trailing piece.
		/// </summary>
		[Category("Text"), Description("The text to display, use |underlined text| to denote underlined text that as a tooltip and ^bolded text^ for just bolded text")]
		public string PipedText
		{
			get
			{ 
				return _pipedText;
			}
			set
			{
				_pipedText = value;
				Calculate();
			}
		}
		private string _pipedText = "";

		public string[] TooltipText
		{
			get
			{
				return _tooltipText;
			}
			set
			{
				_tooltipText = value;
				SetTooltipControls();
			}
		}
		private string[] _tooltipText = new string[0];

		private void SetTooltipControls()
		{
			// A null or empty array leaves the existing tooltip controls in place.
			if (_tooltipText == null || _tooltipText.Length == 0)
				return;

			string[] texts = _tooltipText;
			PolicyControl c;
			List<Control> controls = new List<Control>();
			foreach (string s in texts)
			{
				c = new PolicyControl();
				c.SetText(s);
				controls.Add(c);
			}

			// The TooltipControls setter clears _tooltipText, so the next line puts the strings
			// back.
			TooltipControls = controls.ToArray();
			_tooltipText = texts;
		}

		public Control[] TooltipControls
		{
			get
			{
				return _tooltips;
			}
			set
			{
				_tooltipText = null;
				// An empty array keeps the previous tooltips but still recomputes the layout.
				if (value.Length != 0)
				{
					_tooltips = value;
				}
				Calculate();
			}
		}
		private Control[] _tooltips = new Control[0]; 
		#endregion

		#region " Data Processing Calcuates data position "

		private void Calculate()
		{
			// When the count does not match, for example "|a| and |b|" with only one tooltip, the
			// method returns early and the old positions and size stay in effect.
			if (!DesignMode && (_pipedText.Length - _pipedText.Replace("|", "").Length != _tooltips.Length * 2))
			{
				//the number of pipes should be twice the number of tooltips
				return;
			}

			UnderlinedTextPositions.Clear();
			TextPositions.Clear();

			graphics = CreateGraphics();
			List<Control> tooltips = new List<Control>(_tooltips);

			bool IsUnderlied = false;
			// Splitting on pipes alternates plain and underlined pieces, starting with plain, and
			// IsUnderlied flips after each piece.
			string[] piped = _pipedText.Split('|');
			//start to the left a few pixels to center the text better
			int CurrentX = 3;
			foreach (string segment in piped)
			{
				bool bolded = false;
				// Caret pieces alternate regular and bold, and the bold state starts over as
				// regular in every pipe piece.
				string[] boldSegments = segment.Split('^');
				foreach (string segmentWithBold in boldSegments)
				{
					Size size = TextRenderer.MeasureText(graphics, segmentWithBold, new Font(Font, bolded ? FontStyle.Bold : FontStyle.Regular),
							new Size(Int32.MaxValue, Int32.MaxValue), TextFormatFlags.TextBoxControl | TextFormatFlags.NoPadding);
					int MeasuredSegmentWidth = size.Width;

					TextPosition textPosition = new TextPosition{Text = segmentWithBold};
					textPosition.Left = CurrentX;
					// Left and Right are inclusive x bounds for hit-testing, and each run starts
					// where the previous one ended.
					textPosition.Right = CurrentX + MeasuredSegmentWidth;
					textPosition.Underlined = IsUnderlied;
					textPosition.Bold = bolded;
					CurrentX += MeasuredSegmentWidth;
					// Every underlined sub-piece, bold ones included, takes the next tooltip in
					// order. An underlined piece containing carets therefore uses more than one.
					if (IsUnderlied && tooltips.Count > 0)
					{
						textPosition.Tooltip = tooltips[0];
						tooltips.RemoveAt(0);
					}
					TextPositions.Add(textPosition);
					bolded = !bolded;
				}
				
				IsUnderlied = !IsUnderlied;
			}

			// Width measures the whole text with pipes removed, plus 8 pixels. Height comes from a
			// plain measurement of the same text.
			ClientSize = new Size(TextRenderer.MeasureText(graphics, _pipedText.Replace("|", ""),
				Font, new Size(Int32.MaxValue, Int32.MaxValue), TextFormatFlags.NoPadding).Width + 8,
				TextRenderer.MeasureText(_pipedText.Replace("|", ""), Font).Height);

			UnderlinedTextPositions.AddRange(TextPositions.FindAll(t => t.Underlined));
			
		} 
		#endregion

		#region " Overrides Mouse Press Show Tooltip "
		private void ShowPopup(TextPosition tooltip, Point location)
		{
			WizardPopup.SetControl(tooltip.Tooltip);

			// AlternativeTitle, when set, replaces the clicked run's text as the popup title.
			if (string.IsNullOrEmpty(AlternativeTitle))
				WizardPopup.SetTitle(tooltip.Text);
			else
				WizardPopup.SetTitle(AlternativeTitle);

			// The click location is only used when the popup first opens; an open popup just gets
			// its new content.
			if (!WizardPopup.IsShown)
			{
				WizardPopup.ShowPopup(this.PointToScreen(location));
			}
			else
			{
				WizardPopup.ShowPopup();
			}
		}

		/// <summary>
		/// Only X is tested because the text is a single line. The hand cursor stays while the
		/// pointer is inside the active run and is reset when it leaves.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (ActiveTooltip != null)
			{
				if (e.X >= ActiveTooltip.Left && e.X <= ActiveTooltip.Right)
				{
					if (Cursor.Current != Cursors.Hand)
						Cursor.Current = Cursors.Hand;
				}
				else
				{
					Cursor.Current = Cursors.Default;
					ActiveTooltip = null;
				}
			}
			else
			{
				foreach (TextPosition underLine in UnderlinedTextPositions)
				{
					if (e.X >= underLine.Left && e.X <= underLine.Right)
					{
						this.ActiveTooltip = underLine;
						Cursor.Current = Cursors.Hand;
					}
				}
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			foreach (TextPosition underLine in UnderlinedTextPositions)
			{
				if (e.X >= underLine.Left && e.X <= underLine.Right)
				{
					// The popup opens 20 pixels right of and below the click point.
					this.ShowPopup(underLine, new Point(e.Location.X + 20, e.Location.Y+20));
				}
			}
		} 
		#endregion

		#region " Disposes of controls "
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			if (disposing)
			{
				//the wizard popup is a single instance
				//the other toltip controls are not and should be disposed (using statements may be better)
				foreach (Control tooltip in TooltipControls)
				{
					tooltip.Dispose();
				}
			}
			
			base.Dispose(disposing);
		} 
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// UnderlinedTooltips
			// 
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "UnderlinedTooltips";
			this.Size = new System.Drawing.Size(96, 25);
			this.ResumeLayout(false);
		}
		#endregion

		#region " Position in data "
		/// <summary>
		/// Geometry and style of one drawn run. Tooltip is set only for underlined runs that were
		/// given a control.
		/// </summary>
		class TextPosition
		{
			public int Left;
			public int Right;
			public string Text;
			public Control Tooltip;
			public bool Underlined;
			public bool Bold;
		} 
		#endregion
	}
}
