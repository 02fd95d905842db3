/*
 * Sets up two Genuine TCP remoting channels, a plain one and a secure one with the same settings,
 * and tracks which CPdaServer objects share one remote host. AddUser stamps each remote host with
 * a GUID the first time a server connects through it and files the server under that GUID.
 * RemoveUser drops the server and, once the last server for that GUID is gone, releases the host's
 * resources. The global channel event handler, attached in the static constructor, reacts to
 * HostFailed by disconnecting every server filed under the failed host's GUID. After the static
 * constructor creates the user table, it is read and changed only under m_lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Exceptions;
using Belikov.GenuineChannels.Parameters;
using Belikov.GenuineChannels.GenuineTcp;
using Belikov.GenuineChannels.Logbook;
using Belikov.GenuineChannels.Connection;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.TransportContext;
using Belikov.GenuineChannels.Security;
using Belikov.GenuineChannels.Utilities;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Messaging;

using qualelia;
using Microsoft.Win32;
using qualelia.Logging;

namespace qualelia.Client
{
    static class GenuineHelper
    {
        /// <summary>
        /// Guards m_UserLists; AddUser, RemoveUser and DisconnectGuid each hold it for their whole
        /// body.
        /// </summary>
        static private object m_lock;
        /// <summary>
        /// Maps a host GUID to every CPdaServer using that remote host. The same GUID is stored as
        /// the "Guid" property of the host's HostInformation, which is how channel events find the
        /// list again.
        /// </summary>
        static private Dictionary<Guid, List<CPdaServer>> m_UserLists;
        static private bool m_Initialized;
        /// <summary>
        /// Both channel fields stay null until InitGenuineChannel runs; ConnectionStatistics relies
        /// on that to report that no data is available.
        /// </summary>
        static private GenuineTcpChannel m_normalChannel;
        static private GenuineTcpChannel m_secureChannel;
        static public readonly TimeSpan RemoteCallTimeout = TimeSpan.FromSeconds(60);
        /// <summary>
        /// Callers pass the server and a remote proxy reached through it. If the host has no "Guid"
        /// yet, the server's own HostGuid becomes the host's key and starts a fresh one-entry list,
        /// replacing any list already stored under that GUID. If the host already carries a GUID,
        /// the server adopts it, so every later server on that host joins the first server's list.
        /// </summary>
        static public void AddUser(CPdaServer cPdaServer, MarshalByRefObject mbo)
        {
            lock (m_lock)
            {
                ITransportContext itc;
                HostInformation host;
                // host is null when the proxy's host can't be found; then no GUID is stored on it,
                // but the server still gets a list under its own HostGuid.
                GetHostInfo(mbo, out itc, out host);
                object guid = null;
                if (host != null)
                    guid = host["Guid"];
                if (guid == null)
                {
                    if (host != null)
                        host["Guid"] = cPdaServer.HostGuid;

                    List<CPdaServer> userList = new List<CPdaServer>();
                    userList.Add(cPdaServer);
                    m_UserLists[cPdaServer.HostGuid] = userList;
                }
                else
                {
                    // Overwriting HostGuid matters because RemoveUser later looks the list up by
                    // this value.
                    cPdaServer.HostGuid = (Guid)guid;
                    // A GUID found on the host whose list was removed gets a new list.
                    List<CPdaServer> userList;
                    if (!m_UserLists.TryGetValue(cPdaServer.HostGuid, out userList))
                    {
                        userList = new List<CPdaServer>();
                        m_UserLists[cPdaServer.HostGuid] = userList;
                    }
                    userList.Add(cPdaServer);
                }
                qualeliaLogger.DebugFormat("Server {0} added to list with GUID {1}", cPdaServer.HostGuid,
                    cPdaServer.HostGuid);
            }
        }

        //retrieve host information in a safe way, even when not connected
        static private void GetHostInfo(MarshalByRefObject mbo, out ITransportContext itc, out HostInformation host)
        {
            // get the host's properties
            host = GenuineUtility.FetchHostInformationFromMbr(mbo);
            // The direct lookup from the proxy is tried first; when it finds a host, the transport
            // context also comes from the proxy.
            if (host != null)
            {
                itc = GenuineUtility.FetchTransportContextFromMbr(mbo);
                return;
            }

            // no hostInfo available, try to get it from the URL and the SecureChannel or NormalChannel
            string uri;
            // Fallback path: read the channel URI from the proxy and look the host up by that URI.
            // When uri is null, itc keeps what this call returned and host stays null.
            GenuineUtility.FetchChannelUriFromMbr(mbo, out uri, out itc);

            if (uri != null)
            {
                // The fallback searches the secure channel's known hosts, so InitGenuineChannel
                // must have set m_secureChannel before this path runs, otherwise this line throws
                // NullReferenceException.
                itc = m_secureChannel.ITransportContext;
                string tail;
                host = itc.KnownHosts.Get(GenuineUtility.Parse(uri, out tail));
            }
        }

        /// <summary>
        /// Takes the server out of its GUID's list. If other servers remain, it returns at once and
        /// the host stays connected. Otherwise the list is deleted and, when a proxy is given, the
        /// host's resources are released with a "Manual client disconnect" exception as the reason.
        /// </summary>
        static public void RemoveUser(CPdaServer cPdaServer, MarshalByRefObject mbo, bool force)
        {
            lock (m_lock)
            {
                List<CPdaServer> userList;
                // When the GUID has no list, TryGetValue leaves userList null, so the list removal
                // below is skipped, but host resources are still released when mbo is given.
                if (m_UserLists.TryGetValue(cPdaServer.HostGuid, out userList))
                {
                    qualeliaLogger.DebugFormat("Removing server {0} from list with GUID {1}", cPdaServer.HostGuid,
                        cPdaServer.HostGuid);
                    userList.Remove(cPdaServer);
                    // Example: two servers share a host; removing the first leaves Count 1 and
                    // returns here, removing the second leaves 0 and falls through to the cleanup.
                    if (userList.Count > 0)
                        return;
                }

                if (userList != null)
                {
                    qualeliaLogger.DebugFormat("Removing list with GUID {0}", cPdaServer.HostGuid);
                    m_UserLists.Remove(cPdaServer.HostGuid);
                }

                if (mbo != null)
                {
                    // Failures while releasing are logged and swallowed, so this cleanup never
                    // throws out of RemoveUser.
                    try
                    {
                        ITransportContext itc;
                        HostInformation host;
                        GetHostInfo(mbo, out itc, out host);
                        if (host != null && itc != null)
                        {
                            itc.KnownHosts.ReleaseHostResources(host, new Exception("Manual client disconnect"));
                            qualeliaLogger.DebugFormat("Released host resources for host {0}", cPdaServer.HostGuid);
                        }
                    }
                    catch (Exception ex)
                    {
                        qualeliaLogger.DebugFormat("Error releasing host resources for host {0}: {1}",
                            cPdaServer.HostGuid, ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Registers both channels once per process; later calls stop at the m_Initialized check.
        /// The check and the final set are not under m_lock, so callers must not run this
        /// concurrently.
        /// </summary>
        static public void InitGenuineChannel()
        {
            if (m_Initialized)
                return;

            // These thread pool settings are global to the channel library and are set before any
            // channel is created.
            GenuineThreadPool.GenuineThreadPoolStrategy = GenuineThreadPoolStrategy.Optimal;
            GenuineThreadPool.UnsafeQueuing = true;

            Hashtable htTcpParameters = new Hashtable();
            // InvocationTimeout 60000 ms equals the 60 seconds of RemoteCallTimeout;
            // ConnectTimeout 20000 ms gives 20 seconds to connect.
            htTcpParameters["InvocationTimeout"] = 60000;
            htTcpParameters["ReconnectionTries"] = 0;
            htTcpParameters["ConnectTimeout"] = 20000;
            htTcpParameters["MaxContentSize"] = 20000000;
            htTcpParameters["MaxTotalSize"] = 20000000;
            htTcpParameters["MaxQueuedItems"] = 100;

            htTcpParameters["NoSizeChecking"] = true;
            htTcpParameters["TcpReadRequestBeforeProcessing"] = false;
            htTcpParameters["TcpDisableNagling"] = true;
            htTcpParameters["TcpDualSocketMode"] = false;
            // Specifies the time interval in milliseconds. The channel will close a connection to a non-responding client after twice that interval.
            htTcpParameters["CloseNamedConnectionAfterInactivity"] = 120000;
            // The names keep the two channels apart, since ChannelServices refuses to register a
            // second channel under a name already registered.
            htTcpParameters["name"] = "RemoteChannel";

            GenuineTcpChannel remoteTCPChannel = new GenuineTcpChannel(htTcpParameters, null, null);
            ChannelServices.RegisterChannel(remoteTCPChannel, false);
            m_normalChannel = remoteTCPChannel;

            // The secure channel copies every TCP setting and overrides only its name and its
            // "gstcp" URI prefix, so the two channels differ by scheme.
            Hashtable secureTcpParameters = new Hashtable(htTcpParameters);
            secureTcpParameters["name"] = "SecureRemoteChanel";
            secureTcpParameters["prefix"] = "gstcp";

            GenuineTcpChannel secureTCPChannel = new GenuineTcpChannel(secureTcpParameters, null, null);
            ChannelServices.RegisterChannel(secureTCPChannel, false);
            m_secureChannel = secureTCPChannel;

            // Register keys
            m_secureChannel.ITransportContext.IKeyStore.SetKey(PdaCommDefaultSettings.SecureChannelName, new KeyProvider_SelfEstablishingSymmetric());
            ((ISetSecuritySession)(m_secureChannel.ITransportContext)).SecuritySessionParameters = new SecuritySessionParameters(PdaCommDefaultSettings.SecureChannelName);

            // We use our own messages from the resource file, because the build-in are not complete for all supported languages
            Belikov.GenuineChannels.Exceptions.GenuineExceptions.IGenuineExceptionLocalizer = new CGenuineExceptionLocalizer();

            // Set last, so an exception anywhere above leaves the flag false and a later call
            // tries the whole setup again.
            m_Initialized = true;
        }

        static public bool Initialized
        {
            get { return m_Initialized; }
        }

        /// <summary>
        /// Adds up the sent and received byte counters of both channels. Before InitGenuineChannel
        /// both outputs are 0 and the result is false. Example: 1000 bytes sent on the plain
        /// channel and 500 on the secure one give totalBytesSent 1500.
        /// </summary>
        public static bool ConnectionStatistics(out long totalBytesSent, out long totalBytesReceived)
        {
            totalBytesSent = 0;
            totalBytesReceived = 0;

            if ((m_normalChannel == null) || (m_secureChannel == null))
                return false;

            totalBytesSent += m_normalChannel.ITransportContext.ConnectionManager.BytesSent;
            totalBytesSent += m_secureChannel.ITransportContext.ConnectionManager.BytesSent;
            totalBytesReceived += m_normalChannel.ITransportContext.ConnectionManager.BytesReceived;
            totalBytesReceived += m_secureChannel.ITransportContext.ConnectionManager.BytesReceived;

            return true;
        }

        /// <summary>
        /// Runs before any static member is used, so the lock and the table exist for the first
        /// AddUser, and the event handler is attached before any channel exists.
        /// </summary>
        static GenuineHelper()
        {
            m_lock = new object();
            m_UserLists = new Dictionary<Guid, List<CPdaServer>>();

            GenuineGlobalEventProvider.GenuineChannelsGlobalEvent += OnGenuineChannelEvent;
            m_Initialized = false;
        }
        // Called on any Genuine Channel Event
        private static void OnGenuineChannelEvent(object sender, GenuineEventArgs args)
        {
            // Every event is logged first, with "null" in place of a missing exception or host.
            qualeliaLogger.DebugFormat("Genuine event : {0} caused by {1} for host {2}",
                args.EventType.ToString(),
                args.SourceException == null ? "null" : args.SourceException.Message,
                args.HostInformation != null ? args.HostInformation.Uri : "null");

            HostInformation host = args.HostInformation;
            // Events without a host get only the log line above.
            if (host != null)
            {
                switch (args.EventType)
                {
                    // This code shows how to process HostFailed events
                    case GenuineEventType.HostFailed:
                        // Reads the GUID that AddUser stored on this host; a host that never had a
                        // server added has none, and nothing is disconnected.
                        object guid = host["Guid"];
                        if (guid != null)
                            DisconnectGuid((Guid)guid);
                        break;
                    // These event types need no action beyond the first log line; any type not
                    // listed is logged a second time with its type name.
                    case GenuineEventType.HostIsUnreachable:
                    case GenuineEventType.TransportProblem:
                    case GenuineEventType.ReconnectionProblem:
                    case GenuineEventType.ConnectionSucceeded:
                    case GenuineEventType.ReconnectionSucceeded:
                        break;
                    default:
                        qualeliaLogger.DebugFormat("OnGenuineChannelEvent event type " + args.EventType.ToString());
                        break;
                }
            }
        }

        /// <summary>
        /// Removes the GUID's list first, then calls Disconnect(true) on each server from the last
        /// entry to the first. A C# lock is re-entrant on one thread, so if Disconnect calls back
        /// into AddUser or RemoveUser it does not block, and RemoveUser would find no list for this
        /// GUID.
        /// </summary>
        static private void DisconnectGuid(Guid guid)
        {
            lock (m_lock)
            {
                qualeliaLogger.DebugFormat("Disconnecting all servers with GUID {0}", guid.ToString());
                List<CPdaServer> userList;

                m_UserLists.TryGetValue(guid, out userList);
                if (userList != null)
                {
                    m_UserLists.Remove(guid);
                    for (int i = userList.Count - 1; i >= 0; i--)
                        userList[i].Disconnect(true);
                }
            }
        }
    }
}
