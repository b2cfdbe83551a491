using System;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    /// <summary>
    /// Chooses a kind of date (today, month to date, ... or a custom date) and fills the report's
    /// date parameters from it; the dates can be edited only for a custom date. Its choice goes to
    /// the report under DateTypeName, and a saved report keeps it as its time frame.
    /// </summary>
    public abstract class BaseReportCustomDateSetting : ControlSpacing
    {
        public const string DateTypeName = "DateType";

        private readonly Label _label;
        private readonly ComboBox _dateType;
        private ReportDateSetting _fromDate;
        private ReportDateSetting _toDate;
        private string _defaultValue = string.Empty;

        protected BaseReportCustomDateSetting(Type dateTypes, string text) : base(Orientation.Horizontal)
        {
            AutoSize = true;
            ControlSortOrder = ControlSpacingSortOrder.None;
            _label = new Label { AutoSize = true, Text = text, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            _dateType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 110 };
            foreach (object dateType in Enum.GetValues(dateTypes))
                _dateType.Items.Add(dateType);
            _dateType.SelectedIndex = 0;
            _dateType.SelectedIndexChanged += (sender, e) => ApplyDateType();
            Controls.Add(_label);
            Controls.Add(_dateType);
        }

        /// <summary>
        /// The parameter name of the first date of the range (none for a single date).
        /// </summary>
        public string FromDateControlName
        {
            get { return _fromDate == null ? string.Empty : _fromDate.ParameterName; }
        }

        /// <summary>
        /// The parameter name of the (last) date.
        /// </summary>
        public string ToDateControlName
        {
            get { return _toDate == null ? string.Empty : _toDate.ParameterName; }
        }

        /// <summary>
        /// The kind of date chosen.
        /// </summary>
        public object Value
        {
            get { return _dateType.SelectedItem; }
        }

        /// <summary>
        /// The name of the kind of date to choose (any case); other text leaves the choice.
        /// </summary>
        public string DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                _defaultValue = value ?? string.Empty;
                foreach (object dateType in _dateType.Items)
                {
                    if (string.Equals(dateType.ToString(), _defaultValue, StringComparison.OrdinalIgnoreCase))
                        _dateType.SelectedItem = dateType;
                }
            }
        }

        /// <summary>
        /// Ties the date parameters to this choice and fills them from it.
        /// </summary>
        internal void SetDateControls(ReportDateSetting fromDate, ReportDateSetting toDate)
        {
            _fromDate = fromDate;
            _toDate = toDate;
            ApplyDateType();
        }

        /// <summary>
        /// The defaults (DefaultDate names) of the from and to dates for a kind of date; null for a
        /// custom date, whose dates the user picks.
        /// </summary>
        protected abstract string[] GetDefaultDates(object dateType);

        private void ApplyDateType()
        {
            string[] dates = GetDefaultDates(_dateType.SelectedItem);
            if (_fromDate != null)
            {
                if (dates != null)
                    _fromDate.DefaultValue = dates[0];
                _fromDate.Enabled = dates == null;
            }
            if (_toDate != null)
            {
                if (dates != null)
                    _toDate.DefaultValue = dates[1];
                _toDate.Enabled = dates == null;
            }
        }
    }
}
