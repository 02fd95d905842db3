/*
 * Keeps one inference session over the model bytes for the object's lifetime. PredictAll passes a
 * single float tensor under the input name "input". It copies every output tensor into a float
 * array, in the order Run returns them, and CycleAICalculation indexes that order by output index.
 */
using Microsoft.ML.OnnxRuntime;
using Microsoft.ML.OnnxRuntime.Tensors;
using System.Collections.Generic;
using System.Linq;

namespace cytaRio.Shared.ML
{
    public class OnnxAutoencoder
    {
        public OnnxAutoencoder(byte[] modelBytes)
        {
            ModelBytes = modelBytes;

            Session = new InferenceSession(modelBytes);
        }

        public byte[] ModelBytes { get; private set; }
        public InferenceSession Session { get; private set; }

        /// <summary>
        /// Releases the native session; do not call PredictAll afterwards.
        /// </summary>
        public void Cleanup()
        {
            Session?.Dispose();
        }

        private float[][] InvokeModelAll(OnnxModelInput input)
        {
            var rawInputTensor = input.AsTensor();

            var modelInputs = new List<NamedOnnxValue>
            {
                NamedOnnxValue.CreateFromTensor<float>("input", rawInputTensor)
            };

            // The using block disposes the native output values, and ToArray copies their data so
            // the arrays remain valid afterwards.
            using (IDisposableReadOnlyCollection<DisposableNamedOnnxValue> rawOutputResults = Session.Run(modelInputs))
            {
                float[][] result = new float[rawOutputResults.Count][];

                for (int i = 0; i < rawOutputResults.Count; i++)
                {
                    float[] x = rawOutputResults.ElementAt(i).AsTensor<float>().ToArray();
                    result[i] = x;
                }

                return result;
            }
        }
        public OnnxModelOutput PredictAll(OnnxModelInput input)
        {
            float[][] resultArr = InvokeModelAll(input);

            var output = new OnnxModelOutput();
            output.Outputs = resultArr;

            return output;
        }

    }
}
