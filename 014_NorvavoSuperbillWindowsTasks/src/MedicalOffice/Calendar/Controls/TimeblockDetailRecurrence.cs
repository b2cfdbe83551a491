/*
 * Builds the recurrence editor for a timeblock: start date and times on top, four pattern buttons,
 * one panel of choices per pattern, and a range section. Five TimeblockChoice groups hold the
 * codes for the pattern, for the daily, monthly and yearly sub-choices and for the range, each
 * read and set as a string property. The four pattern panels are stacked in one area, and
 * ShowPattern leaves visible only the one whose button is checked. It runs both from the pattern
 * group's Changed event and from the Type setter. The constructor ends by choosing defaults for
 * every group.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
    /// <summary>
    /// How a timeblock recurs: its times, the pattern (daily, weekly, monthly, yearly, each with
    /// its choices) and the range (no end, after a number of times, by a date). The codes are
    /// AppointmentHelper's; only the chosen pattern's choices are shown.
    /// </summary>
    public class TimeblockDetailRecurrence : UserControl
    {
        public readonly DatePicker StartDatePicker = new DatePicker();
        public readonly TimePicker StartTimePicker = new TimePicker();
        public readonly TimePicker EndTimePicker = new TimePicker();

        /// <summary>
        /// These codes, not AppointmentHelper constants, are what Type returns and accepts, and the
        /// value must match a button for ShowPattern to show its panel.
        /// </summary>
        public readonly RadioButton Daily = TimeblockChoice.Button("Daily", "D");
        public readonly RadioButton Weekly = TimeblockChoice.Button("Weekly", "W");
        public readonly RadioButton Monthly = TimeblockChoice.Button("Monthly", "M");
        public readonly RadioButton Yearly = TimeblockChoice.Button("Yearly", "Y");

        public readonly RadioButton DailyEveryXDays = TimeblockChoice.Button("Every ... days:", AppointmentHelper.DailyTypeEveryXDays);
        public readonly TextBox DailyNumDays = new TextBox();
        /// <summary>
        /// Kept private, unlike the other buttons, so it is set only through DailyType; _noEnd and
        /// RangeType work the same way.
        /// </summary>
        private readonly RadioButton _dailyEveryWeekday = TimeblockChoice.Button("Every weekday", AppointmentHelper.DailyTypeEveryWeekday);

        public readonly TextBox WeeklyNumWeeks = new TextBox();
        public readonly CheckBox WeeklySunday = Day("Sunday");
        public readonly CheckBox WeeklyMonday = Day("Monday");
        public readonly CheckBox WeeklyTuesday = Day("Tuesday");
        public readonly CheckBox WeeklyWednesday = Day("Wednesday");
        public readonly CheckBox WeeklyThursday = Day("Thursday");
        public readonly CheckBox WeeklyFriday = Day("Friday");
        public readonly CheckBox WeeklySaturday = Day("Saturday");

        public readonly RadioButton MonthlyDayXOfMonth = TimeblockChoice.Button("Day ... of every ... months:", AppointmentHelper.MonthlyTypeDayXOfMonth);
        public readonly TextBox MonthlyDayOfMonth = new TextBox();
        public readonly TextBox MonthlyNumMonths = new TextBox();
        /// <summary>
        /// Each monthly option has its own months box; MonthlyNumMonths2 belongs to this second
        /// option, and MonthlyType tells which option applies.
        /// </summary>
        public readonly RadioButton MonthlyDayTypeOfMonth = TimeblockChoice.Button("The ... of every ... months:", AppointmentHelper.MonthlyTypeDayTypeOfMonth);
        public readonly ComboBox MonthlyWeekTypeOfMonth = NewList();
        public readonly ComboBox MonthlyTypeOfDay = NewList();
        public readonly TextBox MonthlyNumMonths2 = new TextBox();

        public readonly RadioButton YearlyDayOfYear = TimeblockChoice.Button("Every:", AppointmentHelper.YearlyDayOfYear);
        public readonly ComboBox YearlyMonth = NewList();
        public readonly TextBox YearlyDayOfMonth = new TextBox();
        public readonly RadioButton YearlyTypeOfDay = TimeblockChoice.Button("The:", AppointmentHelper.YearlyTypeOfDay);
        public readonly ComboBox YearlyWeekTypeOfMonth = NewList();
        public readonly ComboBox YearlyDayOfWeek = NewList();
        public readonly ComboBox YearlyMonth2 = NewList();

        private readonly RadioButton _noEnd = TimeblockChoice.Button("No end date", AppointmentHelper.RangeNoEndDate);
        public readonly RadioButton EndAfter = TimeblockChoice.Button("End after ... occurrences:", AppointmentHelper.RangeEndAfterOccurrences);
        public readonly TextBox Occurrences = new TextBox();
        public readonly RadioButton EndBy = TimeblockChoice.Button("End by:", AppointmentHelper.RangeEndByDate);
        public readonly DatePicker RecurrenceEndDatePicker = new DatePicker();

        /// <summary>
        /// _type picks the pattern, and the other four each hold one sub-choice. They keep their
        /// values when the pattern changes, since only panel visibility follows _type.
        /// </summary>
        private readonly TimeblockChoice _type;
        private readonly TimeblockChoice _dailyType;
        private readonly TimeblockChoice _monthlyType;
        private readonly TimeblockChoice _yearlyType;
        private readonly TimeblockChoice _rangeType;
        private readonly Panel _dailyPanel = new Panel();
        private readonly Panel _weeklyPanel = new Panel();
        private readonly Panel _monthlyPanel = new Panel();
        private readonly Panel _yearlyPanel = new Panel();

        public TimeblockDetailRecurrence()
        {
            // The groups are built before any layout because Changed is hooked here and the
            // defaults set at the end of the constructor go through all five.
            _type = new TimeblockChoice(Daily, Weekly, Monthly, Yearly);
            _dailyType = new TimeblockChoice(DailyEveryXDays, _dailyEveryWeekday);
            _monthlyType = new TimeblockChoice(MonthlyDayXOfMonth, MonthlyDayTypeOfMonth);
            _yearlyType = new TimeblockChoice(YearlyDayOfYear, YearlyTypeOfDay);
            _rangeType = new TimeblockChoice(_noEnd, EndAfter, EndBy);
            _type.Changed += delegate { ShowPattern(); };

            LabeledRows rows = new LabeledRows(this);
            rows.Add("Start date:", StartDatePicker);
            rows.Add("Start time:", StartTimePicker);
            rows.Add("End time:", EndTimePicker);
            rows.Add("Recurs:", Daily);
            rows.Add("", Weekly);
            rows.Add("", Monthly);
            rows.Add("", Yearly);

            LabeledRows daily = new LabeledRows(_dailyPanel);
            daily.Add("", DailyEveryXDays);
            daily.Add("Days:", DailyNumDays);
            daily.Add("", _dailyEveryWeekday);
            // Each pattern panel is sized from its own rows, so the four can differ in height
            // before the shared area is sized.
            Fit(_dailyPanel, daily);

            LabeledRows weekly = new LabeledRows(_weeklyPanel);
            weekly.Add("Every ... weeks:", WeeklyNumWeeks);
            // Adds one captionless row per weekday, Sunday first.
            foreach (CheckBox day in new[] { WeeklySunday, WeeklyMonday, WeeklyTuesday, WeeklyWednesday, WeeklyThursday, WeeklyFriday, WeeklySaturday })
            {
                weekly.Add("", day);
            }
            Fit(_weeklyPanel, weekly);

            LabeledRows monthly = new LabeledRows(_monthlyPanel);
            monthly.Add("", MonthlyDayXOfMonth);
            monthly.Add("Day:", MonthlyDayOfMonth);
            monthly.Add("Months:", MonthlyNumMonths);
            monthly.Add("", MonthlyDayTypeOfMonth);
            monthly.Add("Week:", MonthlyWeekTypeOfMonth);
            monthly.Add("Day:", MonthlyTypeOfDay);
            monthly.Add("Months:", MonthlyNumMonths2);
            Fit(_monthlyPanel, monthly);

            LabeledRows yearly = new LabeledRows(_yearlyPanel);
            yearly.Add("", YearlyDayOfYear);
            yearly.Add("Month:", YearlyMonth);
            yearly.Add("Day:", YearlyDayOfMonth);
            yearly.Add("", YearlyTypeOfDay);
            yearly.Add("Week:", YearlyWeekTypeOfMonth);
            yearly.Add("Day:", YearlyDayOfWeek);
            yearly.Add("Month:", YearlyMonth2);
            Fit(_yearlyPanel, yearly);

            Panel range = new Panel();
            LabeledRows end = new LabeledRows(range);
            end.Add("", _noEnd);
            end.Add("", EndAfter);
            end.Add("Occurrences:", Occurrences);
            end.Add("", EndBy);
            end.Add("End date:", RecurrenceEndDatePicker);
            Fit(range, end);

            Panel patterns = new Panel();
            // The shared area takes the tallest of the four panel heights, so the range below
            // stays put whichever pattern shows. With heights of, say, 80, 240, 190 and 190, the
            // area is 240 high, and shorter panels leave a gap beneath them.
            patterns.Height = Math.Max(Math.Max(_dailyPanel.Height, _weeklyPanel.Height), Math.Max(_monthlyPanel.Height, _yearlyPanel.Height));
            // None of the four panels is moved, so all sit at this panel's top-left corner, and
            // each keeps its own visibility.
            patterns.Controls.AddRange(new Control[] { _dailyPanel, _weeklyPanel, _monthlyPanel, _yearlyPanel });
            rows.AddWide(patterns);
            rows.AddWide(range);
            AutoScroll = true;
            Size = new System.Drawing.Size(rows.Width, rows.Height);
            // Setting Type runs ShowPattern, which hides three of the four panels; until this line
            // all four are set to show and overlap.
            Type = "D";
            // The sub-choices get defaults too, so each group has a checked button whichever
            // pattern is picked later.
            DailyType = AppointmentHelper.DailyTypeEveryXDays;
            MonthlyType = AppointmentHelper.MonthlyTypeDayXOfMonth;
            YearlyType = AppointmentHelper.YearlyDayOfYear;
            RangeType = AppointmentHelper.RangeNoEndDate;
        }

        /// <summary>
        /// "D" daily, "W" weekly, "M" monthly, "Y" yearly.
        /// </summary>
        public string Type
        {
            get { return _type.Value; }
            // ShowPattern is called here directly as well as from the Changed handler, so the
            // panels follow a value set in code whether or not that set raises Changed.
            set { _type.Value = value; ShowPattern(); }
        }

        public string DailyType
        {
            get { return _dailyType.Value; }
            set { _dailyType.Value = value; }
        }

        public string MonthlyType
        {
            get { return _monthlyType.Value; }
            set { _monthlyType.Value = value; }
        }

        public string YearlyType
        {
            get { return _yearlyType.Value; }
            set { _yearlyType.Value = value; }
        }

        public string RangeType
        {
            get { return _rangeType.Value; }
            set { _rangeType.Value = value; }
        }

        private void ShowPattern()
        {
            // Each panel follows only its own button, so if no pattern button is checked, no panel
            // is shown.
            _dailyPanel.Visible = Daily.Checked;
            _weeklyPanel.Visible = Weekly.Checked;
            _monthlyPanel.Visible = Monthly.Checked;
            _yearlyPanel.Visible = Yearly.Checked;
        }

        /// <summary>
        /// Takes the size from rows, so it must be called after the last row is added or the later
        /// rows fall outside the panel.
        /// </summary>
        private static void Fit(Panel panel, LabeledRows rows)
        {
            panel.Size = new System.Drawing.Size(rows.Width, rows.Height);
        }

        private static CheckBox Day(string name)
        {
            // Every weekday box gets the same fixed width of 120, with its day name as the
            // caption.
            CheckBox day = new CheckBox();
            day.Text = name;
            day.Width = 120;
            return day;
        }

        private static ComboBox NewList()
        {
            // The drop-down list style means the box takes only one of its items, never typed
            // text.
            ComboBox list = new ComboBox();
            list.DropDownStyle = ComboBoxStyle.DropDownList;
            return list;
        }
    }
}
