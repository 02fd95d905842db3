/*
 * Tests the event table plugin against an in-memory reader. FakeReader implements the HD reader
 * and event manager for one store, TestHost hands it out through GetService, and the plugin is
 * loaded from its dll the way the client does. The view obtains request ids from the reader, and
 * SendRequest answers at once with the events of a live request's time range or of a query's named
 * ids. Pump runs the message loop until a condition holds, so grid updates can be awaited;
 * Columns, Messages, LoadPlugin and Pump are also used by HdEventsTests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using Xunit;

namespace View.EventTable.Tests
{
    /// <summary>The test's HD reader: one event store; it answers live requests with the events of the asked range.</summary>
    class FakeReader : IHdReader, IHdEventManager
    {
        public const string Store = "Alarms";
        /// <summary>
        /// Events the test adds; both live ranges and queries filter this list.
        /// </summary>
        public List<EventReaderData> Events = new List<EventReaderData>();
        /// <summary>
        /// Counts AddLiveRequest calls; the list test expects exactly one.
        /// </summary>
        public int LiveRequests;
        /// <summary>
        /// Time range of each live request, keyed by request id.
        /// </summary>
        readonly Dictionary<int, TimeRangeUtc> ranges = new Dictionary<int, TimeRangeUtc>();
        /// <summary>
        /// Result of each query request, fixed when the query is added.
        /// </summary>
        readonly Dictionary<int, List<EventReaderData>> queries = new Dictionary<int, List<EventReaderData>>();
        /// <summary>
        /// One counter for both kinds of request, so ids never collide and SendRequest can tell
        /// them apart by which dictionary holds the id.
        /// </summary>
        int nextId = 1;

        /// <summary>
        /// Raises Advance for the single store with one tick value; the list test calls it with now
        /// after OnChannelsUpdated.
        /// </summary>
        public void RaiseAdvance(long utcTicks) => Advance?.Invoke(new[] { Store }, new[] { utcTicks });

        public List<string> GetStoreNames() => new List<string> { Store };
        public List<MultiEventQuery> GetQueries() => new List<MultiEventQuery>();
        public int SetQueries(List<MultiEventQuery> oldQueries, List<MultiEventQuery> newQueries, bool force) => 0;
        public List<EventQuery.FieldExpression> GetQueryFields(string hdId) => new List<EventQuery.FieldExpression>();
        public HdSegmentText GetSignalText(string hdId) => new HdSegmentText();
        /// <summary>The server's side of a query, as far as the test needs it: the events the query names.</summary>
        public int AddQueryRequest(MultiEventQuery query, int maxCount)
        {
            // Matches on event id only, ignoring any expression in the queries, and keeps at most
            // maxCount events in the order of Events.
            var ids = query.Queries.Select(q => q.Event.Id).ToList();
            queries[nextId] = Events.Where(e => ids.Contains(e.Id)).Take(maxCount).ToList();
            return nextId++;
        }
        /// <summary>
        /// Records the range and returns a fresh id; subsetId and maxCount are not used.
        /// </summary>
        public int AddLiveRequest(int subsetId, TimeRangeUtc range, int maxCount) { ranges[nextId] = range; LiveRequests++; return nextId++; }
        public void SendRequest(int requestId, Action<EventResponse> response)
        {
            TimeRangeUtc r;
            List<EventReaderData> events;
            // Query ids are checked first; an id found in neither dictionary gets an empty list.
            if (!queries.TryGetValue(requestId, out events))
                events = ranges.TryGetValue(requestId, out r)
                    ? Events.Where(e => e.UtcTicks > r.StartTicks && e.UtcTicks <= r.StopTicks).ToList() : new List<EventReaderData>();
            // Each answer is one response with Final set, delivered synchronously on the caller's
            // thread.
            response(new EventResponse { RequestId = requestId, Final = true, Events = events });
        }
        public void CancelRequest(int requestId) { }
        /// <summary>
        /// Every subset is given id 7 at once.
        /// </summary>
        public void AddSubset(EventStoreSubset subset, Action<string, int> subsetIdAssigned) => subsetIdAssigned(subset.StoreName, 7);
        public void RemoveSubset(int subsetId) { }
        public bool Acknowledge(EventAckRequest request) => false;
        public bool Annotate(EventNoteRequest request) => false;
        public bool GetBlob(EventReaderData data, string blobField, string nameField, Stream stream) => false;
        public List<EventWriterSignal> GetWriterSignals(string storeName) => new List<EventWriterSignal>();

        public string ServerHost => "localhost";
        public int ServerPort => 9180;
        public string ConnectionError => null;
        public bool ShowConnectionError { get; set; }
        public string ClientVersion { get; set; }
        public string ConnectionInfoSuffix { get; set; }
        public HdUserLoginOptions UserLoginOptions { get; set; }
        public HdUserLoginInfo UserLoginInfo => new HdUserLoginInfo();
        public TimeSpan AdvanceSpan => TimeSpan.FromSeconds(1);
        public List<HdReaderStore> Stores => new List<HdReaderStore>();
        public IHdChannelManager ChannelManager => null;
        /// <summary>
        /// The reader is its own event manager, so the view's event calls land in the methods
        /// above.
        /// </summary>
        public IHdEventManager EventManager => this;
        public IHdUserManager UserManager => null;
        public IHdTimeSynchronizer TimeSynchronizer => null;
        public bool DisableAutoReconnect { get; set; }
        public long Throughput => 0;
        public event EventHandler ConnectionChanged;
        public event Action<HdNotification> Notify;
        public event Action<IList<string>, IList<long>> Advance;
        public event Action<EventAckResponse> Acknowledged;
        public event Action<string> SignalDataUpdated;
        public event Action SignalsUpdated;
        public bool Connect(string serverHost, int serverPort) => true;
        public HdConnectResult ConnectEx(string serverHost, int serverPort) => default(HdConnectResult);
        public void Disconnect() { }
        public bool IsConnected() => true;
        public void StartAutoReconnect() { }
        public bool Supports(List<ReaderFeature> features) => false;
        public ReaderFeature GetSupportedReaderFeatures() => default(ReaderFeature);
        public IHdSignalTree CreateSignalTree(bool searchable) => null;
        public HdSegmentInfo GetSegmentFirst(TimeSegmentRequest request) => null;
        public HdSegmentInfo GetSegmentLast(TimeSegmentRequest request) => null;
        public string GetDisplayName(string id, HdSignalNamePermissions permissions, HdSignalNamePermissions fallback, bool withStore) => id;
        public object Authenticate(object challenge) => null;
        public bool AcquireLicense(int id) => false;
        public void ReleaseLicense(int id) { }
        public bool TryReadLicense(int option, ref byte value) => false;
        public void Dispose() { }
    }

    class TestHost : IViewHost3
    {
        public readonly FakeReader Reader = new FakeReader();
        public ITimeSynchronizer TimeSynchronizer => null;
        public IDataProvider DataProvider => null;
        public ImageList GetChannelImageList() => new ImageList();
        public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
        public void Style(object control) { }
        public string HelpNamespace => string.Empty;
        public IChannelTree CreateChannelTree() => null;
        /// <summary>
        /// Only IHdReader is served; any other service type gets null.
        /// </summary>
        public object GetService(Type serviceType) => serviceType == typeof(IHdReader) ? Reader : null;
    }

    public class EventTableTests
    {
        static readonly string Dir = Path.GetDirectoryName(typeof(EventTableTests).Assembly.Location);

        /// <summary>What the client's ViewPluginManager does: load the dll and create the class its attribute names.</summary>
        internal static IViewPlugin LoadPlugin()
        {
            Assembly asm = Assembly.LoadFrom(Path.Combine(Dir, "View.EventTable.dll"));
            // Single throws unless the dll carries exactly one ViewPluginClassAttribute.
            var attr = (ViewPluginClassAttribute)asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            return (IViewPlugin)Activator.CreateInstance(attr.PluginType);
        }

        internal static void Pump(Func<bool> done)
        {
            var sw = Stopwatch.StartNew();
            // Returns once done is true or after 10 seconds, and does not fail on timeout, so the
            // assertions after each Pump report a stalled update.
            while (!done() && sw.Elapsed < TimeSpan.FromSeconds(10))
            {
                // DoEvents lets queued grid updates and timers run on this thread between checks.
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        // The table shows the message column (a layout without columns shows none).
        internal const string Columns = "<Columns><Column Name=\"Message\">200</Column></Columns>";

        /// <summary>
        /// Display texts of the Message column for every row, sorted, so comparisons do not depend
        /// on the grid's row order.
        /// </summary>
        internal static string[] Messages(GridView gridView) =>
            Enumerable.Range(0, gridView.RowCount).Select(h => gridView.GetRowCellDisplayText(h, "Message")).OrderBy(t => t).ToArray();

        [Fact]
        public void LoaderFindsPluginByAttributeAndCreatesTheEventTable()
        {
            IViewPlugin plugin = LoadPlugin();
            var host = new TestHost();
            plugin.SetHost(host);
            // The plugin offers exactly one view type, EventTable.
            Assert.Equal("EventTable", plugin.GetViews().Single().Type);
            using (IView view = plugin.CreateView("EventTable"))
            {
                Assert.Equal("EventTable", view.ViewType);
                Assert.IsAssignableFrom<UserControl>(view.MainControl);
            }
        }

        [Fact]
        public void ListsTheEventsOfTheReaderAndFiltersThemWithAQuery()
        {
            var host = new TestHost();
            long now = DateTime.UtcNow.Ticks;
            string[] messages = { "Pump 1 overload", "Valve 3 open", "Pump 2 overload" };
            // Three events with ids E0 to E2, 3, 2 and 1 seconds before now, so all lie before the
            // tick passed to RaiseAdvance.
            for (int i = 0; i < messages.Length; i++)
                host.Reader.Events.Add(new EventReaderData { Store = FakeReader.Store, Id = "E" + i, UtcTicks = now - (3 - i) * TimeSpan.TicksPerSecond, Message = messages[i], TriggerIn = true });

            using (var form = new Form())
            using (IView view = ((IViewPlugin2)LoadPlugin()).CreateView("EventTable", host))
            {
                // A layout that follows all event stores live.
                var doc = new XmlDocument();
                doc.LoadXml("<View><EventTable><FullLiveSubset>1</FullLiveSubset>" + Columns + "</EventTable></View>");
                view.LoadFromXml(doc.DocumentElement);
                view.MainControl.Dock = DockStyle.Fill;
                form.Controls.Add(view.MainControl);
                form.Show();
                // After Show, OnChannelsUpdated and the Advance at now lead the view to one live
                // request, which the fake answers with all three events.
                view.OnChannelsUpdated();
                host.Reader.RaiseAdvance(now);

                var grid = view.MainControl.Controls.OfType<GridControl>().Single();
                var gridView = (GridView)grid.MainView;
                Pump(() => gridView.RowCount == 3);
                // One live request for the advance, not one per event.
                Assert.Equal(1, host.Reader.LiveRequests);
                Assert.Equal(new[] { "Pump 1 overload", "Pump 2 overload", "Valve 3 open" }, Messages(gridView));

                // A saved query naming two of the events, run from the layout (mode 2 = query).
                var query = new MultiEventQuery("Pumps", "");
                // Ids E0 and E2 name the two pump events.
                foreach (string id in new[] { "E0", "E2" })
                    query.Queries.Add(new EventQuery { Event = new EventQuery.EventExpression(FakeReader.Store, id) });
                var sb = new System.Text.StringBuilder();
                // Written without an XML declaration so the query can be spliced into the layout
                // string below.
                using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    query.SaveToXml(w, true);
                doc.LoadXml("<View><EventTable><Mode>2</Mode>" + Columns + sb + "</EventTable></View>");
                // Loading a second layout into the same view switches it to the query, and the
                // fake returns the events whose ids the query names.
                view.LoadFromXml(doc.DocumentElement);
                Pump(() => gridView.RowCount == 2);
                Assert.Equal(new[] { "Pump 1 overload", "Pump 2 overload" }, Messages(gridView));
            }
        }
    }
}
