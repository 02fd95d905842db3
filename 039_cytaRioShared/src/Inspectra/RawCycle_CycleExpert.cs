/*
 * Collects one raw cycle's samples while bounding their number. Once MaxSamples is reached, the
 * stored values are halved and later inputs are thinned with a doubled stride.
 */
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
    public class RawCycle_CycleExpert : RawCycle
    {
        public List<double> RawValues;
        private int numberToSkip = 0;
        private int skipCounter = 0;
        public RawCycle_CycleExpert(CycleCalculation calculation, long startTime, double cycleCounter) : base(calculation, startTime, cycleCounter)
        {
            StartTime = startTime;
            RawValues = new List<double>();
        }

        public override int GetNrRawValues()
        {
            if (RawValues != null)
            {
                return RawValues.Count;
            }
            return 0;
        }

        public CycleCalculation CycleCalculation { get { return calculation as CycleCalculation; } }

        /// <summary>
        /// Keeps the values at even indices only. An odd count drops its last value, so 7 values
        /// become 3.
        /// </summary>
        private void Simplify()
        {
            List<double> oldRawValues = RawValues;
            RawValues = new List<double>(oldRawValues.Count / 2);
            for (int i = 0; i < oldRawValues.Count / 2; i++)
            {
                RawValues.Add(oldRawValues[2 * i]);
            }
        }

        public void AddValue(double x)
        {
            // The flag is true while the stored count is below MaxSamples.
            bool bSimplificationIsAllowed = GetNrRawValues() < MaxSamples;
            if (numberToSkip == 0 && bSimplificationIsAllowed)
            {
                // no skipping and no simplication needed
                RawValues.Add(x);
            }
            else if (bSimplificationIsAllowed)
            {
                if (skipCounter == 0)
                {
                    RawValues.Add(x);
                    skipCounter = numberToSkip;
                }
                else
                {
                    skipCounter--;
                }
            }
            else
            {
                // numberToSkip steps through 0, 1, 3, 7 and so on, so the input stride doubles (1,
                // 2, 4, 8) in line with each halving of the stored values.
                numberToSkip = (numberToSkip + 1) * 2 - 1;
                Simplify();
                RawValues.Add(x);
                skipCounter = numberToSkip;
            }
        }
    }
}
