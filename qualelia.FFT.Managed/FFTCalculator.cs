/*
 * Turns sample streams into spectra: AddTimeData appends equidistant samples directly, while
 * AddSpeedData and AddLengthData first build an advance-position table and resample the data at
 * equal position steps into the same values/times buffers. Schedule cuts every complete, possibly
 * overlapping block off those buffers and hands it, with a cloned settings snapshot, to a
 * thread-pool Work call. The busy flag keeps a second worker from starting while one runs. Work
 * calculates each block's spectrum, averages AveragingCount of them under the sync lock and posts
 * the results through the client's invoker. The generation counter, bumped by ClearBuffers,
 * ApplySettings and Dispose, makes a running worker drop results of outdated input.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace qualelia.FFT.Managed
{
	/// <summary>
	/// Collects the samples a client adds, cuts them into blocks of <see cref="CalcSettings.ResData"/> samples
	/// (overlapping by <see cref="CalcSettings.Overlap"/>), calculates their spectra on a worker thread and hands
	/// each (averaged) result to the client through its invoker. In order and length mode the data samples are
	/// first resampled at equal steps of the advance position (revolutions integrated from a speed signal, or
	/// a length signal).
	/// </summary>
	public class FFTCalculator : IDisposable
	{
		private readonly ICalcClient client;
		/// <summary>
		/// Guards every buffer, the averaging state and generation; the public methods take it on
		/// the calling thread, and the worker takes it while it stores each spectrum.
		/// </summary>
		private readonly object sync = new object();
		private CalcSettings settings;
		/// <summary>
		/// Volatile because ReadyForInput and Schedule read it outside the worker that clears it;
		/// it is true from queueing blocks until Work ends.
		/// </summary>
		private volatile bool busy;
		/// <summary>
		/// Work captures this value when it is queued and stops storing or posting once the value
		/// differs.
		/// </summary>
		private int generation;
		private bool disposed;

		// equidistant samples waiting to be cut into blocks, with their time stamps
		private readonly List<double> values = new List<double>();
		private readonly List<long> times = new List<long>();

		// resampling state of order and length mode
		private readonly List<long> pendingTimes = new List<long>();
		private readonly List<double> pendingValues = new List<double>();
		/// <summary>
		/// Time stamps of the advance signal, kept strictly rising, with the position at each stamp
		/// held in advancePositions.
		/// </summary>
		private readonly List<long> advanceTimes = new List<long>();
		private readonly List<double> advancePositions = new List<double>();
		/// <summary>
		/// nextPosition is the next grid position to emit a sample at; the prev* fields hold the
		/// last data sample processed and are carried across calls, so interpolation spans input
		/// boundaries.
		/// </summary>
		private double advancePosition, lastSpeed, nextPosition, prevValue, prevPosition;
		private long prevTime;
		private bool havePrev;

		// spectra of the result being averaged
		private readonly List<double[]> spectra = new List<double[]>();
		private readonly List<TimeInformation> informations = new List<TimeInformation>();
		/// <summary>
		/// Start stamp of the first block in the average being built, used as the result's
		/// LowTimeStamp.
		/// </summary>
		private long accumulatedLow;

		public FFTCalculator(ICalcClient client, CalcSettings settings, bool doNotSkipSamples)
		{
			this.client = client;
			this.settings = settings.Clone();
			// The offline flag can only be switched on; ApplySettings keeps it as well.
			this.settings.DoNotSkipSamples |= doNotSkipSamples;
			ResetInput();
		}

		/// <summary>False while the worker thread calculates the blocks of the last input.</summary>
		public bool ReadyForInput => !busy || disposed;

		public void ApplySettings(CalcSettings newSettings, bool recalc)
		{
			lock (sync)
			{
				CalcSettings old = settings;
				bool offline = old.DoNotSkipSamples;
				settings = newSettings.Clone();
				settings.DoNotSkipSamples |= offline;
				// Changes that alter how samples are stamped, resampled or cut into blocks
				// invalidate the buffered input, so everything is dropped.
				if (recalc || old.ResData != settings.ResData || old.InputMode != settings.InputMode
					|| old.ResLength != settings.ResLength || old.StartLength != settings.StartLength
					|| old.TbData != settings.TbData || old.TbAdvance != settings.TbAdvance)
				{
					ClearBuffers();
				}
				else if (!old.Equals(settings))
				{
					// a changed calculation must not be averaged with spectra of the old one
					generation++;
					ClearAverages();
				}
			}
		}

		/// <summary>Forgets all input and the spectra being averaged.</summary>
		public void ClearBuffers()
		{
			lock (sync)
			{
				// Bumped first so a worker still calculating older blocks discards them instead of
				// averaging them with new input.
				generation++;
				values.Clear();
				times.Clear();
				ResetInput();
				ClearAverages();
			}
		}

		/// <summary>Adds samples of a time signal; returns the filling of the current block (0..1).</summary>
		public float AddTimeData(SignalSlice data)
		{
			lock (sync)
			{
				for (int i = 0; i < data.Count; i++)
				{
					values.Add(data[i]);
					// Stamps follow from the slice start and TbData, e.g. start 0 with TbData
					// 10000 gives 0, 10000, 20000.
					times.Add(data.Start + (long)i * settings.TbData);
				}
				return Schedule();
			}
		}

		/// <summary>Adds data samples and the speed (revolutions per second) they are resampled over.</summary>
		public float AddSpeedData(SignalSlice data, SignalSlice speed)
		{
			lock (sync)
			{
				for (int j = 0; j < speed.Count; j++)
				{
					long t = speed.Start + (long)j * settings.TbAdvance;
					if (advanceTimes.Count > 0)
					{
						long last = advanceTimes[advanceTimes.Count - 1];
						// Samples not later than the last known one are dropped, so the table
						// stays strictly rising for the search in Resample.
						if (t <= last)
						{
							continue;
						}
						// Trapezoid rule over 100 ns ticks: speeds of 10 and 10 rev/s over 10000
						// ticks (1 ms) add 10 · 10000 · 1e-7 = 0.01 revolutions.
						advancePosition += (lastSpeed + speed[j]) / 2 * (t - last) * 1e-7;
					}
					// The first sample after a reset keeps position 0 and only seeds lastSpeed.
					lastSpeed = speed[j];
					advanceTimes.Add(t);
					advancePositions.Add(advancePosition);
				}
				return Resample(data);
			}
		}

		/// <summary>Adds data samples and the length signal they are resampled over.</summary>
		public float AddLengthData(SignalSlice data, SignalSlice length)
		{
			lock (sync)
			{
				for (int j = 0; j < length.Count; j++)
				{
					long t = length.Start + (long)j * settings.TbAdvance;
					if (advanceTimes.Count > 0 && t <= advanceTimes[advanceTimes.Count - 1])
					{
						continue;
					}
					advanceTimes.Add(t);
					advancePositions.Add(length[j]);
				}
				return Resample(data);
			}
		}

		public void Dispose()
		{
			lock (sync)
			{
				// Once disposed, nothing is scheduled or posted any more, and ReadyForInput
				// reports true.
				disposed = true;
				generation++;
				values.Clear();
				times.Clear();
				ResetInput();
				ClearAverages();
			}
		}

		private void ResetInput()
		{
			pendingTimes.Clear();
			pendingValues.Clear();
			advanceTimes.Clear();
			advancePositions.Clear();
			advancePosition = 0;
			lastSpeed = 0;
			havePrev = false;
			// Resampling restarts its grid at StartLength.
			nextPosition = settings.StartLength;
		}

		private void ClearAverages()
		{
			spectra.Clear();
			informations.Clear();
		}

		private float Fill()
		{
			// For example, 512 buffered samples with ResData 1024 give 0.5; the value is capped at
			// 1 while blocks wait for a busy worker.
			return Math.Min(1f, values.Count / (float)Math.Max(1, settings.ResData));
		}

		/// <summary>Turns the data samples covered by the advance signal into samples at equal position steps.</summary>
		private float Resample(SignalSlice data)
		{
			for (int i = 0; i < data.Count; i++)
			{
				pendingTimes.Add(data.Start + (long)i * settings.TbData);
				pendingValues.Add(data[i]);
			}
			double step = settings.ResLength;
			// Without a positive step or an advance table, the data just waits in the pending
			// lists.
			if (step <= 0 || advanceTimes.Count == 0)
			{
				return Fill();
			}
			long lastAdvance = advanceTimes[advanceTimes.Count - 1];
			int used = 0, a = 0;
			// Only data up to the last advance time is used, so positions are interpolated and
			// never extrapolated; later samples stay pending.
			for (; used < pendingTimes.Count && pendingTimes[used] <= lastAdvance; used++)
			{
				long t = pendingTimes[used];
				if (t < advanceTimes[0])
				{
					continue; // no position known yet
				}
				// Moves a until t lies after advanceTimes[a] and not after advanceTimes[a+1]; a
				// only moves forward because pending times rise.
				while (a + 1 < advanceTimes.Count && advanceTimes[a + 1] < t)
				{
					a++;
				}
				double pos = advancePositions[a];
				// Linear interpolation: positions 1.0 and 1.2 at ticks 0 and 100 give 1.1 at tick
				// 50.
				if (a + 1 < advanceTimes.Count && advanceTimes[a + 1] > advanceTimes[a])
				{
					double f = (double)(t - advanceTimes[a]) / (advanceTimes[a + 1] - advanceTimes[a]);
					pos += f * (advancePositions[a + 1] - advancePositions[a]);
				}
				double v = pendingValues[used];
				if (!havePrev)
				{
					// The first sample aligns the grid to the next step at or above its position:
					// nextPosition 0, step 0.01 and pos 0.034 give ceil(3.4) = 4 steps, so 0.04.
					if (pos > nextPosition)
					{
						nextPosition += Math.Ceiling((pos - nextPosition) / step) * step;
					}
				}
				else if (pos > prevPosition)
				{
					// only a rising position produces samples
					while (nextPosition <= pos)
					{
						// A grid point not above the previous position, such as one the first
						// sample landed on exactly, is stepped over without output.
						if (nextPosition > prevPosition)
						{
							// Value and time are interpolated between the two samples:
							// prevPosition 0.035, pos 0.052 and grid point 0.04 give f = 0.005 /
							// 0.017 ≈ 0.29; 0.05 is emitted next, while 0.06 waits.
							double f = (nextPosition - prevPosition) / (pos - prevPosition);
							values.Add(prevValue + f * (v - prevValue));
							times.Add(prevTime + (long)(f * (t - prevTime)));
						}
						nextPosition += step;
					}
				}
				havePrev = true;
				prevTime = t;
				prevValue = v;
				prevPosition = pos;
			}
			// Processed and skipped data are removed; the advance table keeps entry a as the start
			// of the next interpolation.
			pendingTimes.RemoveRange(0, used);
			pendingValues.RemoveRange(0, used);
			if (a > 0)
			{
				advanceTimes.RemoveRange(0, a);
				advancePositions.RemoveRange(0, a);
			}
			return Schedule();
		}

		/// <summary>Cuts the complete blocks off the input and starts the worker for them.</summary>
		private float Schedule()
		{
			// While a worker runs, new input only accumulates; it is cut into blocks on the first
			// Add call after busy drops.
			if (busy || disposed)
			{
				return Fill();
			}
			// n is at least 2 and overlap at most 0.99, so hop is at least 1: 1024 samples at
			// overlap 0.5 give hop 512, and at 0.75 hop 256.
			int n = Math.Max(2, settings.ResData);
			double overlap = Math.Max(0, Math.Min(0.99, settings.Overlap));
			int hop = Math.Max(1, (int)Math.Round(n * (1 - overlap)));
			var blocks = new List<double[]>();
			var ranges = new List<long[]>();
			while (values.Count >= n)
			{
				var block = values.GetRange(0, n).ToArray();
				// The range end is exclusive: one sample spacing past the last stamp, and at least
				// one tick.
				long spacing = times[n - 1] - times[n - 2];
				blocks.Add(block);
				ranges.Add(new[] { times[0], times[n - 1] + Math.Max(1, spacing) });
				values.RemoveRange(0, hop);
				times.RemoveRange(0, hop);
			}
			if (blocks.Count > 0)
			{
				// Set before queueing so a further Add call cannot start a second worker; the
				// worker gets a settings clone, so later ApplySettings calls cannot change its
				// run.
				busy = true;
				CalcSettings s = settings.Clone();
				int gen = generation;
				ThreadPool.QueueUserWorkItem(_ => Work(blocks, ranges, s, gen));
			}
			return Fill();
		}

		private void Work(List<double[]> blocks, List<long[]> ranges, CalcSettings s, int gen)
		{
			var results = new List<FFTResult>();
			try
			{
				int count = Math.Max(1, s.AveragingCount);
				for (int b = 0; b < blocks.Count; b++)
				{
					// The transform runs outside the lock, so callers can keep adding input
					// meanwhile.
					double[] spectrum = Spectrum(blocks[b], s);
					lock (sync)
					{
						// Input was cleared or settings changed: stop without storing or posting
						// anything.
						if (gen != generation)
						{
							return;
						}
						// spectra and informations are fields, so one average can span blocks from
						// several worker runs.
						if (spectra.Count == 0)
						{
							accumulatedLow = ranges[b][0];
						}
						spectra.Add(spectrum);
						informations.Add(TimeInformation.FromBlock(blocks[b]));
						// Once AveragingCount spectra are collected, they become one result
						// spanning from the first block's start to this block's end, and
						// collection restarts.
						if (spectra.Count >= count)
						{
							results.Add(new FFTResult(Average(spectra, s.AveragingType), informations.ToArray(), accumulatedLow, ranges[b][1]));
							ClearAverages();
						}
					}
				}
				// Unless every result must be delivered, only the newest result of a run is
				// posted, with ResSkipped counting the others; 3 results post the last one with
				// ResSkipped 2.
				if (!s.DoNotSkipSamples && results.Count > 1)
				{
					FFTResult last = results[results.Count - 1];
					last.ResSkipped = results.Count - 1;
					results.Clear();
					results.Add(last);
				}
			}
			finally
			{
				// Cleared before posting, so handlers already see ReadyForInput and can feed more
				// input.
				busy = false;
			}
			foreach (FFTResult result in results)
			{
				// Checked per result because another thread may bump generation between posts.
				if (gen == generation)
				{
					Post(client.ResultAvailable, result);
				}
			}
			Post(client.WaitingForInput, this, EventArgs.Empty);
		}

		private void Post(Delegate handler, params object[] args)
		{
			// Nothing is raised after Dispose or for a handler the client left null.
			if (handler == null || disposed)
			{
				return;
			}
			var invoker = client.Invoker;
			try
			{
				// Marshalled asynchronously to the invoker's thread when needed; otherwise the
				// handler runs on the worker thread.
				if (invoker != null && invoker.InvokeRequired)
				{
					invoker.BeginInvoke(handler, args);
				}
				else
				{
					handler.DynamicInvoke(args);
				}
			}
			catch (InvalidOperationException)
			{
				// the invoking control is gone (disposed or without handle)
			}
		}

		private static double[] Average(List<double[]> list, AveragingType type)
		{
			// The result takes the first spectrum's length; the list holds at least one spectrum,
			// because Work's count is at least 1.
			var avg = new double[list[0].Length];
			foreach (double[] sp in list)
			{
				for (int k = 0; k < avg.Length && k < sp.Length; k++)
				{
					// Line values 3 and 4 give 4 for Possibility, 3.5 for Linear and √((9+16)/2) ≈
					// 3.54 for RMS.
					if (type == AveragingType.Possibility)
					{
						avg[k] = sp == list[0] ? sp[k] : Math.Max(avg[k], sp[k]);
					}
					else
					{
						avg[k] += type == AveragingType.RMS ? sp[k] * sp[k] : sp[k];
					}
				}
			}
			if (type != AveragingType.Possibility)
			{
				for (int k = 0; k < avg.Length; k++)
				{
					avg[k] /= list.Count;
					if (type == AveragingType.RMS)
					{
						avg[k] = Math.Sqrt(avg[k]);
					}
				}
			}
			return avg;
		}

		/// <summary>Spectrum lines 0 .. n/2-1 of one block, scaled to peak amplitude.</summary>
		internal static double[] Spectrum(double[] block, CalcSettings s)
		{
			int n = block.Length;
			var re = (double[])block.Clone();
			var im = new double[n];
			if (s.SurpressDc)
			{
				double mean = 0;
				foreach (double v in re)
				{
					mean += v;
				}
				mean /= n;
				for (int i = 0; i < n; i++)
				{
					re[i] -= mean;
				}
			}
			// sumW, the sum of the window values, scales the lines to peak amplitude.
			double sumW = 0;
			for (int i = 0; i < n; i++)
			{
				double w = Window(s.Window, i, n);
				re[i] *= w;
				sumW += w;
			}
			Transform(re, im);

			// spacing of the input: seconds in time mode, revolutions or length otherwise
			double dx = s.InputMode == FFTInputMode.Time ? s.TbData * 1e-7 : s.ResLength;
			int lines = n / 2;
			var result = new double[lines];
			double max = 0;
			for (int k = 0; k < lines; k++)
			{
				double scale = (k == 0 ? 1 : 2) / (sumW > 0 ? sumW : n) * s.Factor;
				double r = re[k] * scale, m = im[k] * scale;
				double omega = 2 * Math.PI * k / (n * dx);
				for (int d = 0; d < Math.Abs(s.IntegrationNumber); d++)
				{
					double t = r;
					if (s.IntegrationNumber > 0)
					{
						// divide by j·omega
						r = k == 0 ? 0 : m / omega;
						m = k == 0 ? 0 : -t / omega;
					}
					else
					{
						// multiply by j·omega
						r = -m * omega;
						m = t * omega;
					}
				}
				double amp = Math.Sqrt(r * r + m * m);
				switch (s.Component)
				{
					case FFTComponent.Power:
						result[k] = amp * amp;
						break;
					case FFTComponent.Decibel:
						// The floor limits silent lines to −240 dB instead of negative infinity.
						result[k] = 20 * Math.Log10(Math.Max(amp, 1e-12));
						break;
					case FFTComponent.ComplexReal:
						result[k] = r;
						break;
					// Amplitude and every component without its own case, Complex included, return
					// the magnitude.
					default:
						result[k] = amp;
						break;
				}
				max = Math.Max(max, Math.Abs(result[k]));
			}
			// Divides by the largest absolute line, so the biggest line becomes ±1.
			if (s.ValueMode == FFTValueMode.Normalized && max > 0)
			{
				for (int k = 0; k < lines; k++)
				{
					result[k] /= max;
				}
			}
			return result;
		}

		private static double Window(FFTWindow window, int i, int n)
		{
			// x = i/n gives the periodic forms, whose last sample stops one step short of the
			// window's end; HanningNew and Triangle use i/(n−1) and reach it.
			double x = (double)i / n;
			switch (window)
			{
				case FFTWindow.Hanning:
					return 0.5 - 0.5 * Math.Cos(2 * Math.PI * x);
				case FFTWindow.HanningNew:
					return n > 1 ? 0.5 - 0.5 * Math.Cos(2 * Math.PI * i / (n - 1)) : 1;
				case FFTWindow.Hamming:
					return 0.54 - 0.46 * Math.Cos(2 * Math.PI * x);
				case FFTWindow.Flat_Top:
					return 0.21557895 - 0.41663158 * Math.Cos(2 * Math.PI * x) + 0.277263158 * Math.Cos(4 * Math.PI * x)
						- 0.083578947 * Math.Cos(6 * Math.PI * x) + 0.006947368 * Math.Cos(8 * Math.PI * x);
				case FFTWindow.Triangle:
					return n > 1 ? 1 - Math.Abs(2.0 * i / (n - 1) - 1) : 1;
				case FFTWindow.Tukey:
					// cosine tapers over the outer quarters (alpha 0.5)
					if (x < 0.25) return 0.5 - 0.5 * Math.Cos(4 * Math.PI * x);
					// Taper check: x = 0 gives 0, and x = 0.25 gives 0.5 − 0.5·cos π = 1.
					if (x > 0.75) return 0.5 - 0.5 * Math.Cos(4 * Math.PI * (1 - x));
					return 1;
				default:
					return 1;
			}
		}

		/// <summary>In-place discrete Fourier transform: radix 2 for powers of two, direct sums otherwise.</summary>
		private static void Transform(double[] re, double[] im)
		{
			int n = re.Length;
			// n & (n−1) is zero only for powers of two: 8 & 7 = 0, but 6 & 5 = 4.
			if ((n & (n - 1)) != 0)
			{
				var r = new double[n];
				var m = new double[n];
				for (int k = 0; k < n; k++)
				{
					for (int i = 0; i < n; i++)
					{
						// Reducing k·i modulo n in long arithmetic keeps the angle within one turn
						// and keeps the product from overflowing int.
						double a = -2 * Math.PI * ((long)k * i % n) / n;
						r[k] += re[i] * Math.Cos(a) - im[i] * Math.Sin(a);
						m[k] += re[i] * Math.Sin(a) + im[i] * Math.Cos(a);
					}
				}
				// The sums go to separate arrays because every output needs all the original
				// inputs.
				Array.Copy(r, re, n);
				Array.Copy(m, im, n);
				return;
			}
			// Bit-reversal reordering: j counts in reversed bit order, so for n = 8 index 1 (001)
			// swaps with 4 (100) and 3 (011) with 6 (110); the i < j test swaps each pair once.
			for (int i = 1, j = 0; i < n; i++)
			{
				int bit = n >> 1;
				for (; (j & bit) != 0; bit >>= 1)
				{
					j ^= bit;
				}
				j ^= bit;
				if (i < j)
				{
					double t = re[i]; re[i] = re[j]; re[j] = t;
					t = im[i]; im[i] = im[j]; im[j] = t;
				}
			}
			// Butterfly stages of doubling length; the negative angle gives the forward transform,
			// like the direct sums.
			for (int len = 2; len <= n; len <<= 1)
			{
				double a = -2 * Math.PI / len;
				double wr = Math.Cos(a), wi = Math.Sin(a);
				for (int i = 0; i < n; i += len)
				{
					double cr = 1, ci = 0;
					for (int k = 0; k < len / 2; k++)
					{
						int p = i + k, q = p + len / 2;
						double tr = re[q] * cr - im[q] * ci, ti = re[q] * ci + im[q] * cr;
						re[q] = re[p] - tr; im[q] = im[p] - ti;
						re[p] += tr; im[p] += ti;
						// The twiddle factor advances by complex multiplication with (wr, wi)
						// instead of new cos/sin calls.
						double ncr = cr * wr - ci * wi;
						ci = cr * wi + ci * wr;
						cr = ncr;
					}
				}
			}
		}
	}
}
