// How a connect is asked for: ibaat is the client's ConnectMode under its obfuscated name (its values in the
// same order: ibaa normal, ibab user name given, ibac the program's own connect without dialogs).
global using ibaat = qualelia.Client.ConnectMode;

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;
using qualelia.User;
using qualelia.User.Forms.Controls;
using qualelia.Utility;

// The client's connection to one server (ibaau) and what hangs off it: its I/O manager and
// archiver sides, the server's event streams, the connection events and the login dialog.
// 013 builds the same things for the tray monitor under readable names (013_qualelia/src/qualelia/Client/
// ConnectionManagers.cs, ConnectionEvents.cs, FormLogin.cs); the client's callers use these names.

/// <summary>What a connection to a server offers the dialogs it shows (the login form).</summary>
public interface ibaal
{
    string Host { get; }
    int Port { get; }
}

/// <summary>Server object that streams I/O manager diagnose information to an advised handler.</summary>
public interface ibaaf
{
    void ibaa(IDiagnoseEventHandler handler);
    /// <summary>Stops every stream of this source to the handler.</summary>
    void ibab(object handler);
}

/// <summary>Server object that streams archiver diagnose information to an advised handler.</summary>
public interface ibas
{
    void ibaa(IArchiverDiagnoseEventHandler handler);
    void ibab(object handler);
}

/// <summary>Server object that streams new I/O data to an advised handler.</summary>
public interface ibaaw
{
    void ibaa(IIoDataEventHandler handler);
    void ibab(object handler);
}

/// <summary>Server object that streams new Inspectra data to an advised handler.</summary>
public interface ibaac
{
    void ibaa(IInspectraDataEventHandler handler);
    void ibab(object handler);
}

/// <summary>
/// The server's I/O manager as a data source: diagnose, I/O and Inspectra data. Unadvising a
/// handler (one method for the three streams) ends what it receives from the I/O manager.
/// </summary>
public interface IIoManagerEventSource : ibaaf, ibaaw, ibaac
{
    new void ibab(object handler);
}

/// <summary>
/// The I/O data stream of a data provider made by the server's I/O manager: a handler advised here gets
/// the data of the channels requested from that provider. It streams no diagnose or Inspectra data.
/// </summary>
public class DataProviderStreams : IIoManagerEventSource
{
    private readonly IIoDataProvider provider;

    public DataProviderStreams(IIoDataProvider provider)
    {
        this.provider = provider;
    }

    public void ibaa(IIoDataEventHandler handler) { provider.Advise(handler); }
    public void ibaa(IDiagnoseEventHandler handler) { }
    public void ibaa(IInspectraDataEventHandler handler) { }

    public void ibab(object handler)
    {
        if (handler is IIoDataEventHandler dataHandler)
            provider.Unadvise(dataHandler);
    }
}

/// <summary>Methods of the client's I/O manager side (ibaax, which adds the stream source as a property of the same name).</summary>
public class IoManagerConnectionBase
{
    protected readonly ibaau m_owner;
    protected IIoManager m_remote;
    protected CIoConfig m_ioConfig;
    protected IIoManagerEventSource m_source;

    public IoManagerConnectionBase(ibaau owner)
    {
        m_owner = owner;
    }

    protected IIoManager Remote
    {
        get
        {
            if (m_remote == null)
                throw new InvalidOperationException("Not connected to " + m_owner.Host);
            return m_remote;
        }
    }

    /// <summary>Attaches the remote I/O manager of a new connection and fetches its configuration.</summary>
    public void ibaa(IIoManager remote)
    {
        m_remote = remote;
        m_source = remote as IIoManagerEventSource;
        ibaa();
    }

    /// <summary>Drops the remote object; a dead connection also forgets the configuration.</summary>
    public void ibaa(bool connectionDead)
    {
        m_remote = null;
        m_source = null;
        if (connectionDead)
            m_ioConfig = null;
    }

    /// <summary>Reloads the server's current I/O configuration (the server started a new project).</summary>
    public void ibaa()
    {
        if (m_remote != null)
            m_ioConfig = m_remote.IoConfiguration;
    }

    /// <summary>Takes the configuration the server sent with its change event.</summary>
    public void ibaa(CIoConfig config)
    {
        m_ioConfig = config;
    }

    public void ibaa(IIoManagerEventHandler eventHandler, IoManagerEventFlag flag)
    {
        Remote.Advise(eventHandler, flag);
    }

    public void ibab(IIoManagerEventHandler eventHandler, IoManagerEventFlag flag)
    {
        Remote.Unadvise(eventHandler, flag);
    }
}

/// <summary>
/// The client's side of the server's I/O manager: forwards every call to the remote object of the
/// current connection and keeps the last I/O configuration the server sent.
/// The methods named ibaa live in IoManagerConnectionBase because this class also has a property
/// ibaa (the remote's data streams); C# allows both only across a base and a derived class.
/// </summary>
public partial class ibaax : IoManagerConnectionBase, IIoManager
{
    public ibaax(ibaau owner) : base(owner)
    {
    }

