/*
 * Axis scales that map a value window [X, Y] to pixels and generate tick divisions for it.
 * ScaleDouble keeps the window linearly in _X/_Y, while ScaleLogDouble stores log10 values in the
 * same fields and converts back in X and Y. Construction, both Zoom overloads and SetXY all pass
 * through ValidateXY, which orders the bounds and clamps width and position; Drag only shifts the
 * window. CreateDivisions also records basePrecision and baseFormatString, which FormatValue
 * reuses, so FormatValue gives plain fixed-point output until divisions have been created once.
 * Scales persist as Min/Max elements, and a Log attribute selects the log type on load.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using qualelia.View.GraphMan.Utility;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
	[Serializable]
	public abstract class Scale
	{
		/// <summary>
		/// Copied from axis.Reverse in CreateDivisions; it flips pixel mapping and the drag
		/// direction.
		/// </summary>
		public bool bReverse;

		protected Scale()
		{
		}

		public abstract double X { get; }
		public abstract double Y { get; }

		public virtual bool IsLinear { get { return true; } }

		public abstract bool IsEqualRange(Scale scale);
		/// <summary>
		/// Returns tick positions in pixels; iStart is the grid index of the first tick, and
		/// tickPercentage is one tick step as a fraction of the window.
		/// </summary>
		public abstract Division[] CreateDivisions(Axis axis, int pixelRange, out int iStart, out double tickPercentage);
		public abstract bool Drag(int delta, int pixelRange);
		public abstract void Zoom(double delta, ZoomPosition position);
		public abstract Scale Zoom(double from, double to);
		public abstract Scale Clone();
		public abstract void SaveToXml(XmlTextWriter xmlOut);

		/// <summary>
		/// forcedPrecision wins when it is zero or more, e.g. 3.14159 with forcedPrecision 2 gives
		/// 3.14.
		/// </summary>
		public virtual string FormatValue(double value, int extraPrecision, int forcedPrecision = -1)
		{
			if (forcedPrecision >= 0)
				return value.ToString("f" + forcedPrecision.ToString());
			return value.ToString("f" + extraPrecision.ToString());
		}

		/// <summary>
		/// One tick: pixel position and label; minor ticks carry no text, and AlwaysVisible marks
		/// exact powers of ten on log scales.
		/// </summary>
		public class Division
		{
			public int Pos;
			public string Text;
			public bool Minor;
			public bool AlwaysVisible;

			public Division(int pos, string text)
			{
				Pos = pos;
				Text = text;
				Minor = false;
			}

			public Division(int pos, string text, bool minor)
			{
				Pos = pos;
				Text = text;
				Minor = minor;
			}
		}
	}

	[Serializable]
	public class ScaleDouble : Scale
	{
		protected double _X;
		protected double _Y;
		protected int basePrecision;
		public override double X { get { return _X; } }
		public override double Y { get { return _Y; } }
		/// <summary>
		/// Raw stored bounds; on a log scale these are log10 values, while X and Y are real values.
		/// </summary>
		public double LinearX { get { return _X; } }
		public double LinearY { get { return _Y; } }

		/// <summary>
		/// Stays empty until CreateDivisions runs; FormatValue checks for that.
		/// </summary>
		protected string baseFormatString = string.Empty;

		public ScaleDouble(double X, double Y)
		{
			_X = X;
			_Y = Y;
			ValidateXY();
		}

		/// <summary>
		/// Skips validation; the subclass fills the fields itself.
		/// </summary>
		protected ScaleDouble()
		{
		}

		public override bool Equals(object o)
		{
			// A ScaleLogDouble also passes this cast, and the comparison is always on the stored
			// fields.
			ScaleDouble s = o as ScaleDouble;
			if ((object)s == null)
				return false;
			return s._X == _X && s._Y == _Y;
		}

		public override bool IsEqualRange(Scale scale)
		{
			return Equals(scale);
		}

		public static bool operator ==(ScaleDouble s1, ScaleDouble s2)
		{
			if ((object)s1 == (object)s2)
				return true;
			if ((object)s1 == null || (object)s2 == null)
				return false;
			return s1.Equals(s2);
		}

		public static bool operator !=(ScaleDouble s1, ScaleDouble s2)
		{
			return !(s1 == s2);
		}

		public override int GetHashCode()
		{
			// Truncated sum of the bounds, so equal scales share a hash.
			return (int)(_X + _Y);
		}

		public override Division[] CreateDivisions(Axis axis, int pixelRange, out int iStart, out double tickPercentage)
		{
			bReverse = axis.Reverse;
			List<Division> divisions = new List<Division>();
			tickPercentage = 1;

			YAxis yAxis = axis as YAxis;
			// A y axis without analog channels gets no ticks.
			if (yAxis != null && yAxis.NrAnalog == 0)
			{
				iStart = 0;
				return new Division[0];
			}

			double rangeScale = 1;
			// Splits the width as mantissa × 10^power with mantissa in [1, 10), leaving rangeScale
			// = 10^power; e.g. width 37 gives power 1, mantissa 3.7, rangeScale 10.
			double range = Math.Abs(_Y - _X);
			int power = (int)Math.Floor(Math.Log10(range));
			double mantissa = range / Math.Pow(10, power);
			rangeScale *= range / mantissa;
			bool bScience;
			switch (axis.DisplayMode)
			{
			case Common.ScientificMode.Always: bScience = true; break;
			case Common.ScientificMode.Never: bScience = false; break;
			// Auto mode switches to exponent notation when a bound exceeds 1e5 in magnitude or the
			// width is below 1e-4.
			default: bScience = Math.Abs(_X) > 100000 || Math.Abs(_Y) > 100000 || range < 0.0001; break;
			}

			// One digit more than the width's leading digit needs, e.g. width 0.37 gives power -1
			// and 2 decimals.
			int nrPrecision = 1 - power;
			if (bScience)
			{
				double max = Math.Max(Math.Abs(_X), Math.Abs(_Y));
				// In exponent notation, precision is how many decades the step lies below the
				// largest bound.
				nrPrecision = -(int)Math.Floor(Math.Log10(rangeScale / max));
			}

			// Picks the step from the mantissa: up to 1.25 gives a tenth of 10^power, below 2.5 a
			// quarter (one extra digit for steps such as 0.25), below 6 a half, else 10^power
			// itself with one digit fewer. Width 37 thus steps by 5.
			if (mantissa <= 1.25) //smaller than 1.25
				rangeScale *= 0.1; //10 tickstep
			else if (mantissa < 2.5)//smaller than 2.5
			{
				rangeScale *= 0.25; //4 tickstep
				nrPrecision++;
			}
			else if (mantissa < 6) //smaller than 6
				rangeScale *= 0.5;	//2	tickstep
			else
				--nrPrecision; // 1 tickstep
			nrPrecision = Math.Max(0, nrPrecision);

			int nMinor = 1;
			int pos = 0;
			double start;
			// Manual ticks use step = major/nMinor, with start on that grid at or below _X. pos
			// carries the grid phase so that majors fall where pos % nMinor is 0. E.g. reference
			// 0, major 10, one minor: step 5, _X=12, smallSteps 2, start 10, pos 0; 10 is skipped,
			// 15 is minor and 20 is major.
			if (yAxis != null && yAxis.ScaleMode == Common.ScaleModeEnum.Manual && yAxis.Config.UseManualTicks)
			{
				rangeScale = yAxis.Config.ManualTickMajorStep;
				nMinor = yAxis.Config.ManualTickNrMinor + 1;
				start = _X;
				rangeScale = rangeScale / nMinor;
				int smallSteps = (int)Math.Floor((_X - yAxis.Config.ManualTickReference) / rangeScale);
				start = yAxis.Config.ManualTickReference + smallSteps * rangeScale;
				pos = smallSteps % nMinor;
				tickPercentage = (float)(yAxis.Config.ManualTickMajorStep / range);
			}
			else
			{
				// Auto mode starts at the first step multiple at or above _X, e.g. _X=12 with step
				// 5 starts at 15.
				start = rangeScale * Math.Ceiling(_X / rangeScale);
				tickPercentage = (float)(rangeScale / range);
			}


			string unit = axis.GetUnit();
			if (unit != null)
				unit = " " + unit;

			basePrecision = nrPrecision;
			// Doubled braces survive the first Format, so precision 2 yields "{0:f2}".
			baseFormatString = bScience ? "{{0:e{0}}}" : "{{0:f{0}}}";

			string format = string.Format(baseFormatString, nrPrecision);

            // Ticks that round to the same pixel as the previous one are dropped.
            int lastpos = int.MaxValue;
			for (double d = start; d <= _Y; d += rangeScale, pos++)
			{
                if (d < _X)
                    continue;
				double _pos = pixelRange * (d - _X) / range;
				int pixelPos = bReverse ? (int)(pixelRange - _pos) : (int)(_pos);
                if (lastpos == pixelPos) continue;
                lastpos = pixelPos;

                // Only every nMinor-th tick is labelled; in auto mode nMinor is 1, so all ticks
                // are major.
                bool bMinor = pos % nMinor != 0;
				string text = string.Empty;
				if (!bMinor)
				{
					text = TextFormatter.RemoveZeros(string.Format(format, d));
					if (unit != null)
						text += unit;
				}
				divisions.Add(new Division(pixelPos, text, bMinor));

			}

			// Index of the first multiple of the final step at or above _X.
			if (rangeScale != 0)
				iStart = (int)Math.Ceiling(_X / rangeScale);
			else
				iStart = 0;
			return divisions.ToArray();
		}

		/// <summary>
		/// Converts a pixel delta to value units and shifts both bounds, keeping the width. E.g.
		/// width 100 over 500 px and delta 50 shift the window by -10 when the axis is not
		/// reversed.
		/// </summary>
		public override bool Drag(int delta, int pixelRange)
		{
			if (!bReverse)
				delta *= -1;
			double _delta = delta * (_Y - _X) / pixelRange;
			_X += _delta;
			_Y += _delta;
			return true;
		}

		public override void Zoom(double delta, ZoomPosition position)
		{
			// Each side moves by 3% of the width per unit of delta, e.g. [0,100] with delta 1
			// becomes [-3,103]; a negative delta narrows the window.
			double _delta = delta * 0.03 * (_Y - _X);
			_X -= _delta;
			_Y += _delta;
			ValidateXY();
		}

		/// <summary>
		/// from and to are fractions of the current window, e.g. [0,100] with 0.2 and 0.5 becomes
		/// [20,50]; this instance is modified and returned.
		/// </summary>
		public override Scale Zoom(double from, double to)
		{
			double _from = _X + (_Y - _X) * from;
			double _to = _X + (_Y - _X) * to;
			_X = _from;
			_Y = _to;
			ValidateXY();
			return this;
		}

		public override Scale Clone()
		{
			return new ScaleDouble(_X, _Y);
		}

		public virtual void AddMargin(ref double min, ref double max)
		{
			// double.MaxValue as min is treated as having no data, and the bounds are left as they
			// are.
			if (min == double.MaxValue)
				return;

			// Widens each side by 1% of the span, unless that 1% reaches 1e17.
			double delta = (max - min) / 100;
			if (delta < 1e17)
			{
				min = min - delta; max = max + delta;
			}
		}

		public virtual bool SetXY(double x, double y)
		{
			double oldX = _X;
			double oldY = _Y;
			_X = x;
			_Y = y;
			ValidateXY();
			// Reports whether the validated bounds differ from the previous ones.
			return oldX != _X || oldY != _Y;
		}

		protected static readonly double LOWER_RANGE = 1.0E-06;

		/// <summary>
		/// Orders the bounds, clamps each to ±1e30, then enforces a minimum width around the
		/// middle. Equal bounds get at least max(1, |middle|/100), so 500..500 becomes
		/// 497.5..502.5. Other windows get at least max(1e-6, |middle|/1e10).
		/// </summary>
		protected virtual void ValidateXY()
		{
			if (_X > _Y)
			{
				double d = _Y;
				_Y = _X;
				_X = d;
			}
			_X = Math.Max(-1e30, Math.Min(1e30, _X));
			_Y = Math.Max(-1e30, Math.Min(1e30, _Y));

			double range = LOWER_RANGE;
			double middle = (_X + _Y) / 2;
			if (_X == _Y) // singularity
			{
				range = Math.Max(1, Math.Abs(middle) / 100);
			}
			else
			{
				range = Math.Max(range, Math.Abs(middle) < 1E-30 ? 1E-30 :  Math.Abs(middle) / 1E10);
			}

			double currentRange = Math.Abs(_X - _Y);
			double neededRange = Math.Max(currentRange, range);
			double newX = middle - neededRange / 2;
			double newY = middle + neededRange / 2;
			if (newX < -1E35)
			{
				_X = -1E35;
				_Y = newX + neededRange;
			}
			else if (newY > 1E35)
			{
				_Y = 1E35;
				_X = _Y - neededRange;
			}
			else if (currentRange < range)
			{
				if (_X <= _Y)
				{
					_X = newX;
					_Y = newY;
				}
				else
				{
					_X = newY;
					_Y = newX;
				}
			}
		}

		public override string FormatValue(double value, int extraPrecision, int forcedPrecision = -1)
		{
			if (string.IsNullOrEmpty(baseFormatString))
				return base.FormatValue(value, extraPrecision, forcedPrecision);
			// Reuses the notation chosen by the last CreateDivisions, e.g. basePrecision 2 with
			// extraPrecision 1 gives "{0:f3}".
			return string.Format(string.Format(baseFormatString, forcedPrecision >= 0 ? forcedPrecision : basePrecision + extraPrecision), value);
		}

		public override void SaveToXml(XmlTextWriter xmlOut)
		{
			// X and Y are real values even on a log scale, so the file stores real values.
			xmlOut.AddElement("Min", X);
			xmlOut.AddElement("Max", Y);
		}

		public static ScaleDouble LoadFromXml(XmlNode axisNode)
		{
			// Missing elements default to -1 and +1; on a log scale, -1 linearizes to LIN_ZERO.
			double x = axisNode.LoadElementDouble("Min", -1);
			double y = axisNode.LoadElementDouble("Max", +1);
			XmlAttribute logAttribute = axisNode.Attributes["Log"];
			if (logAttribute != null && logAttribute.Value == "1")
				return new ScaleLogDouble(x, y);
			else
				return new ScaleDouble(x, y);
		}
	}

	[Serializable]
	public class ScaleLogDouble : ScaleDouble
	{
		/// <summary>
		/// Values below ZERO linearize to LIN_ZERO, which is log10(ZERO).
		/// </summary>
		public const double ZERO = 1E-9;
		public const double LIN_ZERO = -9;
		private const double LIN_MAX = 035;
		private const double LIN_MAX_RANGE = 045;
		private const double LIN_MIN_RANGE = 1E-6;

		/// <summary>
		/// _X/_Y hold log10 values; X and Y raise 10 to them.
		/// </summary>
		public override double X { get { return DeLinearize(_X); } }
		public override double Y { get { return DeLinearize(_Y); } }

		/// <summary>
		/// A window under one decade is laid out with linear ticks on real values in
		/// CreateDivisions.
		/// </summary>
		public override bool IsLinear { get { return (_Y - _X) < 1; } }

		public ScaleLogDouble(double X, double Y)
		{
			_X = Linearize(X);
			_Y = Linearize(Y);
			ValidateXY();
		}

		/// <summary>
		/// Defaults to 0.01..100 without validation.
		/// </summary>
		public ScaleLogDouble()
		{
			_X = -2;
			_Y = 2;
		}

		/// <summary>
		/// E.g. 1000 gives 3, while 0 or negatives give LIN_ZERO.
		/// </summary>
		public double Linearize(double d)
		{
			if (d < ZERO)
				return LIN_ZERO;
			return Math.Log10(d);
		}

		public double DeLinearize(double d)
		{
			return Math.Pow(10, d);
		}

		public override bool Equals(object o)
		{
			// Only another ScaleLogDouble can be equal, compared on its log bounds.
			ScaleLogDouble s = o as ScaleLogDouble;
			if ((object)s == null)
				return false;
			return s._X == _X && s._Y == _Y;
		}

		public override bool IsEqualRange(Scale scale)
		{
			return Equals(scale);
		}

		public static bool operator ==(ScaleLogDouble s1, ScaleLogDouble s2)
		{
			if ((object)s1 == (object)s2)
				return true;
			if ((object)s1 == null || (object)s2 == null)
				return false;
			return s1.Equals(s2);
		}

		public static bool operator !=(ScaleLogDouble s1, ScaleLogDouble s2)
		{
			return !(s1 == s2);
		}

		public override int GetHashCode()
		{
			return (int)(_X + _Y);
		}

		public override Division[] CreateDivisions(Axis axis, int pixelRange, out int iStart, out double tickPercentage)
		{
			bReverse = axis.Reverse;
			List<Division> divisions = new List<Division>();
			tickPercentage = 1;

			YAxis yAxis = axis as YAxis;
			if (yAxis != null && yAxis.NrAnalog == 0)
			{
				iStart = 0;
				return new Division[0];
			}

			double range = _Y - _X;
			bool bScience;
			switch (axis.DisplayMode)
			{
			case Common.ScientificMode.Always: bScience = true; break;
			case Common.ScientificMode.Never: bScience = false; break;
			// Auto mode uses exponent notation when a bound lies outside the decades -4..5.
			default: bScience = _X > 5 || _X < -4 || _Y > 5 || _Y < -4; break;
			}

			string unit = axis.GetUnit();
			if (unit != null)
				unit = " " + unit;

			// Reset here, then raised to the largest precision any label uses.
			basePrecision = 0;
			baseFormatString = bScience ? "{{0:e{0}}}" : "{{0:f{0}}}";

			if (!IsLinear)
			{
				int adder = 0;
				double logMinor;
				// Mantissa steps inside each decade: above 5 decades only the decade tick (step
				// 10), from 3 decades 1,3,5,7,9, below that 1 through 9.
				if (range > 5)
					logMinor = 10;
				else if (range >= 3)
					logMinor = 2;
				else
					logMinor = 1;

                int lastpos = int.MaxValue;
				double val, logval, major;
				// Whenever two consecutive labels format alike and cannot be fixed locally, the
				// whole layout is rebuilt with adder one higher; adder starts at 0.
				bool redo = true;
				--adder;
				while (redo)
				{
					redo = false;
					divisions.Clear();
					++adder;
					string lastText = null;
					double logStart = Math.Floor(_X);
					// Decade stride: 1 up to 9.99 decades, 2 from 10, and so on, keeping decade
					// labels to about ten.
					int step = (int)Math.Floor(range / 10) + 1;
					for (double logFloor = logStart; logFloor <= _Y; logFloor += step)
					{
						major = Math.Pow(10, logFloor);
						double logMinStart = 1;
						if (logFloor == logStart && logMinor < 1)
						{
							logMinStart = Math.Pow(10, _X) / major;
							logMinStart = (int)Math.Floor(logMinStart / logMinor) * logMinor;
						}
						int extraPrecision = 0;
						for (double logMin = logMinStart; logMin < 10; logMin += logMinor)
						{
							val = major * logMin;
							logval = Math.Log10(val);
							if (logval < _X || logval > _Y)
								continue;
                            double _pos = pixelRange * (logval - _X) / range;
                            int pixelPos = bReverse ? (int)(pixelRange - _pos) : (int)(_pos);
                            if (lastpos == pixelPos) continue;
                            lastpos = pixelPos;
							bool wasZero = false;
							int prec = adder;
							// Fixed notation below 1 needs one decimal per decade below zero, e.g.
							// the 10^-3 decade gets 3 decimals plus extraPrecision.
							if (!bScience && logFloor < 0)
							{
								prec = extraPrecision + (int)Math.Abs(logFloor);
								if (logMinor < 1)
									++prec;
								wasZero = true;
							}
							if (prec > basePrecision)
								basePrecision = prec;
							string format = string.Format(baseFormatString, prec);
							string text = string.Empty;
							text = TextFormatter.RemoveZeros(string.Format(format, val));
							if (unit != null)
								text += unit;
							// A repeated label in a sub-one decade raises extraPrecision, drops
							// the previous tick and steps logMin back so that tick is re-emitted
							// with more digits; any other repeat forces a full rebuild.
							if (text == lastText)
							{
								if (wasZero)
								{
									extraPrecision++;
									logMin -= 2 * logMinor;
									divisions.RemoveAt(divisions.Count - 1);
									continue;
								}
								redo = true;
								break;
							}
							else
								lastText = text;

							divisions.Add(new Division(pixelPos, text));
							// Exact powers of ten are flagged so callers can keep them visible.
							if (logMin == 1)
								divisions[divisions.Count - 1].AlwaysVisible = true;
						}
						if (redo)
							break;
					}
				}
				iStart = 0;
				// Ticks here are not evenly spaced, so the step share is the reciprocal of the
				// tick count.
				tickPercentage = ((double)1 / divisions.Count);
			}
			else
			{
				// Real values, with x the upper and y the lower bound; the step choice matches
				// ScaleDouble, but pixel positions go back through Linearize.
				double x = this.Y;
				double y = this.X;

				double dSpan = 1;
				double dRange = Math.Abs(x - y);
				int nPower = (int)Math.Floor(Math.Log10(dRange));
				double dMantissa = dRange / Math.Pow(10, nPower);
				dSpan *= dRange / dMantissa;

				int nPrec = 1 - nPower;
				if (bScience)
				{
					double dMax = Math.Max(Math.Abs(y), Math.Abs(x));
					nPrec = -(int)Math.Floor(Math.Log10(dSpan / dMax));
				}
				if (dMantissa <= 1.25) //smaller than 1.25
					dSpan *= 0.1; //10 tickstep
				else if (dMantissa < 2.5)//smaller than 2.5
				{
					dSpan *= 0.25; //4 tickstep
					nPrec++;
				}
				else if (dMantissa < 6) //smaller than 6
					dSpan *= 0.5;	//2	tickstep
				else
					--nPrec;
				nPrec = Math.Max(0, nPrec);

				double dStart = dSpan * Math.Ceiling(y / dSpan);

				tickPercentage = (float)(dSpan / dRange);

				string format = string.Format(baseFormatString, nPrec);

                int lastpos = int.MaxValue;
				double d;
				for (d = dStart; d <= x; d += dSpan)
				{
                    if (d < y)
                        continue;
                    double dd = Linearize(d);
                    double _pixelPos = pixelRange * (dd - _X) / range;
                    int pixelPos = bReverse ? (int)(pixelRange - _pixelPos) : (int)(_pixelPos);
                    if (lastpos == pixelPos) continue;
                    lastpos = pixelPos;

					string text = TextFormatter.RemoveZeros(string.Format(format, d));
					if (unit != null)
						text += unit;

					divisions.Add(new Division(pixelPos, text));
                }

				if (dSpan != 0)
					iStart = (int)Math.Ceiling(y / dSpan);
				else
					iStart = 0;
			}
			// Ticks are built in ascending value, so on a non-reversed axis the list runs from
			// highest to lowest value.
			if (!bReverse)
				divisions.Reverse();
			return divisions.ToArray();
		}

		public override Scale Clone()
		{
			// Passes real bounds, which the constructor linearizes again.
			return new ScaleLogDouble(X, Y);
		}

		public override void AddMargin(ref double min, ref double max)
		{
			if (min == double.MaxValue)
				return;

			double diff = max - min;
			// Margin is 1% of the magnitude of the log of the data span, applied in log space to
			// positive bounds only.
			double delta = (diff < ZERO ? ZERO : Math.Abs(Math.Log10(diff))) / 100;
            // E.g. min 10, max 1000: diff 990, delta ≈ 0.03, so min ≈ 9.33 and max ≈ 1071.
            if (min > ZERO) min = Math.Pow(10, Math.Log10(min) - delta);
            if (max > ZERO) max = Math.Pow(10, Math.Log10(max) + delta);
		}

		public override bool SetXY(double x, double y)
		{
			double oldX = _X;
			double oldY = _Y;
			_X = Linearize(x);
			_Y = Linearize(y);
			ValidateXY();
			return oldX != _X || oldY != _Y;
		}

		/// <summary>
		/// Orders the log bounds and limits the width to LIN_MIN_RANGE..LIN_MAX_RANGE decades. An
		/// overwide window is trimmed at the top and a narrow one is centred. Then the window is
		/// shifted inside LIN_ZERO..LIN_MAX while keeping its width.
		/// </summary>
		protected override void ValidateXY()
		{
			double middle, range;
			if (_X > _Y)
			{
				double d = _Y;
				_Y = _X;
				_X = d;
			}
			middle = (_X + _Y) / 2;
			range = _Y - _X;
			if (range > LIN_MAX_RANGE)
			{
				range = LIN_MAX_RANGE;
				_Y = _X + LIN_MAX_RANGE;
			}
			else if (range < LIN_MIN_RANGE)
			{
				range = LIN_MIN_RANGE;
				_X = middle - range / 2;
				_Y = middle + range / 2;
			}
			if (_X < LIN_ZERO)
			{
				_X = LIN_ZERO;
				_Y = _X + range;
			}
			else if (_Y > LIN_MAX)
			{
				_Y = LIN_MAX;
				_X = _Y - range;
			}
		}


		public override void SaveToXml(XmlTextWriter xmlOut)
		{
			// The attribute must be written before AddElement opens child elements; LoadFromXml
			// reads it to choose the log type.
			xmlOut.WriteAttributeString("Log", "1");
			base.SaveToXml(xmlOut);
		}
	}

}
