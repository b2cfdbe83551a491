/*
 * Mirror the Windows SYSTEMTIME, TIME_ZONE_INFORMATION and DYNAMIC_TIME_ZONE_INFORMATION layouts
 * for platform invoke, so field order, types and fixed string sizes must stay as declared.
 */
using System.Runtime.InteropServices;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// Eight 16-bit fields in SYSTEMTIME order; SYSTEM_TIME below has the identical layout.
    /// </summary>
    public struct SystemTime
    {
        public short year;
        public short month;
        public short dayOfWeek;
        public short day;
        public short hour;
        public short minute;
        public short second;
        public short milliseconds;
    }

    public struct SYSTEM_TIME
    {
        public short year;
        public short month;
        public short dayOfWeek;
        public short day;
        public short hour;
        public short minute;
        public short second;
        public short milliseconds;
    }

    /// <summary>
    /// Sequential layout keeps declaration order in native memory, and Unicode makes each ByValTStr
    /// field an inline buffer of that many UTF-16 characters, 32 here, with the string cut to fit
    /// its terminator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TimeZoneInformation
    {
        /// <summary>
        /// Minutes added to local time to get UTC, so a zone five hours behind UTC has 300.
        /// </summary>
        public int bias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string standardName;
        public SystemTime standardDate;
        public int standardBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string daylightName;
        public SystemTime daylightDate;
        public int daylightBias;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DynamicTimeZoneInformation
    {
        public int bias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string standardName;
        public SYSTEM_TIME standardDate;
        public int standardBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string daylightName;
        public SYSTEM_TIME daylightDate;
        public int daylightBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string timeZoneKeyName;
        public bool dynamicDaylightTimeDisabled;
    }
}
