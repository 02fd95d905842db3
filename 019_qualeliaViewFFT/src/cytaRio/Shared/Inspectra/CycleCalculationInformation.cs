using System;
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
    /// <summary>
    /// What the server tells a view about one cycle module: its calculation properties and bands.
    /// </summary>
    [Serializable]
    public class CycleCalculationInformation : CalculationInformation, IBandMetadata, ITeachCalculationInformation
    {
        private readonly InspectraEventMode eventMode;

        public CycleCalculationInformation(int moduleId, string moduleName, InspectraEventMode eventMode)
            : base(moduleId, moduleName)
        {
            this.eventMode = eventMode;
        }

        public InspectraCycleCalculationProperties CalculationProperties;

        public List<BandMetadata> BandMetadata { get; set; } = new List<BandMetadata>();

        public bool IsTeach => CalculationProperties is ITeachProperties;

        public bool TeachBands => IsTeach;

        public override ProfileBaseType ProfileType => IsTeach ? ProfileBaseType.CycleTeach : ProfileBaseType.Cycle;

        public override InspectraEventMode EventMode => eventMode;

        public InspectraTeachReferenceForLimits ReferenceForLimits { get; set; } = InspectraTeachReferenceForLimits.MinMax;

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
    }
}
