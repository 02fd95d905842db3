/*
 * Keeps the min and max values that fall inside a sliding time window and reports the average,
 * largest and smallest of each list. Add first drops entries older than the window, then appends;
 * the properties read whatever remains and return fixed defaults when nothing is stored.
 */
using System.Collections.Generic;

namespace qualelia.View.FFT
{
    internal class SlideCalc
    {
        private long tSlide;
        List<long> bufTime;
        List<double> bufMin, bufMax;
        int storedMs;

        public SlideCalc(int ms)
        {
            Reset(ms);
        }

        public void Reset()
        {
            Reset(storedMs);
        }

        void Reset(int ms)
        {
            // Clamping means the window is never shorter than 100, so tSlide is at least 1,000,000
            // in timeRef units.
            if (ms < 100)
                ms = 100;

            storedMs = ms;
            // The window in timeRef units is ms times 10000; e.g. 250 gives 2,500,000.
            tSlide = ((long)ms) * 10000;
            // ms / 50 is only the initial capacity, e.g. 20 for 1000; the lists still grow past
            // it.
            bufMin = new List<double>(ms / 50);
            bufMax = new List<double>(ms / 50);
            bufTime = new List<long>(ms / 50);
        }

        public void Add(double min, double max, long timeRef)
        {
            if (tSlide == 0)
            {
                bufMin.Clear();
                bufMax.Clear();
                bufTime.Clear();
            }
            else
            {
                // This relies on bufTime being ascending. For example, with tSlide 1,000,000 and
                // timeRef 5,000,000 the cutoff is 4,000,000; for times [3,500,000, 4,200,000] pos
                // is 1, so the first entry is removed from all three lists together.
                int pos = bufTime.FindIndex(t => t >= timeRef - tSlide);
                if (pos > 0)
                {
                    bufMin.RemoveRange(0, pos);
                    bufMax.RemoveRange(0, pos);
                    bufTime.RemoveRange(0, pos);
                }
                else if (bufTime.Count > 0 && bufTime[bufTime.Count - 1] < timeRef - tSlide)
                {
                    bufMin.Clear();
                    bufMax.Clear();
                    bufTime.Clear();
                }
            }
            bufMin.Add(min);
            bufMax.Add(max);
            bufTime.Add(timeRef);
        }

        double Avg(List<double> list)
        {
            double sum = 0;
            foreach (double x in list)
                sum += x;
            // Dividing by an empty list's Count would give NaN, which is why each property checks
            // the count first.
            return sum / list.Count;
        }

        double Max(List<double> list)
        {
            double max = double.NegativeInfinity;
            foreach (double x in list)
                if (x > max)
                    max = x;
            return max;
        }

        double Min(List<double> list)
        {
            double min = double.PositiveInfinity;
            foreach (double x in list)
                if (x < min)
                    min = x;
            return min;
        }

        public double MaxAvg
        {
            get
            {
                // With no samples the max values default to 1.0, while the min values default to
                // -1.0.
                if (bufMax.Count == 0)
                    return 1.0;
                return Avg(bufMax);
            }
        }

        public double MaxMax
        {
            get
            {
                if (bufMax.Count == 0)
                    return 1.0;
                return Max(bufMax);
            }
        }

        public double MaxMin
        {
            get
            {
                if (bufMax.Count == 0)
                    return 1.0;
                return Min(bufMax);
            }
        }

        public double MinAvg
        {
            get
            {
                if (bufMin.Count == 0)
                    return -1.0;
                return Avg(bufMin);
            }
        }

        public double MinMin
        {
            get
            {
                if (bufMax.Count == 0)
                    return -1.0;
                return Min(bufMin);
            }
        }

        public double MinMax
        {
            get
            {
                if (bufMin.Count == 0)
                    return -1.0;
                return Max(bufMin);
            }
        }
    }
}
