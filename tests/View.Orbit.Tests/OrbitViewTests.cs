/*
 * Drives the orbit view plug-in the way the client would and then reads the view's internals by
 * reflection. TestHost plays both view host and data provider and serves synthetic channels
 * sampled once per millisecond. Each test loads View.Orbit.dll from the test folder and finds the
 * plug-in class through its ViewPluginClassAttribute. It then creates an "OrbitView", loads an XML
 * layout and steps time forward. Prop walks the chain Manager, AcManager, Items to reach the X/Y
 * pair and its private pairValues list. Several tests build their layouts by string replacement on
 * the shared Layout text.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.View;
using Xunit;

namespace View.Orbit.Tests
{
    /// <summary>The test's host: channels "X" and "Y", one sample per millisecond, tracing a circle of radius 5 around (2, -1).</summary>
    class TestHost : IViewHost3, IDataProvider2
    {
        /// <summary>
        /// The whole data span is N * Timebase = 10,000,000 ticks, which is one second.
        /// </summary>
        public const int N = 1000, Timebase = 10000; // 100 ns ticks per sample
        /// <summary>
        /// The period is 250 samples, so the 1000 samples make four full turns. Sample 0 gives (7,
        /// -1), and so does every multiple of 250. Every point satisfies (X-2)² + (Y+1)² = 25,
        /// which the first test checks.
        /// </summary>
        public static double X(int i) => 2 + 5 * Math.Cos(2 * Math.PI * i / 250);
        public static double Y(int i) => -1 + 5 * Math.Sin(2 * Math.PI * i / 250);

        public ITimeSynchronizer TimeSynchronizer => null;
        public IDataProvider DataProvider => this;
        public ImageList GetChannelImageList() => new ImageList();
        public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
        public void Style(object control) { }
        public string HelpNamespace => string.Empty;
        public IChannelTree CreateChannelTree() => null;
        /// <summary>
        /// Returns the host itself for any interface or class it implements, such as
        /// IDataProvider2, and null for anything else.
        /// </summary>
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        /// <summary>
        /// "Y100" is Y shifted up by 100, so its values span -6..4 + 100 = 94..104. Any other id
        /// yields null, which AddReferences and AddReferencesEx pass on as null entries.
        /// </summary>
        Signal Get(string id) => id == "X" ? new Signal(id, X) : id == "Y" ? new Signal(id, Y) : id == "Y100" ? new Signal(id, i => 100 + Y(i)) : null;
        public IChannelInfo[] AddReferences(string[] ids) => ids.Select(id => (IChannelInfo)Get(id)).ToArray();
        public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos) { infos = ids.Select(id => (IChannelInfo2)Get(id)).ToArray(); }
        public void RemoveReferences(string[] ids) { }
        public bool IsDigital(string id) => false;

        /// <summary>
        /// One object is at once the channel's info, its channel and its data. CloneData therefore
        /// hands back the same instance rather than a copy.
        /// </summary>
        class Signal : IChannelInfo2, IChannelData, IChannel
        {
            readonly Func<int, double> f;
            public Signal(string id, Func<int, double> f) { Id = id; this.f = f; }
            public string Id { get; }
            public IChannel Channel => this;
            public bool Valid { get => true; set { } }
            public IChannelData Data => this;
            public IChannelData CloneData() => this;
            public int ProviderId => 0;
            public int Timebase => TestHost.Timebase;
            public long TimebaseL => TestHost.Timebase;
            public string IdString => Id;
            public string Name => Id;
            public string Unit => "mm";
            public bool Digital => false;
            public bool IsText => false;
            public int ImageIndex => 0;
            public string Comment1 => "";
            public string Comment2 => "";
            public int DataType => 0;
            public TimeRange AvailableTimeRange => new TimeRange(0, (long)N * Timebase);
            public IChannelDataIterator Read(ref TimeRange range)
            {
                // The requested range is clipped to 0..10,000,000 ticks. The returned iterator
                // always starts at sample 0, so callers must position it with GotoX.
                range = new TimeRange(Math.Max(0, range.Begin), Math.Min((long)N * Timebase, range.End));
                return new Iterator(f);
            }
            public float GetFloat(long time) => (float)GetDouble(time);
            /// <summary>
            /// Time is turned into a sample index by integer division, with the index capped at
            /// 999. For example, time 25,000 reads sample 2, and any time past the end reads sample
            /// 999.
            /// </summary>
            public double GetDouble(long time) => f((int)Math.Min(N - 1, time / Timebase));
            public long GetLong(long time) => (long)GetDouble(time);
        }

        /// <summary>
        /// Walks one sample per step; CurrentX is the sample index times 10,000 ticks.
        /// </summary>
        class Iterator : IChannelDataIterator
        {
            readonly Func<int, double> f;
            int i;
            public Iterator(Func<int, double> f) { this.f = f; }
            public long Timebase => TestHost.Timebase;
            public long CurrentX => (long)i * TestHost.Timebase;
            public float CurrentValue => (float)f(i);
            public float CurrentFloat => (float)f(i);
            public double CurrentDouble => f(i);
            public long CurrentLong => (long)f(i);
            public bool CurrentBool => f(i) != 0;
            /// <summary>
            /// The index is capped at N rather than N-1, so jumping past the end makes IsEob true.
            /// For example, x = 2,000,000 lands on sample 200.
            /// </summary>
            public void GotoX(long x) { i = (int)Math.Min(N, x / TestHost.Timebase); }
            /// <summary>
            /// NextX repositions exactly like GotoX, so it can also move backwards.
            /// </summary>
            public void NextX(long x) => GotoX(x);
            public void Next() { i++; }
            public void NextPoint() { i++; }
            public bool IsEob() => i >= N;
        }
    }

    public class OrbitViewTests
    {
        /// <summary>
        /// One X/Y pair named "Shaft" joins channels X and Y on orbit base and value axes. The
        /// other tests edit the exact substrings "&lt;TickList /&gt;",
        /// "&lt;ChannelID&gt;Y&lt;/ChannelID&gt;" and "&lt;AbManager&gt;". Changing those pieces of
        /// text breaks those tests.
        /// </summary>
        const string Layout = @"<View><FlexibleDiagramView>
  <AbManager><BaseAxis><OrbitAxis>1</OrbitAxis><TickList /></BaseAxis></AbManager>
  <AcManager><ValueAxes><ValueAxis><OrbitAxis>1</OrbitAxis><mode>1</mode><zeroCirclePercentage>0</zeroCirclePercentage></ValueAxis></ValueAxes>
    <Items><XYPair><name>Shaft</name><trackedPairs>5000</trackedPairs><dotSize>0</dotSize><trackWidth>3</trackWidth><colorIndex>1</colorIndex>
      <XSignal><ChannelID>X</ChannelID></XSignal><YSignal><ChannelID>Y</ChannelID></YSignal><samplingMethod>0</samplingMethod></XYPair></Items></AcManager>
</FlexibleDiagramView></View>";

        /// <summary>
        /// Reads a public or non-public instance property by reflection. If no property has that
        /// name, GetProperty returns null and the call throws a NullReferenceException.
        /// </summary>
        static object Prop(object o, string name) => o.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// What the client's ViewPluginManager does (attribute, plug-in class, view), then the view is handed
        /// two channels as an X/Y pair, advanced over the data and drawn.
        /// </summary>
        [Fact]
        public void OrbitOfTwoChannelsIsComputedAndDrawn()
        {
            string dir = Path.GetDirectoryName(typeof(OrbitViewTests).Assembly.Location);
            Assembly asm = Assembly.LoadFrom(Path.Combine(dir, "View.Orbit.dll"));
            // Single throws unless the assembly carries exactly one ViewPluginClassAttribute.
            var attr = (ViewPluginClassAttribute)asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            var plugin = (IViewPlugin)Activator.CreateInstance(attr.PluginType);
            var host = new TestHost();
            plugin.SetHost(host);
            Assert.Contains(plugin.GetViews(), v => v.Type == "OrbitView");

            IView view = plugin.CreateView("OrbitView");
            // The bitmap printed later has the same 400 x 400 size as this client area.
            var form = new Form { ClientSize = new Size(400, 400) };
            view.MainControl.Dock = DockStyle.Fill;
            form.Controls.Add(view.MainControl);
            form.Show();
            var doc = new XmlDocument();
            doc.LoadXml(Layout);
            view.LoadFromXml(doc.DocumentElement);

            ((IInspectraView)view).AdvanceInspectraTime(long.MaxValue);
            // Steps of 100 ms are 1,000,000 ticks each, from 0 through 10,000,000 inclusive:
            // eleven calls.
            for (long t = 0; t <= (long)TestHost.N * TestHost.Timebase; t += TimeSpan.TicksPerMillisecond * 100)
                view.AdvanceTime(t, false);

            // The X/Y pair holds one point per sample, each the two channels' values at that time. The
            // view's first steps only fix the start and the pair's sampling grid, so sampling runs
            // from 200 ms to the end of the data: 800 samples.
            object manager = Prop(view, "Manager");
            var items = (IList)Prop(Prop(manager, "AcManager"), "Items");
            object pair = items[0];
            // pairValues is a private field of the pair, so it is read through reflection instead
            // of Prop.
            var points = ((IEnumerable)pair.GetType().GetField("pairValues", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pair)).Cast<object>().ToList();
            Assert.Equal(800, points.Count);
            foreach (object p in points.Take(50))
            {
                float x = (float)p.GetType().GetField("X").GetValue(p), y = (float)p.GetType().GetField("Y").GetValue(p);
                // The check allows for float rounding by comparing to 3 decimal places against the
                // radius squared, 5² = 25.
                Assert.Equal(25.0, (x - 2) * (x - 2) + (y + 1) * (y + 1), 3);
            }

            // Let the view's timer autoscale to the new data, then print it: the pair's colour appears.
            for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            using (var bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    ((IPrintable)view).Print(g, new Rectangle(Point.Empty, bmp.Size));
                Color red = Color.Red;
                int hits = 0;
                // Only pixels whose ARGB matches pure red exactly are counted, so anti-aliased
                // edge pixels do not count.
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        if (bmp.GetPixel(x, y).ToArgb() == red.ToArgb()) hits++;
                Assert.True(hits > 100, "curve pixels: " + hits);
            }
            view.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// hostName becomes the plug-in's constructor arguments. With none, the parameterless
        /// constructor runs, and "ANALYZER" picks the offline host. The view is not put on a form,
        /// so no timer-driven autoscaling runs.
        /// </summary>
        static IView CreateView(string layout, params object[] hostName)
        {
            string dir = Path.GetDirectoryName(typeof(OrbitViewTests).Assembly.Location);
            var attr = (ViewPluginClassAttribute)Assembly.LoadFrom(Path.Combine(dir, "View.Orbit.dll")).GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            var plugin = (IViewPlugin)Activator.CreateInstance(attr.PluginType, hostName);
            plugin.SetHost(new TestHost());
            IView view = plugin.CreateView("OrbitView");
            var doc = new XmlDocument();
            doc.LoadXml(layout);
            view.LoadFromXml(doc.DocumentElement);
            return view;
        }

        /// <summary>
        /// Throws when the view has no item, because it indexes the first one.
        /// </summary>
        static int PairCount(IView view)
        {
            object pair = ((IList)Prop(Prop(Prop(view, "Manager"), "AcManager"), "Items"))[0];
            return ((ICollection)pair.GetType().GetField("pairValues", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pair)).Count;
        }

        /// <summary>
        /// Live, the client sends no offline reference time (AdvanceInspectraTime): the view still
        /// advances and samples the pair as with one.
        /// </summary>
        [Fact]
        public void LiveViewAdvancesWithoutOfflineTime()
        {
            IView view = CreateView(Layout);
            for (long t = 0; t <= (long)TestHost.N * TestHost.Timebase; t += TimeSpan.TicksPerMillisecond * 100)
                view.AdvanceTime(t, false);
            Assert.Equal(800, PairCount(view));
            view.Dispose();
        }

        /// <summary>
        /// The orbit view draws the pair's values raw, so autoscaling a track far from zero
        /// (Y from 94 to 104) gives a value range that holds it.
        /// </summary>
        [Fact]
        public void AutoScaleHoldsValuesFarFromZero()
        {
            // Swapping in Y100 moves the Y track to 94..104.
            IView view = CreateView(Layout.Replace("<ChannelID>Y</ChannelID>", "<ChannelID>Y100</ChannelID>"));
            for (long t = 0; t <= (long)TestHost.N * TestHost.Timebase; t += TimeSpan.TicksPerMillisecond * 100)
                view.AdvanceTime(t, false);
            object axis = Prop(Prop(Prop(view, "Manager"), "AcManager"), "MainAxis");
            // With no form and no message loop the view's timer never scales the axis, so
            // AutoScale is called directly.
            axis.GetType().GetMethod("AutoScale").Invoke(axis, null);
            object scale = Prop(axis, "Scale");
            Assert.True((double)Prop(scale, "Min") <= 94 && (double)Prop(scale, "Max") >= 104, "range " + Prop(scale, "Min") + ".." + Prop(scale, "Max"));
            view.Dispose();
        }

        /// <summary>A layout whose base axis has no tick list loads with its X/Y pair and base axis.</summary>
        [Fact]
        public void LayoutWithoutBaseAxisTickListLoads()
        {
            // Removing "<TickList />" leaves the BaseAxis element with only its OrbitAxis child.
            IView view = CreateView(Layout.Replace("<TickList />", ""));
            object manager = Prop(view, "Manager");
            Assert.Single((IList)Prop(Prop(manager, "AcManager"), "Items"));
            Assert.Single((IList)Prop(Prop(manager, "AbManager"), "Axes"));
            view.Dispose();
        }

        /// <summary>In the offline host (no play/pause buttons) going live and ending a drag resume the view.</summary>
        [Fact]
        public void OfflineViewGoesLive()
        {
            string dir = Path.GetDirectoryName(typeof(OrbitViewTests).Assembly.Location);
            var attr = (ViewPluginClassAttribute)Assembly.LoadFrom(Path.Combine(dir, "View.Orbit.dll")).GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            var plugin = (IViewPlugin)Activator.CreateInstance(attr.PluginType, "ANALYZER");
            plugin.SetHost(new TestHost());
            IView view = plugin.CreateView("OrbitView");
            // Realtime is switched off and then on, so the test sees a real transition rather than
            // a value that was already true.
            view.Realtime = false;
            view.Realtime = true;
            Assert.True(view.Realtime);
            view.Realtime = false;
            // HandleEndDrag is called through reflection. Realtime was cleared just before, so the
            // following assertion shows that ending a drag sets it again.
            view.GetType().GetMethod("HandleEndDrag").Invoke(view, null);
            Assert.True(view.Realtime);
            view.Dispose();
        }

        /// <summary>In the offline host the adapt planes button, switched on, sets the plane count to the main result's 3 sub-results.</summary>
        [Fact]
        public void AdaptPlanesButtonAdaptsPlaneCount()
        {
            // The layout is loaded with adapting off, planes shown and 10 planes.
            IView view = CreateView(Layout.Replace("<AbManager>", "<General><adaptPlaneCount>0</adaptPlaneCount></General><Layout><showPlanes>1</showPlanes><planeCount>10</planeCount></Layout><AbManager>"), "ANALYZER");
            // The result type is loaded by name from cytaRio.Shared.dll. The three results are
            // instances of that type, each made with its parameterless constructor.
            Type orbitResult = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(OrbitViewTests).Assembly.Location), "cytaRio.Shared.dll")).GetType("cytaRio.Shared.Inspectra.InspectraOrbitResult");
            var results = new OfflineResultCollection { new OfflineResult("orbit", Enumerable.Range(1, 3).Select(_ => Activator.CreateInstance(orbitResult))) };
            ((IDisplayResultsView)view).Results = results;
            object layout = Prop(Prop(view, "Manager"), "LayoutManager");
            // While adapting is off, handing over results leaves the plane count at the layout's
            // 10.
            Assert.Equal(10, (int)Prop(layout, "PlaneCount"));
            ((ToolStripButton)view.GetType().GetField("btnAdaptPlanes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view)).PerformClick();
            Assert.Equal(3, (int)Prop(layout, "PlaneCount"));
            view.Dispose();
        }

        /// <summary>An image file dropped on an empty view becomes an image item, and the view shows its chart.</summary>
        [Fact]
        public void DroppedImageShowsTheChart()
        {
            string dir = Path.GetDirectoryName(typeof(OrbitViewTests).Assembly.Location);
            var attr = (ViewPluginClassAttribute)Assembly.LoadFrom(Path.Combine(dir, "View.Orbit.dll")).GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            var plugin = (IViewPlugin)Activator.CreateInstance(attr.PluginType);
            plugin.SetHost(new TestHost());
            IView view = plugin.CreateView("OrbitView");
            // A GUID in the file name keeps parallel or repeated runs from colliding in the temp
            // folder.
            string png = Path.Combine(Path.GetTempPath(), "orbit-drop-" + Guid.NewGuid().ToString("N") + ".png");
            using (var bmp = new Bitmap(20, 10))
                bmp.Save(png);
            object manager = Prop(view, "Manager");
            // A view with no items reports itself inactive, so the later true result comes from
            // the drop.
            Assert.False((bool)Prop(view, "Active"));
            manager.GetType().GetMethod("DropImage").Invoke(manager, new object[] { png });
            Assert.Single((IList)Prop(Prop(manager, "AcManager"), "Items"));
            Assert.True((bool)Prop(view, "Active"));
            view.Dispose();
            File.Delete(png);
        }
    }
}
