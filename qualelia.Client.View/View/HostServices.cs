using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;

namespace qualelia.Client.View
{
    // Services a view gets from IViewHost3.GetService(typeof(...)).

    /// <summary>Sends view commands to views found by their '+'-separated GUID paths.</summary>
    public interface IViewCommander
    {
        IViewTree CreateViewTree();
        IViewTree CreateViewTree(IViewContainer container);
        /// <summary>Sends the command to all views below the container (the root when null).</summary>
        void SendCommand(IViewCommand command, IViewContainer container = null);
        /// <summary>Sends the command to the views of the paths and then activates the selected path.</summary>
        void SendCommand(IViewCommand command, List<string> viewGuids, string selectedGuid, IViewContainer container = null);
        List<string> GetNames(List<string> viewGuids);
        IViewContainer GetParentContainer(IView view);
    }

    /// <summary>Containers that can list all their views, including hidden ones.</summary>
    public interface IViewRetriever
    {
        List<ContainedView> GetAllViews(string viewType);
    }

    public enum HostCommand
    {
        AddRecentLayout,
        GetRecentLayouts,
        OpenLayoutFile,
        AddDisplayToView,
        AddXYDisplayToView,
        GetClientInfo,
        GetInfo = GetClientInfo,
        SelectDisplayWithID,
        MergeConfigurations,
        CleanupLayouts,
        TableConfiguration,
        ChangeServer,
        ConnectServer = ChangeServer,
        ChangeState,
        ChangePlotDisplayStyle,
        ChangeDisplayStyle,
        ChangeWindowState,
        Close,
        SwitchToPreviousLayout,
        SwitchToView,
        ReloadLayout,
        OpenUserManagement,
        Pause,
        Resume,
        ShowOriginalLayout,
        ShowLayoutEditor
    }

    /// <summary>What HostCommand.GetClientInfo returns.</summary>
    public enum SystemInfo
    {
        CPULoad = 1,
        CytaRioVersionString,
        OnlineServerName,
        OnlineServerUser,
        HistoryServerOrOfflineFile,
        HistoryUser,
        ComputerName
    }

    /// <summary>Which server HostCommand.ConnectServer connects; ServerInfo.ServerType holds its value.</summary>
    public enum ConnectionDataServerType
    {
        AnalogData = 0,
        HistoricData = 1
    }

    /// <summary>The argument of HostCommand.ConnectServer: the server to connect and the login (empty user: keep the current login).</summary>
    public class ServerInfo
    {
        public ServerInfo(ConnectionDataServerType serverType)
        {
            ServerType = (int)serverType;
        }

