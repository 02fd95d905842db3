/*
 * Draws one band's triangle for a band stack layer. The stack object supplies the band and its
 * center frequency pixel, and the layer's stack manager supplies the chart and the symbol height.
 * SpectrumSlaveChart.PaintBandTriangle does the drawing.
 */
namespace qualelia.View.FFT
{
    public class BandTrianglePaintObject : TrianglePaintObject
    {
        public BandTrianglePaintObject(int heightLevel, StackObject stackObject, PaintMetadata trianglePaintMetadata, System.Drawing.Color color)
            : base(heightLevel, stackObject, trianglePaintMetadata, color)
        {
        }
        public BandTriangleStackObject BandTriangleStackObject
        {
            get
            {
                return this.StackObject as BandTriangleStackObject;
            }
        }

        public override void OnPaint(System.Drawing.Graphics gfx)
        {
            // The as-casts assume BandTriangleStackLayer created this object and that its manager
            // is a SlaveGraphManager; otherwise they yield null and the dereferences below fail.
            BandTriangleStackLayer bandTriangleStackLayer = this.BandTriangleStackObject.StackLayer as BandTriangleStackLayer;
            SlaveGraphManager sgm = bandTriangleStackLayer.StackManager.Manager as SlaveGraphManager;
            BandTriangleStackObject bandStackObject = this.StackObject as BandTriangleStackObject;

            // The last argument is a pixel offset, HeightLevel times the symbol height, so level 2
            // with a 10-pixel symbol is drawn 20 pixels from the base row.
            SpectrumSlaveChart.PaintBandTriangle(gfx, bandStackObject.StackBand.CenterFreqPixel,
                                                                  sgm.Chart,
                                                                  this.color,
                                                                  this.trianglePaintMetadata.ResourceManager, 
                                                                  this.trianglePaintMetadata.TickaxisOnOtherSide,
                                                                  this.HeightLevel * bandTriangleStackLayer.StackManager.HeightOfOneSymbol);
        }
    }
}
