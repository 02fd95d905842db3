/*
 * Holds the state of one numbered monitoring event: whether it fired, its limit, dead band, time,
 * an above-limit marker and a metadata-valid flag. The two reset methods clear different parts:
 * ResetResultValues clears only the fired flag, and ResetLimitAlgorithm clears only the
 * above-limit marker. Clone copies every field into a new instance.
 */
using System;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public class EventResult
    {
        private int eventNumber;

        private bool val;

        private double limit;

        private double deadBand;

        private double time;

        /// <summary>
        /// -1 is the value set on construction and by ResetLimitAlgorithm.
        /// </summary>
        private long aboveLimitX;

        private bool validMetadata;

        public bool ValidMetadata
        {
            get
            {
                return validMetadata;
            }
            set
            {
                validMetadata = false;
            }
        }

        public int EventNumber
        {
            get
            {
                return eventNumber;
            }
            set
            {
                eventNumber = value;
            }
        }

        public long AboveLimitX
        {
            get
            {
                return aboveLimitX;
            }
            set
            {
                aboveLimitX = value;
            }
        }

        public bool Value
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

        public double Limit
        {
            get
            {
                return limit;
            }
            set
            {
                limit = value;
            }
        }

        public double DeadBand
        {
            get
            {
                return deadBand;
            }
            set
            {
                deadBand = value;
            }
        }

        public double Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
            }
        }

        /// <summary>
        /// Limit, dead band and time start at 0.0, and Value starts false.
        /// </summary>
        public EventResult(int eventNumber, bool validMetadata = true)
        {
            this.eventNumber = eventNumber;
            val = false;
            aboveLimitX = -1L;
            this.validMetadata = validMetadata;
        }

        /// <summary>
        /// Limit, dead band, time and the above-limit marker keep their values.
        /// </summary>
        public void ResetResultValues()
        {
            val = false;
        }

        public void ResetLimitAlgorithm()
        {
            aboveLimitX = -1L;
        }

        /// <summary>
        /// The constructor runs with the default metadata flag, then every field, validMetadata
        /// included, is overwritten from this instance.
        /// </summary>
        public EventResult Clone()
        {
            return new EventResult(eventNumber)
            {
                val = val,
                limit = limit,
                deadBand = deadBand,
                time = time,
                aboveLimitX = aboveLimitX,
                validMetadata = validMetadata
            };
        }
    }
}
