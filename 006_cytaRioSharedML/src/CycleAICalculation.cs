/*
 * Runs the resampled cycle signal through the autoencoder and copies the selected output values
 * into allValues. Each list item built by CycleAISettings encodes an output index and a value
 * index as output × 10000 + value. Items that point past the returned outputs are skipped.
 * AddOther replaces the result's AI output results with outputResults, which starts as an empty
 * array.
 */
using System.Collections.Generic;
using cytaRio.Shared.Inspectra;

namespace cytaRio.Shared.ML
{
    public class CycleAICalculation : CycleCalculation
    {
        protected readonly IncycleAIOutputResult[] outputResults;
        private OnnxAutoencoder encoder;

        /// <summary>
        /// No second settings object goes to the base class; the encoder's session must stay open
        /// while calculations run.
        /// </summary>
        public CycleAICalculation(CycleAISettings settings, OnnxAutoencoder encoder)
            : base(settings, null)
        {
            outputResults = new IncycleAIOutputResult[0];
            this.encoder = encoder;
        }

        public CycleAISettings CycleAISettings => settings as CycleAISettings;

        public IncycleAIOutputResult[] OutputResults => outputResults;

        protected override void CalculateValues()
        {
            base.CalculateValues();
        }

        protected override void CalculateListValues()
        {
            // Samples is replaced by an array the length of resampledSignal, and AsTensor takes
            // its length from Samples, not from NrInputSamples.
            var input = new OnnxModelInput(1, CycleAISettings.NrInputSamples);
            input.Samples = new float[resampledSignal.Length];
            for (int i = 0; i < input.Samples.Length; i++)
            {
                input.Samples[i] = (float)resampledSignal[i];
            }

            var output = encoder.PredictAll(input);
            var outputs = output.Outputs;

            foreach (var item in CycleSettings.List)
            {
                // For example, Number 20005 decodes to output 2 and value index 5.
                int outputIndex = item.Number / 10000;
                if (outputIndex >= outputs.Length) continue;
                var oneOutput = outputs[outputIndex];

                int valueIndex = item.Number % 10000;
                if (valueIndex >= oneOutput.Length) continue;

                allValues[item] = oneOutput[valueIndex];
            }
        }

        protected override InspectraCycleResult ConstructResult()
        {
            return new InspectraCycleResult();
        }

        protected override void AddOther(InspectraCycleResult result)
        {
            base.AddOther(result);

            // Clearing first stops results from an earlier calculation remaining in the list.
            result.FeatureResults.AIOutputResults.Clear();
            result.FeatureResults.AIOutputResults.AddRange(outputResults);
        }
    }
}
