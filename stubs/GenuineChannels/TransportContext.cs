// Stands in for Belikov.GenuineChannels' transport context interfaces: a channel gives out its context, which holds its key store.
using Belikov.GenuineChannels.Security;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels.TransportContext
{
	public interface ITransportContext
	{
		IKeyStore IKeyStore { get; }
	}
}

namespace Belikov.GenuineChannels.DotNetRemotingLayer
{
	public interface ITransportContextProvider
	{
		ITransportContext ITransportContext { get; }
	}
}
