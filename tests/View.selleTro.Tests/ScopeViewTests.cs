using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View;
using Xunit;

namespace View.selleTro.Tests
{
    /// <summary>
    /// The test's host: one data provider whose channels all read the samples set here, one sample
    /// per millisecond (10000 ticks); sample time and system time are the same.
    /// </summary>
    class TestHost : IViewHost3, IDataProvider2, IChannelIdParser, ITimeSynchronizer
    {
        public const long Timebase = 10000;
        public double[] Samples = new double[0];
        public ITimeSynchronizer TimeSynchronizer => this;
        public IDataProvider DataProvider => this;
        public ImageList GetChannelImageList() => new ImageList();
        public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
        public void Style(object control) { }
        public string HelpNamespace => string.Empty;
        public IChannelTree CreateChannelTree() => null;
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        public IChannelInfo[] AddReferences(string[] ids) => ids.Select(id => (IChannelInfo)new ChannelInfo(id, this)).ToArray();
        public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos) { infos = ids.Select(id => (IChannelInfo2)new ChannelInfo(id, this)).ToArray(); }
        public void RemoveReferences(string[] ids) { }
        public bool IsDigital(string id) => false;

        public ChannelType GetChannelType(string id) => ChannelType.Analog;
        public string GetDisplayName(string id) => id;
        public int GetChannelDimension(string id) => 1;
        public Image GetImage(string id) => null;

        public TimeRange SystemToSample(TimeRange range) => range;
        public long SystemToSample(long time) => time;
        public TimeRange SampleToSystem(TimeRange range) => range;
        public long SampleToSystem(long time) => time;

        class ChannelInfo : IChannelInfo2, IChannelData
        {
            readonly TestHost host;
            public ChannelInfo(string id, TestHost host) { Id = id; this.host = host; }
            public string Id { get; }
            public IChannel Channel => null;
            public bool Valid { get => true; set { } }
            public IChannelData Data => this;
            public IChannelData CloneData() => this;
            public int ProviderId => 0;
            public int Timebase => (int)TestHost.Timebase;
            public long TimebaseL => TestHost.Timebase;
            public TimeRange AvailableTimeRange => new TimeRange(0, host.Samples.Length * TestHost.Timebase);
            public IChannelDataIterator Read(ref TimeRange range)
            {
                long end = Math.Min(range.End, host.Samples.Length * TestHost.Timebase);
                return new Iterator(host.Samples, range.Start / TestHost.Timebase, end / TestHost.Timebase);
            }
            public float GetFloat(long time) => (float)GetDouble(time);
            public double GetDouble(long time) => host.Samples[Math.Min(host.Samples.Length - 1, (int)(time / TestHost.Timebase))];
            public long GetLong(long time) => (long)GetDouble(time);
        }

