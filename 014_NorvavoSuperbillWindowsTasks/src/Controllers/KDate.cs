/*
 * Supplies WinForms binding converters between DateTime values and display text. A caller-chosen
 * placeholder string stands for an empty date in both directions. Empty or placeholder text parses
 * to DBNull, and a null or DBNull value formats as the placeholder.
 */
using System;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class KDate
    {
        /// <summary>
        /// Placeholder shown for a missing date; text equal to it after trimming parses back as
        /// DBNull.
        /// </summary>
        string _formatValueIfNull = "";
        public KDate(string formatValueIfNull)
        {
            _formatValueIfNull = formatValueIfNull;
        }

        public ConvertEventHandler GetParseConverter()
        {
            return new ConvertEventHandler(_handleConvertEventParse);
        }

        public ConvertEventHandler GetFormatConverter()
        {
            return new ConvertEventHandler(_handleConvertEventFormat);
        }
        public ConvertEventHandler GetFormatConverterShort()
        {
            return new ConvertEventHandler(_handleConvertEventFormatShort);
        }

        /// <summary>
        /// Returns a decimal, not a date, and accepts currency symbols, group separators and
        /// parentheses under the current culture.
        /// </summary>
        public static decimal Parse(string val)
        {
            return decimal.Parse(val, System.Globalization.NumberStyles.Currency);
        }

        public static string Format(DateTime val)
        {
            return val.ToLongDateString();
        }
        public static string FormatShort(DateTime val) 
        {
            return val.ToShortDateString();
        }

        /// <summary>
        /// Acts only when the binding asks for a DateTime; other target types pass through
        /// untouched.
        /// </summary>
        private void _handleConvertEventParse(object source, ConvertEventArgs e)
        {
            if (e.DesiredType != typeof(DateTime))
                return;
            string text = e.Value == null ? "" : (e.Value.ToString() ?? "").Trim();
            if (text.Length == 0 || text == (_formatValueIfNull ?? "").Trim())
            {
                e.Value = DBNull.Value;
                return;
            }
            // Uses the current culture and keeps only the date part, so "3/4/2020 14:30" becomes
            // midnight of that day; unparseable text throws FormatException.
            e.Value = DateTime.Parse(text).Date;
        }

        private void _handleConvertEventFormat(object source, ConvertEventArgs e)
        {
            if (e.DesiredType != typeof(string))
                return;

            // Null, DBNull and whitespace-only values all format as the placeholder.
            if ((e.Value == null) || (e.Value is DBNull) || ((e.Value.ToString() ?? "").Trim().Length == 0))
            {
                e.Value = _formatValueIfNull;
                return;
            }

            // Any other value is unboxed as a DateTime and written as the long date form.
            DateTime val = (DateTime)e.Value;

            e.Value = Format(val);
        }
        private void _handleConvertEventFormatShort(object source, ConvertEventArgs e)
        {
            if (e.DesiredType != typeof(string))
                return;

            if ((e.Value == null) || (e.Value is DBNull) || ((e.Value.ToString() ?? "").Trim().Length == 0))
            {
                e.Value = _formatValueIfNull;
                return;
            }

            // Same as the long-date converter except that the output uses the short date pattern.
            DateTime val = (DateTime)e.Value;

            e.Value = FormatShort(val);
        }
    }
}
