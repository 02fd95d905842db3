/*
 * Keeps one process-wide record of the GenuineChannels remoting setup and of which server
 * connections use each remote host, and calls delegate targets on their own threads. Channel
 * registration runs once under s_lock. Connections are then added to and removed from per-host
 * lists, keyed by the HostInformation fetched from each remote proxy. A host-failure event from
 * the channel library removes the whole host entry and disconnects each of its connections as
 * dead. EventInvoker calls each target of a multicast delegate and marshals to a control's thread
 * when needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.GenuineTcp;
using Belikov.GenuineChannels.Security;
using Belikov.GenuineChannels.TransportContext;
using Belikov.GenuineChannels.Utilities;
using qualelia;
using qualelia.Logging;

/// <summary>
/// The client's remoting channels and the server connections (ibaau) using each remote host.
/// ibaa() registers the GenuineChannels once (gtcp, and gstcp for secure connections);
/// ibaa(connection, proxy) records a connected server, ibaa(connection, proxy, dead) forgets it.
/// When a host fails, every connection to it is torn down as a dead connection.
/// </summary>
internal static class ibaak
{
    static readonly object s_lock = new object();
    static readonly Dictionary<HostInformation, List<ibaau>> s_hosts = new Dictionary<HostInformation, List<ibaau>>();
    static bool s_initialized;

    public static void ibaa()
    {
        lock (s_lock)
        {
            // The flag makes repeated calls return early, so both channels and the event handler
            // are registered only once per process.
            if (s_initialized)
                return;
            var parameters = new Hashtable();
            // Timeouts are given in milliseconds: 60 s for a call and 20 s to connect. A value of
            // 0 reconnection tries means no reconnection attempts.
            parameters["InvocationTimeout"] = 60000;
            parameters["ReconnectionTries"] = 0;
            parameters["ConnectTimeout"] = 20000;
            parameters["name"] = "RemoteChannel";
            ChannelServices.RegisterChannel(new GenuineTcpChannel(parameters, null, null), false);

            // The secure channel copies every setting, then takes its own name and the gstcp
            // prefix so both channels can be registered side by side. Its key store gets a
            // self-establishing symmetric key provider under the shared secure channel name.
            var secureParameters = new Hashtable(parameters);
            secureParameters["name"] = "SecureRemoteChanel";
            secureParameters["prefix"] = "gstcp";
            var secure = new GenuineTcpChannel(secureParameters, null, null);
            ChannelServices.RegisterChannel(secure, false);
            secure.ITransportContext.IKeyStore.SetKey(PdaCommDefaultSettings.SecureChannelName, new KeyProvider_SelfEstablishingSymmetric());

            GenuineGlobalEventProvider.GenuineChannelsGlobalEvent += OnGenuineChannelEvent;
            s_initialized = true;
        }
    }

    public static void ibaa(ibaau connection, MarshalByRefObject remote)
    {
        // A null proxy, or one the channel library maps to no host, is ignored.
        HostInformation host = remote == null ? null : GenuineUtility.FetchHostInformationFromMbr(remote);
        if (host == null)
            return;
        lock (s_lock)
        {
            List<ibaau> connections;
            if (!s_hosts.TryGetValue(host, out connections))
                s_hosts[host] = connections = new List<ibaau>();
            // The Contains check keeps a connection listed once per host, even if it is recorded
            // again.
            if (!connections.Contains(connection))
                connections.Add(connection);
        }
    }

    /// <summary>The last connection leaving a host releases the host's resources (not after the host died).</summary>
    public static void ibaa(ibaau connection, MarshalByRefObject remote, bool connectionDead)
    {
        HostInformation host = remote == null ? null : GenuineUtility.FetchHostInformationFromMbr(remote);
        if (host == null)
            return;
        lock (s_lock)
        {
            List<ibaau> connections;
            if (!s_hosts.TryGetValue(host, out connections))
                return;
            connections.Remove(connection);
            // The host entry stays while other connections still use the host; only the last one
            // to leave removes it.
            if (connections.Count > 0)
                return;
            s_hosts.Remove(host);
        }
        // After a dead connection, the host's resources are left alone. Otherwise they are
        // released outside the lock, and a failure there is only logged.
        if (connectionDead)
            return;
        try
        {
            ITransportContext context = GenuineUtility.FetchTransportContextFromMbr(remote);
            if (context != null)
                context.KnownHosts.ReleaseHostResources(host, new Exception("Manual client disconnect"));
        }
        catch (Exception ex)
        {
            qualeliaLogger.DebugFormat("Error releasing host resources: {0}", ex.Message);
        }
    }

    static void OnGenuineChannelEvent(object sender, GenuineEventArgs args)
    {
        if (args.EventType != GenuineEventType.HostFailed || args.HostInformation == null)
            return;
        List<ibaau> connections;
        lock (s_lock)
        {
            // The entry is removed under the lock, and the connections are disconnected after the
            // lock is released. A later removal call for these connections then finds no entry and
            // returns early.
            if (!s_hosts.TryGetValue(args.HostInformation, out connections))
                return;
            s_hosts.Remove(args.HostInformation);
        }
        for (int i = connections.Count - 1; i >= 0; i--)
            connections[i].Disconnect(true);
    }
}

namespace qualelia.Client
{
    /// <summary>
    /// Calls every target of a multicast delegate; a target that is a control (or another
    /// ISynchronizeInvoke) on another thread is called on its own thread.
    /// </summary>
    public static class EventInvoker
    {
        public static void Invoke(Delegate handler, params object[] args)
        {
            if (handler == null)
                return;
            foreach (Delegate d in handler.GetInvocationList())
            {
                // A target with no synchronizing object, or one already on its own thread, is
                // called directly with DynamicInvoke.
                var sync = d.Target as ISynchronizeInvoke;
                if (sync != null && sync.InvokeRequired)
                {
                    var control = sync as Control;
                    // A control that is disposed or has no handle yet is skipped, since it cannot
                    // take an Invoke.
                    if (control != null && (control.IsDisposed || !control.IsHandleCreated))
                        continue;
                    // Invoke waits for the target to finish on its own thread. An exception from
                    // any target stops the remaining ones.
                    sync.Invoke(d, args);
                }
                else
                    d.DynamicInvoke(args);
            }
        }
    }
}