        /// <summary>Reads samples [i, end) and stands at end afterwards.</summary>
        class Iterator : IChannelDataIterator
        {
            readonly double[] samples;
            readonly long end;
            long i;
            public Iterator(double[] samples, long start, long end) { this.samples = samples; i = start; this.end = end; }
            public long Timebase => TestHost.Timebase;
            public long CurrentX => i * TestHost.Timebase;
            public float CurrentValue => (float)samples[i];
            public float CurrentFloat => (float)samples[i];
            public double CurrentDouble => samples[i];
            public long CurrentLong => (long)samples[i];
            public bool CurrentBool => samples[i] != 0;
            public void GotoX(long x) { i = x / TestHost.Timebase; }
            public void NextX(long x) { i = x / TestHost.Timebase; }
            public void Next() { i++; }
            public void NextPoint() { i++; }
            public bool IsEob() => i >= end;
        }
    }

    public class ScopeViewTests
    {
        static readonly string Dir = Path.GetDirectoryName(typeof(ScopeViewTests).Assembly.Location);

        static IViewPlugin2 LoadPlugin()
        {
            Assembly asm = Assembly.LoadFrom(Path.Combine(Dir, "View.selleTro.dll"));
            var attr = (ViewPluginClassAttribute)asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            return (IViewPlugin2)Activator.CreateInstance(attr.PluginType);
        }

        /// <summary>Samples of a square wave around 0 with the given period, in samples (ms).</summary>
        static double[] Wave(int count, int period, double low, double high)
            => Enumerable.Range(0, count).Select(i => i % period < period / 2 ? low : high).ToArray();

        /// <summary>Prints the view and counts the blue pixels of the first curve (colour 0x5555FF).</summary>
        static int CurvePixels(IView view)
        {
            // Laid out as after a resize (the view does it on a timer). It is not shown: on screen the
            // curves are drawn through gdi32, which Mono does not have.
            view.MainControl.Size = new Size(400, 300);
            view.GetType().GetMethod("DoLayout").Invoke(view, null);
            return Count(view);
        }

        static int Count(IView view)
        {
            // The chart and axes of the view (ScopeView.Manager), printed the way ScopeView.Print does.
            object manager = view.GetType().GetProperty("Manager").GetValue(view);
            PropertyInfo usePrint = manager.GetType().GetProperty("UsePrintResources");
            var size = ((Control)manager).Size;
            using (var bmp = new Bitmap(size.Width, size.Height))
            {
                usePrint.SetValue(manager, true);
                using (Graphics g = Graphics.FromImage(bmp))
                    ((qualelia.View.Utility.CustomPrintControl)manager).Print(g, new Rectangle(Point.Empty, size));
                usePrint.SetValue(manager, false);
                int n = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        if (c.B - c.R > 80 && c.B - c.G > 80) n++;
                    }
                return n;
            }
        }

        /// <summary>What the client's ViewPluginManager does: load the dll, create the class its attribute names, create its view.</summary>
        [Fact]
        public void LoaderFindsPluginByAttributeAndCreatesTheScopeView()
        {
            IViewPlugin2 plugin = LoadPlugin();
            plugin.SetHost(new TestHost());
            ViewInfo info = plugin.GetViews().Single();
            Assert.Equal("ScopeView", info.Type);
            using (IView view = plugin.CreateView(info.Type))
            {
                Assert.Equal("ScopeView", view.ViewType);
                Assert.NotNull(view.MainControl);
            }
        }

        /// <summary>The curve of a channel added to the view shows the samples the host hands it.</summary>
        [Fact]
        public void ViewShowsTheSamplesTheHostHandsIt()
        {
            var host = new TestHost { Samples = Wave(3000, 200, -5, 5) };
            using (IView view = LoadPlugin().CreateView("ScopeView", host))
            {
                view.AddChannel("[0:0]");
                var channels = new System.Collections.Generic.List<string>();
                view.GetChannels(channels);
                Assert.Equal(new[] { "[0:0]" }, channels);
                for (long ms = 1000; ms <= 3000; ms += 500)
                    ((IMultiSourceView)view).AdvanceTime(new[] { new AdvanceInfo(ms * TestHost.Timebase, false) });
                int n = CurvePixels(view);
                Assert.True(n > 300, "curve pixels " + n);
            }
        }

        /// <summary>
        /// On screen the chart draws the curve through gdi32 on the HDC of its Graphics (under Mono the stand-in
        /// stubs/gdi32, mapped by qualelia.View.Utility.dll.config): painted as the window paints it, the chart
        /// shows the curve of the samples the host hands it.
        /// </summary>
        [Fact]
        public void ChartPaintsTheCurveOnScreen()
        {
            var host = new TestHost { Samples = Wave(3000, 200, -5, 5) };
            using (IView view = LoadPlugin().CreateView("ScopeView", host))
            {
                view.AddChannel("[0:0]");
                for (long ms = 1000; ms <= 3000; ms += 500)
                    ((IMultiSourceView)view).AdvanceTime(new[] { new AdvanceInfo(ms * TestHost.Timebase, false) });
                view.MainControl.Size = new Size(400, 300);
                view.GetType().GetMethod("DoLayout").Invoke(view, null);
                object manager = view.GetType().GetProperty("Manager").GetValue(view);
                var chart = (Control)manager.GetType().GetProperty("Chart").GetValue(manager);
                int n = 0;
                using (var bmp = new Bitmap(chart.Width, chart.Height))
                {
                    chart.DrawToBitmap(bmp, new Rectangle(Point.Empty, chart.Size));
                    for (int x = 0; x < bmp.Width; x++)
                        for (int y = 0; y < bmp.Height; y++)
                        {
                            Color c = bmp.GetPixel(x, y);
                            if (c.B - c.R > 80 && c.B - c.G > 80) n++;
                        }
                }
                Assert.True(n > 300, "curve pixels " + n);
            }
        }

        /// <summary>
        /// In normal mode the view redraws only when the trigger fires: samples that stay below the
        /// level (0, rising) show nothing, the first rising crossing brings them on the chart.
        /// </summary>
        [Fact]
        public void TriggerFiresOnALevelCrossing()
        {
            var host = new TestHost { Samples = Enumerable.Repeat(-5.0, 3000).ToArray() };
            using (IView view = LoadPlugin().CreateView("ScopeView", host))
            {
                view.AddChannel("[0:0]");
                var scope = (IMultiSourceView)view;
                for (long ms = 1000; ms <= 2000; ms += 500)
                    scope.AdvanceTime(new[] { new AdvanceInfo(ms * TestHost.Timebase, false) });
                // Only the value axis, drawn in the curve's colour, shows so far.
                int before = CurvePixels(view);

                for (int i = 2200; i < 3000; i++)
                    host.Samples[i] = 5;
                scope.AdvanceTime(new[] { new AdvanceInfo(2500 * TestHost.Timebase, false) });
                scope.AdvanceTime(new[] { new AdvanceInfo(3000 * TestHost.Timebase, false) });
                int after = CurvePixels(view);
                Assert.True(after > before + 200, "curve pixels before " + before + ", after the crossing " + after);
            }
        }

        /// <summary>Loads the view's own layout again with the given range of its value axis, as a saved layout brings it.</summary>
        static void LoadValueAxisRange(IView view, string min, string max)
        {
            var text = new StringWriter();
            using (var xml = new System.Xml.XmlTextWriter(text))
            {
                xml.WriteStartElement("View");
                view.SaveToXml(xml);
                xml.WriteEndElement();
            }
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(text.ToString());
            doc.SelectSingleNode("//AxisValueSettings/min").InnerText = min;
            doc.SelectSingleNode("//AxisValueSettings/max").InnerText = max;
            view.LoadFromXml(doc.DocumentElement);
        }

        /// <summary>
        /// A layout whose value axis shows large values zoomed into a tiny range (1e12 to 1e12 + 0.0001, its
        /// tick step below the values' resolution) lays out: the view does not hang.
        /// </summary>
        [Fact]
        public void ValueAxisZoomedIntoLargeValuesLaysOut()
        {
            Exception error = null;
            var run = new System.Threading.Thread(() =>
            {
                try
                {
                    using (IView view = LoadPlugin().CreateView("ScopeView", new TestHost()))
                    {
                        view.AddChannel("[0:0]");
                        LoadValueAxisRange(view, "1000000000000", "1000000000000.0001");
                        CurvePixels(view);
                    }
                }
                catch (Exception ex) { error = ex; }
            });
            run.Start();
            bool done = run.Join(10000);
            if (!done) run.Abort();
            Assert.True(done, "the layout still runs after 10 s");
            Assert.Null(error);
        }

        /// <summary>
        /// A value axis zoomed into -0.000001 to 0.000001: a signal stepping between 0.0000005 and -100, far below
        /// the range, is drawn from its level in the chart down to the bottom edge, not up to the top edge.
        /// </summary>
        [Fact]
        public void ValueFarBelowAZoomedAxisIsDrawnBelow()
        {
            var host = new TestHost { Samples = Wave(3000, 200, -100, 0.0000005) };
            using (IView view = LoadPlugin().CreateView("ScopeView", host))
            {
                view.AddChannel("[0:0]");
                LoadValueAxisRange(view, "-0.000001", "0.000001");
                for (long ms = 1000; ms <= 3000; ms += 500)
                    ((IMultiSourceView)view).AdvanceTime(new[] { new AdvanceInfo(ms * TestHost.Timebase, false) });
                view.MainControl.Size = new Size(400, 300);
                view.GetType().GetMethod("DoLayout").Invoke(view, null);
                object manager = view.GetType().GetProperty("Manager").GetValue(view);
                var chart = (Control)manager.GetType().GetProperty("Chart").GetValue(manager);
                int top = 0, bottom = 0;
                using (var bmp = new Bitmap(chart.Width, chart.Height))
                {
                    chart.DrawToBitmap(bmp, new Rectangle(Point.Empty, chart.Size));
                    for (int x = 0; x < bmp.Width; x++)
                        for (int y = 0; y < bmp.Height; y++)
                        {
                            Color c = bmp.GetPixel(x, y);
                            if (c.B - c.R > 80 && c.B - c.G > 80)
                            {
                                if (y < 10) top++;
                                else if (y >= bmp.Height - 10) bottom++;
                            }
                        }
                }
                Assert.True(top == 0 && bottom > 50, "curve pixels at the top edge " + top + ", at the bottom edge " + bottom);
            }
        }

        /// <summary>Whether the control lies whole in the client area of each of its parents up to the given one.</summary>
        static bool ShownWhole(Control c, Control top)
        {
            var r = new Rectangle(Point.Empty, c.Size);
            for (; c != top; c = c.Parent)
            {
                r.Offset(c.Location);
                if (!c.Parent.ClientRectangle.Contains(r)) return false;
            }
            return true;
        }

        /// <summary>
        /// The view's Properties dialog: the Signals page lists the view's two curves in rows that show, its Filled
        /// cells check boxes (the page's check edit, the curves bound after the columns were made), and
        /// the Base axis and Value axes pages show every box at its width, the value editor's boxes too; the
        /// Value axes page shows the axis' range (-10 to 10), not the empty editor's.
        /// </summary>
        [Fact]
        public void PropertyPagesShowTheCurvesAndEveryBoxWhole()
        {
            using (IView view = LoadPlugin().CreateView("ScopeView", new TestHost()))
            {
                view.AddChannel("[0:0]");
                view.AddChannel("[0:1]");
                view.MainControl.Size = new Size(400, 300);
                view.GetType().GetMethod("DoLayout").Invoke(view, null);
                var seen = new System.Collections.Generic.List<string>();
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    Application.Idle -= idle;
                    Form form = Application.OpenForms.OfType<qualelia.View.Utility.ViewPropertiesForm>().Single();
                    TreeView tree = form.Controls.OfType<TreeView>().Single();
                    foreach (TreeNode tn in tree.Nodes[0].Nodes.Cast<TreeNode>().Take(3))
                    {
                        tree.SelectedNode = tn;
                        Application.DoEvents();
                        Control page = ((IViewPreferencesNode)tn.Tag).PreferencesControl;
                        var grid = page.Controls.OfType<DevExpress.XtraGrid.GridControl>().SingleOrDefault();
                        if (grid != null)
                            seen.Add(tn.Text + ": " + ((DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView).IsRowVisible(1) + " " + grid[grid.Columns["colFilled"].Index, 0].GetType().Name);
                        var boxes = new System.Collections.Generic.List<Control>();
                        void Walk(Control c) { foreach (Control k in c.Controls) { if (k is ComboBox || k is NumericUpDown || k is TextBox) boxes.Add(k); else Walk(k); } }
                        Walk(page);
                        if (grid == null)
                            seen.Add(tn.Text + ": " + boxes.Count + " boxes, " + boxes.Count(b => b.Width >= 120 && ShownWhole(b, page.Parent)) + " whole");
                        if (tn.Text == "Value axes")
                            seen.Add("Min " + boxes.OfType<NumericUpDown>().First().Value);
                    }
                    form.Close();
                };
                Application.Idle += idle;
                ((IViewWithProperties)view).ShowProperties(null);
                Assert.Equal(new[] { "Signals: Visible DataGridViewCheckBoxCell", "Base axis: 8 boxes, 8 whole", "Value axes: 6 boxes, 6 whole", "Min -10" }, seen);
            }
        }

        /// <summary>
        /// Opens the editor of the Signals page's Color cell of a view with one curve, edits it, closes it and
        /// tells the cell's value and text.
        /// </summary>
        static string EditColorCell(Action<DevExpress.XtraEditors.ComboBoxEdit> edit)
        {
            using (IView view = LoadPlugin().CreateView("ScopeView", new TestHost()))
            {
                view.AddChannel("[0:0]");
                string seen = null;
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    Application.Idle -= idle;
                    Form form = Application.OpenForms.OfType<qualelia.View.Utility.ViewPropertiesForm>().Single();
                    TreeView tree = form.Controls.OfType<TreeView>().Single();
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    Application.DoEvents();
                    var grid = ((IViewPreferencesNode)tree.SelectedNode.Tag).PreferencesControl.Controls.OfType<DevExpress.XtraGrid.GridControl>().Single();
                    var gv = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
                    gv.FocusedColumn = gv.Columns.ColumnByFieldName("ColorIndex");
                    try
                    {
                        gv.ShowEditor();
                        edit((DevExpress.XtraEditors.ComboBoxEdit)gv.ActiveEditor);
                        gv.CloseEditor();
                        seen = gv.GetRowCellValue(0, gv.FocusedColumn) + " " + gv.GetRowCellDisplayText(0, gv.FocusedColumn);
                    }
                    catch (Exception ex) { seen = ex.Message; }
                    form.Close();
                };
                Application.Idle += idle;
                ((IViewWithProperties)view).ShowProperties(null);
                return seen;
            }
        }

        /// <summary>
        /// The Signals page's Color cell: the colour picked in its drop-down becomes the curve's colour index,
        /// and the cell shows that colour.
        /// </summary>
        [Fact]
        public void SignalsPageColorCellSetsTheCurvesColorIndex()
        {
            Assert.Equal("2 #55FF55", EditColorCell(edit => edit.SelectedIndex = 2));
        }

        /// <summary>A colour code typed into the Color cell names none of its colours: the cell keeps the curve's colour (0, #5555FF).</summary>
        [Fact]
        public void ColorCellKeepsTheColourWhenTypedTextNamesNone()
        {
            Assert.Equal("0 #5555FF", EditColorCell(edit => edit.Controls.OfType<TextBox>().Single().Text = "#FF00FF"));
        }
    }
}
