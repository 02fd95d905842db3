/*
 * Declares a contract that supplies a PaintMetadata instance.
 */
using qualelia.Utility;

namespace qualelia.View.FFT
{
    public interface IPaintMetadataRetriever
    {
        PaintMetadata GetPaintMetadata();
    }
}
