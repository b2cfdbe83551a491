// Stands in for Belikov.GenuineChannels' "gtcp" client channel: maps gtcp:// URLs to tcp:// and hands each call on to
// .NET remoting's own TcpClientChannel; a call that cannot reach the server fails with OperationException. Objects
// the client hands to the server (a broadcast receiver) are reached back through a TCP server channel on loopback.
// Declared in a remoting configuration file as
// <channel type="Belikov.GenuineChannels.GenuineTcp.GTcpClientChannel, GenuineChannels" />
using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization.Formatters;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.Security;
using Belikov.GenuineChannels.TransportContext;

namespace Belikov.GenuineChannels.GenuineTcp
{
	public class GTcpClientChannel : IChannelSender, IChannelReceiver, ITransportContextProvider, ITransportContext
	{
		private const string _SCHEME = "gtcp://";

		private readonly TcpClientChannel _tcpChannel;
		private readonly TcpServerChannel _callbacks;
		private readonly string _name = "gtcp";
		private readonly IKeyStore _keyStore = new KeyStore();

		public GTcpClientChannel(IDictionary properties, IClientChannelSinkProvider sinkProvider, IServerChannelSinkProvider serverSinkProvider)
		{
			if (properties != null && properties["name"] != null)
				_name = (string)properties["name"];
			// The transport failures are turned into OperationException just above the TCP transport sink.
			IClientChannelSinkProvider provider = sinkProvider ?? new BinaryClientFormatterSinkProvider();
			IClientChannelSinkProvider last = provider;
			while (last.Next != null)
				last = last.Next;
			last.Next = new OperationSinkProvider();
			_tcpChannel = new TcpClientChannel(properties ?? new Hashtable(), provider);
			// gtcp calls back over the client's own connection; here the client's objects listen on a free loopback port.
			var callbacks = new Hashtable { { "name", _name + "-callbacks" }, { "port", 0 }, { "bindTo", "127.0.0.1" }, { "machineName", "127.0.0.1" } };
			_callbacks = new TcpServerChannel(callbacks, serverSinkProvider ?? new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
		}

		public object ChannelData { get { return _callbacks.ChannelData; } }

		public string[] GetUrlsForUri(string objectURI)
		{
			return _callbacks.GetUrlsForUri(objectURI);
		}

		public void StartListening(object data)
		{
			_callbacks.StartListening(data);
		}

		public void StopListening(object data)
		{
			_callbacks.StopListening(data);
		}

		public string ChannelName { get { return _name; } }

		public int ChannelPriority { get { return 1; } }

		public ITransportContext ITransportContext { get { return this; } }

		public IKeyStore IKeyStore { get { return _keyStore; } }

		public string Parse(string url, out string objectURI)
		{
			objectURI = null;
			if (!IsGenuineUrl(url))
				return null;
			return _tcpChannel.Parse(ToTcpUrl(url), out objectURI);
		}

		public IMessageSink CreateMessageSink(string url, object remoteChannelData, out string objectURI)
		{
			objectURI = null;
			if (url != null && !IsGenuineUrl(url))
				return null;
			IMessageSink sink = _tcpChannel.CreateMessageSink(url == null ? null : ToTcpUrl(url), remoteChannelData, out objectURI);
			return sink == null ? null : new UriMappingSink(sink);
		}

		private static bool IsGenuineUrl(string url)
		{
			return url.StartsWith(_SCHEME, StringComparison.OrdinalIgnoreCase);
		}

		private static string ToTcpUrl(string url)
		{
			return "tcp://" + url.Substring(_SCHEME.Length);
		}

		/// <summary>
		/// Gives the call the tcp:// address the server knows it by.
		/// </summary>
		private class UriMappingSink : IMessageSink
		{
			private readonly IMessageSink _next;

			public UriMappingSink(IMessageSink next)
			{
				_next = next;
			}

			public IMessageSink NextSink { get { return _next; } }

			public IMessage SyncProcessMessage(IMessage msg)
			{
				MapUri(msg);
				return _next.SyncProcessMessage(msg);
			}

			public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
			{
				MapUri(msg);
				return _next.AsyncProcessMessage(msg, replySink);
			}

			private static void MapUri(IMessage msg)
			{
				string uri = msg.Properties["__Uri"] as string;
				if (uri != null && IsGenuineUrl(uri))
					msg.Properties["__Uri"] = ToTcpUrl(uri);
			}
		}

		private class OperationSinkProvider : IClientChannelSinkProvider
		{
			public IClientChannelSinkProvider Next { get; set; }

			public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
			{
				return new OperationSink(Next.CreateSink(channel, url, remoteChannelData));
			}
		}

		/// <summary>
		/// Reports a server that cannot be reached, or a connection lost during a call, as OperationException.
		/// </summary>
		private class OperationSink : IClientChannelSink
		{
			private readonly IClientChannelSink _next;

			public OperationSink(IClientChannelSink next)
			{
				_next = next;
			}

			public IDictionary Properties { get { return _next.Properties; } }

			public IClientChannelSink NextChannelSink { get { return _next; } }

			public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream,
				out ITransportHeaders responseHeaders, out Stream responseStream)
			{
				try
				{
					_next.ProcessMessage(msg, requestHeaders, requestStream, out responseHeaders, out responseStream);
				}
				catch (Exception e) when (e is RemotingException || e is SocketException || e is IOException)
				{
					throw new OperationException(e.Message, e);
				}
			}

			public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream)
			{
				_next.AsyncProcessRequest(sinkStack, msg, headers, stream);
			}

			public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream)
			{
				sinkStack.AsyncProcessResponse(headers, stream);
			}

			public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
			{
				return _next.GetRequestStream(msg, headers);
			}
		}
	}
}
