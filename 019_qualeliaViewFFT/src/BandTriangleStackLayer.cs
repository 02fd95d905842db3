/*
 * Keeps one stack layer of band triangles. Update rebuilds the stack objects from the bands that
 * IGetBands reports, then runs the base update. AddPaintObject receives a height level, creates
 * the paint object and records it, with its pixel offset, under a key of band number and curve.
 * GetHeightOffset, GetMouseRectangleTriangle and GetLineBandsPoints read those entries, so a band
 * without a paint object gives zero, an empty rectangle or unchanged points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace qualelia.View.FFT
{
    public class BandTriangleStackLayer : StackLayer
    {
        /// <summary>
        /// Source of the bands that Update places into this layer.
        /// </summary>
        IGetBands GetBands;

        /// <summary>
        /// tuple of bandNumber and spectrumslavecurve , gets the heigth offset
        /// </summary>
        Dictionary<BandNumberAndCurve, int> heightOffsets = new Dictionary<BandNumberAndCurve, int>();  // pixel values
        
        /// <summary>
        /// tuple of a bandNumber and spectrumcurve, gets the corresponding paintobject
        /// </summary>
        public Dictionary<BandNumberAndCurve, BandTrianglePaintObject> BandToPaintObjects = new Dictionary<BandNumberAndCurve, BandTrianglePaintObject>();

        public BandTriangleStackLayer(IGetBands getBands)
        {
            this.GetBands = getBands;
        }

        /// <summary>
        /// The layer's size is the fixed triangle pixel height and does not depend on how many
        /// bands are stacked.
        /// </summary>
        public override int GetSize()
        {
            return SpectrumSlaveChart.TrianglePixelHeight;
        }

        public override void AddPaintObject(StackObject stackObject, int heightLevel)
        {
            // Only BandTriangleStackObject instances are expected here; any other type makes the
            // cast yield null.
            BandTriangleStackObject bandTriangledstackObject = stackObject as BandTriangleStackObject;

            ViewBandMetadata bandMetadata  = bandTriangledstackObject.StackBand.SpectrumBandMetadata;
            SpectrumSlaveCurve curve = bandTriangledstackObject.StackBand.Curve;

            BandTrianglePaintObject paintObject = new BandTrianglePaintObject(heightLevel, stackObject, this.StackManager.PaintMetadata, bandMetadata.Color);
            this.StackPaintObjects.Add(paintObject);

            // Dictionary.Add throws on an existing key, so each band number and curve pair may be
            // added only once between clears.
            BandNumberAndCurve bandNumberAndCurve = new BandNumberAndCurve(bandMetadata.BandNumber, curve);
            // Stored in pixels: height level 3 with a 12-pixel symbol stores 36.
            this.heightOffsets.Add(bandNumberAndCurve, heightLevel * this.StackManager.HeightOfOneSymbol);
            this.BandToPaintObjects.Add(bandNumberAndCurve, paintObject);
        }
  
        /// <summary>
        /// Update the stacklayers by first clearing it and then redetermine all concurrent bands
        /// </summary>
        public override void Update(bool updateCompleteStack = true)
        {
            // clear bands inside this layer
            this.StackObjects.Clear();

            // clear additional data for this layer
            this.heightOffsets.Clear();
            // Both maps are cleared before the rebuild so that keys from the previous pass don't
            // collide with the Add calls in AddPaintObject.
            this.BandToPaintObjects.Clear();

            // get bands
            IEnumerable<StackBand> bands = this.GetBands.GetBands();

            // add bands to this layer
            foreach (StackBand band in bands)
            {
                // The band's result center becomes the stack object's X, which StackObject
                // compares when ordering.
                BandTriangleStackObject stackObject = new BandTriangleStackObject(band.BandInformation.Result.Center, this, band);
                this.AddStackObject(stackObject);
            }

            // The base update runs after the new stack objects are added, so it works on the
            // current set of bands.
            base.Update(updateCompleteStack);
        }

        /// <summary>
        /// Returns the stored pixel offset, or 0 for an unplaced band, which leaves the caller's
        /// coordinate unchanged.
        /// </summary>
        public int GetHeightOffset(int bandNumber, SpectrumSlaveCurve curve)
        {
            // A newly built key finds the stored entry because Tuple compares and hashes its items
            // by value.
            BandNumberAndCurve bandNumberAndCurve = new BandNumberAndCurve(bandNumber, curve);
            int result;
            if (this.heightOffsets.TryGetValue(bandNumberAndCurve, out result))
            {
                return result;
            }
            else
            {
                return 0;
            }
        }


        /// <summary>
        /// Builds a square hit area, one symbol wide and high, centered horizontally on the band's
        /// center frequency pixel.
        /// </summary>
        public Rectangle GetMouseRectangleTriangle(int bandNumber, SpectrumSlaveCurve curve, int valuePixelMin, int valuePixelMax)
        {
            BandNumberAndCurve bandNumberAndCurve = new BandNumberAndCurve(bandNumber, curve);

            BandTrianglePaintObject obj;
            if (this.BandToPaintObjects.TryGetValue(bandNumberAndCurve, out obj))
            {
                BandTriangleStackObject stackObject = obj.StackObject as BandTriangleStackObject;
                // With the tick axis on the other side, triangles stack downward from
                // valuePixelMax: level 0 starts at valuePixelMax, and level 1 starts one symbol
                // lower.
                if (this.StackManager.PaintMetadata.TickaxisOnOtherSide)
                {
                    return new Rectangle(stackObject.StackBand.CenterFreqPixel - this.StackManager.HeightOfOneSymbol / 2,
                                                                    valuePixelMax + this.StackManager.HeightOfOneSymbol * (obj.HeightLevel),
                                                                    this.StackManager.HeightOfOneSymbol,
                                                                    this.StackManager.HeightOfOneSymbol);
                }
                else
                {
                    // Otherwise they stack upward from valuePixelMin, and the +1 puts the top edge
                    // a full symbol above the level's base. For example, valuePixelMin 200, a
                    // 10-pixel symbol and level 1 give a top of 180.
                    return new Rectangle(stackObject.StackBand.CenterFreqPixel - this.StackManager.HeightOfOneSymbol / 2,
                                                                    valuePixelMin - (obj.HeightLevel + 1) * this.StackManager.HeightOfOneSymbol,
                                                                    this.StackManager.HeightOfOneSymbol,
                                                                    this.StackManager.HeightOfOneSymbol);
                }
            }
            else
            {
                // A band with no paint object has no hit area.
                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Moves only pBottom up by the band's stacked offset, and pTop is left as passed.
        /// </summary>
        public void GetLineBandsPoints(int bandNumber, SpectrumSlaveCurve curve, ref Point pBottom, ref Point pTop)
        {
            // With the tick axis on the other side, both points stay unchanged.
            if (this.StackManager.PaintMetadata.TickaxisOnOtherSide)
                return;

            pBottom.Y -= GetHeightOffset(bandNumber, curve);
        }

        public override void ResetPaintData()
        {
            base.ResetPaintData();

            // These maps hold layer-specific data that the base reset doesn't know about, so they
            // are cleared here as well.
            this.heightOffsets.Clear();
            this.BandToPaintObjects.Clear();

        }

        /// <summary>
        /// Tuple, to be used as Dictionary key. Allows NULL
        /// </summary>
        public class BandNumberAndCurve : Tuple<int, SpectrumSlaveCurve>
        {
            /// <summary>
            /// Deriving from Tuple gives value equality and hashing over the band number and curve,
            /// and both dictionaries rely on that.
            /// </summary>
            public BandNumberAndCurve(int bandNumber, SpectrumSlaveCurve curve) : base(bandNumber, curve)
            {
            }
        }
    }
}
