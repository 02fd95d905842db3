using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using qualelia.HD.View;

namespace qualelia.Client
{
	// Members of ClientInstanceControl that the readable piece .ServerConnection names and no piece declares: the
	// control's own parts under the names .ServerConnection uses, and the steps of its connect and upgrade handling.
	public partial class ClientInstanceControl
	{
		/// <summary>The docked archiver status window (ie); it follows the connected server (Client).</summary>
		private global::ibac m_InfoView { get { return ie; } }

		/// <summary>The docked HD signal list the views take signals from by drag and drop (ii).</summary>
		private HdSignalTree m_SignalsPanel { get { return ii; } }

		private PdaSignalTreeBinding m_pdaSignalTreeBinding;
		/// <summary>The PDA signal tree window (ic) as the connect code hands it the server (Client).</summary>
		private PdaSignalTreeBinding m_SignalTree
		{
			get { return m_pdaSignalTreeBinding ?? (m_pdaSignalTreeBinding = new PdaSignalTreeBinding(this)); }
		}

		/// <summary>
		/// Gives the PDA signal tree (ic) the I/O configuration and metadata of the connected server, and
		/// each one the server reports changed; null clears the tree when the server disconnects.
		/// </summary>
		private sealed class PdaSignalTreeBinding
		{
			private readonly ClientInstanceControl owner;

			public PdaSignalTreeBinding(ClientInstanceControl owner)
			{
				this.owner = owner;
				owner.IoConfigChanged += (origin, creator, config) => Show(config);
			}

			public PdaClient Client
			{
				set { Show(value?.ClientCallBack?.IoConfiguration); }
			}

			/// <summary>Shows the configuration (an applied one too, as IoConfigChanged carries it) with its metadata.</summary>
			private void Show(qualelia.IoConfiguration.CIoConfig config)
			{
				if (owner.ic == null)
					return;
				owner.ic.Config = config;
				owner.ic.Metadata = config == null ? null : owner.ibahe();
			}
		}

		/// <summary>The language manager of the client (m_lcMgr).</summary>
		private LanguageManager m_Localizer { get { return m_lcMgr; } }

		/// <summary>
		/// True when the client can show the server's texts in the given UI culture: English always, any
		/// other language when the client or the server's user strings provide it (same language counts).
		/// When false the caller falls back to English.
		/// </summary>
		private bool LoadServerLanguage(PdaClient client, CultureInfo culture)
		{
			if (client == null || culture == null)
				return true;
			string language = culture.TwoLetterISOLanguageName;
			if (language == "en" || culture.Equals(CultureInfo.InvariantCulture))
				return true;
			try
			{
				return m_lcMgr != null && m_lcMgr.GetSupportedCultures().Any(c => c.TwoLetterISOLanguageName == language);
			}
			catch (Exception ex)
			{
				qualelia.Logging.qualeliaLogger.DebugFormat("Server languages not available: {0}", ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Sets up the traffic display of the status bar: the HD down and up rates and the throughput,
		/// refreshed once a second by ConsoleInfoTimer_Tick.
		/// </summary>
		private void InitConsoleInfoToolStrip()
		{
			if (m_consoleInfoTimer == null)
			{
				m_consoleInfoTimer = new Timer();
				m_consoleInfoTimer.Interval = 1000;
				m_consoleInfoTimer.Tick += ConsoleInfoTimer_Tick;
			}
			lastUpdateSpeedTime = DateTime.Now;
			m_consoleInfoTimer.Enabled = true;
		}

		/// <summary>
		/// After the installer was started with /forceupdate the client closes, without asking to save
		/// the layout, so the installer can replace its files.
		/// </summary>
		private void HandleForceUpgrade()
		{
			m_bSkipSaveLayoutQuestion = true;
			Form main = m_MainForm ?? FindForm();
			if (main != null)
				main.Close();
			else
				Application.Exit();
		}
	}

	internal static class ArrayUtil
	{
		/// <summary>A copy of the elements from index on (an empty array for null or an index past the end).</summary>
		public static T[] SubArray<T>(T[] data, int index)
		{
			if (data == null || index >= data.Length)
				return new T[0];
			T[] result = new T[data.Length - index];
			Array.Copy(data, index, result, 0, result.Length);
			return result;
		}
	}
}
