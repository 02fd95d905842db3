using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using qualelia.View.Utility;
using XH = qualelia.View.Utility.XmlHelper;

namespace qualelia.View.GraphMan
{
	/// <summary>
	/// Base of the X and Y axes: a stack of scales (index 0 the unzoomed one, the last the zoomed one
	/// shown), a layout that draws the ticks, the gain/offset mapping values to pixels and the control
	/// that shows the axis.
	/// </summary>
	public abstract class Axis
	{
		protected List<Scale> scaleStack = new List<Scale>(4);
		protected internal AxisLayout layout;
		protected AxisControl control;
		protected Rectangle rectAll;
		protected bool bReverse;
		protected double scaleGain = 1.0;
		protected double scaleOffset;
		private ScientificMode displayMode;

		protected Axis(Scale scale)
		{
			if (scale != null)
				scaleStack.Add(scale);
		}

		public abstract GraphManager Manager { get; }
		public abstract AxisType AxisType { get; }

		public GdiResources gdi { get { return Manager != null ? Manager.Gdi : null; } }

		/// <summary>The scale in use: the top of the zoom stack.</summary>
		public Scale ZoomedScale { get { return scaleStack.Count > 0 ? scaleStack[scaleStack.Count - 1] : null; } }

		/// <summary>
		/// Reading gives a copy of the zoomed scale (Scale.Zoom changes the scale it is called on);
		/// setting pushes the scale as a new zoom level.
		/// </summary>
		public Scale Zoomed
		{
			get { return ZoomedScale != null ? ZoomedScale.Clone() : null; }
			set
			{
				if (value == null) return;
				scaleStack.Add(value);
				OnChange();
			}
		}

		/// <summary>The scale without zoom; setting it drops every zoom level.</summary>
		public Scale Unzoomed
		{
			get { return scaleStack.Count > 0 ? scaleStack[0] : null; }
			set
			{
				if (value == null) return;
				scaleStack.Clear();
				scaleStack.Add(value);
				OnChange();
			}
		}

		/// <summary>Number of zoom levels above the unzoomed scale; setting it zooms out to that level.</summary>
		public int ZoomLevel
		{
			get { return Math.Max(0, scaleStack.Count - 1); }
			set
			{
				int count = Math.Max(1, value + 1);
				if (scaleStack.Count <= count) return;
				scaleStack.RemoveRange(count, scaleStack.Count - count);
				OnChange();
			}
		}

		public double X { get { return ZoomedScale.X; } }
		public double Y { get { return ZoomedScale.Y; } }

		public int PixelRange { get { return layout != null ? layout.pixelRange : 0; } }
		public bool Reverse { get { return bReverse; } }

		public Rectangle RectAll
		{
			get { return rectAll; }
			set { rectAll = value; }
		}

		public virtual ScientificMode DisplayMode
		{
			get { return displayMode; }
			set { displayMode = value; }
		}

		public virtual string GetUnit() { return null; }
		public virtual Type GetPropertiesControlType() { return null; }
		public virtual void GetAllChannels(List<string> channels) { }
		public virtual ZoomPosition GetZoomPosition() { return ZoomPosition.Center; }
		public virtual bool IsCreateControlAllowed() { return true; }

		/// <summary>A value axis holding only digital channels keeps its fixed 0..1 range.</summary>
		public bool AllowScaleChanges
		{
			get
			{
				YAxis y = this as YAxis;
				return y == null || y.NrAnalog > 0;
			}
		}

		#region Layout
		public virtual int OnLayout(Graphics g, Rectangle rectOuter, Rectangle rectInner)
		{
			if (layout == null) return 0;
			layout.SetDrawingLimits(rectOuter, rectInner);
			int size = layout.OnLayout(g, ZoomedScale);
			UpdateScalingFactors();
			return size;
		}

		/// <summary>Places the control of the axis on the rectangle the layout gave it.</summary>
		public virtual void OnEndLayout()
		{
			CreateControl();
			if (control != null && control.Bounds != rectAll)
				control.Bounds = rectAll;
			UpdateScalingFactors();
		}

		/// <summary>Creates the axis control on the manager when allowed, removes it otherwise.</summary>
		protected void CreateControl()
		{
			GraphManager manager = Manager;
			if (manager == null) return;
			if (IsCreateControlAllowed())
			{
				if (control == null)
				{
					control = new AxisControl(this);
					manager.Controls.Add(control);
				}
				control.Bounds = rectAll;
			}
			else if (control != null)
			{
				manager.Controls.Remove(control);
				control.Dispose();
				control = null;
			}
		}

		public virtual void OnChange()
		{
			UpdateScalingFactors();
			if (control != null) control.Invalidate();
		}

		public virtual void OnRemove()
		{
			if (control != null)
			{
				if (control.Parent != null) control.Parent.Controls.Remove(control);
				control.Dispose();
				control = null;
			}
			layout = null;
		}

		public virtual void Print(Graphics printGfx)
		{
			if (control != null)
				control.PaintAxis(printGfx, control.Bounds);
		}
		#endregion

