using System;
using System.ComponentModel;
using qualelia;
using qualelia.Client;
using qualelia.Server.Archiver;
using cytaRio;

// Members of the client's server connection (ibaau.cs) that its callers use and no piece declares:
// the names the readable client files use (ClientInstanceControl, LoginForm, ArchiverImageTriggersCtrl),
// the login name, and the registration of the archiver's diagnose provider (QualeliaR.cs).
// The readable events hand on to the connection's own events; each keeps its subscribers so that
// ClearEventHandlers can take them all off again (the server is unadvised with the last one).
public partial class ibaau
{
    ClientEventHandler m_connected, m_disconnected, m_disconnecting;
    UpgradeAvailableHandler m_upgradeAvailable;
    ServerInitiatedEventHandler m_loggingText, m_acqStarted, m_acqStopped;
    ClosedConnectionHandler m_closedConnection;
    IoConfigChangedHandler m_ioConfigChanged;
    AutoRestartStatusChangedHandler m_autoRestart;
    ServerProjectNameEventHandler m_projectName;
    UserLayoutsChangedEventHandler m_layouts;
    ServerNotificationEventHandler m_notification;

    /// <summary>Address of the server as configured (host name or IP).</summary>
    public string Address
    {
        get { return Host; }
    }

    /// <summary>Address of the server, as shown in messages about it.</summary>
    public string ServerAddress
    {
        get { return Host; }
    }

    /// <summary>Name the connected server gives itself (null before the first connect).</summary>
    public string ServerHostName
    {
        get { return ServerName; }
    }

    /// <summary>The server's acquisition is running.</summary>
    public bool Acquiring
    {
        get { return m_bConnected && IsRunning(); }
    }

    /// <summary>The server's archiver records (asked from the server; false when it cannot be reached).</summary>
    public bool Recording
    {
        get
        {
            if (!m_bConnected)
                return false;
            try
            {
                ArchStatus status = m_archiver.ArchiverStatus;
                return status != null && status.Running;
            }
            catch (Exception ex)
            {
                qualelia.Logging.qualeliaLogger.DebugFormat("Archiver status of {0}: {1}", Host, ex.Message);
                return false;
            }
        }
    }

    /// <summary>The user this connection logs on with.</summary>
    public string UserName
    {
        get { return m_server.UserName; }
    }

    /// <summary>Windows Forms object the connection's events are marshalled to (a control of the client).</summary>
    public ISynchronizeInvoke SynchronizingObject
    {
        get { return Synchronizer; }
        set { Synchronizer = value; }
    }

    /// <summary>The server's I/O manager side of this connection (holds the current I/O configuration).</summary>
    public IIoManager ClientCallBack
    {
        get { return m_ioManager; }
    }

    /// <summary>The server delivers Inspectra data and calculation information (servers from 6.29 on).</summary>
    public bool tg
    {
        get { return m_bVersion_5_17_12_0; }
    }

    /// <summary>The server delivers PQU/Wago information (servers from 6.35 on).</summary>
    public bool ti
    {
        get { return m_bVersion_5_23_10_0; }
    }

    public bool IsConnected()
    {
        return m_bConnected;
    }

    public bool SupportsFeature(Feature feature)
    {
        return HasFeature(feature);
    }

    public event ClientEventHandler ConnectedEvent
    {
        add { if (m_connected == null) ConnectionChanged += RaiseConnected; m_connected += value; }
        remove { m_connected -= value; if (m_connected == null) ConnectionChanged -= RaiseConnected; }
    }

    public event ClientEventHandler DisconnectingEvent
    {
        add { if (m_disconnecting == null) BeforeDisconnect += RaiseDisconnecting; m_disconnecting += value; }
        remove { m_disconnecting -= value; if (m_disconnecting == null) BeforeDisconnect -= RaiseDisconnecting; }
    }

    public event ClientEventHandler DisconnectedEvent
    {
        add { if (m_disconnected == null) AfterDisconnect += RaiseDisconnected; m_disconnected += value; }
        remove { m_disconnected -= value; if (m_disconnected == null) AfterDisconnect -= RaiseDisconnected; }
    }

    /// <summary>The server runs a version this client cannot talk to: it offers its client installer.</summary>
    public event UpgradeAvailableHandler UpgradeAvailableEvent
    {
        add { if (m_upgradeAvailable == null) OnIncompatibleServer += RaiseUpgradeAvailable; m_upgradeAvailable += value; }
        remove { m_upgradeAvailable -= value; if (m_upgradeAvailable == null) OnIncompatibleServer -= RaiseUpgradeAvailable; }
    }

    /// <summary>The server has no client licence left for this client.</summary>
    public event ClosedConnectionHandler ClosedConnectionEvent
    {
        add { if (m_closedConnection == null) OnNoMoreLicense += RaiseClosedConnection; m_closedConnection += value; }
        remove { m_closedConnection -= value; if (m_closedConnection == null) OnNoMoreLicense -= RaiseClosedConnection; }
    }

    /// <summary>A message the server logged: its source and its text.</summary>
    public event ServerInitiatedEventHandler LoggingTextArrivedEvent
    {
        add { if (m_loggingText == null) OnMessageLogged += RaiseLoggingText; m_loggingText += value; }
        remove { m_loggingText -= value; if (m_loggingText == null) OnMessageLogged -= RaiseLoggingText; }
    }

    public event IoConfigChangedHandler IoConfigChanged
    {
        add { OnPdaIoConfigChanged += value; m_ioConfigChanged += value; }
        remove { OnPdaIoConfigChanged -= value; m_ioConfigChanged -= value; }
    }

    public event ServerInitiatedEventHandler AcquisitionStarted
    {
        add { OnPdaServerStarted += value; m_acqStarted += value; }
        remove { OnPdaServerStarted -= value; m_acqStarted -= value; }
    }

