/*
 * Keys under which a capitated account detail task's inputs are stored and read, so that callers
 * and the task look up the same names.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{


	/// <summary>
	/// Summary description for CapitatedAccountDetailTaskParameters.
	/// </summary>
	public class CapitatedAccountDetailTaskParameters
	{
		public const string PracticeID = "PracticeID";
		public const string CapitatedAccountID = "CapitatedAccountID";
		public const string Editing = "Editing";
		public const string ClosingDate = "ClosingDate";
        public const string PaymentRow = "PaymentRow";
    }
}
