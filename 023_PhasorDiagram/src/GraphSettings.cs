/*
 * Empty settings base; the symmetry manager uses it as is.
 */
namespace PhasorDiagram
{
    class GraphSettings
    {
        public GraphSettings()
        {
        }
    }
}
