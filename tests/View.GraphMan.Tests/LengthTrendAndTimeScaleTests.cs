using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using qualelia.Client.Data;
using qualelia.HD.Client.Interfaces;
using qualelia.View.GraphMan;
using Xunit;

namespace View.GraphMan.Tests
{
    /// <summary>The length trend's data, painter iterator and time scales.</summary>
    public class LengthTrendAndTimeScaleTests
    {
        static readonly Assembly Asm = typeof(LimitedScaleTime).Assembly;
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        static object New(string type, params object[] args) =>
            Activator.CreateInstance(Asm.GetType("qualelia.View.GraphMan." + type, true), All, null, args, null);

        static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethods(All).Single(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);

        /// <summary>Time scales read the plug-in's host when made: the test's host stands in for the client.</summary>
        static T WithHost<T>(Func<T> make)
        {
            FieldInfo host = typeof(qualelia.View.GraphManViewPlugin).GetField("defaultHost", BindingFlags.Static | BindingFlags.NonPublic);
            object oldHost = host.GetValue(null);
            host.SetValue(null, new TestHost());
            try { return make(); }
            finally { host.SetValue(null, oldHost); }
        }

        static void Set(object o, string name, object value)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(o, value); return; }
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        class Value : IHdChannelValue
        {
            public double V; public string S;
            public float FloatValue => (float)V;
            public double DoubleValue => V;
            public long LongValue => (long)V;
            public bool BoolValue => V != 0;
            public string StringValue => S;
            public bool Valid => true;
            public IHdChannelValue Clone() => new Value { V = V, S = S };
        }

        /// <summary>Samples at lengths (= times) ls with values vs; Y holds the last value past the end.</summary>
        class LengthData : IHdLengthIterator
        {
            readonly long[] ls; readonly double[] vs; int i;
            public LengthData(long[] ls, double[] vs) { this.ls = ls; this.vs = vs; }
            public long X => i < ls.Length ? ls[i] : long.MaxValue;
            public long L => i < ls.Length ? ls[i] : long.MaxValue;
            public IHdChannelValue Y => new Value { V = vs[Math.Min(i, vs.Length - 1)], S = "text" };
            public long XStart => ls[0];
            public long XStop => ls[ls.Length - 1];
            public HdIteratorDetails Details => new HdIteratorDetails();
            public bool IsEob() => i >= ls.Length;
            public void Next() => i++;
            public void GotoX(long x) { i = 0; while (i + 1 < ls.Length && ls[i + 1] <= x) i++; }
            public long Timebase => 1;
            public bool TimebaseFixed => true;
            public int Lengthbase => 1;
            public void AdvanceX(long x) => GotoX(x);
            public void GotoL(long l) => GotoX(l);
            public void NextY(out long xSpan, out long lengthSpan) { i++; xSpan = lengthSpan = -1; }
            public int GetLengthbaseMin(long start, long stop) => 1;
            public void GetValueRangeX(long begin, long end, out double min, out double max) { min = vs.Min(); max = vs.Max(); }
            public void AddGapsL(List<long> gaps, long xLength, long yLength) { }
            public void AddProductRangesL(List<ProductRangeInfo> productRanges, long xLength, long yLength) { }
        }

        class Painter : IPainter
        {
            public readonly List<int> Widths = new List<int>();
            public int Texts;
            public void DrawPoint(double x, double y) { }
            public void DrawSample(double x, double y) { }
            public void DrawText(double x, string text) { Texts++; }
            public void SetStyle(int colorIndex, int penWidth) { Widths.Add(penWidth); }
            public void SetWidth(int penWidth) { Widths.Add(penWidth); }
            public void SetColor(int colorIndex) { }
        }

        static object Analog(long[] ls, double[] vs) =>
            New("HdLengthAnalogIterator", new LengthData(ls, vs), new TimeRange(0, 1000));

        /// <summary>
        /// Curve with dynamic colour and width: the colour data end at 100, the width changes to 5 at 600; the
        /// rest of the curve is drawn with width 5.
        /// </summary>
        [Fact]
        public void LengthCurveTakesWidthChangeAfterColourDataEnd()
        {
            object it = New("GraphPainterIteratorHdLength", new object[] { null });
            long[] values = Enumerable.Range(0, 11).Select(k => k * 100L).ToArray();
            Set(it, "itValue", Analog(values, values.Select(v => (double)v).ToArray()));
            Set(it, "itColor", Analog(new long[] { 0, 100 }, new double[] { 1, 2 }));
            Set(it, "itWidth", Analog(new long[] { 0, 600 }, new double[] { 1, 5 }));
            var painter = new Painter();
            Call(it, "Iterate", painter);
            Assert.Contains(5, painter.Widths);
        }

        /// <summary>A text channel painted without a length X axis is not drawn, and painting goes on.</summary>
        [Fact]
        public void LengthTextWithoutLengthAxisPaintsNothing()
        {
            object it = New("GraphPainterIteratorHdLength", new object[] { null });
            Set(it, "itTextValue", New("HdTextIterator", new LengthData(new long[] { 0, 100 }, new double[] { 0, 0 }), new TimeRange(0, 1000)));
            var painter = new Painter();
            Call(it, "Iterate", painter);
            Assert.Equal(0, painter.Texts);
        }

