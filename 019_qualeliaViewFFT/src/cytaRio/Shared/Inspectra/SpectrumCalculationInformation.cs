using System;
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// What the server tells a view about one spectrum module: its calculation properties, the order
    /// channel, the input timebase (100 ns units) and the band, marker and combination names.
    /// Linked markers are the markers of other modules, keyed by module id.
    /// </summary>
    [Serializable]
    public class SpectrumCalculationInformation : CalculationInformation, IBandMetadata, ITeachCalculationInformation
    {
        private readonly InspectraEventMode eventMode;

        public SpectrumCalculationInformation(int moduleId, string moduleName, InspectraEventMode eventMode)
            : base(moduleId, moduleName)
        {
            this.eventMode = eventMode;
            OrderChannel = string.Empty;
            PreprocessingProfile = string.Empty;
        }

        /// <summary>The client's copy of the server's calculation information (033 ibafi), which names no event mode: alert/alarm.</summary>
        public SpectrumCalculationInformation(int moduleId, string moduleName)
            : this(moduleId, moduleName, InspectraEventMode.AlertAlarm)
        {
        }

        public InspectraSpectrumCalculationProperties CalculationProperties;
        public string OrderChannel;
        // the timebases of the input and order signals and the units of the input and the spectrum, as the server gives them
        public double InputTimebase;
        public string InputUnit;
        public double OrderTimebase;
        public string SpectrumUnit;
        public string PreprocessingProfile;
        public double FFTInputTimebase;
        public List<MarkerMetadata> MarkerMetadata = new List<MarkerMetadata>();
        public Dictionary<string, List<MarkerMetadata>> LinkedMarkersMetadata = new Dictionary<string, List<MarkerMetadata>>();
        public List<CombinationMetadata> CombinationMetadata = new List<CombinationMetadata>();

        public List<BandMetadata> BandMetadata { get; set; } = new List<BandMetadata>();

        public bool IsTeach => CalculationProperties is ITeachProperties;

        /// <summary>Teach profiles create their bands themselves.</summary>
        public bool TeachBands => IsTeach;

        public override ProfileBaseType ProfileType => IsTeach ? ProfileBaseType.SpectrumTeach : ProfileBaseType.Spectrum;

        public override InspectraEventMode EventMode => eventMode;

        public InspectraTeachReferenceForLimits ReferenceForLimits { get; set; } = InspectraTeachReferenceForLimits.MinMax;

        /// <summary>The highest band number in use, 0 without bands.</summary>
        public int MaximumBandNumber
        {
            get
            {
                int max = 0;
                foreach (BandMetadata b in BandMetadata)
                    max = Math.Max(max, b.BandNumber);
                return max;
            }
        }

        public string GetNameOfBand(int bandNumber) => BandMetadata.Find(x => x.BandNumber == bandNumber)?.Name ?? string.Empty;

        public string GetNameOfMarker(int markerNumber) => MarkerMetadata.Find(x => x.MarkerNumber == markerNumber)?.Name ?? string.Empty;

        public string GetNameOfCombination(int combinationNumber) => CombinationMetadata.Find(x => x.CombinationNumber == combinationNumber)?.Name ?? string.Empty;
    }
}
