using System;
using System.Data;
using System.Runtime.InteropServices;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    /// <summary>
    /// The customer's rule that its users sign in from a computer set to a United States time
    /// zone (the customer's EnforceTimeZone flag), checked by the sign-in splash, and the switch of
    /// this computer to US Pacific time when the user agrees.
    /// </summary>
    public class TimeZoneEnforceController
    {
        private static TimeZoneEnforceController _instance;

        public static TimeZoneEnforceController Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new TimeZoneEnforceController();
                }
                return _instance;
            }
        }

        /// <summary>
        /// True when the signed-in customer requires a US time zone and this computer's standard
        /// offset is none of the US zones' (UTC-5 Eastern to UTC-10 Hawaii).
        /// </summary>
        public bool NeedToSwitchTimeZone
        {
            get { return IsEnforced() && !IsUnitedStatesTimeZone(TimeZoneInfo.Local); }
        }

        private static bool IsEnforced()
        {
            QueryServiceResponse response = BrokerFactory.GetCustomerBroker().GetTimeZoneEnforceFlag();
            if (!response.Success || response.Data == null || response.Data.Tables.Count == 0 || response.Data.Tables[0].Rows.Count == 0)
            {
                return false;
            }

            DataRow row = response.Data.Tables[0].Rows[0];
            return row.Table.Columns.Contains("EnforceTimeZone") && row["EnforceTimeZone"] != DBNull.Value && Convert.ToBoolean(row["EnforceTimeZone"]);
        }

        private static bool IsUnitedStatesTimeZone(TimeZoneInfo zone)
        {
            double hours = zone.BaseUtcOffset.TotalHours;
            return hours <= -5 && hours >= -10 && hours == Math.Floor(hours);
        }

        /// <summary>
        /// Sets this computer's time zone to US Pacific (standard time from the first Sunday of
        /// November, daylight time from the second Sunday of March, both at 2:00); false when the
        /// system refuses it (the user lacks the right, or the system has no such call).
        /// </summary>
        public bool SwithToPacific()
        {
            DynamicTimeZoneInformation pacific = new DynamicTimeZoneInformation();
            pacific.bias = 480;
            pacific.standardName = "Pacific Standard Time";
            pacific.standardDate = new SYSTEM_TIME { month = 11, dayOfWeek = 0, day = 1, hour = 2 };
            pacific.standardBias = 0;
            pacific.daylightName = "Pacific Daylight Time";
            pacific.daylightDate = new SYSTEM_TIME { month = 3, dayOfWeek = 0, day = 2, hour = 2 };
            pacific.daylightBias = -60;
            pacific.timeZoneKeyName = "Pacific Standard Time";
            pacific.dynamicDaylightTimeDisabled = false;

            try
            {
                if (!SetDynamicTimeZoneInformation(ref pacific))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                if (e is DllNotFoundException || e is EntryPointNotFoundException)
                {
                    return false;
                }
                throw;
            }

            TimeZoneInfo.ClearCachedData();
            return true;
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetDynamicTimeZoneInformation(ref DynamicTimeZoneInformation timeZoneInformation);
    }
}
