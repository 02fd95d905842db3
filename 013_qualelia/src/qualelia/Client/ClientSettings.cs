using Microsoft.Win32;
using qualelia.User;

namespace qualelia.Client
{
	/// <summary>Where a server manager reads its server's address and login, and reports the logged-on user.</summary>
	public interface IUserSettings
	{
		void GetServerInfo(ServerInfo info);
		void SetConnectedUser(cytaRioUser user);
	}

	/// <summary>What a connection to a server offers the dialogs it shows (the login form).</summary>
	public interface IServerConnection
	{
		string IpAddress { get; }
		int PortNr { get; }
		bool Connected { get; }
	}

	/// <summary>Client settings kept for the current Windows user under HKCU\Software\qualelia\Client.</summary>
	public static class ClientSettings
	{
		const string KeyName = @"Software\qualelia\Client";

		/// <summary>Whether the login form offers to save the password, as last chosen there.</summary>
		public static bool DefaultPasswordSave
		{
			get
			{
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
					return key != null && (int)key.GetValue("DefaultPasswordSave", 0) != 0;
			}
			set
			{
				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
					key.SetValue("DefaultPasswordSave", value ? 1 : 0, RegistryValueKind.DWord);
			}
		}
	}
}
