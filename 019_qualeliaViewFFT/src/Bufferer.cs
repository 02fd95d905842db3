using System;
using cytaRio.Shared.Inspectra;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Reusable array struct. Contains an extra id field.
    /// </summary>
    public struct ReusableArray
    {
        /// <summary>
        /// Array, values considered == id are considered not-used.
        /// </summary>
        public int[] Array;

        /// <summary>
        /// Id of the data currently stored in the array.
        /// </summary>
        public int ArrayId;

        /// <summary>
        /// The array starts zeroed; id tells which data it currently holds.
        /// </summary>
        public ReusableArray(int id, int size)
        {
            this.Array = new int[size];
            ArrayId = id;
        }
    }

    /// <summary>
    /// Spectrum scaling.
    /// </summary>
    public struct PixelInfo
    {
        ScaleDouble baseScale;
        int nrPixels;
        ScaleDouble valueScale;

        /// <summary>
        /// Real time-scaling / spectral line/band scaling.
        /// </summary>
        public ScaleDouble Scale { get { return baseScale; } set { baseScale = value; } }
        /// <summary>
        /// Value-scaling (sinx scaling).
        /// </summary>
        public ScaleDouble ValueScale { get { return valueScale; } set { valueScale = value; } }
        /// <summary>
        /// Number of pixels to render on (i.e. width of graphing).
        /// </summary>
        public int NrPixels { get { return nrPixels; } set { nrPixels = value; } }
        /// <summary>
        /// Minimum of the time-scale.
        /// Shortcut for Scale.Min.
        /// </summary>
        public double Min { get { return baseScale.Min; } }
        /// <summary>
        /// Maximum of the time-scale.
        /// Shortcut for Scale.Max.
        /// </summary>
        public double Max { get { return baseScale.Max; } }

        /// <summary>
        /// Minimum of the value-scale.
        /// Shortcut for ValueScale.Min.
        /// </summary>
        public double ValueMin { get { return valueScale.Min; } }
        /// <summary>
        /// Maximum of the value-scale.
        /// Shortcut for ValueScale.Max.
        /// </summary>
        public double ValueMax { get { return valueScale.Max; } }

        /// <summary>
        /// Clears the scales and the number of pixels.
        /// </summary>
        public void Clear()
        {
            // Only the base scale and pixel count are cleared; ValueScale keeps its value.
            Scale = null;
            nrPixels = 0;
        }
    }
}
