namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// These values set the scope a preference is stored under. UserOnPractice = 4 covers one user
	/// within one practice. Default is the machine scope; HTML to StringXml name the kind of value.
	/// </summary>
	public enum PreferenceType
	{
		Default = 0,
		User = 1,
		Practice = 2,
		Customer = 3,
		UserOnPractice = 4,
		HTML = 5,
		CmsLayout = 6,
		String = 7,
		StringXml = 8
	}
}
