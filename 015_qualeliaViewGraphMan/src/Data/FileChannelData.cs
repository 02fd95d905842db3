/*
 * Loads channel signals from a data file and walks them by time for drawing. FileFloatChannelData
 * and FileDoubleChannelData fill their sample array in UpdateData. There they can apply length
 * conversion and mirroring, widen the caller's file range, and set avRange, the span the samples
 * cover. Until a load succeeds, the array is empty and avRange is default. Read hands back an
 * iterator that turns a time into a sample index with (time - avRange.Begin) / timebase and can
 * skip runs of equal values. CInfoFieldData serves one number as a constant over the whole file
 * range, and FileDataInfo holds settings for one file.
 */
using System;
using System.Linq;
using qualelia.Client.Data;
using qualelia.Data;
using qualelia.DatFile;
using qualelia.View.GraphMan.Logging;

namespace qualelia.View.GraphMan.Data
{
    using TimeRange = qualelia.Client.Data.TimeRange;
    // Summary:
    //     Base class for IChannelData. provides indexed access to the underlying
    //     (cached) data.

    internal class FileChannelData<T> : IFileChannelData
    {
        /// <summary>
        /// Samples in time order, one per timebase step starting at avRange.Begin. A failed load
        /// sets this to null, which GetFloat and GetDouble check before indexing.
        /// </summary>
        protected T[] data;
        /// <summary>
        /// Ticks per sample. The constructor raises values below 1 to 1 so index lookups divide by
        /// a nonzero value before any load; UpdateData later takes the reader's value as it comes.
        /// </summary>
        protected long timebase;
        /// <summary>
        /// Makes Read return the digital iterator, which yields an extra point at every value
        /// change.
        /// </summary>
        protected bool bDigital;
        /// <summary>
        /// Span covered by the samples: it starts at the first sample's time and lasts timebase *
        /// data.Length ticks. All index arithmetic is measured from its Begin.
        /// </summary>
        protected TimeRange avRange;
        /// <summary>
        /// Whole-file range as widened by UpdateData; UpdateFileRange compares against its End to
        /// move a mirrored channel.
        /// </summary>
        protected TimeRange fileRange;
        /// <summary>
        /// True when the samples are stored reversed and their range is measured back from the file
        /// end.
        /// </summary>
        protected bool bMirror;

        public FileChannelData(long timebase, bool bDigital)
        {
            this.timebase = Math.Max(1, timebase);
            this.bDigital = bDigital;
            data = new T[0];
        }

        /// <summary>
        /// Loads nothing and reports failure; the float and double subclasses override it.
        /// </summary>
        public virtual bool UpdateData(IPdaDatFileReader fileReader, String fileSignalId, bool bLengthBased, SignalPostProcessingOptions postProcessingOptions, ref TimeRange fileRange, Logger logger)
        {
            return false;
        }

        public void UpdateFileRange(TimeRange newFileRange)
        {
            // This must run before fileRange is replaced, because the shift uses the old End. A
            // mirrored channel is anchored to the file end, so if End moves from 1000 to 1200 its
            // avRange.Begin moves by +200. Unmirrored channels keep their range.
            if(bMirror)
                avRange.Begin += (newFileRange.End - fileRange.End);
            fileRange = newFileRange;
        }

        protected virtual float GetFloatValue(int index)
        {
            // Goes through Convert on the generic element; both subclasses override this with a
            // direct array read.
            return Convert.ToSingle(data[index]);
        }

        protected virtual double GetDoubleValue(int index)
        {
            return Convert.ToDouble(data[index]);
        }

        public int Timebase
        {
            get
            {
                return (int)timebase;
            }
        }

        public long TimebaseL
        {
            get
            {
                return timebase;
            }
        }

        public IChannelDataIterator Read(ref TimeRange requestedRange)
        {
            // The requested range is intersected with avRange through the ref parameter, before
            // the iterator snaps it to the sample grid.
            requestedRange.Intersect(avRange);
            // Digital channels get the iterator that repeats each change time, so steps get
            // vertical edges.
            if (bDigital)
                return new DigitalFileChannelDataIterator(this, requestedRange);
            else
                return new FileChannelDataIterator(this, requestedRange);
        }

