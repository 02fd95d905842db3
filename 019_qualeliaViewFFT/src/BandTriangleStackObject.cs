/*
 * Stack object for one band; it holds the StackBand so the paint object and layer can reach its
 * center pixel and metadata.
 */
namespace qualelia.View.FFT
{
    public class BandTriangleStackObject : StackObject
    {
        public StackBand StackBand;
        public BandTriangleStackObject(double x, StackLayer stackLayer, StackBand stackBand)
            : base(x, stackLayer)
        {
            this.StackBand = stackBand;
        }
    }
}
