using System;
using System.Collections.Generic;
using System.Linq;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;

namespace qualelia.HD.Client
{
    /// <summary>
    /// The reader the program creates. It keeps the connection settings, login data, stores and
    /// channel references. Connect reaches the HD server's object (IHdServer, .NET Remoting), logs
    /// the user in and takes the server's stores with their signals; licences are refused.
    /// </summary>
    public class HdReader : IHdReader
    {
        readonly HdUserType userType;
        readonly List<HdReaderStore> stores = new List<HdReaderStore>();
        readonly HdTimeSynchronizer timeSynchronizer = new HdTimeSynchronizer();
        readonly HdUserLoginInfo loginInfo = new HdUserLoginInfo();
        bool connected;
        HdUserManager userManager;
        IHdServer server;
        System.Threading.Timer advanceTimer;
        System.Threading.Timer reconnectTimer;
        static readonly TimeSpan ReconnectSpan = TimeSpan.FromSeconds(10);
        bool quietLogin;
        int checking;

        public HdReader(HdUserType userType)
        {
            this.userType = userType;
            channelManager = new HdChannelManager(this);
            eventManager = new HdEventManager(this);
            ServerHost = "";
            ConnectionError = "";
            ShowConnectionError = true;
            ClientVersion = "";
            ConnectionInfoSuffix = "";
            AdvanceSpan = TimeSpan.FromSeconds(1);
        }

        public HdUserType UserType { get { return userType; } }
        public string ServerHost { get; private set; }
        public int ServerPort { get; private set; }
        public string ConnectionError { get; private set; }
        public bool ShowConnectionError { get; set; }
        public string ClientVersion { get; set; }
        public string ConnectionInfoSuffix { get; set; }
        public HdUserLoginOptions UserLoginOptions { get; set; }
        public HdUserLoginInfo UserLoginInfo { get { return loginInfo; } }
        public TimeSpan AdvanceSpan { get; private set; }
        public List<HdReaderStore> Stores { get { return stores; } }
        readonly HdChannelManager channelManager;
        readonly HdEventManager eventManager;
        /// <summary>The channel references and the event requests are kept whether connected or not; the user service exists only while connected.</summary>
        public IHdChannelManager ChannelManager { get { return channelManager; } }
        public IHdEventManager EventManager { get { return eventManager; } }
        public IHdUserManager UserManager { get { return userManager; } }
        public IHdTimeSynchronizer TimeSynchronizer { get { return timeSynchronizer; } }
        public bool DisableAutoReconnect { get; set; }
        /// <summary>Values are read on request; no stream of values is counted.</summary>
        public long Throughput { get { return 0; } }

        public event EventHandler ConnectionChanged;
        public event Action<EventAckResponse> Acknowledged;
#pragma warning disable 67 // raised by a live server only
        public event Action<HdNotification> Notify;
        public event Action<IList<string>, IList<long>> Advance;
        public event Action<string> SignalDataUpdated;
        public event Action SignalsUpdated;
#pragma warning restore 67

        public bool Connect(string serverHost, int serverPort)
        {
            return ConnectEx(serverHost, serverPort) == HdConnectResult.Ok;
        }

        public HdConnectResult ConnectEx(string serverHost, int serverPort)
        {
            Disconnect();
            ServerHost = serverHost ?? "";
            ServerPort = serverPort;
            if (string.IsNullOrEmpty(ServerHost) || serverPort <= 0 || serverPort > 65535)
            {
                ConnectionError = "Invalid HD server or port (" + ServerHost + ":" + serverPort + ")";
                return HdConnectResult.InvalidServerOrPort;
            }
            IHdServer server;
            List<HdReaderStore> serverStores;
            try
            {
                server = HdUserManager.Open(ServerHost, serverPort);
                serverStores = server.GetStores();
            }
            catch (Exception ex)
            {
                ConnectionError = ("No HD server answered at " + ServerHost + ":" + serverPort + " " + ConnectionInfoSuffix).TrimEnd() + ": " + ex.Message;
                return HdConnectResult.Failed;
            }
            PdaClientUser user = null;
            if ((UserLoginOptions & HdUserLoginOptions.SkipLogin) == 0)
            {
                HdConnectResult login = Login(server, out user);
                if (login != HdConnectResult.Ok)
                    return login;
            }
            // the ids name the server as this reader reaches it
            foreach (HdReaderStore store in serverStores)
            {
                store.Id = new HdStoreId(ServerHost, serverPort, store.Id.StoreName);
                foreach (HdReaderSignal signal in store.Signals)
                    signal.Id = HdId.Create(signal.Type, ServerHost, store.Id.StoreName, signal.Id);
            }
            lock (stores)
                stores.AddRange(serverStores);
            userManager = new HdUserManager(this, server, user);
            this.server = server;
            connected = true;
            advanceTimer = new System.Threading.Timer(_ => OnAdvance(), null, AdvanceSpan, AdvanceSpan);
            ConnectionError = "";
            // the stores and user first, then the connection state that shows them
            if (SignalsUpdated != null) SignalsUpdated();
            if (ConnectionChanged != null) ConnectionChanged(this, EventArgs.Empty);
            return HdConnectResult.Ok;
        }

