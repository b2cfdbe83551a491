/*
 * Extends the standard find bar with a bucket drop-down placed in front of the search text box.
 * The drop-down is bound to a DataView through BucketData, and its selected ID is read or set
 * through BucketSelectedValue. Its selection changes are raised again as
 * BucketDropDownSelectedValueChanged, with this control as the sender.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    using System;
    using System.Data;
	using System.Windows.Forms;
	using Norvavo.Superbill.Windows.UI.Controls;

	internal class FindDiagnosisControl : FindControl
	{
        private AutoCompleteComboBox _bucketDropDown;
        const int _BucketDropDownWidth = 180;

		public FindDiagnosisControl()
		{
            // Layout is suspended while the drop-down is added and the text box is resized, then
            // resumed once at the end.
            this.controlSpacing.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();

            this.InitializeControls();
            this.SetMinimalMode();

            this.controlSpacing.ResumeLayout(false);
            this.mainPanel.ResumeLayout(true);
            this.ResumeLayout(true);
		}
        protected override void SetMinimalMode()
        {
            base.SetMinimalMode();

            // Frees 185 pixels on the left for the 180-wide drop-down plus a 5-pixel gap. For
            // example, a box at left 0 and width 400 ends up at left 185 with width 215.
            _lookFor.Width -= FindDiagnosisControl._BucketDropDownWidth + 5;
            _lookFor.Left += FindDiagnosisControl._BucketDropDownWidth + 5;
        }

        #region Display Properties

        public DataView BucketData
        {
            set
            {
                // The display and value members are set before DataSource, so the view must have
                // Mode and ID columns.
                _bucketDropDown.DisplayMember = "Mode";
                _bucketDropDown.ValueMember = "ID";
                _bucketDropDown.DataSource = value;
            }
        }

        public Int32 BucketSelectedValue
        {
            get { return Convert.ToInt32(_bucketDropDown.SelectedValue); }
            set { _bucketDropDown.SelectedValue = value; }
        }

        public AutoCompleteComboBox BucketDropDown
        {
            get { return _bucketDropDown; }
            set { _bucketDropDown = value; }
        }
        #endregion

        #region Event Handlers

        public event EventHandler BucketDropDownSelectedValueChanged;

        #endregion

        #region Private Methods

        private void InitializeControls()
        {
            _bucketDropDown = new AutoCompleteComboBox();

            _bucketDropDown.Location = new System.Drawing.Point(0, 0);
            _bucketDropDown.Size = new System.Drawing.Size(_BucketDropDownWidth, 21);
            _bucketDropDown.TabIndex = 0;
            _bucketDropDown.SelectedValueChanged += new EventHandler(Event_BucketDropDown_SelectedValueChanged);

            this.controlSpacing.Controls.Add(_bucketDropDown);
        }

        private void Event_BucketDropDown_SelectedValueChanged(object sender, EventArgs e)
        {
            if (BucketDropDownSelectedValueChanged != null)
                BucketDropDownSelectedValueChanged(this, EventArgs.Empty);
        }

        #endregion
    }
}
