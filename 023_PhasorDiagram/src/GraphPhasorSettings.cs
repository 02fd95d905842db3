/*
 * Phasor defaults: four circles and twelve spokes, one every 30 degrees.
 */
namespace PhasorDiagram
{
    class GraphPhasorSettings : GraphWithCircleSettings
    {
        public GraphPhasorSettings()
        {
            NrCircles = 4;
            NrRadialLines = 12;
        }
    }

}