        public TimeRange AvailableTimeRange
        {
            get { return avRange; }
        }

        public float GetFloat(long timestamp)
        {
            if (data == null || data.Length == 0)
                return float.NaN;

            // Integer division truncates toward zero. With Begin 1000 and timebase 100, timestamps
            // 901 to 1099 map to index 0 and 1100 maps to 1. Only times a full timebase or more
            // before Begin give a negative index and NaN.
            int index = (int)((timestamp - avRange.Begin) / timebase);

            if (index < 0)
                return float.NaN;
            else if (index >= data.Length)
                return GetFloatValue(data.Length - 1);
            else
                return GetFloatValue(index);
        }

        public double GetDouble(long timestamp)
        {
            if (data == null || data.Length == 0)
                return double.NaN;

            // Same mapping and edge cases as GetFloat, read at double precision.
            int index = (int)((timestamp - avRange.Begin) / timebase);

            if (index < 0)
                return double.NaN;
            else if (index >= data.Length)
                return GetDoubleValue(data.Length - 1);
            else
                return GetDoubleValue(index);
        }

        public long GetLong(long timestamp)
        {
            return long.MinValue;
        }

        /// <summary>
        /// Iterates sample positions inside a requested range. currentX stays equal to
        /// avRange.Begin + index * timebase, except after NextPoint jumps currentX to reqRange.End.
        /// </summary>
        internal class FileChannelDataIterator : IChannelDataIterator
        {
            protected FileChannelData<T> channel;
            /// <summary>
            /// The requested range after snapping to the sample grid and clamping to the available
            /// end.
            /// </summary>
            protected TimeRange reqRange;

            protected long currentX;
            protected int index;

            public FileChannelDataIterator(FileChannelData<T> channel, TimeRange reqRange)
            {
                this.channel = channel;
                TimeRange avRange = channel.avRange;
                // make sure that reqRange original startpos is on tick! of timebase
                long o = reqRange.Begin - avRange.Begin;
                // Rounds the start down to a sample tick. With Begin 1000 and timebase 100, a
                // start of 1250 gives o = 250, then 200, then a start of 1200.
                o = (o / Timebase) * Timebase;
                reqRange.Begin = avRange.Begin + o;
                // and that endpos is after the original endpos( round up).
                o = reqRange.End - avRange.Begin;
                // Rounds the end up: an end of 1420 gives o = 420, (420 + 99) / 100 = 5, so o =
                // 500 and the end is 1500.
                o = ((o + Timebase - 1) / Timebase) * Timebase;
                reqRange.End = avRange.Begin + o;
                // but not after the available range.
                reqRange.End = Math.Min(reqRange.End, avRange.End);
                this.reqRange = reqRange;
                // Places index and currentX on the first sample of the snapped range.
                GotoX(reqRange.Begin);
            }
            public long Timebase
            {
                get { return channel.TimebaseL; }
            }

            public long CurrentX
            {
                get { return currentX; }
            }

            public float CurrentValue
            {
                get
                {
                    // if index is not valid then return NaN
                    if ((index < 0) || (index >= channel.data.Length))
                        return float.NaN;
                    return channel.GetFloatValue(index);
                }
            }
            public float CurrentFloat 
            {
                get
                {
                    if ((index < 0) || (index >= channel.data.Length))
                        return float.NaN;
                    return channel.GetFloatValue(index);
                }
            }

            public double CurrentDouble
            {
                get
                {
                    if ((index < 0) || (index >= channel.data.Length))
                        return double.NaN;
                    return channel.GetDoubleValue(index);
                }
            }

            public bool CurrentBool
            {
                // Any nonzero value reads as true. NaN also reads as true, because NaN == 0 is
                // false.
                get { return !(this.CurrentFloat == 0); }
            }

            public long CurrentLong
            {
                get
                {
                    // Truncates the double toward zero.
                    return (long)CurrentDouble;
                }
            }

