/*
 * Holds one text signal from a data file as an array of timestamped strings and serves it to the
 * view in two ways: a step-held value lookup and a range iterator. UpdateData pulls the strings
 * through the file reader's ReadTextSignal and can run the length conversion set in
 * SignalPostProcessingOptions. It then widens the caller's file range to cover the signal and, in
 * mirror mode, reflects the time axis about the end of that range. Because mirrored timestamps are
 * measured back from that end, UpdateFileRange has to follow every change of the shared file
 * range. Iterators keep the array reference the channel had when they were created.
 */
using qualelia.Client.Data;
using qualelia.Logging;
using qualelia.View.GraphMan.Logging;
using System;

namespace qualelia.View.GraphMan.Data
{
    using TimeRange = qualelia.Client.Data.TimeRange;

    /// <summary>
    /// Implements both the file-channel and the text-channel contracts; the numeric accessors of
    /// the channel contract return fixed NaN or zero values because a text signal has no numbers to
    /// give.
    /// </summary>
    class FileTextChannelData : IFileChannelData, ITextChannelData
    {
        /// <summary>
        /// Entries in file order; GetValue and the iterator rely on X ascending, and mirroring
        /// reverses the array to keep that order. Null before a successful load and after a failed
        /// one.
        /// </summary>
        protected TextData[] data;
        protected long timebase;
        /// <summary>
        /// Span actually covered by the data, in the same (possibly mirrored) coordinates as the X
        /// values.
        /// </summary>
        protected TimeRange avRange;
        /// <summary>
        /// Last file range passed in; in mirror mode its End is the axis the X values were
        /// reflected about.
        /// </summary>
        protected TimeRange fileRange;
        /// <summary>
        /// Taken from the options on each UpdateData, so it decides whether UpdateFileRange shifts
        /// the data.
        /// </summary>
        protected bool bMirror;

        public FileTextChannelData(long timebase)
        {
            this.timebase = timebase;
        }

        /// <summary>
        /// Narrowing cast of the stored timebase; TimebaseL returns the full value.
        /// </summary>
        public int Timebase { get { return (int)timebase; } }
        public long TimebaseL { get { return timebase; } }

        public TimeRange AvailableTimeRange { get { return avRange; } }

        public double GetDouble(long timestamp) { return double.NaN; }

        public float GetFloat(long timestamp) { return float.NaN; }

        public long GetLong(long timestamp) { return 0; }

        /// <summary>
        /// The numeric read yields nothing: it collapses the caller's range to an empty one (End
        /// equal to Begin) and returns no iterator.
        /// </summary>
        public IChannelDataIterator Read(ref TimeRange requestedRange)
        {
            requestedRange.End = requestedRange.Begin;
            return null;
        }

        public ITextChannelDataIterator Read(TimeRange requestedRange)
        {
            // Clips the request to the available span before the iterator uses its End as the stop
            // point.
            requestedRange.Intersect(avRange);
            return new FileTextChannelDataIterator(this, requestedRange);
        }

        /// <summary>
        /// Step-hold lookup: an exact match returns that entry, otherwise the value of the last
        /// entry before the timestamp. Example with X 10 and 20: timestamp 15 gives the value at
        /// 10, 5 gives null because no earlier entry exists, and 25 also gives null because the
        /// loop ends without passing the timestamp.
        /// </summary>
        public string GetValue(long timestamp)
        {
            if (data == null)
                return null;
            string last = null;
            foreach (TextData td in data)
            {
                if (td.X == timestamp)
                    return td.Value;
                if (td.X > timestamp)
                    return last;
                last = td.Value;
            }
            return null;
        }

