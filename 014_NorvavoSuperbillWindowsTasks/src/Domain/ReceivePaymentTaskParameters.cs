/*
 * Keys for a receive payment task. They cover identifiers, editing, dates, the payment type and
 * the possible sources of the payment, such as an ERA, an appointment or a clearinghouse response.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{

	/// <summary>
	/// Summary description for ReceivePaymentTaskParameters.
	/// </summary>
	public class ReceivePaymentTaskParameters
	{
        public const string PracticeID = "PracticeID";
        public const string PaymentID = "PaymentID";
        public const string Editing = "Editing";
        public const string ClosingDate = "ClosingDate";
        public const string BatchID = "BatchID";
        public const string PostingDate = "PostingDate";
        public const string PaymentTypeID = "PaymentTypeID";
		public const string FromERA = "FromERA";
		/// <summary>
		/// The stored key is FromPayment, so code must look it up through this constant and not by
		/// the member name.
		/// </summary>
		public const string FromAppointment = "FromPayment";
		public const string AppointmentID = "AppointmentID";
		public const string AppointmentStartDate = "AppointmentStartDate";
		public const string AppointmentIsRecurring = "AppointmentIsRecurring";
        /// <summary>
        /// Key for the clearinghouse response ID passed into the task.
        /// </summary>
        public const string ClearinghouseResponseID = "ClearinghouseResponseID"; 
	}
}
