/*
 * Serves the phasor view as host, data provider, PQU model, module number lookup and channel id
 * parser all at once. The constructor wires up a device with grid 11 and a phasor calculation
 * module 12. Channels read the public Values dictionary each time they are asked. Tests change
 * entries between time steps and the view sees the new value on its next read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using cytaRio.Shared.PQU;
using qualelia.Client.Data;
using qualelia.Client.View;

namespace View.PhasorDiagram.Tests
{
    /// <summary>
    /// The test's host: one PQU device (module 10) with a standard grid (11) and a calculation module (12)
    /// whose cycle phasors of L1..L3 are the channels [12:0]..[12:5] (amplitude, phase); each channel
    /// reads the one value set in Values, a channel without a value is invalid.
    /// </summary>
    class TestHost : IViewHost3, IDataProvider, IPQUInfoProvider, IModuleNumberProvider, IChannelIdParser
    {
        /// <summary>
        /// GetModuleNumber maps this id to 11; every other id gives -1.
        /// </summary>
        public const string GridId = "{p:11}";
        public readonly Dictionary<string, double> Values = new Dictionary<string, double>();
        readonly PQUDeviceInfo device = new PQUDeviceInfo("PQU", 10, PQUGridFrequency.Auto, 50f);

        public TestHost()
        {
            var grid = new PQUGridInfo(device, "Grid 1", 11) { GridType = PQUGridType.Standard };
            var phasors = new PQUFunctionPhasorInfo(new PQUCalcInfo(grid, "Phasors", 12)) { AggregationIntervalType = PQUAggregationIntervalType.Cycle };
            PQUInput[] inputs = { PQUInput.PhaseVoltage1, PQUInput.PhaseVoltage2, PQUInput.PhaseVoltage3 };
            // Input i gets amplitude index 2i and phase index 2i+1. For example, PhaseVoltage2
            // gets 2 and 3, which are [12:2] and [12:3].
            for (int i = 0; i < inputs.Length; i++)
            {
                phasors.SetInput(inputs[i], PhasorValue.Amplitude, 2 * i);
                phasors.SetInput(inputs[i], PhasorValue.Phase, 2 * i + 1);
            }
        }

        public ITimeSynchronizer TimeSynchronizer => null;
        public IDataProvider DataProvider => this;
        public ImageList GetChannelImageList() => new ImageList();
        public string GetChannelIdFromClipboard(IDataObject dataObject) => null;
        public void Style(object control) { }
        public string HelpNamespace => string.Empty;
        public IChannelTree CreateChannelTree() => null;
        /// <summary>
        /// Returns the host itself for any interface it implements, for example IPQUInfoProvider,
        /// and null otherwise.
        /// </summary>
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        /// <summary>
        /// Each call makes a new ChannelInfo for every id, so the same id asked for twice gets two
        /// objects with separate positions.
        /// </summary>
        public IChannelInfo[] AddReferences(string[] ids) => ids.Select(id => new ChannelInfo(id, this)).ToArray<IChannelInfo>();
        public void RemoveReferences(string[] ids) { }
        public bool IsDigital(string id) => false;

        public object GetPQUInfo(int moduleNumber) => device.GetInfo(moduleNumber);
        public object GetAllPQUGrids() => null;
        public bool IsPQUSignalId(string id) => false;
        public bool IsPQUSpectrumModule(int moduleNumber) => false;
        public bool IsPQUCPUModule(int moduleNumber) => false;
        public bool IsStandardModule(int moduleNumber) => false;
        public int GetModuleNumber(string id) => id == GridId ? 11 : -1;

        // the client's typing of an id ("{p:11}": the PQU module 11, the grid)
        public ChannelType GetChannelType(string id) => cytaRio.Shared.Gui.Data.PdaId.GetType(id);
        public string GetDisplayName(string id) => id;
        public int GetChannelDimension(string id) => 1;
        public Image GetImage(string id) => null;

        /// <summary>
        /// One object is the info, the data and its iterator. A channel therefore keeps one read
        /// position, x, shared by every read.
        /// </summary>
        class ChannelInfo : IChannelInfo, IChannelData, IChannelDataIterator
        {
            readonly TestHost host;
            /// <summary>
            /// The position is -1 until the first Read or GotoX.
            /// </summary>
            long x = -1;
            public ChannelInfo(string id, TestHost host) { Id = id; this.host = host; }
            public string Id { get; }
            public IChannel Channel => null;
            // an id without a value (or an empty one) is a channel the host does not have: invalid, no data
            public bool Valid { get => host.Values.ContainsKey(Id ?? ""); set { } }
            public IChannelData Data => this;
            public IChannelData CloneData() => this;
            public int ProviderId => 0;
            public int Timebase => 1;
            long IChannelDataIterator.Timebase => 1;
            public long TimebaseL => 1;
            public TimeRange AvailableTimeRange => new TimeRange(0, long.MaxValue);
            // one sample, at the end of the range read
            public IChannelDataIterator Read(ref TimeRange range) { x = range.End - 1; return Valid ? this : null; }
            /// <summary>
            /// Values are looked up on each call rather than stored, so a missing key throws
            /// KeyNotFoundException.
            /// </summary>
            public float GetFloat(long time) => (float)host.Values[Id];
            public double GetDouble(long time) => host.Values[Id];
            public long GetLong(long time) => (long)host.Values[Id];
            public long CurrentX => x;
            public float CurrentValue => (float)host.Values[Id];
            public float CurrentFloat => (float)host.Values[Id];
            public double CurrentDouble => host.Values[Id];
            public long CurrentLong => (long)host.Values[Id];
            public bool CurrentBool => host.Values[Id] != 0;
            public void GotoX(long x) { this.x = x; }
            public void NextX(long x) { this.x = x; }
            /// <summary>
            /// Stepping jumps straight to long.MaxValue, the end marker IsEob checks, so each read
            /// yields exactly one sample.
            /// </summary>
            public void Next() { x = long.MaxValue; }
            public void NextPoint() { x = long.MaxValue; }
            public bool IsEob() => x == long.MaxValue;
        }
    }
}
