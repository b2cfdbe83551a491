namespace Norvavo.Superbill.BrokerServer.Definition
{
	/// <summary>
	/// RemoteCached = 2 keeps remote storage as the source and also caches a local copy.
	/// </summary>
	public enum PreferenceStorageType
	{
		Local = 0,
		Remote = 1,
		RemoteCached = 2,
		PracticeSetting = 3
	}
}