            public virtual void GotoX(long x)
            {
                // Negative offsets clamp to index 0. With Begin 1000 and timebase 100, x = 1250
                // gives index 2 and currentX 1200, and x = 700 gives index 0 and currentX 1000.
                index = Math.Max(0, (int)((x - channel.avRange.Begin) / channel.TimebaseL));
                currentX = channel.avRange.Begin + channel.TimebaseL * index;
            }

            public void NextX(long x)
            {
                GotoX(x);
            }

            public void Next()
            {
                // No bounds check here; CurrentValue returns NaN past the data, and IsEob reports
                // when currentX reaches the end.
                ++index;
                currentX += channel.TimebaseL;
            }

            /// <summary>
            /// Skips a run of equal values so a flat stretch yields only its first and last points.
            /// </summary>
            public virtual void NextPoint()
            {
                // Counts the samples left before reqRange.End, minus one, so the scan stops one
                // sample short of the end; each call is capped at 1000000. Example: End 2000,
                // currentX 1200, timebase 100 gives 8 - 1 = 7.
                int steps = (int)Math.Min(1000000, (reqRange.End - currentX) / this.Timebase - 1);
                if (steps <= 0)
                {
                    // With one sample or none left, the iterator jumps to the end so IsEob turns
                    // true, and index is recomputed from that time.
                    currentX = reqRange.End;
                    index = Math.Max(0, (int)((currentX - channel.avRange.Begin) / this.Timebase));
                    return;
                }
                int count = 0;
                int lastValidIndex = this.index;
                float prevValue = this.CurrentValue;
                // NaN never equals itself, so two NaN samples would look like a change; this flag
                // lets a run of NaN gaps be skipped as one flat stretch.
                bool isPrevNaN = float.IsNaN(prevValue);
                for (count = 0; count < steps; ++count)
                {
                    lastValidIndex++;
                    float newValue = channel.GetFloatValue(lastValidIndex);
                    if (newValue != prevValue && !(isPrevNaN && float.IsNaN(newValue)))
                    {
                        // Trace: values 5,5,5,7 from index i. The change is found at i+3 with
                        // count 2, then the index backs off to i+2 and currentX moves two samples.
                        // That lands on the last 5, and the next call steps onto the 7.
                        if (count > 0)
                        {
                            lastValidIndex--;
                            break;
                        }
                        else
                        {
                            // A change at the very next sample moves exactly one sample, onto it.
                            count = 1;
                            break;
                        }
                    }
                }
                // With no change in range, count equals steps and the position moves by all
                // scanned samples.
                this.index = lastValidIndex;
                this.currentX += count * this.Timebase;
            }

            public bool IsEob()
            {
                return (currentX >= reqRange.End);
            }

        }
        /// <summary>
        /// At each change it returns the same time twice: first with the old value, then with the
        /// new one.
        /// </summary>
        internal class DigitalFileChannelDataIterator : FileChannelDataIterator
        {
            /// <summary>
            /// Set when currentX already equals the change time but index still points at the last
            /// old value.
            /// </summary>
            bool bVirtualPoint = false;
            public DigitalFileChannelDataIterator(FileChannelData<T> channel, TimeRange reqRange) : base(channel, reqRange)
            {
            }

            public override void GotoX(long x)
            {
                bVirtualPoint = false;
                base.GotoX(x);
            }

            public override void NextPoint()
            {
                if (bVirtualPoint)
                {
                    // Second half of an edge: index moves onto the new value while currentX stays
                    // put.
                    index++;
                    bVirtualPoint = false;
                    return;
                }
                int steps = (int)Math.Min(1000000, (reqRange.End - currentX) / this.Timebase - 1);
                if (steps <= 0)
                {
                    currentX = reqRange.End;
                    index = Math.Max(0, (int)((currentX - channel.avRange.Begin) / this.Timebase));
                    return;
                }
                int count = 0;
                int lastValidIndex = this.index;
                bool prevValue = this.CurrentBool;
                for (count = 0; count < steps; ++count)
                {
                    lastValidIndex++;
                    bool newValue = channel.GetFloatValue(lastValidIndex) != 0;
                    // Trace: values 0,0,1 from index i. The change is seen at i+2, index backs off
                    // to i+1 (value 0), and count becomes 2. So currentX reaches the time of
                    // sample i+2 while still showing 0, and the next call shows 1 there.
                    if (newValue != prevValue)
                    {
                        lastValidIndex--;
                        ++count;
                        bVirtualPoint = true;
                        break;
                    }
                }
                this.index = lastValidIndex;
                this.currentX += count * this.Timebase;
            }
        }
    }

