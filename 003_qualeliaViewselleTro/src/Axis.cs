using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// Abstract base class for axis, contains a scale, a layout and a control
	/// </summary>
	internal abstract class Axis : IDisposable
	{
        /// <summary>
        /// List of scales used for zoom out
        /// </summary>
		protected System.Collections.Generic.List<AxisScale> zoomStack = new System.Collections.Generic.List<AxisScale>();

        /// <summary>
        /// Constructor
        /// </summary>
        protected Axis()
        {
        }

        /// <summary>
        /// Get reference to unzoomed scale
        /// </summary>
        public abstract AxisScale Scale
        {
            get;
        }

        /// <summary>
        /// Get reference to layout.
        /// </summary>
        public abstract AxisLayout Layout
        {
            get;
        }

        /// <summary>
        /// Get reference to control.
        /// </summary>
        public abstract AxisControl Control
        {
            get;
        }

        /// <summary>
        /// Get reference to manager
        /// </summary>
        public abstract ScopeManager ScopeManager
        {
            get;
        }

        /// <summary>
        /// Get if a zoom is active
        /// </summary>
        public bool IsZoomed
        {
			// The unzoomed scale is never kept on the stack; an empty stack means no zoom.
			get { return zoomStack.Count > 0; }
		}

        /// <summary>
        /// Get if the axis allows mouse interaction
        /// </summary>
        public bool AllowMouseEvents
        {
            get
            {
                if (!ScopeManager.View.AllowInteraction)
                    return false;
                // A value axis takes the mouse only when zoomed or not auto-scaled. A time base
                // axis always takes the mouse, since it can be panned.
                if (this is AxisValue)
                    return IsZoomed || (this as AxisValue).Mode == AxisValueMode.Manual || (this as AxisValue).Mode == AxisValueMode.DynAutoInc;
                else
                    return (this as AxisBase).Mode == AxisBaseMode.Time || IsZoomed || (this as AxisBase).Settings.valueMode == AxisValueMode.Manual || (this as AxisBase).Settings.valueMode == AxisValueMode.DynAutoInc;
            }
        }

		/// <summary>
		/// Gets current scale.
		/// </summary>
		public AxisScale CurrentScale
		{
			get
			{
				if (IsZoomed)
					return zoomStack[zoomStack.Count - 1];
				else
					return Scale;
			}
		}

        /// <summary>
        /// Zoom in on pixel area.(in pixels lengths)
        /// </summary>
        public void Zoom(int pixFrom, int pixTo)
        {
            // The zoom works on a copy, so ZoomUndo can return to the previous scale just by
            // popping it.
            AxisScale newScale = (AxisScale)CurrentScale.Clone();
            newScale.Zoom(pixFrom, pixTo);
            zoomStack.Add(newScale);
        }

        /// <summary>
        /// Zoom out one level
        /// </summary>
		public void ZoomUndo()
		{
			if (IsZoomed)
				zoomStack.RemoveAt(zoomStack.Count - 1);
		}

        /// <summary>
        /// Zoom to normal
        /// </summary>
		public void ZoomClear()
		{
			if (IsZoomed)
				zoomStack.Clear();
		}

		/// <summary>
		/// Paint gridlines for this axis
		/// </summary>
		public void PaintGridLines(Graphics gfx)
		{
			ScaleTick[] ticks = Layout.Ticks;
			if (ticks == null || ticks.Length == 0)
				return;
			Pen gridPen = ScopeManager.Res.gridPen;
			if (Layout.Align == Alignment.Horizontal)
			{
				// Only ticks inside the clip region are drawn, which keeps partial repaints cheap.
				foreach (ScaleTick tick in ticks)
					if (gfx.ClipBounds.Left <= tick.pos && tick.pos < gfx.ClipBounds.Right)
						gfx.DrawLine(gridPen, tick.pos,
							ScopeManager.Chart.ClientRectangle.Top, tick.pos,
							ScopeManager.Chart.ClientRectangle.Bottom);
			}
			else
				foreach (ScaleTick tick in ticks)
					if (gfx.ClipBounds.Top <= tick.pos && tick.pos < gfx.ClipBounds.Bottom)
						gfx.DrawLine(gridPen, ScopeManager.Chart.ClientRectangle.Left, tick.pos,
							ScopeManager.Chart.ClientRectangle.Right, tick.pos);
		}

        /// <summary>
        /// Implementation of dispose pattern
        /// </summary>
        public abstract void Dispose();

        /// <summary>
        /// Check if this axis is auto-scaleable at the moment
        /// </summary>
        public abstract bool IsAutoScaleable();

        /// <summary>
        /// Try to auto-scale the visible contents
        /// </summary>
        public abstract bool AutoScale();
	}
}
