using System.Reflection;

namespace qualelia.Client
{
	/// <summary>
	/// The version of the cytaRio libraries (cytaRio.Shared) the print footer names: their informational
	/// version when they carry one, else the first three parts of their assembly version.
	/// </summary>
	internal static class CytaRioGit
	{
		public static string GetVersionGit()
		{
			Assembly shared = typeof(cytaRio.Shared.Execution).Assembly;
			AssemblyInformationalVersionAttribute informational = shared.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
			if (informational != null && !string.IsNullOrEmpty(informational.InformationalVersion))
				return informational.InformationalVersion;
			return shared.GetName().Version.ToString(3);
		}
	}
}
