/*
 * Turns a set of raw X/Y probe cycles into one resampled orbit and derives orbit figures from it:
 * center, eccentricity against the clearance circle, peak-to-peak sizes and angles, and distance
 * to the clearance boundary. StartRawRotation creates a RawCycle_Orbit for each rotation and
 * appends it to rawCycles. One of the resampling methods builds resampledX and resampledY from
 * those cycles, and CalculateValues then reads the two arrays to fill the result fields. GetValue
 * and GetResult only report what the last calculation stored, and GetResult also copies the
 * configured parameter values.
 */
using System;
using System.Linq;

namespace cytaRio.Shared.Inspectra
{
    public class OrbitCalculation : RepetitiveCalculation
    {
        /// <summary>
        /// Results of the last CalculateValues run. A step that returns early, on empty resampled
        /// arrays or a non-positive clearance, leaves its field at the previous value.
        /// </summary>
        protected double CenterX = 0;
        protected double CenterY = 0;
        protected double PeakToPeakX = 0;
        protected double PeakToPeakY = 0;
        protected double PeakToPeak = 0;
        protected double PeakToPeakAngle = 0;
        protected double PeakToPeakShaftAngle = 0;
        protected double Eccentricity = 0;
        protected double DistanceToClearance = 0;

        /// <summary>
        /// One orbit of NumberOfSamplesPerCycle points once a resampling method has run. They start
        /// empty so that the calculation steps see a length of zero before any resampling.
        /// </summary>
        protected double[] resampledX;
        protected double[] resampledY;

        public OrbitCalculation(OrbitSettings settings, COrbitParameterValues values) : base(settings, values)
        {
            resampledX = new double[0];
            resampledY = new double[0];
        }

        public COrbitParameterValues OrbitParameterValues => ParameterValues as COrbitParameterValues;
        public OrbitSettings OrbitSettings => settings as OrbitSettings;

        /// <summary>
        /// The new cycle is bound to this calculation and appended to rawCycles, which both
        /// resampling methods iterate and Speed counts.
        /// </summary>
        public override RawCycle StartRawRotation(long startTime, double cycleCounter)
        {
            RawCycle_Orbit rawCycle = new RawCycle_Orbit(this, startTime, cycleCounter);
            rawCycles.Add(rawCycle);
            return rawCycle;
        }

        /// <summary>
        /// CalculateCenter must run before CalculateEccentricity, because eccentricity reads
        /// CenterX and CenterY.
        /// </summary>
        protected override void CalculateValues()
        {
            CalculateCenter();
            CalculateEccentricity();
            CalculatePeakToPeak();
            CalculateDistanceToClearance();
        }

        /// <summary>
        /// This must accept exactly the functions that GetValue answers, because GetValue returns 0
        /// for anything else and callers can only tell a real zero from an unsupported function by
        /// asking here first.
        /// </summary>
        public override bool CanGetValue(FunctionAndNumber fn)
        {
            InspectraAnalogSignalFunction function = fn.Function;

            if (function == InspectraAnalogSignalFunction.OrbitCenterX)
                return true;

            if (function == InspectraAnalogSignalFunction.OrbitCenterY)
                return true;

            if (function == InspectraAnalogSignalFunction.OrbitDistanceToClearance)
                return true;

            if (function == InspectraAnalogSignalFunction.OrbitEccentricity)
                return true;

            if (function == InspectraAnalogSignalFunction.OrbitPeakToPeakMax)
                return true;

            if (function == InspectraAnalogSignalFunction.OrbitPeakToPeakMaxAngle)
                return true;

            if (function == InspectraAnalogSignalFunction.OrbitPeakToPeakMaxShaftAngle)
                return true;

            if (function == InspectraAnalogSignalFunction.OrbitPeakToPeakX)
                return true;

            if (function == InspectraAnalogSignalFunction.OrbitPeakToPeakY)
                return true;

            if (function == InspectraAnalogSignalFunction.OrbitRotationCounter)
                return true;

            return false;

        }

