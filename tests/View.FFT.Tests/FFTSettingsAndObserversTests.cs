using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using qualelia.Client.View;
using qualelia.View.FFT;
using Xunit;

namespace View.FFT.Tests
{
    /// <summary>
    /// The marker settings of the FFT view and its slaves, saved and read back as a layout and the preferences do, and
    /// the spectra the view hands to its observers.
    /// </summary>
    public class FFTSettingsAndObserversTests
    {
        /// <summary>
        /// A slice slave's markers unlinked from the main window, saved into the slave's node (SliceManager.SaveToXmlHelp)
        /// and loaded from it (SliceManager.LoadXmlSettingsHelp): the reloaded slave stays unlinked.
        /// </summary>
        [Fact]
        public void SliceSlaveKeepsItsUnlinkedMarkerThroughSaveAndLoad()
        {
            var settings = new SliceSlaveMarkerSettings { LinkMarkerWithMainWindow = false };
            var text = new StringWriter();
            using (var writer = new XmlTextWriter(text))
            {
                writer.WriteStartElement("Slave");
                settings.SaveToXml(writer);
                writer.WriteEndElement();
            }
            var doc = new XmlDocument();
            doc.LoadXml(text.ToString());

            Assert.False(SliceSlaveMarkerSettings.LoadFromXml(doc.DocumentElement).LinkMarkerWithMainWindow);
        }

        /// <summary>
        /// A view saved before marker definitions existed (a freq element, no versionWithMarkerDefinitions) with 3
        /// harmonics above and 1 below: its interactive marker gets 3 above and 1 below.
        /// </summary>
        [Fact]
        public void OldViewKeepsItsHarmonicsAboveAndBelow()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<FFTView><Markers><freq>50</freq><harmonicAbove>3</harmonicAbove><harmonicBelow>1</harmonicBelow></Markers></FFTView>");

            MarkerDefinition marker = MarkerSettings.LoadFromXml(FFTView.ViewMode.FFT, doc.DocumentElement).InteractiveMarkerDefinition;

            Assert.Equal(3, marker.HarmonicAbove);
            Assert.Equal(1, marker.HarmonicBelow);
        }

        /// <summary>The marker line styles stored as preferences are those a new view reads back.</summary>
        [Fact]
        public void MarkerDashStylesAreKeptInThePreferences()
        {
            var settings = new MarkerSettings(FFTView.ViewMode.FFT);
            DashStyle before = settings.DashStyleSidebands;
            settings.DashStyleSidebands = DashStyle.DashDot;
            settings.SaveToRegistry();
            try
            {
                Assert.Equal(DashStyle.DashDot, new MarkerSettings(FFTView.ViewMode.FFT).DashStyleSidebands);
            }
            finally
            {
                settings.DashStyleSidebands = before;
                settings.SaveToRegistry();
            }
        }

        /// <summary>
        /// A parameter table's node from an older layout, without an Elements node, keeps the table's parameter rows.
        /// </summary>
        [Fact]
        public void ConfigDisplayKeepsItsRowsWithoutElementsNode()
        {
            var settings = new ConfigDisplaySettings(FFTView.ViewMode.FFT);
            int rows = settings.DisplayElements.Count;
            var doc = new XmlDocument();
            doc.LoadXml("<ConfigDisplayManager />");

            settings.LoadFromXml(doc.DocumentElement);

            Assert.NotEqual(0, rows);
            Assert.Equal(rows, settings.DisplayElements.Count);
        }

        /// <summary>A band zone and a normal zone sorted: the normal zone comes first.</summary>
        [Fact]
        public void NormalZoneSortsBeforeBandZone()
        {
            var band = new DeltaZoneSettings { BandNumber = 0 };
            var normal = new DeltaZoneSettings();
            var zones = new System.Collections.Generic.List<DeltaZoneSettings> { band, normal };

            zones.Sort();

            Assert.Same(normal, zones[0]);
        }

        /// <summary>
        /// A zone of centre 100 whose delta comes from a channel without a value yet: the zone is missing (double.MinValue)
        /// and not inverted, its minimum is not above its maximum.
        /// </summary>
        [Fact]
        public void DeltaZoneWithoutDeltaValueIsNotInverted()
        {
            var settings = new DeltaZoneSettings();
            settings.DynSettings.DefaultValue = 100;
            settings.DynSettingsDelta.ChannelId = "D";
            Type zoneType = typeof(DeltaZoneSettings).Assembly.GetType("qualelia.View.FFT.DeltaZone");
            var zone = (IZoneWithMax)Activator.CreateInstance(zoneType, settings, null, new qualelia.View.Utility.DelayProvider(new TestHost()));
            var none = new System.Collections.Generic.List<string>();
            var cd = new CurveData(null, null, null, null, null, 0, 0, new ZoneData[0], new ZoneData[0], none, new System.Collections.Generic.List<double>(), new System.Collections.Generic.List<bool>());

            Assert.True(zone.GetMin(cd) <= zone.GetMax(cd));
        }

        /// <summary>
        /// View.Zaldalin's peak view observing the FFT view, then closed (disposed) before the FFT view has a spectrum:
        /// the closed panel no longer takes the spectra the FFT view goes on to calculate.
        /// </summary>
        [Fact]
        public void ClosedPeakViewNoLongerTakesTheSpectra()
        {
            var host = new TestHost();
            IView fft = host.LoadPlugin("View.FFT.dll").CreateView("FFTView");
            var form = new Form { ClientSize = new Size(600, 400) };
            fft.MainControl.Dock = DockStyle.Fill;
            form.Controls.Add(fft.MainControl);
            Assert.NotEqual(IntPtr.Zero, ((Control)fft).Handle);
            fft.AddChannel("S");
            var guid = Guid.NewGuid();
            host.Views.Add(new ContainedView(fft, guid));

            IView peakView = host.LoadPlugin("View.Zaldalin.dll").CreateView("PeakView");
            var doc = new XmlDocument();
            doc.LoadXml("<View><PeakView><spectrum>S</spectrum><guid>" + guid + "</guid><count>3</count><decimals>5</decimals></PeakView></View>");
            peakView.LoadFromXml(doc.DocumentElement);
            ((IViewObserver)peakView).UpdateObservedViews();
            var rows = (System.Collections.IList)peakView.GetType().GetField("rows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(peakView);
            PropertyInfo valueText = rows[0].GetType().GetProperty("ValueText");
            peakView.Dispose();

            int results = 0;
            ((IObservedFFT)fft).NewResult += data => results++;
            for (long t = 0; t <= (long)TestHost.N * TestHost.Timebase && results == 0; t += TimeSpan.TicksPerMillisecond * 100)
            {
                fft.AdvanceTime(t, false);
                for (int i = 0; i < 5; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
            }
            for (int i = 0; i < 100 && results == 0; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }

            Assert.True(results > 0);
            Assert.True(string.IsNullOrEmpty((string)valueText.GetValue(rows[0])), "the closed peak view took a spectrum");
            fft.Dispose();
            form.Dispose();
        }
    }
}
