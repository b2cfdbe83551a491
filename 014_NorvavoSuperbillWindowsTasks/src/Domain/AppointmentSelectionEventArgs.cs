using System;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// This object is used to pass data from the selector to the object that requested the selector.  It contains the information of the appointment.
	/// </summary>
	public class AppointmentSelectionEventArgs : EventArgs
	{
		/// <summary>
		/// The appointment ID of the selected appointment in the appointment selector form.
		/// </summary>
		public int AppointmentID;

		/// <summary>
		/// The start time and date of the selected appointment in the appointment selector.
		/// </summary>
		public DateTime StartDate = DateTime.MinValue;

		/// <summary>
		/// The end date and time of the selected appointment in the appointment selector.
		/// </summary>
		public DateTime EndDate = DateTime.MinValue;

		/// <summary>
		/// Determines if the selected appointment in the appointment selector is recurring.
		/// </summary>
		public bool IsRecurring;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public AppointmentSelectionEventArgs()
		{

		}

		/// <summary>
		/// Constructor that stots the Appointment ID, Appointment start date, appointment end date and the recurring flag.
		/// </summary>
		/// <param name="appointmentID"></param>
		/// <param name="startDate"></param>
		/// <param name="endDate"></param>
		/// <param name="isRecurring"></param>
		public AppointmentSelectionEventArgs(int appointmentID, DateTime startDate, DateTime endDate, bool isRecurring)
		{
			// No check that EndDate follows StartDate; values are stored as passed.
			AppointmentID = appointmentID;
			StartDate = startDate;
			EndDate = endDate;
			// The default constructor leaves both dates at MinValue and AppointmentID at zero,
			// which readers should treat as no selection.
			IsRecurring = isRecurring;
		}
	}
}