    private IIoDataProvider m_dataProvider;

    /// <summary>
    /// The remote I/O manager's data streams, or null while not connected. A remote that offers no
    /// stream object streams its I/O data through the data provider the client made (IIoDataProvider.Advise).
    /// </summary>
    public IIoManagerEventSource ibaa
    {
        get { return m_source ?? (m_remote != null && m_dataProvider != null ? new DataProviderStreams(m_dataProvider) : null); }
    }

    public CIoConfig IoConfiguration
    {
        get
        {
            if (m_ioConfig == null)
                ((IoManagerConnectionBase)this).ibaa();
            return m_ioConfig;
        }
    }

    public IAcqIoConfig GetAcqIoConfig() => Remote.GetAcqIoConfig();
    public bool SetNewIOConfiguration(ref IAcqIoConfig newConfig, IValidateCallback callback) => Remote.SetNewIOConfiguration(ref newConfig, callback);
    public bool ValidateIOConfiguration(ref IAcqIoConfig newConfig, bool bLoading, IValidateCallback callback) => Remote.ValidateIOConfiguration(ref newConfig, bLoading, callback);
    public IAcqIoConfig AutoDetectIOConfiguration() => Remote.AutoDetectIOConfiguration();
    public void AutoDetectOnInterface(ref IAcqIoConfig config, int itfId) => Remote.AutoDetectOnInterface(ref config, itfId);
    public IIoDataProvider CreateIoDataProvider(TimeSpan updateTime) => m_dataProvider = Remote.CreateIoDataProvider(updateTime);
    public void DeleteIoDataProvider() => Remote.DeleteIoDataProvider();
    public IDiagnoseProvider CreateDiagnoseProvider() => Remote.CreateDiagnoseProvider();
    public void DeleteDiagnoseProvider() => Remote.DeleteDiagnoseProvider();
    public IInspectraDataProvider CreateInspectraDataProvider() => Remote.CreateInspectraDataProvider();
    public void DeleteInspectraDataProvider() => Remote.DeleteInspectraDataProvider();
    public IInspectraCalculationInformationProvider CreateInspectraCalculationInformationProvider() => Remote.CreateInspectraCalculationInformationProvider();
    public void DeleteInspectraCalculationInformationProvider() => Remote.DeleteInspectraCalculationInformationProvider();
    public IPQUInformationProvider CreatePQUInformationProvider() => Remote.CreatePQUInformationProvider();
    public void DeletePQUInformationProvider() => Remote.DeletePQUInformationProvider();
    public IOPCDiagnoseProvider CreateOPCDiagnoseProvider() => Remote.CreateOPCDiagnoseProvider();
    public void DeleteOPCDiagnoseProvider() => Remote.DeleteOPCDiagnoseProvider();
    public void Advise(IIoManagerEventHandler eventHandler, IoManagerEventFlag flag) => Remote.Advise(eventHandler, flag);
    public void Unadvise(IIoManagerEventHandler eventHandler, IoManagerEventFlag flag) => Remote.Unadvise(eventHandler, flag);
}

/// <summary>Methods of the client's archiver side (ibar, which adds the diagnose source as a property of the same name).</summary>
public class ArchiverConnectionBase
{
    protected readonly ibaau m_owner;
    protected IArchiver m_remote;
    protected ibas m_source;

    public ArchiverConnectionBase(ibaau owner)
    {
        m_owner = owner;
    }

    protected IArchiver Remote
    {
        get
        {
            if (m_remote == null)
                throw new InvalidOperationException("Not connected to " + m_owner.Host);
            return m_remote;
        }
    }

    public void ibaa(IArchiver remote)
    {
        m_remote = remote;
        m_source = remote as ibas;
    }

    public void ibaa(bool connectionDead)
    {
        m_remote = null;
        m_source = null;
    }

    public void ibaa(IArchiverEventHandler eventHandler, ArchiverEventFlag flag)
    {
        Remote.Advise(eventHandler, flag);
    }

    public void ibab(IArchiverEventHandler eventHandler, ArchiverEventFlag flag)
    {
        Remote.Unadvise(eventHandler, flag);
    }
}

/// <summary>
/// The client's side of the server's archiver: forwards to the remote object of the current
/// connection. Methods named ibaa are in ArchiverConnectionBase (see ibaax).
/// </summary>
public class ibar : ArchiverConnectionBase, IArchiver, IArchiverCompressedXml
{
    public ibar(ibaau owner) : base(owner)
    {
    }

    /// <summary>The remote archiver's diagnose stream, or null while not connected.</summary>
    public ibas ibaa
    {
        get { return m_source; }
    }

