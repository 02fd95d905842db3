/*
 * Tests the gauge and standard view plugins. The tests load the plugin assemblies from the test
 * folder, create views through a minimal host and drive them: they cover a layout save and load
 * with printing, the properties dialog, single property pages, and the DigiMeter's displayed
 * value. TestHost supplies one data provider whose channels all read the shared Samples array, so
 * a test sets what every channel shows by replacing that array. TreeHost adds the channel tree
 * that the property pages take. Modal dialogs are found and closed by a WinForms timer, which
 * ticks inside the message loop the dialog runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Dundas.Gauges.WinControl;
using qualelia.Client.Data;
using qualelia.Client.View;
using Xunit;

namespace View.Gauges.Tests
{
    /// <summary>The test's host: hands the views one data provider whose channels all read the same samples.</summary>
    class TestHost : IViewHost3, IDataProvider2
    {
        /// <summary>
        /// Tests replace the whole array. Each Read and GetDouble sees the array that is current at
        /// that call. It starts empty, so GetDouble returns 0 through LastOrDefault and a new
        /// iterator is at its end at once.
        /// </summary>
        public double[] Samples = new double[0];
        public ITimeSynchronizer TimeSynchronizer => null;
        public IDataProvider DataProvider => this;
        public ImageList GetChannelImageList() => new ImageList();
        public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
        public void Style(object control) { }
        public string HelpNamespace => string.Empty;
        /// <summary>
        /// Returns no tree; TreeHost supplies one for the property pages.
        /// </summary>
        public IChannelTree CreateChannelTree() => null;
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        public IChannelInfo[] AddReferences(string[] ids) => ids.Select(id => (IChannelInfo)new ChannelInfo(id, this)).ToArray();
        public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos) { infos = ids.Select(id => (IChannelInfo2)new ChannelInfo(id, this)).ToArray(); }
        public void RemoveReferences(string[] ids) { }
        public bool IsDigital(string id) => false;

        class ChannelInfo : IChannelInfo2, IChannelData
        {
            readonly TestHost host;
            public ChannelInfo(string id, TestHost host) { Id = id; this.host = host; }
            public string Id { get; }
            /// <summary>
            /// Returns no channel metadata; only the data interfaces are implemented.
            /// </summary>
            public IChannel Channel => null;
            public bool Valid { get => true; set { } }
            public IChannelData Data => this;
            public IChannelData CloneData() => this;
            public int ProviderId => 0;
            public int Timebase => 1;
            public long TimebaseL => 1;
            public TimeRange AvailableTimeRange => new TimeRange(0, long.MaxValue);
            /// <summary>
            /// Ignores the requested range. Each call returns a new iterator over the array current
            /// at that moment, with sample indexes serving as x positions.
            /// </summary>
            public IChannelDataIterator Read(ref TimeRange range) => new Iterator(host.Samples);
            public float GetFloat(long time) => (float)GetDouble(time);
            /// <summary>
            /// Returns the newest sample whatever time is asked: for Samples {1.5, 42.25} it gives
            /// 42.25, and for an empty array it gives 0.
            /// </summary>
            public double GetDouble(long time) => host.Samples.LastOrDefault();
            public long GetLong(long time) => (long)GetDouble(time);
        }

        class Iterator : IChannelDataIterator
        {
            readonly double[] samples;
            int i;
            public Iterator(double[] samples) { this.samples = samples; }
            public long Timebase => 1;
            /// <summary>
            /// The x position is the array index itself.
            /// </summary>
            public long CurrentX => i;
            public float CurrentValue => (float)samples[i];
            public float CurrentFloat => (float)samples[i];
            public double CurrentDouble => samples[i];
            public long CurrentLong => (long)samples[i];
            public bool CurrentBool => samples[i] != 0;
            /// <summary>
            /// Casts the position to int, so only positions within the array's range are
            /// meaningful.
            /// </summary>
            public void GotoX(long x) { i = (int)x; }
            public void NextX(long x) { i = (int)x; }
            public void Next() { i++; }
            public void NextPoint() { i++; }
            /// <summary>
            /// The end is reached once the index passes the last sample; for two samples that
            /// happens at i = 2.
            /// </summary>
            public bool IsEob() => i >= samples.Length;
        }
    }

    public class ViewPluginTests
    {
        /// <summary>
        /// The folder of the test assembly, where the plugin dlls are loaded from.
        /// </summary>
        static readonly string Dir = Path.GetDirectoryName(typeof(ViewPluginTests).Assembly.Location);

        /// <summary>What the client's ViewPluginManager does: load the dll, create the class its attribute names, create each view.</summary>
        [Theory]
        [InlineData("View.Gauges.dll", "GaugePanel")]
        [InlineData("View.Standard.dll", "DigiMeter,TextDigiMeter,WatchWindow")]
        public void LoaderFindsPluginByAttributeAndCreatesItsViews(string dll, string viewTypes)
        {
            Assembly asm = Assembly.LoadFrom(Path.Combine(Dir, dll));
            // Single throws unless the assembly carries exactly one plugin class attribute.
            var attr = (ViewPluginClassAttribute)asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            var plugin = (IViewPlugin)Activator.CreateInstance(attr.PluginType);
            plugin.SetHost(new TestHost());
            // Compares the view types in the order the plugin lists them, joined by commas.
            Assert.Equal(viewTypes, string.Join(",", plugin.GetViews().Select(v => v.Type)));
            // Each view is created and disposed in turn, and it must report the type it was
            // created for.
            foreach (ViewInfo info in plugin.GetViews())
                using (IView view = plugin.CreateView(info.Type))
                {
                    Assert.Equal(info.Type, view.ViewType);
                    Assert.NotNull(view.MainControl);
                }
        }

        /// <summary>A gauge saved with the layout is loaded back into a new view and drawn when the view prints.</summary>
        [Fact]
        public void GaugeViewDrawsTheGaugeOfItsSettings()
        {
            var plugin = (IViewPlugin)Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(Dir, "View.Gauges.dll"))
                .GetCustomAttribute<ViewPluginClassAttribute>().PluginType);
            var host = new TestHost();
            string layout;
            // The first view gets a gauge with one scale and one pointer, so that printing has
            // something to draw.
            using (IView first = ((IViewPlugin2)plugin).CreateView("GaugePanel", host))
            {
                var gc = (GaugeContainer)first.MainControl;
                var gauge = new CircularGauge();
                gauge.Scales.Add(new CircularScale());
                gauge.Pointers.Add(new CircularPointer());
                gc.CircularGauges.Add(gauge);
                var sb = new StringBuilder();
                // SaveToXml writes inside a View element, so the saved layout has a single root
                // that XmlDocument can parse and LoadFromXml can receive.
                using (var w = new XmlTextWriter(new StringWriter(sb)))
                {
                    w.WriteStartElement("View");
                    first.SaveToXml(w);
                    w.WriteEndElement();
                }
                layout = sb.ToString();
            }
            var doc = new XmlDocument();
            doc.LoadXml(layout);
            using (IView view = ((IViewPlugin2)plugin).CreateView("GaugePanel", host))
            {
                view.LoadFromXml(doc.DocumentElement);
                // A count of one shows that the gauge came back from the saved layout.
                Assert.Equal(1, ((GaugeContainer)view.MainControl).CircularGauges.Count);
                // The control is sized to match the print rectangle before Print is called.
                view.MainControl.Size = new Size(200, 200);
                using (var bmp = new Bitmap(200, 200))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        ((IPrintable)view).Print(g, new Rectangle(0, 0, 200, 200));
                    }
                    // Checks every second pixel in each direction, which is 100 × 100 = 10000
                    // points. More than 500 non-white points, over 5 %, counts as a drawn gauge.
                    int drawn = 0;
                    for (int x = 0; x < 200; x += 2)
                        for (int y = 0; y < 200; y += 2)
                            if (bmp.GetPixel(x, y).ToArgb() != Color.White.ToArgb()) drawn++;
                    Assert.True(drawn > 500, "gauge pixels drawn: " + drawn);
                }
            }
        }

        /// <summary>The gauge panel's properties dialog (shown when the view is added) opens and fills its add list.</summary>
        [Fact]
        public void GaugePanelPropertiesDialogOpens()
        {
            var plugin = (IViewPlugin)Activator.CreateInstance(Assembly.LoadFrom(Path.Combine(Dir, "View.Gauges.dll"))
                .GetCustomAttribute<ViewPluginClassAttribute>().PluginType);
            using (IView view = ((IViewPlugin2)plugin).CreateView("GaugePanel", new TestHost()))
            {
                Form shown = null;
                // ShowProperties blocks in the dialog's modal loop, so this timer ticks inside
                // that loop every 200 ms until the form appears. Closing the form lets
                // ShowProperties return.
                var timer = new Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "GaugePropertiesForm");
                    if (shown != null) { timer.Stop(); shown.Close(); }
                };
                timer.Start();
                ((IViewWithProperties)view).ShowProperties(null);
                // Disposed after the modal call returns, so the timer cannot tick during later
                // tests.
                timer.Dispose();
                Assert.NotNull(shown);
            }
        }

        /// <summary>A readout with its own LED dim colour, shown on the readout page of the properties dialog, keeps that colour.</summary>
        [Fact]
        public void ReadoutPageKeepsTheLedDimColor()
        {
            Type type = Assembly.LoadFrom(Path.Combine(Dir, "View.Gauges.dll")).GetType("qualelia.Views.Gauges.NumIndsControl");
            // An alpha of 80 gives a colour that differs from the default, so any reset would show
            // in the assertion.
            var readout = new NumericIndicator { LedDimColor = Color.FromArgb(80, Color.Red) };
            using (var page = (Control)Activator.CreateInstance(type, new TreeHost()))
            {
                // Setting NamedElement loads the readout into the page; the assertion checks that
                // this left the readout's colour as it was.
                type.GetProperty("NamedElement").SetValue(page, readout);
                Assert.Equal(Color.FromArgb(80, Color.Red), readout.LedDimColor);
            }
        }

        /// <summary>A gauge's marker pointer switched to a needle on the pointer page keeps its visible cap.</summary>
        [Fact]
        public void PointerSwitchedToNeedleKeepsItsCap()
        {
            var gauge = new CircularGauge();
            var pointer = new CircularPointer { Type = CircularPointerType.Marker };
            gauge.Pointers.Add(pointer);
            using (var page = new qualelia.Views.Gauges.PointersControl(new TreeHost()))
            {
                page.NamedElement = pointer;
                ((ComboBox)page.Controls.Find("comboType", true)[0]).SelectedIndex = 0;
                Assert.True(pointer.CapVisible);
            }
        }

        /// <summary>After one scale was made logarithmic on the scale page, a linear scale from 0 shown next keeps its minimum when its width changes.</summary>
        [Fact]
        public void LinearScaleKeepsItsMinimumAfterALogarithmicOne()
        {
            var gauge = new CircularGauge();
            var first = new CircularScale { Name = "First" };
            var second = new CircularScale { Name = "Second" };
            gauge.Scales.Add(first);
            gauge.Scales.Add(second);
            using (var page = new qualelia.Views.Gauges.ScalesControl())
            {
                // The scale page first shows First and checks its logarithmic box, then shows
                // Second. Raising Second's width by one makes the page act on that scale, and its
                // Minimum must still be 0.
                page.NamedElement = first;
                ((CheckBox)page.Controls.Find("checkRangeLog", true)[0]).Checked = true;
                page.NamedElement = second;
                ((NumericUpDown)page.Controls.Find("udWidth", true)[0]).Value += 1;
                Assert.Equal(0, second.Minimum);
            }
        }

        /// <summary>The test's host with a channel tree, as the properties pages take one.</summary>
        class TreeHost : TestHost, IViewHost2
        {
            /// <summary>
            /// The new modifier hides the base method rather than overriding it, so a call through
            /// a TestHost-typed reference still returns null.
            /// </summary>
            public new IChannelTree CreateChannelTree() => new Tree();

            class Tree : IChannelTree
            {
                /// <summary>
                /// A bare control stands in as the tree's visible part.
                /// </summary>
                public Control Control { get; } = new Control();
                public ChannelTreeFilter Filter { get; set; }
                public string SelectedChannel { get; set; }
                public bool MultiSelect { get; set; }
                public bool AllowDrag { get; set; }
                /// <summary>
                /// Reports that no channels are selected.
                /// </summary>
                public string[] GetSelectedChannels() => new string[0];
                public void SelectChannels(string[] channels) { }
                public string AddSpecialNode(string text, Image image) => text;
                /// <summary>
                /// The events accept and drop their handlers, so pages can subscribe to them but
                /// none is ever raised.
                /// </summary>
                public event ChannelNodeEventHandler AfterSelect { add { } remove { } }
                public event EventHandler AfterSelectionChanged { add { } remove { } }
                public event ChannelNodeEventHandler DoubleClick { add { } remove { } }
            }
        }

        /// <summary>The DigiMeter shows the last value of the span the host hands it.</summary>
        [Fact]
        public void DigiMeterShowsTheValueTheHostHandsIt()
        {
            var plugin = (IViewPlugin2)Activator.CreateInstance(typeof(qualelia.View.Standard.StandardViewsPlugin));
            var host = new TestHost();
            using (IView view = plugin.CreateView("DigiMeter", host))
            {
                // The first advance comes while Samples is still empty. The samples are set only
                // before the second advance, so the indicator must show 42.25, the last sample of
                // that span, and not 1.5.
                view.AddChannel("[1:0]");
                var advancing = (IMultiSourceView)view;
                advancing.AdvanceTime(new[] { new AdvanceInfo(1000, false) });
                host.Samples = new[] { 1.5, 42.25 };
                advancing.AdvanceTime(new[] { new AdvanceInfo(2000, false) });
                var shown = view.MainControl.Controls.OfType<GaugeContainer>().First().NumericIndicators[0];
                Assert.Equal(42.25, shown.Value);
            }
        }
    }
}
