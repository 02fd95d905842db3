/*
 * Defines the base class for inspection results and a small record that carries a reported value
 * with its id, name and unit. InspectraResult stores a counter and the end x value and answers the
 * counter functions in GetValue. When the concrete result has feature results, it folds the event
 * states of all band and combination results into one severity level, and the digital flag is
 * derived from that level.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    public class DoubleValueWithMetadata
    {
        public string Id = string.Empty;
        public string Name = string.Empty;
        public string Unit = string.Empty;
        public double Value = -1;

        public DoubleValueWithMetadata(string id, string name, double value, string unit)
        {
            Id = id;
            Name = name;
            Value = value;
            Unit = unit;
        }

        /// <summary>
        /// The name is used as the id as well, so both fields carry the same text.
        /// </summary>
        public DoubleValueWithMetadata(string name, double value, string unit)
        {
            Id = name;
            Name = name;
            Value = value;
            Unit = unit;
        }
    }


    [Serializable]
    [Obfuscation]
    public abstract class InspectraResult : IResultWithFunctionValues
    {
        public double Counter;

        private long x = 0;   //x value at the end of the cycle or measurement
        public long X 
        { 
            get { return x; }
            set { x = value; }
        }

        public class InspectraResultValueInfo { };

        public virtual List<DoubleValueWithMetadata> GetValues(InspectraResultValueInfo info, bool bLocalized)
        {
            return new List<DoubleValueWithMetadata>();
        }

        public virtual double GetValue(InspectraAnalogSignalFunction f)
        {
            // Only the two counter functions are answered here; every other function gives 0
            // unless a subclass overrides this.
            if (f == InspectraAnalogSignalFunction.CycleCounter || f == InspectraAnalogSignalFunction.SpectrumCounter)
            {
                return Counter;
            }

            return 0;
        }

        /// <summary>
        /// Severity from event states: 0 when the result has no feature results, 1 when no event is
        /// set, 2 when an even-numbered event is set, and 3 as soon as an odd-numbered event is
        /// set, which ends the scan at once. Example: events 2 and 4 set and no odd event set gives
        /// 2.
        /// </summary>
        public virtual Int32 GetGlobalAnalogEventValue()
        {
            IResultWithFeatures rf = this as IResultWithFeatures;
            if (rf == null)
                return 0;

            Int32 result = 1;
            foreach (BandResult bandResult in rf.FeatureResults.BandResults)
            {
                foreach (EventResult eventResult in bandResult.EventResults)
                {
                    if (eventResult.Value)
                    {
                        if (eventResult.EventNumber % 2 == 0)
                        {
                            result = Math.Max(result, 2); // preview value
                        }
                        else
                        {
                            return 3; //exceeded value
                        }
                    }
                }
            }

            foreach (CombinationResult combinationResult in rf.FeatureResults.CombinationResults)
            {
                foreach (EventResult eventResult in combinationResult.EventResults)
                {
                    if (eventResult.Value)
                    {
                        if (eventResult.EventNumber % 2 == 0)
                        {
                            result = Math.Max(result, 2); // preview value
                        }
                        else
                        {
                            return 3; //exceeded value
                        }
                    }
                }
            }

            return result;
        }

        public bool GetGlobalDigitalEventValue()
        {
            // True for levels 2 and 3, so any set event, even- or odd-numbered, in a band or
            // combination makes it true.
            return GetGlobalAnalogEventValue() > 1;
        }
    }
}
