using System;

namespace qualelia.View.FFT
{
    public class LegendEntry
    {
        /// <summary>
        /// The colour is stored as an enumerated index, not as a colour value.
        /// </summary>
        public int iColorAxis;     // one consistent color for the entire axis Note: this is the enumerated color
        public int iColorCurve;    // individual color for the curve Note: this is the enumerated color
        public LegendArrow arrow;  // arrow style on the horizontal line segment
        public LegendNode node;    // node style at the end of the horizontal line segment
        public float buffer;      // the amount of space reserved around a legend entry
        public String text;       // text associated with curve 
        public Boolean active;     // should it be drawn at all
        public Boolean hidden;     // should it be drawn at all

        public Boolean inspectra;  // indicates if it does execute callback for inspectra or not
        public cytaRio.Shared.ProfileBaseType inspectraProfileType; // inspectra type

        public Guid CurveGuid;

    }
}
