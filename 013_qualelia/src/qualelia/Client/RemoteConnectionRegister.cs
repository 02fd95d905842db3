/*
 * Registers two GenuineChannels TCP channels once per process and maps each remote host to the
 * server managers that use it. Register adds a manager under the host of its remote object;
 * Unregister removes it, and when the last manager leaves a host that is not dead, it releases
 * that host's transport resources. A HostFailed global event removes the host's entry and
 * disconnects each of its managers as a dead connection. The host map is only read or changed
 * under s_lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.DotNetRemotingLayer;
using Belikov.GenuineChannels.GenuineTcp;
using Belikov.GenuineChannels.Utilities;
using Belikov.GenuineChannels.Security;
using Belikov.GenuineChannels.TransportContext;
using qualelia.Logging;

namespace qualelia.Client
{
	/// <summary>
	/// Registers the client's GenuineChannels (gtcp, and gstcp for secure connections) once, and
	/// keeps which server managers use which remote host, so that a failed host disconnects all of
	/// them as a dead connection.
	/// </summary>
	public static class RemoteConnectionRegister
	{
		static readonly object s_lock = new object();
		static readonly Dictionary<HostInformation, List<cytaRioServerManager>> s_hosts = new Dictionary<HostInformation, List<cytaRioServerManager>>();
		static bool s_initialized;

		public static void Initialize()
		{
			lock (s_lock)
			{
				// The check and the registration share the lock, so concurrent first callers
				// register the channels only once.
				if (s_initialized)
					return;
				var parameters = new Hashtable();
				// Timeouts in milliseconds: 60 s per call, 20 s to connect; the channel makes no
				// reconnection attempts.
				parameters["InvocationTimeout"] = 60000;
				parameters["ReconnectionTries"] = 0;
				parameters["ConnectTimeout"] = 20000;
				parameters["name"] = "RemoteChannel";
				ChannelServices.RegisterChannel(new GenuineTcpChannel(parameters, null, null), false);

				// Copies the plain channel's settings; the secure channel differs only in name and
				// the gstcp prefix.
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

		public static void Register(cytaRioServerManager manager, MarshalByRefObject remote)
		{
			// A null remote object or one without host information is not tracked at all.
			HostInformation host = remote == null ? null : GenuineUtility.FetchHostInformationFromMbr(remote);
			if (host == null)
				return;
			lock (s_lock)
			{
				List<cytaRioServerManager> managers;
				if (!s_hosts.TryGetValue(host, out managers))
					s_hosts[host] = managers = new List<cytaRioServerManager>();
				// Repeated Register calls for the same manager and host keep a single list entry.
				if (!managers.Contains(manager))
					managers.Add(manager);
			}
		}

		/// <summary>The last manager leaving a host releases the host's connection.</summary>
		public static void Unregister(cytaRioServerManager manager, MarshalByRefObject remote, bool connectionDead)
		{
			HostInformation host = remote == null ? null : GenuineUtility.FetchHostInformationFromMbr(remote);
			if (host == null)
				return;
			lock (s_lock)
			{
				List<cytaRioServerManager> managers;
				if (!s_hosts.TryGetValue(host, out managers))
					return;
				managers.Remove(manager);
				// Other managers still share this host, so its connection stays open.
				if (managers.Count > 0)
					return;
				s_hosts.Remove(host);
			}
			// A dead connection only drops the bookkeeping and skips the release.
			if (connectionDead)
				return;
			try
			{
				// Release failures are logged and swallowed, so Unregister does not throw here.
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
			List<cytaRioServerManager> managers;
			lock (s_lock)
			{
				if (!s_hosts.TryGetValue(args.HostInformation, out managers))
					return;
				// The entry is removed before the managers are disconnected, so an Unregister made
				// from Disconnect finds no entry and returns without changing the list being
				// looped over.
				s_hosts.Remove(args.HostInformation);
			}
			// Disconnect runs outside the lock, so no lock is held while each manager tears down
			// its connection.
			for (int i = managers.Count - 1; i >= 0; i--)
				managers[i].Disconnect(true);
		}
	}
}