        /// <summary>
        /// fileRange is both input and output: it is widened to include this signal, so loading
        /// several channels with the same variable builds up their union. Returns false after
        /// logging when anything throws, and without logging when the reader returns no values;
        /// both cases leave the channel empty.
        /// </summary>
        public bool UpdateData(IPdaDatFileReader fileReader, string fileSignalId, bool bLengthBased, SignalPostProcessingOptions postProcessingOptions, ref TimeRange fileRange, Logger logger)
        {
            try
            {
                bMirror = postProcessingOptions.Mirror;
                ReadSignal<TextData> rs = ReadSignal(fileReader, fileSignalId, bLengthBased);
                if (rs != null)
                {
                    if (postProcessingOptions.LengthConversion)
                    {
                        FileDataProcessor dataProc = new FileDataProcessor(postProcessingOptions, logger);
                        // The length signal is read and converted only once and then cached on the
                        // options object, so later channels sharing these options skip this step.
                        if (postProcessingOptions.CachedLengths == null)
                        {
                            ReadSignal<double> rsLen = FileDoubleChannelData.ReadSignal(fileReader, postProcessingOptions.LengthFileChannelId, false);
                            if (rsLen == null)
                                throw new Exception(String.Format("Unable to load length data from {0}", postProcessingOptions.LengthDisplayChannelId));
                            else
                                postProcessingOptions.CachedLengths = dataProc.GenerateLengths(rsLen);
                        }
                        rs = dataProc.ApplyPostProcessing(rs, postProcessingOptions.CachedLengths);
                    }

                    // Timebase and data come from the post-processed result, which may differ from
                    // what the reader returned.
                    timebase = rs.TimeBase;
                    data = rs.Data;

                    // The signal spans from its X offset to the X of its last entry; with no
                    // entries both ends are the offset.
                    TimeRange sigRange = new TimeRange(rs.XOffset, data.Length > 0 ? data[data.Length - 1].X : rs.XOffset);
                    if (sigRange.End > fileRange.End)
                        fileRange.End = sigRange.End;
                    if (sigRange.Begin < fileRange.Begin)
                        fileRange.Begin = sigRange.Begin;
                    this.fileRange = fileRange;

                    // Each X is reflected about fileRange.End and the array reversed so X stays
                    // ascending. Example: End 1000 and a signal from 200 to 600 become 400 to 800,
                    // and avRange starts at 400 with the same span.
                    if (bMirror)
                    {
                        Array.Reverse(data);
                        foreach (TextData d in data)
                            d.X = fileRange.End - d.X;
                        avRange = new TimeRange(fileRange.End - sigRange.End, sigRange.Range);
                    }
                    else
                    {
                        avRange = sigRange;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.LogFormat(Level.Exception, "Failed to load text channel {0}: {1}", fileSignalId, ex.Message);
            }
            // The caller's file range is still recorded even though this channel contributes
            // nothing to it.
            data = null;
            avRange = new TimeRange(0,TimeSpan.Zero);
            this.fileRange = fileRange;
            return false;
        }

        /// <summary>
        /// Mirrored X values hang off fileRange.End, so moving the end by delta shifts every point
        /// and the start of avRange by the same delta. Example: End growing from 1000 to 1200 adds
        /// 200 to each X. Unmirrored data stays where it is.
        /// </summary>
        public void UpdateFileRange(TimeRange newFileRange)
        {
            if (bMirror)
            {
                long delta = newFileRange.End - fileRange.End;
                avRange.Begin += delta;
                if (data != null)
                    foreach (TextData d in data)
                        d.X += delta;
            }
            fileRange = newFileRange;
        }

        /// <summary>
        /// Pairs the value and timestamp arrays by index, so the timestamp array must be at least
        /// as long as the value array. A null value array means the signal could not be read.
        /// </summary>
        private ReadSignal<TextData> ReadSignal(IPdaDatFileReader fileReader, string fileSignalId, bool bLenghBased)
        {
            long timebase;
            long[] timestamps;
            string[] values = fileReader.ReadTextSignal(fileSignalId, bLenghBased, out timebase, out timestamps);
            if (values == null)
                return null;
            TextData[] data = new TextData[values.Length];
            for (int idx = 0; idx < data.Length; idx++)
                data[idx] = new TextData(timestamps[idx], values[idx]);
            return new ReadSignal<TextData> { Data = data, TimeBase = timebase, XOffset = 0 };
        }

        /// <summary>
        /// Walks the channel's entries over one requested range. A channel without data gives an
        /// empty array, so the iterator is at its end at once.
        /// </summary>
        internal class FileTextChannelDataIterator : ITextChannelDataIterator
        {
            TextData[] data;
            TimeRange reqRange;
            int currentIndex = 0;

            public FileTextChannelDataIterator(FileTextChannelData channel, TimeRange reqRange)
            {
                if (channel.data == null)
                    data = new TextData[0];
                else
                    data = channel.data;
                this.reqRange = reqRange;
                GotoX(reqRange.Begin);
            }

            /// <summary>
            /// CurrentX and CurrentValue index the array directly and are valid only while IsEob
            /// returns false.
            /// </summary>
            public long CurrentX
            {
                get { return data[currentIndex].X; }
            }

            public string CurrentValue
            {
                get { return data[currentIndex].Value; }
            }

            /// <summary>
            /// Moves to the last entry whose X is not greater than x, clamped to the first entry
            /// when x precedes all data and to the last when it follows all data. Example with X 0,
            /// 10, 20: x 15 gives index 1, x -5 gives 0, x 30 gives 2.
            /// </summary>
            public void GotoX(long x)
            {
                if (data.Length == 0 || x < data[0].X)
                {
                    currentIndex = 0;
                    return;
                }

                if (x > data[data.Length-1].X)
                {
                    currentIndex = data.Length-1;
                    return;
                }

                for (int i = data.Length - 1; i >= 0; i--)
                    if (data[i].X <= x)
                    {
                        currentIndex = i;
                        break;
                    }
            }

            public void Next()
            {
                currentIndex++;
            }

            /// <summary>
            /// The end is reached when the index runs past the array or when the current entry lies
            /// at or beyond the end of the requested range, which is exclusive.
            /// </summary>
            public bool IsEob()
            {
                return currentIndex >= data.Length ? true : data[currentIndex].X >= reqRange.End;
            }
        }
    }

    /// <summary>
    /// Settings for length conversion
    /// </summary>
    class SignalPostProcessingOptions
    {
        /// <summary>
        /// Mirroring applies only for the Always mode. LengthFileChannelId, LengthDisplayChannelId
        /// and CachedLengths are left unset here, and UpdateData reads LengthFileChannelId when no
        /// cached lengths exist yet.
        /// </summary>
        public SignalPostProcessingOptions(OfflineGraphConfig config)
        {
            SignalType = config.SignalType;
            LengthChannelId = config.LengthChannelID;
            GeneratedLengthSignalPrecision = config.GeneratedLengthSignalPrecision;
            Mirror = config.MirrorMode == SignalMirrorMode.Always;
        }

        /// <summary>
        /// The way the length signal is loaded
        /// </summary>
        public SignalType SignalType { get; set; }

        /// <summary>
        /// Id, Guid or Name supplied in user configuration
        /// </summary>
        public string LengthChannelId { get; set; }

        /// <summary>
        /// Precision of generated length signal
        /// </summary>
        public double GeneratedLengthSignalPrecision { get; set; }

        /// <summary>
        /// Indicates if x axis should be mirrored and signal delayed by its duration
        /// </summary>
        public bool Mirror { get; set; }

        /// <summary>
        /// True iff lengths should be based on lengths/speed or generated
        /// </summary>
        public bool LengthConversion
        {
            get { return SignalType == SignalType.TimeToLengthUsingLengthSignal || SignalType == SignalType.TimeToLengthUsingSpeedSignal; }
        }

        /// <summary>
        /// Actual Id (regarding format) of length channel
        /// </summary>
        public string LengthFileChannelId { get; set; }

        /// <summary>
        /// For debugging
        /// </summary>
        public string LengthDisplayChannelId { get; set; }

        /// <summary>
        /// Cached lengths signal. For large files this shortens loading times of multiple signals significantly
        /// </summary>
        public ReadSignal<double> CachedLengths { get; set; }
    }
}
