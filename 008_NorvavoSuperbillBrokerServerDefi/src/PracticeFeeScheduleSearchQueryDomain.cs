
namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// Enumerates a query for Fee Schedule groups
	/// </summary>
	public enum PracticeFeeScheduleSearchQueryDomain
	{
		/// <summary>
		/// All = 0 searches both the fee schedule name and its description.
		/// </summary>
		[EnumDescription("All fields")]
				All = 0,
		[EnumDescription("Name")]
				FeeName = 1,
		[EnumDescription("Description")]
				FeeDescription = 2
	}
}
