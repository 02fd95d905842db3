/*
 * Gives the diagram tests a host that is also its own data provider. Each reference it hands out
 * wraps a channel id in a ChannelInfo that reads its value from the host's Values dictionary, so a
 * test changes what every view sees by setting one entry. A ChannelInfo is its own channel, data
 * and iterator: Read records the requested range and returns itself, and every sample in that
 * range reports the same value. An id with no entry in Values makes the channel invalid, so it has
 * no Channel and Read returns null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View;

namespace View.FlexibleDiagram.Tests
{
    /// <summary>
    /// The test's host: analog channels, each holding at every time the one value set in Values; a channel
    /// without a value is invalid.
    /// </summary>
    class TestHost : IViewHost3, IDataProvider2, IChannelIdParser
    {
        /// <summary>
        /// Keyed by channel id. Nothing is cached, so a value changed between time steps is seen by
        /// every later read.
        /// </summary>
        public readonly Dictionary<string, double> Values = new Dictionary<string, double>();

        public ITimeSynchronizer TimeSynchronizer => null;
        public IDataProvider DataProvider => this;
        public ImageList GetChannelImageList() => new ImageList();
        public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
        public void Style(object control) { }
        public string HelpNamespace => string.Empty;
        public IChannelTree CreateChannelTree() => new EmptyChannelTree();
        /// <summary>
        /// Answers a service request with the host itself when it implements the requested type,
        /// such as IChannelIdParser or IDataProvider2, and with null otherwise.
        /// </summary>
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        /// <summary>
        /// Each call creates new ChannelInfo objects, and RemoveReferences keeps no bookkeeping, so
        /// references need no release.
        /// </summary>
        public IChannelInfo[] AddReferences(string[] ids) => ids.Select(id => new ChannelInfo(id, this)).ToArray<IChannelInfo>();
        public void AddReferencesEx(string[] ids, out IChannelInfo2[] infos) => infos = ids.Select(id => new ChannelInfo(id, this)).ToArray<IChannelInfo2>();
        public void RemoveReferences(string[] ids) { }
        public bool IsDigital(string id) => false;

        public ChannelType GetChannelType(string id) => ChannelType.Analog;
        public string GetDisplayName(string id) => id;
        public int GetChannelDimension(string id) => 1;
        public Image GetImage(string id) => null;

        class ChannelInfo : IChannelInfo2, IChannelData, IChannelDataIterator, IChannel
        {
            readonly TestHost host;
            long x, end;
            public ChannelInfo(string id, TestHost host) { Id = id; this.host = host; }
            /// <summary>
            /// Looks the value up on every access, so it throws KeyNotFoundException for an id with
            /// no entry. Channel and Read check Valid first; the Get and Current members do not.
            /// </summary>
            double V => host.Values[Id];
            public string Id { get; }
            /// <summary>
            /// Null for an id the host holds no value for.
            /// </summary>
            public IChannel Channel => Valid ? this : null;
            public string IdString => Id;
            public string Name => Id;
            public string Unit => "V";
            public bool Digital => false;
            public bool IsText => false;
            public int ImageIndex => 0;
            public string Comment1 => "";
            public string Comment2 => "";
            public int DataType => 0;
            // an id without a value is a channel the host does not have: invalid, no data
            public bool Valid { get => host.Values.ContainsKey(Id ?? ""); set { } }
            public IChannelData Data => this;
            public IChannelData CloneData() => this;
            public int ProviderId => 0;
            public int Timebase => 1;
            long IChannelDataIterator.Timebase => 1;
            public long TimebaseL => 1;
            /// <summary>
            /// Spans 0 to long.MaxValue, so any requested time counts as available.
            /// </summary>
            public TimeRange AvailableTimeRange => new TimeRange(0, long.MaxValue);
            // the channel holds its value at every sample of the range read
            public IChannelDataIterator Read(ref TimeRange range) { x = range.Begin; end = range.End; return Valid ? this : null; }
            public float GetFloat(long time) => (float)V;
            public double GetDouble(long time) => V;
            public long GetLong(long time) => (long)V;
            /// <summary>
            /// The position set by Read, GotoX or NextX, or moved on by Next and NextPoint.
            /// </summary>
            public long CurrentX => x;
            public float CurrentValue => (float)V;
            public float CurrentFloat => (float)V;
            public double CurrentDouble => V;
            public long CurrentLong => (long)V;
            public bool CurrentBool => V != 0;
            public void GotoX(long x) { this.x = x; }
            public void NextX(long x) { this.x = x; }
            /// <summary>
            /// Steps one time unit, so a range with Begin 0 and End 2 yields the samples x = 0, 1,
            /// 2 before IsEob becomes true at 3.
            /// </summary>
            public void Next() { x++; }
            public void NextPoint() { x++; }
            /// <summary>
            /// The end is inclusive, because IsEob tests x &gt; end rather than x &gt;= end.
            /// </summary>
            public bool IsEob() => x > end;
        }
    }
}