    /// <summary>
    /// Class containing data and timingsinfo for one file channel that consists of floats
    /// </summary>
    internal class FileFloatChannelData : FileChannelData<float>, ICloneable
    {
        public FileFloatChannelData(long timebase, bool bDigital)
            : base(timebase, bDigital)
        {

        }

        /// <summary>
        /// Loads the signal as floats. The result fills data, timebase, fileRange and avRange, or
        /// empties the channel and returns false.
        /// </summary>
        public override bool UpdateData(IPdaDatFileReader fileReader, String fileSignalId, bool bLengthBased, SignalPostProcessingOptions postProcessingOptions, ref TimeRange fileRange, Logger logger)
        {
            try
            {
                bMirror = postProcessingOptions.Mirror;
                ReadSignal<float> readSignal = ReadSignal(fileReader, fileSignalId, bLengthBased);
                if (readSignal != null)
                {
                    if (postProcessingOptions.LengthConversion)
                    {
                        var postProcessor = new FileDataProcessor(postProcessingOptions, logger);
                        // Lengths are built once and stored on the shared options object, so later
                        // channels using the same options reuse them. A missing length channel
                        // throws into the catch below.
                        if (postProcessingOptions.CachedLengths == null)
                        {
                            var lengthSignal = ReadSignal(fileReader, postProcessingOptions.LengthFileChannelId, false);
                            if (lengthSignal == null)
                            {
                                throw new Exception(String.Format("Unable to load length data from {0}", postProcessingOptions.LengthDisplayChannelId));
                            }
                            postProcessingOptions.CachedLengths = postProcessor.GenerateLengths(SignalToDouble(lengthSignal));
                        }
                        // Post-processing works on doubles, so the signal is widened here and
                        // narrowed back; digital channels are also thresholded back to 0 or 1.
                        var processedSignal = postProcessor.ApplyPostProcessing(SignalToDouble(readSignal), postProcessingOptions.CachedLengths);
                        if (bDigital)
                            readSignal = SignalToDigital(processedSignal);
                        else
                            readSignal = SignalToFloat(processedSignal);
                    }
                    timebase = readSignal.TimeBase;
                    data = readSignal.Data;
                    // Example: XOffset 100, timebase 10 and 30 samples give a range of 100 to 400.
                    TimeRange channelRange = new TimeRange(readSignal.XOffset, TimeSpan.FromTicks(readSignal.TimeBase * data.Length));
                    // fileRange is a ref parameter, so loading several channels into the same
                    // variable grows it to cover all of them.
                    if (channelRange.End > fileRange.End)
                        fileRange.End = channelRange.End;
                    if (channelRange.Begin < fileRange.Begin)
                        fileRange.Begin = channelRange.Begin;
                    this.fileRange = fileRange;
                    if (bMirror)
                    {
                        Array.Reverse(data);
                        // Reflects the channel against the file end. With the file at 0 to 1000
                        // and the channel at 100 to 400, the start is 1000 - 400 = 600, giving 600
                        // to 900.
                        avRange = new TimeRange(fileRange.End - channelRange.End, channelRange.Range);
                    }
                    else
                        avRange = channelRange;
                    return true;
                }
            }
            catch (Exception e)
            {
                logger.LogFormat(qualelia.Logging.Level.Exception, "Failed to load channel {0}: {1}", fileSignalId, e.Message);
            }
            // Reached when the reader returns no data or any step throws. The channel is left with
            // null data and an empty range.
            data = null;
            avRange = new TimeRange(0, TimeSpan.Zero);
            // fileRange is still stored so a later UpdateFileRange has a base.
            this.fileRange = fileRange;
            return false;
        }

