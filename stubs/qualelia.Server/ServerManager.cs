// Stand-in for the acquisition server: the manager one connected client receives from Connect. It answers
// from the shared ServerState; licences are always refused. Its projects and server-side files: Projects*.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading.Tasks;
using qualelia.User;

namespace qualelia.Server.Host
{
	public partial class ServerManager : MarshalByRefObject, IPdaServerManager8, IPdaLicenseManager
	{
		readonly ServerState m_state;
		readonly Subscriptions<IPdaServerManagerEventHandler> m_events = new Subscriptions<IPdaServerManagerEventHandler>();
		bool m_connected = true;

		public ServerManager(ServerState state, IKeepAlive keepAlive, ClientInfo info)
		{
			m_state = state;
			KeepAlive = keepAlive;
			Info = info;
			IoManagerObject = new IoManager(state);
			ArchiverObject = new ArchiverObject(state);
		}

		public IKeepAlive KeepAlive { get; }
		public ClientInfo Info { get; }
		public IoManager IoManagerObject { get; }
		public ArchiverObject ArchiverObject { get; }

		/// <summary>Lives as long as the client is connected; Disconnect ends it.</summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public void Send(PdaServerManagerEventFlag flag, Action<IPdaServerManagerEventHandler> send)
		{
			m_events.Send((int)flag, send);
		}

		#region IPdaServerManager

		public void Disconnect()
		{
			if (!m_connected)
				return;
			m_connected = false;
			m_events.Clear();
			IoManagerObject.Close();
			ArchiverObject.Close();
			m_state.Users.StopEditingUsers(this);
			m_state.RemoveSession(this);
			// the client's Disconnect call is still being answered: the objects leave remoting a moment later
			Task.Delay(1000).ContinueWith(_ =>
			{
				RemotingServices.Disconnect(IoManagerObject);
				RemotingServices.Disconnect(ArchiverObject);
				RemotingServices.Disconnect(this);
			});
		}

		public bool Connected
		{
			get { return m_connected; }
		}

		/// <summary>The I/O configuration has no hardware to be checked against: the acquisition just starts.</summary>
		public bool Start(IValidateCallback callback)
		{
			m_state.SetRunning(true, GetLoggedOnUser().UserName);
			return m_state.Running;
		}

		public void Stop()
		{
			m_state.SetRunning(false, GetLoggedOnUser().UserName);
		}

		public bool IsRunning()
		{
			return m_state.Running;
		}

		public string ServerName
		{
			get { return m_state.ServerName; }
		}

		/// <summary>The stand-in's own version; no dongle and no acquisition driver are present.</summary>
		public PdaServerVersionInfo GetVersionInfo()
		{
			return new PdaServerVersionInfo
			{
				MainVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(3),
				DongleVersion = "",
				DriverVersion = ""
			};
		}

		public ClientInfo[] GetClientInfos()
		{
			return m_state.Sessions.Select(s => s.Info).ToArray();
		}

		/// <summary>No licence: no signal is licensed.</summary>
		public int LicensedSignals
		{
			get { return 0; }
		}

