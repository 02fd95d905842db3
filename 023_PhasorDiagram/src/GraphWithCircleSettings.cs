/*
 * Circle and spoke counts read by GraphWithCircle.DrawCoordinateSystem.
 */
namespace PhasorDiagram
{
    class GraphWithCircleSettings : GraphSettings
    {
        private int nrCircles;
        private int nrRadialLines;

        public int NrCircles
        {
            get
            {
                return nrCircles;
            }
            set
            {
                nrCircles = value;
            }
        }

        public int NrRadialLines
        {
            get
            {
                return nrRadialLines;
            }
            // Rounds down to a multiple of four so every quarter turn falls on a spoke: 14 becomes
            // 12, and 3 becomes 0, which draws no spokes or labels.
            set
            {
                // number must be divisible by 4
                nrRadialLines = value / 4 * 4;
            }
        }

        public GraphWithCircleSettings()
        {
        }
    }

}
