/*
 * Base for horizontal or vertical x axes shared by all graphs of a GraphManager. Layout direction
 * sets how the axis lays out and whether it is reversed. One AxisControl is kept per graph that
 * shows an x axis, reused by index and trimmed when no longer needed. Subclasses supply the
 * pixel/timestamp mapping and UpdateScalingFactors. OnChange relayouts, recomputes the scaling,
 * refreshes every graph and the controls, and then notifies the manager. UpdateDynamicScales is
 * rate limited through prevScaleRef.
 */
using qualelia.View;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace qualelia.View.GraphMan
{
	public abstract class XAxis : Axis
	{
		private GraphManager _manager;
		public List<Graph> graphs;
		[NonSerialized]
		internal List<AxisControl> controls; // copy of list of AxisControls that have been added to the GraphManager child controls

		/// <summary>
		/// Time reference of the last dynamic scale update, used by the 0.25 s throttle in
		/// UpdateDynamicScales.
		/// </summary>
		private long prevScaleRef = 0;


		/// <summary>
		/// Copy of the construction scale, kept separate from the zoom stack so RestoreManualScale
		/// can return to it.
		/// </summary>
		protected Scale manualScale;

		public abstract long XTicks { get; }
		public abstract long YTicks { get; }
		public abstract double TimestampToPixel(long val);
		public abstract long PixelToTimestamp(double val);
		public abstract void PixelToScalePosition(int pixel, out long timestamp, out double scalePos);
		public abstract double TimestampToScalePosition(long timestamp);

		/// <summary>
		/// With this constructor, Manager is null until SetManager is called.
		/// </summary>
		public XAxis(Scale scale)
			: this(null, scale)
		{
			controls = new List<AxisControl>();

			if (scale != null)
				manualScale = scale.Clone();
		}

		public XAxis(GraphManager manager, Scale scale)
			: base(scale)
		{
			_manager = manager;
			graphs = new List<Graph>(4);
			controls = new List<AxisControl>();

			if (scale != null)
				manualScale = scale.Clone();
		}

		public override GraphManager Manager
		{
			get { return _manager; }
		}

		public virtual void SetManager(GraphManager manager)
		{
			_manager = manager;
		}

		//Axes belonging to graphs of a GraphManager have the same pixelRange and are attached to the same RectangleF
		// Their offsets will differ however
		public override int OnLayout(Graphics g, Rectangle rectOuter, Rectangle rectInner)
		{
			// Left-to-right and top-to-bottom layouts are reversed. The horizontal layouts use an
			// inline layout with flags (false, true) and the vertical ones use (true, false).
			LayoutType layout = Manager.LayoutType;
			switch (layout)
			{
				case LayoutType.LeftToRight:
					this.layout = new AxisLayoutInLine(this, false, true);
					bReverse = true;
					break;
				case LayoutType.RightToLeft:
					this.layout = new AxisLayoutInLine(this, false, true);
					bReverse = false;
					break;
				case LayoutType.TopToBottom:
					this.layout = new AxisLayoutInLine(this, true, false);
					bReverse = true;
					break;
				case LayoutType.BottomToTop:
					this.layout = new AxisLayoutInLine(this, true, false);
					bReverse = false;
					break;
			}

			this.layout.SetDrawingLimits(rectOuter, rectInner);

			int size = this.layout.OnLayout(g, ZoomedScale);

			Manager.SuspendLayout();

			int index = 0; // index of next AxisControl to use
			bool bResized = false;

			// Controls are matched to graphs by position, and only graphs with ShowXAxis use one.
			// Any bounds change marks a resize, which then makes every graph refresh its HD
			// channels.
			foreach (Graph gr in graphs) // create AxisControls if needed
			{
				gr.UpdateTransform();
				if (gr.ShowXAxis)
				{
					AxisControl control = null;
					if (index < controls.Count)
						control = controls[index];
					else
					{
						control = new AxisControl(this);
						Manager.Controls.Add(control);
						controls.Add(control);
					}
					if (control.Bounds != gr.rectXAxis)
					{
						bResized = true;
						control.Bounds = gr.rectXAxis;
					}
					index++;
				}
			}

			if (bResized)
			{
				foreach (Graph gr in graphs)
				{
					gr.UpdateHdChannels();
				}
			}

			while (controls.Count > index) // delete unneeded AxisControls
			{
				System.Windows.Forms.Control control = controls[controls.Count - 1];
				Manager.Controls.Remove(control);
				control.Dispose();
				controls.RemoveAt(controls.Count - 1);
			}

			if (this is IZoomButtonAxis)
			{
				if (controls.Count > 0)
					Manager.LayoutXAxisZoomButtons(controls[0].Bounds);
			}


			Manager.ResumeLayout(false);

			return size;
		}

		public void AddGraph(int pos, Graph graph)
		{
			// A negative or out-of-range position, such as -1 from SetScrollingMode, appends the
			// graph.
			if (pos >= 0 && pos < graphs.Count)
				graphs.Insert(pos, graph);
			else
				graphs.Add(graph);

			graph.xAxis = this;
		}

		public void RemoveGraph(Graph graph)
		{
			graph.xAxis = null;
			graphs.Remove(graph);
			// Removing the last graph removes the axis itself, which detaches it from the manager.
			if (graphs.Count == 0)
				OnRemove();
		}

		protected Graph GetXAxisGraph()
		{
			foreach (Graph g in graphs)
			{
				if (g.ShowXAxis)
					return g;
			}
			return null;
		}

		//Functions supporting HD-mode
		public virtual void AdvanceTime(long timeRef)
		{
		}

		protected void UpdateDynamicScales(long timeRef, bool force = false, bool updateManualScales = true)
		{
			//this change generates a recalculation of graph transform using RelayoutNeeded
			if (Math.Abs(timeRef - prevScaleRef) > 2500000 || force) //only update around every 0.25s
			{
				foreach (Graph g in graphs)
				{
					if (g.Visible)
					{
						Manager.RelayoutNeeded |= g.UpdateDynamicScales(timeRef, updateManualScales);
					}
				}
				prevScaleRef = timeRef;
			}
		}

		protected void UpdateManualScales(long timeRef)
		{
			//this change generates a recalculation of graph transform using RelayoutNeeded
			foreach (Graph g in graphs)
			{
				if (g.Visible)
				{
					Manager.RelayoutNeeded |= g.UpdateManualScales(timeRef);
				}
			}
		}

		protected bool CheckIfAutoscaleRequired()
		{
			foreach (Graph g in graphs)
				foreach (YAxis y in g.yAxises)
					foreach (ChannelRef c in y.channelRefs)
						if (c.RequiresAutoscale)
							return true;
			return false;
		}

		public override void OnChange()
		{
			//this is necessary to get this function handle resizing controls
			if (layout != null)
			{
				Graphics g = Manager.CreateGraphics();
				layout.OnLayout(g, ZoomedScale);
				g.Dispose();
			}

			(Manager as HdGraphManager)?.UpdateHdChannels();

			// Scaling factors are recomputed after the layout, because they read PixelRange and
			// graph rectangles.
			UpdateScalingFactors();
			foreach (Graph g in graphs)
			{
				g.UpdateTransform();
				g.UpdateContent();
			}
			foreach (AxisControl control in controls)
				control.Invalidate();
			Manager.RefreshMarkers();
			Manager.OnChanged();
		}

		public override void OnRemove()
		{
			base.OnRemove();
			if (controls.Count > 0)
			{
				Manager.SuspendLayout();
				foreach (System.Windows.Forms.Control c in controls)
				{
					Manager.Controls.Remove(c);
					c.Dispose();
				}
				controls.Clear();
				Manager.ResumeLayout(false);
			}
			// After this, Manager returns null, so the axis cannot be used again without
			// SetManager.
			Manager.XAxis = null;
			_manager = null;
		}

		public virtual qualelia.Client.Data.TimeRange Range
		{
			get { return new qualelia.Client.Data.TimeRange((long)ZoomedScale.X, (long)ZoomedScale.Y); }
		}

		public virtual double ValueRange
		{
			get { return ZoomedScale.Y - ZoomedScale.X; }
		}

		public virtual long LastPosition
		{
			get { return (long)ZoomedScale.Y; }
		}

		public override void AutoScale()
		{
			ZoomLevel = 0;
		}

		public virtual XAxis Clone()
		{
			return null;
		}

		public virtual void Pan(bool bLeftOrTop, bool bLargeStep)
		{
			int delta;
			// A large step moves half the pixel range; a small step moves 10 px. It uses
			// layout.pixelRange, so OnLayout must have run.
			if (bLargeStep)
				delta = (bLeftOrTop) ? (int)(-PixelRange * 0.5) : (int)(PixelRange * 0.5);
			else //small step
				delta = (bLeftOrTop) ? -10 : 10;
			if (ZoomedScale.Drag(delta, layout.pixelRange))
				OnChange();
		}

		public Scale ManualScale
		{
			get
			{
				if (manualScale != null)
					return manualScale;
				else
					return Zoomed;
			}
		}

		public virtual void RestoreManualScale()
		{
			if (manualScale == null)
				return;
			// A clone is pushed so zooming the new level leaves the stored manual scale unchanged.
			scaleStack.Add(manualScale.Clone());
			OnChange();
		}

		public virtual bool IsManualScaled
		{
			get
			{
				return manualScale != null && ZoomedScale.IsEqualRange(manualScale) == false;
			}
		}

		public override void Print(Graphics printGfx)
		{
			foreach (AxisControl ctrl in controls)
				ctrl.PaintAxis(printGfx, ctrl.Bounds);
		}

	}
}
