/*
 * Wraps a remote server connection made over Genuine Channels remoting. Connect builds a gtcp or
 * gstcp URL from the ServerInfo, gets the remote server object and logs in, with or without
 * credentials, falling back to a login dialog. It then records the server's version flags and
 * feature tags and re-advises every event that already has local subscribers. Most other public
 * members forward to the connected proxy after testing for the optional interface they need, and
 * any OperationException or RemotingException they catch becomes Disconnect(true) plus a default
 * return value. Event accessors advise the server when their first handler is added and unadvise
 * it when the last is removed, and StartRefresh/EndRefresh can batch those calls. The nested
 * LocalEventsReceiver takes the server's callbacks and forwards them to this instance's delegate
 * fields, and this instance sponsors the receiver's lease while connected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Lifetime;
using System.ComponentModel;
using System.Net;

using Belikov.GenuineChannels;
using Belikov.GenuineChannels.Security;
using Belikov.GenuineChannels.GenuineExceptions;

using qualelia;
using qualelia.Client;
using qualelia.Utility;
using qualelia.Logging;
using qualelia.IoConfiguration;

public partial class ibaau : ISponsor, ibaal, IPdaServerManager7, IPdaServerManager6, IPdaServerManager5, IPdaServerManager4, IPdaServerManager3, IPdaServerManager2, IPdaServerManager, IPdaProjectManager5, IPdaProjectManager4, IPdaProjectManager3, IPdaProjectManager2, IPdaProjectManager, IPdaLicenseManager, IPdaSignalWriter, qualelia.User.IPdaUserManager
{
    #region Protected members

    /// <summary>
    /// Connect resets this flag to false and sets it again only when the server's main version
    /// compares at or above VERSION_5_17_12_0; the next two flag and constant pairs are handled the
    /// same way.
    /// </summary>
    public bool m_bVersion_5_17_12_0;
    private const string VERSION_5_17_12_0 = "6.29.0";

    public bool m_bVersion_5_23_7_0;
    private const string VERSION_5_23_7_0 = "6.34.0";

    public bool m_bVersion_5_23_10_0;
    private const string VERSION_5_23_10_0 = "6.35.0";

    public bool m_bVersion_5_27_0_0;
    private const string VERSION_5_27_0_0 = "6.39.0";

    /// <summary>
    /// Feature tags the server returned during the last successful Connect. It stays null before
    /// any connection and when the proxy lacks IPdaServerManager8, and HasFeature treats null as
    /// "no features". Disconnect does not reset it.
    /// </summary>
    private List<string> m_listServerFeatures = null;
    /// <summary>
    /// The tags Connect asks the server about through GetSupportedFeatures; HasFeature later
    /// compares a Feature's Tag against the server's answer to this request.
    /// </summary>
    private static List<string> KnownFeatures = new List<string>()
    {
        Features.StopAcqPrevention.Tag,
        Features.ADUsers.Tag,
        Features.SecureDataConnection.Tag
    };

    /// <summary>
    /// Connection settings: address, port, secure flag and credentials. The Port setter and
    /// OpenLogin write back into it, and PropertyStore.ibaa receives it at construction and before
    /// each connect attempt.
    /// </summary>
    protected ServerInfo m_server;

    public ibagg PropertyStore;

    /// <summary>
    /// Password sent by the credentialed pda.Connect overload. It starts as the ServerInfo's
    /// password, is replaced by the login dialog's value after a successful dialog login, and
    /// LoginAsUser sets it to the new password or to an empty string.
    /// </summary>
    public string Password;

    /// <summary>
    /// Copied into the login dialog's connection info each time OpenLogin shows the dialog.
    /// </summary>
    public static bool AllowSavePassword = true;

    /// <summary>
    /// Read from the proxy after each successful Connect and used in the Disconnect log messages.
    /// </summary>
    protected string m_sServerName;
    /// <summary>
    /// Passed by ref to pda.Connect, so after a connect it holds the name the server handed back;
    /// SecurityContextName returns it.
    /// </summary>
    protected string m_sPerformedSecurityContextName;
    /// <summary>
    /// Only stored by the constructor and returned by ClientKey; it is 0 when the one-argument
    /// constructor is used.
    /// </summary>
    protected int m_clientKey;
    /// <summary>
    /// Non-null, holding the secure channel name, only when m_server.Secure was set at the last
    /// construction or connect. It picks the gstcp scheme in Connect and the security context name
    /// in ClientName.
    /// </summary>
    protected string m_sClientName;

    /// <summary>
    /// True from the middle of a successful Connect until Disconnect clears it; most forwarding
    /// members and every Advise/Unadvise helper check it first.
    /// </summary>
    [NonSerialized]protected bool m_bConnected;
    /// <summary>
    /// Snapshot of m_bConnected taken at the end of every Connect attempt and every completed
    /// Disconnect.
    /// </summary>
    [NonSerialized]protected bool m_bConnectedLastTime;
    /// <summary>
    /// Reentry guard: Interlocked.Exchange flips it from 0 to 1 on entry, so a second Connect that
    /// arrives while one is running returns at once; the finally block puts it back to 0.
    /// </summary>
    [NonSerialized]protected int m_iInsideConnect;
    /// <summary>
    /// Same 0/1 guard for Disconnect, so a nested or concurrent Disconnect returns without
    /// repeating the teardown.
    /// </summary>
    [NonSerialized]protected int m_iDisconnecting;
    /// <summary>
    /// Regenerated in the constructor and on each successful connect; the ConnectionID setter can
    /// overwrite it in between.
    /// </summary>
    [NonSerialized]protected Guid m_guidServerConnID;
    /// <summary>
    /// Remote manager returned by pda.Connect. It is null while disconnected, so the forwarding
    /// members that test it with an 'as' cast instead of checking m_bConnected simply return their
    /// default.
    /// </summary>
    [NonSerialized]protected IPdaServerManager m_proxy;
    /// <summary>
    /// Created once in the constructor and never replaced. Each connect passes it the new remote
    /// I/O manager, and disconnects and failed connects call its ibaa(bool).
    /// </summary>
    [NonSerialized]private ibaax m_ioManager;
    /// <summary>
    /// Archiver counterpart of m_ioManager, handled the same way on connect, failure and
    /// disconnect.
    /// </summary>
    [NonSerialized]private ibar m_archiver;

    /// <summary>
    /// The callback object handed to the server. A new one is made for each connect attempt, and it
    /// is set to null on disconnect and on failed connects; the advise calls pass it as the
    /// handler.
    /// </summary>
    [NonSerialized]internal LocalEventsReceiver m_connToMe;

    /// <summary>
    /// Lifetime of the security session that Start opens around its remote call; GetEventHistory
    /// and SaveProject(name, options) use five minutes instead.
    /// </summary>
    protected static readonly TimeSpan KEEP_ALIVE_SECURITY_ID_LIFETIME = TimeSpan.FromMinutes(15);
    /// <summary>
    /// Computed once when the type is initialised and sent to the server on every pda.Connect call.
    /// </summary>
    public static int theClientVersionNumber = GetClientVersionInteger();
    /// <summary>
    /// Empty until a connect reads the server's main version into it; it keeps the last value after
    /// a disconnect.
    /// </summary>
    private string m_szClientVersion = String.Empty;
    /// <summary>
    /// Fallback dialog owner and thread marshaller for the login dialog when Connect gets no owner
    /// that implements ISynchronizeInvoke.
    /// </summary>
    [NonSerialized]protected ISynchronizeInvoke m_WinformsSynchronize;

    /// <summary>
    /// When set, it replaces the MACHINE\USER default that PerformedSecurityContextName builds.
    /// </summary>
    public static string DefaultSecurityContextName;

    /// <summary>
    /// Backing delegates for the custom event accessors below. A null field means no local
    /// subscriber, which is what the accessors, AdviseServer and UnadviseServer test, and
    /// LocalEventsReceiver reads these fields directly to deliver callbacks.
    /// </summary>
    private ServerInitiatedEventHandler OnStart;
    private ServerInitiatedEventHandler OnStop;
    private MessageLoggedHandler OnPdaMessageLogged;
    private AutoRestartStatusChangedHandler OnAutoRestartStatusChanged;
    private ServerProjectNameEventHandler OnProjectNameChanged;
    private UserLayoutsChangedEventHandler OnUserLayoutsChanged;
    private ServerNotificationEventHandler OnServerNotification;
    private IoConfigChangedHandler OnIoConfigChanged;
    private ServerEventHandler OnArchiverStarted;
    private ServerEventHandler OnArchiverStopped;
    private ServerInitiatedEventHandler OnArchiverConfigChanged;
    private DiagnoseInfoEventHandler OnDiagnoseInfo;
    private ArchiverDiagnoseInfoEventHandler OnArchiverDiagnoseInfo;
    private NewIoDataEventHandler OnNewIoData;
    private NewInspectraDataEventHandler OnNewInspectraData;

    /// <summary>
    /// Nesting depth of StartRefresh/EndRefresh. While it is above zero, the Advise/Unadvise
    /// helpers only collect flags instead of calling the server.
    /// </summary>
    private int m_iInRefresh;
    /// <summary>
    /// Pending flags that EndRefresh advises on the server, on the I/O manager and on the archiver
    /// when the outermost refresh ends.
    /// </summary>
    private PdaServerManagerEventFlag m_refreshOnUdpEvent;
    private IoManagerEventFlag m_refreshOnIoEvent;
    private ArchiverEventFlag m_refreshOnArchiverEvent;
    /// <summary>
    /// Pending flags that EndRefresh unadvises when the outermost refresh ends, after the matching
    /// advise flags have been sent.
    /// </summary>
    private PdaServerManagerEventFlag m_refreshOffUdpEvent;
    private IoManagerEventFlag m_refreshOffIoEvent;
    private ArchiverEventFlag m_refreshOffArchiverEvent;
    #endregion

    /// <summary>
    /// Chains to the full constructor with no property store and client key 0.
    /// </summary>
    public ibaau(ServerInfo si) : this(si,null,0) { }
    public ibaau(ServerInfo si, ibagg prop, int clientKey)
    {
        // The GUID is set before anything else, so ConnectionID is never empty even before the
        // first connect.
        m_guidServerConnID = Guid.NewGuid();

        ibaak.ibaa();

        m_clientKey = clientKey;
        m_server = si;
        PropertyStore = prop;
        // The store sees the initial settings once here, and Connect gives it m_server again
        // before each attempt.
        if (PropertyStore != null)
            PropertyStore.ibaa(si);
        // Password is copied rather than read from m_server later, so the login dialog and
        // LoginAsUser can change it without touching the saved settings.
        Password = si.Password;
        // Same rule Connect applies again, so IsSecureClient is meaningful before the first
        // connect.
        m_sClientName = si.Secure ? PdaCommDefaultSettings.SecureChannelName : null;

        // Both wrappers get this instance and are the objects that IoManager, Archiver,
        // GetIoManager and GetArchiver return, across every reconnect.
        m_ioManager = new ibaax(this);
        m_archiver  = new ibar(this);
    }

    #region Public Properties

    /// <summary>
    /// Reports false before any connect, after a connect to a server without IPdaServerManager8,
    /// and for any tag the server left out of its answer to KnownFeatures.
    /// </summary>
    public bool HasFeature(Feature f)
    {
        if (m_listServerFeatures == null)
            return false;
        return m_listServerFeatures.Any(s => s == f.Tag);
    }

    /// <summary>
    /// Read on every connect attempt, so changing m_server.Address between attempts takes effect at
    /// the next Connect.
    /// </summary>
    public string Host
    {
        get { return m_server.Address; }
    }

    /// <summary>
    /// Setting the port writes straight into m_server; it takes effect at the next Connect and in
    /// GetIPdaServer3.
    /// </summary>
    public int Port
    {
        get
        {
            return m_server.PortNr;
        }
        set
        {
            m_server.PortNr = value;
        }
    }

    /// <summary>
    /// Uses the secure channel name when the local settings asked for a secure server, otherwise
    /// the default security context's name. Start, GetEventHistory and SaveProject(name, options)
    /// pass this name to SecuritySessionParameters.
    /// </summary>
    internal string ClientName
    {
        get
        {
            if (m_sClientName != null)
                return m_sClientName;
            return SecuritySessionServices.DefaultContext.Name;
        }
    }

    /// <summary>
    /// Unlike ClientName, this follows the feature list the server reported rather than the local
    /// Secure flag, so before any connect it always gives the default context's name.
    /// </summary>
    internal string ClientNameForUser
    {
        get
        {
            if (HasFeature(Features.SecureDataConnection))
                return PdaCommDefaultSettings.SecureChannelName;
            else
                return SecuritySessionServices.DefaultContext.Name;
        }
    }

    /// <summary>
    /// True exactly when m_sClientName is non-null, which the constructor and Connect arrange only
    /// for a server marked Secure.
    /// </summary>
    public bool IsSecureClient
    {
        get
        {
            return m_sClientName != null;
        }
    }

    public bool HasSecureDataConnection
    {
        get
        {
            return HasFeature(Features.SecureDataConnection);
        }
    }

    private static int GetClientVersionInteger()
    {
        Version version = typeof(ibaau).Assembly.GetName().Version;
        return version.Major * 1000000 + version.Minor * 1000 + version.Build;
    }

    /// <summary>
    /// Gets or sets the client instance's GUID used for server connection maintenance after session time out.
    /// </summary>
    public Guid ConnectionID
    {
        // The getter returns the connection GUID, which the constructor and every successful
        // Connect regenerate.
        get
        {
            return m_guidServerConnID;
        }
        set
        {
            m_guidServerConnID = value;
        }
    }

    /// <summary>
    /// Main version string of the connected server. (Is only set after successful connection)
    /// </summary>
    public string ClientVersion
    {
        get { return m_szClientVersion; }
    }

    /// <summary>
    /// Read when Connect needs a login dialog and the owner it got does not implement
    /// ISynchronizeInvoke.
    /// </summary>
    public ISynchronizeInvoke Synchronizer
    {
        get { return m_WinformsSynchronize; }
        set { m_WinformsSynchronize = value; }
    }
    #endregion
    #region Connect/Disconnect

    /// <summary>
    /// Passes no owner and ibaat.ibac, so a rejected login is only logged and returns false, and
    /// other failures produce log entries but no message box.
    /// </summary>
    public bool Connect(bool noRetryOption)
    {
        bool dummy = false;
        return this.Connect(null, noRetryOption, false, ibaat.ibac, ref dummy);
    }
    /// <summary>
    /// Allows the retry path (noRetryOption false) and discards the reconnect answer.
    /// </summary>
    public bool Connect(IWin32Window owner, bool localConnect, ibaat connOp)
    {
        bool dummy = false;
        return this.Connect(owner, false, localConnect, connOp, ref dummy);
    }
    /// <summary>
    /// The license-retry path inside Connect recurses through this overload, so an override also
    /// sees those nested attempts.
    /// </summary>
    public virtual bool Connect(IWin32Window owner, bool noRetryOption, bool localConnect, ibaat connOp) 
    {
        bool dummy = false;
        return this.Connect(owner, noRetryOption, localConnect, connOp, ref dummy);
    }
    /// <summary>
    /// tryReconnect works both ways: on entry it says whether a failure may offer the user a retry,
    /// and on return it is true only when that Yes/No box was shown and the user chose Yes.
    /// </summary>
    public bool Connect(IWin32Window owner, bool noRetryOption, bool localConnect, ibaat connectOptions, ref bool tryReconnect)
    {
        bool startReconnect = tryReconnect;
        // Cleared first, so every early return below reports "no retry".
        tryReconnect = false;
        // An existing connection is kept as it is: settings, credentials and the feature list are
        // not re-read.
        if (m_bConnected)
            return true;

        // With no address there is nothing to connect to; this happens before the guard is taken,
        // so nothing needs to be undone.
        if (String.IsNullOrEmpty(Host))
            return false;

        // A concurrent or reentrant call does not wait: it tells the user that a connect is in
        // progress and returns whatever state the running attempt has reached so far.
        if (Interlocked.Exchange(ref m_iInsideConnect, 1) != 0)
        {
            // Only a local connect passes the owner on, so other callers get the log entry but no
            // message box.
            this.NotifyUser(localConnect ? owner : null, ibalm.ibaa("ConnectInProgress"));
            return m_bConnected;
        }

        // Captured before the attempt and passed by ref to pda.Connect, so the server can replace
        // it; a failed attempt can therefore leave a changed name behind.
        m_sPerformedSecurityContextName = PerformedSecurityContextName;

        IPdaServer2 pda = null;
        try
        {
            // The store gets the current settings before each attempt, including settings a
            // previous login dialog changed.
            if (PropertyStore != null)
                PropertyStore.ibaa(m_server);

            // Recomputed because m_server.Secure may have changed since construction; this also
            // decides the URL scheme below.
            m_sClientName = m_server.Secure ? PdaCommDefaultSettings.SecureChannelName : null;

            for (int i=0; i < 2; i++)
            {
                // The secure channel uses the gstcp scheme and the plain channel uses gtcp.
                string sUriScheme = m_sClientName == null ? "gtcp" : "gstcp";
                string host = this.IsLocalhost() ? "127.0.0.1" : Host;
                string url = string.Format("{0}://{1}:{2}/cytaRioServer", sUriScheme, host, Port);
                // Activator.GetObject only builds a proxy; the first network traffic happens at
                // pda.Connect, so an unreachable server shows up there as an exception for the
                // handlers below.
                pda = Activator.GetObject(typeof(IPdaServer2), url) as IPdaServer2;
                // Each attempt gets a fresh receiver, which is the object the server will call
                // back and whose lease this instance sponsors.
                m_connToMe = new LocalEventsReceiver(this);
                try
                {
                    // The credentialed overload is used only when noRetryOption is false, either
                    // password saving is on or the connect is not local, and connectOptions is
                    // nonzero; the two brace-less ifs nest, so both must hold. Every other case
                    // reaches the shorter pda.Connect below, which sends only the receiver, the
                    // context name, the flag and the client version.
                    if (!noRetryOption)
                    {
                        if (ClientConfiguration.SavePasswordPda || !localConnect)
                        if (connectOptions != 0)
                        {
                            m_proxy = pda.Connect(m_connToMe, ref m_sPerformedSecurityContextName, noRetryOption, theClientVersionNumber, EncodeUserInfo(), Password);
                            break;
                        }
                    }
                    m_proxy = pda.Connect(m_connToMe, ref m_sPerformedSecurityContextName, noRetryOption, theClientVersionNumber);
                    break;
                }
                catch (QualeliaLoginException)
                {
                    // A rejected login is not treated as an error: the proxy is cleared, and the
                    // block below chooses between giving up quietly and showing the login dialog.
                    m_proxy = null;
                    break;
                }
            }

            // A null proxy here means the login was rejected, because any other failure has
            // already left through an exception.
            if (m_proxy == null)
            {
                // With ibaat.ibac no dialog is shown: the failure is logged as a wrong user name
                // or password and Connect returns false, while the finally block still clears the
                // reentry guard.
                if (connectOptions == ibaat.ibac)
                {
                    string msgIncorrect = ibalm.ibaa("ErrorServerConnect", Host);
                    qualeliaLogger.LogFormat(Level.Exception, "{0}: {1}", msgIncorrect, "Incorrect username or password");
                    return false;
                }

                // use the best matching form as dialog owner
                ISynchronizeInvoke isy = owner as ISynchronizeInvoke ?? m_WinformsSynchronize;
                // OpenLogin returns true only after a successful iPda.Connect inside the dialog
                // loop has stored the proxy, so the code below uses m_proxy without a null check;
                // cancelling the dialog returns false with m_bConnected still false.
                if (!OpenLogin(pda, owner, isy))
                    return false;
            }

            // The flags are cleared before the comparisons, so reconnecting to an older server
            // does not keep the flags of a newer one.
            m_bVersion_5_17_12_0 = false;
            m_bVersion_5_23_7_0 = false;
            m_bVersion_5_23_10_0 = false;
            // First remote call on the new proxy; if it throws, the general handler below tears
            // the partial connection down like any other connect failure.
            PdaServerVersionInfo pdaVersInfo = m_proxy.GetVersionInfo();
            m_szClientVersion = pdaVersInfo.MainVersion;
            // The server's main version is compared part by part as numbers, so each flag is true
            // when that version is at or after the threshold, for example "6.35.0" sets all three
            // flags and "6.34.0" sets only the first two.
            if (CompareVersionStrings(VERSION_5_17_12_0, pdaVersInfo.MainVersion) <= 0)
            {
                m_bVersion_5_17_12_0 = true;
            }
            if (CompareVersionStrings(VERSION_5_23_7_0, pdaVersInfo.MainVersion) <= 0)
            {
                m_bVersion_5_23_7_0 = true;
            }
            if (CompareVersionStrings(VERSION_5_23_10_0, pdaVersInfo.MainVersion) <= 0)
            {
                m_bVersion_5_23_10_0 = true;
            }

            // get server features
            m_listServerFeatures = (m_proxy as IPdaServerManager8)?.GetSupportedFeatures(KnownFeatures);

            // Cached so Disconnect can still name the server in its log after the proxy is gone.
            m_sServerName = m_proxy.ServerName;

            // Servers without IPdaServerManager4 have no user query, so the store is given
            // cytaRioUser.Admin instead; GetLoggedOnUser falls back to the same value.
            if (PropertyStore != null)
            {
                if (m_proxy is IPdaServerManager4)
                    PropertyStore.ibaa(((IPdaServerManager4)m_proxy).GetLoggedOnUser());
                else
                    PropertyStore.ibaa(cytaRioUser.Admin);
            }

            // A new GUID for each connection, so ConnectionID tells connections apart.
            m_guidServerConnID = Guid.NewGuid();

            // ibaak.ibaa receives this client together with the proxy; Disconnect later passes the
            // same proxy, plus the fromExceptionSrc flag, to ibaak.ibaa.
            ibaak.ibaa(this, (MarshalByRefObject)m_proxy);

            // Must be set before the wrappers and AdviseServer run, because every Advise*Event
            // helper returns at once while m_bConnected is false, and subscriptions made before
            // the connect would never reach the server.
            m_bConnected = true;
            m_ioManager.ibaa(m_proxy.GetIoManager());
            m_archiver.ibaa(m_proxy.GetArchiver());
            // Re-advises every event that already has local handlers, including ones added while
            // disconnected, when the accessors skipped the server call.
            AdviseServer();

            //Log the event of succesfull connect
            qualeliaLogger.Log(Level.Info, ibalm.ibaa("SuccessServerConnect", Host));
            // ConnectionChanged fires only after the proxy, the wrappers and the event
            // subscriptions are all in place.
            OnConnectionChanged(this, new ibaam(this));
        }
        catch (QualeliaIncompatibleVersionException ex) when (!ex.Version.StartsWith("6."))
        {
            // Reached only for incompatible versions that do not start with "6."; those that do
            // fall to the general handler, which rewraps them as access denied. Unlike that
            // handler, this path does not call the wrappers' ibaa(true).
            m_proxy = null;
            m_connToMe = null;
            m_bConnected = false;
            // Subscribers get the raw server object as IPdaServer3, which is null if the server
            // lacks that interface, together with the reported version and the owner.
            if (OnIncompatibleServer != null)
                EventInvoker.Invoke(OnIncompatibleServer, new object[] { this, new ibaao(pda as IPdaServer3, ex.Version, owner) });
            else
                NotifyUser(localConnect ? owner : null, ex.Message);
        }
        catch (QualeliaNoMoreClientLicenseException ex)
        {
            m_proxy = null;
            m_connToMe = null;
            m_bConnected = false;
            // Without subscribers, the license shortage becomes a plain message; with subscribers,
            // they decide through the event argument whether to try again.
            if (OnNoMoreLicense != null)
            {
                ibaaq noMoreLicenseEx = new ibaaq(pda as IPdaServer4, ex, owner);
                EventInvoker.Invoke(OnNoMoreLicense, new object[] { this, noMoreLicenseEx });

                // The guard is cleared by hand because the finally block that would clear it runs
                // only after the nested call returns; without this, the nested Connect would see
                // the guard taken and return at once.
                if (noMoreLicenseEx.ibae)
                {
                    m_iInsideConnect = 0;
                    // The nested attempt's result is returned, and the outer finally then clears
                    // the guard again and copies m_bConnected into m_bConnectedLastTime. The
                    // nested call goes through the four-argument overload, so its retry answer is
                    // not passed back through tryReconnect.
                    return this.Connect(owner, noRetryOption, localConnect, connectOptions);
                }
            }
            else
            {
                NotifyUser(localConnect ? owner : null, ex.Message);
            }

        }
        catch (Exception ex)
        {
            // Out-of-memory is not turned into a message box; the finally block still clears the
            // guard on the way out.
            if (ex is OutOfMemoryException)
                throw;

            var incompEx = ex as QualeliaIncompatibleVersionException;

            // Incompatible versions starting with "6." get here and become access denied with the
            // localized StrNoUpgradeClient text, which also rules out the retry offer below.
            if (incompEx != null)
                ex = new QualeliaAccessDeniedException(ibalm.ibaa("StrNoUpgradeClient", incompEx.Version));

            m_proxy = null;
            // The wrappers get the same notice as a disconnect after a communication failure; the
            // connection fields are then cleared to match.
            m_ioManager.ibaa(true);
            m_archiver.ibaa(true);
            m_connToMe = null;
            m_bConnected = false;

            // Access denied never offers a retry, even when the caller asked for one.
            if (ex is QualeliaAccessDeniedException)
            {
                startReconnect = false;
            }

            // For example, with a retry allowed and an exception message M, the user sees the
            // localized ExceptionServerConnectWithRetry text built around M with Yes and No
            // buttons; otherwise M alone with OK.
            string msg = startReconnect
                       ? ibalm.ibaa("ExceptionServerConnectWithRetry", ex.Message)
                       : ex.Message;

            // NotifyUser returns DialogResult.None when there is no owner, so a non-local connect
            // always reports tryReconnect false.
            tryReconnect = NotifyUser(localConnect ? owner : null, msg, startReconnect ? MessageBoxButtons.YesNo : MessageBoxButtons.OK) == DialogResult.Yes;
        }
        finally
        {
            // Runs on every path, including the early returns and the rethrow above, so the guard
            // never stays taken and ConnectedLastTime always matches the outcome.
            m_iInsideConnect = 0;
            m_bConnectedLastTime = m_bConnected;
        }

        // False after every handled failure, and true only when the whole connect sequence above
        // completed.
        return m_bConnected;
    }

    /// <summary>
    /// When both strings parse as System.Version the parts are compared as numbers, so "6.4.0"
    /// sorts before "6.35.0", while an ordinal text order would put it after. A missing part counts
    /// as lower than zero, so "6.35" sorts before "6.35.0". If either string fails to parse, the
    /// culture-sensitive String.Compare decides.
    /// </summary>
    private static int CompareVersionStrings(string a, string b)
    {
        Version va, vb;
        if (Version.TryParse(a, out va) && Version.TryParse(b, out vb))
            return va.CompareTo(vb);
        return String.Compare(a, b);
    }

    /// <summary>
    /// Encodes either the current Windows account or the configured user name; the result goes to
    /// the credentialed pda.Connect as the user info.
    /// </summary>
    private string EncodeUserInfo()
    {
        if (m_server.UseCurrentWindowsUser)
            return qualelia.User.ADHelper.EncodeCurrentWindowsUserName();
        else
            return qualelia.User.ADHelper.EncodeName(m_server.UserName);
    }

    /// <summary>
    /// Shows the login dialog on the thread that owns isy. When called from another thread it
    /// re-enters itself through isy.Invoke, where InvokeRequired is false, and any failure of that
    /// marshalled call is logged and treated as a cancelled login.
    /// </summary>
    private bool OpenLogin(IPdaServer2 iPda, IWin32Window owner, ISynchronizeInvoke isy)
    {
        // With no explicit owner, the synchronizer doubles as dialog owner when it is a window.
        if (owner == null)
            owner = isy as IWin32Window;
        if (isy != null && isy.InvokeRequired)
        {
            try
            {
                return (bool)isy.Invoke(new Func<IPdaServer2, IWin32Window, ISynchronizeInvoke, bool>(OpenLogin),
                                        new object[] { iPda, owner, isy });
            }
            catch(Exception ex)
            {
                qualeliaLogger.DebugFormat("Failed to show login form: {0}", ex);
                return false;
            }
        }
        else
        {

            // The dialog edits a copy, so the stored settings change only after the user confirms.
            ibagd conninfo = new ibagd();
            {
                conninfo.UseCurrentWindowsUser = m_server.UseCurrentWindowsUser;
                conninfo.UserName = m_server.UserName;
                conninfo.Password = Password;
                conninfo.AllowSavePassword = AllowSavePassword;
            }
            using (ibage loginForm = new ibage(iPda, this, conninfo))
            {
                // The dialog is shown again after each failed login and the loop ends only on
                // success or cancel; the same form instance is reused each time.
                while (true)
                {
                    if (loginForm.ShowDialog(owner) != DialogResult.OK)
                    {
                        return false;
                    }

                    // Written back before the attempt, so a failed attempt still keeps the user
                    // name and account choice the user typed.
                    m_server.UseCurrentWindowsUser = conninfo.UseCurrentWindowsUser;
                    m_server.UserName = conninfo.UserName;

                    try
                    {
                        using (WaitCursor cs = new WaitCursor())
                        {
                            // The store gets the updated settings before the connect, just as
                            // Connect does before its own attempts.
                            if (PropertyStore != null)
                                PropertyStore.ibaa(m_server);
                            // Uses the receiver that Connect created in its loop, so the callback
                            // object stays the same whether the login succeeds here or in Connect.
                            m_proxy = iPda.Connect(m_connToMe, ref m_sPerformedSecurityContextName, false, theClientVersionNumber, EncodeUserInfo(), conninfo.Password);
                            // Password and the save flags change only after the server accepted
                            // the login; the saved setting is written only when the user asked to
                            // save.
                            Password = conninfo.Password;
                            // This global flag also decides, at the next Connect, whether the
                            // credentialed pda.Connect may be used for a local connect.
                            ClientConfiguration.SavePasswordPda = conninfo.SavePassword;
                            if (conninfo.SavePassword)
                                m_server.Password = conninfo.Password;
                        }
                        
                        break;
                    }
                    catch (Exception ex)
                    {
                        // Any error from the attempt is shown with the dialog's owner and the loop
                        // asks again.
                        MessageBox.Show(owner, ex.Message, ibalm.ibaa("UserLogin"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }

            // Reached only through the break after a successful connect.
            return true;
        }
    }

    /// <summary>
    /// Put to message box and log errors. 
    /// </summary>
    /// <param name="owner">Chosen parent for the message box.</param>
    /// <param name="text">Message text.</param>
    /// <param name="buttons">Allow adding more buttons.</param>
    /// <returns>Chosen button.</returns>
    protected DialogResult NotifyUser(IWin32Window owner, string text, MessageBoxButtons buttons)
    {
        // log failed connection
        string msgIncorrect = ibalm.ibaa("ErrorServerConnect", Host);
        // The failure is always logged, with the localized ErrorServerConnect text for this host
        // as prefix, whether or not a box is shown.
        qualeliaLogger.LogFormat(Level.Exception, "{0} : {1}", msgIncorrect, text);

        // notify user
        if (owner == null)
            return DialogResult.None;   // don't show modal message box
        // The same localized text serves as the box caption, and the pressed button is returned so
        // Connect can read a Yes answer.
        return MessageBox.Show(owner, text, msgIncorrect, buttons, MessageBoxIcon.Hand);
    }
    protected DialogResult NotifyUser(IWin32Window owner, string text)
    {
        // The single-button form, used wherever no retry is offered.
        return NotifyUser(owner, text, MessageBoxButtons.OK);
    }

    /// <summary>
    /// Disconnects from PDA Server.
    /// </summary>
    public void Disconnect()
    {
        // An orderly disconnect: it raises BeforeDisconnect and releases the server-side
        // subscriptions.
        Disconnect(false);
    }

    /// <summary>
    /// Disconnects from PDA Server.
    /// </summary>
    public virtual void Disconnect(bool fromExceptionSrc)
    {
        // Disconnecting twice is harmless: after the first call m_bConnected is false and this
        // returns.
        if (!m_bConnected)
            return;

        // A BeforeDisconnect handler that calls Disconnect again still sees m_bConnected true, so
        // this guard is what stops the nested call.
        if (Interlocked.Exchange(ref m_iDisconnecting, 1) != 0)
            return;

        // Raised only for requested disconnects; after a lost connection, subscribers get only
        // AfterDisconnect.
        if (!fromExceptionSrc)
            OnBeforeDisconnect(this, new ibaam(this));

        // The wrappers are told whether the connection was lost, before the proxy is cleared.
        m_ioManager.ibaa(fromExceptionSrc);
        m_archiver.ibaa(fromExceptionSrc);

        // Only an orderly disconnect talks to the server; any failure there is swallowed so the
        // local cleanup below still runs.
        if (!fromExceptionSrc)
        {
            try
            {
                UnadviseServer();
                m_proxy.Disconnect();
            }
            catch (Exception)
            {
            }
        }

        // Captured before m_proxy is cleared because ibaak.ibaa needs it at the end.
        MarshalByRefObject proxy = m_proxy as MarshalByRefObject;

        m_bConnected = false;
        m_proxy = null;
        // Removing this instance as sponsor means the receiver's lease is no longer renewed by
        // Renewal, and it can expire on the server side.
        ILease lease = m_connToMe.GetLifetimeService() as ILease;
        if (lease != null)
            lease.Unregister(this);
        m_connToMe = null;

        // Requested and lost disconnects log at different levels, naming the server cached at
        // connect time.
        if (!fromExceptionSrc)                
            qualeliaLogger.Log(Level.Info, ibalm.ibaa("ServerDisconnect", m_sServerName));
        else
            qualeliaLogger.Log(Level.Exception, ibalm.ibaa("ErrorServerConnectionLost", m_sServerName));

        // Invoked directly rather than through EventInvoker, on the thread that is disconnecting,
        // and for both requested and lost connections.
        OnAfterDisconnect(this, new ibaam(this));

        ibaak.ibaa(this, proxy, fromExceptionSrc);

        // Cleared last, so handlers that call Disconnect during the teardown return early; by this
        // point m_bConnected is already false.
        m_iDisconnecting = 0;
        m_bConnectedLastTime = m_bConnected;
    }

    /// <summary>
    /// Named event that can be used by plugins running inside the main window to be notified when
    /// connection to the server is established.
    /// </summary>
    public event ibaan ConnectionChanged;

    /// <summary>
    /// Only Connect raises it, after a successful connect.
    /// </summary>
    protected void OnConnectionChanged(object sender, ibaam se)
    {
        if (ConnectionChanged != null)
            EventInvoker.Invoke(ConnectionChanged, new object[] { sender, se });
    }

    /// <summary>
    /// Named event that can be used by plugins running inside the main window to be notified just
    /// before the connection to the server is closed.
    /// </summary>
    public event ibaan BeforeDisconnect;
    protected void OnBeforeDisconnect(object sender, ibaam se)
    {
        if (BeforeDisconnect != null)
            EventInvoker.Invoke(BeforeDisconnect, new object[] { sender, se });
    }

    /// <summary>
    /// Named event that can be used by plugins running inside the main window to be notified just
    /// after the connection to the server is closed, even in case of dead connection (because of
    /// communication error).
    /// </summary>
    public event ibaan AfterDisconnect;                // Guaranted
    /// <summary>
    /// Unlike the other two events, it is called directly, so any exception from a subscriber
    /// reaches the code inside Disconnect.
    /// </summary>
    protected void OnAfterDisconnect(object sender, ibaam se)
    {
        if (AfterDisconnect != null)
            AfterDisconnect(sender, se);
    }

    /// <summary>
    /// Raised when the server version is not compatible with this client.
    /// </summary>
    public event ibaap OnIncompatibleServer;

    /// <summary>
    /// Raised when the server has no more client licenses available.
    /// </summary>
    public event ibaar OnNoMoreLicense;

    /// <summary>
    /// DefaultSecurityContextName wins when set; otherwise the name is "MACHINE\USER" built from
    /// the current machine and account.
    /// </summary>
    protected string PerformedSecurityContextName
    {
        get
        {
            if (!String.IsNullOrEmpty(DefaultSecurityContextName))
                return DefaultSecurityContextName;
            return String.Format("{0}\\{1}", Environment.MachineName, Environment.UserName);
        }
    }

    /// <summary>
    /// Every forwarding member sends caught OperationExceptions here, so any failed remote call
    /// turns into a disconnect after a lost connection, which skips the server-side unadvise.
    /// </summary>
    protected void NotifyException(OperationException e)
    {
        qualeliaLogger.DebugFormat("OperationException : {0} at {1}", e.Message, e.StackTrace);

        Disconnect(true);
    }

    /// <summary>
    /// Same handling for remoting failures, such as an unreachable server.
    /// </summary>
    protected void NotifyException(System.Runtime.Remoting.RemotingException e)
    {
        qualeliaLogger.DebugFormat("!!!!!! RemotingException : {0} at {1}", e.Message, e.StackTrace);

        Disconnect(true);
    }
    #endregion
    #region Public Properties

    /// <summary>
    /// The key given to the constructor; it is 0 when the one-argument constructor was used.
    /// </summary>
    public int ClientKey
    {
        get { return m_clientKey; }
    }

    public bool Connected
    {
        get { return m_bConnected; }
    }

    /// <summary>
    /// The state as of the last completed Connect or Disconnect, not the live flag.
    /// </summary>
    public bool ConnectedLastTime
    {
        get { return m_bConnectedLastTime; }
    }

    public string ServerName
    {
        get { return m_sServerName; }
    }

    /// <summary>
    /// The context name the server returned at the last connect attempt, which may differ from the
    /// one that was requested.
    /// </summary>
    public string SecurityContextName
    {
        get { return m_sPerformedSecurityContextName; }
    }

    /// <summary>
    /// The wrapper object, which is present even while disconnected.
    /// </summary>
    public IIoManager IoManager
    {
        get { return m_ioManager; }
    }

    public IArchiver Archiver
    {
        get { return m_archiver; }
    }
    #endregion
    #region Private Functions

    /// <summary>
    /// An IP literal counts as local when it is a loopback address or matches one of this machine's
    /// addresses from Dns.GetHostAddresses(""). A name counts only when it equals "localhost" or
    /// the machine name, ignoring case, so a fully qualified local name returns false. Any lookup
    /// error also returns false.
    /// </summary>
    public bool IsLocalhost()
    {
        try
        {
            IPAddress ipAddr;
            if (IPAddress.TryParse(this.Host, out ipAddr))
            {
                if (IPAddress.IsLoopback(ipAddr))
                    return true;
                IPAddress[] addrs = Dns.GetHostAddresses("");
                for (int i = 0; i < addrs.Length; ++i)
                    if (ipAddr.Equals(addrs[i]))
                        return true;
            }
            else
            {
                if (String.Compare(this.Host, "localhost", true) == 0)
                    return true;
                if (String.Compare(this.Host, Environment.MachineName, true) == 0)
                    return true;
            }
        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Sponsor callback for the receiver's lease: while connected it extends the lease by its
    /// InitialLeaseTime, 100 seconds as set by the receiver; once disconnected it returns zero, so
    /// the lease is allowed to expire.
    /// </summary>
    public TimeSpan Renewal(System.Runtime.Remoting.Lifetime.ILease lease)
    {
        if (m_bConnected)
            return lease.InitialLeaseTime;
        else
            return TimeSpan.FromSeconds(0.0);
    }

    #endregion
    #region Events and Actions

    /// <summary>
    /// Server Core raise EventStart.
    /// </summary>
    public event ServerInitiatedEventHandler OnPdaServerStarted
    {
        // The server is advised only for the first handler and unadvised after the last one is
        // removed. While disconnected the helper does nothing, and AdviseServer picks the handler
        // up at the next connect.
        add
        {
            if (OnStart == null)
                AdvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.Start);
            OnStart += value;
        }
        remove
        {
            OnStart -= value;
            if (OnStart == null)
                UnadvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.Start);
        }
    }

    /// <summary>
    /// Server Core raise EventStop.
    /// </summary>
    public event ServerInitiatedEventHandler OnPdaServerStopped
    {
        add
        {
            if (OnStop == null)
                AdvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.Stop);
            OnStop += value;
        }
        remove
        {
            OnStop -= value;
            if (OnStop == null)
                UnadvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.Stop);
        }
    }

    /// <summary>
    /// A plain event with no server advise of its own, because AdviseServer always requests
    /// Shutdown; LocalEventsReceiver.OnShutDown raises it.
    /// </summary>
    public event ServerEventHandler OnPdaServerShutDown;

    /// <summary>
    /// Server Core raise an event when a message is logged.
    /// </summary>
    public event MessageLoggedHandler OnMessageLogged
    {
        // Uses the same first-handler and last-handler rule as OnPdaServerStarted, for
        // MessageLogged.
        add
        {
            if (OnPdaMessageLogged == null)
                AdvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.MessageLogged);
            OnPdaMessageLogged += value;
        }
        remove
        {
            OnPdaMessageLogged -= value;
            if (OnPdaMessageLogged == null)
                UnadvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.MessageLogged);
        }
    }

    /// <summary>
    /// Server Core raise an event when auto processing has changed to a specific status.
    /// </summary>
    public event AutoRestartStatusChangedHandler OnPdaAutoRestartStatusChanged
    {
        add
        {
            if (OnAutoRestartStatusChanged == null)
                AdvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.AutoRestart);
            OnAutoRestartStatusChanged += value;
        }
        remove
        {
            OnAutoRestartStatusChanged -= value;
            if (OnAutoRestartStatusChanged == null)
                UnadvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.AutoRestart);
        }
    }

    /// <summary>
    /// Server Core raise an event when the name of the project has changed.
    /// </summary>
    public event ServerProjectNameEventHandler OnPdaProjectNameChanged
    {
        add
        {
            if (OnProjectNameChanged == null)
                AdvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.ProjectChanged);
            OnProjectNameChanged += value;
        }
        remove
        {
            OnProjectNameChanged -= value;
            if (OnProjectNameChanged == null)
                UnadvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.ProjectChanged);
        }
    }

    /// <summary>
    /// Server Core raise an event when user's layouts has changed.
    /// </summary>
    public event UserLayoutsChangedEventHandler OnPdaUserLayoutsChanged
    {
        add
        {
            if (OnUserLayoutsChanged == null)
                AdvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.UserLayoutsChanged);
            OnUserLayoutsChanged += value;
        }
        remove
        {
            OnUserLayoutsChanged -= value;
            if (OnUserLayoutsChanged == null)
                UnadvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.UserLayoutsChanged);
        }
    }

    /// <summary>
    /// Server Core raise an event when a notification has arrived.
    /// </summary>
    public event ServerNotificationEventHandler OnPdaServerNotification
    {
        add
        {
            if (OnServerNotification == null)
                AdvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.ServerNotification);
            OnServerNotification += value;
        }
        remove
        {
            OnServerNotification -= value;
            if (OnServerNotification == null)
                UnadvisePdaServerEvent(m_connToMe, PdaServerManagerEventFlag.ServerNotification);
        }
    }

    /// <summary>
    /// Server Core raise an event when new IoConfigInfo arraive.
    /// </summary>
    public event IoConfigChangedHandler OnPdaIoConfigChanged
    {
        add
        {
            // I/O configuration events go through the I/O manager wrapper rather than the server
            // proxy, but they are batched and restored on connect in the same way.
            if (OnIoConfigChanged == null)
                AdviseIoManagerEvent(m_connToMe, IoManagerEventFlag.IoConfigChanged);
            OnIoConfigChanged += value;
        }
        remove
        {
            OnIoConfigChanged -= value;
            if (OnIoConfigChanged == null)
                UnadviseIoManagerEvent(m_connToMe, IoManagerEventFlag.IoConfigChanged);
        }
    }

    /// <summary>
    /// Server Core raise an event when archivier module of Server core Stop status.
    /// </summary>
    public event ServerEventHandler OnPdaArchiverStopped
    {
        add
        {
            // Archiver events go through the archiver wrapper and follow the same first-handler
            // and last-handler rule.
            if (OnArchiverStopped == null)
                AdviseArchiverEvent(m_connToMe, ArchiverEventFlag.OnArchiverStopped);
            OnArchiverStopped += value;
        }
        remove
        {
            OnArchiverStopped -= value;
            if (OnArchiverStopped == null)
                UnadviseArchiverEvent(m_connToMe, ArchiverEventFlag.OnArchiverStopped);
        }
    }

    /// <summary>
    /// Server Core raise an event when archivier module of Server core Start status.
    /// </summary>
    public event ServerEventHandler OnPdaArchiverStarted
    {
        add
        {
            if (OnArchiverStarted == null)
                AdviseArchiverEvent(m_connToMe, ArchiverEventFlag.OnArchiverStarted);
            OnArchiverStarted += value;
        }
        remove
        {
            OnArchiverStarted -= value;
            if (OnArchiverStarted == null)
                UnadviseArchiverEvent(m_connToMe, ArchiverEventFlag.OnArchiverStarted);
        }
    }

    /// <summary>
    /// Server Core raise an event when archivier configuration info of Server core has changed.
    /// </summary>
    public event ServerInitiatedEventHandler OnPdaArchiverConfigChanged
    {
        add
        {
            if (OnArchiverConfigChanged == null)
                AdviseArchiverEvent(m_connToMe, ArchiverEventFlag.OnArchiverConfigChanged);
            OnArchiverConfigChanged += value;
        }
        remove
        {
            OnArchiverConfigChanged -= value;
            if (OnArchiverConfigChanged == null)
                UnadviseArchiverEvent(m_connToMe, ArchiverEventFlag.OnArchiverConfigChanged);
        }
    }


    /// <summary>
    /// Server Core raise an event with a diagnosis data.
    /// </summary>
    public event DiagnoseInfoEventHandler OnPdaDiagnoseInfo
    {
        add
        {
            // Registered straight on the wrapper's remote object, and only while connected with
            // that object present. This bypasses StartRefresh batching and the re-advise in
            // AdviseServer; callers use AdviseServerDiagnose to register it on a given remote
            // object.
            if (OnDiagnoseInfo == null && m_bConnected && m_ioManager.ibaa != null)
                m_ioManager.ibaa.ibaa((IDiagnoseEventHandler)m_connToMe);
            OnDiagnoseInfo += value;
        }
        remove
        {
            OnDiagnoseInfo -= value;
            // Release uses the same receiver object as the data subscriptions on the I/O manager
            // side.
            if (OnDiagnoseInfo == null && m_bConnected && m_ioManager.ibaa != null)
            {
                m_ioManager.ibaa.ibab(m_connToMe);
            }
        }
    }

    /// <summary>
    /// Server Core raise an event with a diagnosis data.
    /// </summary>
    public event ArchiverDiagnoseInfoEventHandler OnPdaArchiverDiagnoseInfo
    {
        add
        {
            // Same direct registration as OnPdaDiagnoseInfo, on the archiver's remote object.
            if (OnArchiverDiagnoseInfo == null && m_bConnected && m_archiver.ibaa != null)
                m_archiver.ibaa.ibaa((IArchiverDiagnoseEventHandler)m_connToMe);
            OnArchiverDiagnoseInfo += value;
        }
        remove
        {
            OnArchiverDiagnoseInfo -= value;
            if (OnArchiverDiagnoseInfo == null && m_bConnected && m_archiver.ibaa != null)
            {
                m_archiver.ibaa.ibab(m_connToMe);
            }
        }
    }

    /// <summary>
    /// Server Core raise an event with new data.
    /// </summary>
    public event NewIoDataEventHandler OnPdaIoData
    {
        add
        {
            // I/O data subscriptions follow the direct-registration rule of OnPdaDiagnoseInfo and
            // are not restored by Connect; AdviseServerData does that for a given handler.
            if (OnNewIoData == null && m_bConnected && m_ioManager.ibaa != null)
            {
                m_ioManager.ibaa.ibaa((IIoDataEventHandler)m_connToMe);
            }
            OnNewIoData += value;
        }
        remove
        {
            OnNewIoData -= value;
            if (OnNewIoData == null && m_bConnected && m_ioManager.ibaa != null)
            {
                m_ioManager.ibaa.ibab(m_connToMe);
            }
        }
    }

    /// <summary>
    /// Server Core raise an event with new Inspectra data.
    /// </summary>
    public event NewInspectraDataEventHandler OnPdaInspectraData
    {
        add
        {
            // Same rule as OnPdaIoData, for Inspectra data.
            if (OnNewInspectraData == null && m_bConnected && m_ioManager.ibaa != null)
            {
                m_ioManager.ibaa.ibaa((IInspectraDataEventHandler)m_connToMe);
            }
            OnNewInspectraData += value;
        }
        remove
        {
            OnNewInspectraData -= value;
            if (OnNewInspectraData == null && m_bConnected && m_ioManager.ibaa != null)
            {
                m_ioManager.ibaa.ibab(m_connToMe);
            }
        }
    }
    #endregion
    #region Group event start

    /// <summary>
    /// Only the outermost call clears the pending flags, so nested refreshes keep collecting into
    /// one batch.
    /// </summary>
    internal void StartRefresh()
    {
        if (m_iInRefresh == 0)
        {
            m_refreshOnUdpEvent        = PdaServerManagerEventFlag.None;
            m_refreshOnIoEvent         = IoManagerEventFlag.None;
            m_refreshOnArchiverEvent   = ArchiverEventFlag.None;
            m_refreshOffUdpEvent       = PdaServerManagerEventFlag.None;
            m_refreshOffIoEvent        = IoManagerEventFlag.None;
            m_refreshOffArchiverEvent  = ArchiverEventFlag.None;
        }
        ++m_iInRefresh;
    }

    /// <summary>
    /// An unmatched call is ignored. When the outermost refresh ends, each group sends its
    /// collected advises first and then its unadvises; for example, subscribing and then
    /// unsubscribing Start during a refresh marks Start in both sets, and the flush advises it and
    /// then unadvises it.
    /// </summary>
    internal void EndRefresh()
    {
        if (m_iInRefresh == 0)
            return;
        --m_iInRefresh;
        if (m_iInRefresh == 0)
        {
            if (m_refreshOnUdpEvent != PdaServerManagerEventFlag.None)
            {
                // The counter is already zero here, so the helper calls the server instead of
                // collecting the flags again.
                AdvisePdaServerEvent(m_connToMe, m_refreshOnUdpEvent);
                m_refreshOnUdpEvent = PdaServerManagerEventFlag.None;
            }
            if (m_refreshOffUdpEvent != PdaServerManagerEventFlag.None)
            {
                UnadvisePdaServerEvent(m_connToMe, m_refreshOffUdpEvent);
                m_refreshOffUdpEvent = PdaServerManagerEventFlag.None;
            }
            if (m_refreshOnIoEvent != IoManagerEventFlag.None)
            {
                AdviseIoManagerEvent(m_connToMe, m_refreshOnIoEvent);
                m_refreshOnIoEvent = IoManagerEventFlag.None;
            }
            if (m_refreshOffIoEvent != IoManagerEventFlag.None)
            {
                UnadviseIoManagerEvent(m_connToMe, m_refreshOffIoEvent);
                m_refreshOffIoEvent = IoManagerEventFlag.None;
            }
            if (m_refreshOnArchiverEvent != ArchiverEventFlag.None)
            {
                AdviseArchiverEvent(m_connToMe, m_refreshOnArchiverEvent);
                m_refreshOnArchiverEvent = ArchiverEventFlag.None;
            }
            if (m_refreshOffArchiverEvent != ArchiverEventFlag.None)
            {
                UnadviseArchiverEvent(m_connToMe, m_refreshOffArchiverEvent);
                m_refreshOffArchiverEvent = ArchiverEventFlag.None;
            }
        }
    }
    /// <summary>
    /// Builds one combined flag set per target from the handlers that currently exist. For example,
    /// with handlers only on OnPdaServerStopped and OnPdaArchiverStarted, the server is advised for
    /// Stop and Shutdown, the I/O manager gets nothing, and the archiver is advised for
    /// OnArchiverStarted.
    /// </summary>
    protected void AdviseServer()
    {
        PdaServerManagerEventFlag flag = PdaServerManagerEventFlag.None;

        if (OnStart != null)
            flag |= PdaServerManagerEventFlag.Start;
        if (OnStop != null)
            flag |= PdaServerManagerEventFlag.Stop;
        // Shutdown is requested even without OnPdaServerShutDown handlers; the receiver's
        // OnShutDown also calls Disconnect(true), so a server shutdown always disconnects this
        // client.
        flag |= PdaServerManagerEventFlag.Shutdown;
        if (OnPdaMessageLogged != null)
            flag |= PdaServerManagerEventFlag.MessageLogged;
        if (OnAutoRestartStatusChanged != null)
            flag |= PdaServerManagerEventFlag.AutoRestart;
        if (OnProjectNameChanged != null)
            flag |= PdaServerManagerEventFlag.ProjectChanged;
        if (OnUserLayoutsChanged != null)
            flag |= PdaServerManagerEventFlag.UserLayoutsChanged;
        if (OnServerNotification != null)
            flag |= PdaServerManagerEventFlag.ServerNotification;
        // other events cannot be subscribed here

        if (flag != PdaServerManagerEventFlag.None)
            AdvisePdaServerEvent(m_connToMe, flag);

        var newFlag = IoManagerEventFlag.None;
        if(OnIoConfigChanged != null)
            newFlag |= IoManagerEventFlag.IoConfigChanged;
        if (newFlag != IoManagerEventFlag.None)
            AdviseIoManagerEvent(m_connToMe, newFlag);

        var newArchiverFlag = ArchiverEventFlag.None;
        if (OnArchiverStopped != null)
            newArchiverFlag |= ArchiverEventFlag.OnArchiverStopped;
        if (OnArchiverStarted != null)
            newArchiverFlag |= ArchiverEventFlag.OnArchiverStarted;
        if (OnArchiverConfigChanged != null)
            newArchiverFlag |= ArchiverEventFlag.OnArchiverConfigChanged;
        if (newArchiverFlag != ArchiverEventFlag.None)
            AdviseArchiverEvent(m_connToMe, newArchiverFlag);
      
    }


    /// <summary>
    /// Registers the receiver on the given remote object only if local diagnose handlers exist; a
    /// null handler or an empty subscriber list does nothing.
    /// </summary>
    public void AdviseServerDiagnose(ibaaf handler)
    {
        if (OnDiagnoseInfo != null && handler != null)
            handler.ibaa((IDiagnoseEventHandler)m_connToMe);
    }

    public void AdviseArchiverServerDiagnose(ibas handler)
    {
        if (OnArchiverDiagnoseInfo != null && handler != null)
            handler.ibaa((IArchiverDiagnoseEventHandler)m_connToMe);
    }

    /// <summary>
    /// The debug log entries record both the request and whether a registration actually happened.
    /// </summary>
    public void AdviseServerData(ibaaw handler)
    {
        qualeliaLogger.Log(Level.Debug, "Subscribe iodata");
        if (OnNewIoData != null && handler != null)
        {
            handler.ibaa((IIoDataEventHandler)m_connToMe);
            qualeliaLogger.Log(Level.Debug, "Advise iodata");
        }
    }

    public void AdviseInspectraData(ibaac handler)
    {
        qualeliaLogger.Log(Level.Debug, "Subscribe inspectra data");
        if (OnNewInspectraData != null && handler != null)
        {
            handler.ibaa((IInspectraDataEventHandler)m_connToMe);
            qualeliaLogger.Log(Level.Debug, "Advise inspectra data");
        }
    }
    #endregion
    #region Group event end

    /// <summary>
    /// Mirror of AdviseServer, which orderly Disconnect calls before releasing the proxy; Shutdown
    /// is always part of the server-side set.
    /// </summary>
    public void UnadviseServer()
    {
        PdaServerManagerEventFlag flag = PdaServerManagerEventFlag.None;

        if (OnStart != null)
            flag |= PdaServerManagerEventFlag.Start;
        if (OnStop != null)
            flag |= PdaServerManagerEventFlag.Stop;
        flag |= PdaServerManagerEventFlag.Shutdown;
        if (OnPdaMessageLogged != null)
            flag |= PdaServerManagerEventFlag.MessageLogged;
        if (OnAutoRestartStatusChanged != null)
            flag |= PdaServerManagerEventFlag.AutoRestart;
        if (OnProjectNameChanged != null)
            flag |= PdaServerManagerEventFlag.ProjectChanged;
        if (OnUserLayoutsChanged != null)
            flag |= PdaServerManagerEventFlag.UserLayoutsChanged;
        if (OnServerNotification != null)
            flag |= PdaServerManagerEventFlag.ServerNotification;
        // other events cannot be subscribed here

        if (flag != PdaServerManagerEventFlag.None)
            UnadvisePdaServerEvent(m_connToMe, flag);

        var newFlag = IoManagerEventFlag.None;
        if (OnIoConfigChanged != null)
            newFlag |= IoManagerEventFlag.IoConfigChanged;
        if (newFlag != IoManagerEventFlag.None)
            UnadviseIoManagerEvent(m_connToMe, newFlag);

        var newArchiverFlag = ArchiverEventFlag.None;
        if (OnArchiverStopped != null)
            newArchiverFlag |= ArchiverEventFlag.OnArchiverStopped;
        if (OnArchiverStarted != null)
            newArchiverFlag |= ArchiverEventFlag.OnArchiverStarted;
        if (OnArchiverConfigChanged != null)
            newArchiverFlag |= ArchiverEventFlag.OnArchiverConfigChanged;
        if (newArchiverFlag != ArchiverEventFlag.None)
            UnadviseArchiverEvent(m_connToMe, newArchiverFlag);
    }


    /// <summary>
    /// Releases the receiver from the given remote object only while local diagnose handlers still
    /// exist.
    /// </summary>
    public void UnadviseServerDiagnose(ibaaf handler)
    {
        if (OnDiagnoseInfo != null && handler != null)
            handler.ibab(m_connToMe);
    }

    public void UnadviseArchiverServerDiagnose(ibas handler)
    {
        if (OnArchiverDiagnoseInfo != null && handler != null)
            handler.ibab(m_connToMe);
    }

    public void UnadviseServerData(ibaaw handler)
    {
        qualeliaLogger.Log(Level.Debug, "Unsubscribe iodata");
        if (OnNewIoData != null && handler != null)
        {
            handler.ibab(m_connToMe);
            qualeliaLogger.Log(Level.Debug, "Unadvise iodata");
        }
    }

    public void UnadviseInspectraData(ibaac handler)
    {
        qualeliaLogger.Log(Level.Debug, "Unsubscribe inspectra data");
        if (OnNewInspectraData != null && handler != null)
        {
            handler.ibab(m_connToMe);
            qualeliaLogger.Log(Level.Debug, "Unadvise inspectra data");
        }
    }
    #endregion
    #region PdaServer Server group

    /// <summary>
    /// The remote Start runs inside a security session named by ClientName with a 15-minute
    /// lifetime, and the keeper is disposed right after the call. It returns false when
    /// disconnected or when a caught failure has disconnected the client.
    /// </summary>
    public bool Start(IValidateCallback Validation)
    {
        try
        {
            if (!m_bConnected)
                return false;

            SecuritySessionParameters ssp = new SecuritySessionParameters(
                ClientName,
                SecuritySessionAttributes.None,
                KEEP_ALIVE_SECURITY_ID_LIFETIME);

            using (SecurityContextKeeper skc = new SecurityContextKeeper(ssp))
                return m_proxy.Start(Validation);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return false;
    }

    /// <summary>
    /// Like the other forwarding members, a caught OperationException or RemotingException
    /// disconnects the client and the call returns normally.
    /// </summary>
    public void Stop()
    {
        try
        {
            if(m_bConnected)
                m_proxy.Stop();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// Reports false when disconnected and after a caught failure.
    /// </summary>
    public bool IsRunning()
    {
        try
        {
            if (m_bConnected)
                return m_proxy.IsRunning();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return false;
    }

    public bool IsPasswordProtected()
    {
        try
        {
            if (m_bConnected)
                return m_proxy.IsPasswordProtected();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return false;
    }

    public bool CheckPassword(string password)
    {
        try
        {
            if (m_bConnected)
                return m_proxy.CheckPassword(password);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return true;
    }

    public bool SetNewPassword(string oldPassword, string newPassword)
    {
        try
        {
            if (m_bConnected)
                return m_proxy.SetNewPassword(oldPassword, newPassword);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return true;
    }

    /// <summary>
    /// Fetched inside a five-minute security session named by ClientName; null means disconnected
    /// or failed.
    /// </summary>
    public qualelia.qualeliaEventCollection GetEventHistory()
    {
        try
        {
            if (!m_bConnected)
                return null;

            SecuritySessionParameters ssp = new SecuritySessionParameters(
                ClientName,
                SecuritySessionAttributes.None,
                TimeSpan.FromMinutes(5));

            using (SecurityContextKeeper skc = new SecurityContextKeeper(ssp))
                return m_proxy.GetEventHistory();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }

    public void ClearEventHistory()
    {
        try
        {
            if (m_bConnected)
                m_proxy.ClearEventHistory();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// Null when disconnected or after a caught failure.
    /// </summary>
    public ClientInfo[] GetClientInfos()
    {
        try
        {
            if (m_bConnected)
                return m_proxy.GetClientInfos();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }

    public qualelia.LicenseInfo GetLicenseInfo()
    {
        try
        {
            if (m_bConnected)
                return m_proxy.GetLicenseInfo();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }

    /// <summary>
    /// 0 when disconnected or after a caught failure; each read is a remote call.
    /// </summary>
    public int LicensedSignals
    {
        get
        {
            try
            {
                if (m_bConnected)
                    return m_proxy.LicensedSignals;
            }
            catch (OperationException ex)
            {
                NotifyException(ex);
            }
            catch (System.Runtime.Remoting.RemotingException ex)
            {
                NotifyException(ex);
            }

            return 0;
        }
    }

    public PdaServerVersionInfo GetVersionInfo()
    {
        try
        {
            if (m_bConnected)
                return m_proxy.GetVersionInfo();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }

    /// <summary>
    /// Does nothing while disconnected; during a refresh the flags are collected for EndRefresh,
    /// otherwise they go straight to the proxy. The parameter is the receiver, even though it
    /// carries the m_ prefix.
    /// </summary>
    protected void AdvisePdaServerEvent(IPdaServerManagerEventHandler m_connto, PdaServerManagerEventFlag fwEvent)
    {
        if (!m_bConnected)
            return;

        try
        {
            if (m_iInRefresh > 0)
                m_refreshOnUdpEvent |= fwEvent;
            else
                m_proxy.Advise(m_connto, fwEvent);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// Same three cases as AdvisePdaServerEvent, collecting into the unadvise set during a refresh.
    /// </summary>
    protected void UnadvisePdaServerEvent(IPdaServerManagerEventHandler m_connto, PdaServerManagerEventFlag fwEvent)
    {
        if (!m_bConnected)
            return;

        try
        {
            if (m_iInRefresh > 0)
                m_refreshOffUdpEvent |= fwEvent;
            else
                m_proxy.Unadvise(m_connto, fwEvent);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// Goes through the I/O manager wrapper rather than the proxy, following the same disconnected,
    /// refresh and immediate cases.
    /// </summary>
    protected void AdviseIoManagerEvent(IIoManagerEventHandler m_connto, IoManagerEventFlag fwEvent)
    {
        if (!m_bConnected)
            return;

        try
        {
            if (m_iInRefresh > 0)
                m_refreshOnIoEvent |= fwEvent;
            else
                m_ioManager.ibaa(m_connto, fwEvent);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    protected void UnadviseIoManagerEvent(IIoManagerEventHandler m_connto, IoManagerEventFlag fwEvent)
    {
        if (!m_bConnected)
            return;

        try
        {
            if (m_iInRefresh > 0)
                m_refreshOffIoEvent |= fwEvent;
            else
                m_ioManager.ibab(m_connto, fwEvent);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// The archiver version of the same helper, sent through the archiver wrapper.
    /// </summary>
    protected void AdviseArchiverEvent(IArchiverEventHandler m_connto, ArchiverEventFlag fwEvent)
    {
        if (!m_bConnected)
            return;

        try
        {
            if (m_iInRefresh > 0)
                m_refreshOnArchiverEvent |= fwEvent;
            else
                m_archiver.ibaa(m_connto, fwEvent);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    protected void UnadviseArchiverEvent(IArchiverEventHandler m_connto, ArchiverEventFlag fwEvent)
    {
        if (!m_bConnected)
            return;

        try
        {
            if (m_iInRefresh > 0)
                m_refreshOffArchiverEvent |= fwEvent;
            else
                m_archiver.ibab(m_connto, fwEvent);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// Server-side subscriptions are made by AdvisePdaServerEvent and the event accessors, not by
    /// this method.
    /// </summary>
    public void Advise(IPdaServerManagerEventHandler m_connto, PdaServerManagerEventFlag fwEvent)
    {
        // this is dummy, unnecessary function (PDA Server already has Advise, but different interface)
    }

    public void Unadvise(IPdaServerManagerEventHandler m_connto, PdaServerManagerEventFlag fwEvent)
    {
        // this is dummy, unnecessary function (PDA Server already has Unadvise, but different interface)
    }

    public void DoDebug(object data)
    {
        try
        {
            if (m_bConnected)
                m_proxy.DoDebug(data);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// Returns the local wrapper, not the server's remote object, so callers get the same instance
    /// across reconnects.
    /// </summary>
    public IIoManager GetIoManager()
    {
        return m_ioManager;
    }
    public IArchiver GetArchiver()
    {
        return m_archiver;
    }
    #endregion
    #region PdaServer2 Server group

    /// <summary>
    /// There is no m_bConnected check because m_proxy is null while disconnected, so the 'as' cast
    /// fails and null is returned; servers without IPdaServerManager2 also give null.
    /// </summary>
    public IPdaServerFiles GetServerSideFileHandler()
    {
        try
        {
            IPdaServerManager2 m_connto = m_proxy as IPdaServerManager2;
            if (m_connto != null)
                return m_connto.GetServerSideFileHandler();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }
    #endregion
    #region PdaServer3 group

    /// <summary>
    /// -1 means disconnected, a server without IPdaServerManager3, or a caught failure.
    /// </summary>
    public int GetCurrentStatus()
    {
        try
        {
            IPdaServerManager3 m_connto = m_proxy as IPdaServerManager3;
            if (m_connto != null)
                return m_connto.GetCurrentStatus();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return -1;
    }
    #endregion
    #region PdaServer6 propertystore group
    /// <summary>
    /// Null means disconnected, a server without IPdaServerManager6, or a caught failure.
    /// </summary>
    public CompressedXml GetSACConfig()
    {
        try
        {
            var service = m_proxy as IPdaServerManager6;
            if (service != null)
                return service.GetSACConfig();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }

    public void SetSACConfig(CompressedXml DesignInfo)
    {
        try
        {
            var service = m_proxy as IPdaServerManager6;
            if (service != null)
                service.SetSACConfig(DesignInfo);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// Without the interface or after a failure, it reports true with an empty editor name, because
    /// the out parameter must be assigned on every path.
    /// </summary>
    public bool StartEditingSAC(out string editor)
    {
        try
        {
            var service = m_proxy as IPdaServerManager6;
            if (service != null)
                return service.StartEditingSAC(out editor);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        editor = "";
        return true;
    }

    public void StopEditingSAC()
    {
        try
        {
            var service = m_proxy as IPdaServerManager6;
            if (service != null)
                service.StopEditingSAC();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }
    #endregion
    #region PdaServer8 group
    /// <summary>
    /// Public passthrough; Connect queries the proxy directly and keeps the result in
    /// m_listServerFeatures, which this method does not update.
    /// </summary>
    public List<string> GetSupportedFeatures(List<string> requestedFeatures)
    {
        try
        {
            var service = m_proxy as IPdaServerManager8;
            if (service != null)
                return service.GetSupportedFeatures(requestedFeatures);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }
    #endregion
    #region User api

    #region PdaServer4 group

    /// <summary>
    /// Falls back to cytaRioUser.Admin, the same default Connect gives PropertyStore for servers
    /// without IPdaServerManager4.
    /// </summary>
    public cytaRioUser GetLoggedOnUser()
    {
        try
        {
            IPdaServerManager4 m_connto = m_proxy as IPdaServerManager4;
            if (m_connto != null)
                return m_connto.GetLoggedOnUser();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return cytaRioUser.Admin;
    }

    public void SetUserPassword(string user, string newPassword)
    {
        try
        {
            IPdaServerManager4 m_connto = m_proxy as IPdaServerManager4;
            if (m_connto != null)
                m_connto.SetUserPassword(user, newPassword);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    public void LoginAsUser(string user, string password)
    {
        this.LoginAsUser(user,password,false);
    }
    /// <summary>
    /// After the server accepts the login, the store is given the server's view of the new user,
    /// and Password becomes the new password or an empty string, which a later credentialed connect
    /// will send. A rejected login leaves Password unchanged because the exception skips both
    /// steps.
    /// </summary>
    public void LoginAsUser(string user, string password, bool savePassword)
    {
        try
        {
            IPdaServerManager4 m_connto = m_proxy as IPdaServerManager4;
            if (m_connto != null)
            {
                m_connto.LoginAsUser(user, password);
                PropertyStore?.ibaa(m_connto.GetLoggedOnUser());
                Password = savePassword ? password : "";
            }
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    public cytaRioUser[] GetUsers()
    {
        try
        {
            IPdaServerManager4 m_connto = m_proxy as IPdaServerManager4;
            if (m_connto != null)
                return m_connto.GetUsers();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }

    /// <summary>
    /// A lazy iterator: nothing runs until it is enumerated, and each enumeration asks the server
    /// again. AD users are added only when the feature list from the last connect contains the
    /// ADUsers tag.
    /// </summary>
    public IEnumerable<cytaRioUser> GetPdaUsersInclADUsers()
    {
        var us = GetUsers();
        if (us != null)
            foreach (var user in us)
                yield return user;

        // AD users
        if (!HasFeature(Features.ADUsers))
            yield break;

        var adUsers = GetADUsers();
        if (adUsers != null)
            foreach (var user in adUsers)
                yield return user;
    }

    public void ModifyUser(cytaRioUser user)
    {
        try
        {
            IPdaServerManager4 m_connto = m_proxy as IPdaServerManager4;
            if (m_connto != null)
                m_connto.ModifyUser(user);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    public void AddUser(cytaRioUser user, string password)
    {
        try
        {
            IPdaServerManager4 m_connto = m_proxy as IPdaServerManager4;
            if (m_connto != null)
                m_connto.AddUser(user, password);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    public void RemoveUser(string user)
    {
        try
        {
            IPdaServerManager4 m_connto = m_proxy as IPdaServerManager4;
            if (m_connto != null)
                m_connto.RemoveUser(user);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// Without the interface or after a failure, it reports true with an empty editor name, as
    /// StartEditingSAC does.
    /// </summary>
    public bool StartEditingUsers(int clientKey, out string userEditing)
    {
        try
        {
            IPdaServerManager4 m_connto = m_proxy as IPdaServerManager4;
            if (m_connto != null)
                return m_connto.StartEditingUsers(clientKey, out userEditing);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        userEditing = "";
        return true;
    }

    public void StopEditingUsers()
    {
        try
        {
            IPdaServerManager4 m_connto = m_proxy as IPdaServerManager4;
            if (m_connto != null)
                m_connto.StopEditingUsers();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }
    #endregion
    #region PdaServer5 group

    /// <summary>
    /// Null means disconnected, a server without IPdaServerManager5, or a caught failure.
    /// </summary>
    public ServerFileInfo SaveUsers(string user)
    {
        try
        {
            IPdaServerManager5 m_connto = m_proxy as IPdaServerManager5;
            if (m_connto != null)
                return m_connto.SaveUsers(user);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }

    public void LoadUsers(string incDatFile)
    {
        try
        {
            IPdaServerManager5 m_connto = m_proxy as IPdaServerManager5;
            if (m_connto != null)
                m_connto.LoadUsers(incDatFile);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }
    #endregion
    #region PdaServer7 group

    /// <summary>
    /// Nothing is sent while disconnected or when the server lacks IPdaServerManager7.
    /// </summary>
    public void UserLayoutsHaveChanged(string[] sLayouts)
    {
        try
        {
            IPdaServerManager7 m_connto = m_proxy as IPdaServerManager7;
            if (m_connto != null)
                m_connto.UserLayoutsHaveChanged(sLayouts);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }
    #endregion
    #region User.IPdaUserManager group

    /// <summary>
    /// The null-conditional call yields null while disconnected or when the proxy lacks the user
    /// manager interface.
    /// </summary>
    public PdaADConnectionConfig GetADConfig()
    {
        try
        {
            return (m_proxy as qualelia.User.IPdaUserManager)?.GetADConfig();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }

    public void SetADConfig(PdaADConnectionConfig config)
    {
        try
        {
            (m_proxy as qualelia.User.IPdaUserManager)?.SetADConfig(config);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// GetPdaUsersInclADUsers uses this and skips the AD part when it returns null.
    /// </summary>
    public CytaRioADUser[] GetADUsers()
    {
        try
        {
            return (m_proxy as qualelia.User.IPdaUserManager)?.GetADUsers();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }

    public object DoUserDiagCommand(PdaUserDiagCommandType type, object data)
    {
        try
        {
            return (m_proxy as qualelia.User.IPdaUserManager)?.DoUserDiagCommand(type, data);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }
    #endregion
    #endregion 
    #region PdaProjectManager group

    /// <summary>
    /// An empty string rather than null when no name can be obtained.
    /// </summary>
    public string GetProjectName()
    {
        try
        {
            IPdaProjectManager m_connto = m_proxy as IPdaProjectManager;
            if (m_connto != null)
                return m_connto.GetProjectName();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return "";
    }

    public void OpenProject(string projName)
    {
        try
        {
            IPdaProjectManager m_connto = m_proxy as IPdaProjectManager;
            if (m_connto != null)
                m_connto.OpenProject(projName);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    public void SaveProject(string projName)
    {
        try
        {
            IPdaProjectManager m_connto = m_proxy as IPdaProjectManager;
            if (m_connto != null)
                m_connto.SaveProject(projName);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// The out flags and an empty array are set only on the fallback path, because the successful
    /// call assigns them itself; callers can iterate the result without a null check.
    /// </summary>
    public string[] GetUsersInProject(string projName, out bool bIncPassword, out bool bIncData)
    {
        try
        {
            IPdaProjectManager2 m_connto = m_proxy as IPdaProjectManager2;
            if (m_connto != null)
                return m_connto.GetUsersInProject(projName, out bIncPassword, out bIncData);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        bIncPassword = false;
        bIncData = false;
        return new string[0];
    }

    public void OpenProject(string projName, string[] users, bool incDat, bool incPass)
    {
        try
        {
            IPdaProjectManager2 m_connto = m_proxy as IPdaProjectManager2;
            if (m_connto != null)
                m_connto.OpenProject(projName, users, incDat, incPass);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    public void SaveProject(string projName, bool incUsers, bool incDat, bool incPass)
    {
        try
        {
            IPdaProjectManager2 m_connto = m_proxy as IPdaProjectManager2;
            if (m_connto != null)
                m_connto.SaveProject(projName, incUsers, incDat, incPass);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    public void NewProject(bool incIoSettings, bool incUsers, bool incDat)
    {
        try
        {
            IPdaProjectManager3 m_connto = m_proxy as IPdaProjectManager3;
            if (m_connto != null)
                m_connto.NewProject(incIoSettings, incUsers, incDat);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// A default-constructed information object rather than null when the call cannot be made.
    /// </summary>
    public PdaProjectInformation GetProjectInformation(string projName)
    {
        try
        {
            IPdaProjectManager4 m_connto = m_proxy as IPdaProjectManager4;
            if (m_connto != null)
                return m_connto.GetProjectInformation(projName);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return new PdaProjectInformation();
    }

    public void OpenProject(string projName, PdaProjectOptions options)
    {
        try
        {
            IPdaProjectManager4 m_connto = m_proxy as IPdaProjectManager4;
            if (m_connto != null)
                m_connto.OpenProject(projName, options);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// The save runs inside a five-minute security session named by ClientName, like
    /// GetEventHistory; the session is opened even if the proxy turns out to lack
    /// IPdaProjectManager4.
    /// </summary>
    public void SaveProject(string projName, PdaProjectOptions options)
    {
        try
        {
            SecuritySessionParameters ssp = new SecuritySessionParameters(
                ClientName,
                SecuritySessionAttributes.None,
                TimeSpan.FromMinutes(5));

            using (SecurityContextKeeper skc = new SecurityContextKeeper(ssp))
            {
                IPdaProjectManager4 m_connto = m_proxy as IPdaProjectManager4;
                if (m_connto != null)
                    m_connto.SaveProject(projName, options);
            }
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    /// <summary>
    /// Null means disconnected, a server without IPdaProjectManager5, or a caught failure.
    /// </summary>
    public PdaProjectSettings GetCurrentProjectSettings()
    {
        try
        {
            IPdaProjectManager5 m_connto = m_proxy as IPdaProjectManager5;
            if (m_connto != null)
                return m_connto.GetCurrentProjectSettings();
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return null;
    }
    #endregion
    #region PdaLicenseManager group

    /// <summary>
    /// False while disconnected, for a server without IPdaLicenseManager, or after a caught
    /// failure.
    /// </summary>
    public bool AcquireLicense(int licensedSignalsRequired)
    {
        try
        {
            if (!this.Connected)
                return false;

            IPdaLicenseManager m_connto = m_proxy as IPdaLicenseManager;
            if (m_connto != null)
                return m_connto.AcquireLicense(licensedSignalsRequired);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return false;
    }

    public void ReleaseLicense(int licensedSignalsReleased)
    {
        try
        {
            IPdaLicenseManager m_connto = m_proxy as IPdaLicenseManager;
            if (m_connto != null)
                m_connto.ReleaseLicense(licensedSignalsReleased);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }
    #endregion
    #region PdaSignalWriter group

    /// <summary>
    /// Falls back to a boxed float 0.0f rather than null, so callers that cast to float still work
    /// when no value could be read.
    /// </summary>
    public object GetCurrentValue(SignalId id)
    {
        try
        {
            IPdaSignalWriter m_connto = m_proxy as IPdaSignalWriter;
            if (m_connto != null)
                return m_connto.GetCurrentValue(id);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
        return 0.0f;
    }

    public void WriteSignalValues(Pair<SignalId, float>[] values, Pair<SignalId, string>[] sigValues)
    {
        WriteSignalValues(values, sigValues, null);
    }
    /// <summary>
    /// The two-array overload passes null for idsToClear, and it is forwarded unchanged.
    /// </summary>
    public void WriteSignalValues(Pair<SignalId, float>[] values, Pair<SignalId, string>[] sigValues, SignalId[] idsToClear)
    {
        try
        {
            IPdaSignalWriter m_connto = m_proxy as IPdaSignalWriter;
            if (m_connto != null)
                m_connto.WriteSignalValues(values,sigValues,idsToClear);
        }
        catch (OperationException ex)
        {
            NotifyException(ex);
        }
        catch (System.Runtime.Remoting.RemotingException ex)
        {
            NotifyException(ex);
        }
    }

    #endregion

    internal IPdaServer3 GetIPdaServer3()
    {
        string sURL;
        if (String.Compare(Host, Environment.MachineName, true) == 0)
            sURL = String.Format("gtcp://localhost:{0}/cytaRioServer",
                Port.ToString());
        else
            sURL = String.Format("gtcp://{0}:{1}/cytaRioServer",
                Host, Port.ToString());
        return Activator.GetObject(typeof(IPdaServer3), sURL) as IPdaServer3;
    }

    /// <summary>
    /// The object the server calls back. Each callback checks the owner's matching delegate field
    /// and forwards to it, some through EventInvoker and some by a direct call, on the thread that
    /// delivered the callback.
    /// </summary>
    internal class LocalEventsReceiver : MarshalByRefObject, IKeepAlive, IPdaServerManagerEventHandler4,
        IPdaServerManagerEventHandler3, IPdaServerManagerEventHandler2, IPdaServerManagerEventHandler,
        IIoManagerEventHandler, IArchiverEventHandler, IDiagnoseEventHandler, IIoDataEventHandler, IInspectraDataEventHandler,
        IArchiverDiagnoseEventHandler
    {
        protected ibaau m_owner;
        public LocalEventsReceiver(ibaau owner)
        {
            // Holding the owner lets each callback read its private delegate fields, and the lease
            // below registers the owner as sponsor.
            m_owner = owner;
        }

        /// <summary>
        /// Defines the lease lifetime to be 100 seconds and registers the owner as sponsor.
        /// </summary>
        /// <returns></returns>
        public override object InitializeLifetimeService()
        {
            // The lease settings are applied only while the lease is still in its Initial state,
            // so a later call does not reset them. The owner then extends the lease through
            // Renewal, and the server side is given 30 seconds to reach the sponsor.
            ILease lease = base.InitializeLifetimeService() as ILease;

            // If the lease was just created for this instance...
            // LeaseState.Initial indicates this instance is new.
            if (lease.CurrentState == LeaseState.Initial)
            {
                lease.InitialLeaseTime = TimeSpan.FromSeconds(100);

                lease.RenewOnCallTime = TimeSpan.FromSeconds(100);

                lease.SponsorshipTimeout = TimeSpan.FromSeconds(30);

                // Register a sponsor...
                lease.Register(m_owner);
            }

            // Return the lease...
            return lease;
        }

        /// <summary>
        /// Always reports true; any successful remote call to it shows that the callback object is
        /// still reachable.
        /// </summary>
        public bool IsAlive()
        {
            return true;
        }

        /// <summary>
        /// Subscribers hear the reason first, and then the client tears down as for a lost
        /// connection, without an unadvise or remote Disconnect call.
        /// </summary>
        public void OnShutDown(string reason)
        {
            if (m_owner.OnPdaServerShutDown != null)
                EventInvoker.Invoke(m_owner.OnPdaServerShutDown, reason);

            m_owner.Disconnect(true);
        }

        /// <summary>
        /// The I/O manager wrapper is updated before any subscriber runs.
        /// </summary>
        public void OnStart(string clientID, string projectName)
        {
            ((ibaax)m_owner.IoManager).ibaa();
            
            if (m_owner.OnStart != null)
                EventInvoker.Invoke(m_owner.OnStart, clientID, projectName);
        }

        /// <summary>
        /// Called directly rather than through EventInvoker, so subscribers run on the thread
        /// delivering the callback.
        /// </summary>
        public void OnMessageLogged(string clientID, MessageLoggedEventArgs eventArg)
        {
            if (m_owner.OnPdaMessageLogged != null)
                m_owner.OnPdaMessageLogged(clientID, eventArg);
        }

        public void OnStop(string clientID, string projectName)
        {
            if (m_owner.OnStop != null)
                EventInvoker.Invoke(m_owner.OnStop, clientID, projectName);
        }

        public void OnAutoRestartStatusChanged(string clientID, int status)
        {
            if (m_owner.OnAutoRestartStatusChanged != null)
                EventInvoker.Invoke(m_owner.OnAutoRestartStatusChanged, clientID, status);
        }

        /// <summary>
        /// Forwarded only when OnPdaProjectNameChanged has handlers.
        /// </summary>
        public void OnProjectNameChanged(string clientID, string projectName)
        {
            if (m_owner.OnProjectNameChanged != null)
                EventInvoker.Invoke(m_owner.OnProjectNameChanged, clientID, projectName);
        }

        public void OnUserLayoutsChanged(string clientID, string username, string[] layouts)
        {
            if (m_owner.OnUserLayoutsChanged != null)
                EventInvoker.Invoke(m_owner.OnUserLayoutsChanged, clientID, username, layouts);
        }

        public void OnServerNotification(PdaNotificationType type, List<string> args)
        {
            if (m_owner.OnServerNotification != null)
                EventInvoker.Invoke(m_owner.OnServerNotification, type, args);
        }

        /// <summary>
        /// The new configuration reaches the I/O manager wrapper before subscribers are told,
        /// whether or not any are attached.
        /// </summary>
        public void OnIoConfigChanged(string clientID, string mode, CIoConfig config)
        {
            ((ibaax)m_owner.IoManager).ibaa(config);
            
            if (m_owner.OnIoConfigChanged != null)
                EventInvoker.Invoke(m_owner.OnIoConfigChanged, clientID, mode, config);
        }

        public void OnArchiverStopped(string clientID)
        {
            if (m_owner.OnArchiverStopped != null)
                EventInvoker.Invoke(m_owner.OnArchiverStopped, clientID);
        }

        public void OnArchiverStarted(string clientID)
        {
            if (m_owner.OnArchiverStarted != null)
                EventInvoker.Invoke(m_owner.OnArchiverStarted, clientID);
        }

        public void OnArchiverConfigChanged(string clientID, string mode)
        {
            if (m_owner.OnArchiverConfigChanged != null)
                EventInvoker.Invoke(m_owner.OnArchiverConfigChanged, clientID, mode);
        }

        /// <summary>
        /// Like the data callbacks below, it invokes the delegate directly on the delivering
        /// thread.
        /// </summary>
        public void OnNewDiagnoseInfo(string clientID, int code, object[] args)
        {
            if (m_owner.OnDiagnoseInfo != null)
                m_owner.OnDiagnoseInfo(clientID, code, args);
        }

        /// <summary>
        /// Called directly rather than through EventInvoker, on the thread delivering the data, for
        /// each message the server sends.
        /// </summary>
        public void OnNewIoData(string clientID, IoDataMessage msg)
        {
            if (m_owner.OnNewIoData != null)
                m_owner.OnNewIoData(clientID, msg);
        }

        public void OnNewInspectraData(string clientID, InspectraDataMessage msg)
        {
            if (m_owner.OnNewInspectraData != null)
                m_owner.OnNewInspectraData(clientID, msg);
        }

        /// <summary>
        /// Archiver diagnose data is delivered the same way as OnNewDiagnoseInfo.
        /// </summary>
        public void OnNewArchiverDiagnoseInfo(string clientID, int code, object[] args)
        {
            if (m_owner.OnArchiverDiagnoseInfo != null)
                m_owner.OnArchiverDiagnoseInfo(clientID, code, args);
        }

    }
}
