/*
 * Adds up, per second, how many samples and bytes the archiver's signals produce, kept apart for
 * analog and digital signals. UpdateProcessingStats only adds to the public fields and never
 * resets them. Calling it again, or once per signal list, therefore sums into the same totals.
 * TotalSamplesPerSec is derived on each read, not stored.
 */
using qualelia.Utility;
using System;
using System.Collections.Generic;
using qualelia.IoConfiguration;

namespace qualelia.Server.Archiver
{
    [Serializable]
    public class ArchiverProcessingStats
    {

        public Int64 AnalogSamplesPerSec;
        public Int64 DigitalSamplesPerSec;
        public uint NrAnalogSignals;
        public uint NrDigitalSignals;
        public Int64 BytesPerSec;

        public Int64 TotalSamplesPerSec
        {
            get { return AnalogSamplesPerSec + DigitalSamplesPerSec; }
        }

        internal void UpdateProcessingStats(CIoConfig ioconfig, List<ArchiverSignal> signals)
        {
            foreach (var s in signals)
            {
                //first verify the signalid still exists in the ioconfiguration
                CSignal ios = ioconfig.Search(s.SignalId);
                // Signals whose id is no longer in the io configuration are skipped, so they add
                // to no count or rate.
                if (ios == null) continue;
                //work with the timebase the processinglevel has given us
                TimeSpan processingTimebase = s.Profile.GetProcessingTimebase(TimeSpan.FromTicks(ios.Timebase));
                // Integer division of one second in ticks by the timebase ticks. A 10 ms timebase
                // gives 10,000,000 / 100,000 = 100 samples per second. A timebase longer than one
                // second gives 0.
                Int64 samplesPerSec = TimeSpan.FromSeconds(1).Ticks/processingTimebase.Ticks;
                if (ios.Digital)
                {
                    DigitalSamplesPerSec += samplesPerSec;
                    ++NrDigitalSignals;
                    // Digital samples count as one bit each, with integer division: 100 samples
                    // per second add 12 bytes.
                    BytesPerSec += samplesPerSec/8;
                }
                else
                {
                    AnalogSamplesPerSec += samplesPerSec;
                    ++NrAnalogSignals;
                    // Analog rate is scaled by the data type size, so 100 samples per second of a
                    // 4-byte type add 400 bytes.
                    BytesPerSec += samplesPerSec * ios.DataType.GetSize();
                }
            }
        }
    }
}
