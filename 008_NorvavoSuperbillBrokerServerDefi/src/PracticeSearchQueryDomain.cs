
/*
 * Selects which practice field a search matches against; PracticeEdition is labeled Subscription.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// A domain for a Practice query.
	/// </summary>
	public enum PracticeSearchQueryDomain
	{
		[EnumDescription("All fields")] All = 0,

		[EnumDescription("Name")] PracticeName = 1,

		[EnumDescription("Address")] PracticeAddress = 2,

		[EnumDescription("Phone")] PracticePhone = 3,

		[EnumDescription("Subscription")] PracticeEdition = 4,

		[EnumDescription("Active")] PracticeActive = 5,
		/// <summary>
		/// Name, 6, has no label and differs from PracticeName, 1.
		/// </summary>
		Name = 6
	}
}
