// Stand-in for Belikov.GenuineChannels' transport context: the known hosts, keys and traffic totals of one channel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Belikov.GenuineChannels.Security;

namespace Belikov.GenuineChannels.TransportContext
{
    public interface ITransportContext
    {
        KnownHosts KnownHosts { get; }
        IKeyStore IKeyStore { get; }
        ConnectionManager ConnectionManager { get; }
    }

    internal class GenuineTransportContext : ITransportContext, ISetSecuritySession
    {
        private readonly KnownHosts m_knownHosts = new KnownHosts();
        private readonly KeyStore m_keyStore = new KeyStore();
        private readonly ConnectionManager m_connectionManager = new ConnectionManager();

        public GenuineTransportContext(int invocationTimeoutMs)
        {
            InvocationTimeout = invocationTimeoutMs > 0 ? TimeSpan.FromMilliseconds(invocationTimeoutMs) : TimeSpan.Zero;
        }

        /// <summary>Limit of calls made without a security context of their own; zero for none.</summary>
        public TimeSpan InvocationTimeout { get; private set; }

        public KnownHosts KnownHosts { get { return m_knownHosts; } }
        public IKeyStore IKeyStore { get { return m_keyStore; } }
        public ConnectionManager ConnectionManager { get { return m_connectionManager; } }

        /// <summary>The security context of calls made outside any SecurityContextKeeper.</summary>
        public SecuritySessionParameters SecuritySessionParameters { get; set; }
    }

    /// <summary>Bytes of the messages carried by the channel (calls it made and their answers).</summary>
    public class ConnectionManager
    {
        private long m_sent;
        private long m_received;

        public long BytesSent { get { return Interlocked.Read(ref m_sent); } }
        public long BytesReceived { get { return Interlocked.Read(ref m_received); } }

        internal void AddSent(long count) { Interlocked.Add(ref m_sent, count); }
        internal void AddReceived(long count) { Interlocked.Add(ref m_received, count); }
    }

    /// <summary>What the channel knows of a remote host ("scheme://host:port"); callers may attach their own values.</summary>
    public class HostInformation
    {
        private readonly Hashtable m_properties = Hashtable.Synchronized(new Hashtable());

        internal HostInformation(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; private set; }

        /// <summary>Set once a call to the host went through.</summary>
        internal bool Connected { get; set; }

        /// <summary>The connection held open to the host while it is connected, to notice when it goes away.</summary>
        internal System.Net.Sockets.TcpClient Watch { get; set; }

        public object this[string name]
        {
            get { return m_properties[name]; }
            set { m_properties[name] = value; }
        }
    }

    public class KnownHosts
    {
        private readonly Dictionary<string, HostInformation> m_hosts = new Dictionary<string, HostInformation>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The host's information, created on the first request.</summary>
        public HostInformation Get(string uri)
        {
            lock (m_hosts)
            {
                HostInformation host;
                if (!m_hosts.TryGetValue(uri, out host))
                    m_hosts[uri] = host = new HostInformation(uri);
                return host;
            }
        }

        /// <summary>
        /// Forgets the host: its attached values are dropped and the next call to it counts as a new connection.
        /// The TCP channel's pooled sockets close on their own when idle.
        /// </summary>
        public void ReleaseHostResources(HostInformation host, Exception reason)
        {
            lock (m_hosts)
            {
                HostInformation known;
                if (m_hosts.TryGetValue(host.Uri, out known) && known == host)
                    m_hosts.Remove(host.Uri);
            }
            host.Connected = false;
            System.Net.Sockets.TcpClient watch = host.Watch;
            host.Watch = null;
            if (watch != null)
                watch.Close();
        }
    }
}
