/*
 * Defines the base for calculations built from several measured cycles. A RepetitiveCalculation
 * keeps RawCycle objects in rawCycles, whose last entry is the current cycle. FinishRawRotation
 * stamps that cycle's end and drops it if it captured no raw values, and RequiresNewRawCycles
 * reports whether fewer cycles than configured are held. Calculate resamples the cycles by peak
 * hold, minimum hold or linear averaging, then lets the subclass compute its values. Results are
 * read through FunctionAndNumber keys.
 */
using System.Collections.Generic;
using System;

namespace cytaRio.Shared.Inspectra
{
	public struct FunctionAndNumber
	{
		public InspectraAnalogSignalFunction Function;
		public int Number;

		public FunctionAndNumber(InspectraAnalogSignalFunction f, int number)
		{
			Function = f;
			Number = number;
		}

		/// <summary>
		/// Uses DefaultNumber (-1), the same key the CanGetValue and GetValue overloads without a
		/// number build.
		/// </summary>
		public FunctionAndNumber(InspectraAnalogSignalFunction f)
		{
			Function = f;
			Number = RepetitiveCalculation.DefaultNumber;
		}
	}

	public abstract class RepetitiveCalculation
	{
		public RepetitiveParameterValues ParameterValues;
		protected RepetitiveSettings settings;
		protected List<RawCycle> rawCycles;

		public const int DefaultNumber = -1;

		public RepetitiveCalculation(RepetitiveSettings settings, RepetitiveParameterValues values)
		{
			rawCycles = new List<RawCycle>();
			ParameterValues = values;
			this.settings = settings;
		}

		public abstract RawCycle StartRawRotation(long startTime, double rotationCounter);

		/// <summary>
		/// Only the last cycle is finished and an empty list is a no-op; a cycle with no raw values
		/// is removed, so RequiresNewRawCycles keeps reporting a shortfall.
		/// </summary>
		public void FinishRawRotation(long endTime)
		{
			if (rawCycles.Count > 0)
			{
				RawCycle rc = rawCycles[rawCycles.Count - 1];
				rc.Finish(endTime);
				if (rc.GetNrRawValues() == 0)
				{
					rawCycles.RemoveAt(rawCycles.Count - 1);
				}
			}
		}

		public RawCycle CurrentRawCycle
		{
			get
			{
				if (rawCycles.Count > 0)
				{
					return rawCycles[rawCycles.Count - 1];
				}
				else
				{
					return null;
				}
			}
		}

		public double CycleCounter
		{
			get
			{
				if (CurrentRawCycle != null)
				{
					return CurrentRawCycle.CycleCounter;
				}
				return 0;
			}
		}

		public bool RequiresNewRawCycles()
		{
			return rawCycles.Count < NrRawCyclesPerCalculation;
		}

		public virtual int NrRawCyclesPerCalculation { get { return settings.NrCyclesPerCalculation; } }
		protected abstract void CalculateValues();
		public abstract InspectraRepetitiveResult GetResult();

		public void Calculate()
		{
			// A calculation holding any thrown-away cycle is skipped entirely: neither resampling
			// nor CalculateValues runs.
			if (Invalid)
			{
				return;
			}
			if (settings.AveragingType == InspectraAveragingType.Peak)
			{
				CalculateResampledValuesPeakHold();
			}
			else if (settings.AveragingType == InspectraAveragingType.Minimum)
			{
				CalculateResampledValuesMinimumHold();
			}
			else
			{
				// Any averaging type other than Peak and Minimum falls through to linear
				// averaging.
				CalculateResampledValuesLinearAveraging();
			}
			CalculateValues();
		}

		protected abstract void CalculateResampledValuesLinearAveraging();
		protected abstract void CalculateResampledValuesPeakHold();
		protected abstract void CalculateResampledValuesMinimumHold();

		public virtual bool Invalid
		{
			get
			{
				foreach (RawCycle rc in rawCycles)
				{
					if (rc.Invalid)
					{
						return true;
					}
				}
				return false;
			}
		}

		public long EndTime
		{
			get
			{
				// Both times are 0 with no cycles; EndTime also stays 0 until the last cycle is
				// finished or thrown away.
				if (rawCycles.Count == 0)
				{
					return 0;
				}
				return rawCycles[rawCycles.Count - 1].EndTime;
			}
		}

		public long StartTime
		{
			get
			{
				if (rawCycles.Count == 0)
				{
					return 0;
				}
				return rawCycles[0].StartTime;
			}
		}

		public virtual long Duration
		{
			get
			{
				long result = 0;
				foreach (RawCycle rc in rawCycles)
				{
					result += (rc.EndTime - rc.StartTime);
				}
				// Divides by the configured cycle count, not the number held: three cycles of
				// 1,000,000 ticks with NrRawCyclesPerCalculation 4 give 750,000, and a count of 0
				// throws DivideByZeroException.
				result = result / this.NrRawCyclesPerCalculation;
				return result;
			}
		}

		public double DurationInSeconds
		{
			get
			{
				// Ticks of 100 ns, so 5,000,000 gives 0.5 s.
				return Duration / 10000000.0;
			}
		}

		public abstract bool CanGetValue(FunctionAndNumber fn);
		public abstract double GetValue(FunctionAndNumber fn);

		public bool CanGetValue(InspectraAnalogSignalFunction function, int number)
		{
			return CanGetValue(new FunctionAndNumber(function, number));
		}
		public bool CanGetValue(InspectraAnalogSignalFunction function)
		{
			return CanGetValue(new FunctionAndNumber(function, DefaultNumber));
		}

		public double GetValue(InspectraAnalogSignalFunction function, int number)
		{
			return GetValue(new FunctionAndNumber(function, number));
		}
		public double GetValue(InspectraAnalogSignalFunction function)
		{
			return GetValue(new FunctionAndNumber(function, DefaultNumber));
		}

	}

    public abstract class RawCycle
    {
        public const int MaxSamples = 16384;
        protected bool bInvalid = false;
        protected RepetitiveCalculation calculation;
        protected double cycleCounter;

        public long StartTime;
        public long EndTime;

        public RawCycle(RepetitiveCalculation calculation, long startTime, double cycleCounter)
        {
            this.calculation = calculation;
            this.cycleCounter = cycleCounter;
            StartTime = startTime;
        }

        public void Finish(long endTime)
        {
            EndTime = endTime;
        }

        /// <summary>
        /// Marks the cycle invalid, which makes the base Invalid of any calculation listing it
        /// return true, so Calculate skips that calculation.
        /// </summary>
        public void ThrowAway(long endTime)
        {
            EndTime = endTime;
            bInvalid = true;
        }

        public bool Invalid
        {
            get
            {
                return bInvalid;
            }
        }

        public double CycleCounter
        {
            get
            {
                return cycleCounter;
            }
        }

        public abstract int GetNrRawValues();
    }

    public class CCalculationWithCounter
    {
        public int Count;
        public RepetitiveCalculation Calculation;
    }
}
