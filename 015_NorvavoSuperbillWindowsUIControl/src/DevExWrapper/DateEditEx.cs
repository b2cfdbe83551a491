using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using DevExpress.XtraEditors;

namespace Norvavo.Superbill.Windows.UI.Controls.DevExWrapper
{
    /// <summary>
    /// The date editor the task screens use: with DefaultToCurrentYear, a month and day typed
    /// without a year (3/15) become that day of the current year when the editor is left.
    /// </summary>
    public class DateEditEx : DateEdit
    {
        private static readonly Regex MonthAndDay = new Regex(@"^\s*(\d{1,2})[/-](\d{1,2})\s*$");

        public bool DefaultToCurrentYear { get; set; }

        protected override void OnValidating(CancelEventArgs e)
        {
            if (DefaultToCurrentYear)
            {
                Match match = MonthAndDay.Match(Text);
                int month = match.Success ? int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
                int day = match.Success ? int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
                int year = DateTime.Today.Year;
                if (month >= 1 && month <= 12 && day >= 1 && day <= DateTime.DaysInMonth(year, month))
                    EditValue = new DateTime(year, month, day);
            }
            base.OnValidating(e);
        }
    }
}
