using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.FFT;
using Xunit;

namespace View.FFT.Tests
{
    /// <summary>The test's host: channel "S", a sine of <see cref="Frequency"/> Hz sampled at 1 kHz for <see cref="N"/> samples.</summary>
    class TestHost : IViewHost3, IDataProvider2, IChannelIdParser, ITimeSynchronizer, IViewContainer
    {
        public const int N = 4096, Timebase = 10000; // 100 ns ticks per sample: 1 kHz
        public const double Frequency = 125;
        public static double S(long i) => 3 * Math.Sin(2 * Math.PI * Frequency * i / 1000.0);

        public ITimeSynchronizer TimeSynchronizer => this;
        static readonly long Start = new DateTime(2024, 1, 1).Ticks; // sample time 0 in system time
        public TimeRange SystemToSample(TimeRange range) => new TimeRange(range.Begin - Start, range.End - Start);
        public long SystemToSample(long time) => time - Start;
        public TimeRange SampleToSystem(TimeRange range) => new TimeRange(range.Begin + Start, range.End + Start);
        public long SampleToSystem(long time) => time + Start;
        public IDataProvider DataProvider => this;
        public ImageList GetChannelImageList() => new ImageList();
        public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
        public void Style(object control) { }
        public string HelpNamespace => string.Empty;
        public IChannelTree CreateChannelTree() => new EmptyChannelTree();
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        // the client's view container: the views of the layout by guid
        public readonly System.Collections.Generic.List<ContainedView> Views = new System.Collections.Generic.List<ContainedView>();
        public System.Collections.Generic.List<ContainedView> GetContainedViews(string viewType = null) => Views.Where(v => viewType == null || v.View.ViewType == viewType).ToList();
        public ContainedView GetContainedView(Guid viewGuid) => Views.FirstOrDefault(v => v.Guid == viewGuid);
        public Image GetContainedImage(string viewType) => null;
        public ContainedView GetActiveView() => Views.FirstOrDefault();
        public void SetActiveView(ContainedView target) { }

        /// <summary>Loads a plug-in as the client's ViewPluginManager does: the class named by its ViewPluginClass attribute.</summary>
        public IViewPlugin LoadPlugin(string dllName)
        {
            string dir = Path.GetDirectoryName(typeof(TestHost).Assembly.Location);
            Assembly asm = Assembly.LoadFrom(Path.Combine(dir, dllName));
            var attr = (ViewPluginClassAttribute)asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            var plugin = (IViewPlugin)Activator.CreateInstance(attr.PluginType);
            plugin.SetHost(this);
            return plugin;
        }

        public ChannelType GetChannelType(string id) => id == "S" ? ChannelType.Analog : ChannelType.Unknown;
        public string GetDisplayName(string id) => id;
        public int GetChannelDimension(string id) => 1;
        public Image GetImage(string id) => null;

        public IChannelInfo[] AddReferences(string[] ids) => ids.Select(id => id == "S" ? (IChannelInfo)new Signal(id) : null).ToArray();
        public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos) { infos = ids.Select(id => id == "S" ? new Signal(id) : null).ToArray(); }
        public void RemoveReferences(string[] ids) { }
        public bool IsDigital(string id) => false;

        class Signal : IChannelInfo2, IChannelData, IChannel
        {
            public Signal(string id) { Id = id; }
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
            public string Unit => "V";
            public bool Digital => false;
            public bool IsText => false;
            public int ImageIndex => 0;
            public string Comment1 => "";
            public string Comment2 => "";
            public int DataType => 0;
            public TimeRange AvailableTimeRange => new TimeRange(0, (long)N * Timebase);
            public IChannelDataIterator Read(ref TimeRange range)
            {
                range = new TimeRange(Math.Max(0, range.Begin), Math.Min((long)N * Timebase, range.End));
                return new Iterator((range.Begin + Timebase - 1) / Timebase, range.End);
            }
            public float GetFloat(long time) => (float)GetDouble(time);
            public double GetDouble(long time) => S(Math.Min(N - 1, time / Timebase));
            public long GetLong(long time) => (long)GetDouble(time);
        }

