namespace Norvavo.Superbill.Windows.Tasks.Domain
{
	/// <summary>
	/// Summary description for BillSummaryFields.
	/// </summary>
	public class BillSummaryFields
	{
		/// <summary>
		/// Column names for bill summary rows.
		/// </summary>
		public const string BillId = "BillID";
		public const string ClaimCount = "CLAIMCOUNT";
    }
}
