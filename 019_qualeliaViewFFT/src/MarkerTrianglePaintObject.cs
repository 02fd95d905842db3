/*
 * Draws one marker's triangle by passing the marker's two points, its color, the layer's symbol
 * height and the shared paint flags to SpectrumSlaveChart.PaintMarkerTriangle. Unlike the band
 * triangle, the height level is passed as a level count and is not converted to pixels here.
 */
namespace qualelia.View.FFT
{
    public class MarkerTrianglePaintObject : TrianglePaintObject
    {
        /// <param name="heightLevel">desired height of the markerTrianglePaintObject, multiply with heightOfOneSymbol</param>
        /// <param name="trianglePaintMetadata">metadata object that helps with painting a triangle</param>
        public MarkerTrianglePaintObject(int heightLevel, StackObject stackObject, PaintMetadata trianglePaintMetadata, System.Drawing.Color color)
            : base(heightLevel, stackObject, trianglePaintMetadata, color)
        {
        }

        /// <summary>
        /// Typed view of the stack object, which is null if the object isn't a
        /// MarkerTriangleStackObject.
        /// </summary>
        public MarkerTriangleStackObject MarkerTriangleStackObject
        {
            get
            {
                return this.StackObject as MarkerTriangleStackObject;
            }
        }

        public override void OnPaint(System.Drawing.Graphics gfx)
        {
            // This assumes MarkerTriangleStackLayer created the stack object; otherwise the cast
            // yields null.
            MarkerTriangleStackLayer markerTriangleStackLayer = this.MarkerTriangleStackObject.StackLayer as MarkerTriangleStackLayer;

            // Multi-spectrum layouts are signalled by any layout mode other than SingleSpectrum,
            // the same test the marker layer uses when it computes marker points.
            SpectrumSlaveChart.PaintMarkerTriangle(gfx,
                                    markerTriangleStackLayer.StackManager.HeightOfOneSymbol,
                                    this.color,
                                    this.trianglePaintMetadata.ResourceManager,
                                    this.trianglePaintMetadata.FlipVertical,
                                    this.trianglePaintMetadata.VControlVertical,
                                    this.trianglePaintMetadata.TickaxisOnOtherSide,
                                    this.trianglePaintMetadata.LayoutMode != LayoutMode.SingleSpectrum,
                                    this.MarkerTriangleStackObject.Marker.GetP1(),
                                    this.MarkerTriangleStackObject.Marker.GetP2(),
                                    this.HeightLevel);
        }
    }
}
