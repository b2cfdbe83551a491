// Stand-in for DevExpress.Utils format settings: how an editor or grid column turns a value into
// its display text, and the few shared option enums the program sets.
using System;

namespace DevExpress.Utils
{
    public enum FormatType
    {
        None,
        Numeric,
        DateTime,
        Custom
    }

    public enum DefaultBoolean
    {
        Default,
        True,
        False
    }

    public enum Locations
    {
        Default,
        Top,
        Bottom,
        Left,
        Right
    }

    public class FormatInfo
    {
        public string FormatString { get; set; }

        public FormatType FormatType { get; set; }

        /// <summary>
        /// The value as text under FormatString; values that cannot take the format are shown as they are.
        /// </summary>
        public string Format(object value)
        {
            if (value == null || value == DBNull.Value)
                return string.Empty;
            IFormattable formattable = value as IFormattable;
            if (formattable != null && !string.IsNullOrEmpty(FormatString) && FormatType != FormatType.None)
            {
                try
                {
                    return FormatString.Contains("{") ? string.Format(FormatString, value) : formattable.ToString(FormatString, null);
                }
                catch (FormatException)
                {
                }
            }
            return value.ToString();
        }
    }
}
