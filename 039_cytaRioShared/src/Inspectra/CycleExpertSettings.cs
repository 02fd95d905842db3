/*
 * Settings for per-band cycle evaluation. With a fixed band configuration, InitList builds one
 * function and band pair for each chosen function in every band, ordered band by band. Other
 * configuration types leave the list and NumberOfBands untouched.
 */
using System.Collections.Generic;

namespace cytaRio.Shared.Inspectra
{
    public class CycleExpertSettings:CycleSettingsBase
    {
        /// <summary>
        /// This stays 0 unless a fixed band configuration sets it. A value of 0 makes
        /// CycleCalculation skip band results.
        /// </summary>
        public int NumberOfBands = 0;

        public CycleExpertSettings(InspectraCycleProfile profile, int timebase, string unit)
            : base(profile, timebase, unit)
        {
        }

        private InspectraCycleProfile Profile { get { return profile as InspectraCycleProfile; } }

        protected override void InitList()
        {
            List<InspectraAnalogSignalFunction> FunctionsToUse = GetFunctions(Profile);

            if (Profile.CalculationProperties.BandConfigurationType == IncycleBandConfigurationType.Fixed)
            {
                int NrChosenBandFunctions = FunctionsToUse.Count;
                NumberOfBands = Profile.CalculationProperties.FixedNumberOfBands;
                List = new FunctionAndNumber[NumberOfBands * NrChosenBandFunctions];
                for (int iBand = 0; iBand < NumberOfBands; iBand++)
                {
                    for (int iFunction = 0; iFunction < NrChosenBandFunctions; iFunction++)
                    {
                        // Example: 3 bands with functions [Min, Max] give 6 entries: (Min,0),
                        // (Max,0), (Min,1), (Max,1), (Min,2), (Max,2).
                        List[NrChosenBandFunctions * iBand + iFunction] = new FunctionAndNumber(FunctionsToUse[iFunction], iBand);
                    }
                }
            }
        }

        protected override List<InspectraAnalogSignalFunction> GetFunctions(InspectraCycleProfile profile)
        {
            return profile.CalculationProperties.BandFunctions.ChosenFunctions;
        }
    }
}