        /// <summary>0 online (analog data) server, 1 history (HD) server.</summary>
        public int ServerType { get; set; }
        public string Address { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public interface IHostCommand
    {
        /// <summary>Runs a command of the host application; returns the requested information or null.</summary>
        object DoCommand(HostCommand command, object commandArgument);
    }

    public enum UserType
    {
        Pda = 0,
        PDA = Pda,
        Hd = 1,
        HiDef = Hd
    }

    /// <summary>A user (or user group) of the acquisition server or of the HD server.</summary>
    public class UserInfo
    {
        private readonly List<string> memberOf;

        public UserInfo(UserType type, string name)
            : this(type, name, null)
        {
        }

        /// <param name="memberOf">The groups the user belongs to, or null.</param>
        public UserInfo(UserType type, string name, IEnumerable<string> memberOf)
        {
            Type = type;
            Name = name ?? string.Empty;
            this.memberOf = memberOf != null ? new List<string>(memberOf) : new List<string>();
        }

        public UserType Type { get; private set; }
        public string Name { get; private set; }
        public UserType UserType { get { return Type; } }
        public string UserName { get { return Name; } }
        public IList<string> MemberOf { get { return memberOf.AsReadOnly(); } }

        public bool IsAdmin
        {
            get { return string.Equals(Name, "admin", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>Same server side and same name.</summary>
        public bool IsSame(UserInfo other)
        {
            return other != null && other.Type == Type && string.Equals(other.Name, Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>True when both are the same user or one of them is a group the other belongs to.</summary>
        public bool Matches(UserInfo other)
        {
            if (other == null || other.Type != Type) return false;
            if (IsSame(other)) return true;
            return memberOf.Any(g => string.Equals(g, other.Name, StringComparison.OrdinalIgnoreCase))
                || other.memberOf.Any(g => string.Equals(g, Name, StringComparison.OrdinalIgnoreCase));
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public interface IUserInfoProvider
    {
        event EventHandler OnUserChanged;
        List<UserInfo> GetUsers();
        UserInfo CurrentUserPda { get; }
        UserInfo CurrentUserHd { get; }
        string CurrentServerPda { get; }
        string CurrentServerHd { get; }
        bool IsPdaConnected { get; }
        bool IsHdConnected { get; }
        bool HasRight(UserRights userRight);
    }

    public interface ILanguageManager
    {
        IList<CultureInfo> GetSupportedCultures();
        void ChangeLanguage(string cultureName);
    }

    /// <summary>A key that runs a handler of a view or of the host, registered with the host's IShortcutManager.</summary>
    public class Shortcut
    {
        /// <summary>No key (Keys.None): a placeholder that is never registered.</summary>
        public Shortcut() : this(Keys.None, null, null) { }

        public Shortcut(Keys key, EventHandler handler, string displayName, object tag = null)
        {
            Key = key;
            Handler = handler;
            DisplayName = displayName;
            Tag = tag;
        }

        public Keys Key { get; private set; }
        public EventHandler Handler { get; private set; }
        public string DisplayName { get; private set; }
        /// <summary>The owner of the shortcut (null for the host's own keys).</summary>
        public object Tag { get; private set; }
    }

    public interface IShortcutManager
    {
        bool RegisterShortcut(Shortcut shortcut);
        bool UnregisterShortcut(Shortcut shortcut);
        Shortcut GetRegisteredShortcut(Keys key);
    }

    public interface IServerConnectedProvider
    {
        bool IsServerConnected();
    }

    public interface IServerConnectedProvider2 : IServerConnectedProvider
    {
        event EventHandler ServerConnected;
        event EventHandler ServerDisconnected;
    }

    /// <summary>A control the host shows in a docking window.</summary>
    public interface IDockingWindow
    {
        string Id { get; }
        Control Control { get; }
        bool ShowInFullScreen { get; set; }
        event EventHandler VisibleChanged;
        void Show();
        void Hide();
        bool IsVisible();
    }

    public interface IDockingService
    {
        IDockingWindow RegisterControl(string windowId, Control control, string title, Image icon, State defaultState, Size size);
    }

    public interface IViewLayoutManager
    {
        /// <summary>Guid and name of each layout.</summary>
        Dictionary<Guid, string> GetLayouts();
        Dictionary<Guid, string> GetLayouts(string nestedPath);
        Dictionary<Guid, HashSet<Guid>> GetEditableLayouts(Guid containerGuid, HashSet<Guid> layoutGuids);
        IView LoadLayout(Guid layoutGuid, Guid viewGuid, IViewHost3 host, bool lockSubLayouts);
        void RefreshLayout();
        void SaveCurrentSubLayouts();
        void GetNestedLayoutPath(string nestedPath, out string layoutGuid, out string fullPath);
    }

    /// <summary>Copies files a layout refers to (images…) into the layout file when it is saved.</summary>
    public interface ILayoutFileBackupSaving
    {
        void BackupFile(string fileName);
        void BeginSaveLayout();
        /// <summary>Ends the save and returns the files backed up since BeginSaveLayout.</summary>
        List<string> EndSaveLayout();
    }

    /// <summary>Reads files a layout refers to, from disk or else from the backup in the layout.</summary>
    public interface ILayoutFileBackupStorage
    {
        Stream Load(string fileName);
        /// <summary>Calls onLoaded with the stream and whether it came from the file (not the backup).</summary>
        System.Threading.Tasks.Task LoadAsync(string fileName, Action<Stream, bool> onLoaded);
        void AddBackup(string fileName, byte[] content);
    }

    /// <summary>Offered by hosts that synchronise markers between views.</summary>
    public interface IMarkerSynchronization
    {
    }

    public interface IDesigningProvider
    {
        /// <summary>True while the hosting panel is in design mode (checkParents: also any panel above).</summary>
        bool IsDesigning(bool checkParents);
    }

    public interface IEncryptionService
    {
        string Encrypt(string text);
        string Decrypt(string text);
    }

    public interface IClientPath
    {
        string GetRelativePath(string path);
        string GetAbsolutePath(string path);
    }

    public interface IPrinter
    {
        void Print(IPrintable printable, string extraInfo, bool askOk);
    }
}

namespace qualelia.Client.View
{
    /// <summary>User rights a view asks IUserInfoProvider.HasRight about.</summary>
    public enum UserRights
    {
        HdEventsConfig,
        HdEventsNotes
    }
}
