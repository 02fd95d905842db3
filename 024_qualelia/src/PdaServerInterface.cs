/*
 * A versioned server entry point in which each IPdaServerN inherits the previous one. Together
 * they offer Connect (which returns the manager session), login-based connect, installer download,
 * remote disconnect, multi-station slave setup, user names and feature lists.
 */
namespace qualelia
{
	public interface IPdaServer
	{
		/// <summary>The server's name (its computer's name), as the signal group sources list it.</summary>
		string Name { get; }

		/// <summary>
		/// clientName is passed by ref, so the server can hand back a name other than the one
		/// passed in.
		/// </summary>
		IPdaServerManager Connect(IKeepAlive keepAlive, ref string clientName, bool liteMode, int version);
	}

	public interface IPdaServer2 : IPdaServer
	{
		IPdaServerManager Connect(IKeepAlive keepAlive, ref string clientName, bool liteMode, int version, string userName, string password);
	}

	public interface IPdaServer3 : IPdaServer2
	{
		IFileDownload DownloadInstaller(out string fileName, out long fileSize);
	}

	public interface IPdaServer4 : IPdaServer3
	{
		void Disconnect(string requester, string clientToDisconnect, string password);
	}

	public interface IPdaServer5 : IPdaServer4
	{
		void ConfigureAsMultiStationSlave(string requester, string password);
	}

	public interface IPdaServer6 : IPdaServer5
	{
		string[] GetUserNames();
	}

	public interface IPdaServer7 : IPdaServer6
	{
		System.Collections.Generic.List<string> GetSupportedFeatures();
	}
}
