/*
 * Enumerations shared by the HD client: signal kinds with a static classifier, tree-view modes and
 * filters, login and naming flags, length alignment and connection outcomes. HdChannelTypeEnum
 * answers each question with explicit comparisons. As a result, a new HdChannelType member counts
 * as time-based in IsTime unless it is also added to one of the excluded sets.
 */
using System;

namespace qualelia.HD.Client.Interfaces
{
    /// <summary>The kind of an HD signal; encoded in every HD id.</summary>
    public enum HdChannelType
    {
        /// <summary>
        /// Unknown is 0, the default value; the other members number consecutively in declaration
        /// order, so inserting a member shifts every value after it.
        /// </summary>
        Unknown = 0,
        Normal, NormalFiltered, Calculated, Seconds, MilliSeconds,
        Analog, Digital, Boolean, Text, Event, Result, Binary, Geometry, DateTimeDouble, Complex,
        AnalogLength, DigitalLength, LengthBoolean, hdctBitField, hdctLengthBitField,
        Vector, XYVector, InputVector, CalculatedVector, VectorEvent, SignalEvent, hdceEvent, HdEventField,
        InputText, TextFile, InputByteFile, XML_Value, XML_Array,
        Video, Sound, Media, TimeCamera, LengthCamera, HdVideoIfra, HdVideoIfri,
        PqScope, PqPhasor, PeakCurve, ArrayCurve, AggregateCurve, AggregateAnalog, AggregateDigital,
        AnalogBinaryOutputStatistics, DigitalBinaryOutputStatistics, ArrayCurveBinaryOutputStatistics, AggregateCurveBinaryOutputStatistics,
        HdDuration, HdLength, HdScanArray, HdStartLength, HdStartStamp, HdText, HdVector
    }

    /// <summary>Classifies channel types.</summary>
    public static class HdChannelTypeEnum
    {
        /// <summary>
        /// Exactly seven members count as length-based.
        /// </summary>
        public static bool IsLength(HdChannelType t)
        {
            return t == HdChannelType.AnalogLength || t == HdChannelType.DigitalLength || t == HdChannelType.LengthBoolean
                || t == HdChannelType.hdctLengthBitField || t == HdChannelType.LengthCamera || t == HdChannelType.HdLength
                || t == HdChannelType.HdStartLength;
        }

        /// <summary>
        /// Seven members, from both the time and the length families, count as digital.
        /// </summary>
        public static bool IsDigital(HdChannelType t)
        {
            return t == HdChannelType.Digital || t == HdChannelType.Boolean || t == HdChannelType.DigitalLength
                || t == HdChannelType.LengthBoolean || t == HdChannelType.hdctBitField || t == HdChannelType.hdctLengthBitField
                || t == HdChannelType.AggregateDigital;
        }

        /// <summary>
        /// Six members count as vectors.
        /// </summary>
        public static bool IsVector(HdChannelType t)
        {
            return t == HdChannelType.Vector || t == HdChannelType.XYVector || t == HdChannelType.InputVector
                || t == HdChannelType.CalculatedVector || t == HdChannelType.VectorEvent || t == HdChannelType.HdVector;
        }

        /// <summary>
        /// Everything that is neither Unknown, length-based, nor one of the four event kinds counts
        /// as time-based: IsTime(Digital) is true, IsTime(AnalogLength) false, and Text and Video
        /// also count as time.
        /// </summary>
        public static bool IsTime(HdChannelType t)
        {
            return t != HdChannelType.Unknown && !IsLength(t) && t != HdChannelType.Event && t != HdChannelType.hdceEvent
                && t != HdChannelType.SignalEvent && t != HdChannelType.HdEventField;
        }
    }

    public enum HdTreeMode { Modules, ModuleGroupSignal, Categorized, AllSources, SubSignals, Searchable }

    public enum HdTreeWriteFilter { All, Active, Inactive, LastConfiguration }

    /// <summary>
    /// Each member is a single bit up to 1 &lt;&lt; 30, so the values stay positive in an int.
    /// StoresMask and Signals are unions for testing several bits at once, for example (f &amp;
    /// StoresMask) != 0.
    /// </summary>
    [Flags]
    public enum HdTreeLogicalFilter
    {
        Analog = 1 << 0, Digital = 1 << 1, Inputs = 1 << 2, Outputs = 1 << 3, Local = 1 << 4, Extern = 1 << 5,
        Event = 1 << 6, EventField = 1 << 7, Vector = 1 << 8, InVector = 1 << 9, Math = 1 << 10, Inspectra = 1 << 11,
        RemoteControl = 1 << 12, Stored = 1 << 13, Inactive = 1 << 14, Broken = 1 << 15, Duplicates = 1 << 16,
        Empty = 1 << 17, OnlyData = 1 << 18, OnlyVisible = 1 << 19, OnlyVisibleWithoutPrefix = 1 << 20,
        Validity = 1 << 21, Writability = 1 << 22, WriteAccess = 1 << 23, Folder = 1 << 24,
        Store = 1 << 25, Stores = 1 << 26, StoresFolder = 1 << 27, Events = 1 << 28, FileEvents = 1 << 29,
        Count = 1 << 30,
        StoresMask = Store | Stores | StoresFolder,
        Signals = Analog | Digital | Vector | Event
    }

    /// <summary>
    /// Primary and Measure share TimeBased's value, and Length and Channel share LengthBased's, so
    /// comparisons treat each alias as equal to its base member.
    /// </summary>
    public enum HdTreeTypeFilter
    {
        Normal, Calculated, Event, Events, LengthBased, TimeBased, Store, DataStore,
        Analog, Digital, AnalogAndDigital, Adapter, Modules, MyLanDataExpress, Pda, Recordings, RequestChannels,
        // the views name a time store filter and a length store filter each by several names
        Primary = TimeBased, Measure = TimeBased, Length = LengthBased, Channel = LengthBased
    }

    /// <summary>
    /// All leaves out NoContextMenu, which must be added separately.
    /// </summary>
    [Flags]
    public enum HdTreeContextOptions
    {
        None = 0, Rename = 1, Report = 2, Advanced = 4, Advanced2 = 8, NoContextMenu = 16,
        All = Rename | Report | Advanced | Advanced2
    }

    [Flags]
    public enum HdUserLoginOptions
    {
        /// <summary>
        /// Bit flags that can be combined; None is 0.
        /// </summary>
        None = 0, ShowLoginDialog = 1, ShowOnAuthenticationFailure = 2, NoLoginDialog = 4, SkipLogin = 8, UserNameProvided = 16
    }

    public enum HdLengthAlign { Left, Center, Right, MaintainLeft, MaintainCenter, RoundToClosest }

    [Flags]
    public enum HdSignalNameOptions { None = 0, Server = 1, Store = 2 }

    /// <summary>Which parts a display name shows (a signal's name, or the longer report text).</summary>
    [Flags]
    public enum HdSignalNamePermissions { None = 0, Name = 1, Id = 2, Comment = 4, SummaryReport = Name | Comment, RuleEditor = Name | Id }

    /// <summary>
    /// Connection outcomes; Ok is 0, the default value.
    /// </summary>
    public enum HdConnectResult { Ok, InvalidServerOrPort, Canceled, Failed }
}
