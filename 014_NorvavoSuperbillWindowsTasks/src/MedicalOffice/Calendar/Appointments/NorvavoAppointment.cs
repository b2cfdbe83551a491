/*
 * Shared base for patient and subject appointments, adding confirmation status, providers keyed by
 * ID, practice resources, service location and primary reason. Subclasses prefix their own name or
 * subject to the text built by DisplayText. They rely on Clone(a) to copy these fields before
 * copying their own.
 */
using System.Collections.Generic;
using Norvavo.Superbill.Windows.Tasks.Practice;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments {
    internal abstract class NorvavoAppointment : NorvavoAppointmentBase {
        private string _confirmationStatusCode;
        /// <summary>
        /// Keys are provider IDs from the data, so one provider appears at most once; the factory's
        /// Add calls throw on a repeated ID.
        /// </summary>
        private Dictionary<int, AppointmentProvider> _providers = new Dictionary<int, AppointmentProvider>();
        private Dictionary<int, string> _practiceResources = new Dictionary<int, string>();
        private int _serviceLocationID;
        private string _primaryReason;

        public string ConfirmationStatusCode {
            get {
                return _confirmationStatusCode;
            }
            set {
                _confirmationStatusCode = value;
            }
        }

        public Dictionary<int, AppointmentProvider> Providers {
            get {
                return _providers;
            }
            set {
                _providers = value;
            }
        }

        public Dictionary<int, string> PracticeResources {
            get {
                return _practiceResources;
            }
            set {
                _practiceResources = value;
            }
        }

        public int ServiceLocationID {
            get {
                return _serviceLocationID;
            }
            set {
                _serviceLocationID = value;
            }
        }

        public string PrimaryReason {
            get {
                return _primaryReason;
            }
            set {
                _primaryReason = value;
            }
        }

        /// <summary>
        /// Precondition: a must be a NorvavoAppointment, or the first assignment throws.
        /// Dictionaries are rebuilt rather than shared, so adding a provider to the clone leaves
        /// the source unchanged; the base fields are copied last.
        /// </summary>
        protected override void Clone(NorvavoAppointmentBase a) {
            var k = a as NorvavoAppointment;
            k.ConfirmationStatusCode = this.ConfirmationStatusCode;
            k.Providers = this.Copy(this.Providers);
            k.PracticeResources = this.Copy(this.PracticeResources);
            k.PrimaryReason = this.PrimaryReason;
            base.Clone(a);
        }

        /// <summary>
        /// Abbreviated text is one line, e.g. ", 9:00 AM-9:30 AM". Full text puts the times, a
        /// non-empty reason, each provider name and, when the status feature is on, the status word
        /// on separate lines.
        /// </summary>
        protected string DisplayText(bool abbreviated) {
            string text = "";
            if (abbreviated) {
                text = string.Format(", {0}-{1}", StartDate.ToString("h:mm tt"), EndDate.ToString("h:mm tt"));
            }
            else {
                text = string.Format("\n{0}-{1}", StartDate.ToString("h:mm tt"), EndDate.ToString("h:mm tt"));

                // PrimaryReason must be non-null here; the factory fills it with Convert.ToString,
                // which yields an empty string for a null column.
                if (_primaryReason.Length > 0)
                    text += "\n" + _primaryReason;

                foreach (AppointmentProvider p in Providers.Values) {
                        text += "\n" + p.ProviderName;
                }

                if (PracticeController.CalendarAppointmentStatusFeatureEnabled)
                {
                    // An unknown or null code gives an empty word, leaving a blank last line.
                    text += "\n" + GetAppointmentStatus(this.ConfirmationStatusCode);
                }                                
            }
            return text;
        }

        private string GetAppointmentStatus(string appointmentStatus)
        {
            string status = string.Empty;

            switch (appointmentStatus)
            {
                case "S":
                    status = "Scheduled";
                    break;
                case "C":
                    status = "Confirmed";
                    break;
                case "T":
                    status = "Tentative";
                    break;
                case "N":
                    status = "No-show";
                    break;
                case "R":
                    status = "Rescheduled";
                    break;
                case "I":
                    status = "Check-in";
                    break;
                case "O":
                    status = "Check-out";
                    break;
                case "E":
                    status = "Seen";
                    break;
                default:
                    status = "";
                    break;
            }
            return status;
        }

        /// <summary>
        /// Shallow copy: the values are structs or strings, so the new dictionary shares nothing
        /// mutable with the source.
        /// </summary>
        private Dictionary<int, TValue> Copy<TValue>(Dictionary<int, TValue> source) {
            Dictionary<int, TValue> d = new Dictionary<int, TValue>();
            foreach (var kvp in source) {
            	d.Add(kvp.Key, kvp.Value);
            }
            return d;
        }
    }
}
