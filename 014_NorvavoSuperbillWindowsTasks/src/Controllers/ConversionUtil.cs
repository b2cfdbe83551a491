using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Norvavo.Data.Records;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Conversions between stored values and the text the screens show and take back: the Format
    /// and Parse handlers of the detail controls' bindings, and a few value helpers. A Format
    /// handler shows an empty (null) value as empty text; a Parse handler leaves text it cannot
    /// read as it is, so the binding refuses it and keeps the stored value.
    /// </summary>
    public static class ConversionUtil
    {
        private const int EDINoteMaxLength = 80;

        private static bool IsEmpty(object value)
        {
            return value == null || value == DBNull.Value || value.ToString().Trim().Length == 0;
        }

        private static string Digits(object value)
        {
            StringBuilder digits = new StringBuilder();
            foreach (char c in Convert.ToString(value))
            {
                if (c >= '0' && c <= '9')
                    digits.Append(c);
            }
            return digits.ToString();
        }

        #region Phone, zip code, SSN and EIN
        /// <summary>"5551234567" shows as "(555) 123-4567".</summary>
        public static void FormatPhoneNumber(object sender, ConvertEventArgs e)
        {
            e.Value = IsEmpty(e.Value) ? "" : new PhoneNumber(e.Value.ToString()).FormattedPhoneNumber;
        }

        /// <summary>Keeps the digits: "(555) 123-4567" is stored as "5551234567".</summary>
        public static void ParsePhoneNumber(object sender, ConvertEventArgs e)
        {
            e.Value = IsEmpty(e.Value) ? "" : new PhoneNumber(e.Value.ToString()).RawNumber;
        }

        /// <summary>Nine digits show as ZIP+4 ("123456789" as "12345-6789"), others as stored.</summary>
        public static void FormatZipCode(object sender, ConvertEventArgs e)
        {
            if (IsEmpty(e.Value))
            {
                e.Value = "";
                return;
            }
            string digits = Digits(e.Value);
            e.Value = digits.Length == 9 ? digits.Substring(0, 5) + "-" + digits.Substring(5) : e.Value.ToString().Trim();
        }

        /// <summary>Keeps the digits: "12345-6789" is stored as "123456789".</summary>
        public static void ParseZipCode(object sender, ConvertEventArgs e)
        {
            e.Value = IsEmpty(e.Value) ? "" : Digits(e.Value);
        }

        /// <summary>"123456789" shows as "123-45-6789".</summary>
        public static void FormatSSN(object sender, ConvertEventArgs e)
        {
            e.Value = IsEmpty(e.Value) ? "" : new SSN(e.Value.ToString()).FormattedSSN;
        }

        /// <summary>Keeps the digits: "123-45-6789" is stored as "123456789".</summary>
        public static void ParseSSN(object sender, ConvertEventArgs e)
        {
            e.Value = IsEmpty(e.Value) ? "" : new SSN(e.Value.ToString()).RawNumber;
        }

        /// <summary>Keeps the digits of an employer ID: "12-3456789" is stored as "123456789".</summary>
        public static void ParseEmployeeID(object sender, ConvertEventArgs e)
        {
            e.Value = IsEmpty(e.Value) ? "" : Digits(e.Value);
        }
        #endregion

        #region Amounts and numbers
        /// <summary>An amount with two decimals and group separators: 1234.5 shows as "1,234.50".</summary>
        public static void FormatCurrencyDecimalPlaces(object sender, ConvertEventArgs e)
        {
            decimal amount;
            if (!IsEmpty(e.Value) && TryDecimal(e.Value, out amount))
                e.Value = amount.ToString("N2", CultureInfo.CurrentCulture);
            else if (IsEmpty(e.Value))
                e.Value = "";
        }

        /// <summary>The expected allowed amount of a payer; none (no contract) shows empty.</summary>
        public static void FormatCurrencyDecimalPlacesExpectedAllowed(object sender, ConvertEventArgs e)
        {
            FormatCurrencyDecimalPlaces(sender, e);
        }

        /// <summary>A number with two decimals, no group separators: 3 shows as "3.00".</summary>
        public static void FormatDecimalPlaces(object sender, ConvertEventArgs e)
        {
            decimal number;
            if (!IsEmpty(e.Value) && TryDecimal(e.Value, out number))
                e.Value = number.ToString("0.00", CultureInfo.CurrentCulture);
            else if (IsEmpty(e.Value))
                e.Value = "";
        }

        /// <summary>Reads an amount as typed ("$1,234.50", "(5.00)" is -5); empty is 0.</summary>
        public static void ParseCurrency(object sender, ConvertEventArgs e)
        {
            decimal amount;
            if (IsEmpty(e.Value))
                e.Value = 0m;
            else if (TryDecimal(e.Value, out amount))
                e.Value = amount;
        }

        /// <summary>As ParseCurrency; a negative amount is taken as 0.</summary>
        public static void ParseCurrencyPositive(object sender, ConvertEventArgs e)
        {
            ParseCurrency(sender, e);
            if (e.Value is decimal && (decimal)e.Value < 0)
                e.Value = 0m;
        }

        /// <summary>Reads a whole number; empty or negative is 0.</summary>
        public static void ParseIntPositive(object sender, ConvertEventArgs e)
        {
            int number;
            if (IsEmpty(e.Value))
                e.Value = 0;
            else if (int.TryParse(e.Value.ToString().Trim(), NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number))
                e.Value = Math.Max(0, number);
        }

        private static bool TryDecimal(object value, out decimal amount)
        {
            if (value is decimal || value is double || value is float || value is int || value is long || value is short)
            {
                amount = Convert.ToDecimal(value);
                return true;
            }
            return decimal.TryParse(value.ToString().Trim(), NumberStyles.Currency, CultureInfo.CurrentCulture, out amount)
                || decimal.TryParse(value.ToString().Trim(), NumberStyles.Currency, CultureInfo.InvariantCulture, out amount);
        }

        /// <summary>The whole number in the text, or 0 when it holds none.</summary>
        public static int ParseInt(string text)
        {
            int number;
            return int.TryParse((text ?? "").Trim(), out number) ? number : 0;
        }

        /// <summary>Whether the text is a whole number (a search by ID rather than by name).</summary>
        public static bool IsValidInteger(string text)
        {
            int number;
            return int.TryParse((text ?? "").Trim(), out number);
        }

        /// <summary>A stored value (the member's number or name) as a member of T; empty is default(T).</summary>
        public static T ParseEnum<T>(object value) where T : struct
        {
            if (IsEmpty(value))
                return default(T);
            if (value is string)
                return (T)Enum.Parse(typeof(T), ((string)value).Trim(), true);
            return (T)Enum.ToObject(typeof(T), Convert.ToInt32(value));
        }
        #endregion

        #region Flags and texts
        /// <summary>Shows a flag reversed (a "disable" check box over an "enabled" column).</summary>
        public static void FormatReverseBool(object sender, ConvertEventArgs e)
        {
            e.Value = IsEmpty(e.Value) || !Convert.ToBoolean(e.Value);
        }

        /// <summary>Stores the reverse of the check box's state.</summary>
        public static void ParseReverseBool(object sender, ConvertEventArgs e)
        {
            e.Value = !Convert.ToBoolean(e.Value);
        }

        /// <summary>The provider's specialty text as shown: trimmed, empty for none.</summary>
        public static void FormatSpecialityDescription(object sender, ConvertEventArgs e)
        {
            e.Value = IsEmpty(e.Value) ? "" : e.Value.ToString().Trim();
        }

        /// <summary>
        /// A service line's note as an electronic claim carries it: one line without the X12
        /// separators (~ * : ^), at most 80 characters.
        /// </summary>
        public static string ParseEDINote(string note)
        {
            if (note == null)
                return null;
            StringBuilder text = new StringBuilder();
            foreach (char c in note)
            {
                if (c == '~' || c == '*' || c == ':' || c == '^')
                    continue;
                text.Append(char.IsWhiteSpace(c) ? ' ' : c);
            }
            string result = text.ToString().Trim();
            return result.Length > EDINoteMaxLength ? result.Substring(0, EDINoteMaxLength).TrimEnd() : result;
        }

        /// <summary>Keeps letters, digits and spaces, trimmed: "A.B.C Health, Inc." gives "ABC Health Inc".</summary>
        public static string RemoveSpecialCharacters(string text)
        {
            StringBuilder kept = new StringBuilder();
            foreach (char c in text ?? "")
            {
                if (char.IsLetterOrDigit(c) || c == ' ')
                    kept.Append(c);
            }
            return kept.ToString().Trim();
        }

        /// <summary>
        /// Reads an appointment ticket number, "day-id" (the day counted from 1/1/2006) or the
        /// appointment id alone: "4742-15" gives id 15 and day 4742, "15" gives id 15 and day 0.
        /// Text that is neither gives id 0.
        /// </summary>
        public static void ParseAppointmentTicketNumber(string text, out int appointmentId, out int dayOffset)
        {
            appointmentId = 0;
            dayOffset = 0;
            string[] parts = (text ?? "").Trim().Split('-');
            int id, day;
            if (parts.Length == 1 && int.TryParse(parts[0], out id) && id > 0)
            {
                appointmentId = id;
            }
            else if (parts.Length == 2 && int.TryParse(parts[0], out day) && int.TryParse(parts[1], out id) && id > 0 && day >= 0)
            {
                appointmentId = id;
                dayOffset = day;
            }
        }
        #endregion

        #region Streams and XML
        /// <summary>
        /// The stream's bytes from the given offset as ASCII text (the stored form of a screen
        /// layout; the offset skips the 3-byte mark an XML writer puts first).
        /// </summary>
        public static string ConvertMemoryStreamToString(MemoryStream stream, int offset)
        {
            byte[] bytes = stream.ToArray();
            if (offset > bytes.Length)
                offset = bytes.Length;
            return Encoding.ASCII.GetString(bytes, offset, bytes.Length - offset);
        }

        /// <summary>The object as XML text (a preference value).</summary>
        public static string XmlSerialize(object value)
        {
            XmlSerializer serializer = new XmlSerializer(value.GetType());
            using (StringWriter writer = new StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }

        /// <summary>The object XmlSerialize wrote.</summary>
        public static T XmlDeSerialize<T>(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
        #endregion
    }
}
