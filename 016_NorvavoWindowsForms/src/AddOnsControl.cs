/*
 * Shows one checkbox per add-on in two columns and, below them, the panel of each checked add-on
 * stacked from top to bottom. EditValue is a bit mask in which bit n belongs to the item whose
 * DisplayOrder is n. Setting EditValue checks the boxes through SetCheckBoxes, and a user toggling
 * a box rebuilds the mask through BuildBitMask. Checkbox changes call RefreshUI, which places the
 * visible panels and resizes the control to fit them. AddItem takes over each given panel by
 * making this control its parent.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Windows.Forms
{
	public class AddOnsControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Height in pixels of one checkbox row; each row holds two items.
		/// </summary>
		private const int _ROW_SIZE_ = 20;

		private System.Windows.Forms.Label lblText;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;
		private long _EditValue;
		[Browsable(false)]
		public ArrayList Items = new ArrayList();
		private System.Windows.Forms.Label line;
		private System.Collections.BitArray bits = new BitArray(0);
		private bool SuspendValueRefresh;

		public string _Text = "Optional Add-ons";

		public AddOnsControl()
		{
			InitializeComponent();
			lblText.Text = "Optional Add-ons";
			lblText.Location = new Point(3, 0);
			// Draws a one-pixel rule at y = 7, next to the caption, anchored so it stretches with
			// the control.
			line = this.AddLine(new Point(5, 7));
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if(components != null)
				{
					components.Dispose();
				}
			
			base.Dispose( disposing );

			this.RemoveAllItems();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Location = new System.Drawing.Point(0, 0);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(46, 16);
            this.lblText.TabIndex = 0;
            this.lblText.Text = "Add-ons";
            this.Controls.Add(this.lblText);
            // 
            // AddOnsControl
            // 
            this.Name = "AddOnsControl";
            this.Size = new System.Drawing.Size(376, 240);
            this.ResumeLayout(false);

        }
		#endregion

		[Description("Defines what add-ons are shown or hidden")]
		[DefaultValue(0)]
		[Browsable(true)]
		public long EditValue
		{
			get { return _EditValue;}
			set
			{_EditValue = value;
				SetCheckBoxes();
			}

		}

		[Description("Defines text shown at the top of control")]
		[DefaultValue("Optional Add-ons")]
		[Browsable(true)]
		public string Caption
		{
			get { return _Text;}
			set
			{ _Text = value;
				this.lblText.Text = _Text;
			}

		}

		private string Text
		{
			get{return base.Text;}
			set{base.Text = value;}
		}

		public void AddItem(string Caption, short DisplayOrder,  Panel ItemPanel)
		{
			AddOnItem item = new AddOnItem();
			item.Caption = Caption;
			item.DisplayOrder = DisplayOrder;
			ItemPanel.Visible = false;
			ItemPanel.Parent = null;
			ItemPanel.Parent = this;
			item.ItemPanel = ItemPanel;
			item.checkBox = new CheckBox();
			// Even orders go in the left column at x = 135 and odd ones in the right half; order 3
			// lands in row 3/2+1 = 2, so its top is 40.
			item.checkBox.Left = item.DisplayOrder % 2 == 0 ? 135 : (this.Width/2) + 135;
			item.checkBox.Top = _ROW_SIZE_ * ((DisplayOrder / 2) + 1);
			item.checkBox.Text = Caption;
			item.checkBox.CheckStateChanged += new EventHandler(checkBox_CheckStateChanged);
			item.checkBox.Tag = item;
			item.checkBox.TabIndex = DisplayOrder + 1;
			this.Items.Add(item);
			this.Controls.Add(item.checkBox);
			// Applies the current EditValue to the new box, so a bit set before the item was added
			// shows as checked.
			SetCheckBoxes();
			RefreshUI();
		}

		public void RemoveAllItems()
		{
			for ( int i = 0; i < Items.Count; i++)
			{
				AddOnItem item = Items[i] as AddOnItem;
				if (item != null && 
					item.checkBox != null)
				{
					// Unhooks each checkbox so later state changes no longer rebuild EditValue
					// from this list.
					item.checkBox.CheckStateChanged -= new EventHandler(checkBox_CheckStateChanged);
				}
			}
			Items.Clear();
		}
		
		private void RefreshUI()
		{
			// Panels start below the checkbox rows plus one spare row; with 5 items the first
			// panel's top is 20*(5/2+2)+1 = 81.
			int currentTop = (AddOnsControl._ROW_SIZE_ * (Items.Count / 2 + 2) + 1);
			// Starting at 100 keeps panel tab stops after the checkboxes, whose tab indices are
			// DisplayOrder+1.
			int TabIndex = 100;
			foreach (AddOnItem item in Items)
			{
				if (AddOnChecked(item))
				{
					item.ItemPanel.Visible = true;
					item.ItemPanel.TabIndex = TabIndex++; // Needed because Checkbox control forces tab index in sequential order
					item.ItemPanel.Top = currentTop;
					item.ItemPanel.Left = 0;
					item.ItemPanel.Width = this.Width;
					currentTop = currentTop + item.ItemPanel.Size.Height;
				}
				else 
					item.ItemPanel.Visible = false;
			}

            // The control's height ends at the bottom of the last visible panel, or just below the
            // checkbox rows if none is checked.
            this.Height = currentTop;
		}

		private Label AddLine(Point StartPoint)
		{
			System.Windows.Forms.Label line = new System.Windows.Forms.Label();
			line.Location = StartPoint;
			line.Height = 1;
			line.Width = this.Width - (StartPoint.X + 5);
			line.BackColor = Color.Black;
			line.AutoSize = false;
			line.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			line.SendToBack();
			this.Controls.Add(line);
			return line;
		}

		private void checkBox_CheckStateChanged(object sender, EventArgs e)
		{
			// While SetCheckBoxes writes the boxes one by one, rebuilding the mask would overwrite
			// EditValue with a half-applied state.
			if (!SuspendValueRefresh)
				this._EditValue = this.BuildBitMask();
			RefreshUI();
		}

		/// <summary>
		/// Sets the bit at each checked item's DisplayOrder, matching AddOnChecked. With items at
		/// orders 0 and 2 checked, the result is 1 + 4 = 5.
		/// </summary>
		private long BuildBitMask()
		{
			long result = 0;
			foreach (AddOnItem item in Items)
			{
				if (item.checkBox.Checked)
					result |= 1L << item.DisplayOrder;
			}
			return result;
		}

		private bool AddOnChecked(AddOnItem item)
		{
			// We want to convert to 64 bit
			bits = new BitArray(BitConverter.GetBytes(_EditValue));
			return bits[item.DisplayOrder];
		}

		private void SetCheckBoxes() 
		{
			SuspendValueRefresh = true;
			foreach (AddOnItem item in this.Items)
				item.checkBox.Checked = AddOnChecked(item);
			SuspendValueRefresh = false;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			foreach (AddOnItem item in this.Items)
			{
				// The right column's x and the box width follow the new control width; at width
				// 376 the right column starts at 323.
				item.checkBox.Left = item.DisplayOrder % 2 == 0 ? 135 : (this.Width / 2) + 135;
				item.checkBox.Top = _ROW_SIZE_ * ((item.DisplayOrder / 2) + 1);
				item.checkBox.Width = (this.Width / 2) - 5;
			}
			base.OnSizeChanged(e);
		}
	}

	/// <summary>
	/// DisplayOrder serves both as the bit index in EditValue and as the checkbox's row and column
	/// slot.
	/// </summary>
	public class AddOnItem
	{
		public short DisplayOrder;
		public string Caption = "NewItem";
		public Panel ItemPanel;
		public bool Visible = true;
		public CheckBox checkBox;
		public Label label;
		public Label line;
	}
}
