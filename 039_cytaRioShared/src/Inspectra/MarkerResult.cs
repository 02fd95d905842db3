/*
 * Holds one numbered marker's frequency and value; ResetResultValues clears only the value, and
 * Clone copies all three fields into a new instance.
 */
using System;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public class MarkerResult
    {
        private int markerNumber;

        private double freq;

        private double val;

        public int MarkerNumber
        {
            get
            {
                return markerNumber;
            }
            set
            {
                markerNumber = value;
            }
        }

        public double Freq
        {
            get
            {
                return freq;
            }
            set
            {
                freq = value;
            }
        }

        public double Value
        {
            get
            {
                return val;
            }
            set
            {
                val = value;
            }
        }

        public MarkerResult(int markerNumber)
        {
            this.markerNumber = markerNumber;
        }

        /// <summary>
        /// The marker number and frequency are kept.
        /// </summary>
        public void ResetResultValues()
        {
            val = 0.0;
        }

        /// <summary>
        /// The number goes through the constructor; frequency and value are copied directly.
        /// </summary>
        public MarkerResult Clone()
        {
            return new MarkerResult(markerNumber)
            {
                freq = freq,
                val = val
            };
        }
    }
}
