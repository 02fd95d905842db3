using System;
using System.Collections.Generic;

namespace qualelia.HD.Client.Interfaces
{
    /// <summary>A value read from an HD iterator, offered in every numeric form.</summary>
    public interface IHdChannelValue
    {
        float FloatValue { get; }
        double DoubleValue { get; }
        long LongValue { get; }
        bool BoolValue { get; }
        string StringValue { get; }
        /// <summary>False for a gap (no value at this stamp).</summary>
        bool Valid { get; }
        IHdChannelValue Clone();
    }

    /// <summary>Describes the data an iterator returns.</summary>
    public class HdIteratorDetails
    {
        public string Name = "";
        public string Unit = "";
        public string Comment1 = "";
        public string Comment2 = "";
    }

    /// <summary>Walks the samples a request returned; X is the server time stamp in ticks.</summary>
    public interface IHdIterator
    {
        long X { get; }
        IHdChannelValue Y { get; }
        long XStart { get; }
        long XStop { get; }
        HdIteratorDetails Details { get; }
        bool IsEob();
        void Next();
        void GotoX(long x);
    }

    public interface IHdTimeIterator : IHdIterator
    {
        long Timebase { get; }
        bool TimebaseFixed { get; }
        void AdvanceX(long x);
        /// <summary>Moves to the next value and returns the time it spans.</summary>
        long NextY();
        long GetTimebaseMin(long begin, long end);
        void GetValueRange(long begin, long end, out double min, out double max);
    }

    /// <summary>A length-based iterator; L is the length position.</summary>
    public interface IHdLengthIterator : IHdIterator
    {
        long L { get; }
        long Timebase { get; }
        bool TimebaseFixed { get; }
        int Lengthbase { get; }
        void AdvanceX(long x);
        void GotoL(long l);
        /// <summary>Moves to the next value; gives the time and the length it spans.</summary>
        void NextY(out long xSpan, out long lengthSpan);
        int GetLengthbaseMin(long start, long stop);
        void GetValueRangeX(long begin, long end, out double min, out double max);
        void AddGapsL(List<long> gaps, long xLength, long yLength);
        void AddProductRangesL(List<ProductRangeInfo> productRanges, long xLength, long yLength);
    }

    public interface IHdEventIterator : IHdIterator
    {
        void AdvanceX(long x);
        /// <summary>The named field of the current event: its text, number or binary data; false when the event lacks it.</summary>
        bool GetFieldValue(string name, out string text, out float value, out byte[] data);
    }

    /// <summary>A length range [Start, Stop].</summary>
    public struct LengthRange
    {
        public long Start;
        public long Stop;

        public LengthRange(long start, long stop) { Start = start; Stop = stop; }

        /// <summary>A range that is not valid until both ends are set.</summary>
        public static LengthRange Invalid { get { return new LengthRange(0, -1); } }

        public bool IsValid() { return Start <= Stop; }
    }

    /// <summary>A product (a piece measured along its length) inside a length-based store.</summary>
    public struct ProductRangeInfo
    {
        public long Start;
        public long Stop;
        public double StartRel;
        public double StopRel;
    }

    /// <summary>An HD signal referenced through the channel manager.</summary>
    public interface IHdChannel
    {
        string Id { get; }
        string Name { get; }
        HdChannelType Type { get; }
        bool Active { get; }
        bool Valid { get; }
        int ErrorCode { get; }
        double VisualMin { get; }
        double VisualMax { get; }
        /// <summary>Sends the request added before; its callback runs when the data arrives.</summary>
        void ExecuteRequest(int requestId);
    }

    public interface IHdTimeChannel : IHdChannel
    {
        int AddRequest(long begin, long end, int pixelRange, bool scroll, Action<int, IHdTimeIterator> callback);
        int AddLevelRequest(long begin, long end, int level, bool live, Action<int, IHdTimeIterator> callback);
    }

    public interface IHdLengthChannel : IHdChannel
    {
        int AddLengthRequest(long from, long to, bool scroll, Action<int, IHdLengthIterator> callback);
        int AddSpanRequest(long timeStamp, long lengthSpan, HdLengthAlign align, Action<int, IHdLengthIterator> callback);
        int AddTimeRequest(long begin, long end, bool live, Action<int, IHdLengthIterator> callback);
    }

    public interface IHdEventChannel : IHdChannel
    {
        int AddRequest(long begin, long end, int maxCount, bool live, Action<int, IHdEventIterator> callback);
    }

    public interface IHdTextChannel : IHdChannel
    {
        int AddRequest(long begin, long end, int pixelRange, bool scroll, Action<int, IHdIterator> callback);
    }

    public interface IHdCameraChannel : IHdTimeChannel
    {
        string CameraName { get; }
        string CameraServer { get; }
    }

    /// <summary>A vector signal; its sub-channels can change while connected.</summary>
    public interface IHdVectorChannel : IHdChannel
    {
        IHdChannel[] SubChannels { get; }
        event Action SubChannelsUpdated;
    }

    /// <summary>Reference-counts the channels that views use.</summary>
    /// <summary>How the channel manager hands out numeric data: times in local time, decimated to the view.</summary>
    [Flags]
    public enum HdNumericDataMode
    {
        None = 0,
        Localtime = 1,
        Decimated = 2
    }

    public interface IHdChannelManager
    {
        HdNumericDataMode NumericDataMode { get; set; }
        /// <summary>Raised when the set of referenced channels changed.</summary>
        event EventHandler ReferencesChanged;
        IHdChannel[] AddReferences(string[] ids);
        void RemoveReferences(string[] ids);
        bool ContainsActive(string[] ids);
    }

    /// <summary>Converts between the client's clock and the server's.</summary>
    public interface IHdTimeSynchronizer
    {
        long LocalToServer(long localTicks);
        long ServerToLocal(long serverTicks);
    }

    /// <summary>A signal found by the signal tree's search.</summary>
    public interface ISignalSearchResult
    {
        string Id { get; }
        string Key { get; }
        string Name { get; }
        string Comment1 { get; }
        string Comment2 { get; }
        string Module { get; }
        string Group { get; }
        object Tag { get; }
        int ImageIndex { get; }
        int ProviderId { get; }
    }

    public interface ISignalSearchResultExtended : ISignalSearchResult
    {
        string[] SignalIds { get; }
    }
}
