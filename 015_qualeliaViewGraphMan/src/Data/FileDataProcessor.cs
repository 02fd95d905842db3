/*
 * Converts recorded signals from a time axis to a length axis. GenerateLengths builds the length
 * signal: a speed signal is first integrated into length, and the result is then forced to be
 * non-decreasing. That lengths signal is then passed to either ApplyPostProcessing overload.
 * Numeric signals are resampled on an even length grid by linear interpolation. Text points keep
 * their values, and each one's X is replaced by the length reached at its time. Nothing is
 * converted unless options selects one of the two TimeToLength signal types.
 */
using System;
using System.Collections.Generic;
using cytaRioDatFileReader;
using qualelia.View.GraphMan.Properties;
using Math = System.Math;

namespace qualelia.View.GraphMan.Data
{
    class FileDataProcessor
    {
        private readonly SignalPostProcessingOptions options;
        private readonly Logging.Logger logger;
        /// <summary>
        /// Upper bound on the resampled grid size, so a very small precision over a long run cannot
        /// allocate an unbounded array.
        /// </summary>
        private const int MaxNumLengthSamples = 1000000;

        public FileDataProcessor(SignalPostProcessingOptions options)
        {
            this.options = options;
        }

        public FileDataProcessor(SignalPostProcessingOptions options, Logging.Logger logger)
            : this(options)
        {
            this.logger = logger;
        }

        public ReadSignal<double> GenerateLengths(ReadSignal<double> lengths)
        {
            // A speed signal must be integrated before use as a length axis; a length signal is
            // used as given. In that case the caller's array is changed in place by the next step.
            if (options.SignalType == SignalType.TimeToLengthUsingSpeedSignal)
            {
                lengths = IntegrateSignal(lengths);
            }

            MakeSignalIncreasing(lengths);
            return lengths;
        }

        public ReadSignal<double> ApplyPostProcessing(ReadSignal<double> signal, ReadSignal<double> lengths)
        {
            // Any other signal type leaves the signal untouched on the time axis.
            if (options.SignalType == SignalType.TimeToLengthUsingLengthSignal || options.SignalType == SignalType.TimeToLengthUsingSpeedSignal)
            {
                return TimeToLength(signal, lengths, options.GeneratedLengthSignalPrecision);
            }
            return signal;
        }

        public ReadSignal<TextData> ApplyPostProcessing(ReadSignal<TextData> signal, ReadSignal<double> lengths)
        {
            if (options.SignalType == SignalType.TimeToLengthUsingLengthSignal || options.SignalType == SignalType.TimeToLengthUsingSpeedSignal)
            {
                return TimeToLength(signal, lengths, options.GeneratedLengthSignalPrecision);
            }
            return signal;
        }

        private ReadSignal<double> IntegrateSignal(ReadSignal<double> signal)
        {
            double[] integratedData = new double[signal.Data.Length];
            // Converts the time base from ticks to seconds (TimeSpan.TicksPerSecond ticks per
            // second), so the sum is in length units when speed is per second.
            double factor = signal.TimeBase / 10000000.0;
            double sum = 0;

            double previous = 0;
            for (int i = 0; i < signal.Data.Length; ++i)
            {
                double current = signal.Data[i];
                // Trapezoid rule with an implicit zero before the first sample. Example: speeds
                // [2, 2] with a one-second time base give sums 1 then 3.
                sum += (current + previous) * 0.5 * factor;
                previous = current;

                integratedData[i] = sum;
            }

            // note, the x-offset is left unchanged so that it is still the same as the input signal
            return new ReadSignal<double>() { Data = integratedData, TimeBase = signal.TimeBase, XOffset = signal.XOffset };            
        }

        private void MakeSignalIncreasing(ReadSignal<double> lengths)
        {
            // ensure signal is increasing
            for (int i = 1; i < lengths.Data.Length; i++)
            {
                // Clamps each sample to the running maximum, e.g. [0, 2, 1, 3] becomes [0, 2, 2,
                // 3]. The forward search in TimeToLengthInternal relies on lengths never
                // decreasing.
                if (lengths.Data[i] < lengths.Data[i - 1])
                {
                    lengths.Data[i] = lengths.Data[i - 1];
                }
            }
        }

        public ReadSignal<double> TimeToLength(ReadSignal<double> signal, ReadSignal<double> lengths, double precision)
        {
            if (signal.Data.Length == 0)
            {
                return signal;
            }
            else if (lengths.Data.Length == 0)
            {
                return lengths;
            }

            // determine length starting value and number of samples
            double lengthStart = lengths.Data[0];
            double lengthEnd = lengths.Data[lengths.Data.Length - 1];
            // The length axis reuses tick-based fields, so a length value is scaled by
            // TicksPerSecond just as a time in seconds would be.
            long xOffsetLength = (long)(lengthStart * TimeSpan.TicksPerSecond);
            long timeBaseLength = (long)(precision * TimeSpan.TicksPerSecond);
            // Grid points from the first to the last length inclusive. Example: start 0, end 10,
            // precision 0.5 gives 21 samples.
            int numLengthSamples = (int)((lengthEnd - lengthStart) / precision) + 1;
            if (numLengthSamples > MaxNumLengthSamples)
            {
                numLengthSamples = MaxNumLengthSamples;
                if (logger != null)
                {
                    logger.Log(qualelia.Logging.Level.Warning, Resources.TooHighPrecisionSignalTruncated);
                }
            }

            // xOffsetLength is passed by reference because leading samples with no signal data are
            // dropped, which moves the start of the output.
            double[] signalData = TimeToLengthInternal(signal, lengths, precision, lengthStart, numLengthSamples, ref xOffsetLength);
            return new ReadSignal<double>() { Data = signalData, XOffset = xOffsetLength, TimeBase = timeBaseLength };
        }

