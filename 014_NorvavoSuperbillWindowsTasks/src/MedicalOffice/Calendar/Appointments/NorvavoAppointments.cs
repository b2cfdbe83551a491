/*
 * Holds calendar entries in memory keyed by UniqueID and records which calendar days have been
 * loaded, so callers can ask whether a date range still needs fetching. Rows from a DataTable are
 * turned into entries through the injected factory. Adds, removes and clears pass through virtual
 * hooks that run before the dictionary changes. The legend subclass uses the add hook to collect
 * distinct timeblock legend items into a dictionary supplied by its caller, and it raises a flag
 * that is cleared when the flag is read.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments
{
    public class NorvavoAppointments
    {
        #region Properties

        public INorvavoAppointmentFactory Factory
        {
            get
            {
                return _factory;
            }
        }

        public int Count
        {
            get
            {
                return _appointments.Count;
            }
        }

        #endregion

        #region Fields

        private INorvavoAppointmentFactory _factory;
        private Dictionary<String, NorvavoAppointmentBase> _appointments = new Dictionary<String, NorvavoAppointmentBase>();
        /// <summary>
        /// Keys are midnight values built from each range's start date, and the bool value is never
        /// read.
        /// </summary>
        private Dictionary<DateTime, bool> _loadedDays = new Dictionary<DateTime, bool>();

        #endregion

        #region Methods

        public NorvavoAppointments(INorvavoAppointmentFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// The UniqueID is checked before calling the factory, so no entry is built for a row that
        /// is already held. The range is marked loaded even when the table has no rows, so an empty
        /// result still counts as fetched.
        /// </summary>
        public void AddAppointments(DataTable appointments, DateTime beginDate, DateTime endDate, ResourceInfo resource)
        {
            String uniqueId;
            NorvavoAppointmentBase appointment;
            foreach (DataRow a in appointments.Rows)
            {
                uniqueId = Convert.ToString(a["UniqueID"]);
                if (!_appointments.ContainsKey(uniqueId))
                {
                    appointment = _factory.CreateAppointment(a, resource);
                    AddAppointment(appointment);
                }
            }

            UpdateLoadedDays(beginDate, endDate);
        }

        /// <summary>
        /// When two entries share a UniqueID, the first one added is kept and the later one is
        /// ignored silently. The hook runs only for new entries and runs before the insert. A null
        /// UniqueID makes ContainsKey throw.
        /// </summary>
        public void AddAppointment(NorvavoAppointmentBase appointment)
        {
            if (!_appointments.ContainsKey(appointment.UniqueID))
            {
                BeforeAddAppointment(appointment);
                _appointments.Add(appointment.UniqueID, appointment);
            }
        }

        /// <summary>
        /// The hook receives the stored instance. An unknown id does nothing, and the loaded-day
        /// record is left unchanged either way.
        /// </summary>
        public void RemoveAppointment(String uniqueID)
        {
            if (_appointments.ContainsKey(uniqueID))
            {
                BeforeRemoveAppointment(_appointments[uniqueID]);
                _appointments.Remove(uniqueID);
            }
        }

        public NorvavoAppointmentBase FindAppointment(String uniqueID)
        {
            NorvavoAppointmentBase a = null;
            if (_appointments.ContainsKey(uniqueID))
            {
                a = _appointments[uniqueID];
            }

            return a;
        }

        /// <summary>
        /// The clone is returned without being added to the collection.
        /// </summary>
        public virtual NorvavoAppointmentBase CopyAppointment(NorvavoAppointmentBase appointment)
        {
            return (NorvavoAppointmentBase)appointment.Clone();
        }

        public virtual void SyncAppointment(NorvavoAppointmentBase appointment)
        {
        }

        /// <summary>
        /// The hook runs first, while the entries are still present. Clearing the loaded days makes
        /// the next CheckForDatesLoaded call return false for any range.
        /// </summary>
        public void ClearAppointments()
        {
            BeforeClearAppointments();
            _loadedDays.Clear();
            _appointments.Clear();
        }

        public bool CheckForDatesLoaded(DateTime begin, DateTime end)
        {
            bool loaded = true;
            // The loop walks whole days from the start date through end inclusive. For begin at
            // 9:30 on day D and end at 00:00 on day D+2, it checks D, D+1 and D+2. If end is
            // earlier than begin's midnight, the loop never runs and the result is true.
            for (DateTime a = begin.Date; a <= end; a = a.AddDays(1))
            {
                if (!_loadedDays.ContainsKey(a))
                {
                    loaded = false;
                    break;
                }
            }

            return loaded;
        }

        /// <summary>
        /// The stored entries, in no set order.
        /// </summary>
        public IEnumerator<NorvavoAppointmentBase> GetEnumerator()
        {
            return _appointments.Values.GetEnumerator();
        }

        public List<NorvavoAppointmentBase> GetAppointmentsByDate(DateTime begin, DateTime end)
        {
            List<NorvavoAppointmentBase> appointments = new List<NorvavoAppointmentBase>();

            foreach(NorvavoAppointmentBase appointment in _appointments.Values)
            {
                // The overlap test uses strict comparisons on the local StartDate and EndDate. An
                // entry from 9:00 to 10:00 is excluded from a range that begins at 10:00, and a
                // zero-length entry at exactly begin is excluded too.
                if (appointment.StartDate < end && appointment.EndDate > begin)
                {
                    appointments.Add(appointment);
                }
            }

            return appointments;
        }

        protected virtual void BeforeAddAppointment(NorvavoAppointmentBase appointment)
        {
        }

        protected virtual void BeforeRemoveAppointment(NorvavoAppointmentBase appointment)
        {
        }

        protected virtual void BeforeClearAppointments()
        {
        }

        private void UpdateLoadedDays(DateTime begin, DateTime end)
        {
            // The days are enumerated in the same way as in CheckForDatesLoaded, so each day
            // marked here is the key that check looks up.
            for (DateTime a = begin.Date; a <= end; a = a.AddDays(1))
            {
                if (!_loadedDays.ContainsKey(a))
                {
                    _loadedDays.Add(a, true);
                }
            }
        }

        #endregion
    }

    public class NorvavoLegendTimeblocks : NorvavoAppointments
    {
        #region Properties

        /// <summary>
        /// Reading this property resets the flag, so only the first reader after a change sees
        /// true. It starts as true so that the first read reports a refresh.
        /// </summary>
        public bool RequiresRefresh
        {
            get
            {
                bool requiresRefresh = _requiresRefresh;
                if (requiresRefresh)
                {
                    _requiresRefresh = false;
                }

                return requiresRefresh;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// This dictionary comes from the constructor's caller, so changes made here are visible to
        /// that caller. Each item is its own key, and whether two items match depends on how
        /// TimeblockLegendItem compares.
        /// </summary>
        private SortedDictionary<TimeblockLegendItem, TimeblockLegendItem> _legendItems;
        private bool _requiresRefresh = true;

        #endregion

        #region Methods

        public NorvavoLegendTimeblocks(INorvavoAppointmentFactory factory, SortedDictionary<TimeblockLegendItem, TimeblockLegendItem> legendItems) :
            base(factory)
        {
            _legendItems = legendItems;
        }

        /// <summary>
        /// Only timeblocks produce legend items, and other entry types pass through unchanged. The
        /// flag is raised only when a new item is added. Removing a timeblock leaves its legend
        /// item in place, because the remove hook is not overridden.
        /// </summary>
        protected override void BeforeAddAppointment(NorvavoAppointmentBase appointment)
        {
            NorvavoTimeblock a = appointment as NorvavoTimeblock;
            if (a != null)
            {
                TimeblockLegendItem item = new TimeblockLegendItem(a.Name, a.Description, a.Color);
                if (!_legendItems.ContainsKey(item))
                {
                    _legendItems.Add(item, item);
                    _requiresRefresh = true;
                }
            }
        }

        /// <summary>
        /// This also empties the caller's legend dictionary, and it raises the flag even if the
        /// dictionary was already empty.
        /// </summary>
        protected override void BeforeClearAppointments()
        {
            _legendItems.Clear();
            _requiresRefresh = true;
        }

        #endregion
    }
}
