/*
 * Adapts HD server channels for the client. HdVectorChannelInfo binds a vector channel, builds one
 * child ibaeg per sub-channel and fans a data request out to all of them. It reports to its caller
 * once the last sub-channel answers. HdChannelWrapper and its subclasses expose an IHdChannel as
 * IScaledChannel and IChannel, and Create picks the subclass from the channel type. Each subclass
 * issues the kind of request its channel supports and keeps the caller's callback in a table keyed
 * by request id until the server reports that id as done.
 */
using qualelia.Client.Data;
using qualelia.Data;
using qualelia.HD.Client.Interfaces;
using qualelia.Logging;
using System;
using System.Collections.Generic;

namespace qualelia.Plugins
{
    class HdVectorChannelInfo : ibaeg, IVectorChannelInfo2, IChannelInfo2
    {
        protected IHdVectorChannel vectorChannel;
        protected HdChannelWrapper[] subChannelWrappers;
        protected ibaeg[] subChannels;
        /// <summary>
        /// Replies still due for the current request, decremented under syncRoot in
        /// OnSubChannelData.
        /// </summary>
        protected int pendingCount;
        protected object syncRoot;
        protected Action<ibaeg.bx> completedCallback;

        public HdVectorChannelInfo(String id, IHdTimeSynchronizer synchronizer)
          : base(id, synchronizer)
        {
            afn = id;
            ibaf = synchronizer;
            syncRoot = new object();
        }

        /// <summary>
        /// Exposes the first sub-channel's data, or null before any sub-channels are loaded or when
        /// there are none. CloneData follows the same rule.
        /// </summary>
        public override IChannelData Data
        {
            get
            {
                if (subChannels == null || subChannels.Length == 0)
                    return null;
                else
                    return subChannels[0].Data;
            }
        }
        public override IChannelData CloneData()
        {
            if (subChannels == null || subChannels.Length == 0)
                return null;
            else
                return subChannels[0].CloneData();
        }

        /// <summary>
        /// Binds a channel the server reported as invalid. ibae is cleared, ibad is set to null,
        /// and a wrapper is created when a channel is given. If it is a vector channel, its
        /// sub-channels are loaded now and reloaded whenever the server raises SubChannelsUpdated.
        /// </summary>
        public override void ibag(IHdChannel channel)
        {
            this.vectorChannel = channel as IHdVectorChannel;
            ibae = false;
            ibad = null;
            if (channel == null)
            {
                ibac = null;
            }
            else
            {
                ibac = HdChannelWrapper.Create(channel);
                if (vectorChannel != null)
                {
                    LoadSubChannels();
                    vectorChannel.SubChannelsUpdated += LoadSubChannels;
                }
            }
            base.ibai(channel);
        }

        /// <summary>
        /// Binds a valid channel. Anything that is not a vector channel leaves the wrapper unset
        /// and ibae false. A vector channel loads its sub-channels, subscribes to updates and sets
        /// ibae.
        /// </summary>
        public override void ibah(IHdChannel channel)
        {
            this.vectorChannel = channel as IHdVectorChannel;
            if (vectorChannel == null)
            {
                ibac = null;
                ibad = null;
                ibae = false;
            }
            else
            {
                ibac = HdChannelWrapper.Create(vectorChannel);
                LoadSubChannels();
                vectorChannel.SubChannelsUpdated += LoadSubChannels;
                ibae = true;
            }
            base.ibai(channel);
        }

        /// <summary>
        /// Rebuilds both arrays from the server's current list with matching indexes. Each
        /// sub-channel becomes its own ibaeg, bound through ibah with the same synchronizer. New
        /// arrays replace the old ones, so an array obtained earlier through SubChannels keeps its
        /// old contents.
        /// </summary>
        private void LoadSubChannels()
        {
            int l = vectorChannel.SubChannels.Length;
            subChannelWrappers = new HdChannelWrapper[l];
            subChannels = new ibaeg[l];
            for (int i = 0; i < l; ++i)
            {
                subChannelWrappers[i] = HdChannelWrapper.Create(vectorChannel.SubChannels[i]);
                subChannels[i] = new ibaeg(vectorChannel.SubChannels[i].Id, ibaf);
                subChannels[i].ibah(vectorChannel.SubChannels[i]);
            }
        }

