/*
 * Declares delegates for zoom information, base extreme retrieval and record changes, and a
 * contract for the other side of zoom synchronization that can be activated and handed zoom
 * operations.
 */
namespace qualelia.View.FFT
{
    public delegate void ZoomInformationHandler(ZoomInformation zoomInformation);
    public delegate void RetrieveBaseExtremes(out double min, out double max, ScaleType baseScaleType);
    public delegate void RecordChangedHandler(object sender, int newRecordNumber);

    public interface OtherZoomSynchronizationSide
    {
        void ActivateZoomSynchronization(bool activeTrue);
        void PassZoomOperation(ZoomInformation zoomInformation);
    }

}