        private ReadSignal<float> SignalToFloat(ReadSignal<double> doubleSignal)
        {
            var data = new float[doubleSignal.Data.Length];
            for (int i = 0; i < doubleSignal.Data.Length; i++)
            {
                // Narrowing cast; values beyond float range become infinity.
                data[i] = (float)doubleSignal.Data[i];
            }
            return new ReadSignal<float> { Data = data, TimeBase = doubleSignal.TimeBase, XOffset = doubleSignal.XOffset };
        }

        private ReadSignal<double> SignalToDouble(ReadSignal<float> floatSignal)
        {
            var data = new double[floatSignal.Data.Length];
            for (int i = 0; i < floatSignal.Data.Length; i++)
            {
                data[i] = floatSignal.Data[i];
            }
            return new ReadSignal<double> { Data = data, TimeBase = floatSignal.TimeBase, XOffset = floatSignal.XOffset };
        }

        private ReadSignal<float> SignalToDigital(ReadSignal<double> doubleSignal)
        {
            var data = new float[doubleSignal.Data.Length];
            for (int i = 0; i < doubleSignal.Data.Length; i++)
            {
                // Threshold at 0.5: 0.49 becomes 0 and 0.5 becomes 1. NaN fails the comparison and
                // becomes 0.
                data[i] = doubleSignal.Data[i] >= 0.5 ? 1.0f : 0.0f;
            }
            return new ReadSignal<float> { Data = data, TimeBase = doubleSignal.TimeBase, XOffset = doubleSignal.XOffset };
        }

        /// <summary>
        /// Wraps the reader's output with its timebase and start offset; returns null when the
        /// reader returns null.
        /// </summary>
        internal static ReadSignal<float> ReadSignal(IPdaDatFileReader fileReader, String fileSignalId, bool bLengthBased)
        {
            long timebase;
            long xOffset;
            float[] data = fileReader.ReadSignal(fileSignalId, bLengthBased, out timebase, out xOffset);
            if (data == null) return null;
            return new ReadSignal<float> { Data = data, TimeBase = timebase, XOffset = xOffset };
        }

        protected override float GetFloatValue(int index)
        {
            // Reads the array directly instead of passing the element through Convert.
            return data[index];
        }

        protected override double GetDoubleValue(int index)
        {
            return data[index];
        }

        /// <summary>
        /// The clone shares the source's sample array; the array reference is copied, not its
        /// contents.
        /// </summary>
        protected FileFloatChannelData(FileFloatChannelData src)
            : base(src.timebase, src.bDigital)
        {
            avRange = src.avRange;
            this.data = src.data;
        }

        public object Clone()
        {
            FileFloatChannelData newData = new FileFloatChannelData(this);
            return newData;
        }
    }

    internal class FileDoubleChannelData : FileChannelData<double>, ICloneable
    {
        public FileDoubleChannelData(long timebase, bool bDigital)
            : base(timebase, bDigital)
        {

        }

