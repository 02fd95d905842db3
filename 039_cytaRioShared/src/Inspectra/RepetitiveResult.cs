/*
 * Defines the results of repetitive measurements: an orbit result with resampled X and Y values
 * and orbit figures, and a cycle result with resampled values, statistics and feature results.
 * Both answer GetValue by mapping a signal function to one stored field and fall back to the base
 * class, which answers only the counter functions. The orbit result also lists its values with
 * localized or plain names and units; the cycle result lists none through GetValues.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    [Obfuscation]
    public abstract class InspectraRepetitiveResult : InspectraResult
    {
        public RepetitiveResultType ResultType;
        /// <summary>
        /// Unit attached to the length-type values in GetValues; empty by default.
        /// </summary>
        public string Unit = "";
    }

    [Serializable]
    [Obfuscation]
    public class InspectraOrbitResult : InspectraRepetitiveResult
    {
        public double[] XResampledValues;
        public double[] YResampledValues;
        public double CenterX;
        public double CenterY;
        public double PeakToPeak;
        public double PeakToPeakAngle;
        public double PeakToPeakShaftAngle;
        public double Eccentricity;
        public double DistanceToClearance;
        public double Direction;
        public double ClearanceDiameter;
        public double Speed;
        public double AngleKeyphasor;
        public double AngleX;
        public double AngleY;

        public override List<DoubleValueWithMetadata> GetValues(InspectraResultValueInfo info, bool bLocalized)
        {
            List<DoubleValueWithMetadata> result = new List<DoubleValueWithMetadata>();
            // Each entry uses the constructor without an id, so the id equals the display name and
            // is localized too when bLocalized is true. The counter is reported under the
            // rotation-counter name with no unit.
            result.Add(new DoubleValueWithMetadata(FunctionNames.GetFunctionName(bLocalized, InspectraAnalogSignalFunction.OrbitRotationCounter, false), Counter, string.Empty));
            result.Add(new DoubleValueWithMetadata(FunctionNames.GetFunctionName(bLocalized, InspectraAnalogSignalFunction.OrbitCenterX, false), CenterX, Unit));
            result.Add(new DoubleValueWithMetadata(FunctionNames.GetFunctionName(bLocalized, InspectraAnalogSignalFunction.OrbitCenterY, false), CenterY, Unit));
            result.Add(new DoubleValueWithMetadata(FunctionNames.GetFunctionName(bLocalized, InspectraAnalogSignalFunction.OrbitPeakToPeakMax, false), PeakToPeak, Unit));
            // Angles are always reported in degrees and eccentricity without a unit, whatever Unit
            // holds.
            result.Add(new DoubleValueWithMetadata(FunctionNames.GetFunctionName(bLocalized, InspectraAnalogSignalFunction.OrbitPeakToPeakMaxAngle, false), PeakToPeakAngle, "°"));
            result.Add(new DoubleValueWithMetadata(FunctionNames.GetFunctionName(bLocalized, InspectraAnalogSignalFunction.OrbitPeakToPeakMaxShaftAngle, false), PeakToPeakShaftAngle, "°"));
            result.Add(new DoubleValueWithMetadata(FunctionNames.GetFunctionName(bLocalized, InspectraAnalogSignalFunction.OrbitEccentricity, false), Eccentricity, ""));
            result.Add(new DoubleValueWithMetadata(FunctionNames.GetFunctionName(bLocalized, InspectraAnalogSignalFunction.OrbitDistanceToClearance, false), DistanceToClearance, Unit));
            // Direction is labelled from a resource when localized and with a fixed English word
            // otherwise. Speed, the key and axis angles and the clearance diameter are not listed.
            result.Add(new DoubleValueWithMetadata(bLocalized ? Resources.Direction : "Direction", Direction, string.Empty));
            return result;
        }

        public override double GetValue(InspectraAnalogSignalFunction f)
        {
            if (f == InspectraAnalogSignalFunction.OrbitCenterX)
            {
                return CenterX;
            }
            else if (f == InspectraAnalogSignalFunction.OrbitCenterY)
            {
                return CenterY;
            }
            else if (f == InspectraAnalogSignalFunction.OrbitPeakToPeakMax || f == InspectraAnalogSignalFunction.PeakToPeak)
            {
                return PeakToPeak;
            }
            else if (f == InspectraAnalogSignalFunction.OrbitPeakToPeakMaxAngle)
            {
                return PeakToPeakAngle;
            }
            else if (f == InspectraAnalogSignalFunction.OrbitPeakToPeakMaxShaftAngle)
            {
                return PeakToPeakShaftAngle;
            }
            else if (f == InspectraAnalogSignalFunction.OrbitEccentricity)
            {
                return Eccentricity;
            }
            else if (f == InspectraAnalogSignalFunction.OrbitDistanceToClearance)
            {
                return DistanceToClearance;
            }
            else if (f == InspectraAnalogSignalFunction.Speed)
            {
                return Speed;
            }
            else
            {
                // Any other function goes to the base class, which answers only the counter
                // functions and otherwise returns 0.
                return base.GetValue(f);
            }
        }
    }

    [Serializable]
    [Obfuscation]
    public class InspectraCycleResult : InspectraRepetitiveResult, IResultWithFeatures, IResultWithArray, IResultWithStart, IResultEnableCalculations
    {
        /// <summary>
        /// Backing array for ResultArray; the interface property reads and writes this same field.
        /// </summary>
        public double[] ResampledValues;
        private long xStart = 0; //x value at the start of the cycle or measurement   
        public double Minimum;
        public double Maximum;
        public double Average;
        public double RMS;
        public double Std;
        public double MinimumPosition; 
        public double MaximumPosition;
        public double MinMaxRange;
        public double Change;
        public double Duration;

        /// <summary>
        /// Created in the constructor, so FeatureResults is not null unless the setter replaces it.
        /// </summary>
        private FeatureResults featureResults;

        public InspectraCycleResult()
        {
            featureResults = new FeatureResults();
        }

        public double[] ResultArray
        {
            get
            {
                return ResampledValues;
            }
            set
            {
                ResampledValues = value;
            }
        }

        public long XStart
        {
            get
            {
                return xStart;
            }
            set
            {
                xStart = value;
            }
        }

        public FeatureResults FeatureResults
        {
            get
            {
                return featureResults;
            }
            set
            {
                featureResults = value;
            }
        }

        private bool bNotCalculatingAndNotHoldingValues = false;
        public bool NoResultAndNotHoldingValues
        {
            get { return bNotCalculatingAndNotHoldingValues; }
            set { bNotCalculatingAndNotHoldingValues = value; }
        }

        private bool bCalculationsDisabled = false;
        public bool CalculationsDisabled
        {
            get { return bCalculationsDisabled; }
            set { bCalculationsDisabled = value; }
        }

        private bool bIsABringDownResult = false; 

        public bool IsABringDownResult
        {
            get
            {
                return bIsABringDownResult;
            }
            set
            {
                bIsABringDownResult = value;
            }
        }

        /// <summary>
        /// Returns an empty list, so cycle values are reachable only through GetValue.
        /// </summary>
        public override List<DoubleValueWithMetadata> GetValues(InspectraResultValueInfo info, bool bLocalized)
        {
            return new List<DoubleValueWithMetadata>();
        }

        /// <summary>
        /// Maps each cycle function to its stored statistic; functions not listed, such as the
        /// counters, go to the base class.
        /// </summary>
        public override double GetValue(InspectraAnalogSignalFunction f)
        {
            if (f == InspectraAnalogSignalFunction.CycleMinimum)
            {
                return Minimum;
            }
            else if (f == InspectraAnalogSignalFunction.CycleMaximum)
            {
                return Maximum;
            }
            else if (f == InspectraAnalogSignalFunction.CycleRMS)
            {
                return RMS;
            }
            else if (f == InspectraAnalogSignalFunction.CycleAverage)
            {
                return Average;
            }
            else if (f == InspectraAnalogSignalFunction.CycleDuration)
            {
                return Duration;
            }
            else if (f == InspectraAnalogSignalFunction.CycleMinimumPosition)
            {
                return MinimumPosition;
            }
            else if (f == InspectraAnalogSignalFunction.CycleMaximumPosition)
            {
                return MaximumPosition;
            }
            else if (f == InspectraAnalogSignalFunction.CycleStandardDeviation)
            {
                return Std;
            }
            else if (f == InspectraAnalogSignalFunction.CycleMinMaxRange)
            {
                return MinMaxRange;
            }
            else if (f == InspectraAnalogSignalFunction.CycleChange)
            {
                return Change;
            }
            else
                return base.GetValue(f);
        }
    }
}
