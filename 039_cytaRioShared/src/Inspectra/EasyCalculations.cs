using System;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// A class of easy calculations.<br />
    /// Not to be used in performance critical parts.
    /// </summary>
    public class EasyCalculations
    {
        /// <summary>
        /// These are public static fields, not constants, so any caller can reassign them and
        /// change every result that uses them.
        /// </summary>
        public static double PI = Math.PI;
        public static double PIx2 = 2 * PI;
        /// <summary>
        /// Holds 4*PI^2, i.e. (2*PI)^2, used for the double integration or differentiation step.
        /// </summary>
        public static double PIxPIx4 = PIx2 * PIx2;

        /// <summary>
        /// Gets the average of all the values in <paramref name="input"/>.
        /// </summary>
        /// <param name="input">The array to get the average from.</param>
        /// <returns>The average of the array.</returns>
        public static double GetAverage(double[] input)
        {
            //if no samples, return zero
            if (input.Length == 0)
                return 0;

            double result = 0;
            for (int i = 0; i < input.Length; i++)//loop through samples and add to total
                result += input[i];

            return result / input.Length;//calculate average and return
        }

        /// <summary>
        /// Gets the minimum value from <paramref name="input"/>.
        /// </summary>
        /// <param name="input">The array to get the minimum of.</param>
        /// <returns>The minimum value from the array.</returns>
        public static double GetMinimum(double[] input)
        {
            // Empty input returns double.MaxValue rather than 0.
            double minAmplitude = double.MaxValue;

            for (int i = 0; i < input.Length; i++)//loop through samples
            {
                if (input[i] < minAmplitude)//checking for min amplitude
                    minAmplitude = input[i];
            }

            return minAmplitude;
        }

        /// <summary>
        /// Gets the maximum value from <paramref name="input"/>.
        /// </summary>
        /// <param name="input">The array to get the maximum value from.</param>
        /// <returns>The maximum value from the array.</returns>
        public static double GetMaximum(double[] input)
        {
            // Empty input returns double.MinValue rather than 0.
            double maxAmplitude = double.MinValue;

            for (int i = 0; i < input.Length; i++)//loop through samples
            {
                if (input[i] > maxAmplitude)//checking for maximum amplitude
                    maxAmplitude = input[i];
            }

            return maxAmplitude;
        }

        /// <summary>
        /// Gets the absolute maximum value from <paramref name="input"/>.
        /// </summary>
        /// <param name="input">The array to get the absolute maximum value from.</param>
        /// <returns>The absolute maximum value from the array.</returns>
        public static double GetAbsoluteMaximum(double[] input)
        {
            return GetAbsoluteMaximum(input, 0, input.Length);
        }

        /// <summary>
        /// Gets the absolute maximum value from <paramref name="input"/>.
        /// </summary>
        /// <param name="input">The array to get the absolute maximum value from.</param>
        /// <param name="startIndex">The sample index where to start the search.</param>
        /// <param name="length">The number of samples to search.</param>
        /// <returns>The absolute maximum value from the array.</returns>
        public static double GetAbsoluteMaximum(double[] input, int startIndex, int length)
        {
            // The range is cut at the array end, so an overlong length is allowed; an empty range
            // returns double.MinValue.
            double maxAmplitude = double.MinValue;

            for (int i = startIndex; i < Math.Min(startIndex + length, input.Length); i++)//loop through samples
            {
                if (Math.Abs(input[i]) > maxAmplitude)//checking for max amplitude
                    maxAmplitude = Math.Abs(input[i]);
            }

            return maxAmplitude;
        }

        /// <summary>
        /// Gets the crest using <paramref name="absoluteMaximum"/> and <paramref name="rms"/>.
        /// </summary>
        /// <param name="absoluteMaximum">The absolute maximum value to calculate crest from.</param>
        /// <param name="rms">The rms value to calculate crest from.</param>
        /// <returns>The crest value.</returns>
        public static double GetCrest(double absoluteMaximum, double rms)
        {
            // A zero RMS, e.g. an all-zero or empty signal, gives crest 0 instead of infinity or
            // NaN.
            if (rms == 0)
                return 0;

            return absoluteMaximum / rms;
        }

        /// <summary>
        /// Gets the crest from <paramref name="input"/>.
        /// </summary>
        /// <param name="input">The array to get the crest value from.</param>
        /// <returns>The crest value.</returns>
        public static double GetCrest(double[] input)
        {
            double peak = GetAbsoluteMaximum(input);
            double rms = GetRMS(input);
            return GetCrest(peak, rms);
        }

        /// <summary>
        /// Gets the rms value from <paramref name="input"/>.
        /// </summary>
        /// <param name="input">The array to get the rms value from.</param>
        /// <returns>The rms value.</returns>
        public static double GetRMS(double[] input)
        {
            //if no samples, return zero
            if (input.Length == 0)
                return 0;

            // formula: RMS = System.Math.Sqrt(sum(data[]^2) / data.Length)
            double sum = 0;
            for (int i = 0; i < input.Length; i++)//loop through samples and add to sum
                sum += input[i] * input[i];
            // Example: {3, 4} gives Sqrt((9 + 16) / 2), which is about 3.54.
            double result = Math.Sqrt(sum / input.Length);
            return result;
        }

        /// <summary>
        /// Gets the y value with robust interpolation.
        /// </summary>
        /// <param name="yValues">The array to get the z value from.</param>
        /// <param name="xValue">The x value to start from.</param>
        /// <param name="deltaX">The step of advancement along the x axis.</param>
        /// <returns>The y value at x.</returns>
        public static double GetRobustYValue(double[] yValues, double xValue, double deltaX)
        {
            if (yValues == null || yValues.Length == 0)
                return 0;

            // Non-finite x is set to MinValue so the negative check below clamps it to 0.
            if (DoubleEx.IsNaNOrInfinity(xValue))  // NaN if mix of INF and -INF
                xValue = double.MinValue;
            // Only negative steps are replaced; a zero step still reaches the division below.
            if (deltaX < 0)
                deltaX = 1;
            // Positions before x=0 read the first sample.
            if (xValue < 0)
                xValue = 0;

            // Floor and Ceiling pick the two samples around x; they are equal when x lies exactly
            // on a sample.
            int leftIndex = (int)Math.Floor(xValue / deltaX);
            int rightIndex = (int)Math.Ceiling(xValue / deltaX);
            if (leftIndex < 0) leftIndex = 0;
            if (rightIndex < 0) rightIndex = 0;
            // Positions past the last sample read the last value, so the result never
            // extrapolates.
            if (leftIndex >= yValues.Length) leftIndex = yValues.Length - 1;
            if (rightIndex >= yValues.Length) rightIndex = yValues.Length - 1;

            double yValue = GetYValue(yValues, leftIndex, rightIndex, deltaX, xValue);
            return yValue;
        }

        /// <summary>
        /// Interpolates between the indexes leftIndex and rightIndex
        /// </summary>
        /// <param name="input"></param>
        /// <param name="leftIndex"></param>
        /// <param name="rightIndex"></param>
        /// <returns></returns>
        private static double GetYValue(double[] yValues, int leftIndex, int rightIndex, double deltaX, double xValue)
        {
            // Equal indexes would make rightX - leftX zero, so the sample is returned directly.
            if (leftIndex == rightIndex)
                return yValues[leftIndex];

            double leftX = leftIndex * deltaX;
            double rightX = rightIndex * deltaX;
            // Example: deltaX 10, y[2]=4, y[3]=8, x=25 gives 4 + (8-4)/10*5 = 6.
            return (yValues[rightIndex] - yValues[leftIndex]) / (rightX - leftX) * (xValue - leftX) + yValues[leftIndex];
        }

        /// <summary>
        /// Interpolates between the indexes leftIndex and rightIndex, with differentiation or integration expressed in div (1) int (-1)
        /// </summary>
        /// <param name="input"></param>
        /// <param name="leftIndex"></param>
        /// <param name="rightIndex"></param>
        /// <returns></returns>
        private static double GetYValue(double[] yValues, int leftIndex, int rightIndex, double deltaX, double xValue, int integrDiffFactor)
        {
            // Both neighbours are scaled first and the scaled values are interpolated, not the raw
            // ones.
            double leftValue = DiffOrInt(yValues[leftIndex], leftIndex * deltaX, integrDiffFactor);
            double rightValue = DiffOrInt(yValues[rightIndex], rightIndex * deltaX, integrDiffFactor);

            if (leftIndex == rightIndex)
                return leftValue;

            double leftX = leftIndex * deltaX;
            double rightX = rightIndex * deltaX;
            return (rightValue - leftValue) / (rightX - leftX) * (xValue - leftX) + leftValue;
        }

        /// <summary>
        /// Returns a y-value of the array at an x coordinate
        /// </summary>
        /// <param name="yValues">y values</param>
        /// <param name="xValue">x value</param>
        /// <param name="deltaX">the step of advancement of x, starting with x=0</param>
        /// <returns></returns>
        private static double GetYValue(double[] yValues, double xValue, double deltaX)
        {
            // Indexes are not clamped here; callers must keep x between 0 and the last sample
            // position.
            int leftIndex = (int)Math.Floor(xValue / deltaX);
            int rightIndex = (int)Math.Ceiling(xValue / deltaX);

            double result = GetYValue(yValues, leftIndex, rightIndex, deltaX, xValue);

            return result;
        }

        /// <summary>
        /// Returns a y-value of the array at an x coordinates. The constructed curve can be integrated or derivated as specified.
        /// </summary>
        /// <param name="yValues">y values</param>
        /// <param name="xValue">x value</param>
        /// <param name="deltaX">the step of advancement of x, starting with x=0</param>
        /// <param name="integrDiffFactor">0 : no diff or int, positive diff, negative int</param>
        /// <returns></returns>
        private static double GetYValue(double[] yValues, double xValue, double deltaX, int integrDiffFactor)
        {
            // No clamping here; callers keep x within 0 and the last sample position.
            int leftIndex = (int)Math.Floor(xValue / deltaX);
            int rightIndex = (int)Math.Ceiling(xValue / deltaX);

            double result = GetYValue(yValues, leftIndex, rightIndex, deltaX, xValue, integrDiffFactor);

            return result;
        }

        /// <summary>
        /// Gets the peak value from <paramref name="input"/>.
        /// </summary>
        /// <param name="input">The array to get the peak value from.</param>
        /// <param name="lowFreq">Low boundary of analyzing</param>
        /// <param name="highFreq">High boundary of analyzing</param>
        /// <param name="integrDiffFactor">0 : no diff or int, positive diff, negative int</param>
        /// <returns>The peak value.</returns>
        public static void GetPeak(double[] values, double[] phaseValues, double lowFreq, double highFreq, double frequencyStep, int integrDiffFactor, 
            out double peakValue, out double peakFrequency, out double peakPhase)
        {
            // The catch only rethrows, so every exception reaches the caller unchanged.
            try
            {
                // Non-finite limits become MinValue and are then clamped to 0 by the checks below.
                if (DoubleEx.IsNaNOrInfinity(lowFreq)) lowFreq = double.MinValue;
                if (DoubleEx.IsNaNOrInfinity(highFreq)) highFreq = double.MinValue;

                // MinValue marks "not found"; the phase lookup at the end is skipped while
                // peakFrequency keeps it.
                peakValue = double.MinValue;
                peakFrequency = double.MinValue;
                peakPhase = double.MinValue;

                // A zero step would divide by zero in the index calculation.
                if (frequencyStep == 0) { frequencyStep = 1; }
                if (lowFreq < 0) { lowFreq = 0; }
                if (highFreq < 0) { highFreq = 0; }
                // Limits are clamped into the spectrum, so the indexes below stay inside values.
                if (lowFreq > frequencyStep * (values.Length - 1)) lowFreq = frequencyStep * (values.Length - 1);
                if (highFreq > frequencyStep * (values.Length - 1)) highFreq = frequencyStep * (values.Length - 1);
                // Swapped limits shrink to a single point at lowFreq rather than throwing.
                if (highFreq < lowFreq) highFreq = lowFreq;

                // Ceiling/Floor keep only whole lines inside the limits; with step 10, 12 to 18
                // gives start 2 and end 1, a band with no line in it.
                int startIndex = (int)Math.Ceiling(lowFreq / frequencyStep);
                int endIndex = (int)Math.Floor(highFreq / frequencyStep);

                if (integrDiffFactor == 0)
                {
                    // With no whole line in the band, both edges are interpolated and the larger
                    // value is the peak.
                    if (startIndex > endIndex)    // roll based gray WS limits could cause this
                    {
                        double valueLow = GetYValue(values, lowFreq, frequencyStep);
                        double valueHigh = GetYValue(values, highFreq, frequencyStep);
                        if (valueLow > valueHigh)
                        {
                            peakValue = valueLow;
                            peakFrequency = lowFreq;
                        }
                        else
                        {
                            peakValue = valueHigh;
                            peakFrequency = highFreq;
                        }

                    }
                    else if (startIndex == endIndex)
                    {
                        peakValue = values[startIndex];
                        peakFrequency = startIndex * frequencyStep;
                    }
                    else
                    {
                        peakValue = double.MinValue;

                        // "<=" makes the last of equal maxima win, so ties report the highest
                        // frequency.
                        for (int i = startIndex; i <= endIndex; i++)
                        {
                            if (peakValue <= values[i])
                            {
                                peakValue = values[i];
                                peakFrequency = i * frequencyStep;
                            }
                        }
                    }
                }
                else   // when differentiate or integrate some values need correction
                {
                    // The edges are scaled before interpolating, matching the other integrated or
                    // differentiated branches.
                    if (startIndex > endIndex)    // roll based gray WS limits could cause this
                    {
                        double valueLow = GetYValue(values, lowFreq, frequencyStep, integrDiffFactor);
                        double valueHigh = GetYValue(values, highFreq, frequencyStep, integrDiffFactor);
                        if (valueLow > valueHigh)
                        {
                            peakValue = valueLow;
                            peakFrequency = lowFreq;
                        }
                        else
                        {
                            peakValue = valueHigh;
                            peakFrequency = highFreq;
                        }

                    }
                    else if (startIndex == endIndex)
                    {
                        peakFrequency = startIndex * frequencyStep;
                        // The scaling uses the line's frequency; line 0 with positive factors
                        // yields 0 rather than dividing by zero.
                        peakValue = DiffOrInt(values[startIndex], peakFrequency, integrDiffFactor);
                    }
                    else
                    {
                        peakValue = double.MinValue;

                        for (int i = startIndex; i <= endIndex; i++)
                        {
                            double freq = i * frequencyStep;
                            double value = DiffOrInt(values[i], freq, integrDiffFactor);
                            if (peakValue <= value)
                            {
                                peakValue = value;
                                peakFrequency = freq;
                            }
                        }
                    }
                }

                // The phase is interpolated at the peak frequency, which may fall between lines in
                // the edge case.
                if (phaseValues != null && peakFrequency != double.MinValue)
                    peakPhase = EasyCalculations.GetYValue(phaseValues, peakFrequency, frequencyStep);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the peak value from <paramref name="input"/>.
        /// </summary>
        /// <param name="values">The array to get the peak value from.</param>
        /// <param name="lowFreq">Low boundary of analyzing</param>
        /// <param name="highFreq">High boundary of analyzing</param>
        /// <param name="frequencyStep">frequencyStep</param>
        /// <param name="integrDiffFactor">0 : no diff or int, positive diff, negative int</param>
        /// <returns>The peak value.</returns>
        public static double GetAbsoluteMaximum(double[] values, double lowFreq, double highFreq, double frequencyStep, int integrDiffFactor)
        {
            try
            {
                // Same limit handling as GetPeak: non-finite becomes MinValue, then is clamped to
                // 0.
                if (DoubleEx.IsNaNOrInfinity(lowFreq)) lowFreq = double.MinValue;
                if (DoubleEx.IsNaNOrInfinity(highFreq)) highFreq = double.MinValue;

                if (frequencyStep == 0) { frequencyStep = 1; }
                if (lowFreq < 0) { lowFreq = 0; }
                if (highFreq < 0) { highFreq = 0; }
                if (lowFreq > frequencyStep * (values.Length - 1)) lowFreq = frequencyStep * (values.Length - 1);
                if (highFreq > frequencyStep * (values.Length - 1)) highFreq = frequencyStep * (values.Length - 1);
                if (highFreq < lowFreq) highFreq = lowFreq;

                int startIndex = (int)Math.Ceiling(lowFreq / frequencyStep);
                int endIndex = (int)Math.Floor(highFreq / frequencyStep);

                if (integrDiffFactor == 0)
                {
                    if (startIndex > endIndex)    // roll based gray WS limits could cause this
                    {
                        double valueLow = Math.Abs(GetYValue(values, lowFreq, frequencyStep));
                        double valueHigh = Math.Abs(GetYValue(values, highFreq, frequencyStep));
                        return valueLow > valueHigh ? valueLow : valueHigh;
                    }
                    else if (startIndex == endIndex)
                    {
                        return Math.Abs(values[startIndex]);
                    }
                    else
                    {
                        // Delegates to the index-range overload; the count is inclusive of both
                        // ends.
                        return GetAbsoluteMaximum(values, startIndex, endIndex - startIndex + 1);
                    }
                }
                else   // when differentiate or integrate some values need correction
                {
                    if (startIndex > endIndex)    // roll based gray WS limits could cause this
                    {
                        double valueLow = Math.Abs(GetYValue(values, lowFreq, frequencyStep, integrDiffFactor));
                        double valueHigh = Math.Abs(GetYValue(values, highFreq, frequencyStep, integrDiffFactor));
                        return valueLow > valueHigh ? valueLow : valueHigh;
                    }
                    else if (startIndex == endIndex)
                    {
                        return Math.Abs(DiffOrInt(values[startIndex], startIndex * frequencyStep, integrDiffFactor));
                    }
                    else
                    {
                        // Starts from 0, which is safe only because the values compared are
                        // absolute.
                        double max = 0.0;
                        for (int i = startIndex; i <= endIndex; i++)
                        {
                            double value = Math.Abs(DiffOrInt(values[i], frequencyStep * i, integrDiffFactor));
                            max = Math.Max(max, value);
                        }
                        return max;
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Differentiate or integrate the underlying array expression. 
        /// This means that for example on a spectrum the peak can reflect the acceleration or velocity value, depending on integrDiffFactor.
        /// </summary>
        /// <param name="value">value to be differentiated or integrated</param>
        /// <param name="numberOfTimesDiff">0 : no diff or int, positive diff, negative int</param>
        /// <returns></returns>
        private static double DiffOrInt(double value, double freq, int integrDiffFactor)
        {
            // Positive factors divide by (2*PI*f)^n and negative factors multiply; the summary's
            // "positive diff, negative int" is the other way round from what the code does.
            if (integrDiffFactor == 0) return value;

            if(integrDiffFactor > 0)
            {
                // At f <= 0 a division would give infinity, so the line counts as 0.
                if (freq <= 0) return 0;
                // Example: value 6.28 at 10 Hz with factor 1 gives 6.28 / 62.8 = 0.1.
                if (integrDiffFactor == 1)
                    return value / (PIx2 * freq);
                else if (integrDiffFactor == 2)
                    return value / (PIxPIx4 * freq * freq);
                else
                    return value / Math.Pow(PIx2 * freq, integrDiffFactor);
            }
            else
            {
                // No zero-frequency guard is needed, since multiplying at f=0 gives 0.
                if (integrDiffFactor == -1)
                    return value * PIx2 * freq;
                else if (integrDiffFactor == -2)
                    return value * PIxPIx4 * freq * freq;
                else
                    return value * Math.Pow(PIx2 * freq, -integrDiffFactor);
            }
        }

        /// <summary>
        /// Returns the noise bandwidth (NBW) of an inspectra window
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        private static double GetWindowNBW(InspectraWindow window)
        {
            // Windows not listed fall back to 1.0, the same value as Rectangle.
            double NBW = 1.0;
            switch (window)
            {
                case InspectraWindow.Bartlett: NBW = 1.33; break;
                case InspectraWindow.Blackman: NBW = 1.73; break;
                case InspectraWindow.BlackmanHarris: NBW = 2.0; break;
                case InspectraWindow.Hamming: NBW = 1.36; break;
                case InspectraWindow.Hanning: NBW = 1.5; break;
                case InspectraWindow.Rectangle: NBW = 1.0; break;
                case InspectraWindow.Flattop: NBW = 3.8194; break; ;
            }
            return NBW;
        }

        public static void GetRMSVibrationOverall(double[] values, double lowFreq, double highFreq, double frequencyStep, bool inputIsPower, bool normalization, double normalizationDivider, InspectraWindow window, int integrDiffFactor, out double rms)
        {
            // Empty input is rejected with an exception instead of returning 0 like
            // GetRMS(double[]).
            if (values.Length == 0)
                throw new Exception("Cannot calculate RMS from empty array.");

            if (DoubleEx.IsNaNOrInfinity(lowFreq)) lowFreq = double.MinValue;
            if (DoubleEx.IsNaNOrInfinity(highFreq)) highFreq = double.MinValue;

            // values[0] is modified in place and only restored at the end; an exception in between
            // leaves the caller's array changed.
            if (normalization)
            {
                // Example: power 4 becomes 2, or amplitude 2 becomes about 1.41.
                if (inputIsPower) values[0] = values[0] / 2; // unscale the power displayed by the ASC, this is scaling for one-sided frequency spectrum, RMS = Sqrt(2*sum(values[1]:values[n]))
                else values[0] = values[0] / Math.Sqrt(2);      // unscale the amplitude displayed by the ASC, this is scaling for one-sided frequency spectrum, RMS = Sqrt(2*sum(values[1]:values[n]^2))
            }

            // The sum is divided by the window's noise bandwidth, so an identical spectrum under
            // Hanning yields Sqrt(1/1.5) of the Rectangle result.
            double NBW = GetWindowNBW(window);

            if (frequencyStep == 0) frequencyStep = 1;
            if (lowFreq < 0) lowFreq = 0;
            if (highFreq < 0) highFreq = 0;
            if (lowFreq > frequencyStep * (values.Length - 1)) lowFreq = frequencyStep * (values.Length - 1);
            if (highFreq > frequencyStep * (values.Length - 1)) highFreq = frequencyStep * (values.Length - 1);
            if (highFreq < lowFreq) highFreq = lowFreq;
            
            int startIndex = (int)Math.Ceiling(lowFreq / frequencyStep);
            int endIndex = (int)Math.Floor(highFreq / frequencyStep);
            if (integrDiffFactor == 0)
            {
                if (startIndex > endIndex)    // roll based gray WS limits could cause this
                {
                    // Power input is summed as is, while amplitude input is squared first.
                    if (inputIsPower)
                        rms = Math.Sqrt(0.5 / NBW * (GetYValue(values, lowFreq, frequencyStep) + GetYValue(values, highFreq, frequencyStep)));
                    else
                        rms = Math.Sqrt(0.5 / NBW * (Math.Pow(GetYValue(values, lowFreq, frequencyStep), 2) + Math.Pow(GetYValue(values, highFreq, frequencyStep), 2)));
                }
                else if (startIndex == endIndex)
                {
                    // Power input takes the square root, matching the other branches.
                    if (inputIsPower)
                        rms = Math.Sqrt(values[startIndex] / (2 * NBW));
                    else
                        rms = values[startIndex] / Math.Sqrt(2 * NBW);
                }
                else
                {
                    // formula: RMS = System.Math.Sqrt(sum(data[]^2) / data.Length)
                    double sum = 0;
                    if (inputIsPower) for (int i = startIndex; i <= endIndex; i++) sum += values[i];
                    else for (int i = startIndex; i <= endIndex; i++) sum += values[i] * values[i];
                    // Example: amplitudes 2 and 2 under Rectangle give Sqrt(8 / 2) = 2.
                    rms = Math.Sqrt(sum / (2 * NBW));
                }
            }
            else   // when differentiate or integrate some values need correction
            {
                if (startIndex > endIndex)    // roll based gray WS limits could cause this
                {
                    if (inputIsPower)
                        rms = Math.Sqrt(0.5 / NBW * (GetYValue(values, lowFreq, frequencyStep, integrDiffFactor) + GetYValue(values, highFreq, frequencyStep, integrDiffFactor)));
                    else
                        rms = Math.Sqrt(0.5 / NBW * (Math.Pow(GetYValue(values, lowFreq, frequencyStep, integrDiffFactor), 2) + Math.Pow(GetYValue(values, highFreq, frequencyStep, integrDiffFactor), 2)));
                }
                else if (startIndex == endIndex)
                {
                    if (inputIsPower)
                        rms = Math.Sqrt(DiffOrInt(values[startIndex], startIndex*frequencyStep, integrDiffFactor) / (2 * NBW));
                    else
                        rms = DiffOrInt(values[startIndex], startIndex*frequencyStep, integrDiffFactor) / Math.Sqrt(2 * NBW);
                }
                else
                {
                    double sum = 0;
                    // Power values get the same scaling call as amplitudes: for power input the
                    // caller (CalculateBandsResults) already passes the exponent doubled.
                    if (inputIsPower) for (int i = startIndex; i <= endIndex; i++) sum += DiffOrInt(values[i], i*frequencyStep, integrDiffFactor);
                    else
                        for (int i = startIndex; i <= endIndex; i++)
                        {
                            double value = DiffOrInt(values[i], i * frequencyStep, integrDiffFactor);
                            sum += value * value;
                        }
                    rms = Math.Sqrt(sum/(2*NBW));
                }
            }

            // Scales by the square root because the divider applies to power; a divider of 4
            // doubles the RMS.
            rms = rms * Math.Sqrt(normalizationDivider);    // 20130027 fix BPB164-16028

            // Undoes the earlier scaling of values[0] so the caller's array is unchanged after the
            // call.
            if (normalization) // reset to initial state
            {
                if (inputIsPower) 
                    values[0] = values[0] * 2;
                else 
                    values[0] = values[0] * Math.Sqrt(2);
            }
        }

        /// <summary>
        /// Gets the value for a dominant peak in RMS over the whole frequency range. Calculated as 
        /// RMS_peak = AdjNormFactor * DominantPeakAmplitude / RMS_Normalization, where AdjNormFactor is 1.
        /// </summary>
        /// <param name="peak">The peak of the spectrum</param>
        /// <param name="peakIsPower">True if the peak is the power (volts^2) for the frequency line</param>
        /// <returns>
        /// RMS of vibration, as calculated in ASCE section 3.7.4.1 (and also ANSI S2.70-2006 = R200, section 9 d).
        /// </returns>
        public static void GetRMSDominantPeak(double peak, bool peakIsPower, double normalizationDivider, out double result)
        {
            // Power is converted to amplitude before scaling.
            if (peakIsPower)
                peak = Math.Sqrt(peak);

            // Example: amplitude 2 with divider 1 gives 2 / Sqrt(2), about 1.41.
            result = peak * Math.Sqrt(normalizationDivider) / Math.Sqrt(2);   // 20130107, bugfix BPB164-15948
        }

        /// <summary>
        /// Gets the root mean square from <paramref name="input"/>.
        /// </summary>
        /// <param name="input">The array to get the squared root mean from.</param>
        /// <param name="integrDiffFactor">0 : no diff or int, positive diff, negative int</param>
        /// <returns>The squared root mean.</returns>
        public static void GetRMS(double[] values, double lowFreq, double highFreq, double frequencyStep, int integrDiffFactor, out double rms)
        {
            // Empty input is rejected with an exception instead of returning 0.
            if (values.Length == 0)
                throw new Exception("Cannot calculate RMS from empty array.");

            // Same limit clamping as GetPeak; no window or normalization correction is applied
            // here.
            if (DoubleEx.IsNaNOrInfinity(lowFreq)) lowFreq = double.MinValue;
            if (DoubleEx.IsNaNOrInfinity(highFreq)) highFreq = double.MinValue;

            if (frequencyStep == 0) frequencyStep = 1;
            if (lowFreq < 0) lowFreq = 0;
            if (highFreq < 0) highFreq = 0;
            if (lowFreq > frequencyStep * (values.Length - 1)) lowFreq = frequencyStep * (values.Length - 1);
            if (highFreq > frequencyStep * (values.Length - 1)) highFreq = frequencyStep * (values.Length - 1);
            if (highFreq < lowFreq) highFreq = lowFreq;

            int startIndex = (int)Math.Ceiling(lowFreq / frequencyStep);
            int endIndex = (int)Math.Floor(highFreq / frequencyStep);
            if (integrDiffFactor == 0)
            {
                if (startIndex > endIndex)    // roll based gray WS limits could cause this
                {
                    rms = Math.Sqrt(0.5 * (Math.Pow(GetYValue(values, lowFreq, frequencyStep), 2) + Math.Pow(GetYValue(values, highFreq, frequencyStep), 2)));
                }
                else if (startIndex == endIndex)
                {
                    // A single line is returned unsquared, so its sign is kept.
                    rms = values[startIndex];
                }
                else
                {
                    // formula: RMS = System.Math.Sqrt(sum(data[]^2) / data.Length)
                    int count = endIndex - startIndex + 1;
                    double sum = 0;
                    for (int i = startIndex; i <= endIndex; i++) sum += values[i] * values[i];
                    // Example: lines 3 and 4 give Sqrt(25 / 2), about 3.54.
                    rms = Math.Sqrt(sum / count);
                }
            }
            else   // when differentiate or integrate some values need correction
            {
                if (startIndex > endIndex)    // roll based gray WS limits could cause this
                {
                    rms = Math.Sqrt(0.5 * (Math.Pow(GetYValue(values, lowFreq, frequencyStep, integrDiffFactor), 2) + Math.Pow(GetYValue(values, highFreq, frequencyStep, integrDiffFactor), 2)));
                }
                else if (startIndex == endIndex)
                {
                    rms = DiffOrInt(values[startIndex], startIndex*frequencyStep, integrDiffFactor);
                }
                else
                {
                    // formula: RMS = System.Math.Sqrt(sum(data[]^2) / data.Length)
                    int count = endIndex - startIndex + 1;

                    double sum = 0;
                    for (int i = startIndex; i <= endIndex; i++)
                    {
                        double value = DiffOrInt(values[i], i*frequencyStep, integrDiffFactor);
                        sum += value * value;
                    }
                    rms = Math.Sqrt(sum / count);
                }
            }
        }

        /// <summary>
        /// Gets the average array from a <paramref name="values"/>.
        /// </summary>
        /// <param name="values">The array of values to calculate the average from.</param>
        /// <param name="averagingType">The averaging strategy to use</param>
        /// <returns>The average of the array of values.</returns>
        public static double[] GetAverage(double[][] values, InspectraAveragingType averagingType)
        {
            // At least one array is required; all arrays are assumed to be as long as values[0].
            int nrValueArrays = values.Length;
            if (nrValueArrays < 1)
                throw new Exception("Input is empty list.");

            // Every array is indexed to this length, so a shorter one throws
            // IndexOutOfRangeException.
            int nrValues = values[0].Length;

            // create array for the averages
            double[] averages = new double[nrValues];

            // An averaging type not handled here returns an all-zero array.
            switch (averagingType)
            {
                case InspectraAveragingType.None:
                    // None accepts exactly one array and returns a copy of it.
                    if (values.Length != 1)
                        throw new Exception("Cannot average with averaging type equal to InspectraAveragingType.None");
                    
                    for (int i = 0; i < nrValues; i++)
                        averages[i] = values[0][i];
                    
                    break;

                case InspectraAveragingType.Linear:
                    for (int arrayIndex = 0; arrayIndex < nrValueArrays; arrayIndex++)
                    {
                        for (int valueIndex = 0; valueIndex < nrValues; valueIndex++)
                        {
                            averages[valueIndex] = averages[valueIndex] + values[arrayIndex][valueIndex];
                        }
                    }

                    for (int valueIndex = 0; valueIndex < nrValues; valueIndex++)
                    {
                        averages[valueIndex] = averages[valueIndex] / nrValueArrays;
                    }

                    break;

                // Peak keeps the largest value seen on each line across all arrays.
                case InspectraAveragingType.Peak:
                    for (int valueIndex = 0; valueIndex < nrValues; valueIndex++)
                    {
                        double maxvalue = double.MinValue;
                        for (int arrayIndex = 0; arrayIndex < nrValueArrays; arrayIndex++)
                        {
                            maxvalue = (values[arrayIndex][valueIndex] > maxvalue) ? values[arrayIndex][valueIndex] : maxvalue;
                        }
                        averages[valueIndex] = maxvalue;
                    }
                    break;

                case InspectraAveragingType.Exponential:
                    // Weight is 1/N; example: N=2, values 0 then 4 give 0.5*0 + 0.5*4 = 2.
                    double factor = 1.0 / nrValueArrays;

                    //initialize averages
                    for (int valueIndex = 0; valueIndex < nrValues; valueIndex++)
                    {
                        averages[valueIndex] = values[0][valueIndex];
                    }

                    for (int arrayIndex = 1; arrayIndex < nrValueArrays; arrayIndex++)
                    {
                        for (int valueIndex = 0; valueIndex < nrValues; valueIndex++)
                        {
                            // Later arrays weigh more; for N=3 the first array keeps (2/3)^2,
                            // about 0.44.
                            averages[valueIndex] = (1 - factor) * averages[valueIndex] + factor * values[arrayIndex][valueIndex];
                        }
                    }


                    break;
            }

            return averages;
        }

        /// <summary>
        /// Squares each value of <paramref name="input"/> in place.
        /// </summary>
        /// <param name="input">The array to square.</param>
        public static void Square(double[] input)
        {
            //if input is null, throw an exception for developer
            if (input == null)
                throw new Exception("Input to square is null");

            // Overwrites the caller's array in place.
            for (int i = 0; i < input.Length; i++)
                input[i] = input[i] * input[i];
        }

        /// <summary>
        /// Differentiates the <paramref name="input"/> in spectrum using <paramref name="frequencyStep"/>, <paramref name="numberOfTimesDifferentiate"/> and <paramref name="factor"/>.
        /// </summary>
        /// <param name="input">The array to differentiate.</param>
        /// <param name="frequencyStep">The frequency step.</param>
        /// <param name="numberOfTimesDifferentiate">Number of times to differentiate.</param>
        /// <param name="factor">The factor.</param>
        public static void DifferentiateInSpectrum(FFTResultWithPhase input, double frequencyStep, int numberOfTimesDifferentiate, double factor)
        {
            //if input is null, throw an exception for developer
            if (input == null)
                throw new Exception("Input to differentiate is null");

            if (numberOfTimesDifferentiate == 0)
            {
                // With no differentiation only the factor is applied, and 1.0 skips the loop
                // entirely.
                if (factor != 1.0)
                {
                    for (int i = 0; i < input.FFTValues.Length; i++)
                    {
                        // spectrum values in C1.Chart.Controls.Controller.ControllerTyp.MemoryDataModel.SpectrumArray are multiplied with 0.618034 => factor is 1/0.618034
                        input.FFTValues[i] = input.FFTValues[i] * factor;
                    }
                }
            }
            else
            {
                double fFactor = 2 * EasyCalculations.PI * frequencyStep;
                // Line 0 is set to 0 because it has no meaningful derivative.
                input.FFTValues[0] = 0;     // avoid a Inf value
                for (int i = 1; i < input.FFTValues.Length; i++)
                {
                    // Example: step 1 Hz at line 10 with one differentiation multiplies by
                    // 2*PI*10, about 62.8.
                    double div = Math.Pow(fFactor * i, numberOfTimesDifferentiate);
                    input.FFTValues[i] = input.FFTValues[i] * div * factor;
                }
                if (input.PhaseValues != null)
                {
                    // Each differentiation shifts the phase by -90 degrees; line 0 keeps its
                    // phase.
                    int phaseOffset = -90 * numberOfTimesDifferentiate;
                    for (int i = 1; i < input.PhaseValues.Length; i++)
                    {
                        // Phases are not wrapped, so repeated calls can go beyond ±180.
                        input.PhaseValues[i] += phaseOffset;
                    }
                }
            }
        }

        /// <summary>
        /// Integrates the <paramref name="input"/> in spectrum using <paramref name="frequencyStep"/>, <paramref name="numberOfTimesToIntegrate"/> and <paramref name="factor"/>.
        /// </summary>
        /// <param name="input">The array to integrate.</param>
        /// <param name="frequencyStep">The frequency step.</param>
        /// <param name="numberOfTimesToIntegrate">Number of times to integrate.</param>
        /// <param name="factor">The factor.</param>
        public static void IntegrateInSpectrum(FFTResultWithPhase input, double frequencyStep, int numberOfTimesToIntegrate, double factor)
        {
            //if input is null, throw an exception for developer
            if (input == null)
                throw new Exception("Input to differentiate is null");

            if (numberOfTimesToIntegrate == 0)
            {
                if (factor != 1.0)
                {
                    for (int i = 0; i < input.FFTValues.Length; i++)
                    {
                        // spectrum values in C1.Chart.Controls.Controller.ControllerTyp.MemoryDataModel.SpectrumArray are multiplied with 0.618034 => factor is 1/0.618034
                        input.FFTValues[i] = input.FFTValues[i] * factor;
                    }
                }
            }
            else
            {
                double fFactor = 2 * EasyCalculations.PI * frequencyStep;
                // Line 0 is set to 0, since dividing by zero frequency would give infinity.
                input.FFTValues[0] = 0;     // avoid a Inf value
                for (int i = 1; i < input.FFTValues.Length; i++)
                {
                    double div = Math.Pow(fFactor * i, numberOfTimesToIntegrate);
                    // Example: step 1 Hz at line 10 with one integration divides by about 62.8.
                    input.FFTValues[i] = input.FFTValues[i] / div * factor;
                }
                if (input.PhaseValues != null)
                {
                    // Each integration shifts the phase by +90 degrees, the opposite of
                    // differentiation.
                    int phaseOffset = 90 * numberOfTimesToIntegrate;
                    for (int i = 1; i < input.PhaseValues.Length; i++)
                    {
                        input.PhaseValues[i] += phaseOffset;
                    }
                }
            }
        }
    }
}
