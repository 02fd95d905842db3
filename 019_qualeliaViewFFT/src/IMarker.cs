/*
 * Declares the contract for a drawn marker line: color, two points, a hit test for a point on the
 * line, Guid identity, harmonic multiplier and offset factor.
 */
using System;
using System.Drawing;

namespace qualelia.View.FFT
{
    public interface IMarker
    {
        Color GetColor();
        Point GetP1();
        Point GetP2();
        bool PointOnMarkerLine(Point point);
        Guid GetGuid();
        double GetHarmonicMultiplier();
        double GetOffsetFactor();
    }
}
