/*
 * Holds one float array per model output, in session order.
 */
namespace cytaRio.Shared.ML
{
    public class OnnxModelOutput
    {
        public float[][] Outputs { get; set; }
    }
}