        /// <summary>A length bit-field channel's interpolated value between two samples is one of its samples.</summary>
        [Fact]
        public void LengthBitFieldInterpolatesToASample()
        {
            object data = New("HdLengthChannelData", HdChannelType.hdctLengthBitField);
            Call(data, "Update", new LengthData(new long[] { 0, 100 }, new double[] { 0, 1 }));
            Assert.Equal(0.0, (double)Call(data, "GetInterpolatedDouble", 50L));
        }

        /// <summary>
        /// A length trend's vector whose second component has data for only half the time of the first: the cache
        /// stops at the first sample that component lacks, with one value of each component per length.
        /// </summary>
        [Fact]
        public void LengthVectorCacheKeepsItsComponentsAligned()
        {
            object vector = FormatterServices.GetUninitializedObject(typeof(VectorChannelRef));
            Set(vector, "clonedSubChannels", new IChannelData[] { new TraverseHost.Signal("A", 10000, i => 1),
                new TraverseHost.Signal("B", 10000, i => 2, TimeSpan.TicksPerSecond / 2) });
            Set(vector, "lengthRes", 1f);
            object cache = New("CachedXYVectorData", 2);
            Call(cache, "UpdateData", new TimeRange(0, TimeSpan.TicksPerSecond), new TraverseHost.Signal("L", 10000, i => i), vector);
            Func<object, int> count = list => (int)list.GetType().GetProperty("Count").GetValue(list);
            var ys = (object[])cache.GetType().GetField("yVectorValues", All).GetValue(cache);
            Assert.Equal(new[] { 501, 501, 501 }, new[] { count(cache.GetType().GetField("xValues", All).GetValue(cache)), count(ys[0]), count(ys[1]) });
        }

        /// <summary>An archive channel with a value every 5 minutes, a timebase in ticks past the int range, keeps it as its long timebase.</summary>
        [Fact]
        public void HdTimeChannelKeepsATimebasePastTheIntRange()
        {
            long fiveMinutes = TimeSpan.FromMinutes(5).Ticks;
            object channel = FormatterServices.GetUninitializedObject(Asm.GetType("qualelia.View.GraphMan.HdTimeChannel", true));
            object data = New("HdTimeChannelData", HdChannelType.Analog);
            Call(data, "Update", new qualelia.HD.Client.HdValueIterator(new qualelia.HD.Common.HdReaderSignal(), new float[] { 1, 2 }, 0, fiveMinutes));
            Set(channel, "data", data);
            Assert.Equal(fiveMinutes, (long)channel.GetType().GetProperty("TimebaseL").GetValue(channel));
        }

        /// <summary>Relative time scale with limits 1000 s .. 2000 s: the value at 1005 s shows as 5 s, as the labels do.</summary>
        [Fact]
        public void RelativeLimitedScaleShowsSecondsSinceItsStart()
        {
            long s = TimeSpan.TicksPerSecond;
            var scale = WithHost(() => new LimitedScaleTime(TimeSpan.FromSeconds(10), 1000 * s, 2000 * s));
            Assert.Equal(5.0.ToString("f3", CultureInfo.CurrentCulture), scale.FormatValue(null, 1005 * s, 0, 0, false, 3));
        }

        /// <summary>Segmented time scale of 3000 ticks on a 5000 pixel axis: moving its reference does not throw.</summary>
        [Fact]
        public void SegmentedScaleShorterThanAxisMovesItsReference()
        {
            object scale = WithHost(() => New("SegmentedScaleTime", TimeSpan.FromTicks(3000)));
            object axis = FormatterServices.GetUninitializedObject(typeof(TimeAxis));
            object[] args = { axis, 5000, 0, 0.0 };
            Assert.Empty((Array)Call(scale, "CreateDivisions", args));
            long reference = (long)Call(scale, "get_Reference");
            Call(scale, "SetReference", reference + 10);
        }
    
        /// <summary>
        /// Left-to-right length trend with a 10 pixel gap before pixel 100: the gap's column is cut from the plot's
        /// clip, the rows across it are not.
        /// </summary>
        [Fact]
        public void LengthAxisGapIsCutAcrossItsAxis()
        {
            var config = (PrefGraphMan)FormatterServices.GetUninitializedObject(typeof(PrefGraphMan));
            Set(config, "layoutType", LayoutType.LeftToRight);
            object manager = FormatterServices.GetUninitializedObject(typeof(HdGraphManager));
            GC.SuppressFinalize(manager);
            Set(manager, "graphManConfig", config);
            var graph = (Graph)FormatterServices.GetUninitializedObject(typeof(Graph));
            graph.rectInner = new Rectangle(0, 0, 200, 200);
            object axis = FormatterServices.GetUninitializedObject(Asm.GetType("qualelia.View.GraphMan.HdLengthAxis", true));
            Set(axis, "_manager", manager);
            Set(axis, "graphs", new List<Graph> { graph });
            Set(axis, "gapsPx", new List<double> { 100 });
            Set(axis, "gapWidthPx", 10);
            using (var bmp = new Bitmap(200, 200))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                Call(axis, "ExcludeClip", g);
                Assert.False(g.IsVisible(95, 50));
                Assert.True(g.IsVisible(50, 95));
            }
        }
    }
}
