/*
 * Gradient start side: from left, right, top or bottom, or outwards.
 */
using qualelia.Client.View.Plr.ViewObjects.Shared;

namespace qualelia.Client.View.Plr.ViewObjects.Shape
{
    public enum FillGradeDirection
    {
        FromLeft,
        FromRight,
        FromTop,
        FromBottom,
        Outwards
    }
}
