/*
 * Non-patient appointment whose calendar text starts with a free-text subject read from the
 * Subject column.
 */
namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments {
    internal class NorvavoSubjectAppointment : NorvavoAppointment {
        private string _subject;

        public string Subject {
            get {
                return _subject;
            }
            set {
                _subject = value;
            }
        }

        /// <summary>
        /// Subject, then the times, reason, providers and status on following lines.
        /// </summary>
        public override string AppointmentText {
            get {
                return _subject + DisplayText(false);
            }
        }

        public override string AppointmentTextAbbreviated {
            get {
                return _subject + DisplayText(true);
            }
        }

        /// <summary>
        /// Clone(sa) copies the shared fields and dictionaries before the subject is set.
        /// </summary>
        public override object Clone() {
            var sa = new NorvavoSubjectAppointment();
            Clone(sa);
            sa.Subject = this.Subject;
            return sa;
        }
    }
}
