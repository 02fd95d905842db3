// Stand-in for the acquisition server: the one in-memory state all client sessions share (acquisition
// running or stopped, event history, server password, connected clients) and the events sent to them.
using System;
using System.Collections.Generic;
using System.Threading;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace qualelia.Server.Host
{
	public class ServerState
	{
		readonly object m_lock = new object();
		readonly List<ServerManager> m_sessions = new List<ServerManager>();
		readonly qualeliaEventCollection m_history = new qualeliaEventCollection();
		bool m_running;
		string m_password = "";
		Timer m_keepAliveTimer;
		int m_checking;

		/// <summary>The users all sessions share.</summary>
		public readonly UserStore Users = new UserStore();

		public ServerState()
		{
			ServerName = Environment.MachineName;
			// the protection schemes of the I/O configuration keep their dongle lists encoded as the client encodes them
			cytaRio.Shared.ProtectionEncoding.Install();
			// the passwords of the I/O configuration (an MQTT module's broker login) are kept encoded as the client encodes them
			qualelia.Utility.CryptBase64.Install();
			IoDocument = LoadIoConfig(IoConfigPath);
			IoConfig = IoDocument.CreateConfiguration();
		}

		public string ServerName { get; }

		/// <summary>The I/O configuration file beside the server (qualelia.IoConfiguration's format), read at start.</summary>
		public static string IoConfigPath
		{
			get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "qualelia.Server.IoConfig.xml"); }
		}

		/// <summary>The I/O configuration last applied (the file's at start), as the I/O manager edits it.</summary>
		public iocagx IoDocument { get; private set; }

		/// <summary>The modules and signals of that configuration, as the clients see them.</summary>
		public CIoConfig IoConfig { get; private set; }

		/// <summary>The configuration of the file; an empty one when there is no file or it cannot be read.</summary>
		static iocagx LoadIoConfig(string path)
		{
			if (!System.IO.File.Exists(path))
				return new iocagx();
			try
			{
				return iocagx.iocbu(path);
			}
			catch (Exception ex)
			{
				Console.WriteLine("I/O configuration " + path + " not read: " + ex.Message);
				return new iocagx();
			}
		}

		/// <summary>Makes the configuration the server's own and keeps it in the file, so the next start reads it again.</summary>
		public void ApplyIoConfig(iocagx document, string initiator)
		{
			lock (m_lock)
			{
				document.iocbo(IoConfigPath, true);
				IoDocument = document;
				IoConfig = document.CreateConfiguration();
			}
			Log("New I/O configuration applied by " + initiator, qualeliaMessageType.Info);
		}

		/// <summary>The signal of the I/O configuration with this id; null when it has none.</summary>
		public CSignal FindSignal(SignalId id)
		{
			foreach (CModule module in IoConfig.Modules)
				foreach (CSignal[] signals in new[] { module.Analog, module.Digital })
					foreach (CSignal signal in signals)
						if (signal.Id == id)
							return signal;
			return null;
		}

		public bool Running
		{
			get { lock (m_lock) return m_running; }
		}

		/// <summary>Checks every interval that each client still answers; one that does not is dropped.</summary>
		public void StartKeepAlive(TimeSpan interval)
		{
			m_keepAliveTimer = new Timer(_ => CheckClients(), null, interval, interval);
		}

		void CheckClients()
		{
			// a check still waiting for a silent client is not overtaken by the next one
			if (Interlocked.Exchange(ref m_checking, 1) != 0)
				return;
			foreach (ServerManager session in Sessions)
			{
				bool alive;
				try
				{
					alive = session.KeepAlive == null || session.KeepAlive.IsAlive();
				}
				catch (Exception)
				{
					alive = false;
				}
				if (!alive)
				{
					Log("Client " + session.Info.ClientName + " does not answer any more: disconnected", qualeliaMessageType.Warning);
					session.Disconnect();
				}
			}
			m_checking = 0;
		}

		public ServerManager[] Sessions
		{
			get { lock (m_lock) return m_sessions.ToArray(); }
		}

		public void AddSession(ServerManager session)
		{
			lock (m_lock)
				m_sessions.Add(session);
			Log("Client " + session.Info.ClientName + " connected", qualeliaMessageType.Info);
		}

		public void RemoveSession(ServerManager session)
		{
			bool removed;
			lock (m_lock)
				removed = m_sessions.Remove(session);
			if (removed)
				Log("Client " + session.Info.ClientName + " disconnected", qualeliaMessageType.Info);
		}

		public bool CheckPassword(string password)
		{
			lock (m_lock)
				return m_password == (password ?? "");
		}

		public bool IsPasswordProtected
		{
			get { lock (m_lock) return m_password.Length > 0; }
		}

		public bool SetPassword(string oldPassword, string newPassword)
		{
			lock (m_lock)
			{
				if (m_password != (oldPassword ?? ""))
					return false;
				m_password = newPassword ?? "";
				return true;
			}
		}

		public qualeliaEventCollection History
		{
			get { lock (m_lock) return new qualeliaEventCollection(m_history); }
		}

		public void ClearHistory()
		{
			lock (m_lock)
				m_history.Clear();
		}

		/// <summary>Adds the message to the event history, writes it to the console and sends it to the clients that follow the log.</summary>
		public void Log(string message, qualeliaMessageType type)
		{
			var ev = new qualeliaEvent(ServerName, message, type);
			lock (m_lock)
				m_history.Add(ev);
			Console.WriteLine("{0:HH:mm:ss} {1}: {2}", ev.Time, type, message);
			var args = new MessageLoggedEventArgs(ev);
			Notify(PdaServerManagerEventFlag.MessageLogged, h => h.OnMessageLogged(ServerName, args));
		}

		/// <summary>Starts or stops the acquisition; false when it already was in that state.</summary>
		public bool SetRunning(bool run, string initiator)
		{
			lock (m_lock)
			{
				if (m_running == run)
					return false;
				m_running = run;
			}
			Log((run ? "Acquisition started by " : "Acquisition stopped by ") + initiator, qualeliaMessageType.Info);
			if (run)
			{
				Notify(PdaServerManagerEventFlag.Start, h => h.OnStart(ServerName, initiator));
				NotifyArchiver(ArchiverEventFlag.ArchiverStarted, h => h.OnArchiverStarted(ServerName));
			}
			else
			{
				Notify(PdaServerManagerEventFlag.Stop, h => h.OnStop(ServerName, initiator));
				NotifyArchiver(ArchiverEventFlag.ArchiverStopped, h => h.OnArchiverStopped(ServerName));
			}
			return true;
		}

		/// <summary>The archiver records while the acquisition runs; it has no levels configured.</summary>
		public ArchStatus ArchiverStatus
		{
			get
			{
				var status = new ArchStatus { Running = Running };
				ArchiverStore.Get(this).FillStatus(status);
				return status;
			}
		}

		/// <summary>Tells every client that the server goes away, then drops them.</summary>
		public void ShutDown()
		{
			if (m_keepAliveTimer != null)
				m_keepAliveTimer.Dispose();
			foreach (ServerManager session in Sessions)
				session.Send(PdaServerManagerEventFlag.Shutdown, h => h.OnShutDown(ServerName));
			foreach (ServerManager session in Sessions)
				session.Disconnect();
		}

		public void Notify(PdaServerManagerEventFlag flag, Action<IPdaServerManagerEventHandler> send)
		{
			foreach (ServerManager session in Sessions)
				session.Send(flag, send);
		}

		public void NotifyArchiverConfigChanged(string initiator)
		{
			NotifyArchiver(ArchiverEventFlag.ConfigChanged, h => h.OnArchiverConfigChanged(ServerName, initiator));
		}

		void NotifyArchiver(ArchiverEventFlag flag, Action<IArchiverEventHandler> send)
		{
			foreach (ServerManager session in Sessions)
				session.ArchiverObject.Send(flag, send);
		}
	}
}
