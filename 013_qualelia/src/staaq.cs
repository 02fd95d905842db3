using System;
using Microsoft.Win32;
using qualelia;

/// <summary>
/// Settings of the tray monitor: the server port it connects to and the interface language.
/// They live under HKLM\Software\qualelia\cytaRio\StatusMonitor, so changing them takes an
/// administrator (the monitor relaunches itself elevated for that).
/// </summary>
internal class staaq
{
	const string KeyName = @"Software\qualelia\cytaRio\StatusMonitor";

	public int Port = PdaCommDefaultSettings.ServerPort;
	public string Language = "";

	/// <summary>Loads the stored settings; missing values keep their defaults.</summary>
	public static staaq fx()
	{
		var settings = new staaq();
		try
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyName))
			{
				if (key != null)
				{
					settings.Port = Convert.ToInt32(key.GetValue("Port", settings.Port));
					settings.Language = key.GetValue("Language", settings.Language) as string ?? "";
				}
			}
		}
		catch (Exception)
		{
			// unreadable settings: defaults
		}
		return settings;
	}

	/// <summary>Saves the settings.</summary>
	public void stab()
	{
		using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyName))
		{
			key.SetValue("Port", Port, RegistryValueKind.DWord);
			key.SetValue("Language", Language ?? "");
		}
	}
}