    public event ServerInitiatedEventHandler AcquisitionStopped
    {
        add { OnPdaServerStopped += value; m_acqStopped += value; }
        remove { OnPdaServerStopped -= value; m_acqStopped -= value; }
    }

    public event AutoRestartStatusChangedHandler AutoRestartStatus
    {
        add { OnPdaAutoRestartStatusChanged += value; m_autoRestart += value; }
        remove { OnPdaAutoRestartStatusChanged -= value; m_autoRestart -= value; }
    }

    public event ServerProjectNameEventHandler ProjectNameChanged
    {
        add { OnPdaProjectNameChanged += value; m_projectName += value; }
        remove { OnPdaProjectNameChanged -= value; m_projectName -= value; }
    }

    /// <summary>Another user changed the layouts stored on the server.</summary>
    public event UserLayoutsChangedEventHandler OtherUsersLayoutChanged
    {
        add { OnPdaUserLayoutsChanged += value; m_layouts += value; }
        remove { OnPdaUserLayoutsChanged -= value; m_layouts -= value; }
    }

    public event ServerNotificationEventHandler ServerNotification
    {
        add { OnPdaServerNotification += value; m_notification += value; }
        remove { OnPdaServerNotification -= value; m_notification -= value; }
    }

    /// <summary>
    /// Takes every subscriber of the readable events off, so that a client control attaching to this
    /// connection gets only its own handlers. The server is unadvised of events nobody listens to any more.
    /// </summary>
    public void ClearEventHandlers()
    {
        if (m_connected != null) { ConnectionChanged -= RaiseConnected; m_connected = null; }
        if (m_disconnecting != null) { BeforeDisconnect -= RaiseDisconnecting; m_disconnecting = null; }
        if (m_disconnected != null) { AfterDisconnect -= RaiseDisconnected; m_disconnected = null; }
        if (m_upgradeAvailable != null) { OnIncompatibleServer -= RaiseUpgradeAvailable; m_upgradeAvailable = null; }
        if (m_closedConnection != null) { OnNoMoreLicense -= RaiseClosedConnection; m_closedConnection = null; }
        if (m_loggingText != null) { OnMessageLogged -= RaiseLoggingText; m_loggingText = null; }
        foreach (IoConfigChangedHandler h in Subscribers(ref m_ioConfigChanged)) OnPdaIoConfigChanged -= h;
        foreach (ServerInitiatedEventHandler h in Subscribers(ref m_acqStarted)) OnPdaServerStarted -= h;
        foreach (ServerInitiatedEventHandler h in Subscribers(ref m_acqStopped)) OnPdaServerStopped -= h;
        foreach (AutoRestartStatusChangedHandler h in Subscribers(ref m_autoRestart)) OnPdaAutoRestartStatusChanged -= h;
        foreach (ServerProjectNameEventHandler h in Subscribers(ref m_projectName)) OnPdaProjectNameChanged -= h;
        foreach (UserLayoutsChangedEventHandler h in Subscribers(ref m_layouts)) OnPdaUserLayoutsChanged -= h;
        foreach (ServerNotificationEventHandler h in Subscribers(ref m_notification)) OnPdaServerNotification -= h;
    }

    /// <summary>
    /// Brings the server's event subscriptions for this client in line with the handlers it has now:
    /// what was advised is withdrawn and the events that have handlers are advised again.
    /// </summary>
    public void CleanUpPeer()
    {
        if (!m_bConnected)
            return;
        UnadviseServer();
        AdviseServer();
    }

    /// <summary>Registers the archiver's diagnose provider: it is advised at once when someone listens to archiver diagnose info.</summary>
    internal void ibau(QualeliaDiagProvCompressed provider)
    {
        if (OnArchiverDiagnoseInfo != null && provider != null)
            provider.RemoteAdvise(m_connToMe);
    }

    /// <summary>Unregisters the archiver's diagnose provider: the server stops sending diagnose info through it.</summary>
    internal void ibaz(QualeliaDiagProvCompressed provider)
    {
        if (OnArchiverDiagnoseInfo != null && provider != null && m_connToMe != null)
            provider.RemoteUnadvise(m_connToMe);
    }

    static Delegate[] Subscribers<T>(ref T field) where T : class
    {
        Delegate d = field as Delegate;
        field = null;
        return d == null ? new Delegate[0] : d.GetInvocationList();
    }

    void RaiseConnected(object sender, ibaam e)
    {
        EventInvoker.Invoke(m_connected, sender, e);
    }

    void RaiseDisconnecting(object sender, ibaam e)
    {
        EventInvoker.Invoke(m_disconnecting, sender, e);
    }

    void RaiseDisconnected(object sender, ibaam e)
    {
        EventInvoker.Invoke(m_disconnected, sender, e);
    }

    void RaiseUpgradeAvailable(object sender, ibaao e)
    {
        EventInvoker.Invoke(m_upgradeAvailable, sender, new UpgradeAvailableArgs(e.ibaa, e.ibab, e.ibac));
    }

    void RaiseClosedConnection(object sender, ibaaq e)
    {
        EventInvoker.Invoke(m_closedConnection, sender, e);
    }

    void RaiseLoggingText(string src, MessageLoggedEventArgs e)
    {
        if (e != null && e.Event != null)
            EventInvoker.Invoke(m_loggingText, src, e.Event.Description);
    }

    /// <summary>The password the client connected with (the connection dialog saves it when asked to).</summary>
    public string clientPassword
    {
        get { return Password; }
    }

    /// <summary>The server object of this connection's host and port (GetIPdaServer3).</summary>
    public IPdaServer3 GetPdaServer()
    {
        return GetIPdaServer3();
    }
}
