using System;
using System.Collections.Generic;
using System.Drawing;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Stacks marker triangles into height levels so that markers close together in X do not
    /// overlap; it keeps per-marker lookups of pixel offset and paint object.
    /// </summary>
    public class MarkerTriangleStackLayer : StackLayer
    {
        IGetCollapsableMarkers getCollMarkerDef;

        /// <summary>
        /// Holds the pixel offset per marker, equal to heightLevel * HeightOfOneSymbol; for
        /// example, level 2 with a 10 px symbol gives 20.
        /// </summary>
        Dictionary<IMarker, int> heightOffsets = new Dictionary<IMarker, int>();  // pixel values
        public Dictionary<IMarker, MarkerTrianglePaintObject> MarkerToPaintObjects = new Dictionary<IMarker, MarkerTrianglePaintObject>();
        /// <summary>
        /// This map is not cleared in Update, so a marker whose instance changed can still be found
        /// by its Guid until ResetPaintData runs.
        /// </summary>
        public Dictionary<Guid, MarkerTrianglePaintObject> MarkerGuidToPaintObjects = new Dictionary<Guid, MarkerTrianglePaintObject>();

        public MarkerTriangleStackLayer(IGetCollapsableMarkers getCollMarkerDef) { this.getCollMarkerDef = getCollMarkerDef;  }

        public override int GetSize()
        {
            return SpectrumSlaveChart.TrianglePixelHeight;
        }

        public override void AddPaintObject(StackObject stackObject, int heightLevel)
        {
            MarkerTriangleStackObject markerTriangledstackObject = stackObject as MarkerTriangleStackObject;

            MarkerTrianglePaintObject paintObject = new MarkerTrianglePaintObject(heightLevel, stackObject, this.StackManager.PaintMetadata, markerTriangledstackObject.Marker.GetColor());
            this.StackPaintObjects.Add(paintObject);
            // Dictionary.Add throws if the same marker or Guid is added twice before the maps are
            // cleared.
            this.heightOffsets.Add(markerTriangledstackObject.Marker, heightLevel * this.StackManager.HeightOfOneSymbol);
            this.MarkerToPaintObjects.Add(markerTriangledstackObject.Marker, paintObject);
            this.MarkerGuidToPaintObjects.Add(markerTriangledstackObject.Marker.GetGuid(), paintObject);
        }


        /// <summary>
        /// Update the stacklayers by first clearing it and then redetermine all concurrent markers
        /// </summary>
        public override void Update(bool updateCompleteStack = true)
        {
            // clear markers inside this layer
            this.StackObjects.Clear();

            // clear additional data for this layer
            this.heightOffsets.Clear();
            // MarkerGuidToPaintObjects is left filled here and is only cleared in ResetPaintData.
            this.MarkerToPaintObjects.Clear();
        
            // get collapsable markers
            var collapsableMarkers = this.getCollMarkerDef.GetCollapsableMarkers();

            // add markers to this layer
            foreach (var value in collapsableMarkers)
            {
                MarkerTriangleStackObject stackObject = new MarkerTriangleStackObject(value.X, this, value.Marker);
                this.AddStackObject(stackObject);
            }

            // The base update runs only after all stack objects are added, because it assigns the
            // height levels through AddPaintObject.
            base.Update(updateCompleteStack);
        }

        /// <summary>
        /// A marker that is not stacked gets offset 0, so it is drawn at the base level.
        /// </summary>
        public int GetHeightOffset(IMarker m)
        {
            int result;
            if (this.heightOffsets.TryGetValue(m, out result))
            {
                return result;
            }
            else
            {
                // Unknown markers, or markers looked up before the first stacking, fall back to no
                // shift.
                return 0;
            }
        }

        /// <summary>
        /// calculate 2 corners of triangle
        /// </summary>
        /// <param name="p1">corner one</param>
        /// <param name="p2">corner two</param>
        public void ChangeMarkerPoints(IMarker marker,  ref Point p1, ref Point p2, out int pixelShift)
        {
            pixelShift = 0;
            MarkerTrianglePaintObject obj;
            // The lookup tries the instance first and then the Guid, so a new IMarker object with
            // the same Guid still finds its paint object.
            if (this.MarkerToPaintObjects.TryGetValue(marker, out obj) || this.MarkerGuidToPaintObjects.TryGetValue(marker.GetGuid(), out obj))
            {
                var paintMd = this.StackManager.PaintMetadata;
                // For example, level 2 with a 10 px symbol gives a shift of 20 before the triangle
                // height is added.
                pixelShift = obj.HeightLevel * this.StackManager.HeightOfOneSymbol;  // fix for X scroll marker height

                int yTop;
                Point pBottom;
                MarkerManager.GetMarkerTriangleDirection(ref p1, ref p2, paintMd.FlipVertical, paintMd.VControlVertical, paintMd.TickaxisOnOtherSide, paintMd.LayoutMode != LayoutMode.SingleSpectrum, pixelShift, out yTop, out pBottom, true);

                // The returned shift includes one symbol height, so level 0 gives
                // HeightOfOneSymbol and not 0; p1 and p2 themselves are only changed by
                // GetMarkerTriangleDirection.
                pixelShift += this.StackManager.HeightOfOneSymbol; // triangle height is used to shift the point, and added later on to y value of p1 or p2 somewhere else by clients, caller need offset without triangle offset
            }
        }

        public override void ResetPaintData()
        {
            base.ResetPaintData();
            this.heightOffsets.Clear();
            this.MarkerToPaintObjects.Clear();
            this.MarkerGuidToPaintObjects.Clear();
        }
    }
}
