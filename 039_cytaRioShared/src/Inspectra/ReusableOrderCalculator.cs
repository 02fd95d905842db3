/*
 * Lets callers that start order calculations at the same x position share the work. Each distinct
 * start gets one internal calculator, wrapped with a list of user keys. RegisterOrderStart creates
 * or reuses that calculator and adds the key, and the unregister methods drop keys and discard a
 * calculator once no user is left. CalculateSamplePoints moves every live calculator forward to a
 * new end x, and the query methods look up the calculator for a start and return empty results
 * when none is registered.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using cytaRio.Shared.Properties;

using qualelia.Utility;

namespace cytaRio.Shared.Inspectra
{
    public class ReusableOrderCalculator
    {
        protected OrderCalculationProperties properties;
        protected InspectraSpeedType speedType;
        protected InspectraUnit speedSignalUnit;
        protected int numberOfSamples;
        protected int nbSamplesOverlap;
        protected IOrderSignalIterator orderSignalIterator;

        public ReusableOrderCalculator(OrderCalculationProperties properties, InspectraSpeedType speedType,
            InspectraUnit speedSignalUnit, IOrderSignalIterator orderSignalIterator, int numberOfSamples, int nbSamplesOverlap
        )
        {
            Init(properties, speedType, speedSignalUnit, orderSignalIterator, numberOfSamples, nbSamplesOverlap);
        }

        void Init(OrderCalculationProperties properties, InspectraSpeedType speedType,
            InspectraUnit speedSignalUnit, IOrderSignalIterator orderSignalIterator, int numberOfSamples, int nbSamplesOverlap)
        {
            this.properties = properties;
            this.speedType = speedType;
            this.speedSignalUnit = speedSignalUnit;
            this.numberOfSamples = numberOfSamples;
            this.nbSamplesOverlap = nbSamplesOverlap;
            this.orderSignalIterator = orderSignalIterator;
            // -1 marks that no sample points have been calculated yet.
            EndOfCurrentRange = -1;
            startToInternalCalculators = new Dictionary<long, InternalOrderCalculatorWrapper>();
        }

        public void RegisterOrderStart(object key, long start, long endOfCurrentCycle)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            InternalOrderCalculatorWrapper internalCalculator = null;
            // Callers with the same start share one calculator, so its sample points are computed
            // once for all of them.
            if (!startToInternalCalculators.TryGetValue(start, out internalCalculator))
            {
                internalCalculator = new InternalOrderCalculatorWrapper(
                    new InternalOrderCalculator(
                        start, properties, speedType, speedSignalUnit, numberOfSamples, nbSamplesOverlap, orderSignalIterator)
                    );
                startToInternalCalculators[start] = internalCalculator;
            }
            // Keys are kept in a list, so registering the same key twice for one start counts it
            // twice and needs two unregistrations before the calculator is dropped.
            internalCalculator.AddUser(key);
            // A negative end skips the calculation; otherwise sample points are computed up to
            // that x and the range end moves to it.
            if (endOfCurrentCycle >= 0)
            {
                internalCalculator.InternalCalculator.CalculateSamplePoints(endOfCurrentCycle);
                EndOfCurrentRange = endOfCurrentCycle;
            }
            sw.Stop();
            qualelia.Logging.qualeliaLogger.DebugFormat("CalculateSamplePoints: " + sw.Elapsed.TotalMilliseconds.ToString() + " ms");
        }

        public void UnregisterOrderStart(object key, long start)
        {
            InternalOrderCalculatorWrapper internalCalculator = null;
            if (startToInternalCalculators.TryGetValue(start, out internalCalculator))
            {
                // Unknown starts or keys are ignored. When the last user leaves, the calculator is
                // removed, so a later registration for that start builds a new one and computes
                // again from scratch.
                if (internalCalculator.ContainsUser(key))
                {
                    internalCalculator.RemoveUser(key);
                    if (internalCalculator.NrUsers <= 0)
                    {
                        startToInternalCalculators.Remove(start);
                    }
                }
            }
        }

        /// <summary>
        /// Removes one occurrence of the key from every start it is registered under.
        /// </summary>
        public void UnregisterOrderStart(object key)
        {
            // Starts to delete are collected first, because removing from a Dictionary while
            // enumerating it throws InvalidOperationException.
            List<long> removes = new List<long>();
            foreach (KeyValuePair<long, InternalOrderCalculatorWrapper> start in startToInternalCalculators)
            {
                InternalOrderCalculatorWrapper internalCalculator = start.Value;
                if (internalCalculator.ContainsUser(key))
                {
                    internalCalculator.RemoveUser(key);
                    if (internalCalculator.NrUsers <= 0)
                    {
                        removes.Add(start.Key);
                    }
                }
            }
            foreach (long l in removes)
            {
                startToInternalCalculators.Remove(l);
            }
        }

        private InternalOrderCalculatorWrapper GetInternalCalculatorWrapper(long startOfCalculation)
        {
            InternalOrderCalculatorWrapper result;
            if (startToInternalCalculators.TryGetValue(startOfCalculation, out result))
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        private InternalOrderCalculator GetInternalCalculator(long startOfCalculation)
        {
            InternalOrderCalculatorWrapper internalCalculator = GetInternalCalculatorWrapper(startOfCalculation);
            if (internalCalculator != null)
            {
                return internalCalculator.InternalCalculator;
            }
            else
            {
                return null;
            }
        }

        public List<SynchrTimestamp> GetRequiredXValues(long startOfCalculation)
        {
            InternalOrderCalculator internalCalculator = GetInternalCalculator(startOfCalculation);
            if (internalCalculator != null)
            {
                return internalCalculator.GetRequiredXValues();
            }
            else
            {
                return new List<SynchrTimestamp>();
            }
        }

        /// <summary>
        /// Gives the smallest non-negative oldest x over all calculators and skips those that
        /// report a negative value; it gives -1 when none qualify or none are registered. Example:
        /// 120, -1 and 80 give 80.
        /// </summary>
        public long GetOldestX()
        {
            long result = Int64.MaxValue;
            foreach (KeyValuePair<long, InternalOrderCalculatorWrapper> start in startToInternalCalculators)
            {
                long x = start.Value.InternalCalculator.GetOldestX();
                if (x >= 0)
                {
                    result = Math.Min(result, x);
                }
            }
            if (result != Int64.MaxValue) return result;
            else return -1;
        }

        /// <summary>
        /// Moves every registered calculator forward to lastX and records lastX as the current
        /// range end.
        /// </summary>
        public void CalculateSamplePoints(long lastX)
        {
            EndOfCurrentRange = lastX;
            foreach(KeyValuePair<long, InternalOrderCalculatorWrapper> internalCalculatorPair in startToInternalCalculators)
            {
                internalCalculatorPair.Value.InternalCalculator.CalculateSamplePoints(lastX);
            }
        }

        /// <summary>
        /// For an unregistered start this returns an empty array and leaves
        /// sampleCounterOfFirstValue unchanged.
        /// </summary>
        public double[] ApplyOrderCalculations(long startOfCalculation, IOrderInputIterator orderInputIterator, ref long sampleCounterOfFirstValue)
        {
            Stopwatch sw = new Stopwatch();
            InternalOrderCalculator internalCalculator = GetInternalCalculator(startOfCalculation);
            if (internalCalculator != null)
            {
                return internalCalculator.ApplyOrderCalculations(orderInputIterator, ref sampleCounterOfFirstValue);
            }
            else
            {
                return new double[0];
            }
        }

        public List<InspectraAverageRange> GetCurrentRanges(long startOfCalculation, long cycleStart, long cycleEnd)
        {
            InternalOrderCalculator internalCalculator = GetInternalCalculator(startOfCalculation);
            if (internalCalculator != null)
            {
                return internalCalculator.GetCurrentRanges(cycleStart, cycleEnd);
            }
            else
            {
                return new List<InspectraAverageRange>();
            }
        }

        /// <summary>
        /// Keyed by the start x of the calculation; an entry stays while it has at least one user.
        /// </summary>
        internal Dictionary<long, InternalOrderCalculatorWrapper> startToInternalCalculators; //for the different start of calculations
        protected long EndOfCurrentRange;
    }

    public class SynchrTimestamp
    {
        public long EndSyncStamp;
        public long EndRealStamp;
        public long StartRealStamp;

        public SynchrTimestamp(long endSync, long endReal, long startReal)
        {
            this.EndSyncStamp = endSync;
            this.EndRealStamp = endReal;
            this.StartRealStamp = startReal;
        }

        /// <summary>
        /// Used when the synchronized end and the real end are the same, so both end stamps get one
        /// value.
        /// </summary>
        public SynchrTimestamp(long end, long startReal)
        {
            this.EndSyncStamp = end;
            this.EndRealStamp = end;
            this.StartRealStamp = startReal;
        }

        /// <summary>
        /// Only the real stamps go into the range; EndSyncStamp is dropped.
        /// </summary>
        public InspectraAverageRange GetRange()
        {
            return new InspectraAverageRange() { EndRealX = this.EndRealStamp, StartRealX = this.StartRealStamp };
        }

        public SynchrTimestamp Clone()
        {
            return new SynchrTimestamp(EndSyncStamp, EndRealStamp, StartRealStamp);
        }
    }

    public class InspectraAverageRange
    {
        public long StartRealX; //that is the time value at the start of the cycle or sample (calculation start)
        public long EndRealX; //that is the time value at the end of the cycle or sample (calculation end)
    }

    /// <summary>
    /// Counts the users of one shared calculator: the users list holds the key of each
    /// registration.
    /// </summary>
    internal class InternalOrderCalculatorWrapper
    {
        public InternalOrderCalculatorWrapper(InternalOrderCalculator internalCalculator)
        {
            users = new List<object>();
            InternalCalculator = internalCalculator;
        }

        public void RemoveUser(object key)
        {
            users.Remove(key);
        }

        public void AddUser(object key)
        {
            users.Add(key);
        }

        public bool ContainsUser(object key)
        {
            return users.Contains(key);
        }

        public int NrUsers
        {
            get
            {
                return users.Count;
            }
        }

        public List<object> users;
        public InternalOrderCalculator InternalCalculator;
    }
}
