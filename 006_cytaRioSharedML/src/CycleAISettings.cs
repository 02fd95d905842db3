/*
 * Builds the feature list from the model metadata held by an AI cycle profile. It makes one entry
 * per signal for each of the first NumberOfOutputs outputs, numbered output × 10000 + signal.
 * CycleAICalculation decodes these numbers.
 */
using System.Collections.Generic;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.ML
{
    public class CycleAISettings : CycleSettingsBase
    {
        public CycleAISettings(InspectraCycleProfile profile, int timebase, string unit)
            : base(profile, timebase, unit)
        {
        }

        private InspectraCycleAIProfile Profile => profile as InspectraCycleAIProfile;
        public int NrInputSamples => Profile.ModelWithMetadata.NumberOfInputSamples;

        protected override void InitList()
        {
            int totalNrOut = Profile.ModelWithMetadata.NumberOfOutputSignals;
            int numberOfFeatures = Profile.NumberOfOutputs;

            List = new FunctionAndNumber[totalNrOut];
            int index = 0;
            for (var i = 0; i < numberOfFeatures; i++)
            {
                var outputMetadata = Profile.ModelWithMetadata.GetOutputMetadata(i);

                for (int j = 0; j < outputMetadata.NumberOfSignals; j++)
                {
                    // For example, output 1, signal 3 gives 10003; numbers stay distinct only
                    // while an output has fewer than 10000 signals.
                    var value = i * 10000 + j;
                    List[index] = new FunctionAndNumber(InspectraAnalogSignalFunction.AI, value);
                    index++;
                }
            }
        }

        protected override List<InspectraAnalogSignalFunction> GetFunctions(InspectraCycleProfile profile)
        {
            // The profile argument is not consulted; AI is always the only function.
            return new List<InspectraAnalogSignalFunction> { InspectraAnalogSignalFunction.AI };
        }
    }
}