        /// <summary>
        /// Logs in with the login info; a refused login asks again in the login dialog where the options allow one.
        /// </summary>
        HdConnectResult Login(IHdServer server, out PdaClientUser user)
        {
            while (true)
            {
                try
                {
                    user = server.Login(loginInfo.UseCurrentWindowsUser ? Environment.UserName : loginInfo.UserName, loginInfo.Password, ClientVersion + " " + ConnectionInfoSuffix);
                    return HdConnectResult.Ok;
                }
                catch (UnauthorizedAccessException ex)
                {
                    user = null;
                    ConnectionError = "The HD server " + ServerHost + ":" + ServerPort + " refuses the login: " + ex.Message;
                    if (quietLogin || (UserLoginOptions & HdUserLoginOptions.NoLoginDialog) != 0
                        || (UserLoginOptions & (HdUserLoginOptions.ShowLoginDialog | HdUserLoginOptions.ShowOnAuthenticationFailure)) == 0)
                        return HdConnectResult.Failed;
                }
                using (User.HdLoginForm form = new User.HdLoginForm(loginInfo, ServerHost))
                {
                    form.SetUsers(server.GetUsers());
                    if (form.ShowDialog(loginInfo.Parent) != System.Windows.Forms.DialogResult.OK)
                    {
                        ConnectionError = "";
                        return HdConnectResult.Canceled;
                    }
                }
            }
        }

