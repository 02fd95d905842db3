/*
 * Declares the marker list placements and a left or right side.
 */
using qualelia.Utility;

namespace qualelia.View.FFT
{
    public enum MarkerListType
    {
        Below,
        Above,
        SideBelow,
        SideAbove,
    }

    public enum Side { Left, Right }
}
