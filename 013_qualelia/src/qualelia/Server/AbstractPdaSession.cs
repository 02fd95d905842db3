using System;
using Belikov.GenuineChannels.TransportContext;

namespace qualelia.Server
{
	/// <summary>
	/// One session with an acquisition server as the archiver proxies use it: the archiver and
	/// archiver diagnose events they subscribe to, and the connection their calls run over. The
	/// session itself receives the remote diagnose provider's info and raises it as ArchiverDiagnoseInfo.
	/// </summary>
	public abstract class AbstractPdaSession : MarshalByRefObject, IArchiverDiagnoseEventHandler
	{
		/// <summary>The server end of this session.</summary>
		public abstract PdaSessionServer Server { get; }

		/// <summary>The transport this session's connections run over; it names the diagnose connection.</summary>
		public abstract ITransportContext AssociatedTransport { get; }

		public event ServerEventHandler ArchiverStarted;
		public event ServerEventHandler ArchiverStopped;
		public event ServerInitiatedEventHandler ArchiverConfigChanged;
		public event ArchiverDiagnoseInfoEventHandler ArchiverDiagnoseInfo;

		/// <summary>Ends the session; connectionDead tells that the server can no longer be reached.</summary>
		public abstract void Disconnect(bool connectionDead);

		/// <summary>Lets the remote diagnose provider behind proxy send its info to this session.</summary>
		public void ConnectDiagnoseProvider(ArchiverDiagnoseProxyGenuine proxy)
		{
			if (proxy != null)
				proxy.RemoteAdvise(this);
		}

		public void DisconnectDiagnoseProvider(ArchiverDiagnoseProxyGenuine proxy)
		{
			if (proxy != null)
				proxy.RemoteUnadvise(this);
		}

		public void OnNewArchiverDiagnoseInfo(string serverName, int requestId, object[] info)
		{
			ArchiverDiagnoseInfo?.Invoke(serverName, requestId, info);
		}

		/// <summary>Raise the archiver events the server sent for this session.</summary>
		protected void OnArchiverStarted(string serverName) => ArchiverStarted?.Invoke(serverName);
		protected void OnArchiverStopped(string serverName) => ArchiverStopped?.Invoke(serverName);
		protected void OnArchiverConfigChanged(string serverName, string initiator) => ArchiverConfigChanged?.Invoke(serverName, initiator);

		/// <summary>Remote objects the session hands out live as long as the session.</summary>
		public override object InitializeLifetimeService() => null;
	}

	/// <summary>The server end of a session: NumUser numbers the session's user there and names the security sessions of its calls.</summary>
	public class PdaSessionServer
	{
		public int NumUser { get; set; }
	}
}
