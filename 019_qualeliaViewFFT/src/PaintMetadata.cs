namespace qualelia.View.FFT
{
    /// <summary>
    /// Expresses all necesarry paint data for marker/band triangle objects
    /// </summary>
    public class PaintMetadata
    {
        public ResourceManager ResourceManager;
        /// <summary>
        /// These flags together choose the triangle orientation in the chart paint helpers.
        /// </summary>
        public bool FlipVertical;
        public bool VControlVertical;
        public bool TickaxisOnOtherSide;
        public LayoutMode LayoutMode;
        public ScaleDouble HScale;

        public PaintMetadata()
        {
        }
    }
}
