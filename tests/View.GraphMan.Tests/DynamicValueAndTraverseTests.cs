using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View;
using qualelia.View.GraphMan;
using qualelia.View.GraphMan.Traverse;
using qualelia.View.Utility;
using Xunit;

namespace View.GraphMan.Tests
{
    /// <summary>
    /// The test host with two more channels: "Pos", one sample a millisecond that steps through 0, 25, 50, 75, 100
    /// (a new traverse zone each sample), and "Val", one sample every 10 ms, always 1.
    /// </summary>
    class TraverseHost : TestHost, IDataProvider2
    {
        public new void AddReferencesEx(string[] ids, out IChannelInfo2[] infos)
        {
            infos = ids.Select(id => id == "Pos" ? new Signal(id, 10000, i => i % 5 * 25.0)
                : id == "Val" ? new Signal(id, 100000, i => 1.0) : (IChannelInfo2)null).ToArray();
            if (infos.All(i => i == null))
                base.AddReferencesEx(ids, out infos);
        }

        /// <summary>Samples from time 0 to end (1 s unless given).</summary>
        internal class Signal : IChannelInfo2, IChannelData, IChannel
        {
            readonly Func<long, double> f;
            readonly long end;
            public Signal(string id, long timebase, Func<long, double> f, long end = TimeSpan.TicksPerSecond) { Id = id; TimebaseL = timebase; this.f = f; this.end = end; }
            public string Id { get; }
            public IChannel Channel => this;
            public bool Valid { get => true; set { } }
            public IChannelData Data => this;
            public IChannelData CloneData() => this;
            public int ProviderId => 0;
            public int Timebase => (int)TimebaseL;
            public long TimebaseL { get; }
            public string IdString => Id;
            public string Name => Id;
            public string Unit => "";
            public bool Digital => false;
            public bool IsText => false;
            public int ImageIndex => 0;
            public string Comment1 => "";
            public string Comment2 => "";
            public int DataType => 0;
            public TimeRange AvailableTimeRange => new TimeRange(0, end);
            public IChannelDataIterator Read(ref TimeRange range)
            {
                range = new TimeRange(Math.Max(0, range.Begin), Math.Min(end, range.End));
                return new Iterator(this, range);
            }
            public float GetFloat(long time) => (float)GetDouble(time);
            public double GetDouble(long time) => f(time / TimebaseL);
            public long GetLong(long time) => (long)GetDouble(time);

            /// <summary>Like the client's buffers: NextX goes to the sample at or before the time.</summary>
            class Iterator : IChannelDataIterator
            {
                readonly Signal s;
                readonly TimeRange range;
                long i;
                public Iterator(Signal s, TimeRange range) { this.s = s; this.range = range; GotoX(range.Begin); }
                public long Timebase => s.TimebaseL;
                public long CurrentX => i * s.TimebaseL;
                public float CurrentValue => (float)CurrentDouble;
                public float CurrentFloat => (float)CurrentDouble;
                public double CurrentDouble => s.f(i);
                public long CurrentLong => (long)CurrentDouble;
                public bool CurrentBool => CurrentDouble != 0;
                public void GotoX(long x) { i = Math.Max(range.Begin, x) / s.TimebaseL; }
                public void NextX(long x) => GotoX(x);
                public void Next() { i++; }
                public void NextPoint() { i++; }
                public bool IsEob() => CurrentX > range.End;
            }
        }
    }

    public class DynamicValueAndTraverseTests
    {
        /// <summary>Switching a dynamic value from its channel to a constant reports the change, so the axis redraws.</summary>
        [Fact]
        public void DynamicValueReportsSwitchFromChannelToConstant()
        {
            var value = new DynamicValue();
            var host = new TestHost();
            value.ApplyConfiguration(new PrefDynamicValue(7) { ChannelId = "Sine" }, -1, host);
            Assert.NotEqual(7, value.CurrentValue);
            Assert.True(value.ApplyConfiguration(new PrefDynamicValue(7), -1, host));
            Assert.Equal(7, value.CurrentValue);
        }

        /// <summary>A cleared range box, or a lone minus sign while typing, keeps the stored constant.</summary>
        [Fact]
        public void DynamicValueEditorKeepsConstantOnTextThatIsNoNumber()
        {
            using (var editor = new DynamicValueEditor(new PreferencePageLayoutTests.PageHost()) { OnlyPositive = true })
            {
                editor.DynamicValue = new PrefDynamicValue(40);
                var box = (TextBox)typeof(CustomCombo).GetField("m_editbox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
                box.Text = "";
                box.Text = "-";
                Assert.Equal(40, editor.DynamicValue.DefaultValue);
            }
        }

        /// <summary>
        /// A time based traversing vector whose value channel samples less often than its position channel takes
        /// every position sample (with the value held from the value sample before it), so every zone gets data.
        /// </summary>
        [Fact]
        public void TraverseTimeVectorFillsZonesFromSlowerValueChannel()
        {
            var host = new TraverseHost();
            var plugin = new qualelia.View.GraphManViewPlugin();
            plugin.SetHost(host);
            IView view = plugin.CreateView("TrendGraph");
            view.AddChannel("Sine");
            ChannelRef channel = ChannelRef.CreateChannelRef("{traverse}T", host, null, -1);
            try
            {
                // On the trend's Y axis the channel gets the trend's X axis (a traversing vector of its own would get
                // a 2D graph, which the view does not lay out before it is shown).
                channel.yAxis = ((GraphManager)view).Graphs[0].yAxises[0];
                var traverse = (ITraverseVectorChannelRef)channel;
                traverse.ApplyConfiguration(new TraverseVectorConfig { PositionChannelId = "Pos", ValueChannelId = "Val", NrZones = 5 });
                traverse.AdvanceTime(TimeSpan.TicksPerSecond / 2);

                var info = (IVectorChannelInfo2)typeof(ChannelRef).GetField("channelInfo", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(channel);
                Assert.Equal(5, info.SubChannels.Length);
                Assert.All(info.SubChannels, zone => Assert.True(zone.Data.AvailableTimeRange.Length > 0));
            }
            finally
            {
                channel.Dispose();
                view.Dispose();
            }
        }
    }
}