        /// <summary>
        /// pendingCount comes from subChannelWrappers, which LoadSubChannels keeps the same length
        /// as subChannels. With no sub-channels, no request is sent and the callback never runs. A
        /// second call before all replies arrive replaces both the count and the callback.
        /// </summary>
        public override void ibaj(TimeRange range, bool live, Action<ibaeg.bx> callback)
        {
            pendingCount = subChannelWrappers.Length;
            completedCallback = callback;
            foreach (var x in subChannels)
                x.ibaj(range, live, OnSubChannelData);
        }

        /// <summary>
        /// Invokes the stored callback once, inside the lock, when the count reaches zero, and
        /// passes only that final reply. For example, with three sub-channels the first two results
        /// are dropped and the third is forwarded.
        /// </summary>
        public void OnSubChannelData(ibaeg.bx result)
        {
            lock (syncRoot)
            {
                --pendingCount;
                if (pendingCount == 0)
                    completedCallback.Invoke(result);
            }
        }

        /// <summary>
        /// Returns the current array reference, which is null until sub-channels are loaded.
        /// </summary>
        public IChannelInfo2[] SubChannels
        {
            get
            {
                IChannelInfo2[] t = subChannels;
                return t;
            }
        }

    }

    /// <summary>
    /// Abstract base class for HD channels
    /// </summary>
    abstract class HdChannelWrapper : IScaledChannel, IChannel
    {
        /// <summary>
        /// Caller callbacks keyed by the request id the HD channel returned. Entries are added
        /// before the request executes and removed when it completes.
        /// </summary>
        protected Dictionary<int, PendingRequest> pendingRequests;
        protected IHdChannel channel;
        /// <summary>
        /// The iterator from the most recently completed request. It supplies the name, unit,
        /// comments and a fixed timebase, so Name is empty and Unit and the comments are null until
        /// a request has finished.
        /// </summary>
        protected IHdIterator iterator;

        public abstract int Timebase { get; }
        public abstract long TimebaseL { get; }
        public abstract void RequestData(TimeRange range, bool live, Action<RequestResult> callback, object state);
        public abstract void OnRequestDone(int requestId, IHdIterator result);

        /// <summary>
        /// What a wrapper hands to the caller when a request finishes: the server's iterator, the
        /// channel, the caller's state object and the range that was asked for.
        /// </summary>
        public struct RequestResult
        {
            public IHdIterator Iterator;
            public IHdChannel Channel;
            public object State;
            public TimeRange Range;

            public RequestResult(IHdIterator iterator, IHdChannel channel, object state, TimeRange range)
            {
                this.Iterator = iterator;
                this.Channel = channel;
                this.State = state;
                this.Range = range;
            }
        }
        protected class PendingRequest
        {
            public Action<RequestResult> Callback;
            public object State;
            public TimeRange Range;

            public PendingRequest(Action<RequestResult> callback, object state, TimeRange range)
            {
                this.Callback = callback;
                this.State = state;
                this.Range = range;
            }
        }

        public HdChannelWrapper(IHdChannel channel)
        {
            this.channel = channel;
            pendingRequests = new Dictionary<int, PendingRequest>();
        }
        #region IScaledChannel members
        public string IdString { get { return channel.Id; } }
        public string Name { get { return iterator != null && iterator.Details != null ? iterator.Details.Name : ""; } }
        public string Unit { get { return iterator?.Details?.Unit; } }
        public bool Digital { get { return channel.Type == HdChannelType.Digital || channel.Type == HdChannelType.DigitalLength; } }
        public bool IsText { get { return channel.Type == HdChannelType.Text; } }
        /// <summary>
        /// ImageIndex and DataType are 1 for digital and digital length channels, and 0 otherwise.
        /// </summary>
        public int ImageIndex { get { return Digital ? 1 : 0; } }
        public string Comment1 { get { return iterator?.Details?.Comment1; } }
        public string Comment2 { get { return iterator?.Details?.Comment2; } }
        public int DataType { get { return Digital ? 1 : 0; } }
        public double Min { get { return channel.VisualMin; } }
        public double Max { get { return channel.VisualMax; } }
        /// <summary>
        /// Indicates channel contains valid data
        /// </summary>
        public bool IsValid { get { return channel.Valid; } }
        /// <summary>
        /// Reason why validity is not given
        /// </summary>
        public int ErrorCode { get { return channel.ErrorCode; } }
        /// <summary>
        /// Indicates the channel is active
        /// </summary>
        public bool IsActive { get { return channel.Active; } }
        #endregion

