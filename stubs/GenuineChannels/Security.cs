// Stands in for Belikov.GenuineChannels.Security: the key store and the self-establishing symmetric key provider.
// The stand-in keeps the keys by name; the TCP channel it hands on to carries calls unencrypted.
using System.Collections;

namespace Belikov.GenuineChannels.Security
{
	public interface IKeyProvider
	{
	}

	public interface IKeyStore
	{
		void SetKey(string name, IKeyProvider keyProvider);
	}

	public class KeyStore : IKeyStore
	{
		private readonly Hashtable _keys = Hashtable.Synchronized(new Hashtable());

		public void SetKey(string name, IKeyProvider keyProvider)
		{
			_keys[name] = keyProvider;
		}
	}

	public class KeyProvider_SelfEstablishingSymmetric : IKeyProvider
	{
	}
}