        /// <summary>Samples from index i up to the end time (exclusive).</summary>
        class Iterator : IChannelDataIterator
        {
            readonly long end;
            long i;
            public Iterator(long first, long end) { i = first; this.end = end; }
            public long Timebase => TestHost.Timebase;
            public long CurrentX => i * TestHost.Timebase;
            public float CurrentValue => (float)S(i);
            public float CurrentFloat => (float)S(i);
            public double CurrentDouble => S(i);
            public long CurrentLong => (long)S(i);
            public bool CurrentBool => S(i) != 0;
            public void GotoX(long x) { i = x / TestHost.Timebase; }
            public void NextX(long x) => GotoX(x);
            public void Next() { i++; }
            public void NextPoint() { i++; }
            public bool IsEob() => CurrentX >= end;
        }
    }

    public class FFTViewTests
    {
        /// <summary>
        /// The FFT view created through its plug-in class, holding channel "S"; the view's charts draw on
        /// screen through gdi32, which Mono lacks, so its form is not shown: the view only gets its window
        /// handle, which its timers and the calculator's results need.
        /// </summary>
        static IView CreateFFTView(TestHost host, out Form form)
        {
            IViewPlugin plugin = host.LoadPlugin("View.FFT.dll");
            Assert.Contains(plugin.GetViews(), v => v.Type == "FFTView");
            IView view = plugin.CreateView("FFTView");
            form = new Form { ClientSize = new Size(600, 400) };
            view.MainControl.Dock = DockStyle.Fill;
            form.Controls.Add(view.MainControl);
            Assert.NotEqual(IntPtr.Zero, ((Control)view).Handle);
            view.AddChannel("S");
            return view;
        }

        /// <summary>Advances the view over the data (100 ms steps) until its first spectrum reaches the observers.</summary>
        static void AdvanceUntil(IView view, Func<bool> done)
        {
            for (long t = 0; t <= (long)TestHost.N * TestHost.Timebase && !done(); t += TimeSpan.TicksPerMillisecond * 100)
            {
                view.AdvanceTime(t, false);
                for (int i = 0; i < 5; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            }
            for (int i = 0; i < 100 && !done(); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        /// <summary>
        /// The view, given the sine channel and advanced over its data, calculates spectra and hands them
        /// to its observers (IObservedFFT): the spectrum peaks at the sine's frequency with its amplitude.
        /// </summary>
        [Fact]
        public void SpectrumOfASinePeaksAtItsFrequency()
        {
            var host = new TestHost();
            IView view = CreateFFTView(host, out Form form);
            var results = new System.Collections.Generic.List<ObserverData>();
            var observed = (IObservedFFT)view;
            observed.NewResult += results.Add;
            Assert.Equal(new[] { "S" }, observed.SpectrumIds);

            AdvanceUntil(view, () => results.Count > 0);

            // 1024 samples a spectrum at 1 kHz: lines 0.98 Hz apart; the highest one is the sine's.
            Assert.NotEmpty(results);
            ObserverData r = results[results.Count - 1];
            Assert.Equal("S", r.spectrumId);
            Assert.Equal(1000.0 / 1024, r.delta, 9);
            int peak = Array.IndexOf(r.binValues, r.binValues.Max());
            Assert.InRange(peak * r.delta, TestHost.Frequency - r.delta, TestHost.Frequency + r.delta);
            Assert.InRange(r.binValues[peak], 2.0, 3.5); // about the sine's amplitude, 3
            view.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// The sine channel dragged from the client's signal tree (a ChannelDragObject, Copy, as the tree
        /// hands it over) and dropped on the view becomes its curve, whose spectrum reaches the observers.
        /// </summary>
        [Fact]
        public void SignalDroppedFromTheTreeIsCalculated()
        {
            var host = new TestHost();
            IView view = host.LoadPlugin("View.FFT.dll").CreateView("FFTView");
            var form = new Form { ClientSize = new Size(600, 400) };
            view.MainControl.Dock = DockStyle.Fill;
            form.Controls.Add(view.MainControl);
            Assert.NotEqual(IntPtr.Zero, ((Control)view).Handle);
            var data = new DataObject(new ChannelDragObject(new[] { "S" }));
            foreach (string handler in new[] { "OnDragEnter", "OnDragDrop" })
                typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(view, new object[] { new DragEventArgs(data, 0, 100, 100, DragDropEffects.Copy, DragDropEffects.None) });
            var results = new System.Collections.Generic.List<ObserverData>();
            var observed = (IObservedFFT)view;
            observed.NewResult += results.Add;
            Assert.Equal(new[] { "S" }, observed.SpectrumIds);

            AdvanceUntil(view, () => results.Count > 0);
            Assert.NotEmpty(results);
            Assert.True(results[results.Count - 1].binValues.Max() > 2.0);
            view.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// Right-click → Properties… opens the view's properties dialog at its General page, which shows the view's
        /// layout (a single spectrum, 2D); Contour there and OK make the view a contour plot.
        /// </summary>
        [Fact]
        public void PropertiesGeneralPageShowsAndSetsTheLayout()
        {
            var view = (FFTView)CreateFFTView(new TestHost(), out Form form);
            bool shown2D = false;
            Exception error = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dlg = Application.OpenForms.OfType<qualelia.View.Utility.ViewPropertiesForm>().FirstOrDefault();
                if (dlg == null) return;
                timer.Stop();
                try
                {
                    shown2D = ((RadioButton)dlg.Controls.Find("radio2D", true).Single()).Checked;
                    ((RadioButton)dlg.Controls.Find("radioContour", true).Single()).Checked = true;
                    dlg.AcceptButton.PerformClick();
                }
                catch (Exception ex) { error = ex; dlg.Close(); }
            };
            timer.Start();
            view.OnShowProperties(null, EventArgs.Empty);
            timer.Dispose();
            Assert.Null(error);
            Assert.True(shown2D);
            Assert.Equal(LayoutMode.Contour, view.Manager.LayoutManager.LayoutMode);
            view.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// The view's only curve, hidden from its legend, stays shown: the view always shows one
        /// curve, and a hidden sole curve could never be shown again.
        /// </summary>
        [Fact]
        public void SoleCurveStaysShownWhenHidden()
        {
            var view = (FFTView)CreateFFTView(new TestHost(), out Form form);
            AcManager acManager = view.Manager.AcManager;
            Curve curve = acManager.Curves.Single();
            acManager.HideOrVisualizeCurve(curve);
            Assert.False(curve.Hidden);
            view.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// Markers → Center current, with the interactive marker off, turns the marker on before it
        /// centres it, so the centred marker is shown.
        /// </summary>
        [Fact]
        public void CenterCurrentTurnsTheInteractiveMarkerOn()
        {
            var view = (FFTView)CreateFFTView(new TestHost(), out Form form);
            view.Manager.SetSelected(true);
            Assert.False(view.Manager.GetInteractiveMarkerActiveAndEnabled());
            typeof(FFTView).GetMethod("CenterCurrentOnViewClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { null, EventArgs.Empty });
            Assert.True(view.Manager.GetInteractiveMarkerActiveAndEnabled());
            view.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// Properties → Time Axis, planes by number, Manual 3: the time axis shows the newest three
        /// planes of the plane count, not the planes of the count set before.
        /// </summary>
        [Fact]
        public void TimeAxisShowsTheNewManualPlaneCount()
        {
            var view = (FFTView)CreateFFTView(new TestHost(), out Form form);
            ManagerSettings settings = view.Manager.CreateSettings();
            AxisTimeSettings timeAxis = settings.atSettings.AxisTimeSettings;
            timeAxis.axisTimeType = AxisTimeType.NrPlanes;
            timeAxis.manualNrPlanesAutomatic = false;
            timeAxis.manualNrPlanes = 3;
            view.Manager.ApplySettings(settings);
            int planes = view.Manager.LayoutManager.PlaneCountSetting;
            Assert.Equal(planes - 2, view.Manager.AtManager.Axis.CurrentScale.Min);
            Assert.Equal(planes, view.Manager.AtManager.Axis.CurrentScale.Max);
            view.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// With the view paused (Pause), a rectangle dragged on the spectrum, single or contour (the
        /// toolbar's layout button), zooms into it; the legend, held still while the rectangle is
        /// dragged, follows the data again after it.
        /// </summary>
        [Fact]
        public void LegendFollowsAgainAfterAZoomWhilePaused()
        {
            var view = (FFTView)CreateFFTView(new TestHost(), out Form form);
            Manager manager = view.Manager;
            const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            foreach (LayoutMode mode in new[] { LayoutMode.SingleSpectrum, LayoutMode.Contour })
            {
                view.ChangeIsometry(mode);
                manager.Pause();
                var chart = (Control)manager.Chart;
                Rectangle plane = manager.LayoutManager.FrontPlaneBounds;
                Point from = new Point(plane.Left + plane.Width / 4, plane.Top + plane.Height / 4);
                Point to = new Point(plane.Left + plane.Width / 2, plane.Top + plane.Height / 2);
                chart.GetType().GetMethod("OnMouseDown", flags, null, new[] { typeof(MouseEventArgs) }, null)
                    .Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0) });
                object[] move = { new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0), Cursors.Default };
                chart.GetType().GetMethod("OnMouseMove", flags, null, new[] { typeof(MouseEventArgs), typeof(Cursor).MakeByRefType() }, null)
                    .Invoke(chart, move);
                Assert.True((bool)typeof(Legend).GetField("stallVisualUpdates", flags).GetValue(manager.Legend));
                chart.GetType().GetMethod("OnMouseUp", flags, null, new[] { typeof(MouseEventArgs) }, null)
                    .Invoke(chart, new object[] { new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0) });
                Assert.False((bool)typeof(Legend).GetField("stallVisualUpdates", flags).GetValue(manager.Legend));
            }
            view.Dispose();
            form.Dispose();
        }

        /// <summary>The view printed into a page rectangle keeps its on-screen bounds after printing.</summary>
        [Fact]
        public void PrintingKeepsTheScreenBounds()
        {
            var view = (FFTView)CreateFFTView(new TestHost(), out Form form);
            Rectangle screen = view.Manager.Bounds;
            // the page's curves draw through gdi32, whose stand-in lies in out/, not beside the tests
            try { view.Print(Graphics.FromImage(new Bitmap(1000, 700)), new Rectangle(0, 0, 1000, 700)); }
            catch (DllNotFoundException) { }
            Assert.Equal(screen, view.Manager.Bounds);
            view.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// View.Zaldalin's peak view observes the FFT view its layout names (as the client joins them:
        /// layout loaded, then UpdateObservedViews) and lists the spectrum's highest peaks; with no marker
        /// near a peak and time input, a row's value is 1 / (pi f) of the peak's frequency f.
        /// </summary>
        [Fact]
        public void PeakViewListsThePeakOfTheObservedSpectrum()
        {
            var host = new TestHost();
            IView fft = CreateFFTView(host, out Form form);
            var guid = Guid.NewGuid();
            host.Views.Add(new ContainedView(fft, guid));

            IView peakView = host.LoadPlugin("View.Zaldalin.dll").CreateView("PeakView");
            var doc = new XmlDocument();
            doc.LoadXml("<View><PeakView><spectrum>S</spectrum><guid>" + guid + "</guid><count>3</count><decimals>5</decimals></PeakView></View>");
            peakView.LoadFromXml(doc.DocumentElement);
            ((IViewObserver)peakView).UpdateObservedViews();

            var rows = (System.Collections.IList)peakView.GetType().GetField("rows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(peakView);
            Assert.Equal(3, rows.Count);
            PropertyInfo valueText = rows[0].GetType().GetProperty("ValueText");
            AdvanceUntil(fft, () => !string.IsNullOrEmpty((string)valueText.GetValue(rows[0])));

            Assert.Equal((1 / (Math.PI * TestHost.Frequency)).ToString("f5"), (string)valueText.GetValue(rows[0]));
            peakView.Dispose();
            fft.Dispose();
            form.Dispose();
        }
    }
}
