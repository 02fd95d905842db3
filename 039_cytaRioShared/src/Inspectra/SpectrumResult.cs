/*
 * Defines spectrum results: an abstract base holding the signal id, the start x and the averaging
 * count, a placeholder result with an error flag, and the normal result with the FFT array, the
 * time-domain inputs, feature results and linked marker results. GetValue on the normal result
 * reads time-domain statistics from the last input slot and returns 0 when a statistic is not
 * active. GetValues turns combination results into id, name and value records, using a profile
 * snapshot passed in as InspectraResultValueSpectrumInfo to find each combination's names.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using cytaRio.Shared.Properties;

namespace cytaRio.Shared.Inspectra
{
    [Serializable]
    [Obfuscation]
    public abstract class InspectraSpectrumResult : InspectraResult, IResultWithStart
    {
        private string signalId;
        private long xStart = 0; //x value at the start of the cycle or measurement   
        /// <summary>
        /// Set by the constructor; the normal result uses it to size its input array.
        /// </summary>
        private int numberOfAverages = 0;

        static InspectraSpectrumResult() {}
        public InspectraSpectrumResult(int numberOfAverages)
        {
            this.numberOfAverages = numberOfAverages;
        }
        ~InspectraSpectrumResult() {}
    
        /// <summary>
        /// MemberwiseClone copies fields only, so the copy shares arrays, feature results and other
        /// reference-type fields with this object.
        /// </summary>
        public InspectraSpectrumResult ShallowCopy()
        {
            return (InspectraSpectrumResult)MemberwiseClone();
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

        public String Signal
        {
            set
            {
                signalId = value;
            }
            get
            {
                return signalId;
            }
        }
    }

    [Serializable]
    [Obfuscation]
    public class InspectraDummySpectrumResult : InspectraSpectrumResult
    {
        public bool Error;

        public InspectraDummySpectrumResult(int numberOfAverages) : base(numberOfAverages) {}
    }

    [Serializable]
    [Obfuscation]
    public class InspectraNormalSpectrumResult : InspectraSpectrumResult, IResultWithFeatures, IResultWithInput, IResultWithArray, IResultEnableCalculations
    {
        private double[] fftResult;
        private CInputWithTimeParameters[] inputData;
        private FeatureResults featureResults;
        private double speedValue = 0;
        private Dictionary<int, Dictionary<int, MarkerResult>> linkedMarkers = null; //band-nr -> cibet-nr  -> result
        private bool bIsABringDownResult = false; 

        public InspectraNormalSpectrumResult(int numberOfAverages) : base(numberOfAverages)
        {
            // One slot per average, with one slot when numberOfAverages is 0, so LastInputData and
            // FirstInputData always have a slot to read; the slots start null.
            inputData = new CInputWithTimeParameters[numberOfAverages == 0 ? 1 : numberOfAverages];
            featureResults = new FeatureResults();
        }

        public double SpeedValue
        {
            get { return speedValue; }
            set { speedValue = value; }
        }

        public double[] ResultArray
        {
            get
            {
                return fftResult;
            }
            set
            {
                fftResult = value;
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

        public Dictionary<int, Dictionary<int, MarkerResult>> LinkedMarkers
        {
            get
            {
                return linkedMarkers;
            }
            set
            {
                linkedMarkers = value;
            }
        }
        
        public CInputWithTimeParameters[] InputData
        {
            get
            {
                return inputData;
            }
            set
            {
                inputData = value;
            }
        }

        /// <summary>
        /// Null when the array is null or empty; otherwise the final slot, which is itself still
        /// null if it was never filled.
        /// </summary>
        public CInputWithTimeParameters LastInputData
        {
            get
            {
                if (inputData == null || inputData.Length == 0)
                {
                    return null;
                }
                else
                {
                    return inputData[inputData.Length - 1];
                }
            }
        }

        public CInputWithTimeParameters FirstInputData
        {
            get
            {
                if (inputData == null || inputData.Length == 0)
                {
                    return null;
                }
                else
                {
                    return inputData[0];
                }
            }
        }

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

        public class InspectraResultValueSpectrumInfo : InspectraResultValueInfo 
        {
            /// <summary>
            /// Copies the profile's band, marker and combination lists, so later changes to the
            /// profile do not alter this snapshot; with a null profile all three stay null and
            /// GetValues then returns nothing.
            /// </summary>
            public InspectraResultValueSpectrumInfo(InspectraSpectrumProfile p)
            {
                if (p != null)
                {
                    Bands = new List<CInspectraBand>(p.ProfileBands);
                    Markers = new List<CInspectraMarker>(p.ProfileMarkers);
                    Combinations = new List<CInspectraCombination>(p.ProfileCombinations);
                }
            }

            public List<CInspectraBand> Bands;
            public List<CInspectraMarker> Markers;
            public List<CInspectraCombination> Combinations;
        };

        public override List<DoubleValueWithMetadata> GetValues(InspectraResultValueInfo info, bool bLocalized)
        {
            List<DoubleValueWithMetadata> result = new List<DoubleValueWithMetadata>();

            InspectraResultValueSpectrumInfo specInfo = info as InspectraResultValueSpectrumInfo;
            // Without spectrum info or its combination list no values can be named, so an empty
            // list is returned.
            if (specInfo == null || specInfo.Combinations == null)
            {
                return result;
            }

            foreach (CombinationResult combinationResult in featureResults.CombinationResults)
            {
                // Combination results whose number has no match in the snapshot are skipped.
                CInspectraCombination comb = specInfo.Combinations.Find(x => x.CombinationNumber == combinationResult.CombinationNumber);
                if (comb != null)
                {
                    // The id is the number, an underscore and Name, and the display name is
                    // CombinationName, so combination 3 named C gives id 3_C. Each event then adds
                    // an entry with its event number appended and value 1 when set and 0
                    // otherwise, so a set event 2 gives id 3_C_2 with value 1.
                    result.Add(new DoubleValueWithMetadata(comb.CombinationNumber + "_" + comb.Name, comb.CombinationName, combinationResult.Value, string.Empty));
                    foreach (EventResult eventResult in combinationResult.EventResults)
                    {
                        result.Add(new DoubleValueWithMetadata(comb.CombinationNumber + "_" + comb.Name + "_" + eventResult.EventNumber.ToString(),
                            comb.CombinationName + "_" + eventResult.EventNumber.ToString(), eventResult.Value ? 1 : 0, string.Empty));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Unlike the base class, functions not listed below return 0, so the counter functions are
        /// not answered for this result type.
        /// </summary>
        public override double GetValue(InspectraAnalogSignalFunction f)
        {
            // An empty input array gives 0 for every function; only the last slot is read below.
            if (inputData.Length == 0)
                return 0;

            if (f == InspectraAnalogSignalFunction.Minimum)
            {
                // Each statistic returns 0 while its active flag is off, so an inactive statistic
                // looks the same as a real zero.
                if (!inputData[inputData.Length - 1].InputSignalMinimumActive)
                {
                    return 0;
                }
                return inputData[inputData.Length - 1].InputSignalMinimum;
            }
            else if (f == InspectraAnalogSignalFunction.Maximum)
            {
                if (!inputData[inputData.Length - 1].InputSignalMaximumActive)
                {
                    return 0;
                }
                return inputData[inputData.Length - 1].InputSignalMaximum;
            }
            else if (f == InspectraAnalogSignalFunction.Average)
            {
                if (!inputData[inputData.Length - 1].InputSignalAverageActive)
                {
                    return 0;
                }
                return inputData[inputData.Length - 1].InputSignalAverage;
            }
            else if (f == InspectraAnalogSignalFunction.RMSTime)
            {
                if (!inputData[inputData.Length - 1].InputSignalRMSActive)
                {
                    return 0;
                }
                return inputData[inputData.Length - 1].InputSignalRMS;
            }
            else if (f == InspectraAnalogSignalFunction.Crest)
            {
                if (!inputData[inputData.Length - 1].InputSignalCrestActive)
                {
                    return 0;
                }
                return inputData[inputData.Length - 1].InputSignalCrest;
            }
            else if (f == InspectraAnalogSignalFunction.PeakToPeak)
            {
                if (!inputData[inputData.Length - 1].InputSignalPeakToPeakActive)
                {
                    return 0;
                }
                return inputData[inputData.Length - 1].InputSignalPeakToPeak;
            }
            else if (f == InspectraAnalogSignalFunction.Speed)
            {
                // Speed comes from the speed signal average of the last input, not from
                // SpeedValue.
                if (!inputData[inputData.Length - 1].SpeedSignalAverageActive)
                {
                    return 0;
                }
                return inputData[inputData.Length - 1].SpeedSignalAverage;
            }
            else
                return 0;
        }
    }
}
