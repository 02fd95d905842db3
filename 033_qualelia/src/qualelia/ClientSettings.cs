using qualelia.HD.Client.Interfaces;
using qualelia.IoConfiguration;

namespace qualelia.Client.Settings
{
	/// <summary>
	/// The client's preferences under the names the preferences page uses. They are the values
	/// ClientPreferences loads from and saves to the profile ("Preferences\Client").
	/// </summary>
	internal static class ClientInstance
	{
		/// <summary>Seconds after which message boxes close themselves; 0 is off, a negative value is on with no time.</summary>
		public static int AutoCloseTimeout
		{
			get { return ClientPreferences.MessageboxAutoCloseTime; }
			set { ClientPreferences.MessageboxAutoCloseTime = value; }
		}

		/// <summary>Only one client may run on this machine.</summary>
		public static bool IsSingleInstance
		{
			get { return ClientPreferences.AllowOnlyOneClient; }
			set { ClientPreferences.AllowOnlyOneClient = value; }
		}

		public static int ChannelBufferSize
		{
			get { return ClientPreferences.ChannelBufferSize; }
			set { ClientPreferences.ChannelBufferSize = value; }
		}

		public static int TextChannelBufferSize
		{
			get { return ClientPreferences.TextChannelBufferSize; }
			set { ClientPreferences.TextChannelBufferSize = value; }
		}

		/// <summary>The layout opened at start-up; empty for none.</summary>
		public static string SelectedLayout
		{
			get { return ClientPreferences.ForcedStartupLayout; }
			set { ClientPreferences.ForcedStartupLayout = value; }
		}

		public static SignalNameMode SignalNameOption
		{
			get { return ClientPreferences.SignalNameDisplayMode; }
			set { ClientPreferences.SignalNameDisplayMode = value; }
		}

		public static HdSignalNameOptions HdSignalNameOption
		{
			get { return ClientPreferences.SignalNameOptions; }
			set { ClientPreferences.SignalNameOptions = value; }
		}

		/// <summary>Where the views take their licences from.</summary>
		public static LicenseSource LicenseSource
		{
			get { return ClientPreferences.ViewLicenseSource; }
			set { ClientPreferences.ViewLicenseSource = value; }
		}

		public static void Save()
		{
			ClientPreferences.Save();
		}
	}
}

// The preferences page imports this namespace; no type of it is in the tree.
namespace qualelia.Licensing.Common { internal static class ConnectionNamespaceMarker { } }
