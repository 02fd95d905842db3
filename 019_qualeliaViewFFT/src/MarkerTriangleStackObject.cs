/*
 * Stack object for one collapsable marker; it keeps the marker so the paint object can read its
 * color and points.
 */
namespace qualelia.View.FFT
{
    public class MarkerTriangleStackObject : StackObject
    {
        public IMarker Marker;
        public MarkerTriangleStackObject(double x, StackLayer stackLayer, IMarker marker) 
            : base(x, stackLayer)
        {
            this.Marker = marker;
        }
    }
}