        public override double GetValue(FunctionAndNumber fn)
        {
            InspectraAnalogSignalFunction function = fn.Function;

            if (function == InspectraAnalogSignalFunction.OrbitCenterX)
                return CenterX;

            if (function == InspectraAnalogSignalFunction.OrbitCenterY)
                return CenterY;

            if (function == InspectraAnalogSignalFunction.OrbitDistanceToClearance)
                return DistanceToClearance;

            if (function == InspectraAnalogSignalFunction.OrbitEccentricity)
                return Eccentricity;

            if (function == InspectraAnalogSignalFunction.OrbitPeakToPeakMax)
                return PeakToPeak;

            if (function == InspectraAnalogSignalFunction.OrbitPeakToPeakMaxAngle)
                return PeakToPeakAngle;

            if (function == InspectraAnalogSignalFunction.OrbitPeakToPeakMaxShaftAngle)
                return PeakToPeakShaftAngle;

            if (function == InspectraAnalogSignalFunction.OrbitPeakToPeakX)
                return PeakToPeakX;

            if (function == InspectraAnalogSignalFunction.OrbitPeakToPeakY)
                return PeakToPeakY;

            // The rotation counter comes from the cycle currently being recorded and is 0 before
            // any rotation has started.
            if (function == InspectraAnalogSignalFunction.OrbitRotationCounter)
            {
                if (CurrentRawCycle != null)
                    return CurrentRawCycle.CycleCounter;
                else
                    return 0;
            }

            return 0;
        }

        public InspectraOrbitResult GetOrbitResult()
        {
            return GetResult() as InspectraOrbitResult;
        }

        public override InspectraRepetitiveResult GetResult()
        {
            // Returns null until StartRawRotation has created at least one cycle.
            if (this.CurrentRawCycle == null)
                return null;

            InspectraOrbitResult result = new InspectraOrbitResult();

            if (Invalid)
                result.ResultType = RepetitiveResultType.Invalid;
            else
                result.ResultType = RepetitiveResultType.Normal;

            result.Counter = this.CurrentRawCycle.CycleCounter;
            result.Unit = settings.Unit;

            // The result takes references to the arrays and does not copy them.
            result.XResampledValues = resampledX;
            result.YResampledValues = resampledY;
            result.CenterX = this.CenterX;
            result.CenterY = this.CenterY;

            result.ClearanceDiameter = OrbitParameterValues.ClearanceDiameter;
            result.Direction = OrbitParameterValues.Direction;
            result.AngleKeyphasor = OrbitParameterValues.AngleKeyphasor;
            result.AngleX = OrbitParameterValues.AngleX;
            result.AngleY = OrbitParameterValues.AngleY;
            result.DistanceToClearance = this.DistanceToClearance;
            result.Eccentricity = this.Eccentricity;
            result.PeakToPeak = this.PeakToPeak;
            result.PeakToPeakAngle = this.PeakToPeakAngle;
            result.PeakToPeakShaftAngle = this.PeakToPeakShaftAngle;
            // The result is placed on the X axis at the end time of the calculated span.
            result.X = this.EndTime;

            result.Speed = this.Speed;

            return result;
        }

        /// <summary>
        /// Rotations per span: the number of recorded cycles times 10,000,000 divided by EndTime
        /// minus StartTime. For example, 5 cycles over 10,000,000 time units give 5. It returns 0
        /// when the span is not positive, when there are no cycles, or when the calculation is
        /// invalid.
        /// </summary>
        public double Speed
        {
            get
            {
                long time = EndTime - StartTime;
                if (time <= 0)
                    return 0;

                double turns = rawCycles.Count;

                if (turns == 0)
                    return 0;

                if (Invalid)
                    return 0;

                return turns * 10000000 / time;
            }
        }

        public double ClearanceCircleRadius => (OrbitParameterValues.ClearanceDiameter / 2);

