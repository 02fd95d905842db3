/*
 * Declares the contract for interactive-marker support. It covers whether markers are supported
 * and active, a multiplier, refreshing the nearest marker value, and reading that marker's X, Y, T
 * values and description.
 */
namespace qualelia.View.FFT
{
    public interface IManagerWithMarkers
    {
        bool IsInteractiveMarkerSupported();
        bool GetInteractiveMarkerActiveAndEnabled();
        double GetInteractiveMarkerMultiplier();
        void UpdateNearestMarkerValue();
        double GetXMarkerValue();
        double GetYMarkerValue();
        long GetTMarkerValue();
        string GetMarkerDescriptionOfMarkerValue();
    }
}
