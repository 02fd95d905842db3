using System;
using System.Collections.Generic;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// Class to find min/max over a time span
	/// </summary>
	internal class SlidingCalculator
	{
		long tSlide;
		List<long> timeBuf;
		List<double> minBuf;
		List<double> maxBuf;

		// ms: interval span to keep track off
		public SlidingCalculator(int ms)
		{
			// Spans below 100 ms are raised to 100 ms; the capacity assumes about one entry per 50
			// ms, so 500 ms reserves 10 slots.
			if (ms < 100)
				ms = 100;
			tSlide = ms * TimeSpan.TicksPerMillisecond;
			minBuf = new List<double>(ms / 50);
			maxBuf = new List<double>(ms / 50);
			timeBuf = new List<long>(ms / 50);
		}

		// Adds new value, old entries are removed if they are olderthen ms specified in constructor
		public void Add(double min, double max, long timeRef)
		{
			//don't register when min==max
			if (min == max)
				return;

			// Entries arrive in time order, so the first one still inside the window marks where
			// to cut. When none is inside, FindIndex returns -1 and nothing is removed, even if
			// every entry is stale.
			int los = timeBuf.FindIndex(delegate(long t)
										{
											return t >= timeRef - tSlide;
										});
			if (los > 0)
			{
				timeBuf.RemoveRange(0, los);
				minBuf.RemoveRange(0, los);
				maxBuf.RemoveRange(0, los);
			}
			minBuf.Add(min);
			maxBuf.Add(max);
			timeBuf.Add(timeRef);
		}

		// Average of all the minima
		public double MinAvg
		{
			get
			{
				// With no data this returns the default value range of -10..10, so callers always
				// get a usable bound.
				if (minBuf.Count == 0) return -10;
				double avg = 0;
				foreach (double m in minBuf)
					avg += m;
				return avg / minBuf.Count;
			}
		}

		// Min of all minima
		public double MinMin
		{
			get
			{
				if (minBuf.Count == 0) return -10;
				double min = minBuf[0];
				foreach (double m in minBuf)
					if (m < min)
						min = m;
				return min;
			}
		}

		// Average of all the maxima
		public double MaxAvg
		{
			get
			{
				if (maxBuf.Count == 0) return 10;
				double avg = 0;
				foreach (double m in maxBuf)
					avg += m;
				return avg / minBuf.Count;
			}
		}

		// Max of all maxima
		public double MaxMax
		{
			get
			{
				if (maxBuf.Count == 0) return 10;
				double max = maxBuf[0];
				// Each maximum is read as float here, so the comparison works at single precision.
				foreach (float m in maxBuf)
					if (m > max)
						max = m;
				return max;
			}
		}
	}
}
