/*
 * Stacks up to four hosted controls (tabs, top, center and bottom) in panels inside the MainPanel
 * inherited from TemplateFormControl. Each setter swaps the panel's content, hooks the new
 * control's events and calls ArrangePanels. ArrangePanels sizes tabs and top to their controls
 * from the top down, pins bottom to the lower edge and gives center what height is left. A missing
 * or hidden control collapses its panel to zero height. The class also removes buttons and
 * separators from the inherited _buttonPanel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;


namespace Norvavo.Superbill.Windows.UI.Controls
{
	/// <summary>
	/// Summary description for WizardControl.
	/// </summary>
	public class WizardControl : TemplateFormControl
	{
		private Panel _tabs = new Panel();

		/// <summary>
		/// The setter only works on index 0, which is the newly added control as long as
		/// ClearControls leaves the panel empty.
		/// </summary>
		public Control TabsControl
		{
			set
			{
				ClearControls(_tabs.Controls);
				this._tabs.Controls.Add(value);
				this._tabs.Controls[0].VisibleChanged += new EventHandler(Control_VisibleChanged);
				// Control_SizeChanged has an empty body, so only visibility changes cause a
				// relayout.
				this._tabs.Controls[0].SizeChanged += new EventHandler(Control_SizeChanged);
				ArrangePanels();
			}
		}

		private Panel _top = new Panel();
		public Control TopControl
		{
			set
			{
				ClearControls(_top.Controls);
				this._top.Controls.Add(value);
				this._top.Controls[0].VisibleChanged += new EventHandler(Control_VisibleChanged);
				this._top.Controls[0].SizeChanged += new EventHandler(Control_SizeChanged);
				ArrangePanels();
			}
		}

		private Panel _center = new Panel();
		public Control CenterControl
		{
			set
			{
				ClearControls(_center.Controls);
				this._center.Controls.Add(value);
				this._center.Controls[0].VisibleChanged += new EventHandler(Control_VisibleChanged);
				this._center.Controls[0].SizeChanged += new EventHandler(Control_SizeChanged);
				ArrangePanels();
			}
		}
		
		private Panel _bottom = new Panel();
		public Control BottomControl
		{
			set
			{
				ClearControls(_bottom.Controls);
				this._bottom.Controls.Add(value);
				this._bottom.Controls[0].VisibleChanged += new EventHandler(Control_VisibleChanged);
				this._bottom.Controls[0].SizeChanged += new EventHandler(Control_SizeChanged);
				ArrangePanels();
			}
		}

		#region Constructor

		/// <summary>
		/// Width and Height are the control's size at construction. The edge panels start at zero
		/// height and center at full height, and the anchors keep widths in step and keep the
		/// bottom panel pinned when the control is resized.
		/// </summary>
		public WizardControl()
		{
			_tabs.Height = 0;
			_tabs.Top = 0;
			_tabs.Left = 0;
			_tabs.Width = Width;
			_tabs.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			_top.Height = 0;
			_top.Top = 0;
			_top.Left = 0;
			_top.Width = Width;
			_top.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			_bottom.Height = 0;
			_bottom.Top = Height - _bottom.Height;
			_bottom.Left = 0;
			_bottom.Width = Width;
			_bottom.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			_center.Height = Height;
			_center.Top = 0;
			_center.Left = 0;
			_center.Padding = new System.Windows.Forms.Padding(5);
			_center.Width = Width;
			_center.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			// Panels are added in stacking order; their positions come from ArrangePanels, not
			// from docking.
			AddControl(this._tabs);
			AddControl(this._top);
			AddControl(this._center);
			AddControl(this._bottom);
			
		}

		#endregion

		#region Buttons
		public void RemoveAllButtons()
		{
			this._buttonPanel.Controls.Clear();

			this._buttonPanel.Refresh();
		}

		/// <summary>
		/// When there are several separators, only the last one found is removed and disposed. The
		/// method returns true only if one was removed.
		/// </summary>
		public bool RemoveSeparator()
		{
			bool success = false;
			Control remove = null;
			foreach (Control c in this._buttonPanel.Controls)
			{
				if (c is Separator)
				{
					remove = c;
				}
			}
			if (remove != null)
			{
				this._buttonPanel.Controls.Remove(remove);
				remove.Dispose();
				success = true;
			}

			this._buttonPanel.Refresh();
			return success;
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// WizardControl
			// 
			this.Name = "WizardControl";
			this.ResumeLayout(false);

		}
		#endregion
		#region Control events
		private void Control_VisibleChanged(object sender, EventArgs e)
		{
			ArrangePanels();
		}
		private void Control_SizeChanged(object sender, EventArgs e)
		{
		}
		#endregion
		#region Control sizing
		/// <summary>
		/// Measures to the child's bottom edge, so its own Top offset counts. For example, Top 4
		/// and Height 30 need 34 pixels.
		/// </summary>
		private int GetRequiredHeight(Control control)
		{
			return control.Top + control.Height;
		}
		/// <summary>
		/// Example: MainPanel 400 high, tabs needing 34, top 50 and bottom 40. Tabs span 0 to 34,
		/// top sits at 34 with height 50, and bottom sits at 360. Center starts at 84 with height
		/// 400 minus 124, which is 276.
		/// </summary>
		private void ArrangePanels()
		{
			bool isTabsVisible = ((_tabs.Controls.Count > 0) && _tabs.Controls[0].Visible);
			bool isTopVisible = ((_top.Controls.Count > 0) && _top.Controls[0].Visible);
			bool isCenterVisible = ((this._center.Controls.Count > 0) && _center.Controls[0].Visible);
			bool isBottomVisible = ((this._bottom.Controls.Count > 0) && _bottom.Controls[0].Visible);

			int panelHeight = this.MainPanel.Height;
			int requiredTopBottomHeight = 0;
			int currentTop = 0;

			// The tabs panel stays at Top 0, so top is placed below it through currentTop.
			if (isTabsVisible)
			{
				requiredTopBottomHeight += GetRequiredHeight(_tabs.Controls[0]);
				_tabs.Height = GetRequiredHeight(_tabs.Controls[0]);
				currentTop += _tabs.Height;
			}
			else
			{
				_tabs.Height = 0;
			}
			if (isTopVisible)
			{
				requiredTopBottomHeight += GetRequiredHeight(_top.Controls[0]);
				_top.Height = GetRequiredHeight(_top.Controls[0]);
				_top.Top = currentTop;
				currentTop += _top.Height;
			}
			else
			{
				_top.Height = 0;
				_top.Top = 0;
			}

			if (isBottomVisible)
			{
				requiredTopBottomHeight += GetRequiredHeight(_bottom.Controls[0]);
				_bottom.Height = GetRequiredHeight(_bottom.Controls[0]);
				_bottom.Top = panelHeight - _bottom.Height;
			}
			else
			{
				_bottom.Top = panelHeight;
				_bottom.Height = 0;
			}

			// A hidden or missing center control leaves the center panel's previous geometry
			// unchanged.
			if (isCenterVisible)
			{
				_center.Height = panelHeight - requiredTopBottomHeight;
				_center.Top = currentTop;
			}
		}
		#endregion
	}
}
