/*
 * A report parameter control that pairs a label with a date picker and feeds the chosen date into
 * the report settings. Its starting value comes from DefaultValue, which either names a relative
 * date in DefaultDate or is converted as a literal date. Each value set by UpdateDefaultValue or
 * by the picker's change handler goes through ValidateDate. Unless OverrideMaxDate is set,
 * ValidateDate pulls a date past MaxDate back to MaxDate and raises a validation error. With
 * EndOfDay on, the picker value is moved to 23:59:59 of its day, both when the flag is set and on
 * each change. A picker change is reported through OnSettingsChanged only when it passes
 * validation.
 */
using System;


using System.Windows.Forms;
using Norvavo.Windows.Forms;
using System.Drawing;


namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.Controls
{
    public class ReportDateSetting : BaseReportSettingsParameterCtrl
    {
        /// <summary>
        /// Picker width in the compact report-viewer layout; the other layout uses a fixed 200.
        /// </summary>
        private const int DATE_WIDTH = 80;

       
        private const string DATE_CLOSE_DATE_DESCRIPTION = "\nThe Report Closing Date is set periodically by the Business Office when the books are closed for the current accounting period.";

        /// <summary>
        /// Message for the validation error when the computed default date lies past MaxDate.
        /// </summary>
        private const string DATE_AUTO_ADJUSTED = "The default date range for this report has been adjusted to end on the Report Closing Date.\nThe Report Closing Date is set periodically by the Business Office when the books are closed for the current accounting period.";

        /// <summary>
        /// Message for the validation error when a date chosen in the picker lies past MaxDate.
        /// </summary>
        private const string DATE_INVALID_ERROR = "The date range you selected has been adjusted to end on the Report Closing Date.\nThe Report Closing Date is set periodically by the Business Office when the books are closed for the current accounting period.";

        #region Enum
        /// <summary>
        /// Relative dates that DefaultValue may name instead of a literal date. Parsing ignores
        /// case and also accepts numbers, so "3" gives FirstOfQuarter, while "42" parses but fails
        /// IsDefined and is converted as a literal date.
        /// </summary>
        public enum DefaultDate
        {
            None = 0,
            Today = 1,
            FirstOfMonth = 2,
            FirstOfQuarter = 3,
            FirstOfYear = 4,
            OneYearAgo = 5,
            Yesterday = 6,
            FirstOfPreviousMonth = 7,
            LastOfPreviousMonth = 8,
            SixMonthsFromLastMonth = 9,
            TwelveMonthsFromLastMonth = 10

        }

        #endregion

        #region Controls

        private System.Windows.Forms.Label _dateLabel;
        private DatePicker _date;

        #endregion

        #region Members

        /// <summary>
        /// DateTime.MaxValue means no limit until a caller sets one. ValidateDate compares it with
        /// the date part of the picker value.
        /// </summary>
        private DateTime _maxDate = DateTime.MaxValue;
        private bool _endOfDay = false;
        private bool _overrideMaxDate = false;

        #endregion
            
        #region Properties

        public DateTime MaxDate
        {
            get
            {
                return _maxDate;
            }
            set
            {
                _maxDate = value;
            }
        }

        public bool EndOfDay
        {
            get
            {
                return _endOfDay;
            }
            set
            {
                _endOfDay = value;
                // Turning the flag on rewrites the current value at once. Turning it off leaves
                // any 23:59:59 time already set in place.
                if (value)
                    _date.ObjectValue = GetEndOfDay(Convert.ToDateTime(_date.ObjectValue));
            }
        }

        public bool OverrideMaxDate
        {
            get
            {
                return _overrideMaxDate;
            }
            set
            {
                _overrideMaxDate = value;
            }
        }

        #endregion

        #region Constructor

        public ReportDateSetting(bool reportViewerMode) : base(false)
        {
            InitControls(reportViewerMode);
        }

        #endregion
        #region Main Methods

        private void InitControls(bool reportViewerMode)
        {
            _dateLabel = new System.Windows.Forms.Label();
            _date = new DatePicker();
            _date.ObjectValueChanged += new EventHandler(_date_ObjectValueChanged);

            
            // In viewer mode the label sizes to its text and the picker is DATE_WIDTH wide;
            // otherwise the label is 125 and the picker 200 pixels wide.
            if (reportViewerMode)
            {

                _dateLabel.AutoSize = true;
                _dateLabel.TextAlign = ContentAlignment.MiddleLeft;
                _date.Width = DATE_WIDTH;
            }
            else
            {

                _dateLabel.Width = 125;
                _dateLabel.TextAlign = ContentAlignment.MiddleLeft;
                _date.Width = 200;
            }

            Controls.Add(_dateLabel);
            Controls.Add(_date);
        }

        #endregion

        #region overrided methods

		protected override object GetValue()
		{ 
			// An empty picker yields "" rather than null.
			if(_date.ObjectValue != null)
				return _date.ObjectValue;
			else
				return "";
		}

		protected override void UpdateControlText()
		{
			_dateLabel.Text = ControlText;
		}

        protected override void UpdateDefaultValue()
        {
            // Any case that sets nothing keeps the current time, but every defined name has a
            // case.
            DateTime theDate = DateTime.Now;

            DefaultDate defaultDate;
            if (Enum.TryParse(this.DefaultValue, true, out defaultDate) && Enum.IsDefined(typeof(DefaultDate), defaultDate))
            {
                switch (defaultDate)
                {
                    case DefaultDate.None:
                        // None maps to DateTime.MinValue, which still goes through the end-of-day
                        // step and validation.
                        theDate = DateTime.MinValue;
                        break;
                    case DefaultDate.Today:
                        theDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                        break;

                    case DefaultDate.FirstOfMonth:
                        theDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                        break;

                    // Uses the start of the current quarter; in May this gives 1 April.
                    case DefaultDate.FirstOfQuarter:
                        theDate = GetFirstOfQuarter(DateTime.Now);
                        break;

                    case DefaultDate.FirstOfYear:
                        theDate = new DateTime(DateTime.Now.Year, 1, 1);
                        break;

                    case DefaultDate.OneYearAgo:
                        // Goes 365 days back, not one calendar year. When the past year spans a 29
                        // February, the result is one day later than today's date a year ago.
                        theDate = new DateTime(DateTime.Now.AddDays(-365).Year, DateTime.Now.AddDays(-365).Month, DateTime.Now.AddDays(-365).Day);
                        break;

                    case DefaultDate.Yesterday:
                        theDate = new DateTime(DateTime.Now.AddDays(-1).Year, DateTime.Now.AddDays(-1).Month, DateTime.Now.AddDays(-1).Day);
                        break;

                    case DefaultDate.FirstOfPreviousMonth:
                        theDate = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 1);
                        break;

                    case DefaultDate.LastOfPreviousMonth:
                        // The day number is the day before the first of this month, so it is the
                        // last day of the previous month. Run in March of a non-leap year, this
                        // gives 28 February.
                        theDate = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).AddDays(-1).Day);
                        break;

                    case DefaultDate.SixMonthsFromLastMonth:
                        // Starts at the first of the previous month and steps five more months
                        // back, covering six whole months. Run in May, this gives 1 April, then 1
                        // November of the year before.
                        theDate = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 1).AddMonths(-5);
                        break;

                    case DefaultDate.TwelveMonthsFromLastMonth:
                        // Same as above but eleven months back. Run in May, this gives 1 April,
                        // then 1 May of the year before.
                        theDate = new DateTime(DateTime.Now.AddMonths(-1).Year, DateTime.Now.AddMonths(-1).Month, 1).AddMonths(-11);
                        break;
                }
            }
            else
                theDate = Convert.ToDateTime(this.DefaultValue);

            if (EndOfDay)
                _date.ObjectValue = GetEndOfDay(theDate);
            else
                _date.ObjectValue = theDate;
            // A default past MaxDate is replaced by MaxDate, and the auto-adjusted message is
            // raised.
            ValidateDate(DATE_AUTO_ADJUSTED);
		}

		#endregion

		#region event handlers

		private void _date_ObjectValueChanged(object sender, System.EventArgs e)
		{ 
			if(EndOfDay)
			{
				// The handler is detached while the time is rewritten, so its own assignment does
				// not re-enter it.
				_date.ObjectValueChanged -= new EventHandler(_date_ObjectValueChanged);
				_date.ObjectValue = GetEndOfDay(Convert.ToDateTime(_date.ObjectValue));
				_date.ObjectValueChanged += new EventHandler(_date_ObjectValueChanged);
			}
			// A date past MaxDate is clamped and not reported. A valid date is reported with its
			// value and its short date text, taken by reparsing the value's string form.
			if (ValidateDate(DATE_INVALID_ERROR))
				OnSettingsChanged(_date.ObjectValue, System.DateTime.Parse(_date.ObjectValue.ToString()).ToShortDateString());
		}

		#endregion

        #region helpers

        /// <summary>
        /// Last second of the given day, e.g. 2024-03-05 00:00:00 becomes 2024-03-05 23:59:59; a
        /// time part already present (an end of day set before) is dropped first.
        /// </summary>
        private DateTime GetEndOfDay(DateTime date)
        {
            return date.Date.AddDays(1).AddSeconds(-1);
        }

        /// <returns>true on success</returns>
		private bool ValidateDate(string errorMessage)
		{
			// Only the date part is compared, so a 23:59:59 value on MaxDate's own day passes. The
			// clamp writes MaxDate as it stands, without applying the end-of-day time.
			if (!OverrideMaxDate)
			{
				if (Convert.ToDateTime(_date.ObjectValue).Date > _maxDate)
				{
					OnValidationError(errorMessage);
					_date.ObjectValue = _maxDate;
					return false;
				}
			}
			return true;
		}

        private DateTime GetFirstOfQuarter(DateTime asOfDate)
        {
            DateTime firstOfQuarter = asOfDate;
            // Maps months 1–3, 4–6, 7–9 and 10–12 to the first day of January, April, July and
            // October of the same year.
            if ((asOfDate.Month >= 1) && (asOfDate.Month < 4))
                firstOfQuarter = new DateTime(asOfDate.Year, 1, 1);
            else if ((asOfDate.Month >= 4) && (asOfDate.Month < 7))
                firstOfQuarter = new DateTime(asOfDate.Year, 4, 1);
            else if ((asOfDate.Month >= 7) && (asOfDate.Month < 10))
                firstOfQuarter = new DateTime(asOfDate.Year, 7, 1);
            else
                if ((asOfDate.Month >= 10) && (asOfDate.Month < 13))
                    firstOfQuarter = new DateTime(asOfDate.Year, 10, 1);

            return firstOfQuarter;
        }

        #endregion
    }
}
