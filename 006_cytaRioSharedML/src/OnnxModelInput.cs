/*
 * Holds the samples for one model run and wraps them as a tensor of shape [batch, number of
 * samples].
 */
using Microsoft.ML.OnnxRuntime.Tensors;

namespace cytaRio.Shared.ML
{
    public class OnnxModelInput
    {
        private int batchDim;
        private int samplesDim;
        private float[] samples;

        public OnnxModelInput(int batchDim, int samplesDim)
        {
            this.batchDim = batchDim;
            this.samplesDim = samplesDim;
            samples = new float[samplesDim];
        }

        public float[] Samples { get; set; }

        /// <summary>
        /// Samples must be set first; with batch 1 and 256 samples the shape is [1, 256].
        /// </summary>
        public Tensor<float> AsTensor()
        {
            var data = Samples;
            int[] dimensions = { batchDim, Samples.Length };
            return new DenseTensor<float>(data, dimensions);
        }
    }
}