        /// <summary>
        /// Same flow as the float version, except post-processing runs on the double signal
        /// directly, with no conversion and no digital threshold.
        /// </summary>
        public override bool UpdateData(IPdaDatFileReader fileReader, String fileSignalId, bool bLengthBased, SignalPostProcessingOptions postProcessingOptions, ref TimeRange fileRange, Logger logger)
        {
            try
            {
                bMirror = postProcessingOptions.Mirror;
                ReadSignal<double> readSignal = ReadSignal(fileReader, fileSignalId, bLengthBased);
                if (readSignal != null)
                {
                    if (postProcessingOptions.LengthConversion)
                    {
                        var postProcessor = new FileDataProcessor(postProcessingOptions, logger);
                        if (postProcessingOptions.CachedLengths == null)
                        {
                            var lengthSignal = ReadSignal(fileReader, postProcessingOptions.LengthFileChannelId, false);
                            if (lengthSignal == null)
                            {
                                throw new Exception(String.Format("Unable to load length data from {0}", postProcessingOptions.LengthDisplayChannelId));
                            }
                            postProcessingOptions.CachedLengths = postProcessor.GenerateLengths(lengthSignal);
                        }
                        readSignal = postProcessor.ApplyPostProcessing(readSignal, postProcessingOptions.CachedLengths);
                    }
                    timebase = readSignal.TimeBase;
                    data = readSignal.Data;
                    TimeRange channelRange = new TimeRange(readSignal.XOffset, TimeSpan.FromTicks(readSignal.TimeBase * data.Length));
                    if (channelRange.End > fileRange.End)
                        fileRange.End = channelRange.End;
                    if (channelRange.Begin < fileRange.Begin)
                        fileRange.Begin = channelRange.Begin;
                    this.fileRange = fileRange;
                    if (bMirror)
                    {
                        Array.Reverse(data);
                        avRange = new TimeRange(fileRange.End - channelRange.End, channelRange.Range);
                    }
                    else
                        avRange = channelRange;
                    return true;
                }
            }
            catch (Exception e)
            {
                logger.LogFormat(qualelia.Logging.Level.Exception, "Failed to load channel {0}: {1}", fileSignalId, e.Message);
            }
            data = null;
            avRange = new TimeRange(0, TimeSpan.Zero);
            this.fileRange = fileRange;
            return false;
        }

        internal static ReadSignal<double> ReadSignal(IPdaDatFileReader fileReader, String fileSignalId, bool bLengthBased)
        {
            long timebase;
            long xOffset;
            double[] data = fileReader.ReadDoubleSignal(fileSignalId, bLengthBased, out timebase, out xOffset);
            if (data == null) return null;
            return new ReadSignal<double> { Data = data, TimeBase = timebase, XOffset = xOffset };
        }

        protected override float GetFloatValue(int index)
        {
            // Narrowing cast for callers that draw in float.
            return (float)data[index];
        }

        protected override double GetDoubleValue(int index)
        {
            return data[index];
        }

        protected FileDoubleChannelData(FileDoubleChannelData src)
            : base(src.timebase, src.bDigital)
        {
            avRange = src.avRange;
            this.data = src.data;
        }

        public object Clone()
        {
            FileDoubleChannelData newData = new FileDoubleChannelData(this);
            return newData;
        }
    }

    /// <summary>
    /// Raw load result: samples, ticks per sample, and the start time of the first sample.
    /// </summary>
    internal class ReadSignal<T>
    {
        public T[] Data;
        public long TimeBase;
        public long XOffset;
    }

    /// <summary>
    /// Class containing data and relative timingsinfo for an infofield
    /// </summary>
    internal class CInfoFieldData : IChannelData, ICloneable
    {
        /// <summary>
        /// Single info-field value, reported for every time inside avRange; NaN means no value.
        /// </summary>
        private double data;
        private TimeRange avRange;

        /// <summary>
        /// Creates a new instance without data and specification
        /// </summary>
        public CInfoFieldData()
        {
            data = Double.NaN;
        }

