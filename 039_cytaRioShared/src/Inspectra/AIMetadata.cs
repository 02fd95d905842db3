/*
 * Holds a model's per-output metadata and its input sample count; Reset returns these to an empty
 * array and zero.
 */
namespace cytaRio.Shared.Inspectra
{


    public class AIMetadata
    {
        public AIOutputMetadata[] OutputMetadata;
        public int NrInputSamples;

        public AIMetadata()
        {
            Reset();
        }

        public void Reset()
        {
            OutputMetadata = new AIOutputMetadata[0];
            NrInputSamples = 0;
        }
    }
}
