/*
 * Serves as the common base for a chart's data channels and maps reader channel types to the
 * subclass that handles them. Create picks the subclass from the reader channel's type. Any
 * unmatched type that still reads over time becomes a time channel, and anything else becomes an
 * error channel for that id. Subclasses supply the metadata and Request, which reports results
 * through the CallbackInfo callbacks.
 */
using System;
using System.Collections.Generic;
using qualelia.HD.Client;
using qualelia.HD.Client.Interfaces;
using qualelia.Client.Data;

namespace qualelia.View.GraphMan
{
    public abstract class HdChannel
    {
        /// <summary>
        /// Passed to a request's callback with the channel that answered and the stamp its data
        /// stops at.
        /// </summary>
        public struct CallbackInfo
        {
            public CallbackInfo(HdChannel channel, long stopStamp)
            {
                Channel = channel;
                StopStamp = stopStamp;
            }

            public long StopStamp;
            public HdChannel Channel;
        }

        /// <summary>
        /// Shared by subclasses for pending request callbacks, keyed by an int.
        /// </summary>
        protected Dictionary<int, Action<CallbackInfo>> requests;

        protected HdChannel()
        {
            requests = new Dictionary<int, Action<CallbackInfo>>();
        }

        public static HdChannel Create(string id, IHdChannel chan)
        {
            switch (chan.Type)
            {
                case HdChannelType.HdStartStamp:
                case HdChannelType.HdDuration:
                    return new HdTimeChannel(chan);
                case HdChannelType.HdStartLength:
                case HdChannelType.HdLength:
                    return new HdLengthChannel(chan);
                case HdChannelType.HdVideoIfra:
                case HdChannelType.HdVideoIfri:
                    return HdCameraChannel.Create(chan);
                case HdChannelType.HdText:
                    return new HdTextChannel(chan);
                case HdChannelType.HdEventField:
                    // An event-field id with no field name is treated as a plain text channel.
                    if (HdId.GetEventFieldName(id) == string.Empty) return new HdTextChannel(chan);
                    return new HdEventFieldChannel(chan, id);
                case HdChannelType.HdVector:
                case HdChannelType.HdScanArray:
                    return new HdVectorChannel(chan);
                default:
                    break;
            }
            // the reader's channels read over time are typed by their values (Analog, Digital, ...)
            if (chan is IHdTimeChannel) return new HdTimeChannel(chan);
            return new HdErrorChannel(id);
        }

        public abstract string Id { get; }

        public abstract long Typebase { get; }
        public abstract int Timebase { get; }
        public abstract long TimebaseL { get; }

        public abstract bool Valid { get; }

        public abstract int ErrorCode { get; }

        public abstract bool Active { get; }

        public abstract IHdChannelData HdData { get; }

        /// <summary>
        /// Results come back asynchronously through callback rather than as a return value.
        /// </summary>
        public abstract void Request(TimeRange range, int pixelRange, bool scroll, Action<CallbackInfo> callback);
    }
}
