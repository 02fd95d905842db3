using System;
using System.Collections.Generic;

namespace qualelia.Client.Data
{
    /// <summary>Iterators that give the value range of a time span without stepping through it.</summary>
    public interface IChannelDataIteratorMinMax : IChannelDataIterator
    {
        void GetMinMax(TimeRange range, out double min, out double max);
    }

    /// <summary>Data whose samples come at irregular times (events); the view redraws only when updated.</summary>
    public interface INonEquidistantChannelData
    {
        bool IsUpdated(long timestamp);
    }

    public interface IChannelErrorInfo
    {
        /// <summary>0 when the channel has no error.</summary>
        int ErrorCode { get; }
    }

    /// <summary>A vector channel: one channel info per element.</summary>
    public interface IVectorChannelInfo2 : IChannelInfo2
    {
        IChannelInfo2[] SubChannels { get; }
    }

    public interface ICameraChannel : IChannel
    {
        string Camera { get; }
        string VideoServer { get; }
    }

    /// <summary>Data providers that collect RemoveReferences calls between Begin and End and carry them out at the end.</summary>
    public interface IDelayedDataProvider2 : IDataProvider2
    {
        void BeginRemoveReferences();
        void EndRemoveReferences();
    }

    /// <summary>One hit of a channel tree search.</summary>
    public interface ISignalSearchResult
    {
        string Key { get; }
        string Id { get; }
        string Name { get; }
        string Comment1 { get; }
        string Comment2 { get; }
        int ImageIndex { get; }
    }

    /// <summary>A hit standing for several signals (e.g. a module).</summary>
    public interface ISignalSearchResultExtended : ISignalSearchResult
    {
        List<string> SignalIds { get; }
    }

    public interface IModuleNumberProvider
    {
        int GetModuleNumber(string id);
    }

    public interface IModuleIdProvider
    {
        string GetInspectraModuleId(int moduleNumber);
    }

    public interface IModuleChannelsProvider
    {
        /// <summary>Ids of the analog channels of the module.</summary>
        List<string> GetAnalogChannels(int moduleNumber, bool signalModuleNumber);
    }

    /// <summary>PQU module information; the objects are the server's PQU info and grid metadata types.</summary>
    public interface IPQUInfoProvider
    {
        object GetPQUInfo(int moduleNumber);
        object GetAllPQUGrids();
        bool IsPQUSignalId(string id);
        bool IsPQUSpectrumModule(int moduleNumber);
        bool IsPQUCPUModule(int moduleNumber);
        bool IsStandardModule(int moduleNumber);
    }

    public interface IWagoInfoProvider
    {
        object GetWagoInfo(int moduleNumber);
        bool IsWagoSignalId(string id);
        object GetAllWagoGrids();
    }

    /// <summary>Writes values to output channels of the server.</summary>
    public interface IChannelDataWriter
    {
        float GetCurrentValue(string id);
        void FlipDigitalChannel(string id);
        void WriteChannelValue(string id, float value);
        void WriteTextChannelValue(string id, string value);
    }

    public interface IChannelPropertiesProvider
    {
        /// <summary>The description of a channel without adding a reference to its data; null when unknown.</summary>
        IChannel GetChannel(string id);
    }

    /// <summary>Calculation information of Inspectra (FFT/cycle) calculations by id.</summary>
    public interface IInspectraInfoProvider
    {
        object GetInspectraInfo(string id);
    }

    public interface IInspectraChannelInfo
    {
        IInspectraChannelData GetInspectraData();
    }

    /// <summary>Buffered Inspectra results; Read returns an IInspectraChannelDataIterator.</summary>
    public interface IInspectraChannelData : IChannelData
    {
        /// <summary>Adds a result the server sent to the channel's buffer.</summary>
        void addObject(object o);
    }

    public interface IInspectraChannelDataIterator : IChannelDataIterator
    {
        /// <summary>The result object at the current position.</summary>
        object CurrentResultValue { get; }
    }
}
