/*
 * Pairs a minimum and maximum value with the ScaleDouble instance that is meant to receive them,
 * with no behaviour of its own.
 */
namespace qualelia.View.Orbit
{
    internal class AutoScaleOrbitBaseAxis
    {
        internal double ValueMin;
        internal double ValueMax;
        internal ScaleDouble BaseScaleToUpdate;
        internal AutoScaleOrbitBaseAxis(double valueMin, double valueMax, ScaleDouble sc)
        {
            ValueMin = valueMin;
            ValueMax = valueMax;
            BaseScaleToUpdate = sc;
        }
    }
}
