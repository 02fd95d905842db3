/*
 * Collects the X/Y probe samples of one rotation, bounded by MaxSamples. When the lists are full,
 * AddValues drops every second stored sample and widens the skip interval, so a long rotation is
 * still covered from end to end at a coarser, even spacing. CalculateScaledValues turns a raw pair
 * into orbit coordinates using the calculation's current COrbitParameterValues and its shaft home
 * offset. OrbitCalculation reads both lists by the same index, so X and Y are always added
 * together.
 */
using System;
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
    public class RawCycle_Orbit : RawCycle
    {
        public List<double> RawXValues;
        public List<double> RawYValues;

        /// <summary>
        /// numberToSkip is the number of samples dropped between two kept ones (0, 1, 3, 7, …), and
        /// skipCounter counts down to the next kept sample.
        /// </summary>
        private int numberToSkip;
        private int skipCounter;

        public RawCycle_Orbit(OrbitCalculation calculation, long startTime, double cycleCounter) : base(calculation, startTime, cycleCounter)
        {
            StartTime = startTime;
            RawXValues = new List<double>();
            RawYValues = new List<double>();
        }

        public OrbitCalculation OrbitCalculation => calculation as OrbitCalculation;

        public override int GetNrRawValues()
        {
            if (RawXValues != null)
                return RawXValues.Count;

            return 0;
        }

        /// <summary>
        /// Keeps the even indexes. With an odd count the last sample is also dropped: 5 samples
        /// keep indexes 0 and 2.
        /// </summary>
        private void Simplify()
        {

            var oldList = RawXValues;
            RawXValues = new List<double>(oldList.Count / 2);
            for (int i = 0; i < oldList.Count / 2; i++)
            {
                RawXValues.Add(oldList[2 * i]);
            }

            oldList = RawYValues;
            RawYValues = new List<double>(oldList.Count / 2);
            for (int i = 0; i < oldList.Count / 2; i++)
            {
                RawYValues.Add(oldList[2 * i]);
            }

        }

        /// <summary>
        /// Trace with MaxSamples 4: s0 to s3 are stored. s4 finds the lists full, so numberToSkip
        /// becomes 1, Simplify keeps s0 and s2, and s4 is added. s5 is skipped and s6 is added,
        /// giving s0, s2, s4, s6 at an even spacing of 2.
        /// </summary>
        public void AddValues(double x, double y)
        {
            bool hasMoreSpace = this.GetNrRawValues() < MaxSamples;
            if (numberToSkip == 0 & hasMoreSpace)
            {
                RawXValues.Add(x);
                RawYValues.Add(y);
            }
            else
            {
                if (hasMoreSpace)
                {
                    if (skipCounter == 0)
                    {
                        RawXValues.Add(x);
                        RawYValues.Add(y);
                        skipCounter = numberToSkip;
                    }
                    else
                        skipCounter--;
                }
                else
                {
                    //Clear every second sample, double number of samples to be skipped
                    numberToSkip = (numberToSkip + 1) * 2 - 1;
                    this.Simplify();
                    RawXValues.Add(x);
                    RawYValues.Add(y);
                    skipCounter = numberToSkip;
                }
            }
        }

        /// <summary>
        /// Subtracts the offsets, then rotates by the sensor angles given in degrees, and finally
        /// moves Y by the shaft home offset. For example, with zero offsets and angles, Bottom home
        /// and diameter 20, y becomes y − 10. Without orbit parameter values, x and y are left
        /// unchanged.
        /// </summary>
        public void CalculateScaledValues(ref double x, ref double y)
        {
            COrbitParameterValues parameters = calculation.ParameterValues as COrbitParameterValues;
            if (parameters == null)
                return;

            double centeredX = x - parameters.OffsetX;
            double centeredY = y - parameters.OffsetY;

            double angleXInRadians = parameters.AngleX / 180.0 * Math.PI;
            double angleYInRadians = parameters.AngleY / 180.0 * Math.PI;

            x = centeredX * Math.Cos(angleXInRadians) - centeredY * Math.Sin(angleYInRadians);
            y = centeredY * Math.Cos(angleYInRadians) + centeredX * Math.Sin(angleXInRadians) + this.OrbitCalculation.ShaftHomePositionOffset;
        }
    }
}
