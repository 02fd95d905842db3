/*
 * Power diagram settings: one circle and four spokes, so only the 0, 90, 180 and 270 degree axes
 * are drawn, plus the GraphType shown.
 */
namespace PhasorDiagram
{
    class GraphPowerSettings : GraphWithCircleSettings
    {
        protected GraphType graphType;

        public GraphPowerSettings()
        {
            NrCircles = 1;
            NrRadialLines = 4;
        }

        public GraphType GraphType
        {
            get
            {
                return graphType;
            }
            set
            {
                graphType = value;
            }

        }
    }

}
