// The playback interface page (qualelia/Client/PlaybackInterfaceControl.cs): what it names that the built window
// holds under other names. Its configuration item is the playback interface (csLORDERELDiagConfigItem,
// qualelia.IoConfiguration/Playback.cs), its modules the window configuration's modules.
global using LorderelConfig = iocagx;
global using CChannel = iocalv;
global using CLink = iocals;
global using CSignalDescr = iocbap;
global using CDigSignalDescr = iocbao;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

namespace qualelia.Data.ValueBuffers { internal static class NamespaceMarker { } }
namespace qualelia.UI { internal static class NamespaceMarker { } }
namespace qualelia.UI.ExportTask { internal static class NamespaceMarker { } }
namespace qualelia.ViewCom { internal static class NamespaceMarker { } }

namespace qualelia.Client
{
    /// <summary>A settings page of a configuration item: ConfigChanged shows the item (sender), SaveGUIConfig writes the edits back.</summary>
    public interface iLORDERELConfigControl
    {
        void ConfigChanged(object sender, object e);
        void SaveGUIConfig();
    }

    /// <summary>A page whose item can be switched on and off from outside (its Active box).</summary>
    public interface IViewInterface
    {
        void ToggleActive();
    }

    /// <summary>A page that asks the server for diagnostics (DiagnoseCallback) and receives the answers (HandleDiagnostics).</summary>
    public interface IIOManagerDiagnoseSink
    {
        void DiagnoseCallback(IDiagnoseProvider diagnoseProvider);
        void HandleDiagnostics(string source, int requestId, object[] objects);
    }

