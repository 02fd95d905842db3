/*
 * Holds the results of one numbered band: its limits as a center and a half-width, and its event
 * results, kept both in a list in insertion order and in a dictionary by event number. Subclasses
 * supply the measured values (peak, peak position, RMS) and their active flags. AddEventResult and
 * CloneHelp fill the list and the dictionary together. The two reset methods walk the list and
 * pass the reset on to each event result.
 */
using System;
using System.Collections.Generic;

using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    public abstract class BandResult : IEventResultGetter
    {
        protected int bandNumber;
        protected List<EventResult> eventResults;
        protected Dictionary<int, EventResult> eventResultsDictionary;
        /// <summary>
        /// Midpoint of the band; with delta it gives Lower and Upper, so center 100 and delta 5
        /// give a band from 95 to 105.
        /// </summary>
        private double center; //if band is redefineable, does change...
        private double delta; //if band is redefineable, does change...

        public abstract double GetValue(InspectraAnalogSignalFunction function);
        public abstract void SetValue(InspectraAnalogSignalFunction function, double value);
        public abstract bool IsActive(InspectraAnalogSignalFunction function);
        public abstract BandResult Clone();

        public abstract double Peak { get; set; }
        public abstract double PeakPosition { get; set; }
        public abstract double RMS { get; set; }
        public abstract bool PeakActive { get; set; }
        public abstract bool PeakPositionActive { get; set; }
        public abstract bool RMSActive { get; set; }

        public BandResult(int bandNumber)
        {
            this.bandNumber = bandNumber;
            // Both collections start empty; the dictionary indexes the same event results by event
            // number so lookups do not scan the list.
            eventResultsDictionary = new Dictionary<int, EventResult>();
            eventResults = new List<EventResult>();
        }


        public int BandNumber
        {
            get { return bandNumber; }
            set { bandNumber = value; }
        }

        public virtual double Lower
        {
            get
            {
                return center - delta; //if band is redefinable, does change...
            }
        }

        public virtual double Upper
        {
            get
            {
                return center + delta;
            }
        }

        public virtual double Center
        {
            get
            {
                return center;
            }
        }

        public void SetCenter(double value)
        {
            center = value;
        }

        public virtual double Delta
        {
            get
            {
                return delta;
            }
        }

        public void SetDelta(double value)
        {
            delta = value;
        }

        /// <summary>
        /// Returns the live list; items added to it directly are not put in the lookup dictionary,
        /// so GetEventResult would not find them.
        /// </summary>
        public List<EventResult> EventResults
        {
            get
            {
                return eventResults;
            }
        }

        public void AddEventResult(EventResult eventResult)
        {
            eventResults.Add(eventResult);
            // Event numbers must be unique within a band, because Dictionary.Add throws
            // ArgumentException on a repeated key.
            eventResultsDictionary.Add(eventResult.EventNumber, eventResult);
        }

        /// <summary>
        /// Returns null when no event result with that number was added through AddEventResult or
        /// CloneHelp.
        /// </summary>
        public EventResult GetEventResult(int eventNumber)
        {
            EventResult result = null;
            eventResultsDictionary.TryGetValue(eventNumber, out result);
            return result;
        }

        public virtual void ResetResultValues()
        {
            foreach (EventResult eventResult in eventResults)
            {
                eventResult.ResetResultValues();
            }
        }

        // used when calcluation has been paused and properties of the band changes
        public void ResetDigitalLimitAlgorithm()
        {
            foreach (EventResult eventResult in eventResults)
            {
                eventResult.ResetLimitAlgorithm();
            }
        }

        /// <summary>
        /// Clones each event result so the copy's results can be reset or changed on their own, and
        /// indexes each copy under the original's event number. Only center and delta are copied
        /// besides the events; the clone keeps the band number it was constructed with.
        /// </summary>
        public virtual void CloneHelp(BandResult clone)
        {
            clone.eventResults = new List<EventResult>();
            clone.eventResultsDictionary = new Dictionary<int, EventResult>();
            foreach (EventResult eventResult in eventResults)
            {
                EventResult cloneEventResult = eventResult.Clone();
                clone.eventResults.Add(cloneEventResult);
                clone.eventResultsDictionary.Add(eventResult.EventNumber, cloneEventResult);
            }
            clone.center = center;
            clone.delta = delta;
        }
    }
}
