/*
 * Appointment for a patient, titled by patient name, with patient and case IDs and an encounter
 * template taken from its providers.
 */
namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments {
    internal class NorvavoPatientAppointment : NorvavoAppointment {
        private string _patientName;

        /// <summary>
        /// Only the first provider in dictionary enumeration order is checked: true when its
        /// template ID is above 0, false with no providers or with -1.
        /// </summary>
        public bool HasDefaultEncounterTemplate {
            get {
                bool has = false;
                foreach (var p in Providers.Values) {
                    has = p.DefaultEncounterTemplateID > 0;
                    break;
                }
                return has;
            }
        }

        /// <summary>
        /// First provider's template ID, or -1 when there are no providers, matching the value used
        /// for a missing template.
        /// </summary>
        public int DefaultEncounterTemplateID {
            get {
                int id = -1;
                foreach (var p in Providers.Values) {
                    id = p.DefaultEncounterTemplateID;
                    break;
                }
                return id;
            }
        }

        public string PatientName {
            get {
                return _patientName;
            }
            set {
                _patientName = value;
            }
        }

        public int PatientID {
            get;
            set;
        }

        public int? PatientCaseID {
            get;
            set;
        }

        /// <summary>
        /// The case's referral code; the batch eligibility check counts a case once only when it
        /// has one.
        /// </summary>
        public string ReferralCode {
            get;
            set;
        }

        public override string AppointmentText {
            get {
                return _patientName + DisplayText(false);
            }
        }

        public override string AppointmentTextAbbreviated {
            get {
                return _patientName + DisplayText(true);
            }
        }

        /// <summary>
        /// Base fields and dictionaries come from Clone(pa); only name and patient ID are copied
        /// here.
        /// </summary>
        public override object Clone() {
            var pa = new NorvavoPatientAppointment();
            Clone(pa);
            pa.PatientName = this.PatientName;
            pa.PatientID = this.PatientID;
            return pa;
        }
    }
}