    // The main window's panel shows the page (iomid: the playback interface, then its edits written back) and hands
    // it the diagnose provider and the answers (iomih).
    public partial class PlaybackInterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context) => ConfigChanged(data, context);
        void iomid.iomay() => SaveGUIConfig();
        void iomih.ionl(IDiagnoseProvider provider) => DiagnoseCallback(provider);
        void iomih.iomac(string name, int id, object[] results) => HandleDiagnostics(name, id, results);
    }

    /// <summary>The texts and pictures of the playback interface page (the window's resources).</summary>
    internal static class LorderelResources
    {
        public static string GetString(string name) => IOManagerResources.GetString(name);

        public static Image GetImage(string name) => (Image)IOManagerResources.ResourceManager.GetObject(System.IO.Path.GetFileNameWithoutExtension(name), IOManagerResources.Culture);
    }

    /// <summary>
    /// The I/O manager's window as the playback interface page sees it: the owner of its dialogs, its accept button,
    /// whether the server runs on this computer, its server (Manager: with the configuration's modules as
    /// Channels), its page cache (ManagerUi) and the redrawing of the tree after the page changed the configuration.
    /// </summary>
    public class LorderelJobProcessingUi : IWin32Window
    {
        private readonly iomjp window;

        private LorderelJobProcessingUi(iomjp window)
        {
            this.window = window;
        }

        public static LorderelJobProcessingUi Instance => new LorderelJobProcessingUi(iomjp.Instance);

        public IntPtr Handle => window.Handle;

        public IButtonControl AcceptButton
        {
            get { return window.AcceptButton; }
            set { window.AcceptButton = value; }
        }

        /// <summary>True when the server runs on this computer (its files are this computer's).</summary>
        public bool IsClientServer() => window.IsServerLocal();

        public JobManager Manager => new JobManager(window);

        public Hashtable ManagerUi => window.iomt;

        /// <summary>The playback interface changed: its node is drawn again.</summary>
        public void SetNewConfigInCurrentJob(csLORDERELDiagConfigItem config, bool keepSelection) => window.iomcj(config, keepSelection);

        /// <summary>Modules were removed and added: the tree is drawn again.</summary>
        public void AddNewConfigUndoable() => window.iomcl();

        /// <summary>The window's server (its I/O manager for IIoManager2) with the window's modules as Channels.</summary>
        public class JobManager : IPdaServerManager2, IIoManager2
        {
            private readonly iomjp window;
            private readonly IPdaServerManager server;

            internal JobManager(iomjp window)
            {
                this.window = window;
                server = window.Manager;
            }

            public IList<iocalv> Channels => window.IoConfig != null ? window.IoConfig.ioccm : new List<iocalv>();

            private IIoManager Io => server.GetIoManager();

            public object CreateProvider(Type providerType) => (Io as IIoManager2)?.CreateProvider(providerType);
            public void DeleteProvider(Type providerType) => (Io as IIoManager2)?.DeleteProvider(providerType);

            public IPdaServerFiles GetServerSideFileHandler() => (server as IPdaServerManager2)?.GetServerSideFileHandler();
            public void Disconnect() => server.Disconnect();
            public bool Connected => server.Connected;
            public bool Start(IValidateCallback callback) => server.Start(callback);
            public void Stop() => server.Stop();
            public bool IsRunning() => server.IsRunning();
            public string ServerName => server.ServerName;
            public PdaServerVersionInfo GetVersionInfo() => server.GetVersionInfo();
            public ClientInfo[] GetClientInfos() => server.GetClientInfos();
            public int LicensedSignals => server.LicensedSignals;
            public LicenseInfo GetLicenseInfo() => server.GetLicenseInfo();
            public IIoManager GetIoManager() => server.GetIoManager();
            public IArchiver GetArchiver() => server.GetArchiver();
            public qualeliaEventCollection GetEventHistory() => server.GetEventHistory();
            public void ClearEventHistory() => server.ClearEventHistory();
            public bool IsPasswordProtected() => server.IsPasswordProtected();
            public bool CheckPassword(string password) => server.CheckPassword(password);
            public bool SetNewPassword(string oldPassword, string newPassword) => server.SetNewPassword(oldPassword, newPassword);
            public void Advise(IPdaServerManagerEventHandler eventHandler, PdaServerManagerEventFlag flag) => server.Advise(eventHandler, flag);
            public void Unadvise(IPdaServerManagerEventHandler eventHandler, PdaServerManagerEventFlag flag) => server.Unadvise(eventHandler, flag);
            public void DoDebug(object state) => server.DoDebug(state);

            public CIoConfig IoConfiguration => Io.IoConfiguration;
            public IAcqIoConfig GetAcqIoConfig() => Io.GetAcqIoConfig();
            public bool SetNewIOConfiguration(ref IAcqIoConfig newConfig, IValidateCallback callback) => Io.SetNewIOConfiguration(ref newConfig, callback);
            public bool ValidateIOConfiguration(ref IAcqIoConfig newConfig, bool bLoading, IValidateCallback callback) => Io.ValidateIOConfiguration(ref newConfig, bLoading, callback);
            public IAcqIoConfig AutoDetectIOConfiguration() => Io.AutoDetectIOConfiguration();
            public void AutoDetectOnInterface(ref IAcqIoConfig config, int itfId) => Io.AutoDetectOnInterface(ref config, itfId);
            public IIoDataProvider CreateIoDataProvider(TimeSpan updateTime) => Io.CreateIoDataProvider(updateTime);
            public void DeleteIoDataProvider() => Io.DeleteIoDataProvider();
            public IDiagnoseProvider CreateDiagnoseProvider() => Io.CreateDiagnoseProvider();
            public void DeleteDiagnoseProvider() => Io.DeleteDiagnoseProvider();
            public IInspectraDataProvider CreateInspectraDataProvider() => Io.CreateInspectraDataProvider();
            public void DeleteInspectraDataProvider() => Io.DeleteInspectraDataProvider();
            public IInspectraCalculationInformationProvider CreateInspectraCalculationInformationProvider() => Io.CreateInspectraCalculationInformationProvider();
            public void DeleteInspectraCalculationInformationProvider() => Io.DeleteInspectraCalculationInformationProvider();
            public IPQUInformationProvider CreatePQUInformationProvider() => Io.CreatePQUInformationProvider();
            public void DeletePQUInformationProvider() => Io.DeletePQUInformationProvider();
            public IOPCDiagnoseProvider CreateOPCDiagnoseProvider() => Io.CreateOPCDiagnoseProvider();
            public void DeleteOPCDiagnoseProvider() => Io.DeleteOPCDiagnoseProvider();
            public void Advise(IIoManagerEventHandler eventHandler, IoManagerEventFlag flag) => Io.Advise(eventHandler, flag);
            public void Unadvise(IIoManagerEventHandler eventHandler, IoManagerEventFlag flag) => Io.Unadvise(eventHandler, flag);
        }
    }

    /// <summary>The server file browser (ServerPathBrowser) under the playback page's names: FileDlg picks a file, Filename is the start and the choice, FileFilter false shows every file.</summary>
    public class FileServerBrowseDlg : ServerPathBrowser
    {
        public FileServerBrowseDlg(IPdaServerManager2 manager) : base(manager)
        {
        }

        public bool FileDlg
        {
            set { ioma = value; }
        }

        public bool FileFilter
        {
            set { if (!value) iomb = "*.*"; }
        }

        public string Filename
        {
            get { return ioma; }
            set { ioma = value; }
        }
    }
}
