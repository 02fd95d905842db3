/*
 * Names the cursor shapes: rectangle, up or down triangle, bitmap or line style.
 */
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using qualelia.Client.View;
using cytaRio.Shared;

namespace qualelia.View.Orbit.Settings
{
    #region CursorDrawingType
    internal enum CursorDrawingType
    {
        Rectangle,
        TriangleUp,
        TriangleDown,
        Bitmap,
        LineStyle
    }
    #endregion
}
