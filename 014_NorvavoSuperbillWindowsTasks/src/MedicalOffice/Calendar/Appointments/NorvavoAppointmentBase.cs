/*
 * Defines the calendar entry model: an abstract base holding the fields every entry shares
 * (identity, time span, display flags, resource, eligibility and status code) and a timeblock
 * entry that adds a name, description and service-location settings. Concrete entries build their
 * own type in the public Clone and then call the protected Clone to copy the shared fields.
 * StartDate and EndDate are kept as entered, while StartDateTime derives a UTC value from
 * StartDate on each read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments
{
    /// <summary>
    /// Base for every calendar entry. Subclasses supply the display text and a Clone that creates
    /// their own type and then calls the protected Clone(NorvavoAppointmentBase) to copy the shared
    /// fields.
    /// </summary>
    public abstract class NorvavoAppointmentBase : AppointmentBase, ICloneable
    {
        #region Properties

        public abstract string AppointmentText { get; }
        public abstract string AppointmentTextAbbreviated { get; }
        public abstract object Clone();

        public virtual int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public virtual string AppointmentType
        {
            get
            {
                return _appointmentType;
            }
            set
            {
                _appointmentType = value;
            }
        }

        /// <summary>
        /// Key that NorvavoAppointments stores entries under. Changing it after the entry is added
        /// does not move the dictionary entry.
        /// </summary>
        public virtual string UniqueID
        {
            get
            {
                return _uniqueId;
            }
            set
            {
                _uniqueId = value;
            }
        }

        public virtual bool RecurringAppointment
        {
            get
            {
                return _recurringAppointment;
            }
            set
            {
                _recurringAppointment = value;
            }
        }

        public virtual DateTime StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                _startDate = value;
            }
        }

        /// <summary>
        /// StartDate (local time) in UTC.
        /// </summary>
        public override DateTime StartDateTime
        {
            get
            {
                // ToUniversalTime treats a StartDate of Unspecified kind as local, and returns one
                // already of Utc kind unchanged, so the result depends on the Kind the setter was
                // given.
                return StartDate.ToUniversalTime();
            }
        }

        public virtual DateTime EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                _endDate = value;
            }
        }

        public virtual bool AllDayEvent
        {
            get
            {
                return _allDayEvent;
            }
            set
            {
                _allDayEvent = value;
            }
        }

        public virtual Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }

        public virtual bool Editable
        {
            get
            {
                return _editable;
            }
            set
            {
                _editable = value;
            }
        }

        public virtual bool HasNotes
        {
            get
            {
                return _hasNotes;
            }
            set
            {
                _hasNotes = value;
            }
        }

        public virtual object Tag
        {
            get
            {
                return _tag;
            }
            set
            {
                _tag = value;
            }
        }

        public virtual ResourceInfo Resource
        {
            get
            {
                return _resource;
            }
            set
            {
                _resource = value;
            }
        }

        /// <summary>
        /// Null means no eligibility status has been set for the entry.
        /// </summary>
        public EligibilityStatus? EligibilityStatus { get; set; }

        public string AppointmentStatusCode { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// The fields are protected so subclasses can read and write state without going through
        /// the virtual properties and any overrides of them.
        /// </summary>
        protected int _id;
        protected string _uniqueId;
        protected bool _recurringAppointment;
        protected DateTime _startDate;
        protected DateTime _endDate;
        protected bool _allDayEvent;
        protected Color _color;
        protected bool _editable;
        protected bool _hasNotes;
        protected object _tag;
        protected ResourceInfo _resource;
        protected string _appointmentType;

        #endregion

        /// <summary>
        /// Copies the shared state by plain assignment through the virtual setters, so any setter
        /// override in the target type runs. The copy keeps the same UniqueID, so
        /// NorvavoAppointments treats it as the same key, and AddAppointment ignores it while the
        /// source is still stored.
        /// </summary>
        protected virtual void Clone(NorvavoAppointmentBase a)
        {
            a.ID = this.ID;
            a.UniqueID = this.UniqueID;
            a.RecurringAppointment = this.RecurringAppointment;
            a.StartDate = this.StartDate;
            a.EndDate = this.EndDate;
            a.AllDayEvent = this.AllDayEvent;
            a.Color = this.Color;
            a.Editable = this.Editable;
            a.HasNotes = this.HasNotes;
            a.Tag = this.Tag;
            a.Resource = this.Resource;
            a.EligibilityStatus = this.EligibilityStatus;
            a.AppointmentStatusCode = this.AppointmentStatusCode;
        }
    }

    /// <summary>
    /// A named block of time. It reports its name and time range as display text and carries the
    /// service locations the block applies to.
    /// </summary>
    class NorvavoTimeblock : NorvavoAppointmentBase
    {
        #region Properties

        public String Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        
        public String Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public bool AllowAllServiceLocations
        {
            get
            {
                return _allowAllServiceLocations;
            }
            set
            {
                _allowAllServiceLocations = value;
            }
        }

        /// <summary>
        /// The list starts out empty, but the setter can replace it with any list, including null.
        /// </summary>
        public List<int> AllowedServiceLocations
        {
            get
            {
                return _allowedServiceLocations;
            }
            set
            {
                _allowedServiceLocations = value;
            }
        }

        public override string AppointmentText
        {
            get
            {
                return DisplayText(false);
            }
        }

        public override string AppointmentTextAbbreviated
        {
            get
            {
                return DisplayText(true);
            }
        }

        #endregion

        #region Fields

        private String _name;
        private String _description;
        private bool _allowAllServiceLocations;
        private List<int> _allowedServiceLocations = new List<int>();

        #endregion

        #region Methods

        public NorvavoTimeblock()
        {
        }

        /// <summary>
        /// The shared fields are copied first by the base Clone, and only Name is copied after
        /// that.
        /// </summary>
        public override object Clone()
        {
            NorvavoTimeblock a = new NorvavoTimeblock();
            Clone(a);

            a.Name = this.Name;

            return a;
        }
        
        /// <summary>
        /// Both forms use the same pattern and differ only in the separator. For a block named
        /// Lunch running 12:00 to 13:00 on an en-US culture, the abbreviated form is "Lunch, 12:00
        /// PM-1:00 PM" and the full form puts the time range on a second line. The "tt" designator
        /// follows the current culture, and a null name renders as nothing before the separator.
        /// </summary>
        private string DisplayText(bool abbreviated)
        {
            if (abbreviated)
            {
                return String.Format("{0}, {1}-{2}", _name, StartDate.ToString("h:mm tt"), EndDate.ToString("h:mm tt"));
            }
            else
            {
                return String.Format("{0}\n{1}-{2}", _name, StartDate.ToString("h:mm tt"), EndDate.ToString("h:mm tt"));
            }
        }

        #endregion
    }
}
