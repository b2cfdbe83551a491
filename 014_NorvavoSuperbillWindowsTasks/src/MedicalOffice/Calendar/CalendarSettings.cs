/*
 * Keeps a practice's calendar preferences (a service location and a list of appointment resources)
 * as XML inside one preference value. Load reads that value and deserializes it, or falls back to
 * empty settings. Save serializes the object back into the same value and passes it to the user
 * preferences store.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar
{
    public class CalendarSettings
    {
        PreferenceValue _preferenceValue;
        int _serviceLocationID;

        [XmlAttribute]
        public int ServiceLocationID
        {
            get
            {
                // A zero location, including an unset one, reads as -1.
                if(_serviceLocationID == 0)
                {
                    return -1;
                }
                return _serviceLocationID;
            }
            set { _serviceLocationID = value; }
        }

        public List<AppointmentResourceSetting> Resources { get; set; }

        /// <summary>
        /// No-argument constructor for deserialization; Load then attaches the preference value.
        /// </summary>
        private CalendarSettings()
        {
        }

        private CalendarSettings(PreferenceValue preferenceValue)
        {
            Resources = new List<AppointmentResourceSetting>();
            _preferenceValue = preferenceValue;
        }

        public void Save()
        {
            // Relies on _preferenceValue, which both Load paths assign.
            _preferenceValue.Value = ConversionUtil.XmlSerialize(this);
            UserPreferencesController.Preferences.SetSetting(_preferenceValue);
        }

        public static CalendarSettings Load(int practiceID)
        {
            var preferenceValue = UserPreferencesHelper.GetCalendarSettings(practiceID);
            if (!String.IsNullOrEmpty(preferenceValue.Value))
            {
                // An InvalidOperationException while parsing is swallowed, so unreadable XML
                // yields empty settings.
                try
                {
                    var settings = ConversionUtil.XmlDeSerialize<CalendarSettings>(preferenceValue.Value);
                    settings._preferenceValue = preferenceValue;
                    return settings;
                }
                catch (InvalidOperationException)
                {
                    /**fall down**/
                }
            }
            return new CalendarSettings(preferenceValue);
        }
    }

    public class AppointmentResourceSetting
    {
        public int AppointmentResourceTypeID { get; set; }
        public int ResourceID { get; set; }       

        public AppointmentResourceSetting()
        {

        }
    }
}