    public bool SetNewArchiverConfiguration(ref ArchiverConfiguration newConfig, IValidateCallback callback) => Remote.SetNewArchiverConfiguration(ref newConfig, callback);
    public bool ValidateArchiverConfiguration(ref ArchiverConfiguration newConfig, IValidateCallback callback) => Remote.ValidateArchiverConfiguration(ref newConfig, callback);
    public void ManualTrigger(int levelIndex, bool bStart) => Remote.ManualTrigger(levelIndex, bStart);
    public bool TestPath(string path, string username, string password, bool bCreatePath, out string errorMsg) => Remote.TestPath(path, username, password, bCreatePath, out errorMsg);
    public ArchStatus ArchiverStatus => Remote.ArchiverStatus;
    public void Advise(IArchiverEventHandler eventHandler, ArchiverEventFlag flag) => Remote.Advise(eventHandler, flag);
    public void Unadvise(IArchiverEventHandler eventHandler, ArchiverEventFlag flag) => Remote.Unadvise(eventHandler, flag);
    public List<Share> GetShares(string path, out string localPath, string userName, string passWord, out string errorMsg, bool doNotCloseConnection)
        => Remote.GetShares(path, out localPath, userName, passWord, out errorMsg, doNotCloseConnection);
    public bool SetShares(string path, string localPath, string userName, string passWord, out string errorMsg, bool doNotCloseConnection, List<Share> shareInfos)
        => Remote.SetShares(path, localPath, userName, passWord, out errorMsg, doNotCloseConnection, shareInfos);

    // The compressed XML side of the same remote archiver (the data store dialog, the manual triggers).
    private IArchiverCompressedXml RemoteXml => (IArchiverCompressedXml)Remote;
    public CompressedXml GetArchiverConfigXmlCompressed() => RemoteXml.GetArchiverConfigXmlCompressed();
    public bool SetNewArchiverConfigCompressed(ref CompressedXml newConfig, IValidateCallback callback) => RemoteXml.SetNewArchiverConfigCompressed(ref newConfig, callback);
    public bool StartEditing(out string errorMsg) => RemoteXml.StartEditing(out errorMsg);
    public void StopEditing() => RemoteXml.StopEditing();
    // a diagnose command gets no answer (null) while not connected, as the callers read it (the window's level list after a lost connection)
    public object DoCommandEx(ArchiverDiagCommandType command, object commandArgs) => m_remote == null ? null : RemoteXml.DoCommandEx(command, commandArgs);
    public IArchiverDiagnoseProvider CreateDiagnoseProvider() => RemoteXml.CreateDiagnoseProvider();
    public void DeleteDiagnoseProvider() => RemoteXml.DeleteDiagnoseProvider();
}

/// <summary>Connection state change of a server.</summary>
public class ibaam : EventArgs
{
    public ibaam(ibaau server)
    {
        ibaa = server;
    }

    public ibaau ibaa { get; }

    /// <summary>The connection (name used by the readable callers).</summary>
    public ibaau Client
    {
        get { return ibaa; }
    }
}

public delegate void ibaan(object sender, ibaam e);

/// <summary>The server refused the connection because its version does not fit this client.</summary>
public class ibaao : EventArgs
{
    public ibaao(IPdaServer3 server, string version, IWin32Window owner)
    {
        ibaa = server;
        ibab = version;
        ibac = owner;
    }

    public IPdaServer3 ibaa { get; }
    /// <summary>The server's version.</summary>
    public string ibab { get; }
    /// <summary>Owner window for dialogs.</summary>
    public IWin32Window ibac { get; }
}

public delegate void ibaap(object sender, ibaao e);

/// <summary>The server has no client licence left; a handler sets ibae to try again.</summary>
public class ibaaq : EventArgs
{
    public ibaaq(IPdaServer4 server, QualeliaNoMoreClientLicenseException exception, IWin32Window owner)
    {
        ibaa = server;
        ibab = exception;
        ibac = owner;
    }

    public IPdaServer4 ibaa { get; }
    public QualeliaNoMoreClientLicenseException ibab { get; }
    public IWin32Window ibac { get; }
    /// <summary>Set by a handler that freed a licence: connect again.</summary>
    public bool ibae { get; set; }

    public override string ToString()
    {
        return ibab != null ? ibab.Message : base.ToString();
    }
}

public delegate void ibaar(object sender, ibaaq e);

/// <summary>Login values the connection hands to its login form and reads back.</summary>
public class ibagd : IUserLoginInfo
{
    public bool UseCurrentWindowsUser { get; set; }
    public string UserName { get; set; }
    public string Password { get; set; }
    public bool SavePassword { get; set; }
    public bool AllowSavePassword { get; set; }
    public bool AllowCurrentWindowsUser { get; set; } = true;
}

/// <summary>The login dialog shown when the server refused the stored login.</summary>
public class ibage : UserLoginForm
{
    readonly IPdaServer2 m_server;

    public ibage(IPdaServer2 server, ibaal connection, ibagd info)
        : base(info)
    {
        m_server = server;
        Text = string.Format(Text, connection.Host + ":" + connection.Port);
    }

    /// <summary>Windows logins need a server that knows the user manager interface.</summary>
    protected override bool IsADSupported()
    {
        return m_server is IPdaServer4;
    }
}
