using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client.Data;

namespace qualelia.Client.View
{
    /// <summary>
    /// Selects which channels a channel tree offers. Each tree maps the flags it understands onto
    /// its own filter (see HdSignalTree); the other flags are ignored by it.
    /// </summary>
    [Flags]
    public enum ChannelTreeFilter
    {
        None = 0,
        // kinds of value
        Analog = 0x1,
        Digital = 0x2,
        Text = 0x4,
        Vector = 0x8,
        Module = 0x10,
        Event = 0x20,
        // direction
        Inputs = 0x40,
        Outputs = 0x80,
        // origin
        Local = 0x100,
        Global = 0x200,
        ZeroLevel = 0x400,
        Dates = 0x800,
        Calculations = 0x1000,
        MathExpression = 0x2000,
        PascalScript = 0x4000,
        RangeFunctions = 0x8000,
        Transformations = 0x10000,
        OfflineAnalysis = 0x20000,
        Special = 0x40000,
        Static = 0x80000,
        Files = 0x100000,
        Audit = 0x200000,
        FFT = 0x400000,
        Trigger = 0x800000,
        // data type details
        Dig1 = 0x1000000,
        Dig8 = 0x2000000,
        Dig16 = 0x4000000,
        Dig32 = 0x8000000,
        FLOAT4BYTE = 0x10000000,
        FLOAT8BYTE = 0x20000000,
        // tree behaviour
        IsStartTreeElementOnly = 0x40000000,
        IsLoaded = unchecked((int)0x80000000),

        // names used by the views for the same or combined flags
        Ana = FLOAT4BYTE | FLOAT8BYTE,
        Numeric = Analog | Digital,
        String = Text,
        Bool = Digital,
        Booleans = Digital,
        Input = Inputs,
        Modules = Module,
        Channel = Analog | Digital | Text,
        Signal = Channel,
        AnalogChannel = Analog,
        DigitalChannel = Digital,
        StringChannel = Text,
        TextSignals = Text,
        TextData = Text,
        HasText = Text,
        HdText = Text,
        HdVector = Vector,
        AIArray = Vector,
        GlobalArraySamples = Vector | Global,
        AnalogFilter = Analog,
        DigitalFilter = Digital,
        Analogsignals = Analog,
        AnalogValues = Analog,
        FloatSignalsOnly = Analog,
        AnalogDigital = Analog | Digital,
        AnalogDigitalSignals = Analog | Digital,
        AnalogAndReadable = Analog | Inputs | Outputs,
        HasTime = Analog | Digital,
        Values = Analog | Digital | Static,
        NumericalsOrConstants = Numeric | Static,
        Readables = Analog | Digital | Text | Inputs | Outputs,
        DataInAndOut = Inputs | Outputs,
        DigitalInputs = Digital | Inputs,
        StringInputs = Text | Inputs,
        TextInputs = Text | Inputs,
        TextOutput = Text | Outputs,
        OutputSignals = Outputs,
        OrbitOutputSignals = Analog | Outputs,
        SignalInput = Inputs,
        StatusSignals = Digital | Module,
        ProcessValues = Analog | Digital | Inputs,
        MeasurementChannelsOnly = Inputs,
        RegularChannels = Channel,
        RegOnlyChannels = Channel,
        DiscreteChannelOnly = Digital,
        SingleChannel = Channel,
        Normal = Channel,
        General = Channel,
        Std = Analog | Digital | Local | Global,
        StdHdLocal = Std | Dates,
        Mathematics = MathExpression,
        Logics = Digital | MathExpression,
        Computations = Calculations,
        Analysis = OfflineAnalysis,
        Variables = Static,
        AnalogMeasChannelsAndServerCalc = Analog | Inputs | Calculations,
        AnalogTriggerMeasChannelsAndServerCalc = Analog | Inputs | Calculations | Trigger,
        OnlineSourcesAndOffline = Channel | Local | Global | OfflineAnalysis,
        GroupDataSources = Local | Global,
        DisplayAllWithBaseGroups = Channel | Module | Local | Global,
        FilterSignalsAndModule = Channel | Module,
        FilterModArray4 = Module | Vector,
        FilterFreeList = Static,
        Graph2DPdaData = Vector | Analog,
        Inspectra50KHzRoot = FFT,
        AllTTCMResults = FFT | Calculations,
        LeqAF = FFT | Analog,
        ShowSignalsAnalog = Analog,
        ShowSignalsDigital = Digital,
        ShowSignalsTechnostring = Text,
        ShowSignalsVector = Vector,
        ShowSignalsCamera = Special,
        ShowSignalsEvent = Event,
        NoRootFilter = Global,
        NoChannelsFilter = Dates,
        NoSignalsFilter = Local,
        OnlyDisplayPlotted = Static,
        RecentForRect = Static,
        View_Plr = Special,
        CF_ALL_SIGNALS = Channel | Vector | Module | Event,
        All = -1
    }

