/*
 * Test hosts for view plug-ins. TestHost gives the views fixed or empty answers to host,
 * data-provider and designing queries, and resolves channel ids through its Channels dictionary.
 * LoadPlugin loads a plug-in dll from beside the test assembly, creates the class its attribute
 * names and binds it to the host. DataTestHost adds a function for each id and hands out
 * SampleChannel objects, each of which is the channel, its data and an iterator, computing every
 * value from the sample index. Tests fill the dictionaries before a plug-in references ids,
 * because ids are looked up at reference time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View;

namespace View.Plugins.Tests
{
    /// <summary>A tiny client: hands the views its channels (camera channels among them) and says it is not designing.</summary>
    class TestHost : IViewHost3, IDataProvider, IDesigningProvider
    {
        /// <summary>
        /// AddReferences looks requested ids up here; an id that is missing when that call runs
        /// comes back as a null entry.
        /// </summary>
        public readonly Dictionary<string, IChannel> Channels = new Dictionary<string, IChannel>();

        public ITimeSynchronizer TimeSynchronizer => null;
        public IDataProvider DataProvider => this;
        public ImageList GetChannelImageList() => null;
        public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
        public void Style(object control) { }
        public string HelpNamespace => null;
        public IChannelTree CreateChannelTree() => null;
        /// <summary>
        /// Returns the host itself for any interface it implements, except IDataProvider2, which
        /// gets null even from DataTestHost; any other type also gets null.
        /// </summary>
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) && serviceType != typeof(IDataProvider2) ? this : null;
        public bool IsDesigning(bool checkParents) => false;

        /// <summary>
        /// Keeps the order and length of ids, and a null id is looked up as the empty string. With
        /// Channels holding only "a", the ids {"a", "x"} give {Info "a", null}.
        /// </summary>
        public IChannelInfo[] AddReferences(string[] ids)
            => ids.Select(id => Channels.TryGetValue(id ?? "", out IChannel c) ? new Info(id, c) : null).ToArray();
        public void RemoveReferences(string[] ids) { }
        public bool IsDigital(string id) => false;

        /// <summary>
        /// Always valid, since setting Valid is ignored, and it carries no data, so a reference
        /// gives the channel's description only.
        /// </summary>
        class Info : IChannelInfo
        {
            public Info(string id, IChannel channel) { Id = id; Channel = channel; }
            public string Id { get; }
            public IChannel Channel { get; }
            public bool Valid { get => true; set { } }
            public IChannelData Data => null;
            public IChannelData CloneData() => null;
            public int ProviderId => 0;
        }

        /// <summary>Loads a plug-in as the client's ViewPluginManager does: the class named by its ViewPluginClass attribute.</summary>
        public IViewPlugin2 LoadPlugin(string dllName)
        {
            string dir = Path.GetDirectoryName(typeof(TestHost).Assembly.Location);
            Assembly asm = Assembly.LoadFrom(Path.Combine(dir, dllName));
            // Single throws unless the assembly carries exactly one ViewPluginClass attribute.
            var attr = (ViewPluginClassAttribute)asm.GetCustomAttributes(typeof(ViewPluginClassAttribute), false).Single();
            var plugin = (IViewPlugin2)Activator.CreateInstance(attr.PluginType);
            plugin.SetHost(this);
            return plugin;
        }
    }

    /// <summary>A host whose channels hold one sample per millisecond (10000 ticks): the value its function gives for the time in ms.</summary>
    class DataTestHost : TestHost, IDataProvider2
    {
        /// <summary>
        /// Maps a channel id to a function from sample index (time in ms) to value. AddReferencesEx
        /// reads it when it is called.
        /// </summary>
        public readonly Dictionary<string, Func<long, float>> Signals = new Dictionary<string, Func<long, float>>();

        /// <summary>
        /// A found id gets a SampleChannel that spans indices 0 to long.MaxValue, so iterating it
        /// directly never reaches its end.
        /// </summary>
        public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos)
            => infos = ids.Select(id => Signals.TryGetValue(id ?? "", out var f) ? new SampleChannel(id, f, 0, long.MaxValue) : null).ToArray();

        /// <summary>The channel, its data and an iterator over samples [i, end).</summary>
        class SampleChannel : IChannelInfo2, IChannel, IChannelData, IChannelDataIterator
        {
            /// <summary>
            /// Every tick-to-index conversion uses integer division by this value, so
            /// GetFloat(15000) returns f(1).
            /// </summary>
            const long Tb = 10000;
            readonly Func<long, float> f;
            long i;
            readonly long end;
            public SampleChannel(string id, Func<long, float> f, long i, long end) { Id = id; this.f = f; this.i = i; this.end = end; }
            public string Id { get; }
            public IChannel Channel => this;
            public bool Valid { get => true; set { } }
            public IChannelData Data => this;
            public IChannelData CloneData() => this;
            public int ProviderId => 0;
            public string IdString => Id;
            public string Name => Id;
            public string Unit => "";
            public bool Digital => false;
            public bool IsText => false;
            public int ImageIndex => 0;
            public string Comment1 => "";
            public string Comment2 => "";
            public int DataType => 0;
            public int Timebase => (int)Tb;
            public long TimebaseL => Tb;
            public TimeRange AvailableTimeRange => new TimeRange(0, long.MaxValue);
            /// <summary>
            /// Builds a fresh iterator and leaves this object's position untouched. Begin 25000 and
            /// End 50000 yield samples 2, 3 and 4, at CurrentX 20000, 30000 and 40000.
            /// </summary>
            public IChannelDataIterator Read(ref TimeRange range) => new SampleChannel(Id, f, range.Begin / Tb, range.End / Tb);
            public float GetFloat(long time) => f(time / Tb);
            public double GetDouble(long time) => f(time / Tb);
            public long GetLong(long time) => (long)f(time / Tb);
            long IChannelDataIterator.Timebase => Tb;
            public long CurrentX => i * Tb;
            public float CurrentValue => f(i);
            public float CurrentFloat => f(i);
            public double CurrentDouble => f(i);
            public long CurrentLong => (long)f(i);
            public bool CurrentBool => f(i) != 0;
            /// <summary>
            /// GotoX and NextX both jump to the sample that holds tick x, backwards too, while Next
            /// and NextPoint both step one sample. The end index is exclusive.
            /// </summary>
            public void GotoX(long x) { i = x / Tb; }
            public void NextX(long x) { i = x / Tb; }
            public void Next() { i++; }
            public void NextPoint() { i++; }
            public bool IsEob() => i >= end;
        }
    }

    /// <summary>
    /// Only IdString, Name, Camera and VideoServer are settable; the rest are fixed, and the
    /// timebase is 0.
    /// </summary>
    class CameraChannel : ICameraChannel
    {
        public string IdString { get; set; }
        public string Name { get; set; }
        public string Unit => "";
        public bool Digital => false;
        public bool IsText => false;
        public int ImageIndex => 0;
        public int Timebase => 0;
        public long TimebaseL => 0;
        public string Comment1 => "";
        public string Comment2 => "";
        public int DataType => 0;
        public string Camera { get; set; }
        public string VideoServer { get; set; }
    }
}
