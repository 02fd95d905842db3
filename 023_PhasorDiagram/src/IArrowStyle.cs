/*
 * Interface for the line dash style, fill flag and per-input colour used to draw an arrow.
 */
using cytaRio.Shared.PQU;
using System.Drawing.Drawing2D;

namespace PhasorDiagram
{
    public interface IArrowStyle
    {
        DashStyle LineDashStyle { get; }
        bool ArrowFill { get; }
        System.Drawing.Color GetArrowColor(PQUInput input);
    }
}