        /// <summary>
        /// Analog, digital, vector and text channels share the time wrapper. Length channels use
        /// the length wrapper, video and sound use the media wrapper, and events use the event
        /// wrapper. Other types, such as Media and the XML types, give null.
        /// </summary>
        public static HdChannelWrapper Create(IHdChannel channel)
        {
            switch (channel.Type)
            {
                case HdChannelType.Analog:
                case HdChannelType.Digital:
                case HdChannelType.Vector:
                    return new HdTimeChannelWrapper(channel);
                case HdChannelType.AnalogLength:
                case HdChannelType.DigitalLength:
                    return new HdLengthChannelWrapper(channel);
                case HdChannelType.Video:
                case HdChannelType.Sound:
                    return new HdMediaChannelWrapper(channel);
                case HdChannelType.Text:
                    return new HdTimeChannelWrapper(channel);
                case HdChannelType.Event:
                    return new HdEventChannelWrapper(channel);
                default:
                    return null;
            }
        }
    }

    /// <summary>
    /// Used for time channels
    /// </summary>
    class HdTimeChannelWrapper : HdChannelWrapper
    {
        public HdTimeChannelWrapper(IHdChannel channel)
            : base(channel)
        {
        }

        public override int Timebase
        {
            get
            {
                return (int)TimebaseL;
            }
        }

        /// <summary>
        /// Uses the last iterator's timebase when it is fixed, and otherwise 100 ms, which is
        /// 1,000,000 ticks. Timebase casts this value to int.
        /// </summary>
        public override long TimebaseL
        {
            get
            {
                var timeIterator = iterator as IHdTimeIterator;
                if (timeIterator != null && timeIterator.TimebaseFixed)
                    return timeIterator.Timebase;

                return TimeSpan.FromMilliseconds(100).Ticks;
            }
        }

        /// <summary>
        /// The pending entry is added under the same lock that covers creating the request, and
        /// before ExecuteRequest, so OnRequestDone can find it however soon the reply arrives.
        /// </summary>
        public override void RequestData(TimeRange range, bool live, Action<RequestResult> callback, object state)
        {
            int requestId;
            lock (pendingRequests)
            {
                var timeChannel = channel as IHdTimeChannel;
                requestId = timeChannel.AddLevelRequest(range.Begin, range.End, 0, live, OnRequestDone);

                pendingRequests.Add(requestId, new PendingRequest(callback, state, range));
            }

            channel.ExecuteRequest(requestId);
        }

        /// <summary>
        /// Removes the entry under the lock and invokes the callback outside it. A request id that
        /// is not in the table is ignored. The iterator is kept so the metadata properties reflect
        /// the latest reply.
        /// </summary>
        public override void OnRequestDone(int requestId, IHdIterator result)
        {
            PendingRequest request = null;
            lock (pendingRequests)
            {
                if (pendingRequests.TryGetValue(requestId, out request))
                    pendingRequests.Remove(requestId);
            }
            if (request != null)
            {
                iterator = result;
                request.Callback.Invoke(new RequestResult(result, channel, request.State, request.Range));
            }
        }

    }

    /// <summary>
    /// Used for event channels
    /// </summary>
    class HdEventChannelWrapper : HdChannelWrapper
    {
        public HdEventChannelWrapper(IHdChannel channel)
            : base(channel)
        {
        }

        public override int Timebase
        {
            get
            {
                return (int)TimebaseL;
            }
        }

