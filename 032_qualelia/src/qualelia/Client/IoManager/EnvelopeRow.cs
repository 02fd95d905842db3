/*
 * Exposes one band of an InspectraEnvelope as a row object whose properties read and write
 * straight into envelope.Values[bandNr], so edits through a row change the shared envelope rather
 * than a copy. Each access re-checks the index against the current Values count. An index out of
 * range reads as 0 or an empty string, and writes to it are ignored. Begin and End are second
 * names for the centre and delta text, backed by the same fields.
 */
using System;
using System.Linq;
using cytaRio.Shared.Inspectra;

namespace qualelia.Client.IoManager
{
    internal class EnvelopeRow
    {
        /// <summary>
        /// Position in envelope.Values. It is not validated in the constructor, only on each get
        /// and set, so a row stays usable even if the list later shrinks.
        /// </summary>
        private int bandNr;
        private InspectraEnvelope envelope;

        public EnvelopeRow(int bandNr, InspectraEnvelope envelope)
        {
            this.bandNr = bandNr;
            this.envelope = envelope;
        }

        public int BandNr
        {
            get { return bandNr; }
        }

        public double UpperValue
        {
            get
            {
                // Example: with three values, bandNr 3 fails the check and returns 0 instead of
                // indexing past the end.
                if (bandNr < 0 || bandNr >= envelope.Values.Count)
                    return 0;
                return envelope.Values[bandNr].UpperValue;
            }
            set
            {
                // An out-of-range write is dropped silently, with no exception and no change to
                // the envelope.
                if (bandNr >= 0 && bandNr < envelope.Values.Count)
                    envelope.Values[bandNr].UpperValue = value;
            }
        }

        public double LowerValue
        {
            get
            {
                if (bandNr < 0 || bandNr >= envelope.Values.Count)
                    return 0;
                return envelope.Values[bandNr].LowerValue;
            }
            set
            {
                if (bandNr >= 0 && bandNr < envelope.Values.Count)
                    envelope.Values[bandNr].LowerValue = value;
            }
        }


        public double AverageValue
        {
            get
            {
                if (bandNr < 0 || bandNr >= envelope.Values.Count)
                    return 0;
                return envelope.Values[bandNr].AverageValue;
            }
            set
            {
                if (bandNr >= 0 && bandNr < envelope.Values.Count)
                    envelope.Values[bandNr].AverageValue = value;
            }
        }

        /// <summary>
        /// Text-valued, mapped to CenterOrBegin; an out-of-range band reads as an empty string
        /// rather than 0.
        /// </summary>
        public string CenterFrequency
        {
            get
            {
                if (bandNr < 0 || bandNr >= envelope.Values.Count)
                    return string.Empty;
                return envelope.Values[bandNr].CenterOrBegin;
            }
            set
            {
                if (bandNr >= 0 && bandNr < envelope.Values.Count)
                    envelope.Values[bandNr].CenterOrBegin = value;
            }
        }

        public string DeltaFrequency
        {
            get
            {
                if (bandNr < 0 || bandNr >= envelope.Values.Count)
                    return string.Empty;
                return envelope.Values[bandNr].DeltaOrEnd;
            }
            set
            {
                if (bandNr >= 0 && bandNr < envelope.Values.Count)
                    envelope.Values[bandNr].DeltaOrEnd = value;
            }
        }

        /// <summary>
        /// Same storage as CenterFrequency, so setting Begin also changes CenterFrequency, and the
        /// reverse.
        /// </summary>
        public string Begin
        {
            get
            {
                return CenterFrequency;
            }
            set
            {
                CenterFrequency = value;
            }
        }

        /// <summary>
        /// Same storage as DeltaFrequency (DeltaOrEnd).
        /// </summary>
        public string End
        {
            get
            {
                return DeltaFrequency;
            }
            set
            {
                DeltaFrequency = value;
            }
        }

        /// <summary>
        /// Maps to StdValue, with the same range guard as the other numeric columns.
        /// </summary>
        public double Std
        {
            get
            {
                if (bandNr < 0 || bandNr >= envelope.Values.Count)
                    return 0;
                return envelope.Values[bandNr].StdValue;
            }
            set
            {
                if (bandNr >= 0 && bandNr < envelope.Values.Count)
                    envelope.Values[bandNr].StdValue = value;
            }
        }
    }
}