        /// <summary>
        /// Moves Y by minus the clearance radius for Bottom, by plus the radius for Top, and by 0
        /// otherwise. RawCycle_Orbit.CalculateScaledValues adds this to every scaled Y sample,
        /// which puts the home position on the clearance circle.
        /// </summary>
        public double ShaftHomePositionOffset
        {
            get
            {
                if (this.OrbitSettings.ShaftHomePosition == OrbitShaftPosition.Bottom)
                {
                    return -ClearanceCircleRadius;
                }
                else if (this.OrbitSettings.ShaftHomePosition == OrbitShaftPosition.Top)
                {
                    return ClearanceCircleRadius;
                }
                return 0;
            }
        }

        /// <summary>
        /// The arithmetic mean of the resampled points. It assumes resampledY is at least as long
        /// as resampledX.
        /// </summary>
        protected void CalculateCenter()
        {
            int i;
            int length = resampledX.Length;

            if (length == 0)
                return;

            double x = 0, y = 0;

            for (i = 0; i < length; i++)
            {
                x += resampledX[i];
                y += resampledY[i];
            }

            CenterX = x / length;
            CenterY = y / length;
        }

        /// <summary>
        /// Each cycle is resampled to N points by linear interpolation over its own sample count.
        /// The per-point sums are then divided by settings.NrCyclesPerCalculation.
        /// </summary>
        protected override void CalculateResampledValuesLinearAveraging()
        {
            int numberOfSamplesPerCycle = OrbitSettings.NumberOfSamplesPerCycle;
            resampledX = new double[numberOfSamplesPerCycle];
            resampledY = new double[numberOfSamplesPerCycle];

            for (int i = 0; i < rawCycles.Count; i++)
            {
                RawCycle_Orbit rawCycle = rawCycles[i] as RawCycle_Orbit;
                var x = rawCycle.RawXValues;
                var y = rawCycle.RawYValues;
                if (x.Count == 0)
                    continue;

                // Raw samples per output point. For example, with 10 raw samples and N = 4 the
                // step is 2.5, so j = 3 gives offset 7.5, which interpolates halfway between raw
                // samples 7 and 8.
                double stepSize = (double)x.Count / (double)numberOfSamplesPerCycle;
                // Appending the first sample closes the loop. The last output points can then
                // interpolate between the last and first raw samples, and Ceiling can reach the
                // old count: with 3 samples and N = 4 the step is 0.75, and j = 3 gives offset
                // 2.25, so index2 is 3.
                x.Add(x[0]);
                y.Add(y[0]);

                for (int j = 0; j < numberOfSamplesPerCycle; j++)
                {
                    double offset = stepSize * j;
                    int index1 = (int)Math.Floor(offset);
                    int index2 = (int)Math.Ceiling(offset);
                    double fraction = offset - index1;

                    double y11 = x[index1];
                    double y21 = x[index2];

                    double y12 = y[index1];
                    double y22 = y[index2];

                    double value = y11 + (y21 - y11) * fraction;

                    resampledX[j] += value;

                    value = y12 + (y22 - y12) * fraction;

                    resampledY[j] += value;
                }

                // Removing the appended samples restores each cycle's raw lists, so a later
                // resampling does not see extra points.
                x.RemoveAt(x.Count - 1);
                y.RemoveAt(y.Count - 1);
            }

            for (int i = 0; i < resampledX.Length; i++)
            {
                resampledX[i] /= (settings.NrCyclesPerCalculation);
                resampledY[i] /= (settings.NrCyclesPerCalculation);
            }
        }