        public bool UpdateData(IPdaDatFileReader fileReader, String fileSignalId, String infoName, TimeRange fileRange, Logger logger)
        {
            try
            {
                data = fileReader.ReadInfoFieldAsDouble(fileSignalId, infoName);
                // A NaN from the reader means the field has no number, so the channel is marked
                // unavailable with an empty range.
                if (double.IsNaN(data))
                {
                    avRange = new TimeRange(0, TimeSpan.Zero);
                    return false;
                }
                // The value is taken to hold over the whole file, so the range is the file's.
                avRange = fileRange;
                return true;
            }
            catch (Exception e)
            {
                logger.LogFormat(qualelia.Logging.Level.Exception, "Failed to load infofield {0}{1}{2}: {3}", fileSignalId, string.IsNullOrEmpty(fileSignalId) ? "" : @"\", infoName, e.Message);
            }
            data = double.NaN;
            avRange = new TimeRange(0, TimeSpan.Zero);
            return false;
        }

        public void UpdateFileRange(TimeRange fileRange)
        {
            // Keeps the available range equal to the file range as it changes.
            avRange = fileRange;
        }

        /// <summary>
        /// See IChannelData.Read
        /// </summary>
        /// <param name="requestedRange"></param>
        /// <returns></returns>
        public IChannelDataIterator Read(ref TimeRange requestedRange)
        {
            requestedRange.Intersect(avRange);
            return new CInfoFieldDataIterator(this, requestedRange);
        }

        /// <summary>
        /// For infofields there is no need for timing, so we let it always be 10000 ticks == 1 ms
        /// </summary>
        public int Timebase
        {
            get { return 10000; }
        }
        public long TimebaseL
        {
            get { return 10000; }
        }

        /// <summary>
        /// See IChannelData.AvailableTimeRange
        /// </summary>
        public TimeRange AvailableTimeRange
        {
            get { return avRange; }
        }

        public float GetFloat(long timestamp)
        {
            // Ignores the timestamp, since the value is the same everywhere.
            return ((float)data);
        }

        public double GetDouble(long timestamp)
        {
            return data;
        }

        public long GetLong(long timestamp)
        {
            return long.MinValue;
        }

        /// <summary>
        /// Copy constructor used by Clone; copies the value and range.
        /// </summary>
        protected CInfoFieldData(CInfoFieldData src)
        {
            data = src.data;
            avRange = src.avRange;
        }

        public object Clone()
        {
            CInfoFieldData newData = new CInfoFieldData(this);
            return newData;
        }

        /// <summary>
        /// iterator over a infofield. (for an infofield the value will be the same for all timestamps.
        /// so tp obtain performance we make infofield data a special case.
        /// </summary>
        internal class CInfoFieldDataIterator : IChannelDataIterator
        {
            private double data;
            private TimeRange range;
            private long currentX;

            /// <summary>
            /// create an iterator for infofield data
            /// </summary>
            /// <param name="infoFieldData"></param>
            /// <param name="reqRange"></param>
            public CInfoFieldDataIterator(CInfoFieldData infoFieldData, TimeRange reqRange)
            {
                // The value is read once, so later changes to the source do not reach an existing
                // iterator.
                data = infoFieldData.data;
                range = reqRange;
                currentX = reqRange.Begin;
            }

            /// <summary>
            /// see IChannelIterator
            /// </summary>
            public long Timebase
            {
                get { return (10000); }
            }

            /// <summary>
            /// see IChannelIterator
            /// </summary>
            public long CurrentX
            {
                get { return currentX; }
            }

            public float CurrentValue
            {
                get
                {
                    return ((float)data);
                }
            }

            public float CurrentFloat 
            {
                get { return (float)data; }
            }

            public double CurrentDouble
            {
                get { return data; }
            }

            public long CurrentLong
            {
                get { return Int64.MinValue; }
            }
            

            public bool CurrentBool
            {
                get { return !(data == 0); }
            }

            public void GotoX(long x)
            {
                // Any time is accepted as it is; there is no sample grid to snap to.
                currentX = x;
            }

            public void NextX(long x)
            {
                currentX = x;
            }

            public void Next()
            {
                // Steps by the fixed 10000-tick timebase.
                currentX += 10000;
            }

            public void NextPoint()
            {
                // A constant needs only two more points: it jumps to End - 1, then to End, where
                // IsEob turns true. For 0 to 5000 the sequence is 0, 4999, 5000.
                if (currentX < (range.End - 1))
                    currentX = range.End - 1;
                else
                    currentX = range.End;
            }

            public bool IsEob()
            {
                return (currentX >= range.End);
            }
        }

    }

    /// <summary>
    /// Settings and load state for one data file.
    /// </summary>
    internal class FileDataInfo
    {
        /// <summary>
        /// Gets the name of the dat file.
        /// </summary>
        public string FileName;
        public long RelativeStartTime;
        public TimeRange Range;
        public CFileIoConfig IoConfig;
        public bool LengthBased;
        public string LengthUnit;
        public bool IoConfigChanged;
        public Exception Error;
        public SignalPostProcessingOptions PostProcessingOptions;

        public FileDataInfo(string fileName)
        {
            this.FileName = fileName;
            // Default length unit until another is assigned.
            this.LengthUnit = "m";
        }
    }
}
