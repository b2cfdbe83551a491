namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// These values set the scope a preference is stored under. UserPractice = 4 covers one user
	/// within one practice.
	/// </summary>
	public enum PreferenceType
	{
		Machine = 0,
		User = 1,
		Practice = 2,
		Customer = 3,
		UserPractice = 4
	}
}