        /// <summary>
        /// Builds an envelope orbit around the average center. Every raw sample of every cycle is
        /// sorted into an angular bin, each bin keeps the largest radius seen, and empty bins take
        /// the previous bin's value. The points are then laid out in rotation order starting from
        /// the cycles' average start angle.
        /// </summary>
        protected override void CalculateResampledValuesPeakHold()
        {
            if (rawCycles.Count == 0)
                return;

            int numberOfSamplesPerCycle = settings.NumberOfSamplesPerCycle;

            resampledX = new double[numberOfSamplesPerCycle];
            resampledY = new double[numberOfSamplesPerCycle];

            double avgCenterX = 0;
            double avgCenterY = 0;
            double avgOffsetInRadians = 0;

            #region Calculate centers and angles of the orbit cycles

            for (int i = 0; i < rawCycles.Count; i++)
            {
                RawCycle_Orbit rawCycle = rawCycles[i] as RawCycle_Orbit;
                if (rawCycle != null && rawCycle.RawXValues.Count > 0)
                {
                    double centerX = 0; double centerY = 0;

                    for (int j = 0; j < rawCycle.RawXValues.Count; j++)
                    {
                        centerX += rawCycle.RawXValues[j];
                        centerY += rawCycle.RawYValues[j];
                    }

                    centerX = centerX / rawCycle.RawXValues.Count;
                    centerY = centerY / rawCycle.RawYValues.Count;

                    avgCenterX += centerX;
                    avgCenterY += centerY;
                }
            }

            // Cycles with no samples add nothing to the sums but still count in the divisor.
            avgCenterX = avgCenterX / rawCycles.Count;
            avgCenterY = avgCenterY / rawCycles.Count;

            // Averages the start angle of each cycle, taken from its first sample relative to the
            // average center and wrapped into [0, 2π).
            for (int i = 0; i < rawCycles.Count; i++)
            {
                RawCycle_Orbit rawCycle = rawCycles[i] as RawCycle_Orbit;
                if (rawCycle != null && rawCycle.RawXValues.Count > 0)
                {
                    double x = rawCycle.RawXValues[0] - avgCenterX;

                    double offset = Math.Atan2(rawCycle.RawYValues[0] - avgCenterY, x);
                    if (offset < 0)
                        offset += 2 * Math.PI;

                    avgOffsetInRadians += offset;
                }
            }

            avgOffsetInRadians = avgOffsetInRadians / rawCycles.Count;

            #endregion

            #region Calculate resampled values (averaged orbit)

            // For example, N = 360 gives bins of π/180 radians.
            double angleFraction = (2 * Math.PI) / (numberOfSamplesPerCycle);   //radians per point, or angle between points, assuming equal spacing

            // Splits the average start angle into whole bins plus a remainder, dir. For example,
            // with N = 4 (bins of π/2) and an average of 2.0 rad, the counter is 1, dir is about
            // 0.429, and avgOffsetInRadians becomes π/2. The bin grid is then turned by dir.
            int angleFractionCounter = (int)Math.Floor((avgOffsetInRadians / angleFraction));
            double dir = (avgOffsetInRadians - (angleFractionCounter * angleFraction));
            avgOffsetInRadians = avgOffsetInRadians - dir;

            double[] radialDistance = new double[numberOfSamplesPerCycle];

            //Calculate max dist per pos
            for (int i = 0; i < rawCycles.Count; i++)
            {
                RawCycle_Orbit rawCycle = rawCycles[i] as RawCycle_Orbit;
                if (rawCycle != null)
                {
                    for (int j = 0; j < rawCycle.RawXValues.Count; j++)
                    {
                        double x = rawCycle.RawXValues[j] - avgCenterX;
                        double y = rawCycle.RawYValues[j] - avgCenterY;

                        // Squared radius: bins compare squared values, and the square root is
                        // taken once per bin later.
                        double val = Math.Pow(x, 2) + Math.Pow(y, 2);

                        double offset = Math.Atan2(y, x) - dir;

                        if (offset < 0)
                            offset += 2 * Math.PI;

                        int index = (int)Math.Round(offset / angleFraction);

                        // An angle just under 2π rounds to N, which points in the same direction
                        // as bin 0.
                        if (index < 0 || index >= numberOfSamplesPerCycle)
                            index = 0;

                        if (val > radialDistance[index])
                            radialDistance[index] = val;
                    }
                }
            }

            //Fill empty gaps
            var radialDistanceFilled = (radialDistance.Clone() as double[]);
            // firstValidOffset is one past the first non-empty bin. The fill walks around the ring
            // from there, so each empty bin copies a predecessor that was already filled: bins [0,
            // 5, 0, 0] become [5, 5, 5, 5]. If every bin is empty, nothing is filled and all
            // points land on the average center.
            int firstValidOffset = -1;
            for (int i = 0; i < radialDistanceFilled.Length; i++)
            {
                if (radialDistanceFilled[i] > 0)
                {
                    firstValidOffset = i + 1;
                    break;
                }
            }
            if (firstValidOffset >= 0)
            {
                for (int i = 0; i < radialDistanceFilled.Length; i++)
                {
                    int index = (firstValidOffset + i) % radialDistanceFilled.Length;
                    if (radialDistanceFilled[index] <= 0)
                    {
                        int indexPrevious = (index - 1 + radialDistanceFilled.Length) % radialDistanceFilled.Length;
                        radialDistanceFilled[index] = radialDistanceFilled[indexPrevious];
                    }
                }
            }

            // Bin avgStep is written to index 0 in both directions. Later indexes follow
            // increasing angle for a non-negative Direction and decreasing angle otherwise, so the
            // array starts at the average start position and runs the way the shaft turns.
            var rotDir = OrbitParameterValues.Direction >= 0 ? 1 : -1;
            var avgStep = (int)Math.Round(avgOffsetInRadians / angleFraction);
            for (int j = 0; j < numberOfSamplesPerCycle; j++)
            {
                double distance = Math.Sqrt(radialDistanceFilled[j]);
                double offset = angleFraction * j;
                int index;
                if (rotDir >= 0)
                    index = (j - avgStep + numberOfSamplesPerCycle) % numberOfSamplesPerCycle;
                else
                    index = (avgStep - j + numberOfSamplesPerCycle) % numberOfSamplesPerCycle;

                // Adding dir undoes the turn applied to the bin grid when the samples were binned.
                resampledX[index] = avgCenterX + distance * Math.Cos(offset + dir);
                resampledY[index] = avgCenterY + distance * Math.Sin(offset + dir);
            }

            #endregion

        }

