// Stand-in for Belikov.GenuineChannels' GenuineTcpChannel: hands every call on to .NET Remoting's TcpChannel.
using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization.Formatters;
using Belikov.GenuineChannels.ChannelHelpers;
using Belikov.GenuineChannels.TransportContext;
using Belikov.GenuineChannels.Utilities;

namespace Belikov.GenuineChannels.GenuineTcp
{
    /// <summary>
    /// A channel for URLs of its own scheme ("prefix" parameter, "gtcp" by default): "gtcp://host:port/object"
    /// is carried as "tcp://host:port/object". It also listens, so the other side can call back objects passed
    /// to it: on "port" when given (a server), else on a free port of 127.0.0.1 ("bindTo" and "machineName"
    /// change that). "InvocationTimeout" (ms) limits calls made without a security context of their own.
    /// </summary>
    public class GenuineTcpChannel : IChannelSender, IChannelReceiver
    {
        private readonly TcpChannel m_tcp;
        private readonly string m_name;
        private readonly string m_prefix;
        private readonly GenuineTransportContext m_context;

        public GenuineTcpChannel(IDictionary properties, IClientChannelSinkProvider clientSinkProvider, IServerChannelSinkProvider serverSinkProvider)
        {
            if (properties == null)
                properties = new Hashtable();
            m_prefix = properties["prefix"] as string ?? "gtcp";
            m_name = properties["name"] as string ?? m_prefix;
            m_context = new GenuineTransportContext(properties["InvocationTimeout"] == null ? 0 : Convert.ToInt32(properties["InvocationTimeout"]));

            Hashtable tcpProperties = new Hashtable();
            tcpProperties["name"] = m_name;
            tcpProperties["port"] = properties["port"] ?? 0;
            object bindTo = properties["bindTo"] ?? (properties["port"] == null ? "127.0.0.1" : null);
            if (bindTo != null)
                tcpProperties["bindTo"] = bindTo;
            if (properties["machineName"] != null)
                tcpProperties["machineName"] = properties["machineName"];

            if (clientSinkProvider == null)
                clientSinkProvider = new BinaryClientFormatterSinkProvider { Next = new ByteCountingSinkProvider(m_context.ConnectionManager) };
            if (serverSinkProvider == null)
                // objects passed by reference (event receivers) must be accepted
                serverSinkProvider = new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full };
            m_tcp = new TcpChannel(tcpProperties, clientSinkProvider, serverSinkProvider);
        }

        public ITransportContext ITransportContext
        {
            get { return m_context; }
        }

        public string ChannelName
        {
            get { return m_name; }
        }

        public int ChannelPriority
        {
            get { return m_tcp.ChannelPriority; }
        }

        /// <summary>
        /// Turns a URL of this channel's scheme into the TCP channel's form; null for any other scheme but tcp,
        /// which the channel data of objects passed by reference carry.
        /// </summary>
        internal string ToTcpUrl(string url)
        {
            if (url == null)
                return null;
            if (url.StartsWith(m_prefix + "://", StringComparison.OrdinalIgnoreCase))
                return "tcp" + url.Substring(m_prefix.Length);
            if (url.StartsWith("tcp://", StringComparison.OrdinalIgnoreCase))
                return url;
            return null;
        }

        public string Parse(string url, out string objectURI)
        {
            objectURI = null;
            if (ToTcpUrl(url) == null)
                return null;
            return GenuineUtility.Parse(url, out objectURI);
        }

        public IMessageSink CreateMessageSink(string url, object remoteChannelData, out string objectURI)
        {
            objectURI = null;
            if (url == null)
            {
                ChannelDataStore store = remoteChannelData as ChannelDataStore;
                if (store == null || store.ChannelUris == null)
                    return null;
                foreach (string channelUri in store.ChannelUris)
                    if (channelUri.StartsWith("tcp://", StringComparison.OrdinalIgnoreCase))
                    {
                        url = channelUri;
                        break;
                    }
            }
            string tcpUrl = ToTcpUrl(url);
            if (tcpUrl == null)
                return null;

            IMessageSink sink = m_tcp.CreateMessageSink(tcpUrl, remoteChannelData, out objectURI);
            if (sink == null)
                return null;
            string tail;
            return new GenuineClientSink(sink, m_context, GenuineUtility.Parse(url, out tail), ToTcpUrl);
        }

        public object ChannelData
        {
            get { return m_tcp.ChannelData; }
        }

        public string[] GetUrlsForUri(string objectURI)
        {
            return m_tcp.GetUrlsForUri(objectURI);
        }

        public void StartListening(object data)
        {
            m_tcp.StartListening(data);
        }

        public void StopListening(object data)
        {
            m_tcp.StopListening(data);
        }
    }
}