        public override long TimebaseL
        {
            get
            {
                var timeIterator = iterator as IHdTimeIterator;
                if (timeIterator != null && timeIterator.TimebaseFixed)
                    return timeIterator.Timebase;

                return TimeSpan.FromMilliseconds(100).Ticks;
            }
        }

        /// <summary>
        /// Same flow as the time wrapper, but the request is built with the event channel's
        /// AddRequest.
        /// </summary>
        public override void RequestData(TimeRange range, bool live, Action<RequestResult> callback, object state)
        {
            int requestId;
            lock (pendingRequests)
            {
                var eventChannel = channel as IHdEventChannel;
                requestId = eventChannel.AddRequest(range.Begin, range.End, 0, live, OnRequestDone);

                pendingRequests.Add(requestId, new PendingRequest(callback, state, range));
            }

            channel.ExecuteRequest(requestId);
        }

        /// <summary>
        /// Matches the time wrapper: unknown ids are ignored and the callback runs outside the
        /// lock.
        /// </summary>
        public override void OnRequestDone(int requestId, IHdIterator result)
        {
            PendingRequest request = null;
            lock (pendingRequests)
            {
                if (pendingRequests.TryGetValue(requestId, out request))
                    pendingRequests.Remove(requestId);
            }
            if (request != null)
            {
                iterator = result;
                request.Callback.Invoke(new RequestResult(result, channel, request.State, request.Range));
            }
        }
    }

    /// <summary>
    /// Used for length based channels
    /// </summary>
    class HdLengthChannelWrapper : HdChannelWrapper
    {
        public HdLengthChannelWrapper(IHdChannel channel)
            : base(channel)
        {
        }

        public override int Timebase
        {
            get
            {
                return (int)TimebaseL;
            }
        }

        /// <summary>
        /// Falls back to 100 ms in ticks unless the last length iterator reports a fixed timebase.
        /// </summary>
        public override long TimebaseL
        {
            get
            {
                var lengthIterator = iterator as IHdLengthIterator;
                if (lengthIterator != null && lengthIterator.TimebaseFixed)
                    return lengthIterator.Timebase;

                return TimeSpan.FromMilliseconds(100).Ticks;
            }
        }

        /// <summary>
        /// Builds the request with AddTimeRequest on the length channel and stores the pending
        /// entry before the request executes.
        /// </summary>
        public override void RequestData(TimeRange range, bool live, Action<RequestResult> callback, object state)
        {
            int requestId;
            lock (pendingRequests)
            {
                var lengthChannel = channel as IHdLengthChannel;
                requestId = lengthChannel.AddTimeRequest(range.Begin, range.End, live, OnRequestDone);

                pendingRequests.Add(requestId, new PendingRequest(callback, state, range));
            }

            channel.ExecuteRequest(requestId);
        }

        public override void OnRequestDone(int requestId, IHdIterator result)
        {
            PendingRequest request = null;
            lock (pendingRequests)
            {
                if (pendingRequests.TryGetValue(requestId, out request))
                    pendingRequests.Remove(requestId);
            }
            if (request != null)
            {
                iterator = result;
                request.Callback.Invoke(new RequestResult(result, channel, request.State, request.Range));
            }
        }
    }

    /// <summary>
    /// Used for media channel (video, audio)
    /// </summary>
    class HdMediaChannelWrapper : HdTimeChannelWrapper, ICameraChannel
    {
        public HdMediaChannelWrapper(IHdChannel channel)
            : base(channel)
        {
        }

        /// <summary>
        /// Camera and VideoServer come from the channel when it is an IHdCameraChannel, and are
        /// empty strings otherwise.
        /// </summary>
        public string Camera
        {
            get
            {
                var cameraChannel = channel as IHdCameraChannel;
                return cameraChannel != null ? cameraChannel.CameraName : "";
            }
        }

        public string VideoServer
        {
            get
            {
                var cameraChannel = channel as IHdCameraChannel;
                return cameraChannel != null ? cameraChannel.CameraServer : "";
            }
        }
    }
}
