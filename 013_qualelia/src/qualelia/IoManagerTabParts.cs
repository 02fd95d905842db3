using System;
using System.Drawing;
using qualelia.Client;
using qualelia.Driver;
using qualelia.Processing;

namespace qualelia
{
	/// <summary>The tray monitor's own server connection, as the I/O manager tab reaches it.</summary>
	internal static class Program
	{
		static ServerConnection s_server;

		public static ServerConnection Server
		{
			get
			{
				if (s_server == null || s_server.Manager != staau.Client)
					s_server = new ServerConnection(staau.Client);
				return s_server;
			}
		}
	}

	/// <summary>
	/// The local server as the I/O manager tab sees it: connection state, the server's I/O manager
	/// and the events the tab follows, relayed from the monitor's cytaRioServerManager.
	/// </summary>
	public class ServerConnection
	{
		ServerInitiatedEventHandler m_close;

		public ServerConnection(cytaRioServerManager manager)
		{
			Manager = manager;
			manager.OnShutDown += src => m_close?.Invoke(src, "");
		}

		public cytaRioServerManager Manager { get; }

		public bool Connected => Manager.Connected;

		/// <summary>The clients connected to the server; null when it reports none.</summary>
		public ClientInfo[] GetClientInfos() => Manager.GetClientInfos();

		public bool IsRunning() => Manager.IsRunning();

		/// <summary>The server's I/O manager of the current connection.</summary>
		public ConnectionIoManager Connection => (ConnectionIoManager)Manager.GetIoManager();

		/// <summary>The acquisition started or stopped, so the loaded I/O configuration changed state.</summary>
		public event ServerInitiatedEventHandler SignalEvent
		{
			add { Manager.OnStarted_client += value; Manager.OnStopped_client += value; }
			remove { Manager.OnStarted_client -= value; Manager.OnStopped_client -= value; }
		}

		/// <summary>The server shuts down gracefully.</summary>
		public event ServerInitiatedEventHandler CloseEvent
		{
			add { m_close += value; }
			remove { m_close -= value; }
		}

		public event IoConfigChangedHandler IoConfigChanged
		{
			add { Manager.IoConfigChanged_client += value; }
			remove { Manager.IoConfigChanged_client -= value; }
		}

		public event DiagnoseInfoEventHandler DiagnoseInfo
		{
			add { Manager.DiagnoseInfo += value; }
			remove { Manager.DiagnoseInfo -= value; }
		}
	}

	/// <summary>Texts and pictures of the status tabs, from the monitor's StatusResources.</summary>
	internal static class Localization
	{
		public static string GetString(string name) => StatusResources.GetString(name);

		public static Image GetImage(string name) => StatusResources.LoadClientImageResource(name);
	}

	/// <summary>
	/// The I/O manager tab as a tab of the status window: it follows the server's diagnostics only
	/// while it is the visible tab and the server is connected.
	/// </summary>
	public partial class IoManagerTab : staas
	{
		void staas.stac(bool visible)
		{
			Detach();
			if (visible)
				ActualizeStartStop();
		}

		void staas.stab(bool visible)
		{
			Detach();
			GrayOutDiagFields();
		}

		void staas.stah()
		{
			Show(true);
			if (Program.Server.Connected)
				AddDiagnoseProvider();
		}

		void staas.stai() => Detach();

		/// <summary>Stops polling and drops the handlers; without a connection there is no provider to delete.</summary>
		void Detach()
		{
			if (Program.Server.Connected)
			{
				ActualizeVisibility();
				return;
			}
			statsTimer.Enabled = false;
			ServerConnection cs = Program.Server;
			cs.SignalEvent -= EventHandlerIoConfigLoaded;
			cs.CloseEvent -= EventHandlerGracefulShutdown;
			cs.IoConfigChanged -= EventHandlerIoConfigChanged;
			cs.DiagnoseInfo -= SaveDiag;
		}
	}
}

namespace qualelia.Driver
{
	/// <summary>Interrupt statistics of the acquisition driver, as the server's diagnose answer carries them.</summary>
	[Serializable]
	public class InterruptInfo
	{
		public uint PCIQualeliaInterruptCount;
		public uint PCINonQualeliaInterruptCount;
		/// <summary>Actual, minimum and maximum interrupt duration in ticks.</summary>
		public long[] InterruptTimes = new long[3];
		/// <summary>Actual, minimum and maximum gap between interrupts in ticks.</summary>
		public long[] InterruptGapTimes = new long[3];
		public long TicksPerSecond;
		public uint AcqTimerInUse;
		public int AcqTimerCorr;
		public uint AcqTimerCount;
		/// <summary>System timer resolution in 100 ns units.</summary>
		public uint AcqTimerSystemTimerResolution;
		public int BlocksInInterruptBuffer;
		public int NBlocks;
	}

	/// <summary>The acquisition timer of the server.</summary>
	public static class HighPrecisionTimer
	{
		/// <summary>Which clock drives the acquisition timer (InterruptInfo.AcqTimerInUse).</summary>
		public enum TimerType : uint
		{
			MultimediaTimer = 0,
			QPC = 1
		}
	}
}

namespace qualelia.Processing
{
	/// <summary>Answer to an interrupt statistics diagnose request.</summary>
	[Serializable]
	public class DiagInterruptInfo
	{
		public InterruptInfo Info;
		/// <summary>Load of the acquisition thread in percent.</summary>
		public int AcqThreadLoad;
	}
}
