/*
 * Holds the graph's axis model: tic, grid, label and legend settings, and Axis with a replaceable
 * Scale. Scale maps values to pixels between minPix and maxPix, which the pane's layout sets. The
 * mapping is linear, or log10 when its axis is logarithmic. Scale also produces major and minor
 * tic values, label text and grid positions, all from the range GetRange cleans up.
 * OrdinalBarScale replaces these with bar edges and centres supplied through ApplySettings, so an
 * ordinal axis ignores Min and Max for tics and grid, though Transform still uses them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace qualelia.Graph
{
    public class Tic
    {
        /// <summary>
        /// Outside tics are drawn by default; inside and opposite tics must be switched on.
        /// </summary>
        public bool IsOutside = true, IsInside, IsOpposite;
        public Color Color = Color.Black;
        /// <summary>
        /// Tic length in pixels: 5 for major tics and 2.5 for minor ones.
        /// </summary>
        internal float Size;
        internal Tic(float size) { Size = size; }
    }

    public class MajorGrid
    {
        public bool IsVisible, IsZeroLine;
        public Color Color = Color.Black;
    }

    /// <summary>Text with its look, used for pane and axis titles.</summary>
    public class GraphLabel
    {
        public string Text = string.Empty;
        public bool IsVisible = true;
        public FontSpec FontSpec = new FontSpec();
        /// <summary>
        /// A label takes space and is drawn only when it is visible and its text is not empty.
        /// </summary>
        internal bool Shown { get { return IsVisible && !string.IsNullOrEmpty(Text); } }
    }

    public class Legend
    {
        public bool IsVisible = true;
    }

    public class Axis
    {
        internal readonly bool IsHorizontal;
        AxisType type = AxisType.Normal;
        Scale scale;

        public bool IsVisible = true;
        public Color Color = Color.Black;
        public Tic MajorTic = new Tic(5), MinorTic = new Tic(2.5f);
        public MajorGrid MajorGrid = new MajorGrid();
        public GraphLabel Title = new GraphLabel();

        internal Axis(bool horizontal)
        {
            IsHorizontal = horizontal;
            scale = new Scale(this);
        }

        public Scale Scale { get { return scale; } }

        /// <summary>Changing the type replaces the scale by one of that kind; its settings are taken over.</summary>
        public AxisType Type
        {
            get { return type; }
            set
            {
                // Setting the same type keeps the existing scale, including any ordinal bar
                // settings.
                if (type == value) return;
                type = value;
                // Only Ordinal gets a different scale class. Log keeps a plain Scale, which
                // becomes logarithmic by reading the axis type. Leaving Ordinal drops the bar
                // settings, because CopyFrom copies base fields only.
                Scale s = value == AxisType.Ordinal ? new OrdinalBarScale(this) : new Scale(this);
                s.CopyFrom(scale);
                scale = s;
            }
        }
    }

    public class Scale
    {
        protected readonly Axis axis;
        internal float minPix, maxPix;

        public double Min, Max = 1, MajorStep, MinorStep;
        public bool IsReverse, IsSkipFirstLabel, IsSkipLastLabel, IsPreventLabelOverlap = true, FormatAuto = true;
        public string Format = "g";
        public FontSpec FontSpec = new FontSpec();

        internal Scale(Axis axis) { this.axis = axis; }

        internal void CopyFrom(Scale s)
        {
            Min = s.Min; Max = s.Max; MajorStep = s.MajorStep; MinorStep = s.MinorStep;
            IsReverse = s.IsReverse; IsSkipFirstLabel = s.IsSkipFirstLabel; IsSkipLastLabel = s.IsSkipLastLabel;
            // FontSpec is shared by reference, so both scales point at the same object.
            IsPreventLabelOverlap = s.IsPreventLabelOverlap; FormatAuto = s.FormatAuto; Format = s.Format; FontSpec = s.FontSpec;
            minPix = s.minPix; maxPix = s.maxPix;
        }

        bool IsLog { get { return axis.Type == AxisType.Log; } }

        /// <summary>Range actually shown: ordered, not empty, positive on a log axis.</summary>
        internal void GetRange(out double lo, out double hi)
        {
            lo = Math.Min(Min, Max); hi = Math.Max(Min, Max);
            // Non-finite bounds are replaced: a NaN or infinite low becomes 0, and a non-finite
            // high becomes low plus 1.
            if (double.IsNaN(lo) || double.IsInfinity(lo)) lo = 0;
            if (double.IsNaN(hi) || double.IsInfinity(hi)) hi = lo + 1;
            if (IsLog)
            {
                if (hi <= 0) hi = 1;
                // A log range needs positive bounds: Min -5 and Max 100 give 0.1..100.
                if (lo <= 0) lo = hi / 1000;
            }
            // Equal bounds are widened: 3..3 becomes 3..4, or 3..30 on a log axis.
            if (hi <= lo) { hi = IsLog ? lo * 10 : lo + 1; }
        }

        /// <summary>
        /// Non-positive values map to log10 of the smallest positive double, a huge negative number
        /// that Transform then clamps.
        /// </summary>
        double Linear(double v) { return IsLog ? Math.Log10(v > 0 ? v : double.Epsilon) : v; }

        /// <summary>Pixel position of a scale value (after CalcScales set the pixel span).</summary>
        public float Transform(double v)
        {
            double lo, hi;
            GetRange(out lo, out hi);
            // Range 0..10 over pixels 50..250 puts 2.5 at 100. On a vertical axis minPix is the
            // bottom, so larger values move up.
            double t = (Linear(v) - Linear(lo)) / (Linear(hi) - Linear(lo));
            if (IsReverse) t = 1 - t;
            double px = minPix + t * (maxPix - minPix);
            // Far-off or log-of-zero positions are held within ±1e6 pixels instead of becoming
            // huge or infinite floats.
            return (float)Math.Max(-1e6, Math.Min(1e6, px));
        }

        protected string FormatValue(double v)
        {
            // Values within 1e-12 of zero print as 0, so error built up by repeated stepping does
            // not show as a tiny exponent.
            if (Math.Abs(v) < 1e-12) v = 0;
            // An invalid custom format falls back to "g" instead of throwing.
            try { return v.ToString(FormatAuto || string.IsNullOrEmpty(Format) ? "g" : Format); }
            catch (FormatException) { return v.ToString("g"); }
        }

        static double NiceStep(double range, double count)
        {
            double raw = range / Math.Max(1, count), mag = Math.Pow(10, Math.Floor(Math.Log10(raw))), f = raw / mag;
            // The step is range/count rounded to 1, 2, 5 or 10 times a power of ten. A range of 10
            // over 4 tics gives raw 2.5, magnitude 1 and step 2.
            return (f < 1.5 ? 1 : f < 3 ? 2 : f < 7 ? 5 : 10) * mag;
        }

        /// <summary>Major tic values with their labels (label null = no label).</summary>
        internal virtual List<KeyValuePair<double, string>> MajorTics(float pixLength)
        {
            var res = new List<KeyValuePair<double, string>>();
            double lo, hi;
            GetRange(out lo, out hi);
            if (IsLog)
            {
                // Log major tics are the whole powers of ten inside the range. The 1e-9 slack
                // keeps exact decades such as 100 from being lost to rounding in Log10.
                for (int e = (int)Math.Ceiling(Math.Log10(lo) - 1e-9); e <= Math.Floor(Math.Log10(hi) + 1e-9); e++)
                    res.Add(new KeyValuePair<double, string>(Math.Pow(10, e), FormatValue(Math.Pow(10, e))));
            }
            else
            {
                double step = MajorStep;
                // A missing, non-positive or NaN step, or one that would give over 200 tics, is
                // replaced by a nice step. That step aims at about one tic per 60 pixels, so 300
                // pixels ask for 5.
                if (!(step > 0) || (hi - lo) / step > 200) step = NiceStep(hi - lo, Math.Max(2, pixLength / 60));
                // The loop starts at the first step multiple at or above lo: lo 0.3 with step 0.5
                // starts at 0.5.
                for (double v = Math.Ceiling(lo / step - 1e-9) * step; v <= hi + step * 1e-9; v += step)
                {
                    res.Add(new KeyValuePair<double, string>(v, FormatValue(v)));
                    // The loop stops once the step is too small to change v, which would otherwise
                    // repeat forever.
                    if (v + step == v) break;
                }
            }
            if (res.Count > 0 && IsSkipFirstLabel) res[0] = new KeyValuePair<double, string>(res[0].Key, null);
            // At least two tics are required, so skipping the last label never blanks the first
            // tic.
            if (res.Count > 1 && IsSkipLastLabel) res[res.Count - 1] = new KeyValuePair<double, string>(res[res.Count - 1].Key, null);
            return res;
        }

        internal virtual List<double> MinorTics(float pixLength)
        {
            var res = new List<double>();
            double lo, hi;
            GetRange(out lo, out hi);
            if (IsLog)
            {
                // Minor log tics are 2..9 times each power of ten, from the decade of lo to the
                // one above hi, kept only inside the range. For 1..100 that gives 2..9 and 20..90.
                for (int e = (int)Math.Floor(Math.Log10(lo)); e <= Math.Ceiling(Math.Log10(hi)); e++)
                    for (int k = 2; k < 10; k++)
                    {
                        double v = k * Math.Pow(10, e);
                        if (v >= lo && v <= hi) res.Add(v);
                    }
                return res;
            }
            double step = MinorStep;
            // Without a usable minor step, the default is a fifth of the automatic major step.
            if (!(step > 0) || (hi - lo) / step > 1000) step = NiceStep(hi - lo, Math.Max(2, pixLength / 60)) / 5;
            for (double v = Math.Ceiling(lo / step - 1e-9) * step; v <= hi + step * 1e-9; v += step)
            {
                res.Add(v);
                if (v + step == v) break;
            }
            return res;
        }

        /// <summary>Value positions where the major grid is drawn.</summary>
        internal virtual IEnumerable<double> GridValues(float pixLength)
        {
            foreach (var t in MajorTics(pixLength)) yield return t.Key;
        }
    }

    /// <summary>
    /// Base scale of bars of given widths: grid lines at the bar edges chosen, labels at the bar
    /// centres numbered 1..n, or centred on the middle bar when the width is divided.
    /// </summary>
    public class OrdinalBarScale : Scale
    {
        double[] positions = new double[0], labels = new double[0];
        bool[] grid = new bool[0];
        bool divideByWidth;
        int step = 1;

        internal OrdinalBarScale(Axis axis) : base(axis) { }

        /// <param name="positions">Bar edges, one more than bars.</param>
        /// <param name="grid">Per edge: draw a grid line.</param>
        /// <param name="labels">Bar centres.</param>
        /// <param name="divideByWidth">Number the bars from the middle one (0) outwards.</param>
        /// <param name="step">Label every step-th bar; -1 labels the bars that start at a grid line.</param>
        public void ApplySettings(double[] positions, bool[] grid, double[] labels, bool divideByWidth, int step)
        {
            this.positions = positions ?? new double[0];
            this.grid = grid ?? new bool[0];
            this.labels = labels ?? new double[0];
            this.divideByWidth = divideByWidth;
            this.step = step;
        }

        internal override List<KeyValuePair<double, string>> MajorTics(float pixLength)
        {
            var res = new List<KeyValuePair<double, string>>();
            for (int i = 0; i < labels.Length; i++)
            {
                // With divideByWidth, five bars are numbered -2..2; otherwise they are numbered
                // 1..5.
                int number = divideByWidth ? i - labels.Length / 2 : i + 1;
                // A negative step labels the bars whose leading edge has grid switched on.
                // Otherwise every step-th number is labelled, and bar 1 is always labelled when
                // not divided. Step 2 over 5 undivided bars labels 1, 2 and 4.
                bool show = step < 0 ? (i < grid.Length && grid[i]) : step <= 1 || number % step == 0 || (!divideByWidth && i == 0);
                if (show) res.Add(new KeyValuePair<double, string>(labels[i], FormatValue(number)));
            }
            return res;
        }

        /// <summary>
        /// Every bar edge gets a minor tic.
        /// </summary>
        internal override List<double> MinorTics(float pixLength) { return new List<double>(positions); }

        internal override IEnumerable<double> GridValues(float pixLength)
        {
            // Edges beyond the end of the grid array get no grid line.
            for (int i = 0; i < positions.Length && i < grid.Length; i++)
                if (grid[i]) yield return positions[i];
        }
    }
}
