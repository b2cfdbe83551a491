
namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// Enumerates a patient referral source query.
	/// </summary>
	public enum PatientReferralSource
	{
		/// <summary>
		/// All = 0 searches both the source name and its description.
		/// </summary>
		[EnumDescription("All fields")]
		All = 0,
		[EnumDescription("Referral Source")]
		SourceName = 1,
		[EnumDescription("Description")]
		SourceDescription = 2
	}
}