		#region Scaling
		/// <summary>Maps the zoomed scale linearly on the pixel range; reversed axes run from the far end.</summary>
		protected virtual void UpdateScalingFactors()
		{
			Scale scale = ZoomedScale;
			if (scale == null || PixelRange == 0 || scale.Y == scale.X) return;
			double f = PixelRange / (scale.Y - scale.X);
			if (bReverse)
			{
				scaleGain = -f;
				scaleOffset = scale.Y * f;
			}
			else
			{
				scaleGain = f;
				scaleOffset = -scale.X * f;
			}
		}

		/// <summary>Recomputes the mapping after a layout gave the axis its pixel range (the X axis' own OnLayout leaves it).</summary>
		internal void RefreshScalingFactors()
		{
			UpdateScalingFactors();
		}

		public virtual void GetScalingFactors(out double gain, out double offset)
		{
			gain = scaleGain;
			offset = scaleOffset;
		}

		public virtual double ScaleToPixel(double val)
		{
			return val * scaleGain + scaleOffset;
		}

		public virtual double PixelToScale(double val)
		{
			return (val - scaleOffset) / scaleGain;
		}
		#endregion

		#region Zoom
		public virtual void AutoScale()
		{
			ZoomLevel = 0;
		}

		/// <summary>Mouse wheel zoom: each notch widens (back) or narrows (forward) the range; one zoom level holds all wheel steps.</summary>
		public virtual Scale Zoom(int mouseWheel)
		{
			if (ZoomedScale == null) return null;
			Scale scale = ZoomedScale.Clone();
			scale.Zoom(-mouseWheel / (double)SystemInformation.MouseWheelScrollDelta, GetZoomPosition());
			if (ZoomLevel == 0)
				scaleStack.Add(scale);
			else
				scaleStack[scaleStack.Count - 1] = scale;
			OnChange();
			return ZoomedScale;
		}

		/// <summary>Zooms to the part xFrom..xTo (fractions of the current range).</summary>
		public virtual void ZoomIn(double xFrom, double xTo)
		{
			if (ZoomedScale == null || xTo <= xFrom) return;
			Zoomed = Zoomed.Zoom(xFrom, xTo);
		}

		public virtual void ZoomOut()
		{
			ZoomLevel = ZoomLevel - 1;
		}

		public virtual void ZoomOutAll()
		{
			ZoomLevel = 0;
		}

		public bool IsZoomed { get { return ZoomLevel > 0; } }
		#endregion

		#region XML
		protected virtual void InternalSaveToXml(XmlTextWriter xmlOut) { }
		protected virtual void InternalLoadFromXml(XmlNode axisNode, int version) { }

		/// <summary>Writes the unzoomed scale (first: it may put an attribute on the open element), the type and the axis' own settings.</summary>
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			if (Unzoomed != null) Unzoomed.SaveToXml(xmlOut);
			XH.AddElement(xmlOut, "Type", (int)AxisType);
			InternalSaveToXml(xmlOut);
		}

		/// <summary>
		/// Creates the axis saved under axisNode (a Y or colour axis of graph, or the X axis of
		/// manager when graph is null) and loads its settings.
		/// </summary>
		public static Axis LoadFromXml(XmlNode axisNode, GraphManager manager, Graph graph, int version)
		{
			if (axisNode == null) return null;
			int type = XH.LoadElementInt(axisNode, "Type", graph == null ? (int)AxisType.Time : (int)AxisType.Y);
			Axis axis = manager.LoadCustomAxis(axisNode, type, graph, version);
			if (axis == null)
			{
				switch ((AxisType)type)
				{
					case AxisType.Y:
						if (graph is Graph2D && graph.yAxises.Count > 0)
						{
							axis = graph.yAxises[0];
							axis.scaleStack.Clear();
							axis.scaleStack.Add(ScaleDouble.LoadFromXml(axisNode));
						}
						else
							axis = new YAxis(graph, ScaleDouble.LoadFromXml(axisNode));
						break;
					case AxisType.Color:
						Graph2D graph2D = graph as Graph2D;
						if (graph2D == null) return null;
						axis = graph2D.ColorAxis;
						axis.scaleStack.Clear();
						axis.scaleStack.Add(ScaleDouble.LoadFromXml(axisNode));
						break;
					case AxisType.Time:
						// The PLR axes save as time axes; they are made from the PLR preferences.
						if (manager.PlrMode && graph == null)
							axis = manager.CreateDefaultXAxis(GraphType.YT);
						else
							axis = new TimeAxis(manager, ScaleTime.LoadFromXml(axisNode, manager));
						break;
					case AxisType.TimeLimited:
						axis = new TimeAxis(manager, LimitedScaleTime.LoadFromXml(axisNode, manager));
						break;
					case AxisType.FixedTime:
						axis = new FixedTimeAxis(manager, ScaleTime.LoadFromXml(axisNode, manager));
						break;
					case AxisType.HdLength:
						HdGraphManager hdManager = manager as HdGraphManager;
						if (hdManager == null) return null;
						axis = new HdLengthAxis(hdManager, HdLengthScale.LoadFromXml(axisNode));
						break;
					case AxisType.Gocator:
						axis = new GocatorXAxis(manager);
						break;
					default:
						return null;
				}
			}
			axis.InternalLoadFromXml(axisNode, version);
			return axis;
		}
		#endregion
	}
}