        public void Disconnect()
        {
            bool was = connected;
            connected = false;
            userManager = null;
            server = null;
            if (advanceTimer != null) advanceTimer.Dispose();
            advanceTimer = null;
            lock (stores)
                stores.Clear();
            if (was)
            {
                if (SignalsUpdated != null) SignalsUpdated();
                if (ConnectionChanged != null) ConnectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>The server while connected, else null.</summary>
        internal IHdServer Server { get { return server; } }

        /// <summary>The server's report of events acknowledged through this reader.</summary>
        internal void OnAcknowledged(EventAckResponse response)
        {
            if (Acknowledged != null) Acknowledged(response);
        }

        /// <summary>The signal of an HD id in a store of the connected server (matched by store and signal); null when there is none.</summary>
        internal HdReaderSignal FindSignal(string id)
        {
            if (!connected || !HdId.IsHdId(id)) return null;
            lock (stores)
                return stores.Where(s => s.Id.StoreName == HdId.GetStoreName(id)).SelectMany(s => s.Signals)
                    .FirstOrDefault(s => HdId.GetSubId(s.Id) == HdId.GetSubId(id));
        }

        /// <summary>The values of the signal of an HD id from the server; null when it has none or does not answer.</summary>
        internal IHdTimeIterator ReadValues(string id, long begin, long end, int maxCount)
        {
            HdReaderSignal signal = FindSignal(id);
            IHdServer from = server;
            if (signal == null || from == null) return null;
            try
            {
                long first, step;
                float[] values = from.GetValues(HdId.GetStoreName(id), HdId.GetSubId(id), begin, end, maxCount, out first, out step);
                return new HdValueIterator(signal, values, first, step);
            }
            catch (Exception ex)
            {
                ConnectionError = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Each advance span: a server that no longer answers ends the connection; else the stores' data reach up
        /// to now (local time where the channel manager asks for it).
        /// </summary>
        void OnAdvance()
        {
            IHdServer from = server;
            if (!connected || from == null || System.Threading.Interlocked.Exchange(ref checking, 1) != 0) return;
            try
            {
                from.GetUsers();
            }
            catch (Exception ex)
            {
                ConnectionError = "The HD server " + ServerHost + ":" + ServerPort + " does not answer: " + ex.Message;
                checking = 0;
                Disconnect();
                return;
            }
            checking = 0;
            Action<IList<string>, IList<long>> advance = Advance;
            if (advance == null) return;
            long now = (channelManager.NumericDataMode & HdNumericDataMode.Localtime) != 0 ? DateTime.Now.Ticks : DateTime.UtcNow.Ticks;
            List<string> names;
            lock (stores)
                names = stores.Select(s => s.Id.StoreName).ToList();
            advance(names, names.Select(n => now).ToList());
        }

        public bool IsConnected()
        {
            return connected;
        }

        /// <summary>From now on the last server is tried again each ReconnectSpan while the reader is not connected (no login dialog); a reader that never had one does nothing.</summary>
        public void StartAutoReconnect()
        {
            if (reconnectTimer == null)
                reconnectTimer = new System.Threading.Timer(_ => Reconnect(), null, ReconnectSpan, ReconnectSpan);
        }

        void Reconnect()
        {
            if (connected || DisableAutoReconnect || string.IsNullOrEmpty(ServerHost) || System.Threading.Interlocked.Exchange(ref checking, 1) != 0) return;
            try
            {
                quietLogin = true;
                ConnectEx(ServerHost, ServerPort);
            }
            finally
            {
                quietLogin = false;
                checking = 0;
            }
        }

        public ReaderFeature GetSupportedReaderFeatures()
        {
            return connected ? ReaderFeature.All : ReaderFeature.None;
        }

        public bool Supports(List<ReaderFeature> features)
        {
            ReaderFeature have = GetSupportedReaderFeatures();
            foreach (ReaderFeature f in features)
                if ((have & f) != f) return false;
            return true;
        }

        public IHdSignalTree CreateSignalTree(bool searchable)
        {
            HdSignalTreeControl tree = new HdSignalTreeControl(this, searchable);
            // a connection ended or made by the reader's timers updates the tree on its own thread
            Action update = () =>
            {
                if (tree.Control.IsHandleCreated && tree.Control.InvokeRequired) tree.Control.BeginInvoke(new Action(tree.UpdateNodes));
                else tree.UpdateNodes();
            };
            SignalsUpdated += update;
            tree.Control.Disposed += delegate { SignalsUpdated -= update; };
            return tree;
        }

        public HdSegmentInfo GetSegmentFirst(TimeSegmentRequest request)
        {
            return null;
        }

        public HdSegmentInfo GetSegmentLast(TimeSegmentRequest request)
        {
            return null;
        }

        /// <summary>
        /// "store\name" (with the server when asked): the name of the signal in its store where the permissions
        /// show names, else the id within the store; ids that are no HD id are returned as they are.
        /// </summary>
        public string GetDisplayName(string id, HdSignalNamePermissions permissions, HdSignalNamePermissions fallback, bool withStore)
        {
            if (!HdId.IsHdId(id)) return id;
            HdReaderSignal signal = (permissions & HdSignalNamePermissions.Name) != 0 ? FindSignal(id) : null;
            string name = signal != null && !string.IsNullOrEmpty(signal.Name) ? signal.Name : HdId.GetSubId(id);
            string field = HdId.GetEventFieldName(id);
            if (!string.IsNullOrEmpty(field)) name += "." + field;
            if (withStore) name = HdId.GetStoreName(id) + "\\" + name;
            if (withStore && !HdId.IgnoreServerName && HdId.GetServerName(id) != ServerHost && HdId.GetServerName(id).Length > 0)
                name = HdId.GetServerName(id) + "\\" + name;
            return name;
        }

        /// <summary>Without a server there is no challenge to answer.</summary>
        public object Authenticate(object challenge)
        {
            return null;
        }

        public bool AcquireLicense(int id)
        {
            return false;
        }

        public void ReleaseLicense(int id)
        {
        }

        public bool TryReadLicense(int option, ref byte value)
        {
            return false;
        }

        public void Dispose()
        {
            if (reconnectTimer != null) reconnectTimer.Dispose();
            reconnectTimer = null;
            Disconnect();
        }
    }
}
