using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace qualelia.FFT.Managed
{
	public delegate void ResultAvailableHandler(FFTResult result);

	/// <summary>The receiver of an <see cref="FFTCalculator"/>'s results.</summary>
	public interface ICalcClient
	{
		/// <summary>Results and notifications are marshalled through this object (null: called on the worker thread).</summary>
		ISynchronizeInvoke Invoker { get; }
		ResultAvailableHandler ResultAvailable { get; }
		/// <summary>Raised when the calculator has used up its input.</summary>
		EventHandler WaitingForInput { get; }
	}

	/// <summary>Equidistant samples of one signal, starting at time <see cref="Start"/>.</summary>
	public class SignalSlice
	{
		private readonly List<float> values;

		public SignalSlice(long start, int capacity)
		{
			Start = start;
			values = new List<float>(Math.Max(0, capacity));
		}

		public long Start { get; }
		public int Count => values.Count;
		public float this[int index] => values[index];

		public void Add(float value)
		{
			values.Add(value);
		}
	}

	/// <summary>Statistics of the input block a spectrum was calculated from.</summary>
	[Serializable]
	public class TimeInformation
	{
		public double[] inputForFFT;
		public double min, max, average, rms, crest;
		public bool minActive, maxActive, averageActive, rmsActive, crestActive;

		internal static TimeInformation FromBlock(double[] block)
		{
			var ti = new TimeInformation { inputForFFT = block };
			if (block.Length == 0)
			{
				return ti;
			}
			double mn = double.MaxValue, mx = double.MinValue, sum = 0, sq = 0, peak = 0;
			foreach (double v in block)
			{
				mn = Math.Min(mn, v);
				mx = Math.Max(mx, v);
				sum += v;
				sq += v * v;
				peak = Math.Max(peak, Math.Abs(v));
			}
			ti.min = mn;
			ti.max = mx;
			ti.average = sum / block.Length;
			ti.rms = Math.Sqrt(sq / block.Length);
			ti.crest = ti.rms > 0 ? peak / ti.rms : 0;
			ti.minActive = ti.maxActive = ti.averageActive = ti.rmsActive = ti.crestActive = true;
			return ti;
		}
	}

	/// <summary>One (averaged) spectrum with the time range of its input.</summary>
	public class FFTResult
	{
		public FFTResult(double[] data, TimeInformation[] timeInformations)
		{
			Data = data;
			TimeInformations = timeInformations;
		}

		public FFTResult(double[] data, TimeInformation[] timeInformations, long lowTimeStamp, long highTimeStamp)
			: this(data, timeInformations)
		{
			LowTimeStamp = lowTimeStamp;
			HighTimeStamp = highTimeStamp;
			TimeStampsValid = true;
		}

		/// <summary>Spectrum lines, line k at k / (ResData · sample spacing).</summary>
		public double[] Data { get; }
		public TimeInformation[] TimeInformations { get; }
		public long LowTimeStamp { get; }
		/// <summary>End of the input, exclusive.</summary>
		public long HighTimeStamp { get; }
		public bool TimeStampsValid { get; }
		/// <summary>Results dropped before this one because the client was still busy.</summary>
		public int ResSkipped { get; internal set; }
	}
}
