/*
 * Defines a spectrum teach profile whose frequency bands split a range into equal, contiguous
 * slices. UpdateBands builds those bands in one of two ways: as expressions over the job's {fmax}
 * placeholder, or as fixed numbers derived from CustomMaxFrequency. Most settings are read from
 * and written to TeachCalculationProperties, the shared calculationProperties cast to the teach
 * type. Changing the event mode re-applies the monitoring mode to every existing band. Static
 * helpers sort teach band results by percentual difference and build the "tl"/"tr" placeholder
 * names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// Generates an overall spectrum object from a teachProfile
    /// </summary>
    public class InspectraSpectrumTeachProfile : InspectraSpectrumProfile, ITeachProfile
    {
        /// <summary>
        /// Prefixes used by GetTeachLimitPlaceholder and the reference helpers below; they are
        /// public and writable, so changing them changes every placeholder name built afterwards.
        /// </summary>
        public static String PlaceholderTeachLimit = "tl";
        public static String PlaceholderTeachReference = "tr";

        /// <summary>
        /// Default constructor
        /// </summary>
        public InspectraSpectrumTeachProfile()
            : base(ProfileBaseType.SpectrumTeach)
        {
            // UpdateBands reads TeachCalculationProperties, so the base constructor must already
            // have assigned calculationProperties of the teach type, or this call throws.
            UpdateBands();  // will create a default set of bands
        }

        /// <summary>
        /// Default values are not useful here.
        /// </summary>
        /// <param name="pd"></param>
        /// <returns></returns>
        public override bool IsDefaultPlaceholderValueSupported(PlaceholderDefinition pd)
        {
            // Rejects every placeholder definition, whatever its content.
            return false;
        }

        /// <summary>
        /// cast calculationProperties to InspectraSpectrumTeachCalculationProperties
        /// </summary>
        public InspectraSpectrumTeachCalculationProperties TeachCalculationProperties
        {
            // The 'as' cast yields null when calculationProperties is another type, and every
            // forwarding property below would then throw NullReferenceException.
            get { return calculationProperties as InspectraSpectrumTeachCalculationProperties; }
        }

        /// <summary>
        /// event mode
        /// </summary>
        public override InspectraEventMode EventMode
        {
            // Reads the eventMode field directly rather than going through the base getter.
            get { return eventMode; }
            set
            {
                base.EventMode = value;

                // Each existing band gets UseOnlyBandEvents again with the current monitoring
                // mode, the same call UpdateBands makes when it creates a band.
                foreach (CInspectraBand band in profileBands)
                {
                    band.UseOnlyBandEvents(TeachCalculationProperties.MonitoringMode);
                }
            }
        }

        /// <summary>
        /// Spectrum based monitoring of Teach profiles is currently only possible in the Spectrum envelope tab
        /// </summary>
        public EnvelopeSource Source
        {
            // Fixed value; no setter exists.
            get { return EnvelopeSource.Spectrum; }
        }

        /// <summary>
        /// Number of bands
        /// </summary>
        public int NumberOfBands
        {
            get { return TeachCalculationProperties.NumberOfBands; }
            // Setting this does not rebuild profileBands; UpdateBands must be called afterwards
            // for the band count to change.
            set { TeachCalculationProperties.NumberOfBands = value; }
        }

        /// <summary>
        /// Averaging type
        /// </summary>
        public InspectraAveragingType LearningAveragingType
        {
            get { return TeachCalculationProperties.LearningAveragingType; }
            set { TeachCalculationProperties.LearningAveragingType = value; }
        }

        /// <summary>
        /// Nr averages if InspectraAveragingBaseType.FixedNrAverages is used.
        /// </summary>
        public int FixedNrAverages
        {
            get { return TeachCalculationProperties.FixedNrAverages; }
            set { TeachCalculationProperties.FixedNrAverages = value; }
        }

        /// <summary>
        /// Learning mode
        /// </summary>
        public InspectraTeachLearningMode LearningMode
        {
            get { return TeachCalculationProperties.LearningMode; }
            set { TeachCalculationProperties.LearningMode = value; }
        }

        /// <summary>
        /// Monitoring mode
        /// </summary>
        public InspectraTeachMonitoringMode MonitoringMode
        {
            get { return TeachCalculationProperties.MonitoringMode; }
            set { TeachCalculationProperties.MonitoringMode = value; }
        }

        /// <summary>
        /// Returns a list of available monitoring modes.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<KeyValuePair<InspectraTeachMonitoringMode, String>> GetMonitoringModes()
        {
            // Returns a new list holding exactly two modes, PeakOrMaximum then RMS, each paired
            // with its display string.
            return new List<KeyValuePair<InspectraTeachMonitoringMode, string>>()
            {
                new KeyValuePair<InspectraTeachMonitoringMode, string>(InspectraTeachMonitoringMode.PeakOrMaximum, EnumUtilityShared.GetStringByEnum(InspectraTeachMonitoringMode.PeakOrMaximum)),
                new KeyValuePair<InspectraTeachMonitoringMode, string>(InspectraTeachMonitoringMode.RMS, EnumUtilityShared.GetStringByEnum(InspectraTeachMonitoringMode.RMS))
            };
        }

        /// <summary>
        /// Creates a new InspectraSpectrumTeachProfile
        /// </summary>
        /// <returns></returns>
        protected override ProfileBase CreateNewProfile()
        {
            // A fresh instance runs the constructor, so it starts with the default band set.
            return new InspectraSpectrumTeachProfile();
        }

        /// <summary>
        /// Creates the band definitions in case 'Teach Profile' is selected
        /// </summary>
        public void UpdateBands()
        {
            int numberOfBands = TeachCalculationProperties.NumberOfBands;

            // Bands are rebuilt from scratch, so any per-band edits made before this call are
            // discarded.
            profileBands.Clear();

            // create bands
            for (int bandIndex = 0; bandIndex < numberOfBands; bandIndex++)
            {
                CInspectraBand band = new CInspectraBand();
                band.Number = bandIndex;
                band.BandName = "";

                // In this branch the band limits stay symbolic and are resolved later against
                // {fmax}; for example, with 4 bands, band 2 gets the center "{fmax} / 4 * ( 2 +
                // 0.5)" and the delta "{fmax} / 4 / 2".
                if (TeachCalculationProperties.UseAllTeachFrequencies)
                {
                    String jobFmax = "{fmax}";
                    String expCenter = jobFmax + " / " + TeachCalculationProperties.NumberOfBands.ToString(CultureInfo.InvariantCulture) + " * ( " + bandIndex + " +  0.5)";
                    String expDelta = jobFmax + " / " + TeachCalculationProperties.NumberOfBands.ToString(CultureInfo.InvariantCulture) + " / 2";
                    band.CenterExpressionInfo.Expression = expCenter;
                    band.DeltaExpressionInfo.Expression = expDelta;
                }
                else
                {
                    // NumberOfBands is converted to double, so the division is not truncated; the
                    // loop only runs when NumberOfBands is at least 1, so a zero divisor never
                    // reaches here.
                    double bandWidth = TeachCalculationProperties.CustomMaxFrequency / TeachCalculationProperties.NumberOfBands;
                    // Center = width × (index + 0.5) and delta = width / 2, so the bands touch
                    // without overlapping; for example, CustomMaxFrequency 1000 with 4 bands gives
                    // width 250, band 0 spans 0–250 around center 125, and band 3 spans 750–1000
                    // around 875.
                    double center = bandWidth * (bandIndex + 0.5);
                    double delta = bandWidth / 2;
                    // Invariant culture keeps a '.' decimal separator, so the number can be read
                    // back as an expression on any locale.
                    band.CenterExpressionInfo.Expression = center.ToString(CultureInfo.InvariantCulture);
                    band.DeltaExpressionInfo.Expression = delta.ToString(CultureInfo.InvariantCulture);
                }

                band.IsUsed = true;
                band.EventMode = eventMode;
                band.UseOnlyBandEvents(TeachCalculationProperties.MonitoringMode);
                // Marks every generated band for calculation.
                band.ForceCalculation = true;
                profileBands.Add(band);
            }

            // Records the count just built; with zero bands the list stays empty and this stores
            // 0.
            currentMaximumNumberOfBands = numberOfBands;
        }

        /// <summary>
        /// Sorts Teach result list by difference from limit/reference in percent. 
        /// With this sorting you can get a (more) representative set of bands in the ASConfigurator.
        /// </summary>
        public void SortTeachBandResults(List<BandResult> bandResults)
        {
            // all results should be teach bandResults
            foreach (BandResult bandResult in bandResults) if (!(bandResult is ITeachBandresult)) return;

            // If any element is not an ITeachBandresult, the method has already returned and the
            // list keeps its order; an empty list passes through this check unchanged.
            if (EventMode == InspectraEventMode.LowerUpper)
            {
                // Sorts ascending by absolute biggest lower/upper percentage, so the band closest
                // to its teach reference comes first; List.Sort is unstable, so bands with equal
                // keys may swap.
                bandResults.Sort(
                    (x, y) =>
                        {
                            ITeachBandresult a = x as ITeachBandresult;
                            ITeachBandresult b = y as ITeachBandresult;

                            double percentageA = DifferenceValueHelp.GetBiggestPercentualDifferenceLowerUpper(a);
                            double percentageB = DifferenceValueHelp.GetBiggestPercentualDifferenceLowerUpper(b);

                            return Math.Abs(percentageA).CompareTo(Math.Abs(percentageB));
                        });
            }
            else   // AlertAlarm
            {
                bandResults.Sort(
                    (x, y) =>
                            {
                                ITeachBandresult a = x as ITeachBandresult;
                                ITeachBandresult b = y as ITeachBandresult;

                                // Alert/alarm mode compares the percentage for the 'true' flag
                                // first.
                                double pcDiffA = Math.Abs(DifferenceValueHelp.GetPercentualDifferenceAlertAlarm(a, true));
                                double pcDiffB = Math.Abs(DifferenceValueHelp.GetPercentualDifferenceAlertAlarm(b, true));

                                if (pcDiffA != pcDiffB)
                                    return Math.Abs(pcDiffA).CompareTo(Math.Abs(pcDiffB));

                                // Only on a tie in the first comparison is the 'false' percentage
                                // used to break it.
                                pcDiffA = Math.Abs(DifferenceValueHelp.GetPercentualDifferenceAlertAlarm(a, false));
                                pcDiffB = Math.Abs(DifferenceValueHelp.GetPercentualDifferenceAlertAlarm(b, false));

                                return Math.Abs(pcDiffA).CompareTo(Math.Abs(pcDiffB));
                            });
            }
        }

        #region placeholder strings
        /// <summary>
        /// Builds "tl_&lt;band&gt;_&lt;event&gt;"; for example, band 3 and event 1 give "tl_3_1".
        /// </summary>
        public static string GetTeachLimitPlaceholder(int bandNumber, int eventNumber) { return PlaceholderTeachLimit + "_" + bandNumber + "_" + eventNumber; }
        
        /// <summary>
        /// Each of the three reference helpers returns "tr_&lt;band&gt;" whatever the suffix in its
        /// name; for example, band 2 gives "tr_2" from all three.
        /// </summary>
        public static string GetTeachReferencePlaceholder_Avg(int bandNumber) { return PlaceholderTeachReference + "_" + bandNumber; }
        public static string GetTeachReferencePlaceholder_Lower(int bandNumber) { return PlaceholderTeachReference + "_" + bandNumber; }
        public static string GetTeachReferencePlaceholder_Upper(int bandNumber) { return PlaceholderTeachReference + "_" + bandNumber; }
        #endregion

    }
}
