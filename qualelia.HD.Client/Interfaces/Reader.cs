using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.HD.Common;

namespace qualelia.HD.Client.Interfaces
{
    public enum HdNotificationType { LayoutChanged, IntermediateOverflow, Message }

    /// <summary>A message the HD server pushes to its clients.</summary>
    public class HdNotification
    {
        public HdNotificationType NotificationType;
        /// <summary>Who caused it (user or client name).</summary>
        public string Source = "";
        public List<string> Strings;
        /// <summary>The users it concerns, or null for all.</summary>
        public List<string> UserNames;
    }

    /// <summary>The credentials the reader logs in with; the login dialog fills them.</summary>
    public class HdUserLoginInfo
    {
        public string UserName = "";
        public string Password = "";
        public bool SavePassword;
        public bool AllowSavePassword;
        public bool UseCurrentWindowsUser;
        public IWin32Window Parent;
    }

    /// <summary>The first or last segment (stored stretch) of a store.</summary>
    public class HdSegmentInfo
    {
        public DateTime Start;
        public DateTime Stop;
    }

    /// <summary>Event queries, live event requests and acknowledgement on the HD server.</summary>
    public interface IHdEventManager
    {
        List<string> GetStoreNames();
        List<MultiEventQuery> GetQueries();
        /// <summary>Replaces the saved queries on the server: 0 when the server is not reached, 1 when they were changed elsewhere (not forced), 2 when replaced.</summary>
        int SetQueries(List<MultiEventQuery> oldQueries, List<MultiEventQuery> newQueries, bool force);
        List<EventQuery.FieldExpression> GetQueryFields(string hdId);
        HdSegmentText GetSignalText(string hdId);
        int AddQueryRequest(MultiEventQuery query, int maxCount);
        int AddLiveRequest(int subsetId, TimeRangeUtc range, int maxCount);
        void SendRequest(int requestId, Action<EventResponse> response);
        void CancelRequest(int requestId);
        void AddSubset(EventStoreSubset subset, Action<string, int> subsetIdAssigned);
        void RemoveSubset(int subsetId);
        bool Acknowledge(EventAckRequest request);
        /// <summary>Writes a note event (annotation) into an event store.</summary>
        bool Annotate(EventNoteRequest request);
        /// <summary>Copies the blob field of an event into stream; nameField names the field holding its file name.</summary>
        bool GetBlob(EventReaderData data, string blobField, string nameField, System.IO.Stream stream);
        /// <summary>The events configured in a store (the writer definitions), with their folders.</summary>
        List<EventWriterSignal> GetWriterSignals(string storeName);
    }

    /// <summary>The users of the HD server.</summary>
    public interface IHdUserManager
    {
        bool IsActive();
        HdUser GetCurrentUser();
        List<HdUser> GetAllUsers();
        /// <summary>Logs userName in; throws when the server refuses the password.</summary>
        void LoginUser(string userName, string password);
        /// <summary>Checks the password of userName without changing the current user.</summary>
        bool VerifyUser(string userName, string password);
        /// <summary>True when the server holds a layout in the layout directory.</summary>
        bool HasLayout(string layoutDirectory);
        /// <summary>Copies the layout of userName into target; false when there is none.</summary>
        bool GetLayout(IWin32Window owner, string userName, System.IO.Stream target);
        /// <summary>Stores the layout read from source for each of userNames.</summary>
        void SetLayout(IWin32Window owner, List<string> userNames, System.IO.Stream source);
    }

    [Flags]
    public enum HdTreeAggregateOptions { None = 0, SignalOnly = 1, HideExtractSignals = 2, AggregateChildDataProviders = 4, StoreAggregateChildDataProviders = 8 }

    /// <summary>The signal tree control of an HD reader.</summary>
    public interface IHdSignalTree
    {
        Control Control { get; }
        HdTreeMode Mode { get; set; }
        HdTreeWriteFilter WriteStatusFilter { get; set; }
        string WriteStatusFilterText { get; }
        HdTreeLogicalFilter LogicalFilter { get; set; }
        HdTreeTypeFilter StoreTypeFilter { get; set; }
        HdTreeContextOptions ContextOptions { get; set; }
        HdTreeAggregateOptions AggregateOptions { get; set; }
        List<string> StoreNameFilters { get; set; }
        string LocationNameFilter { get; set; }
        bool AllowDrag { get; set; }
        bool MultiSelect { get; set; }
        bool ShowAttachments { get; set; }
        bool ShowCheckboxes { get; set; }
        bool ShowAsterisks { get; set; }
        string SelectedSignalId { get; set; }

        event Action<Bitmap, List<string>> Drag;
        event Action<string> DoubleClick;
        event Action<string> SignalSelected;
        event Action SelectionChanged;
        event Action CheckedChanged;
        event EventHandler ModeChanged;
        event EventHandler WriteStatusFilterChanged;

        void BeginStateChange();
        void EndStateChange();
        void SetComparer(System.Collections.IComparer comparer);
        void ExpandAll(int levels);
        string[] GetSelectedSignalIds();
        void SelectSignalIds(string[] ids);
        string[] GetCheckedSignalIds();
        void CheckSignalIds(IEnumerable<string> ids);
        void CheckAll();
        void UncheckAll();
        string AddCustomNode(string text, Image image);
        void UpdateNameMode();
        void UpdateLocalization();
    }

    /// <summary>
    /// A client connection to an HD server: its stores, signals, events, users and licences.
    /// </summary>
    public interface IHdReader : IDisposable
    {
        string ServerHost { get; }
        int ServerPort { get; }
        string ConnectionError { get; }
        bool ShowConnectionError { get; set; }
        string ClientVersion { get; set; }
        string ConnectionInfoSuffix { get; set; }
        HdUserLoginOptions UserLoginOptions { get; set; }
        HdUserLoginInfo UserLoginInfo { get; }
        TimeSpan AdvanceSpan { get; }
        List<HdReaderStore> Stores { get; }
        IHdChannelManager ChannelManager { get; }
        IHdEventManager EventManager { get; }
        IHdUserManager UserManager { get; }
        IHdTimeSynchronizer TimeSynchronizer { get; }
        /// <summary>True stops StartAutoReconnect from retrying the server (the client sets it while it logs in).</summary>
        bool DisableAutoReconnect { get; set; }
        /// <summary>Values received from the server per second (0 while not connected).</summary>
        long Throughput { get; }

        event EventHandler ConnectionChanged;
        event Action<HdNotification> Notify;
        event Action<IList<string>, IList<long>> Advance;
        event Action<EventAckResponse> Acknowledged;
        event Action<string> SignalDataUpdated;
        event Action SignalsUpdated;

        bool Connect(string serverHost, int serverPort);
        HdConnectResult ConnectEx(string serverHost, int serverPort);
        void Disconnect();
        bool IsConnected();
        void StartAutoReconnect();
        bool Supports(List<ReaderFeature> features);
        ReaderFeature GetSupportedReaderFeatures();
        IHdSignalTree CreateSignalTree(bool searchable);
        /// <summary>The first and last stored segment of a signal; null when the store has none.</summary>
        HdSegmentInfo GetSegmentFirst(TimeSegmentRequest request);
        HdSegmentInfo GetSegmentLast(TimeSegmentRequest request);
        string GetDisplayName(string id, HdSignalNamePermissions permissions, HdSignalNamePermissions fallback, bool withStore);
        object Authenticate(object challenge);
        bool AcquireLicense(int id);
        void ReleaseLicense(int id);
        bool TryReadLicense(int option, ref byte value);
    }
}
