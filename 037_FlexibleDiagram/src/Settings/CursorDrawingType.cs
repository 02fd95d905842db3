/*
 * Declares the cursor drawing choices, numbered 0 to 4 in listed order.
 */
namespace FlexibleDiagram.Settings
{
	internal enum CursorDrawingType { Rectangle, TriangleUp, TriangleDown, Bitmap, LineStyle };
}