		/// <summary>No dongle is found and no licence is valid: every option of the (empty) licence is 0, as many
		/// as the client reads (the data store dialog reads up to option 159); the build date is the stand-in's own.</summary>
		public LicenseInfo GetLicenseInfo()
		{
			DateTime built = File.GetLastWriteTimeUtc(Assembly.GetExecutingAssembly().Location);
			return new LicenseInfo
			{
				LicenseOk = false,
				DongleFound = false,
				HWid = "",
				Customer = "",
				SerialNr = "",
				DongleType = "",
				Options = new byte[256],
				DemoOptions = new byte[256],
				ActiveClients = m_state.Sessions.Length,
				EupBuildDays = (int)(built - new DateTime(2016, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalDays,
				EupDays = -1,
				EupTrialDays = -1
			};
		}

		public IIoManager GetIoManager()
		{
			return IoManagerObject;
		}

		public IArchiver GetArchiver()
		{
			return ArchiverObject;
		}

		public qualeliaEventCollection GetEventHistory()
		{
			return m_state.History;
		}

		public void ClearEventHistory()
		{
			m_state.ClearHistory();
		}

		public bool IsPasswordProtected()
		{
			return m_state.IsPasswordProtected;
		}

		public bool CheckPassword(string password)
		{
			return m_state.CheckPassword(password);
		}

		public bool SetNewPassword(string oldPassword, string newPassword)
		{
			return m_state.SetPassword(oldPassword, newPassword);
		}

		public void Advise(IPdaServerManagerEventHandler eventHandler, PdaServerManagerEventFlag flag)
		{
			m_events.Advise(eventHandler, (int)flag);
		}

		public void Unadvise(IPdaServerManagerEventHandler eventHandler, PdaServerManagerEventFlag flag)
		{
			m_events.Unadvise(eventHandler, (int)flag);
		}

		public void DoDebug(object state)
		{
			throw new NotSupportedException("The stand-in server has no debug functions.");
		}

		#endregion

		public IPdaServerFiles GetServerSideFileHandler()
		{
			return new ServerFiles();
		}

		/// <summary>1 while the acquisition runs, 0 while it is stopped.</summary>
		public int GetCurrentStatus()
		{
			return m_state.Running ? 1 : 0;
		}

		#region users: kept by the stand-in's user store (Users.cs), in memory only

		public cytaRioUser GetLoggedOnUser() { return m_state.Users.GetLoggedOnUser(this); }
		public cytaRioUser[] GetUsers() { return m_state.Users.GetUsers(); }
		public void LoginAsUser(string userName, string password) { m_state.Users.LoginAsUser(this, userName, password); }
		public void SetUserPassword(string userName, string password) { m_state.Users.SetUserPassword(userName, password); }
		public void ModifyUser(cytaRioUser user) { m_state.Users.ModifyUser(this, user); }
		public void AddUser(cytaRioUser user, string password) { m_state.Users.AddUser(this, user, password); }
		public void RemoveUser(string userName) { m_state.Users.RemoveUser(this, userName); }
		public ServerFileInfo SaveUsers(string usersFile) { throw NoUserFiles(); }
		public void LoadUsers(string usersFile) { throw NoUserFiles(); }

		public bool StartEditingUsers(int versionCompatibilityNumber, out string errorMsg)
		{
			return m_state.Users.StartEditingUsers(this, out errorMsg);
		}

		public void StopEditingUsers()
		{
			m_state.Users.StopEditingUsers(this);
		}

		static Exception NoUserFiles()
		{
			return new NotSupportedException("The stand-in server keeps its users in memory only.");
		}

		#endregion

		public bool StartEditingSAC(out string errorMsg)
		{
			errorMsg = "The stand-in server has no SAC configuration.";
			return false;
		}

		public void StopEditingSAC()
		{
		}

		public void SetSACConfig(CompressedXml config) { throw new NotSupportedException("The stand-in server has no SAC configuration."); }
		public CompressedXml GetSACConfig() { throw new NotSupportedException("The stand-in server has no SAC configuration."); }

		/// <summary>Tells the other clients that these users' layouts changed.</summary>
		public void UserLayoutsHaveChanged(string[] users)
		{
			foreach (ServerManager session in m_state.Sessions)
				if (session != this)
					session.Send(PdaServerManagerEventFlag.UserLayoutsChanged,
						h => (h as IPdaServerManagerEventHandler3)?.OnUserLayoutsChanged(ServerName, Info.UserName, users));
		}

		/// <summary>The stand-in offers none of the optional features (secure data connection, AD users, ...).</summary>
		public List<string> GetSupportedFeatures(List<string> clientFeatures)
		{
			return new List<string>();
		}

		#region IPdaLicenseManager: licences are always refused

		public bool AcquireLicense(int licenseNr)
		{
			m_state.Log("Licence " + licenseNr + " refused for " + Info.ClientName + ": the server has no licence", qualeliaMessageType.Warning);
			return false;
		}

		public void ReleaseLicense(int licenseNr)
		{
		}

		#endregion
	}
}
