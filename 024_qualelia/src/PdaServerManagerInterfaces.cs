/*
 * The session a client gets from connecting. It starts and stops the server, reports version,
 * clients, licenses and event history, handles the password, and gives access to the I/O manager,
 * archiver, files, users and SAC settings. Each IPdaServerManagerN inherits the one before and
 * adds calls. Event handlers register per PdaServerManagerEventFlag through Advise and Unadvise.
 * The handler interfaces grow in the same way, and each event method is a one-way remoting call.
 */
using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;
using qualelia.User;
using qualelia.Server.Archiver;
using System.Security.Cryptography;

namespace qualelia
{
	public interface IPdaServerManager
	{
		void Disconnect();
		bool Connected { get; }

		/// <summary>
		/// Start takes a callback for validation messages and returns whether it succeeded.
		/// </summary>
		bool Start(IValidateCallback callback);
		void Stop();
		bool IsRunning();

		string ServerName { get; }

		PdaServerVersionInfo GetVersionInfo();

		ClientInfo[] GetClientInfos();

		int LicensedSignals { get; }

		LicenseInfo GetLicenseInfo();

		IIoManager GetIoManager();
		IArchiver GetArchiver();

		qualeliaEventCollection GetEventHistory();
		void ClearEventHistory();

		bool IsPasswordProtected();
		bool CheckPassword(string password);
		bool SetNewPassword(string oldPassword, string newPassword);

		/// <summary>
		/// The flags choose which events the handler gets, and several can be combined; for
		/// example, Start | Stop gives 0x03.
		/// </summary>
		void Advise(IPdaServerManagerEventHandler eventHandler, PdaServerManagerEventFlag flag);
		void Unadvise(IPdaServerManagerEventHandler eventHandler, PdaServerManagerEventFlag flag);

		//For debug purposes only
		void DoDebug(Object state);
	}
	
	public interface IPdaServerManager2 : IPdaServerManager
	{
		IPdaServerFiles GetServerSideFileHandler();
	}

	public interface IPdaServerManager3 : IPdaServerManager2
	{
		int GetCurrentStatus();
	}
	
	public interface IPdaServerManager4 : IPdaServerManager3
	{
		cytaRioUser GetLoggedOnUser();
		cytaRioUser[] GetUsers();

		void LoginAsUser(string userName, string password);
		void SetUserPassword(string userName, string password);
		void ModifyUser(cytaRioUser user);
		void AddUser(cytaRioUser user, string password);
		void RemoveUser(string userName);

		/// <summary>
		/// User changes are bracketed by StartEditingUsers and StopEditingUsers. The start call
		/// returns a bool and reports an error message through errorMsg.
		/// </summary>
		bool StartEditingUsers(int versionCompatibilityNumber, out string errorMsg);
		void StopEditingUsers();
	}

	public interface IPdaServerManager5 : IPdaServerManager4
	{
		ServerFileInfo SaveUsers(string usersFile);
		void LoadUsers(string usersFile);
	}

	public interface IPdaServerManager6 : IPdaServerManager5
	{
		/// <summary>
		/// SAC settings have their own start and stop editing pair and travel as compressed XML.
		/// </summary>
		bool StartEditingSAC(out string errorMsg);
		void StopEditingSAC();
		void SetSACConfig(CompressedXml config);
		CompressedXml GetSACConfig();
	}

	public interface IPdaServerManager7 : IPdaServerManager6
	{
		void UserLayoutsHaveChanged(string[] users);
	}

	public interface IPdaServerManager8 : IPdaServerManager7
	{
		/// <summary>
		/// Takes the client's feature names and returns a list of feature names.
		/// </summary>
		List<string> GetSupportedFeatures(List<string> clientFeatures);
	}

	public delegate void ServerInitiatedEventHandler(string src, string initiator);
	public delegate void ServerEventHandler(string src);
	public delegate void ServerProjectNameEventHandler(string src, string projectName);
	public delegate void UserLayoutsChangedEventHandler(string src, string initiator, string[] changedUsers);
	public delegate void ServerNotificationEventHandler(PdaNotificationType type, List<string> args);

	public delegate void MessageLoggedHandler(string src, MessageLoggedEventArgs e);
	
	public interface IPdaServerManagerEventHandler
	{
		/// <summary>
		/// OneWay means the server fires the event without waiting for the handler, so a slow or
		/// failing client does not hold it up.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		void OnStart(string serverName, string initiator);

		[System.Runtime.Remoting.Messaging.OneWay]
		void OnStop(string serverName, string initiator);

		[System.Runtime.Remoting.Messaging.OneWay]
		void OnShutDown(string serverName);

		[System.Runtime.Remoting.Messaging.OneWay]
		void OnMessageLogged(string serverName, MessageLoggedEventArgs e);

		[System.Runtime.Remoting.Messaging.OneWay]
		void OnAutoRestartStatusChanged(string serverName, int serverStatus);
	}

	public interface IPdaServerManagerEventHandler2 : IPdaServerManagerEventHandler
	{
		[System.Runtime.Remoting.Messaging.OneWay]
		void OnProjectNameChanged(string serverName, string projectName);
	}

	public interface IPdaServerManagerEventHandler3 : IPdaServerManagerEventHandler2
	{
		[System.Runtime.Remoting.Messaging.OneWay]
		void OnUserLayoutsChanged(string serverName, string initiator, string[] changedUsers);
	}

	public interface IPdaServerManagerEventHandler4 : IPdaServerManagerEventHandler3
	{
		[System.Runtime.Remoting.Messaging.OneWay]
		void OnServerNotification(PdaNotificationType type, List<string> args);
	}

	[Flags]
	public enum PdaServerManagerEventFlag
	{
		Start = 0x01,
		Stop = 0x02,
		Shutdown = 0x04,
		MessageLogged = 0x08,
		AutoRestart = 0x10,
		ProjectChanged = 0x20,
		UserLayoutsChanged = 0x40,
		ServerNotification = 0x80,
		/// <summary>
		/// All is the OR of the eight flags from 0x01 through 0x80, which is 0xFF.
		/// </summary>
		All = 0xFF, //do not add other to flag field!!  All == size of field
		None = 0
	}

	[Serializable]
	public struct UserAccount
	{
		/// <summary>
		/// The domain, user name and password of an account; BrowseOPCServers takes one. The struct
		/// is Serializable, so it can be passed by value over remoting.
		/// </summary>
		public string Domain;
		public string UserName;
		public string Password;
	}

	public enum TransferProtocol { FileCopy, FTP, SFTP, DevMsg, Ftp_QUALELIA_alt, Internal, Http }

	public enum SnapshotFileLocation {
		Backup,
		Base,
		Failed,
		None,
		// the snapshot diagnose page's names: the local backup folder, the accessible base folder
		Local = Backup,
		Accesable = Base
	}
}
