/*
 * Mirrors app appointments into an Infragistics calendar's appointment collection, linking each
 * pair through their Tag properties. The base collection's add, remove and clear hooks change the
 * calendar list first. Copying pairs the duplicate with a newly built calendar entry, and syncing
 * rewrites the existing entry in place. Every copy sets subject, flags, bar color, a status tint
 * when that feature is on, a stitched icon strip and the owner found by the resource key.
 */
using System;
using System.Drawing;
using Norvavo.Superbill.Windows.Tasks.Data;
using Norvavo.Superbill.Windows.Tasks.Practice;
using Norvavo.Superbill.Windows.Tasks.Properties;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments {
    internal class InfragisticsAppointments : NorvavoAppointments {
        private UltraCalendarInfo _info;
        /// <summary>
        /// When false, every bar is drawn white; it is read at copy time, so a change only shows on
        /// appointments copied or synced afterwards.
        /// </summary>
        private bool _showAppointmentColor = true;

        public InfragisticsAppointments(INorvavoAppointmentFactory factory, UltraCalendarInfo info)
            : base(factory) {
            _info = info;
        }

        public bool ShowAppointmentColor {
            get {
                return _showAppointmentColor;
            }
            set {
                _showAppointmentColor = value;
            }
        }

        /// <summary>
        /// The base copy gets its own freshly built calendar entry; the Tag assignment repeats what
        /// the copy helper already set.
        /// </summary>
        public override NorvavoAppointmentBase CopyAppointment(NorvavoAppointmentBase appointment) {
            var a = base.CopyAppointment(appointment);
            a.Tag = CopyAppointmentToInfragistics(a);
            return a;
        }

        /// <summary>
        /// Relies on Tag already holding the paired calendar appointment, as set when it was added
        /// or copied; any other Tag value fails the cast.
        /// </summary>
        public override void SyncAppointment(NorvavoAppointmentBase appointment) {
            CopyAppointmentToInfragistics(appointment, (Appointment)appointment.Tag);
        }

        protected override void BeforeRemoveAppointment(NorvavoAppointmentBase appointment) {
            _info.Appointments.Remove((Appointment)appointment.Tag);
        }

        protected override void BeforeAddAppointment(NorvavoAppointmentBase appointment) {
            AddInfragisticsAppointment(appointment);
        }

        protected override void BeforeClearAppointments() {
            _info.Appointments.Clear();
        }

        private void AddInfragisticsAppointment(NorvavoAppointmentBase appointment) {
            var i = CopyAppointmentToInfragistics(appointment);
            _info.Appointments.Add(i);
        }

        private Appointment CopyAppointmentToInfragistics(NorvavoAppointmentBase norvavo, Appointment infragistics) {
            infragistics.Subject = norvavo.AppointmentText;
            infragistics.AllDayEvent = norvavo.AllDayEvent;
            infragistics.Locked = norvavo.Editable;

            infragistics.Appearance.ImageHAlign = HAlign.Right;
            infragistics.BarColor = _showAppointmentColor ? norvavo.Color : Color.White;

            // Tint is chosen by status code only while the status feature is on; unlisted codes,
            // null included, leave BackColor as it was, so a synced entry keeps any earlier tint.
            if (PracticeController.CalendarAppointmentStatusFeatureEnabled) {
                switch (norvavo.AppointmentStatusCode) {
                    case "S":
                    case "C":
                    case "T":
                        infragistics.Appearance.BackColor = Color.White;
                        break;
                    case "N":                        
                    case "R":
                        infragistics.Appearance.BackColor = Color.FromArgb(255, 215, 204);
                        break;
                    case "I":
                        infragistics.Appearance.BackColor = Color.FromArgb(229, 249, 209);
                        break;
                    case "O":
                    case "E":
                        infragistics.Appearance.BackColor = Color.FromArgb(204, 204, 204);
                        break;
                }
            }

            var notesImage = norvavo.HasNotes ? Resources.Notes : null;
            // Only code T, which the display text words as Tentative, adds the tentative icon.
            var tentativeImage = norvavo.AppointmentStatusCode == "T" ? Resources.TentativeAppointment : null;
            Bitmap eligImage;

            // Null and MultipleStatus show no eligibility icon; any other value, such as an
            // integer cast from data that matches no named status, throws.
            switch (norvavo.EligibilityStatus) {
                case EligibilityStatus.Eligible:
                    eligImage = Resources.Eligibility_Eligible;
                    break;

                case EligibilityStatus.Ineligible:
                    eligImage = Resources.Eligibility_Ineligible;
                    break;

                case EligibilityStatus.Unknown:
                    eligImage = Resources.Eligibility_Unknown;
                    break;
                case EligibilityStatus.SelfPay:
                    eligImage = Resources.Eligibility_SelfPay;
                    break;
                case EligibilityStatus.MultipleStatus:
                    eligImage = null;
                    break;
                case null:
                    eligImage = null;
                    break;
                default:
                    throw new NotImplementedException("Unexpected EligibilityStatus: " + norvavo.EligibilityStatus);
            }

            // The argument order sets the left-to-right icon order: notes, eligibility, tentative.
            Bitmap imageCombo = StitchImages(notesImage, eligImage, tentativeImage);

            if (imageCombo != null) {
                infragistics.Appearance.Image = imageCombo;
            }

            // This two-way link is what SyncAppointment and BeforeRemoveAppointment use to find
            // the calendar entry from the app appointment.
            norvavo.Tag = infragistics;
            infragistics.Tag = norvavo;
            
            infragistics.Owner = _info.Owners[norvavo.Resource.Key];
            return infragistics;
        }

        /// <summary>
        /// Packs the non-null icons left to right at 12-pixel steps and returns null when there are
        /// none, so the caller leaves Image alone. Example: notes and tentative give a 36-by-12
        /// bitmap with icons at x=0 and x=12, plus one spare slot.
        /// </summary>
        private Bitmap StitchImages(params Bitmap[] images) {
            var clean = new System.Collections.Generic.List<Bitmap>();
            foreach (var b in images) 
                if (b != null) 
                    clean.Add(b);

            images = clean.ToArray();
            if (images.Length == 0)
                return null;

            const int ImageIconWidth = 12;
            int height = ImageIconWidth;
            int width = (images.Length * ImageIconWidth) + ImageIconWidth;

            var bmp = new Bitmap(width, height);

            Graphics g = Graphics.FromImage(bmp);
            int lastPaintedImage = 0;
            for (int i = 0; i < images.Length; i++) {
                if (images[i] != null) {
                    g.DrawImage(images[i], lastPaintedImage, 0);
                    lastPaintedImage += ImageIconWidth;
                }
            }

            return bmp;
        }

        /// <summary>
        /// Builds a new calendar entry with the appointment's start and end, then fills it through
        /// the two-argument overload.
        /// </summary>
        private Appointment CopyAppointmentToInfragistics(NorvavoAppointmentBase appointment) {
            return CopyAppointmentToInfragistics(appointment, new Appointment(appointment.StartDate, appointment.EndDate));
        }
    }
}
