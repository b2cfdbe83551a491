
/*
 * Selects which payment field a search matches against; labels differ from names, such as
 * PaymentNumber shown as Reference Number and BatchID as Batch Number.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// A domain for a Payment query.
	/// </summary>
	public enum PaymentSearchQueryDomain
	{
		[EnumDescription("All fields")] All = 0,
		[EnumDescription("Payment ID")] PaymentID = 1,
		[EnumDescription("Reference Number")] PaymentNumber = 2,
		[EnumDescription("Batch Number")] BatchID = 3,
		[EnumDescription("Post Date")] PostingDate = 4,
		[EnumDescription("Adj Date")] AdjudicationDate = 5,
		[EnumDescription("Payer ID")] PayerID = 6,
		[EnumDescription("Payer Name")] PayerName = 7,
		[EnumDescription("Payment Category")] PaymentCategoryName = 8,
		[EnumDescription("Payers for Claim ID")] ClaimPayerID = 9,
		/// <summary>
		/// Id through None, values 10 to 13, carry no label.
		/// </summary>
		Id = 10,
		Payment = 11,
		ApplyToClaim = 12,
		None = 13
	}
}