    /// <summary>Kind of data source behind a channel tree or channel id.</summary>
    public enum DataProviderType
    {
        None = 0,
        Unknown = None,
        Pda,
        CytaRio = Pda,
        Signals = Pda,
        Recorder,
        LocalMemory,
        Hd,
        QualeliaHd = Hd,
        HdServer = Hd,
        HDServer = Hd,
        HistoricalData = Hd,
        PerformanceData,
        MeasFile,
        PlrMeasDataAccess,
        All
    }

    public enum SignalTreeDisplayMode
    {
        Toplevel,
        Hierarchical,
        HierarchicalWithModuleName,
        IOSignals,
        SubSignals,
        AllSources
    }

    public delegate void ChannelNodeEventHandler(IChannelTree sender, string id);

    /// <summary>The channel tree control the host creates for channel selection.</summary>
    public interface IChannelTree
    {
        System.Windows.Forms.Control Control { get; }
        ChannelTreeFilter Filter { get; set; }
        string SelectedChannel { get; set; }
        bool MultiSelect { get; set; }
        bool AllowDrag { get; set; }
        string[] GetSelectedChannels();
        void SelectChannels(string[] channels);
        /// <summary>Adds a node that is not a channel (e.g. "unassigned") and returns its id.</summary>
        string AddSpecialNode(string text, System.Drawing.Image image);
        event ChannelNodeEventHandler AfterSelect;
        /// <summary>Raised once after the selection changed, also for a multi selection made in one go.</summary>
        event EventHandler AfterSelectionChanged;
        event ChannelNodeEventHandler DoubleClick;
    }

    public interface IChannelTree2 : IChannelTree
    {
        DataProviderType Providers { get; set; }
    }

    /// <summary>Data object dragged from a channel tree; carries the channel ids.</summary>
    public class ChannelDragObject
    {
        private readonly string[] ids;

        public ChannelDragObject(params string[] ids)
        {
            this.ids = ids;
        }

        public string[] Ids { get { return ids; } }

        /// <summary>The image shown while dragging (a qualelia.View.Utility.DragImage), or null.</summary>
        public object DragImage { get; set; }
    }

    /// <summary>Inspectra calculation results dragged from a tree; each id may name the data channel behind it.</summary>
    public class InspectraChannelDragObject : ChannelDragObject
    {
        private readonly Dictionary<string, string> dataIds;

        public InspectraChannelDragObject(string[] ids, Dictionary<string, string> dataIds)
            : base(ids)
        {
            this.dataIds = dataIds;
        }

        public bool ContainsDataIds { get { return dataIds != null && dataIds.Count > 0; } }

        /// <summary>The data channel id of an Inspectra id, or null when none is known.</summary>
        public string GetDataId(string inspectraId)
        {
            string id;
            return dataIds != null && inspectraId != null && dataIds.TryGetValue(inspectraId, out id) ? id : null;
        }
    }

    public class PQUChannelDragObject : ChannelDragObject
    {
        public PQUChannelDragObject(params string[] ids) : base(ids) { }
    }

    public class WagoChannelDragObject : ChannelDragObject
    {
        public WagoChannelDragObject(params string[] ids) : base(ids) { }
    }

    public class ContextMenuEventArgs : EventArgs
    {
        public ContextMenuEventArgs(ContextMenuStrip contextMenu, ref bool cancel)
            : this(contextMenu, null, ref cancel)
        {
        }

        public ContextMenuEventArgs(ContextMenuStrip contextMenu, Node node, ref bool cancel)
        {
            ContextMenu = contextMenu;
            Node = node;
            Cancel = cancel;
        }

        public ContextMenuStrip ContextMenu { get; private set; }
        /// <summary>The tree node the menu opens on; null for the empty space.</summary>
        public Node Node { get; private set; }
        public bool Cancel { get; set; }
    }

    /// <summary>Channel tree with the signal search.</summary>
    public interface IChannelTree3 : IChannelTree2
    {
        ImageList ImageList { get; }
        List<ISignalSearchResult> Search(string search, bool showSubSignals);
    }

    /// <summary>Channel tree with check boxes and a tree per data provider.</summary>
    public interface IChannelTree4 : IChannelTree3
    {
        bool CheckBoxes { get; set; }
        bool AllowContextMenuNode { get; set; }
        bool SaveInRegistry { get; set; }
        bool ShowSubSignals { get; set; }
        event EventHandler AfterSelectionChanged;
        event EventHandler<ContextMenuEventArgs> BeforeShowContextMenu;
        void BeginStateChange();
        void EndStateChange(bool updateSelection = true);
        void SetBorderStyle(TreeBorderStyle style);
        List<string> GetCheckedKeys(DataProviderType type);
        void SetCheckedKeys(DataProviderType type, List<string> keys);
        /// <summary>Shows only the given ids of the provider; null shows all.</summary>
        void SetSignalIdFilter(DataProviderType type, List<string> ids);
        void SetSignalTreeDisplayMode(DataProviderType provider, SignalTreeDisplayMode displayMode);
    }
}
