/*
 * Adds a claim bucket drop-down to the left edge of the find control. It narrows the search box
 * and shifts it right to make room, and it re-raises selection changes as its own event. The
 * bucket list is bound to the "MenuItemText" and "ClaimStatusMenuItemID" columns.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;

	using Norvavo.Superbill.Windows.UI.Controls;

	public class ClaimFindControl : FindControl
	{
		private const int _BucketDropDownWidth = 180;

		private AutoCompleteComboBox _bucketDropDown;
		public event EventHandler BucketDropDownSelectedValueChanged;

		public System.Data.DataView BucketData
		{
			set
			{
				_bucketDropDown.DisplayMember = "MenuItemText";
				_bucketDropDown.ValueMember = "ClaimStatusMenuItemID";
				_bucketDropDown.DataSource = value;
			}
		}

		public int BucketSelectedValue
		{	
			// Convert.ToInt32 turns a null selection into 0.
			get { return Convert.ToInt32(_bucketDropDown.SelectedValue); }
			set { _bucketDropDown.SelectedValue = value; }
		}

		#region Constructors


		/// <summary>
		/// Layout is suspended so the added drop-down and the minimal-mode resize apply in one
		/// pass.
		/// </summary>
		public ClaimFindControl() : base () 
		{
			this.SuspendLayout();
			this.controlSpacing.SuspendLayout();
			this.mainPanel.SuspendLayout();
			
			this.InitializeControls();
			this.SetMinimalMode();
			
			this.controlSpacing.ResumeLayout(false);
			this.mainPanel.ResumeLayout(true);
			this.ResumeLayout(true);
		}

		#endregion

		#region Methods

		override protected void SetMinimalMode()
		{
			base.SetMinimalMode();
			// The box gives up 185 pixels (180 + 5), the drop-down width plus a gap, and moves
			// right by the same amount.
			this._lookFor.Width -= _BucketDropDownWidth + 5;
			this._lookFor.Left += _BucketDropDownWidth + 5;
		}

		private void InitializeControls()
		{
			//Bucket drop down
			this._bucketDropDown = new AutoCompleteComboBox();
			this._bucketDropDown.Location = new Point(0, 0);
			this._bucketDropDown.Size = new Size(_BucketDropDownWidth, 21);
			this._bucketDropDown.TabIndex = 0;
			this._bucketDropDown.SelectedValueChanged += new EventHandler(Event_BucketDropDown_SelectedValueChanged);

			this.controlSpacing.Controls.Add(this._bucketDropDown);
		}

		#endregion

		#region Event Handlers
		private void Event_BucketDropDown_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// Re-raised with this control as sender and empty arguments; nothing happens when no
			// one subscribes.
			if(BucketDropDownSelectedValueChanged != null) BucketDropDownSelectedValueChanged(this, EventArgs.Empty);
		}
		#endregion
	}
}
