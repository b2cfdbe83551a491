// Stands in for the Infragistics.Win.UltraWinSchedule event argument types and handlers that the calendar handles.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinSchedule
{
    public class AppointmentEventArgs : EventArgs
    {
        public AppointmentEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
    }

    public class CancelableAppointmentEventArgs : CancelEventArgs
    {
        public CancelableAppointmentEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
    }

    public class CancelableAppointmentsEventArgs : CancelEventArgs
    {
        public CancelableAppointmentsEventArgs(Appointment[] appointments) { Appointments = appointments; }
        public Appointment[] Appointments { get; private set; }
    }

    public class AfterAppointmentsMovedEventArgs : EventArgs
    {
        public AfterAppointmentsMovedEventArgs(Appointment[] appointments) { Appointments = appointments; }
        public Appointment[] Appointments { get; private set; }
    }

    /// <summary>
    /// DisplayPromptMsg starts true: the view then asks before it deletes.
    /// </summary>
    public class BeforeAppointmentsDeletedEventArgs : CancelableAppointmentsEventArgs
    {
        public BeforeAppointmentsDeletedEventArgs(Appointment[] appointments) : base(appointments) { DisplayPromptMsg = true; }
        public bool DisplayPromptMsg { get; set; }
    }

    public class BeforeAppointmentToolTipDisplayedEventArgs : CancelableAppointmentEventArgs
    {
        public BeforeAppointmentToolTipDisplayedEventArgs(Appointment appointment) : base(appointment) { }
    }

    public class DisplayAppointmentDialogEventArgs : CancelEventArgs
    {
        public DisplayAppointmentDialogEventArgs(Appointment appointment, bool isExistingAppointment)
        {
            Appointment = appointment;
            IsExistingAppointment = isExistingAppointment;
        }

        public Appointment Appointment { get; private set; }
        public bool IsExistingAppointment { get; private set; }
    }

    public class AfterScrollEventArgs : EventArgs { }

    public delegate void AfterAppointmentResizedEventHandler(object sender, AppointmentEventArgs e);
    public delegate void AfterAppointmentsMovedEventHandler(object sender, AfterAppointmentsMovedEventArgs e);
    public delegate void BeforeAppointmentEditedEventHandler(object sender, CancelableAppointmentEventArgs e);
    public delegate void BeforeAppointmentsMovedEventHandler(object sender, CancelableAppointmentsEventArgs e);
    public delegate void BeforeAppointmentsDeletedEventHandler(object sender, BeforeAppointmentsDeletedEventArgs e);
    public delegate void BeforeAppointmentToolTipDisplayedEventHandler(object sender, BeforeAppointmentToolTipDisplayedEventArgs e);
    public delegate void DisplayAppointmentDialogEventHandler(object sender, DisplayAppointmentDialogEventArgs e);
    public delegate void AfterScrollEventHandler(object sender, AfterScrollEventArgs e);
}