        protected override void CalculateResampledValuesMinimumHold()
        {
        }

        /// <summary>
        /// The distance of the center from the origin divided by the clearance radius. For example,
        /// center (3, 4) with diameter 20 gives 5 / 10 = 0.5. A non-positive clearance leaves the
        /// previous value.
        /// </summary>
        protected void CalculateEccentricity()
        {
            double clearance = (OrbitParameterValues.ClearanceDiameter / 2);

            if (clearance <= 0)
                return;

            double distance = Math.Sqrt(CenterX * CenterX + CenterY * CenterY);

            Eccentricity = distance / clearance;
        }

        /// <summary>
        /// The clearance radius minus the largest distance of any resampled point from the origin.
        /// It turns negative when the orbit reaches past the circle: radius 10 with the farthest
        /// point at 8 gives 2.
        /// </summary>
        protected void CalculateDistanceToClearance()
        {
            int length = resampledX.Length;

            double dist = Double.MinValue;

            for (int i = 0; i < length; i++)
            {
                dist = Math.Max(dist, Math.Pow(resampledX[i], 2) + Math.Pow(resampledY[i], 2));
            }

            DistanceToClearance = ClearanceCircleRadius - Math.Sqrt(dist);
        }

        /// <summary>
        /// PeakToPeakX and PeakToPeakY are the value ranges on each axis. PeakToPeak is the largest
        /// distance between any two resampled points, found by comparing all pairs, N² steps.
        /// Because the test is strictly greater, the first pair found wins a tie.
        /// </summary>
        protected void CalculatePeakToPeak()
        {
            int i, j, l, resampledXLength, indexMaxDist1 = 0, indexMaxDist2 = 0;

            resampledXLength = resampledX.Length;
            if (resampledXLength == 0)
                return;

            double minX = Double.MaxValue, maxX = Double.MinValue;
            double minY = Double.MaxValue, maxY = Double.MinValue;
            double maxDist = Double.MinValue;

            double delta;
            bool isPositive;

            for (l = 0; l < resampledXLength; l++)
            {
                minX = Math.Min(resampledX[l], minX);
                maxX = Math.Max(resampledX[l], maxX);
            }
            this.PeakToPeakX = maxX - minX;

            for (l = 0; l < resampledXLength; l++)
            {
                minY = Math.Min(resampledY[l], minY);
                maxY = Math.Max(resampledY[l], maxY);
            }
            this.PeakToPeakY = maxY - minY;

            for (i = 0; i < resampledXLength; i++)
            {
                for (j = 0; j < resampledXLength; j++)
                {
                    delta = Math.Pow(resampledX[i] - resampledX[j], 2) + Math.Pow(resampledY[i] - resampledY[j], 2);
                    if (delta > maxDist)
                    {
                        indexMaxDist1 = i;
                        indexMaxDist2 = j;
                        maxDist = delta;
                    }
                }
            }
            this.PeakToPeak = maxDist > 0 ? Math.Sqrt(maxDist) : 0;

            double yDif = resampledY[indexMaxDist2] - resampledY[indexMaxDist1];
            double xDif = resampledX[indexMaxDist2] - resampledX[indexMaxDist1];
            double angle = 0;

            // The direction of the line through the widest pair, taken with Atan into (-π/2, π/2).
            // A vertical line is handled separately so that Atan never divides by zero.
            if (xDif == 0)
            {
                if (yDif < 0)
                    angle = -Math.PI / 2;
                else
                    angle = Math.PI / 2;
            }
            else
                angle = Math.Atan((yDif) / (xDif));

            // After the quarter-turn the angle lies in [-π, 0].
            angle -= (Math.PI / 2);

            // The end of the widest pair that is farther from the origin chooses the sample index
            // used for the shaft angle and the Y sign used for the final flip.
            double dist1 = Math.Pow(resampledX[indexMaxDist1], 2) + Math.Pow(resampledY[indexMaxDist1], 2);
            double dist2 = Math.Pow(resampledX[indexMaxDist2], 2) + Math.Pow(resampledY[indexMaxDist2], 2);

            bool isClockwise = OrbitParameterValues.Direction < 0;

            // The shaft angle is the keyphasor angle plus the sample index times 360/N, mirrored
            // for clockwise rotation. For example, with N = 360, keyphasor 30 and index 90,
            // counterclockwise gives 120 and clockwise gives 30 + 270 = 300.
            double stepSize = 360.0 / settings.NumberOfSamplesPerCycle;
            this.PeakToPeakShaftAngle = OrbitParameterValues.AngleKeyphasor;

            if (dist1 < dist2)
            {
                isPositive = (resampledY[indexMaxDist2] > 0);
                if (isClockwise)
                    PeakToPeakShaftAngle += 360 - indexMaxDist2 * stepSize;
                else
                    this.PeakToPeakShaftAngle += indexMaxDist2 * stepSize;
            }
            else
            {
                isPositive = (resampledY[indexMaxDist1] > 0);

                if (isClockwise)
                    PeakToPeakShaftAngle += 360 - indexMaxDist1 * stepSize;
                else
                    this.PeakToPeakShaftAngle += indexMaxDist1 * stepSize;
            }

            // Wraps only once, and a value of exactly 360 stays 360.
            if (this.PeakToPeakShaftAngle > 360)
                this.PeakToPeakShaftAngle -= 360;
            else if (this.PeakToPeakShaftAngle < 0)
                this.PeakToPeakShaftAngle += 360;

            // Turns the line by 180° as needed. With the far point above the X axis the result
            // lies in [-90°, 90°); otherwise it lies in [-180°, -90°] or (90°, 180°].
            if (isPositive)
            {
                if (angle < -Math.PI/2)
                    angle += Math.PI;
            }
            else
            {
                if (angle > -Math.PI/2)
                    angle += Math.PI;
            }

            this.PeakToPeakAngle = angle * 180/Math.PI;

        }
    }
}
