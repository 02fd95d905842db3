using System;

namespace cytaRio.Shared.Gui.Controls.Tree
{
    /// <summary>
    /// Bit flags of what the signal tree shows; combine with bitwise OR.
    /// </summary>
    [Flags]
    public enum SignalTreeFilter : long
    {
        None = 0,
        Analog = 1,
        Digital = 2,
        /// <summary>Technostring (text) signals.</summary>
        Technostring = 4,
        /// <summary>Special nodes added by AddSpecialNode.</summary>
        SpecialNodes = 8,
        /// <summary>Invalid signals and empty groups.</summary>
        Invalid = 16,
        /// <summary>Temporarily disabled signals.</summary>
        TempDisabled = 32,
        Vector = 64,
        Camera = 128,
        OnlyWriteable = 256,
        Inspectra = 512,
        InspectraOrbit = 1024,
        InCycle = 2048,
        PQU = 4096,
        Placeholders = 8192,
        GlobalInfoFields = 1L << 14,
        ChannelInfoFields = 1L << 15,
        // filters of the I/O manager's trees
        Libraries = 1L << 16,
        Modules = 1L << 17,
        Inputs = 1L << 18,
        Outputs = 1L << 19,
        Type = 1L << 20,
        Connected = 1L << 21,
        Array = 1L << 22,
        Fds = 1L << 23,
        ReplayFiles = 1L << 24,
        Software = 1L << 25,
        System = 1L << 26,
        Behavior = 1L << 27,
        IecI = 1L << 28,
        IvI = 1L << 29,
        ModulesI = 1L << 30,
        Sinumerik = 1L << 31,
        Inactive = 1L << 32,
        ProcessData = 1L << 33,
        DiscreteOnly = 1L << 34,
        OnlySignals = 1L << 35,
        Text = Technostring,
        AnalogAndDigital = Analog | Digital,
        AnyAnalog = Analog | Vector,
        AnalogAndText = Analog | Technostring,
        OnlyDigital = Digital | DiscreteOnly,
        /// <summary>Analog and digital signals.</summary>
        Default = Analog | Digital,
        All = Analog | Digital | Technostring | Vector | Camera | Inspectra | InspectraOrbit | InCycle | PQU,
        // restrictions of the client's combined tree, handed on to the HD part (HdTreeLogicalFilter)
        /// <summary>Only valid signals (HD: Validity).</summary>
        OnlyValid = 1L << 36,
        /// <summary>Only visible signals (HD: OnlyVisible, OnlyVisibleWithoutPrefix).</summary>
        OnlyVisible = 1L << 37,
        /// <summary>Signals inside vectors (HD: InVector).</summary>
        IncludeInVectors = 1L << 38,
        /// <summary>Math signals (HD: Math).</summary>
        ShowMathSignals = 1L << 39,
        /// <summary>Remote control signals (HD: RemoteControl).</summary>
        ShowRemoteSignals = 1L << 40,
        /// <summary>Acquisition signals only: the HD part is left out.</summary>
        OnlyPdaMeasure = 1L << 41,
        // the names the client's level and archiver panels use for the same filters
        Binary = Digital,
        BoolSignal = Digital,
        Cameras = Camera,
        TechnoOnly = Technostring,
        AnalogDigital = AnalogAndDigital,
        ShowAnalogAndDigital = AnalogAndDigital,
        ShowInputs = Inputs,
        Valid = OnlyValid,
        // the names of the data store pages
        Signals = AnalogAndDigital,
        BoolAndNumbers = AnalogAndDigital,
        AnalogDigitalMeasurements = AnalogAndDigital,
        IOChannel = AnalogAndDigital,
        Tool = AnalogAndDigital,
        Readable = AnalogAndDigital,
        /// <summary>Text signals besides the analog and digital ones (coil ids and lengths).</summary>
        StringSignals = Analog | Digital | Technostring,
        Hidden = TempDisabled,
        Info = GlobalInfoFields | ChannelInfoFields,
        Events = Technostring,
        // the archiver's DB time, MindSphere and Kafka topic panels: the acquisition server's signals,
        // the Inspectra expert modules and the Inspectra orbit (circular) modules
        Server = OnlyPdaMeasure,
        Expert = Inspectra,
        Circular = InspectraOrbit,
        // the names the client's property pages (PropertyGridHits) use: signals that carry a number
        // (analog), integer or digital signals, boolean signals
        GeneralDoubleOutput = Analog,
        GeneralIntegerDigital = AnalogAndDigital,
        UnitBoolean = Digital,
        // the parts the client's signal tree (ClientTreeControl) adds to its tree
        /// <summary>The client's channel list.</summary>
        FilterChannelListBit = 1L << 42,
        /// <summary>Post analysis results.</summary>
        FilterShowPostAnalysisBit = 1L << 43,
        /// <summary>Results of the data converter.</summary>
        FilterShowDatCoResultBit = 1L << 44
    }

    /// <summary>
    /// Bit flags of the tree levels (and signal kinds of the I/O manager's trees); combine with bitwise OR.
    /// </summary>
    [Flags]
    public enum SignalTreeMode
    {
        Modules = 1,
        Groups = 2,
        Signals = 4,
        All = Modules | Groups | Signals,
        ANALOG = 8,
        DISCRETE = 16,
        /// <summary>Signals of a recorded file.</summary>
        DatFile = 32,
        /// <summary>All signals with their sub signals.</summary>
        AllPlusSubSignals = 64,
        /// <summary>The modules with their I/O signals.</summary>
        IOSignalsModules = 128,
        AnalogAndDigital = ANALOG | DISCRETE,
        /// <summary>Analog and digital signals, each sorted by name (the client's signal tree).</summary>
        AnalogDigitalAlphabetic = 256
    }
}
