using System;
using System.IO;

/// <summary>The status window's view of the General tab.</summary>
internal partial class GeneralTab : staas
{
	void staas.stac(bool visible)
	{
		if (visible)
			OnActivated();
	}

	void staas.stab(bool visible)
	{
		OnDeactivated();
		// the service state is still worth watching while the tab is shown
		timerUpdate.Enabled = visible;
	}

	void staas.stah() => OnActivated();

	void staas.stai() => OnDeactivated();

	/// <summary>
	/// The local server runs dongle-less when it is not installed as a service: then it is started
	/// as a plain program and the service controls have nothing to act on.
	/// </summary>
	private static bool LocalServerIsDongleLess() => !staau.IsInstalledAsService();

	/// <summary>The language folders sit next to the monitor's assembly.</summary>
	private static string GetLanguageDirectory()
	{
		return Path.GetDirectoryName(typeof(GeneralTab).Assembly.Location);
	}
}
