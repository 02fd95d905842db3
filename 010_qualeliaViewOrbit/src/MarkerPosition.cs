/*
 * Base for a marker's position: subclasses supply copying, value comparison, drag updates and move
 * cursors, while the tooltip cursor depends only on which marker the dragging type refers to.
 */
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.Orbit
{
	internal abstract class MarkerPosition
	{
		public abstract MarkerPosition Clone();

		public abstract bool EqualsNotOverride(MarkerPosition other);

		public abstract void UpdateDuringDragging(ScaleDouble xScale, ScaleDouble yScale, Point p, MarkerDraggingType draggingType);

		public abstract Cursor GetMoveCursor(MarkerDraggingType mdt, bool bHor);

		public Cursor GetTooltipCursor(MarkerDraggingType mdt)
		{
			if (MarkerManager.GetMarkerNr(mdt) == 0)
			{
				return ResourceManager.CursorX1;
			}
			return ResourceManager.CursorX2;
		}
	}
}
