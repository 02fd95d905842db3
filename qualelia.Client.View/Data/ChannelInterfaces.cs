using System;
using System.Drawing;

namespace qualelia.Client.Data
{
    /// <summary>Static description of a signal.</summary>
    public interface IChannel
    {
        string IdString { get; }
        string Name { get; }
        string Unit { get; }
        bool Digital { get; }
        bool IsText { get; }
        int ImageIndex { get; }
        int Timebase { get; }
        long TimebaseL { get; }
        string Comment1 { get; }
        string Comment2 { get; }
        int DataType { get; }
    }

    public interface IScaledChannel : IChannel
    {
        double Min { get; }
        double Max { get; }
    }

    /// <summary>A channel reference handed out by a data provider.</summary>
    public interface IChannelInfo
    {
        string Id { get; }
        IChannel Channel { get; }
        bool Valid { get; set; }
        IChannelData Data { get; }
        /// <summary>Copy of the data that the caller may read while the original is written.</summary>
        IChannelData CloneData();
        /// <summary>Index of the data provider; selects the AdvanceInfo of a multi-source view.</summary>
        int ProviderId { get; }
    }

    public interface IChannelInfo2 : IChannelInfo
    {
    }

    public interface ITextChannelInfo
    {
        bool IsTextChannel { get; }
        ITextChannelData GetTextData();
    }

    public interface ITextChannelInfo3 : ITextChannelInfo, IChannelInfo
    {
        int MaxLength { get; }
        ITextChannelData CloneTextData();
    }

    /// <summary>Buffered samples of one channel.</summary>
    public interface IChannelData
    {
        int Timebase { get; }
        long TimebaseL { get; }
        TimeRange AvailableTimeRange { get; }
        /// <summary>Returns an iterator over the requested range, which is cut to the available data.</summary>
        IChannelDataIterator Read(ref TimeRange range);
        float GetFloat(long time);
        double GetDouble(long time);
        long GetLong(long time);
    }

    public interface IInterpolatedChannelData : IChannelData
    {
        double GetInterpolatedDouble(long time);
    }

    public interface IChannelDataIterator
    {
        long Timebase { get; }
        long CurrentX { get; }
        float CurrentValue { get; }
        float CurrentFloat { get; }
        double CurrentDouble { get; }
        long CurrentLong { get; }
        bool CurrentBool { get; }
        void GotoX(long x);
        void NextX(long x);
        void Next();
        /// <summary>Moves to the next stored sample rather than the next time step.</summary>
        void NextPoint();
        bool IsEob();
    }

    public interface ITextChannelData
    {
        ITextChannelDataIterator Read(TimeRange range);
        /// <summary>The text valid at the given time.</summary>
        string GetValue(long time);
    }

    public interface ITextChannelDataIterator
    {
        long CurrentX { get; }
        string CurrentValue { get; }
        void GotoX(long x);
        void Next();
        bool IsEob();
    }

    public interface IDataProvider
    {
        IChannelInfo[] AddReferences(string[] ids);
        void RemoveReferences(string[] ids);
        bool IsDigital(string id);
    }

    public interface IDataProvider2 : IDataProvider
    {
        void AddReferencesEx(string[] ids, out IChannelInfo2[] infos);
    }

    /// <summary>Converts between system time and sample time of the data sources.</summary>
    public interface ITimeSynchronizer
    {
        TimeRange SystemToSample(TimeRange range);
        long SystemToSample(long time);
        TimeRange SampleToSystem(TimeRange range);
        long SampleToSystem(long time);
    }

    public interface ITimeSynchronizer2 : ITimeSynchronizer
    {
        TimeRange SystemToSample(TimeRange range, int baseHandlerId);
        long SystemToSample(long time, int baseHandlerId);
        TimeRange SampleToSystem(TimeRange range, int baseHandlerId);
        long SampleToSystem(long time, int baseHandlerId);
    }

    /// <summary>Reads the parts of a channel id string.</summary>
    public interface IChannelIdParser
    {
        ChannelType GetChannelType(string id);
        string GetDisplayName(string id);
        int GetChannelDimension(string id);
        Image GetImage(string id);
    }

    public interface IChannelIdParser3 : IChannelIdParser
    {
        int GetProviderId(string id);
        string GetModuleName(string id);
    }
}
