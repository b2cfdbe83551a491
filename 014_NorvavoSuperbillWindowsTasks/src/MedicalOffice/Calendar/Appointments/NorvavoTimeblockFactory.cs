/*
 * Builds a calendar timeblock from one DataSet row for a given resource, reading its times, name,
 * description and color, then deciding which service locations it permits. When the
 * permitted-locations type is anything but "A", the allowed location IDs are gathered from the
 * row's TimeblockToServiceLocationRelation children.
 */
using System;
using System.Data;
using System.Drawing;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments {
    public class NorvavoTimeblockFactory : INorvavoAppointmentFactory {
        private const string _TimeblockID = "TimeblockID";
        private const string _IsRecurring = "IsRecurring";
        private const string _UniqueID = "UniqueID";
        private const string _StartDate = "StartDate";
        private const string _EndDate = "EndDate";
        private const string _AllDay = "AllDay";
        private const string _Color = "Color";
        private const string _TimeblockName = "TimeblockName";
        private const string _TimeblockDescription = "TimeblockDescription";
        private const string _PermittedLocationsType = "PermittedLocationsType";
        private const string _LocationID = "ServiceLocationID";

        public NorvavoAppointmentBase CreateAppointment(DataRow row, ResourceInfo resource) {
            var timeblock = new NorvavoTimeblock();
            timeblock.ID = (int)row[_TimeblockID];
            timeblock.RecurringAppointment = row[_IsRecurring] != DBNull.Value && Convert.ToBoolean(row[_IsRecurring]);
            // Without a UniqueID, the timeblock ID as text stands in.
            timeblock.UniqueID = Convert.ToString(row[_UniqueID] == DBNull.Value ? row[_TimeblockID] : row[_UniqueID]);
            timeblock.StartDate = Convert.ToDateTime(row[_StartDate]);
            timeblock.EndDate = Convert.ToDateTime(row[_EndDate]);
            // Unlike IsRecurring, AllDay is converted with no null check, so the column must hold
            // a value.
            timeblock.AllDayEvent = Convert.ToBoolean(row[_AllDay]);
            // Packed ARGB integer; null gives white.
            timeblock.Color = row[_Color] != DBNull.Value ? Color.FromArgb(Convert.ToInt32(row[_Color])) : Color.White;
            timeblock.Name = Convert.ToString(row[_TimeblockName]);
            timeblock.Description = Convert.ToString(row[_TimeblockDescription]);
            timeblock.AllowAllServiceLocations = Convert.ToString(row[_PermittedLocationsType]) == "A";
            timeblock.Resource = resource;
            // With every location allowed, the child rows are not read and AllowedServiceLocations
            // stays as the new timeblock left it.
            if (!timeblock.AllowAllServiceLocations) {
                var childRows = row.GetChildRows("TimeblockToServiceLocationRelation");
                foreach (var r in childRows) {
                    // Each child row must carry an integer ServiceLocationID; the cast fails on
                    // null.
                    var id = (int)r[_LocationID];
                    timeblock.AllowedServiceLocations.Add(id);
                }
            }
            return timeblock;
        }
    }
}
