/*
 * Drives the GraphMan view plug-in through a test host that supplies one synthetic channel and
 * maps system time to sample time. The helpers load the plug-in as the client does and show its
 * view in a form. They feed the view time steps or simulated drag-and-drop, then render a graph's
 * plot into a bitmap and measure its coloured pixels. Get and Call reach non-public members by
 * reflection, so the tests can read axes, scales and graphs directly. The tests check the Y
 * scaling, curve coverage, an HD trend fed by a separately started server process, the properties
 * dialog and the Y axis pixel mapping and zoom stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.HD.Common;
using Xunit;

namespace View.GraphMan.Tests
{
    /// <summary>
    /// The test's host: channel "Sine", one sample per millisecond for 10 s, 3 + 2·sin(2π t / 1 s); sample time 0
    /// is the system time at which the host was made.
    /// </summary>
    class TestHost : IViewHost3, IDataProvider2, ITimeSynchronizer2, IChannelIdParser
    {
        /// <summary>
        /// Captured once, when the host is built. Every conversion below shifts by it, so a system
        /// time of Start + 5 s maps to sample time 5 s.
        /// </summary>
        public readonly long Start = DateTime.Now.Ticks;
        public TimeRange SystemToSample(TimeRange range) => new TimeRange(range.Begin - Start, range.End - Start);
        public long SystemToSample(long time) => time - Start;
        public TimeRange SampleToSystem(TimeRange range) => new TimeRange(range.Begin + Start, range.End + Start);
        public long SampleToSystem(long time) => time + Start;
        /// <summary>
        /// These overloads ignore baseHandlerId and use the single Start offset.
        /// </summary>
        public TimeRange SystemToSample(TimeRange range, int baseHandlerId) => SystemToSample(range);
        public long SystemToSample(long time, int baseHandlerId) => SystemToSample(time);
        public TimeRange SampleToSystem(TimeRange range, int baseHandlerId) => SampleToSystem(range);
        public long SampleToSystem(long time, int baseHandlerId) => SampleToSystem(time);

        /// <summary>
        /// 10 000 ticks of 100 ns is 1 ms per sample, so N·Timebase = 100 000 000 ticks = 10 s of
        /// data.
        /// </summary>
        public const int N = 10000, Timebase = 10000; // 100 ns ticks per sample
        /// <summary>
        /// One period per 1000 samples (1 s), with values from 1 to 5: F(250) = 5, F(750) = 1.
        /// </summary>
        public static double F(int i) => 3 + 2 * Math.Sin(2 * Math.PI * i / 1000.0);

        public ITimeSynchronizer TimeSynchronizer => this;
        public IDataProvider DataProvider => this;
        public ImageList GetChannelImageList() => new ImageList();
        public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
        public void Style(object control) { }
        public string HelpNamespace => string.Empty;
        public IChannelTree CreateChannelTree() => null;
        /// <summary>
        /// IHdReader always resolves to the Reader field, even when it is null. Any other type
        /// resolves to the host itself if the host implements it, otherwise to null.
        /// </summary>
        public object GetService(Type serviceType) => serviceType == typeof(IHdReader) ? Reader : serviceType.IsInstanceOfType(this) ? this : null;
        /// <summary>The client's HD reader, the HD trend's data source.</summary>
        public IHdReader Reader;

        // the client's channel id parser: its live signals are analog signals
        public ChannelType GetChannelType(string id) => id == "Sine" || HdId.IsHdId(id) ? ChannelType.Analog : ChannelType.Unknown;
        public string GetDisplayName(string id) => id;
        public int GetChannelDimension(string id) => 1;
        public Image GetImage(string id) => null;

        /// <summary>
        /// Only "Sine" is known. Any other id yields a null entry at its position in the arrays
        /// below.
        /// </summary>
        Signal Get(string id) => id == "Sine" ? new Signal(id, F) : null;
        public IChannelInfo[] AddReferences(string[] ids) => ids.Select(id => (IChannelInfo)Get(id)).ToArray();
        public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos) { infos = ids.Select(id => (IChannelInfo2)Get(id)).ToArray(); }
        public void RemoveReferences(string[] ids) { }
        public bool IsDigital(string id) => false;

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
            public string Unit => "bar";
            public bool Digital => false;
            public bool IsText => false;
            public int ImageIndex => 0;
            public string Comment1 => "";
            public string Comment2 => "";
            public int DataType => 0;
            public TimeRange AvailableTimeRange => new TimeRange(0, (long)N * Timebase);
            public IChannelDataIterator Read(ref TimeRange range)
            {
                // The range is clipped to 0..10 s and handed back through ref. The iterator starts
                // at sample 0 and is positioned by GotoX or NextX.
                range = new TimeRange(Math.Max(0, range.Begin), Math.Min((long)N * Timebase, range.End));
                return new Iterator(f);
            }
            public float GetFloat(long time) => (float)GetDouble(time);
            /// <summary>
            /// The sample index is clamped to 0..N-1, so times before 0 or after 10 s read the
            /// first or last sample. For example, time 25 000 gives index 2.
            /// </summary>
            public double GetDouble(long time) => f((int)Math.Max(0, Math.Min(N - 1, time / Timebase)));
            public long GetLong(long time) => (long)GetDouble(time);
        }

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
            /// Integer division lands on the sample at or before x (15 000 gives 1). Clamping to N
            /// leaves the iterator at its end, where IsEob is true.
            /// </summary>
            public void GotoX(long x) { i = (int)Math.Max(0, Math.Min(N, x / TestHost.Timebase)); }
            public void NextX(long x) => GotoX(x);
            public void Next() { i++; }
            public void NextPoint() { i++; }
            public bool IsEob() => i >= N;
        }
    }

    public class GraphManTests
    {
        /// <summary>
        /// Walks from the runtime type up through its base types. With DeclaredOnly, each level is
        /// searched on its own, a property before a field, so the nearest declaring type wins.
        /// MissingMemberException is thrown if no level has the name.
        /// </summary>
        static object Get(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var p = t.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (p != null) return p.GetValue(o);
                var f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
            }
            throw new MissingMemberException(o.GetType().Name, name);
        }

        /// <summary>
        /// The overload is chosen by the arguments' runtime types, so every argument must be
        /// non-null. Boxed doubles match double parameters, as in ZoomIn(0.25, 0.75).
        /// </summary>
        static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);

        /// <summary>
        /// Each round handles pending window messages and then sleeps 20 ms, so timers and repaints
        /// get to run. Pump(20) takes about 400 ms.
        /// </summary>
        static void Pump(int times) { for (int i = 0; i < times; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); } }

        /// <summary>
        /// What the client's ViewPluginManager does (attribute, plug-in class, view), then the live trend view
        /// gets channel "Sine" and is advanced over its 10 s of data, 100 ms a step.
        /// </summary>
        static IView OpenView(string type, TestHost host, out Form form)
        {
            string dir = Path.GetDirectoryName(typeof(GraphManTests).Assembly.Location);
            Assembly asm = Assembly.LoadFrom(Path.Combine(dir, "View.GraphMan.dll"));
            var attrs = asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Cast<ViewPluginClassAttribute>().ToList();
            // The assembly must declare exactly two ViewPluginClassAttribute entries; the one
            // whose plug-in type is GraphManViewPlugin is used.
            Assert.Equal(2, attrs.Count);
            var plugin = (IViewPlugin)Activator.CreateInstance(attrs.Single(a => a.PluginType.Name == "GraphManViewPlugin").PluginType);
            // The host is set before the plug-in lists or creates views.
            plugin.SetHost(host);
            Assert.Contains(plugin.GetViews(), v => v.Type == type);

            IView view = plugin.CreateView(type);
            form = new Form { ClientSize = new Size(800, 500) };
            view.MainControl.Dock = DockStyle.Fill;
            form.Controls.Add(view.MainControl);
            // The form is shown so the view's controls get handles and a layout before they are
            // painted or printed. Drop's point (400, 250) is the centre of this 800×500 client
            // area.
            form.Show();
            return view;
        }

        /// <summary>The signal tree's drag: its ChannelDragObject, dropped in the middle of the view.</summary>
        static void Drop(IView view, string id)
        {
            // The drag data is stored under the ChannelDragObject type's full name.
            var data = new DataObject(typeof(ChannelDragObject).FullName, new ChannelDragObject(id));
            Point at = view.MainControl.PointToScreen(new Point(400, 250));
            var over = new DragEventArgs(data, 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.None);
            // Drag-over must accept the data with Copy before the drop is sent with Copy allowed
            // and chosen.
            Call(view, "OnDragOver", over);
            Assert.Equal(DragDropEffects.Copy, over.Effect);
            Call(view, "OnDragDrop", new DragEventArgs(data, 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        /// <summary>The columns of a graph's plot that hold coloured (curve) pixels; run: the longest row of them.</summary>
        static int CurveColumns(object graph, out int run)
        {
            var content = (Control)Get(graph, "content");
            using (var bmp = new Bitmap(content.Width, content.Height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    Call(content, "PrintContent", g);
                Func<int, int, bool> curve = (x, y) =>
                {
                    Color c = bmp.GetPixel(x, y);
                    // A pixel counts as coloured when its largest and smallest RGB channels differ
                    // by at least 80. Greys, black and white never count, while pure blue (0, 0,
                    // 255) gives 255.
                    return Math.Max(c.R, Math.Max(c.G, c.B)) - Math.Min(c.R, Math.Min(c.G, c.B)) >= 80;
                };
                // run is the longest stretch of consecutive coloured pixels in any one row; n
                // restarts at each row and at each uncoloured pixel.
                run = 0;
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0, n = 0; x < bmp.Width; x++)
                        run = Math.Max(run, n = curve(x, y) ? n + 1 : 0);
                // The count is the number of columns with at least one coloured pixel anywhere in
                // their height.
                return Enumerable.Range(0, bmp.Width).Count(x => Enumerable.Range(0, bmp.Height).Any(y => curve(x, y)));
            }
        }

        /// <summary>
        /// With dropped set, the channel arrives through the drag-and-drop path; otherwise it
        /// arrives through AddChannel.
        /// </summary>
        static IView OpenTrendWithSine(out Form form, bool dropped = false)
        {
            IView view = OpenView("TrendGraph", new TestHost(), out form);
            if (dropped)
                Drop(view, "Sine");
            else
                view.AddChannel("Sine");
            // Steps of 1 000 000 ticks (100 ms) from 0 up to and including 100 000 000 give 101
            // advances, the last one at 10 s.
            for (long t = 0; t <= (long)TestHost.N * TestHost.Timebase; t += TimeSpan.TicksPerMillisecond * 100)
            {
                view.AdvanceTime(t, false);
                Application.DoEvents();
            }
            // About 400 ms more of message processing before the caller inspects or prints the
            // view.
            Pump(20);
            return view;
        }

        [Fact]
        public void TrendGraphScalesAndDrawsAddedChannel()
        {
            IView view = OpenTrendWithSine(out Form form);
            try
            {
                // One graph with one Y axis, scaled to the channel's range 1..5 plus a margin of 1 %.
                var graphs = (IList)Get(view, "Graphs");
                Assert.Equal(1, graphs.Count);
                object yAxis = ((IList)Get(graphs[0], "yAxises")).Cast<object>().Single();
                object scale = Get(yAxis, "ZoomedScale");
                // The data spans 1..5 (width 4); 1 % of 4 is 0.04 on each side, giving 0.96..5.04.
                Assert.Equal(0.96, (double)Get(scale, "X"), 6);
                Assert.Equal(5.04, (double)Get(scale, "Y"), 6);

                // The X axis shows the 40 s up to the last advance (10 s); the plot holds the sine's 10 periods:
                // coloured pixels over about a quarter of its width, from top to bottom.
                object xAxis = Get(view, "XAxis");
                // 100 000 000 ticks is the final 10 s advance.
                Assert.Equal(100000000, (long)Get(xAxis, "LastPosition"));
                // 400 000 000 ticks is 40 s, with a tolerance of ±1 000 000 ticks.
                Assert.InRange((long)Get(xAxis, "YTicks") - (long)Get(xAxis, "XTicks"), 399000000L, 401000000L);
                var content = (Control)Get(graphs[0], "content");
                using (var bmp = new Bitmap(content.Width, content.Height))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                        Call(content, "PrintContent", g);
                    var columns = new HashSet<int>();
                    int top = bmp.Height, bottom = -1;
                    for (int x = 0; x < bmp.Width; x++)
                        for (int y = 0; y < bmp.Height; y++)
                        {
                            Color c = bmp.GetPixel(x, y);
                            if (Math.Max(c.R, Math.Max(c.G, c.B)) - Math.Min(c.R, Math.Min(c.G, c.B)) < 80) continue;
                            columns.Add(x);
                            top = Math.Min(top, y);
                            bottom = Math.Max(bottom, y);
                        }
                    // 10 s of data in a 40 s window fills about a quarter of the width; 20 %
                    // either way is accepted.
                    double expected = content.Width / 4.0;
                    Assert.InRange(columns.Count, expected * 0.8, expected * 1.2);
                    // With only 1 % margins, the curve must reach into the top and bottom
                    // twentieths of the plot.
                    Assert.InRange(top, 0, bmp.Height / 20);
                    Assert.InRange(bottom, bmp.Height * 19 / 20, bmp.Height);
                }
                // When GMT_SHOT is set, an external "import" command writes a screenshot of the
                // root window to that path, and the test waits for it.
                if (Environment.GetEnvironmentVariable("GMT_SHOT") != null)
                    System.Diagnostics.Process.Start("import", "-window root " + Environment.GetEnvironmentVariable("GMT_SHOT")).WaitForExit();
            }
            finally
            {
                view.Dispose();
                form.Dispose();
            }
        }

        /// <summary>
        /// A live signal dropped from the client's signal tree (its channel id parser says: an analog signal) is
        /// taken by the live trend ("Recorder"), which draws its values: coloured pixels across a quarter of the plot.
        /// </summary>
        [Fact]
        public void TrendGraphTakesADroppedLiveSignalAndDrawsIt()
        {
            IView view = OpenTrendWithSine(out Form form, dropped: true);
            try
            {
                object graph = Assert.Single(((IList)Get(view, "Graphs")).Cast<object>());
                int width = ((Control)Get(graph, "content")).Width;
                // The accepted range, a fifth to a third of the width, brackets the expected
                // quarter.
                Assert.InRange(CurveColumns(graph, out int run), width / 5, width / 3);
            }
            finally
            {
                view.Dispose();
                form.Dispose();
            }
        }

        /// <summary>
        /// Two signals dragged from the HD signal tree onto the HD trend (the client's HD reader connected to the
        /// stand-in's HD server) get a graph each, and the HD trend draws their values from the HD server over
        /// most of its time axis (the server computes them for any time).
        /// </summary>
        [Fact]
        public void HdTrendDrawsDroppedHdSignals()
        {
            // Binding a listener to port 0 gets a free port from the system, which is read and
            // then released for the server to use.
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int hdPort = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (System.Diagnostics.Process server = StandInServer.Start(out int port, "/hdport:" + hdPort))
            using (IHdReader reader = HdClient.CreateReader(HdUserType.PdaClient))
            {
                IView view = null;
                Form form = null;
                try
                {
                    reader.UserLoginInfo.UserName = "admin";
                    reader.UserLoginInfo.Password = "";
                    HdConnectResult result;
                    // Connection is retried every 100 ms until the result is Ok or i reaches 50,
                    // about 5 s. The loop exits with the last result, which is then asserted.
                    for (int i = 0; (result = reader.ConnectEx("127.0.0.1", hdPort)) != HdConnectResult.Ok && i < 50; i++)
                        System.Threading.Thread.Sleep(100);
                    Assert.Equal(HdConnectResult.Ok, result);
                    view = OpenView("HdTrendGraph", new TestHost { Reader = reader }, out form);
                    // The signals come from the store named after this machine, and the first two
                    // are dropped, so that store must hold at least two signals.
                    List<HdReaderSignal> signals = reader.Stores.Find(s => s.Id.StoreName == Environment.MachineName).Signals;
                    Drop(view, signals[0].Id);
                    Drop(view, signals[1].Id);
                    // About 4 s of message processing, so both graphs can fetch and draw their
                    // data.
                    Pump(200);
                    var graphs = ((IList)Get(view, "Graphs")).Cast<object>().ToList();
                    Assert.Equal(2, graphs.Count);
                    int width = ((Control)Get(graphs[0], "content")).Width;
                    foreach (object graph in graphs)
                    {
                        // a curve over the values' times: no line runs across the plot
                        Assert.InRange(CurveColumns(graph, out int run), width * 3 / 4, width);
                        // Each graph has some curve pixels, but no row has a coloured stretch
                        // longer than a tenth of the width.
                        Assert.InRange(run, 1, width / 10);
                    }
                }
                finally
                {
                    view?.Dispose();
                    form?.Dispose();
                    // The server process is killed only if it is still running. The using blocks
                    // then dispose the reader and the process.
                    if (!server.HasExited)
                        server.Kill();
                }
            }
        }

        /// <summary>
        /// The properties dialog's page of the trend's graph (its node selected, as Properties… opens it): the signals grid's
        /// Color cell of the focused (selected) row shows the colour's text (#0000FF) beside its swatch, pixels unlike its
        /// background right of the swatch.
        /// </summary>
        [Fact]
        public void SignalsGridColorCellShowsItsText()
        {
            IView view = OpenTrendWithSine(out Form form);
            var properties = new qualelia.View.GraphMan.PropertiesForm();
            try
            {
                properties.LoadDatasource((qualelia.View.GraphMan.GraphManager)view, ((IList)Get(view, "Graphs"))[0]);
                properties.Show();
                Pump(10);
                // The grid is found by name anywhere in the form's control tree, and exactly one
                // match is required.
                var grid = (DataGridView)properties.Controls.Find("gridControl1", true).Single();
                // Column 1, row 0: the first signal's Color cell.
                Assert.Equal("#0000FF", grid[1, 0].FormattedValue);
                Rectangle cell = grid.GetCellDisplayRectangle(1, 0, false);
                using (var bmp = new Bitmap(grid.Width, grid.Height))
                {
                    grid.DrawToBitmap(bmp, new Rectangle(Point.Empty, grid.Size));
                    // The background colour is sampled 3 px inside the cell's top-right corner.
                    // The scan starts 25 px right of the cell's left edge and stops 3 px short of
                    // the other edges. More than 20 differing pixels count as text.
                    Color back = bmp.GetPixel(cell.Right - 3, cell.Y + 3);
                    int text = 0;
                    for (int x = cell.X + 25; x < cell.Right - 3; x++)
                        for (int y = cell.Y + 3; y < cell.Bottom - 3; y++)
                            if (bmp.GetPixel(x, y) != back) text++;
                    Assert.True(text > 20, "text pixels: " + text);
                }
            }
            finally
            {
                properties.Dispose();
                view.Dispose();
                form.Dispose();
            }
        }

        /// <summary>The properties dialog's legend page loads from the view itself, not from the preferences (it threw InvalidCastException).</summary>
        [Fact]
        public void PropertiesLegendPageLoadsFromTheView()
        {
            IView view = OpenTrendWithSine(out Form form);
            var properties = new qualelia.View.GraphMan.PropertiesForm();
            try
            {
                properties.LoadDatasource((qualelia.View.GraphMan.GraphManager)view, ((IList)Get(view, "Graphs"))[0]);
                // The first child of the dialog's first base node is taken as the legend node, and
                // the type of its preferences control is checked by name.
                var legend = (qualelia.View.GraphMan.Common.ViewPropertiesNode)((qualelia.View.GraphMan.Common.ViewPropertiesNode)properties.BaseNodes[0]).Nodes[0];
                Assert.Equal("LegendPropertiesCtrl", legend.PreferencesControl.GetType().Name);
            }
            finally
            {
                properties.Dispose();
                view.Dispose();
                form.Dispose();
            }
        }

        /// <summary>The Y axis maps its scale onto its pixels both ways, and zooming in and out walks its zoom stack.</summary>
        [Fact]
        public void YAxisMapsValuesToPixelsAndStacksZooms()
        {
            IView view = OpenTrendWithSine(out Form form);
            try
            {
                object graph = ((IList)Get(view, "Graphs"))[0];
                object yAxis = ((IList)Get(graph, "yAxises"))[0];
                int range = (int)Get(yAxis, "PixelRange");
                Assert.True(range > 100);
                // The scale's two ends map exactly onto PixelRange: the lower end at the larger
                // pixel, the upper end at pixel 0. Mapping 3.21 to a pixel and back returns it to
                // 9 decimal places.
                double p1 = (double)Call(yAxis, "ScaleToPixel", 0.96), p5 = (double)Call(yAxis, "ScaleToPixel", 5.04);
                Assert.Equal(range, Math.Abs(p1 - p5), 6);
                Assert.Equal(0, Math.Min(p1, p5), 6);
                Assert.True(p5 < p1, "larger values lie higher up");
                Assert.Equal(3.21, (double)Call(yAxis, "PixelToScale", (double)Call(yAxis, "ScaleToPixel", 3.21)), 9);

                // The fractions apply to the span 0.96..5.04 (4.08): 0.96 + 0.25·4.08 = 1.98 and
                // 0.96 + 0.75·4.08 = 4.02. The new top, 4.02, then maps to pixel 0.
                Call(yAxis, "ZoomIn", 0.25, 0.75);
                Assert.Equal(1, (int)Get(yAxis, "ZoomLevel"));
                object zoomed = Get(yAxis, "ZoomedScale");
                Assert.Equal(1.98, (double)Get(zoomed, "X"), 6);
                Assert.Equal(4.02, (double)Get(zoomed, "Y"), 6);
                Assert.Equal(0, (double)Call(yAxis, "ScaleToPixel", 4.02), 6);
                // Zooming out pops one level, back to level 0 and the original upper end, 5.04.
                Call(yAxis, "ZoomOut");
                Assert.Equal(0, (int)Get(yAxis, "ZoomLevel"));
                Assert.Equal(5.04, (double)Get(Get(yAxis, "ZoomedScale"), "Y"), 6);
            }
            finally
            {
                view.Dispose();
                form.Dispose();
            }
        }
    }
}
