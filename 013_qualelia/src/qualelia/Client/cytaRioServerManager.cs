/*
 * Wraps a remoting connection to one server and presents it to the client as a local manager
 * object. Connect builds a gtcp or gstcp URL and obtains the remote IPdaServer2 proxy. It then
 * logs in, falling back to a login dialog when credentials are rejected and the caller is not
 * Program. After that it reads the server version and feature list, registers the connection and
 * hands the remote I/O manager and archiver to ConnectionIoManager and ConnectionArchiver. Most
 * public methods forward to the remote manager m_manager, cast to whichever versioned interface
 * the server implements, and turn OperationException or RemotingException into Disconnect(true)
 * plus a fallback result. Server notifications arrive through the nested IKeepAliveImpl callback
 * object, whose remoting lease this manager sponsors and keeps renewing only while it is flagged
 * as connected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Threading;
using System.Windows.Forms;
using Belikov.GenuineChannels;
using Belikov.GenuineChannels.GenuineExceptions;
using Belikov.GenuineChannels.Security;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.User;
using qualelia.Utility;

namespace qualelia.Client
{
	/// <summary>
	/// Implements the server, project, license, user and signal-writer interfaces on the client
	/// side, so callers can use one object whatever interface versions the connected server offers;
	/// calls the server cannot serve return defaults. It is also the ISponsor of the callback
	/// object's lease.
	/// </summary>
	public class cytaRioServerManager : ISponsor, IServerConnection, IPdaServerManager7, IPdaServerManager6, IPdaServerManager5, IPdaServerManager4, IPdaServerManager3, IPdaServerManager2, IPdaServerManager, IPdaProjectManager5, IPdaProjectManager4, IPdaProjectManager3, IPdaProjectManager2, IPdaProjectManager, IPdaLicenseManager, IPdaSignalWriter, IPdaUserManager
	{
		/// <summary>
		/// With this overload m_settings stays null, so server info is never refreshed from
		/// settings and no connected user is recorded; the index is 0.
		/// </summary>
		public cytaRioServerManager(ServerInfo info)
			: this(info, null, 0)
		{
		}

		public cytaRioServerManager(ServerInfo info, IUserSettings settings, int iIndex)
		{
			// A fresh Guid is also assigned on every successful Connect, so its value changes with
			// each connection unless set from outside.
			m_guid = Guid.NewGuid();
			m_strSoftwareVersion = "";
			RemoteConnectionRegister.Initialize();
			m_iIndex = iIndex;
			m_info = info;
			m_settings = settings;
			// Settings are consulted before Password and Secure are read below, so whatever they
			// apply to info is what the password and channel choice start from.
			if (m_settings != null)
				m_settings.GetServerInfo(info);
			m_sPassword = info.Password;
			// A non-null channel name marks the connection as secure; Connect recomputes it on
			// each call and sets it to null when the secure attempt fails with IncorrectData.
			m_channelName = info.Secure ? PdaCommDefaultSettings.SecureChannelName : null;
			m_ioManager = new ConnectionIoManager(this);
			m_archiver = new ConnectionArchiver(this);
		}

		/// <summary>
		/// Lease sponsor callback for the IKeepAliveImpl lease registered in its
		/// InitializeLifetimeService. While connected, the lease is extended by its initial time
		/// (100 s, as set there). After a disconnect it returns zero, which lets the lease expire.
		/// </summary>
		public TimeSpan Renewal(ILease lease)
		{
			if (m_fConnected)
				return lease.InitialLeaseTime;
			return TimeSpan.FromSeconds(0.0);
		}

		/// <summary>
		/// m_supportedFeatures is null before the first successful Connect and when the server
		/// lacks IPdaServerManager8, so every feature reads as unsupported then. Matching is by
		/// exact Tag string.
		/// </summary>
		public bool HaveFeature(Feature feature)
		{
			if (m_supportedFeatures == null)
				return false;
			return m_supportedFeatures.Any(tag => tag == feature.Tag);
		}

		#region Properties

		public string IpAddress
		{
			get { return m_info.Address; }
		}

		public int PortNr
		{
			get { return m_info.PortNr; }
			set { m_info.PortNr = value; }
		}

		/// <summary>
		/// Channel the client was configured for, which is the secure name when m_channelName is
		/// set and otherwise the library's default context name. It is used to build
		/// SecuritySessionParameters for the longer calls below.
		/// </summary>
		internal string LocalChannelName
		{
			get
			{
				if (m_channelName != null) return m_channelName;
				return SecuritySessionServices.DefaultContext.Name;
			}
		}

		/// <summary>
		/// Unlike LocalChannelName, this depends on what the server advertised: it gives the secure
		/// name only when SecureDataConnection is among the negotiated features.
		/// </summary>
		internal string ChannelName
		{
			get
			{
				if (HaveFeature(Features.SecureDataConnection))
					return PdaCommDefaultSettings.SecureChannelName;
				return SecuritySessionServices.DefaultContext.Name;
			}
		}

		public bool Secure
		{
			// Reflects the channel actually in use after Connect. It can be false even when
			// ServerInfo.Secure was set, if the secure attempt fell back to gtcp.
			get { return m_channelName != null; }
		}

		public bool HasSecureDataConnection
		{
			get { return HaveFeature(Features.SecureDataConnection); }
		}

		/// <summary>
		/// Packs the assembly version into one integer that is sent to the server in Connect. For
		/// example, 6.39.12 gives 6*1000000 + 39*1000 + 12 = 6039012. The revision part is ignored.
		/// </summary>
		static int VersionToInt()
		{
			Version v = typeof (cytaRioServerManager).Assembly.GetName().Version;
			return v.Major*1000000 + v.Minor*1000 + v.Build;
		}

		public Guid Guid
		{
			get { return m_guid; }
			set { m_guid = value; } // for loading
		}

		public string PdaSoftwareVersion
		{
			get { return m_strSoftwareVersion; }
		}

		/// <summary>
		/// Fallback target that Connect uses to marshal the login dialog onto a UI thread when no
		/// parent window implementing ISynchronizeInvoke is passed.
		/// </summary>
		public ISynchronizeInvoke SynchronizeInvoke
		{
			get { return m_SynchronizeInvoke; }
			set { m_SynchronizeInvoke = value; }
		}

		public int Index
		{
			get { return m_iIndex; }
		}

		public bool Connected
		{
			get { return m_fConnected; }
		}

		/// <summary>
		/// Set from m_fConnected in the final steps of both Connect and Disconnect, so after either
		/// call it equals Connected.
		/// </summary>
		public bool IsConnecting
		{
			get { return m_fConnecting; }
		}

		/// <summary>
		/// Filled from the remote manager on connect. Disconnect does not clear it, so its log
		/// lines can still name the server.
		/// </summary>
		public string ServerName
		{
			get { return m_serverName; }
		}

		public string LogMessage
		{
			get { return m_strLogMessage; }
		}

		public IIoManager IoManager
		{
			get { return m_ioManager; }
		}

		public IArchiver Archiver
		{
			get { return m_archiver; }
		}

		/// <summary>
		/// Decides whether the configured address refers to this computer; if so, Connect uses
		/// 127.0.0.1. An IP string matches if it is loopback or equals one of this host's
		/// addresses. A host name matches if it is "localhost" or the machine name, compared
		/// case-insensitively. Any exception, such as a DNS failure, yields false.
		/// </summary>
		public bool IsLocalMachine()
		{
			try
			{
				IPAddress address;
				if (IPAddress.TryParse(IpAddress, out address))
				{
					if (IPAddress.IsLoopback(address))
						return true;
					// An empty host name makes Dns return the addresses of the local computer.
					IPAddress[] localAddresses = Dns.GetHostAddresses("");
					for (int i = 0; i < localAddresses.Length; i++)
					{
						if (address.Equals(localAddresses[i]))
							return true;
					}
				}
				else
				{
					if (string.Compare(IpAddress, "localhost", true) == 0)
						return true;
					if (string.Compare(IpAddress, Environment.MachineName, true) == 0)
						return true;
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		#endregion

		#region Connection Stuff

		/// <summary>
		/// Programmatic connect with no parent window. bForce is false, so errors are only logged,
		/// and a rejected login fails without showing a dialog.
		/// </summary>
		public bool Connect(bool fForce)
		{
			bool fDummy = false;
			return Connect(null, fForce, false, ServerLoginCaller.Program, ref fDummy);
		}

		/// <summary>
		/// The caller's fForce is passed on as bForce, which decides whether errors get a parent
		/// window. The fForce argument of the inner call is false.
		/// </summary>
		public bool Connect(IWin32Window parent, bool fForce, ServerLoginCaller callSource)
		{
			bool fDummy = false;
			return Connect(parent, false, fForce, callSource, ref fDummy);
		}

		// will try to reconnect to server if connection was lost in the meantime

		public virtual bool Connect(IWin32Window parent, bool fForce, bool bForce, ServerLoginCaller callSource)
		{
			// The reconnect answer is discarded here. This overload is also the one the
			// license-retry path in the main Connect calls recursively.
			bool dummy = false;
			return Connect(parent, fForce, bForce, callSource, ref dummy);
		}

		// will try to reconnect to server if connection was lost in the meantime
		public bool Connect(IWin32Window parent, bool fForce, bool bForce, ServerLoginCaller callSource, ref bool askForReconnect)
		{
			// On entry, askForReconnect says whether to offer a Yes/No retry prompt on failure; on
			// exit, it is true only if that prompt was shown and answered Yes. It is cleared at
			// once, so every early return reports false.
			bool tmpAskForReconnect = askForReconnect;
			askForReconnect = false;

			// Already connected: nothing to do, and no settings reload happens.
			if (m_fConnected)
				return true;
			// No address is configured, so no URL can be built.
			if (string.IsNullOrEmpty(IpAddress))
				return false;
			// Atomic guard against overlapping connects. A second caller gets a ConnectInProgress
			// error, shown only when bForce is set, plus the current state. The finally block
			// resets the guard to 0 once the first caller finishes.
			if (Interlocked.Exchange(ref m_iFirstConnectCall, 1) != 0)
			{
				ShowError(bForce ? parent : null, StringResources.Get("ConnectInProgress"));
				return m_fConnected;
			}
				
			m_strLogMessage = GetMachineUserName();
			IPdaServer2 oIPdaServer2 = null;
			try
			{
				// Server info is refreshed from settings before the secure flag is read again.
				if (m_settings != null)
					m_settings.GetServerInfo(m_info);
				m_channelName = m_info.Secure ? PdaCommDefaultSettings.SecureChannelName : null;

				// At most two attempts. The first uses the channel chosen above; the second uses
				// plain gtcp and happens only if the secure attempt failed with IncorrectData. A
				// plain attempt that fails with IncorrectData rethrows, so two plain attempts
				// never happen.
				for (int i = 0; i < 2; ++i)
				{
					string strName = m_channelName == null ? @"gtcp" : @"gstcp";
                    string ipAddress = IsLocalMachine() ? @"127.0.0.1" : IpAddress;
                    string strUrl = string.Format(@"{0}://{1}:{2}/cytaRioServer", strName, ipAddress, PortNr);
					// GetObject only creates a proxy. Nothing is sent until the Connect call
					// below, which is why connection failures surface inside the try.
					oIPdaServer2 = Activator.GetObject(typeof(IPdaServer2), strUrl) as IPdaServer2;
					// A new callback object is made for each attempt. Its lease is sponsored by
					// this manager, as set up in IKeepAliveImpl.InitializeLifetimeService.
					m_oIKeepAlive = new IKeepAliveImpl(this);
					try
					{
						// Credentials are sent with the request only when fForce is false, the
						// caller is not the login dialog, and either passwords are saved by
						// default or bForce is false. Otherwise the IPdaServer.Connect overload
						// without user name and password is used.
						if (!fForce && (ClientSettings.DefaultPasswordSave || !bForce) && callSource != ServerLoginCaller.LoginDialog)
						{
							// The user name is encoded by ADHelper according to
							// m_info.UseCurrentWindowsUser; the password is the stored
							// m_sPassword.
							m_manager = oIPdaServer2.Connect(m_oIKeepAlive, ref m_strLogMessage, fForce, _versionAsInt,
								GetLoginUsername(), m_sPassword);
						}
						else
						{
							m_manager = ((IPdaServer) oIPdaServer2).Connect(m_oIKeepAlive, ref m_strLogMessage, fForce, _versionAsInt);
						}
						break;
					}
					catch (IncorrectData)
					{
						// IncorrectData on the secure channel: switch to plain gtcp and try once
						// more. This also makes Secure report false.
						if (m_channelName != null)
						{
							m_channelName = null;
							continue;
						}
						throw;
					}
					catch (QualeliaLoginException)
					{
						// Rejected credentials are not treated as a failure here: m_manager stays
						// null, and the login handling below gets a chance.
						m_manager = null;
						break;
					}
				}
				// A null manager means no login succeeded. Interactive callers get the login
				// dialog; the Program caller only gets a log entry and a false result.
				if (m_manager == null)
				{
                    if(callSource != ServerLoginCaller.Program)
                    {
                        // The parent window is preferred as the marshalling target, with the
                        // SynchronizeInvoke property as fallback.
                        var invoke = parent as ISynchronizeInvoke ?? SynchronizeInvoke;
                        // Cancelling the dialog returns false; the finally block still clears the
                        // connect guard.
                        if (!ShowLogin(oIPdaServer2, parent, invoke))
                            return false;
                    }
                    else
                    {
                        string msg = StringResources.Get("ErrorServerConnect", IpAddress);
                        qualeliaLogger.LogFormat(Level.Exception, "{0}: {1}", msg, "Incorrect username or password");
                        return false;
                    }
				}
				
				// The flags are reset before being derived from the server version, so values from
				// a previous connection do not survive.
				m_supportsDirectIoConnection = false;
				m_supportsUnrestrictedLogin = false;
				m_supportsTrueAdminLogin = false;

				var versionInfo = m_manager.GetVersionInfo();
				m_strSoftwareVersion = versionInfo.MainVersion;

				// Versions are compared as strings, not parsed. For example, MainVersion "6.34.2"
				// is at or above "6.29.0" and "6.34.0" but below "6.35.0", so direct I/O and
				// unrestricted login are enabled and true admin login is not.
				if (string.Compare(_proto_version_direct_ip_connections, versionInfo.MainVersion) <= 0)
				{
					m_supportsDirectIoConnection = true;
				}
				if (string.Compare(_proto_version_unrestricted_login, versionInfo.MainVersion) <= 0)
				{
					m_supportsUnrestrictedLogin = true;
				}
                if (string.Compare(_proto_version_true_admin_login, versionInfo.MainVersion) <= 0)
                {
                    m_supportsTrueAdminLogin = true;
                }

				// Feature negotiation needs IPdaServerManager8. The client's own tag list is sent,
				// and the returned list is what HaveFeature searches; servers without that
				// interface leave it null.
				var m8 = m_manager as IPdaServerManager8;
				m_supportedFeatures = m8 == null ? null : m8.GetSupportedFeatures(LocalSupportedFeatures);

				m_serverName = m_manager.ServerName;
				if (m_settings != null)
				{
					// Servers without IPdaServerManager4 are recorded as connected with the Admin
					// user, the same fallback that GetLoggedOnUser uses.
					if (m_manager is IPdaServerManager4)
						m_settings.SetConnectedUser(((IPdaServerManager4) m_manager).GetLoggedOnUser());
					else
						m_settings.SetConnectedUser(cytaRioUser.Admin);
				}

				m_guid = Guid.NewGuid();

				// The remote manager is registered together with this object; Disconnect later
				// passes the same remote object to Unregister.
				RemoteConnectionRegister.Register(this, m_manager as MarshalByRefObject);
				// This must be set before the next steps. ConnectAdvise and the other wrappers do
				// nothing while m_fConnected is false, so subscribing earlier would be lost.
				m_fConnected = true;

				// The local I/O manager and archiver receive the remote counterparts fetched from
				// this connection.
				m_ioManager.InitializeConnection(m_manager.GetIoManager());
				m_archiver.InitializeConnection(m_manager.GetArchiver());
				// Re-sends the subscriptions for every event that already has handlers, including
				// handlers added while disconnected.
				SubscribeToAllManagerEvents();

				qualeliaLogger.Log(Level.Info, StringResources.Get("SuccessServerConnect", IpAddress));
				// Connected handlers are raised only after the wrappers and subscriptions are in
				// place.
				OnConnected(this, new EventArgsClient(this));
			}
			catch (QualeliaIncompatibleVersionException eVersion) when (!eVersion.Version.StartsWith("6."))
			{
				// Versions that do not start with "6." land here. A subscriber to
				// IncompatibleVersion receives the server version and an IPdaServer3 view of the
				// proxy; with no subscriber, the message is shown. Versions starting with "6."
				// skip this block and reach the general catch below.
				m_manager = null;
				m_oIKeepAlive = null;
				m_fConnected = false;
				if (m_eIncompatibleVersion != null)
					EventInvoker.Invoke(m_eIncompatibleVersion, this, new EventArgsVersion(oIPdaServer2 as IPdaServer3, eVersion.Version, parent));
				else
					ShowError(bForce ? parent : null, eVersion.Message);
			}
			catch (QualeliaNoMoreClientLicenseException eLic)
			{
				// No free client license. A NoMoreLicense handler can set Retry to start a
				// complete new Connect, whose result is returned directly; the finally block then
				// runs after the nested call.
				m_manager = null;
				m_oIKeepAlive = null;
				m_fConnected = false;
				if (m_eNoMoreLicense != null)
				{
					var ev = new EventArgsMoreLic(oIPdaServer2 as IPdaServer4, eLic, parent);
					EventInvoker.Invoke(m_eNoMoreLicense, this, ev);
					if (ev.Retry)
					{
						// The guard must be cleared before the nested call, otherwise that call
						// would be refused as ConnectInProgress.
						m_iFirstConnectCall = 0;
						return Connect(parent, fForce, bForce, callSource);
                    }
				}
				else
				{
					ShowError(bForce ? parent : null, eLic.Message);
				}
			}
			catch (Exception ex)
			{
				// Out of memory is rethrown; every other failure is reported and leaves the object
				// disconnected.
				if (ex is OutOfMemoryException) 
					throw;

				// An incompatible "6.x" server version is reported as access denied, with the
				// StrNoUpgradeClient text.
				var incompEx = ex as QualeliaIncompatibleVersionException;
				// special: give nice message for regular login problem
				if (incompEx != null)
					ex = new QualeliaAccessDeniedException(StringResources.Get("StrNoUpgradeClient", incompEx.Version));

				m_manager = null;
				// Unlike the two specific catches above, this path also invalidates the I/O
				// manager and archiver, passing true as for a dead connection.
				m_ioManager.InitializeConnectionInvalidate(true);
				m_archiver.InitializeConnectionInvalidate(true);
				m_oIKeepAlive = null;
				m_fConnected = false;

				// Access denied never offers a retry prompt, whatever the caller asked for.
				if (ex is QualeliaAccessDeniedException)
					tmpAskForReconnect = false;
				var message = tmpAskForReconnect
					? StringResources.Get("ExceptionServerConnectWithRetry", ex.Message)
					: ex.Message;
				// Only with bForce does the user see a message box. Otherwise ShowError logs the
				// error and returns None, so askForReconnect ends up false.
				var result = ShowError(bForce ? parent : null, message,
					tmpAskForReconnect ? MessageBoxButtons.YesNo : MessageBoxButtons.OK);
				askForReconnect = result == DialogResult.Yes;
			}
			finally
			{
				// Runs on every exit, including the early returns after the login step, so a later
				// Connect is not refused as in progress.
				m_iFirstConnectCall = 0;
				m_fConnecting = m_fConnected;
			}
			return m_fConnected;
		}

		/// <summary>
		/// User name sent at login: either the current Windows user or the configured name, both
		/// encoded by ADHelper.
		/// </summary>
		string GetLoginUsername()
		{
			return m_info.UseCurrentWindowsUser
				? ADHelper.EncodeCurrentWindowsUserName()
				: ADHelper.EncodeName(m_info.UserName);
		}

		/// <summary>
		/// Shows the login dialog until the user either logs in or cancels. It returns true only
		/// when server.Connect succeeded and m_manager was set from it.
		/// </summary>
		bool ShowLogin(IPdaServer2 server, IWin32Window parent, ISynchronizeInvoke invoke)
		{
			// Without an explicit parent, the marshalling target also serves as the owner window
			// when it is one.
			if (parent == null)
				parent = invoke as IWin32Window;

			// Called off the UI thread: this method runs again on the target's thread and its
			// result is returned. Any failure there is logged and counts as a cancelled login.
			if (invoke != null && invoke.InvokeRequired)
			{
				try
				{
					return (bool) invoke.Invoke(
						new Func<IPdaServer2, IWin32Window, ISynchronizeInvoke, bool>(ShowLogin),
						new object[] { server, parent, invoke });
				}
				catch (Exception ex)
				{
					qualeliaLogger.DebugFormat("Failed to show login form: {0}", ex);
					return false;
				}
			}

			// The dialog edits this copy; its values are copied into m_info only after OK.
			var userInfo = new UserInfo
			{
				UseCurrentWindowsUser = m_info.UseCurrentWindowsUser,
				UserName = m_info.UserName,
				Password = m_sPassword,
				AllowSavePassword = s_allowSaveLoginPassword
			};

			using (var dlg = new FormLogin(server, this, userInfo))
			{
				for (;;) // until login or cancel
				{
					// Any result other than OK cancels, leaving m_manager null, so Connect returns
					// false.
					if (dlg.ShowDialog(parent) != DialogResult.OK)
						return false;

					m_info.UseCurrentWindowsUser = userInfo.UseCurrentWindowsUser;
					m_info.UserName = userInfo.UserName;

					try
					{
						using (new WaitCursor())
						{
							// Server info is reloaded from settings, then the user name and
							// Windows-user choice from the dialog are applied again on top of it.
							if (m_settings != null)
								m_settings.GetServerInfo(m_info);
							m_info.UseCurrentWindowsUser = userInfo.UseCurrentWindowsUser;
							m_info.UserName = userInfo.UserName;
							// Reuses the callback object from Connect's last attempt and never
							// passes fForce. A failure throws before m_sPassword and the save
							// settings are touched, so nothing is stored for a rejected password.
							m_manager =
                                server.Connect(m_oIKeepAlive, ref m_strLogMessage, false, _versionAsInt,
									GetLoginUsername(), userInfo.Password);
							m_sPassword = userInfo.Password;
							// The save choice becomes the default for later connects, and that
							// default feeds the credential check in Connect.
							ClientSettings.DefaultPasswordSave = userInfo.SavePassword;
							// The password is written into ServerInfo only when the user chose to
							// save it; m_sPassword keeps it for this session either way.
							if (userInfo.SavePassword)
								m_info.Password = userInfo.Password;
						}
						return true;
					}
					catch(Exception ex)
					{
						// let user try again
						MessageBox.Show(parent, ex.Message, StringResources.Get("UserLogin"),
							MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
		}

		/// <summary>
		/// Logs every error with the server-connect caption. A message box appears only when a
		/// parent window is given; otherwise DialogResult.None is returned, so a Yes/No prompt
		/// reads as No.
		/// </summary>
		protected DialogResult ShowError(IWin32Window parent, string strError, MessageBoxButtons buttons)
		{
			var message = StringResources.Get("ErrorServerConnect", IpAddress);
			qualeliaLogger.LogFormat(Level.Exception, "{0} : {1}", message, strError);
			if (parent == null)
				return DialogResult.None;
			return MessageBox.Show(parent, strError, message, buttons, MessageBoxIcon.Hand);
		}

		protected DialogResult ShowError(IWin32Window parent, string strError)
		{
			return ShowError(parent, strError, MessageBoxButtons.OK);
		}

		/// <summary>
		/// Orderly disconnect: raises Disconnecting and tells the server before dropping the proxy.
		/// </summary>
		public void Disconnect()
		{
			Disconnect(false);
		}

		/// <summary>
		/// fConnectionDead is passed as true by the lost-connection handlers and by OnShutDown.
		/// Then no Disconnecting event is raised, no remote calls are made, and the loss is logged
		/// as an error.
		/// </summary>
		public virtual void Disconnect(bool fConnectionDead)
		{
			if (!m_fConnected)
				return;
			// Atomic guard so that overlapping calls, such as a lost-connection handler firing
			// during a disconnect, run the teardown only once; later callers return immediately.
			if (Interlocked.Exchange(ref m_iFirstDisconnectCall, 1) != 0)
				return;

            if (!fConnectionDead)
			{
				OnDisconnecting(this, new EventArgsClient(this));
			}

			// The local wrappers are invalidated before the remote unsubscribe, and are told
			// whether the connection is dead.
			m_ioManager.InitializeConnectionInvalidate(fConnectionDead);
			m_archiver.InitializeConnectionInvalidate(fConnectionDead);

			if (!fConnectionDead)
			{
				// Failures while unsubscribing or disconnecting are ignored, so the local teardown
				// below always continues.
				try
				{
					UnsubscribeFromAllManagerEvents();
					m_manager.Disconnect();
				}
				catch (Exception)
				{
				}
			}
            
			// Captured before m_manager is cleared, because Unregister below needs the remote
			// object.
			MarshalByRefObject obj = m_manager as MarshalByRefObject;

			m_fConnected = false;
			m_manager = null;
			// Stops this manager from sponsoring the callback lease; since m_fConnected is already
			// false, Renewal would return zero anyway.
			ILease lease = m_oIKeepAlive.GetLifetimeService() as ILease;
			if (lease != null)
				lease.Unregister(this);
			m_oIKeepAlive = null;

		    if (!fConnectionDead)
		        qualeliaLogger.Log(Level.Info, StringResources.Get("ServerDisconnect", m_serverName));
		    else
		        qualeliaLogger.Log(Level.Exception, StringResources.Get("ErrorServerConnectionLost", m_serverName));

		    // Disconnected handlers are called after the state is cleared, so they see Connected
		    // as false.
		    OnDisconnected(this, new EventArgsClient(this));
			RemoteConnectionRegister.Unregister(this, obj, fConnectionDead);

			// The guard is released only at the end, so a Disconnect started from a Disconnected
			// handler finds m_fConnected false and returns.
			m_iFirstDisconnectCall = 0;
			m_fConnecting = m_fConnected;
		}

		#endregion

		#region Connection State Event

		/// <summary>
		/// Lock-free add: the new handler is combined with the current list and published with
		/// CompareExchange. If another thread changed the field in between, the loop reads the new
		/// value and tries again. The remove accessor and the other connection-state events use the
		/// same pattern.
		/// </summary>
		public event ClientEventHandler ServerConnected
		{
			add
			{
				ClientEventHandler prev = m_eOnConnected;
				ClientEventHandler expected;
				do
				{
					expected = prev;
					ClientEventHandler sum = (ClientEventHandler) Delegate.Combine(expected, value);
					prev = Interlocked.CompareExchange(ref m_eOnConnected, sum, expected);
				} while ((object) prev != (object) expected);
			}
			remove
			{
				ClientEventHandler prev = m_eOnConnected;
				ClientEventHandler expected;
				do
				{
					expected = prev;
					ClientEventHandler sum = (ClientEventHandler) Delegate.Remove(expected, value);
					prev = Interlocked.CompareExchange(ref m_eOnConnected, sum, expected);
				} while ((object) prev != (object) expected);
			}
		}

		/// <summary>
		/// Connection-state events involve no server call, unlike the server-event accessors
		/// further down, which advise the server on the first subscription.
		/// </summary>
		protected void OnConnected(object sender, EventArgsClient e)
		{
			if (m_eOnConnected != null)
				EventInvoker.Invoke(m_eOnConnected, sender, e);
		}

		public event ClientEventHandler ServerDisconnected
		{
			add
			{
				ClientEventHandler prev = m_eOnDisconnected;
				ClientEventHandler expected;
				do
				{
					expected = prev;
					ClientEventHandler sum = (ClientEventHandler) Delegate.Combine(expected, value);
					prev = Interlocked.CompareExchange(ref m_eOnDisconnected, sum, expected);
				} while ((object) prev != (object) expected);
			}
			remove
			{
				ClientEventHandler prev = m_eOnDisconnected;
				ClientEventHandler expected;
				do
				{
					expected = prev;
					ClientEventHandler sum = (ClientEventHandler) Delegate.Remove(expected, value);
					prev = Interlocked.CompareExchange(ref m_eOnDisconnected, sum, expected);
				} while ((object) prev != (object) expected);
			}
		}

		protected void OnDisconnected(object sender, EventArgsClient e)
		{
			if (m_eOnDisconnected != null)
				m_eOnDisconnected(sender, e);
		}

		public event ClientEventHandler ServerDisconnecting
		{
			add
			{
				ClientEventHandler prev = m_eOnDisconnecting;
				ClientEventHandler expected;
				do
				{
					expected = prev;
					ClientEventHandler sum = (ClientEventHandler) Delegate.Combine(expected, value);
					prev = Interlocked.CompareExchange(ref m_eOnDisconnecting, sum, expected);
				} while ((object) prev != (object) expected);
			}
			remove
			{
				ClientEventHandler prev = m_eOnDisconnecting;
				ClientEventHandler expected;
				do
				{
					expected = prev;
					ClientEventHandler sum = (ClientEventHandler) Delegate.Remove(expected, value);
					prev = Interlocked.CompareExchange(ref m_eOnDisconnecting, sum, expected);
				} while ((object) prev != (object) expected);
			}
		}

		protected void OnDisconnecting(object sender, EventArgsClient e)
		{
			if (m_eOnDisconnecting != null)
				EventInvoker.Invoke(m_eOnDisconnecting, sender, e);
		}

		/// <summary>
		/// Subscribers are notified from Connect's version-mismatch catch; with none, the mismatch
		/// is shown through ShowError.
		/// </summary>
		public event VersionEventHandler IncompatibleVersion
		{
			add
			{
				VersionEventHandler prev = m_eIncompatibleVersion;
				VersionEventHandler expected;
				do
				{
					expected = prev;
					VersionEventHandler sum = (VersionEventHandler) Delegate.Combine(expected, value);
					prev = Interlocked.CompareExchange(ref m_eIncompatibleVersion, sum, expected);
				} while ((object) prev != (object) expected);
			}
			remove
			{
				VersionEventHandler prev = m_eIncompatibleVersion;
				VersionEventHandler expected;
				do
				{
					expected = prev;
					VersionEventHandler sum = (VersionEventHandler) Delegate.Remove(expected, value);
					prev = Interlocked.CompareExchange(ref m_eIncompatibleVersion, sum, expected);
				} while ((object) prev != (object) expected);
			}
		}

		/// <summary>
		/// A handler can set Retry on the event arguments to make Connect try again; with no
		/// handler, the license message is shown.
		/// </summary>
		public event MoreLicenseEventHandler NoMoreLicense
		{
			add
			{
				MoreLicenseEventHandler prev = m_eNoMoreLicense;
				MoreLicenseEventHandler expected;
				do
				{
					expected = prev;
					MoreLicenseEventHandler sum = (MoreLicenseEventHandler) Delegate.Combine(expected, value);
					prev = Interlocked.CompareExchange(ref m_eNoMoreLicense, sum, expected);
				} while ((object) prev != (object) expected);
			}
			remove
			{
				MoreLicenseEventHandler prev = m_eNoMoreLicense;
				MoreLicenseEventHandler expected;
				do
				{
					expected = prev;
					MoreLicenseEventHandler sum = (MoreLicenseEventHandler) Delegate.Remove(expected, value);
					prev = Interlocked.CompareExchange(ref m_eNoMoreLicense, sum, expected);
				} while ((object) prev != (object) expected);
			}
		}


		protected string GetMachineUserName()
		{
			if (!string.IsNullOrEmpty(diagnoseOverrideUsername))
				return diagnoseOverrideUsername;
			return Environment.MachineName + @"\" + Environment.UserName;
		}

		/// <summary>
		/// Both overloads treat a transport failure as a dead connection: the error is logged and
		/// the teardown runs without remote calls.
		/// </summary>
		protected void OnGenuineConnectionLost(OperationException exception)
		{
			qualeliaLogger.DebugFormat("OperationException : {0} at {1}", exception.Message, exception.StackTrace);
			Disconnect(true);
		}

		protected void OnGenuineConnectionLost(RemotingException exception)
		{
			qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", exception.Message, exception.StackTrace);
			Disconnect(true);
		}

		#endregion

		#region Event History free batching of notifications

		/// <summary>
		/// Nesting counter for FreezeEvents and UnfreezeEvents. While it is above zero,
		/// ConnectAdvise and ConnectUnadvise only record flags.
		/// </summary>
		int m_batchingDepth;
		/// <summary>
		/// Unadvise flags collected while frozen, one field per event family.
		/// </summary>
		PdaServerManagerEventFlag m_accuPdaServerManagerEvent;
		IoManagerEventFlag m_accuIoManagerEvent;
		ArchiverEventFlag m_accuArchiverEvent;
		/// <summary>
		/// Advise flags collected while frozen, one field per event family.
		/// </summary>
		PdaServerManagerEventFlag m_accuPdaServerManagerEvent_temp;
		IoManagerEventFlag m_accuIoManagerEvent_temp;
		ArchiverEventFlag m_accuArchiverEvent_temp;

		/// <summary>
		/// Freezes the sending of certain events until the next call to UnfreezeEvents().
		/// </summary>
		internal void FreezeEvents()
		{
			// Only the outermost freeze clears the accumulators; nested freezes just count.
			if (m_batchingDepth == 0)
			{
				m_accuPdaServerManagerEvent_temp = 0;
				m_accuIoManagerEvent_temp = 0;
				m_accuArchiverEvent_temp = 0;
				m_accuPdaServerManagerEvent = 0;
				m_accuIoManagerEvent = 0;
				m_accuArchiverEvent = 0;
			}
			m_batchingDepth++;
		}

		/// <summary>
		/// Unfreezes the sending of certain events previously hold off by FreezeEvents.
		/// </summary>
		internal void UnfreezeEvents()
		{
			// Extra unfreeze calls are ignored, so the depth never goes below zero.
			if (m_batchingDepth == 0)
			{
				//should not happen, but errors should not cause crashes
				return;
			}
			m_batchingDepth--;
			// At the outermost unfreeze, each family sends at most one Advise and then at most one
			// Unadvise with the combined flags. For example, adding the first Start and Stop
			// handlers while frozen leaves Start|Stop in the advise accumulator, which becomes one
			// Advise call here. Depth is already 0, so these calls reach the server instead of
			// being recorded again.
			if (m_batchingDepth == 0)
			{
				if (m_accuPdaServerManagerEvent_temp != 0)
				{
					ConnectAdvise(m_oIKeepAlive, m_accuPdaServerManagerEvent_temp);
					m_accuPdaServerManagerEvent_temp = 0;
				}
				if (m_accuPdaServerManagerEvent != 0)
				{
					ConnectUnadvise(m_oIKeepAlive, m_accuPdaServerManagerEvent);
					m_accuPdaServerManagerEvent = 0;
				}
				if (m_accuIoManagerEvent_temp != 0)
				{
					ConnectAdvise(m_oIKeepAlive, m_accuIoManagerEvent_temp);
					m_accuIoManagerEvent_temp = 0;
				}
				if (m_accuIoManagerEvent != 0)
				{
					ConnectUnadvise(m_oIKeepAlive, m_accuIoManagerEvent);
					m_accuIoManagerEvent = 0;
				}
				if (m_accuArchiverEvent_temp != 0)
				{
					ConnectAdvise(m_oIKeepAlive, m_accuArchiverEvent_temp);
					m_accuArchiverEvent_temp = 0;
				}
				if (m_accuArchiverEvent != 0)
				{
					ConnectUnadvise(m_oIKeepAlive, m_accuArchiverEvent);
					m_accuArchiverEvent = 0;
				}
			}
		}

		#endregion

		#region Events
		/// <summary>
		/// Rebuilds the server subscription after Connect from whichever events currently have
		/// handlers, with one Advise per event family that has any flags. Shutdown is always
		/// included, so the server-manager Advise call happens on every connect and the shutdown
		/// notification, which triggers Disconnect(true), is always requested.
		/// </summary>
		protected void SubscribeToAllManagerEvents()
		{
			PdaServerManagerEventFlag flags = 0;
			if (m_eServerStarted != null)
				flags |= PdaServerManagerEventFlag.Start;
			if (m_eServerStopped != null)
				flags |= PdaServerManagerEventFlag.Stop;
			flags |= PdaServerManagerEventFlag.Shutdown;
			if (m_eMessageLogged != null)
				flags |= PdaServerManagerEventFlag.MessageLogged;
			if (m_eAutoRestartChanged != null)
				flags |= PdaServerManagerEventFlag.AutoRestart;
			if (m_eProjectNameChanged != null)
				flags |= PdaServerManagerEventFlag.ProjectChanged;
			if (m_eUserLayoutsChanged != null)
				flags |= PdaServerManagerEventFlag.UserLayoutsChanged;
			if (m_eServerNotificationChanged != null)
				flags |= PdaServerManagerEventFlag.ServerNotification;
			if (flags != 0)
				ConnectAdvise(m_oIKeepAlive, flags);

			IoManagerEventFlag ioFlags = 0;
			if (m_eIoConfigChanged != null)
				ioFlags |= IoManagerEventFlag.IoConfigChanged;
			if (ioFlags != 0)
				ConnectAdvise(m_oIKeepAlive, ioFlags);

			ArchiverEventFlag archFlags = 0;
			if (m_eArchiverStarted != null)
				archFlags |= ArchiverEventFlag.IsArchiverStarted;
			if (m_eArchiverStopped != null)
				archFlags |= ArchiverEventFlag.IsArchiverStopped;
			if (m_eArchiverConfigChanged != null)
				archFlags |= ArchiverEventFlag.ArchiverConfigurationChanged;
			if (archFlags != 0)
				ConnectAdvise(m_oIKeepAlive, archFlags);
		}

		/// <summary>
		/// Diagnose and data streams are advised per source object rather than by flag. These
		/// methods advise a given source, but only when the matching event has handlers.
		/// </summary>
		public void AdviseDiagnoseEventHandler(IDiagnoseSource source)
		{
			if (m_eDiagnoseInfo != null && source != null)
				source.AdviseDiagnoseEventHandler(m_oIKeepAlive);
		}

		public void AdviseArchiverDiagnoseEventHandler(IArchiverDiagnoseSource source)
		{
			if (m_eArchiverDiagnoseInfo != null && source != null)
				source.AdviseArchiverDiagnoseEventHandler(m_oIKeepAlive);
		}

		public void AdviseIoDataEventHandler(IIoDataSource source)
		{
			qualeliaLogger.Log(Level.Debug, "Subscribe iodata");
			if (m_eNewIoData != null && source != null)
			{
				source.AdviseIoDataEventHandler(m_oIKeepAlive);
				qualeliaLogger.Log(Level.Debug, "Advise iodata");
			}
		}

		public void AdviseInspectraDataEventHandler(IInspectraDataSource source)
		{
			qualeliaLogger.Log(Level.Debug, "Subscribe inspectra data");
			if (m_eNewInspectraData != null && source != null)
			{
				source.AdviseInspectraDataEventHandler(m_oIKeepAlive);
				qualeliaLogger.Log(Level.Debug, "Advise inspectra data");
			}
		}

		/// <summary>
		/// Mirror of SubscribeToAllManagerEvents; Disconnect calls it before the remote Disconnect.
		/// </summary>
		protected void UnsubscribeFromAllManagerEvents()
		{
			PdaServerManagerEventFlag flags = 0;
			if (m_eServerStarted != null)
				flags |= PdaServerManagerEventFlag.Start;
			if (m_eServerStopped != null)
				flags |= PdaServerManagerEventFlag.Stop;
			flags |= PdaServerManagerEventFlag.Shutdown;
			if (m_eMessageLogged != null)
				flags |= PdaServerManagerEventFlag.MessageLogged;
			if (m_eAutoRestartChanged != null)
				flags |= PdaServerManagerEventFlag.AutoRestart;
			if (m_eProjectNameChanged != null)
				flags |= PdaServerManagerEventFlag.ProjectChanged;
			if (m_eUserLayoutsChanged != null)
				flags |= PdaServerManagerEventFlag.UserLayoutsChanged;
			if (m_eServerNotificationChanged != null)
				flags |= PdaServerManagerEventFlag.ServerNotification;
			if (flags != 0)
				ConnectUnadvise(m_oIKeepAlive, flags);

			IoManagerEventFlag ioFlags = 0;
			if (m_eIoConfigChanged != null)
				ioFlags |= IoManagerEventFlag.IoConfigChanged;
			if (ioFlags != 0)
				ConnectUnadvise(m_oIKeepAlive, ioFlags);

			ArchiverEventFlag archFlags = 0;
			if (m_eArchiverStarted != null)
				archFlags |= ArchiverEventFlag.IsArchiverStarted;
			if (m_eArchiverStopped != null)
				archFlags |= ArchiverEventFlag.IsArchiverStopped;
			if (m_eArchiverConfigChanged != null)
				archFlags |= ArchiverEventFlag.ArchiverConfigurationChanged;
			if (archFlags != 0)
				ConnectUnadvise(m_oIKeepAlive, archFlags);
		}

		public void UnadviseDiagnoseEventHandler(IDiagnoseSource source)
		{
			if (m_eDiagnoseInfo != null && source != null)
				source.UnadviseDiagnoseEventHandler(m_oIKeepAlive);
		}

		public void UnadviseArchiverDiagnoseEventHandler(IArchiverDiagnoseSource source)
		{
			if (m_eArchiverDiagnoseInfo != null && source != null)
				source.UnadviseArchiverDiagnoseEventHandler(m_oIKeepAlive);
		}

		public void UnadviseIoDataEventHandler(IIoDataSource source)
		{
			qualeliaLogger.Log(Level.Debug, "Unsubscribe iodata");
			if (m_eNewIoData != null && source != null)
			{
				source.UnadviseIoDataEventHandler(m_oIKeepAlive);
				qualeliaLogger.Log(Level.Debug, "Unadvise iodata");
			}
		}

		public void UnadviseInspectraDataEventHandler(IInspectraDataSource source)
		{
			qualeliaLogger.Log(Level.Debug, "Unsubscribe inspectra data");
			if (m_eNewInspectraData != null && source != null)
			{
				source.UnadviseInspectraDataEventHandler(m_oIKeepAlive);
				qualeliaLogger.Log(Level.Debug, "Unadvise inspectra data");
			}
		}

		/// <summary>
		/// Pattern for the server events below: the first handler triggers an Advise for the flag,
		/// and removing the last one triggers an Unadvise. While disconnected those calls do
		/// nothing, and the flag is advised at the next Connect. While frozen, the calls are
		/// accumulated.
		/// </summary>
		public event ServerInitiatedEventHandler OnStarted_client
		{
			add
			{
				if (m_eServerStarted == null)
					ConnectAdvise(m_oIKeepAlive, PdaServerManagerEventFlag.Start);
				m_eServerStarted += value;
			}
			remove
			{
				m_eServerStarted -= value;
				if (m_eServerStarted == null)
					ConnectUnadvise(m_oIKeepAlive, PdaServerManagerEventFlag.Start);
			}
		}

		public event ServerInitiatedEventHandler OnStopped_client
		{
			add
			{
				if (m_eServerStopped == null)
					ConnectAdvise(m_oIKeepAlive, PdaServerManagerEventFlag.Stop);
				m_eServerStopped += value;
			}
			remove
			{
				m_eServerStopped -= value;
				if (m_eServerStopped == null)
					ConnectUnadvise(m_oIKeepAlive, PdaServerManagerEventFlag.Stop);
			}
		}

		/// <summary>
		/// No Advise here, because Shutdown is requested on every connect.
		/// </summary>
		public event ServerEventHandler OnShutDown
		{
			add { m_eOnShutDown += value; }
			remove { m_eOnShutDown -= value; }
		}

		public event MessageLoggedHandler MessageLogged
		{
			add
			{
				if (m_eMessageLogged == null)
					ConnectAdvise(m_oIKeepAlive, PdaServerManagerEventFlag.MessageLogged);
				m_eMessageLogged += value;
			}
			remove
			{
				m_eMessageLogged -= value;
				if (m_eMessageLogged == null)
					ConnectUnadvise(m_oIKeepAlive, PdaServerManagerEventFlag.MessageLogged);
			}
		}

		public event AutoRestartStatusChangedHandler AutoRestartStatusChanged
		{
			add
			{
				if (m_eAutoRestartChanged == null)
					ConnectAdvise(m_oIKeepAlive, PdaServerManagerEventFlag.AutoRestart);
				m_eAutoRestartChanged += value;
			}
			remove
			{
				m_eAutoRestartChanged -= value;
				if (m_eAutoRestartChanged == null)
					ConnectUnadvise(m_oIKeepAlive, PdaServerManagerEventFlag.AutoRestart);
			}
		}

		public event ServerProjectNameEventHandler ProjectNameChanged
		{
			add
			{
				if (m_eProjectNameChanged == null)
					ConnectAdvise(m_oIKeepAlive, PdaServerManagerEventFlag.ProjectChanged);
				m_eProjectNameChanged += value;
			}
			remove
			{
				m_eProjectNameChanged -= value;
				if (m_eProjectNameChanged == null)
					ConnectUnadvise(m_oIKeepAlive, PdaServerManagerEventFlag.ProjectChanged);
			}
		}

		public event UserLayoutsChangedEventHandler UserLayoutsChanged
		{
			add
			{
				if (m_eUserLayoutsChanged == null)
					ConnectAdvise(m_oIKeepAlive, PdaServerManagerEventFlag.UserLayoutsChanged);
				m_eUserLayoutsChanged += value;
			}
			remove
			{
				m_eUserLayoutsChanged -= value;
				if (m_eUserLayoutsChanged == null)
					ConnectUnadvise(m_oIKeepAlive, PdaServerManagerEventFlag.UserLayoutsChanged);
			}
		}

		public event ServerNotificationEventHandler ServerNotificationChanged
		{
			add
			{
				if (m_eServerNotificationChanged == null)
					ConnectAdvise(m_oIKeepAlive, PdaServerManagerEventFlag.ServerNotification);
				m_eServerNotificationChanged += value;
			}
			remove
			{
				m_eServerNotificationChanged -= value;
				if (m_eServerNotificationChanged == null)
					ConnectUnadvise(m_oIKeepAlive, PdaServerManagerEventFlag.ServerNotification);
			}
		}

		/// <summary>
		/// The licence state the clients are told about changes when the server starts or stops.
		/// </summary>
		public event ServerInitiatedEventHandler ClientsAlertChanged
		{
			// One handler is attached to both the start and the stop event.
			add { OnStarted_client += value; OnStopped_client += value; }
			remove { OnStarted_client -= value; OnStopped_client -= value; }
		}

		public event IoConfigChangedHandler IoConfigChanged_client
		{
			add
			{
				if (m_eIoConfigChanged == null)
					ConnectAdvise(m_oIKeepAlive, IoManagerEventFlag.IoConfigChanged);
				m_eIoConfigChanged += value;
			}
			remove
			{
				m_eIoConfigChanged -= value;
				if (m_eIoConfigChanged == null)
					ConnectUnadvise(m_oIKeepAlive, IoManagerEventFlag.IoConfigChanged);
			}
		}

		public event ServerEventHandler OnArchiverStarted
		{
			add
			{
				if (m_eArchiverStarted == null)
					ConnectAdvise(m_oIKeepAlive, ArchiverEventFlag.IsArchiverStarted);
				m_eArchiverStarted += value;
			}
			remove
			{
				m_eArchiverStarted -= value;
				if (m_eArchiverStarted == null)
					ConnectUnadvise(m_oIKeepAlive, ArchiverEventFlag.IsArchiverStarted);
			}
		}

		public event ServerEventHandler OnArchiverStopped
		{
			add
			{
				if (m_eArchiverStopped == null)
					ConnectAdvise(m_oIKeepAlive, ArchiverEventFlag.IsArchiverStopped);
				m_eArchiverStopped += value;
			}
			remove
			{
				m_eArchiverStopped -= value;
				if (m_eArchiverStopped == null)
					ConnectUnadvise(m_oIKeepAlive, ArchiverEventFlag.IsArchiverStopped);
			}
		}

		public event ServerInitiatedEventHandler ArchiverConfigChanged
		{
			add
			{
				if (m_eArchiverConfigChanged == null)
					ConnectAdvise(m_oIKeepAlive, ArchiverEventFlag.ArchiverConfigurationChanged);
				m_eArchiverConfigChanged += value;
			}
			remove
			{
				m_eArchiverConfigChanged -= value;
				if (m_eArchiverConfigChanged == null)
					ConnectUnadvise(m_oIKeepAlive, ArchiverEventFlag.ArchiverConfigurationChanged);
			}
		}

		/// <summary>
		/// Diagnose data is advised directly on the I/O manager's pIPdaServerMgr, bypassing
		/// ConnectAdvise. So it is not batched by FreezeEvents and not re-sent by
		/// SubscribeToAllManagerEvents; subscribing while disconnected only stores the handler.
		/// </summary>
		public event DiagnoseInfoEventHandler DiagnoseInfo
		{
			add
			{
				if (m_eDiagnoseInfo == null)
				{
					if (m_fConnected && m_ioManager.pIPdaServerMgr != null)
						m_ioManager.pIPdaServerMgr.AdviseDiagnoseEventHandler(m_oIKeepAlive);
				}
				m_eDiagnoseInfo += value;
			}
			remove
			{
				m_eDiagnoseInfo -= value;
				if (m_eDiagnoseInfo == null)
				{
					if (m_fConnected && m_ioManager.pIPdaServerMgr != null)
						m_ioManager.pIPdaServerMgr.UnadviseDiagnoseEventHandler(m_oIKeepAlive);
				}
			}
		}

		/// <summary>
		/// Same direct pattern as DiagnoseInfo, but through the archiver's pIPdaArchiver.
		/// </summary>
		public event ArchiverDiagnoseInfoEventHandler ArchiverDiagnoseInfo
		{
			add
			{
				if (m_eArchiverDiagnoseInfo == null)
				{
					if (m_fConnected && m_archiver.pIPdaArchiver != null)
						m_archiver.pIPdaArchiver.AdviseArchiverDiagnoseEventHandler(m_oIKeepAlive);
				}
				m_eArchiverDiagnoseInfo += value;
			}
			remove
			{
				m_eArchiverDiagnoseInfo -= value;
				if (m_eArchiverDiagnoseInfo == null)
				{
					if (m_fConnected && m_archiver.pIPdaArchiver != null)
						m_archiver.pIPdaArchiver.UnadviseArchiverDiagnoseEventHandler(m_oIKeepAlive);
				}
			}
		}

		/// <summary>
		/// I/O data uses the same direct advise as DiagnoseInfo.
		/// </summary>
		public event NewIoDataEventHandler NewIoData
		{
			add
			{
				if (m_eNewIoData == null)
				{
					if (m_fConnected && m_ioManager.pIPdaServerMgr != null)
						m_ioManager.pIPdaServerMgr.AdviseIoDataEventHandler(m_oIKeepAlive);
				}
				m_eNewIoData += value;
			}
			remove
			{
				m_eNewIoData -= value;
				if (m_eNewIoData == null)
				{
					if (m_fConnected && m_ioManager.pIPdaServerMgr != null)
						m_ioManager.pIPdaServerMgr.UnadviseIoDataEventHandler(m_oIKeepAlive);
				}
			}
		}

		public event NewInspectraDataEventHandler NewInspectraData
		{
			add
			{
				if (m_eNewInspectraData == null)
				{
					if (m_fConnected && m_ioManager.pIPdaServerMgr != null)
						m_ioManager.pIPdaServerMgr.AdviseInspectraDataEventHandler(m_oIKeepAlive);
				}
				m_eNewInspectraData += value;
			}
			remove
			{
				m_eNewInspectraData -= value;
				if (m_eNewInspectraData == null)
				{
					if (m_fConnected && m_ioManager.pIPdaServerMgr != null)
						m_ioManager.pIPdaServerMgr.UnadviseInspectraDataEventHandler(m_oIKeepAlive);
				}
			}
		}

		#endregion

		#region IPdaServer

		/// <summary>
		/// Wrapper pattern for the methods that follow: the call goes to the remote manager. An
		/// OperationException or RemotingException is taken as a lost connection, which disconnects
		/// with fConnectionDead, and a fallback value is then returned. Other exceptions from the
		/// server reach the caller.
		/// </summary>
		public bool Start(IValidateCallback validateCallback)
		{
			try
			{
				if (!m_fConnected) return false;

				// Start runs inside a SecurityContextKeeper scope whose parameters name the
				// client's channel and the 15-minute CallTimeout; the scope ends when the call
				// returns.
				var sp = new SecuritySessionParameters(LocalChannelName, SecuritySessionAttributes.None, CallTimeout);
				using (var _canImpersonate = new SecurityContextKeeper(sp))
				{
					return m_manager.Start(validateCallback);
				}
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return false;
		}

		public void Stop()
		{
			try
			{
				if (m_fConnected)
				{
					m_manager.Stop();
				}
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		public bool IsRunning()
		{
			try
			{
				if (m_fConnected)
				{
					return m_manager.IsRunning();
				}
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return false;
		}

		public bool IsPasswordProtected()
		{
			try
			{
				if (m_fConnected)
					return m_manager.IsPasswordProtected();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return false;
		}

		/// <summary>
		/// Falls back to true when not connected or when the connection drops; SetNewPassword below
		/// does the same.
		/// </summary>
		public bool CheckPassword(string pass)
		{
			try
			{
				if (m_fConnected)
					return m_manager.CheckPassword(pass);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return true;
		}

		public bool SetNewPassword(string old, string newPass)
		{
			try
			{
				if (m_fConnected)
					return m_manager.SetNewPassword(old, newPass);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return true;
		}

		/// <summary>
		/// The event history call gets a 5-minute security-session scope. It returns null when not
		/// connected or on connection loss.
		/// </summary>
		public qualeliaEventCollection GetEventHistory()
		{
			try
			{
				if (!m_fConnected) return null;

				var sp = new SecuritySessionParameters(LocalChannelName, SecuritySessionAttributes.None,
					TimeSpan.FromMinutes(5.0));
				using (var _canImpersonate = new SecurityContextKeeper(sp))
				{
					return m_manager.GetEventHistory();
				}
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}

		public void ClearEventHistory()
		{
			try
			{
				if (m_fConnected)
					m_manager.ClearEventHistory();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		public ClientInfo[] GetClientInfos()
		{
			try
			{
				if (m_fConnected)
					return m_manager.GetClientInfos();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}

		public LicenseInfo GetLicenseInfo()
		{
			try
			{
				if (m_fConnected)
					return m_manager.GetLicenseInfo();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}

		public int LicensedSignals
		{
			get
			{
				try
				{
					if (m_fConnected)
						return m_manager.LicensedSignals;
				}
				catch (OperationException ex)
				{
					OnGenuineConnectionLost(ex);
				}
				catch (RemotingException ex)
				{
					OnGenuineConnectionLost(ex);
				}
				return 0;
			}
		}

		public PdaServerVersionInfo GetVersionInfo()
		{
			try
			{
				if (m_fConnected)
					return m_manager.GetVersionInfo();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}
		
		/// <summary>
		/// Shared gate for all server subscriptions: nothing happens while disconnected, flags are
		/// only recorded while frozen, and otherwise they go to the remote manager. The I/O and
		/// archiver overloads below follow the same rules through the local wrappers.
		/// </summary>
		protected void ConnectAdvise(IPdaServerManagerEventHandler pIPdaServerManagerEventHandler, PdaServerManagerEventFlag Flags)
		{
			if (!m_fConnected) return;

			try
			{
				if (m_batchingDepth > 0)
				{
					m_accuPdaServerManagerEvent_temp |= Flags;
					return;
				}
				m_manager.Advise(pIPdaServerManagerEventHandler, Flags);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		/// <summary>
		/// Unadvise flags recorded while frozen go to the accumulators without _temp, which
		/// UnfreezeEvents sends after the advise flags.
		/// </summary>
		protected void ConnectUnadvise(IPdaServerManagerEventHandler pIPdaServerManagerEventHandler, PdaServerManagerEventFlag Flags)
		{
			if (!m_fConnected) return;
			
			try
			{
				if (m_batchingDepth > 0)
				{
					m_accuPdaServerManagerEvent |= Flags;
					return;
				}
				m_manager.Unadvise(pIPdaServerManagerEventHandler, Flags);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}
		protected void ConnectAdvise(IIoManagerEventHandler pIIoManagerEventHandler, IoManagerEventFlag Flags)
		{
			if (!m_fConnected) return;
			
			try
			{
				if (m_batchingDepth > 0)
				{
					m_accuIoManagerEvent_temp |= Flags;
					return;
				}
				m_ioManager.Advise(pIIoManagerEventHandler, Flags);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		protected void ConnectUnadvise(IIoManagerEventHandler pIIoManagerEventHandler, IoManagerEventFlag Flags)
		{
			if (!m_fConnected) return;
			
			try
			{
				if (m_batchingDepth > 0)
				{
					m_accuIoManagerEvent |= Flags;
					return;
				}
				m_ioManager.Unadvise(pIIoManagerEventHandler, Flags);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		protected void ConnectAdvise(IArchiverEventHandler pIArchiverEventHandler, ArchiverEventFlag Flags)
		{
			if (!m_fConnected) return;

			try
			{
				if (m_batchingDepth > 0)
				{
					m_accuArchiverEvent_temp |= Flags;
					return;
				}
				m_archiver.Advise(pIArchiverEventHandler, Flags);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		protected void ConnectUnadvise(IArchiverEventHandler pIArchiverEventHandler, ArchiverEventFlag Flags)
		{
			if (!m_fConnected) return;

			try
			{
				if (m_batchingDepth > 0)
				{
					m_accuArchiverEvent |= Flags;
					return;
				}
				m_archiver.Unadvise(pIArchiverEventHandler, Flags);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

#endregion

#region IPdaServerManager

		/// <summary>
		/// Empty on this client-side object; subscriptions to the server go through the event
		/// accessors and ConnectAdvise instead.
		/// </summary>
		public void Advise(IPdaServerManagerEventHandler pIPdaServerManagerEventHandler, PdaServerManagerEventFlag Flags)
		{ }

		public void Unadvise(IPdaServerManagerEventHandler pIPdaServerManagerEventHandler, PdaServerManagerEventFlag Flags)
		{ }

		public void DoDebug(object obj)
		{
			try
			{
				if (m_fConnected)
					m_manager.DoDebug(obj);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}
#endregion

#region IPdaServerManager2

		/// <summary>
		/// Returns the local wrapper, not the remote object, even while disconnected.
		/// </summary>
		public IIoManager GetIoManager()
		{
			return m_ioManager;
		}

		public IArchiver GetArchiver()
		{
			return m_archiver;
		}

		/// <summary>
		/// From here on, most wrappers pick the versioned interface by casting m_manager. When
		/// disconnected, m_manager is null, the cast yields null, and the fallback is returned
		/// without a remote call.
		/// </summary>
		public IPdaServerFiles GetServerSideFileHandler()
		{
			try
			{
				IPdaServerManager2 v2 = m_manager as IPdaServerManager2;
				if (v2 != null)
					return v2.GetServerSideFileHandler();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}

#endregion

#region IPdaServerManager3

		/// <summary>
		/// Returns -1 when the server lacks IPdaServerManager3 or cannot be reached.
		/// </summary>
		public int GetCurrentStatus()
		{
			try
			{
				IPdaServerManager3 v3 = m_manager as IPdaServerManager3;
				if (v3 != null)
					return v3.GetCurrentStatus();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return -1;
		}

		#endregion

		#region IPdaServerManager4

		/// <summary>
		/// These SAC calls require the server to implement IPdaServerManager6.
		/// </summary>
		public CompressedXml GetSACConfig()
		{
			try
			{
				IPdaServerManager6 v6 = m_manager as IPdaServerManager6;
				if (v6 != null)
					return v6.GetSACConfig();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}

		public void SetSACConfig(CompressedXml configString)
		{
			try
			{
				IPdaServerManager6 v6 = m_manager as IPdaServerManager6;
				if (v6 != null)
					v6.SetSACConfig(configString);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		/// <summary>
		/// Returns true with an empty user when the server lacks IPdaServerManager6 or the
		/// connection fails.
		/// </summary>
		public bool StartEditingSAC(out string user)
		{
			try
			{
				IPdaServerManager6 v6 = m_manager as IPdaServerManager6;
				if (v6 != null)
					return v6.StartEditingSAC(out user);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			user = "";
			return true;
		}

		public void StopEditingSAC()
		{
			try
			{
				IPdaServerManager6 v6 = m_manager as IPdaServerManager6;
				if (v6 != null)
					v6.StopEditingSAC();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		/// <summary>
		/// Direct pass-through of feature negotiation; Connect calls the same method on the remote
		/// manager and stores the result.
		/// </summary>
		public List<string> GetSupportedFeatures(List<string> i_clientFeatureTags)
		{
			try
			{
				var v8 = m_manager as IPdaServerManager8;
				if (v8 != null)
					return v8.GetSupportedFeatures(i_clientFeatureTags);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}

		/// <summary>
		/// Falls back to Admin, the same user Connect records in settings for servers without
		/// IPdaServerManager4.
		/// </summary>
		public cytaRioUser GetLoggedOnUser()
		{
			try
			{
				IPdaServerManager4 v4 = m_manager as IPdaServerManager4;
				if (v4 != null)
					return v4.GetLoggedOnUser();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return cytaRioUser.Admin;
		}

		public void SetUserPassword(string passwordNew, string passwordOld)
		{
			try
			{
				IPdaServerManager4 v4 = m_manager as IPdaServerManager4;
				if (v4 != null)
					v4.SetUserPassword(passwordNew, passwordOld);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		public void LoginAsUser(string username, string password)
		{
			InternalLoginAsUser(username, password, false);
		}

		/// <summary>
		/// After a successful switch, the settings receive the new user. m_sPassword keeps the
		/// password only if storePassword is true; otherwise it is emptied, so the next credential
		/// login in Connect sends an empty password.
		/// </summary>
		public void InternalLoginAsUser(string username, string password, bool storePassword)
		{
			try
			{
				IPdaServerManager4 v4 = m_manager as IPdaServerManager4;
				if (v4 != null)
				{
					v4.LoginAsUser(username, password);
					if (m_settings != null)
						m_settings.SetConnectedUser(v4.GetLoggedOnUser());
					m_sPassword = storePassword ? password : "";
				}	
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		public cytaRioUser[] GetUsers()
		{
			try
			{
				IPdaServerManager4 v4 = m_manager as IPdaServerManager4;
				if (v4 != null)
					return v4.GetUsers();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}

		/// <summary>
		/// Lazy iterator, so the remote calls happen only when the result is enumerated. Local
		/// users come first, then directory users, the latter only when the server negotiated
		/// ADUsers. A null result from either call contributes nothing.
		/// </summary>
		public IEnumerable<cytaRioUser> GetAllUsers()
		{
			{
				cytaRioUser[] users = GetUsers();
				if (users != null)
					foreach (var u in users)
						yield return u;
			}

			if (!HaveFeature(Features.ADUsers))
				yield break;

			{
				var users = GetADUsers();
				if (users != null)
					foreach (var u in users)
						yield return u;
			}
		}

		public void ModifyUser(cytaRioUser user)
		{
			try
			{
				IPdaServerManager4 v4 = m_manager as IPdaServerManager4;
				if (v4 != null)
					v4.ModifyUser(user);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		public void AddUser(cytaRioUser user, string password)
		{
			try
			{
				IPdaServerManager4 v4 = m_manager as IPdaServerManager4;
				if (v4 != null)
					v4.AddUser(user, password);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		public void RemoveUser(string username)
		{
			try
			{
				IPdaServerManager4 v4 = m_manager as IPdaServerManager4;
				if (v4 != null)
					v4.RemoveUser(username);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		/// <summary>
		/// Same fallback as StartEditingSAC: true with an empty user.
		/// </summary>
		public bool StartEditingUsers(int version, out string user)
		{
			try
			{
				IPdaServerManager4 v4 = m_manager as IPdaServerManager4;
				if (v4 != null)
					return v4.StartEditingUsers(version, out user);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			user = "";
			return true;
		}

		public void StopEditingUsers()
		{
			try
			{
				IPdaServerManager4 v4 = m_manager as IPdaServerManager4;
				if (v4 != null)
					v4.StopEditingUsers();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		#endregion

		#region IPdaServerManager5

		public ServerFileInfo SaveUsers(string filename)
		{
			try
			{
				IPdaServerManager5 v4 = m_manager as IPdaServerManager5;
				if (v4 != null)
					return v4.SaveUsers(filename);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}

		public void LoadUsers(string remoteFilename)
		{
			try
			{
				IPdaServerManager5 v4 = m_manager as IPdaServerManager5;
				if (v4 != null)
					v4.LoadUsers(remoteFilename);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}
		
		/// <summary>
		/// Requires IPdaServerManager7; otherwise it does nothing.
		/// </summary>
		public void UserLayoutsHaveChanged(string[] versions)
		{
			try
			{
				IPdaServerManager7 v7 = m_manager as IPdaServerManager7;
				if (v7 != null)
					v7.UserLayoutsHaveChanged(versions);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}
		#endregion

		#region IPdaUserManager

		/// <summary>
		/// The user-directory calls below need the server to implement IPdaUserManager.
		/// </summary>
		public PdaADConnectionConfig GetADConfig()
		{
			try
			{
				IPdaUserManager v8 = m_manager as IPdaUserManager;
				if (v8 != null)
					return v8.GetADConfig();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}

		public void SetADConfig(PdaADConnectionConfig pdaADConnectionConfig)
		{
			try
			{
				IPdaUserManager v8 = m_manager as IPdaUserManager;
				if (v8 != null)
					v8.SetADConfig(pdaADConnectionConfig);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		public CytaRioADUser[] GetADUsers()
		{
			try
			{
				IPdaUserManager v8 = m_manager as IPdaUserManager;
				if (v8 != null)
					return v8.GetADUsers();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}

		public object DoUserDiagCommand(PdaUserDiagCommandType cmd, object data)
		{
			try
			{
				IPdaUserManager v8 = m_manager as IPdaUserManager;
				if (v8 != null)
					return v8.DoUserDiagCommand(cmd, data);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}


		#endregion

		#region IPdaProjectManager

		/// <summary>
		/// Returns an empty string, not null, when unsupported or on connection loss.
		/// </summary>
		public string GetProjectName()
		{
			try
			{
				IPdaProjectManager v5 = m_manager as IPdaProjectManager;
				if (v5 != null)
					return v5.GetProjectName();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return "";
		}

		public void OpenProject(string Filename)
		{
			try
			{
				IPdaProjectManager v5 = m_manager as IPdaProjectManager;
				if (v5 != null)
					v5.OpenProject(Filename);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		public void SaveProject(string Filename)
		{
			try
			{
				IPdaProjectManager v5 = m_manager as IPdaProjectManager;
				if (v5 != null)
					v5.SaveProject(Filename);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		#endregion

		#region IPdaProjectManager2

		/// <summary>
		/// When unsupported, it reports an unsecured, unencrypted project with no users.
		/// </summary>
		public string[] GetUsersInProject(string Filename, out bool fSecured, out bool fEncrypted)
		{
			try
			{
				IPdaProjectManager2 v6 = m_manager as IPdaProjectManager2;
				if (v6 != null)
					return v6.GetUsersInProject(Filename, out fSecured, out fEncrypted);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			fSecured = false;
			fEncrypted = false;
			return new string[0];
		}

		public void OpenProject(string Filename, string[] users, bool fSecured, bool fEncrypted)
		{
			try
			{
				IPdaProjectManager2 v6 = m_manager as IPdaProjectManager2;
				if (v6 != null)
					v6.OpenProject(Filename, users, fSecured, fEncrypted);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		public void SaveProject(string Filename, bool fIncludeUsers, bool fSecured, bool fEncrypted)
		{
			try
			{
				IPdaProjectManager2 v6 = m_manager as IPdaProjectManager2;
				if (v6 != null)
					v6.SaveProject(Filename, fIncludeUsers, fSecured, fEncrypted);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		#endregion

		#region IPdaProjectManager3

		public void NewProject(bool fClearConfig, bool fClearArchive, bool fClearUser)
		{
			try
			{
				IPdaProjectManager3 v7 = m_manager as IPdaProjectManager3;
				if (v7 != null)
					v7.NewProject(fClearConfig, fClearArchive, fClearUser);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		#endregion

		#region IPdaProjectManager4

		/// <summary>
		/// Returns a new default PdaProjectInformation rather than null when unsupported.
		/// </summary>
		public PdaProjectInformation GetProjectInformation(string Filename)
		{
			try
			{
				IPdaProjectManager4 v7 = m_manager as IPdaProjectManager4;
				if (v7 != null)
					return v7.GetProjectInformation(Filename);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return new PdaProjectInformation();
		}

		public void OpenProject(string Filename, PdaProjectOptions options)
		{
			try
			{
				IPdaProjectManager4 v7 = m_manager as IPdaProjectManager4;
				if (v7 != null)
					v7.OpenProject(Filename, options);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		/// <summary>
		/// Saving runs inside a 5-minute security-session scope, like GetEventHistory. The scope is
		/// entered even when the server lacks IPdaProjectManager4.
		/// </summary>
		public void SaveProject(string Filename, PdaProjectOptions options)
		{
			try
			{
				var sp = new SecuritySessionParameters(LocalChannelName, SecuritySessionAttributes.None, TimeSpan.FromMinutes(5.0));
				using (var _canImpersonate = new SecurityContextKeeper(sp))
				{
					IPdaProjectManager4 v7 = m_manager as IPdaProjectManager4;
					if (v7 != null)
						v7.SaveProject(Filename, options);
				}
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}

		#endregion

		#region IPdaProjectManager5

		public PdaProjectSettings GetCurrentProjectSettings()
		{
			try
			{
				IPdaProjectManager5 v7 = m_manager as IPdaProjectManager5;
				if (v7 != null)
					return v7.GetCurrentProjectSettings();
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return null;
		}

		#endregion

		#region IPdaLicenseManager

		/// <summary>
		/// Checks Connected explicitly, then requires IPdaLicenseManager; every fallback returns
		/// false.
		/// </summary>
		public bool AcquireLicense(int lic)
		{
			try
			{
				if (!Connected) return false;

				IPdaLicenseManager v8 = m_manager as IPdaLicenseManager;
				if (v8 != null)
					return v8.AcquireLicense(lic);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return false;
		}

		public void ReleaseLicense(int lic)
		{
			try
			{
				IPdaLicenseManager v8 = m_manager as IPdaLicenseManager;
				if (v8 != null)
					v8.ReleaseLicense(lic);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}
		#endregion

		#region IPdaSignalWriter

		/// <summary>
		/// The fallback is a boxed float 0 rather than null.
		/// </summary>
		public object GetCurrentValue(SignalId id)
		{
			try
			{
				IPdaSignalWriter v9 = m_manager as IPdaSignalWriter;
				if (v9 != null)
					return v9.GetCurrentValue(id);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			return 0.0f;
		}

		/// <summary>
		/// Passes null for connects.
		/// </summary>
		public void WriteSignalValues(Pair<SignalId, float>[] floatWrites, Pair<SignalId, string>[] textWrites)
		{
			WriteSignalValues(floatWrites, textWrites, null);
		}

		public void WriteSignalValues(Pair<SignalId, float>[] floatWrites, Pair<SignalId, string>[] textWrites, SignalId[] connects)
		{
			try
			{
				IPdaSignalWriter v9 = m_manager as IPdaSignalWriter;
				if (v9 != null)
					v9.WriteSignalValues(floatWrites, textWrites, connects);
			}
			catch (OperationException ex)
			{
				OnGenuineConnectionLost(ex);
			}
			catch (RemotingException ex)
			{
				OnGenuineConnectionLost(ex);
			}
		}
		#endregion

		internal IPdaServer3 GetPdaServer()
		{
			string url;
			if (String.Compare(this.IpAddress, System.Environment.MachineName, true) == 0)
			{
				url = string.Format("gtcp://localhost:{0}/cytaRioServer", this.PortNr.ToString());
			}
			else
			{
				url = string.Format("gtcp://{0}:{1}/cytaRioServer", this.IpAddress, this.PortNr.ToString());
			}
			return Activator.GetObject(typeof(IPdaServer3), url) as IPdaServer3;
		}

		#region Constants

		/// <summary>
		/// Feature tags this client offers in Connect's negotiation; HaveFeature checks only the
		/// list the server returns.
		/// </summary>
		static List<string> LocalSupportedFeatures = new List<string>
		{
			// add all features (converted to strings) that your client supports
			Features.StopAcqPrevention.Tag,
			Features.ADUsers.Tag,
			Features.SecureDataConnection.Tag,
		};

		/// <summary>
		/// Feeds AllowSavePassword in the login dialog.
		/// </summary>
		public static bool s_allowSaveLoginPassword = true;

		/// <summary>
		/// Timeout for the security-session scope around Start.
		/// </summary>
		protected readonly static TimeSpan CallTimeout = TimeSpan.FromMinutes((double) 15);
		/// <summary>
		/// Computed once when the type is initialised and sent in every connect call.
		/// </summary>
		public static int _versionAsInt = VersionToInt();
		#endregion

		#region Members

		string m_strSoftwareVersion;
		[NonSerialized] protected Guid m_guid;
		List<string> m_supportedFeatures;

		/// <summary>
		/// Recomputed on each successful login in Connect by comparing the server's MainVersion
		/// with the constants below.
		/// </summary>
		public bool m_supportsDirectIoConnection;
		public bool m_supportsUnrestrictedLogin;
		public bool m_supportsTrueAdminLogin;
		public bool m_supportsProtoVersion6_39;
		/// <summary>
		/// Minimum MainVersion strings, compared as strings in Connect.
		/// </summary>
		const string _proto_version_direct_ip_connections = "6.29.0";
		const string _proto_version_unrestricted_login = "6.34.0";
		const string _proto_version_true_admin_login = "6.35.0";
		const string _proto_version_6_39 = "6.39.0";

		/// <summary>
		/// Connection target and credentials. Connect and ShowLogin write the user name, the
		/// Windows-user choice and, when saved, the password back into it.
		/// </summary>
		protected ServerInfo m_info;
		public IUserSettings m_settings;
		protected string m_serverName;
		protected string m_strLogMessage;
		protected int m_iIndex;
		[NonSerialized] protected bool m_fConnected;
		[NonSerialized] protected bool m_fConnecting;
		/// <summary>
		/// 0 or 1, switched with Interlocked.Exchange; non-zero while a Connect is running.
		/// </summary>
		[NonSerialized] protected int m_iFirstConnectCall;
		/// <summary>
		/// Same guard, but for Disconnect.
		/// </summary>
		[NonSerialized] protected int m_iFirstDisconnectCall;
		/// <summary>
		/// Remote manager proxy. It is null whenever not connected, and the versioned wrappers rely
		/// on that.
		/// </summary>
		[NonSerialized] protected IPdaServerManager m_manager;
		[NonSerialized] private ConnectionIoManager m_ioManager;
		[NonSerialized] private ConnectionArchiver m_archiver;

		/// <summary>
		/// Object the server calls back into. It is replaced on each connect attempt and cleared on
		/// disconnect.
		/// </summary>
		[NonSerialized] internal IKeepAliveImpl m_oIKeepAlive;

		[NonSerialized] protected ISynchronizeInvoke m_SynchronizeInvoke;
		#endregion

		#region IPdaManagerEvents
		public static string diagnoseOverrideUsername;
		/// <summary>
		/// Password used for the credential login in Connect. The login dialog and
		/// InternalLoginAsUser update it.
		/// </summary>
		public string m_sPassword;
		/// <summary>
		/// Null for plain gtcp, otherwise the secure channel name. It drives Secure and
		/// LocalChannelName.
		/// </summary>
		protected string m_channelName;

		#endregion

		#region Event invocation

		/// <summary>
		/// Connection-state handlers, changed only through the lock-free accessors.
		/// </summary>
		private ClientEventHandler m_eOnConnected;
		private ClientEventHandler m_eOnDisconnected;
		private ClientEventHandler m_eOnDisconnecting;
		private VersionEventHandler m_eIncompatibleVersion;
		private MoreLicenseEventHandler m_eNoMoreLicense;

		/// <summary>
		/// Server-event handlers. IKeepAliveImpl reads these fields directly when the server calls
		/// back, and a null field means the callback is dropped.
		/// </summary>
		private ServerInitiatedEventHandler m_eServerStarted;
		private ServerInitiatedEventHandler m_eServerStopped;
		private ServerEventHandler m_eOnShutDown;
		private MessageLoggedHandler m_eMessageLogged;
		private AutoRestartStatusChangedHandler m_eAutoRestartChanged;
		private ServerProjectNameEventHandler m_eProjectNameChanged;
		private UserLayoutsChangedEventHandler m_eUserLayoutsChanged;
		private ServerNotificationEventHandler m_eServerNotificationChanged;

		private IoConfigChangedHandler m_eIoConfigChanged;

		private ServerEventHandler m_eArchiverStarted;
		private ServerEventHandler m_eArchiverStopped;
		private ServerInitiatedEventHandler m_eArchiverConfigChanged;

		private DiagnoseInfoEventHandler m_eDiagnoseInfo;
		private ArchiverDiagnoseInfoEventHandler m_eArchiverDiagnoseInfo;

		private NewIoDataEventHandler m_eNewIoData;
		private NewInspectraDataEventHandler m_eNewInspectraData;

		#endregion

		/// <summary>
		/// Callback object handed to the server at connect. The server calls its On* methods, and
		/// each one forwards to the matching handler field of the owning manager when that field
		/// has subscribers.
		/// </summary>
		internal class IKeepAliveImpl : MarshalByRefObject, IKeepAlive, IPdaServerManagerEventHandler4, IPdaServerManagerEventHandler3,
			IPdaServerManagerEventHandler2, IPdaServerManagerEventHandler, IIoManagerEventHandler, IArchiverEventHandler,
			IDiagnoseEventHandler, IIoDataEventHandler, IInspectraDataEventHandler, IArchiverDiagnoseEventHandler
		{
			protected cytaRioServerManager m_cytaRioServerManager;

			public IKeepAliveImpl(cytaRioServerManager mgr)
			{
				m_cytaRioServerManager = mgr;
			}

			/// <summary>
			/// Lease settings can only be changed while the lease is in its Initial state, hence
			/// the check. The 100-second lease is renewed on each incoming call. When it runs out,
			/// the registered manager is asked through Renewal and has 30 seconds to answer.
			/// </summary>
			public override object InitializeLifetimeService()
			{
				var lease = base.InitializeLifetimeService() as ILease;
				if (lease.CurrentState == LeaseState.Initial)
				{
					lease.InitialLeaseTime = TimeSpan.FromSeconds((double) 100);
					lease.RenewOnCallTime = TimeSpan.FromSeconds((double) 100);
					lease.SponsorshipTimeout = TimeSpan.FromSeconds(30.0);
					lease.Register(m_cytaRioServerManager);
				}
				return lease;
			}

			/// <summary>
			/// Returns true whenever the call reaches this object.
			/// </summary>
			public bool IsAlive()
			{
				return true;
			}

			/// <summary>
			/// Raises OnShutDown first, then tears down as a dead connection, so handlers run while
			/// Connected is still true.
			/// </summary>
			public void OnShutDown(string pIPdaServer)
			{
				if (m_cytaRioServerManager.m_eOnShutDown != null)
					EventInvoker.Invoke(m_cytaRioServerManager.m_eOnShutDown, pIPdaServer);
				m_cytaRioServerManager.Disconnect(true);
			}

			/// <summary>
			/// The I/O configuration is reloaded and unpacked before the Started handlers run.
			/// </summary>
			public void OnStart(string pIPdaServer, string strUserName)
			{
				var ioMgr = (ConnectionIoManager) m_cytaRioServerManager.GetIoManager();
				ioMgr.LoadAndUnpackConfig();

				if (m_cytaRioServerManager.m_eServerStarted != null)
					EventInvoker.Invoke(m_cytaRioServerManager.m_eServerStarted, pIPdaServer, strUserName);
			}

			public void OnMessageLogged(string pIPdaServer, MessageLoggedEventArgs messageEvent)
			{
				if (m_cytaRioServerManager.m_eMessageLogged != null)
					m_cytaRioServerManager.m_eMessageLogged.Invoke(pIPdaServer, messageEvent);
			}

			public void OnStop(string pIPdaServer, string strUserName)
			{
				if (m_cytaRioServerManager.m_eServerStopped != null)
					EventInvoker.Invoke(m_cytaRioServerManager.m_eServerStopped, pIPdaServer, strUserName);
			}

			public void OnAutoRestartStatusChanged(string pIPdaServer, int eRestart)
			{
				if (m_cytaRioServerManager.m_eAutoRestartChanged != null)
					EventInvoker.Invoke(m_cytaRioServerManager.m_eAutoRestartChanged, pIPdaServer, eRestart);
			}

			public void OnProjectNameChanged(string pIPdaServer, string strProjectName)
			{
				if (m_cytaRioServerManager.m_eProjectNameChanged != null)
					EventInvoker.Invoke(m_cytaRioServerManager.m_eProjectNameChanged, pIPdaServer, strProjectName);
			}

			public void OnUserLayoutsChanged(string pIPdaServer, string username, string[] layoutNames)
			{
				if (m_cytaRioServerManager.m_eUserLayoutsChanged != null)
					EventInvoker.Invoke(m_cytaRioServerManager.m_eUserLayoutsChanged, pIPdaServer, username, layoutNames);
			}

			public void OnServerNotification(PdaNotificationType type, List<string> args)
			{
				if (m_cytaRioServerManager.m_eServerNotificationChanged != null)
					EventInvoker.Invoke(m_cytaRioServerManager.m_eServerNotificationChanged, type, args);
			}

			/// <summary>
			/// The new configuration is unpacked into the local I/O manager before IoConfigChanged
			/// handlers are raised, so they read the updated state.
			/// </summary>
			public void OnIoConfigChanged(string pIPdaServerManager, string strUser, CIoConfig ioConfig)
			{
				var ioMgr = (ConnectionIoManager) m_cytaRioServerManager.GetIoManager();
				ioMgr.OnUnPackConfig(ioConfig);

				if (m_cytaRioServerManager.m_eIoConfigChanged != null)
					EventInvoker.Invoke(m_cytaRioServerManager.m_eIoConfigChanged, pIPdaServerManager, strUser, ioConfig);
			}

			public void OnArchiverStopped(string pIPdaServerManager)
			{
				if (m_cytaRioServerManager.m_eArchiverStopped != null)
					EventInvoker.Invoke(m_cytaRioServerManager.m_eArchiverStopped, pIPdaServerManager);
			}

			public void OnArchiverStarted(string pIPdaServerManager)
			{
				if (m_cytaRioServerManager.m_eArchiverStarted != null)
					EventInvoker.Invoke(m_cytaRioServerManager.m_eArchiverStarted, pIPdaServerManager);
			}

			public void OnArchiverConfigChanged(string pIPdaServerManager, string strUserName)
			{
				if (m_cytaRioServerManager.m_eArchiverConfigChanged != null)
					EventInvoker.Invoke(m_cytaRioServerManager.m_eArchiverConfigChanged, pIPdaServerManager, strUserName);
			}

			/// <summary>
			/// The diagnose and data callbacks call the handlers directly, without EventInvoker.
			/// </summary>
			public void OnNewDiagnoseInfo(string pCobraPdaMgr, int iChannelID, object[] objList)
			{
				if (m_cytaRioServerManager.m_eDiagnoseInfo != null)
					m_cytaRioServerManager.m_eDiagnoseInfo(pCobraPdaMgr, iChannelID, objList);
			}

			public void OnNewIoData(string pIPdaServerMgr, qualelia.IoDataMessage msg)
			{
				if (m_cytaRioServerManager.m_eNewIoData != null)
					m_cytaRioServerManager.m_eNewIoData(pIPdaServerMgr, msg);
			}

			public void OnNewInspectraData(string pIPdaServerMgr, qualelia.InspectraDataMessage msg)
			{
				if (m_cytaRioServerManager.m_eNewInspectraData != null)
					m_cytaRioServerManager.m_eNewInspectraData(pIPdaServerMgr, msg);
			}

			public void OnNewArchiverDiagnoseInfo(string pCobraPdaMgr, int iChannelID, object[] objList)
			{
				if (m_cytaRioServerManager.m_eArchiverDiagnoseInfo != null)
					m_cytaRioServerManager.m_eArchiverDiagnoseInfo(pCobraPdaMgr, iChannelID, objList);
			}
		}
	}
}