        private static double[] TimeToLengthInternal(ReadSignal<double> signal, ReadSignal<double> lengths, double precision, double lengthStart,
                                                     int numLengthSamples, ref long xOffset)
        {
            int currentLength = 0;
            int numLengths = lengths.Data.Length;
            int numSignal = signal.Data.Length;

            // Seeds previousLength one step below the start. For the first grid point the
            // interpolation weight is then precision/precision = 1, which yields the signal sample
            // at the first length.
            double previousLength = lengthStart - precision;

            // When the two signals are sampled differently, a lengths index must be converted to a
            // signal index through the time base ratio and the offset difference.
            bool mappingNeeded = lengths.TimeBase != signal.TimeBase || lengths.XOffset != signal.XOffset;

            double timeBaseRatio = (double)lengths.TimeBase / signal.TimeBase;
            double timeBaseOffset = (lengths.XOffset - signal.XOffset) / signal.TimeBase;

            List<double> newSignal = new List<double>(numLengthSamples);
            for (int i = 0; i < numLengthSamples; i++)
            {
                double targetLength = lengthStart + i * precision;
                // Advances to the first length sample at or above the target, and remembers the
                // last one below it. A target beyond the final length ends the output early, so
                // the array can be shorter than numLengthSamples.
                while (lengths.Data[currentLength] < targetLength)
                {
                    previousLength = lengths.Data[currentLength];
                    currentLength++;
                    if (currentLength >= numLengths)
                    {
                        return newSignal.ToArray(); // we are finished
                    }
                }

                // The sample just before the bracketing length gives the lower interpolation
                // value. At the very start this is -1 and is clamped to 0.
                int index = mappingNeeded ? (int) ((currentLength - 1) * timeBaseRatio + timeBaseOffset) : (currentLength - 1);
                if (index >= numSignal)
                {
                    return newSignal.ToArray(); // we are finished
                }
                else if (index < 0)
                {
                    index = 0;
                }
                double firstValue = signal.Data[index];

                index = mappingNeeded ? (int)(currentLength * timeBaseRatio + timeBaseOffset) : currentLength;
                // The upper sample lies before the signal's first sample, so this grid point is
                // skipped and the output offset moves to the next grid point.
                if (index < 0)
                {
                    xOffset = (long)((lengthStart + (i + 1) * precision) * TimeSpan.TicksPerSecond);
                    continue;
                }
                // Past the end of the signal the lower value is repeated, which holds the last
                // value flat.
                double secondValue = index < numSignal ? signal.Data[index] : firstValue; 

                double secondTargetLength = lengths.Data[currentLength];
                // previousLength < targetLength <= secondTargetLength, so the weight is in (0, 1]
                // and the divisor is positive.
                double mult = (targetLength - previousLength) / (secondTargetLength - previousLength);
                newSignal.Add(mult * (secondValue - firstValue) + firstValue);
            }

            return newSignal.ToArray();
        }

        public ReadSignal<TextData> TimeToLength(ReadSignal<TextData> signal, ReadSignal<double> lengths, double precision)
        {
            TextData[] signalData = signal.Data;
            if (signalData.Length == 0)
            {
                return signal;
            }
            else if (lengths.Data.Length == 0)
            {
                return new ReadSignal<TextData>() { Data = new TextData[0] };
            }

            TextData[] newData = new TextData[signalData.Length];

            double[] lengthData = lengths.Data;
            
            // find length value for each signal point by its time value
            for (int i = 0; i < signalData.Length; i++)
            {
                long timeVal = signalData[i].X;
                // Finds the lengths sample nearest at or before the text point's time by
                // truncating the division, then clamps it into the array. Times outside the
                // lengths signal take its first or last length.
                int intindex = Math.Max(0, Math.Min(lengthData.Length - 1, (int)((timeVal - lengths.XOffset) / lengths.TimeBase)));
                double val = lengthData[intindex];

                newData[i] = new TextData((long)(val * TimeSpan.TicksPerSecond), signalData[i].Value);
            }

            // XOffset is 0 because each point's X already holds its absolute length in ticks.
            return new ReadSignal<TextData>() { Data = newData, XOffset = 0, TimeBase = (long)(precision * TimeSpan.TicksPerSecond) };
        }
    }

    class TextData
    {
        public long X;
        public string Value;

        public TextData(long x, string val)
        {
            X = x;
            Value = val;
        }
    }
}
