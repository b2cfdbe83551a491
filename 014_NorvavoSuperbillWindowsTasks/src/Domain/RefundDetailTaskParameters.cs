/*
 * Keys for a refund detail task's practice, refund, editing flag, closing date and payment row.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// Summary description for RefundDetailTaskParameters.
	/// </summary>
	public class RefundDetailTaskParameters
	{
		public const string PracticeID = "PracticeID";
		public const string RefundID = "RefundID";
		public const string Editing = "Editing";
		public const string ClosingDate = "ClosingDate";
		public const string PaymentRow= "PaymentRow";
    }
}
