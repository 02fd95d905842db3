using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using qualelia.View.Utility;
using XH = qualelia.View.Utility.XmlHelper;

namespace qualelia.View.GraphMan
{
	/// <summary>
	/// One graph of a GraphManager: its Y axes (laid out beside the plot), the signal bars, the
	/// content control showing the channels, the legend and the strip of the shared X axis.
	/// Rectangles are in manager coordinates.
	/// </summary>
	public class Graph
	{
		private const int SizeGripHalf = 3;

		public GraphManager manager;
		public XAxis xAxis;
		public List<YAxis> yAxises = new List<YAxis>(2);
		public GraphLegend legend;
		public PrefGraph graphConfig;
		public qualelia.View.Utility.UserStrings.UI.UserString titleString;
		public int forcedHeight;

		public Rectangle rectAll;
		public Rectangle rectInner;
		public Rectangle rectBars;
		public Rectangle rectXAxis;

		protected GraphContent _content;
		private readonly GraphType graphType;
		private bool selected;
		private bool showFrame;
		private bool visible = true;

		public Graph(GraphManager manager, XAxis xAxis, GraphType graphType, int pos)
		{
			this.manager = manager;
			this.graphType = graphType;
			graphConfig = GetPreferences().Clone();
			if (manager != null)
			{
				if (pos >= 0 && pos < manager.Graphs.Count)
					manager.Graphs.Insert(pos, this);
				else
					manager.Graphs.Add(this);
			}
			if (xAxis != null)
				xAxis.AddGraph(pos, this);
		}

		protected virtual PrefGraph GetPreferences()
		{
			if (manager == null) return Preferences.Graph;
			if (manager.ProviderId == -2) return manager.PlrMode ? Preferences.PlrHdGraph : Preferences.HdGraph;
			return manager.PlrMode ? Preferences.PlrGraph : Preferences.Graph;
		}

		#region Properties
		public GraphContent content { get { return _content; } }
		public GdiResources gdi { get { return manager != null ? manager.Gdi : null; } }
		public GraphType GraphType { get { return graphType; } }

		public PrefGraph GraphConfig
		{
			get { return graphConfig; }
			set { graphConfig = value.Clone(); UpdateContent(-1); }
		}

		/// <summary>Position of the graph in its manager.</summary>
		public int Nr { get { return manager != null ? manager.Graphs.IndexOf(this) : -1; } }

		public bool Visible
		{
			get { return visible; }
			set { visible = value; if (_content != null) _content.Visible = value; }
		}

		public bool Selected
		{
			get { return selected; }
			set { if (selected != value) { selected = value; UpdateContent(-1); } }
		}

		/// <summary>Frame drawn round the plot, e.g. while channels are dragged over the graph.</summary>
		public bool ShowFrame
		{
			get { return showFrame; }
			set { if (showFrame != value) { showFrame = value; UpdateContent(-1); } }
		}

		public bool ShowXAxis { get; set; }

		/// <summary>Puts the signal bars outside the value axes instead of between them and the plot.</summary>
		public bool SwitchValueAxisAndSignalBarsPosition { get; set; }

		/// <summary>The strip along the far edge of the graph that resizes it when dragged.</summary>
		public Rectangle GraphSizeRect
		{
			get
			{
				if (manager.IsLayoutHorizontal)
					return new Rectangle(rectAll.Left, rectAll.Bottom - SizeGripHalf, rectAll.Width, 2 * SizeGripHalf);
				return new Rectangle(rectAll.Right - SizeGripHalf, rectAll.Top, 2 * SizeGripHalf, rectAll.Height);
			}
		}

		public bool IsZoomed
		{
			get
			{
				foreach (YAxis y in yAxises) if (y.ZoomLevel > 0) return true;
				return false;
			}
		}

		public bool IsManualScaled
		{
			get
			{
				foreach (YAxis y in yAxises)
					if (!y.AutoScaled && y.ZoomedScale != null && !y.ZoomedScale.IsEqualRange(y.ManualScale)) return true;
				return false;
			}
		}
		#endregion

		#region Axes and channels
		public void AddYAxis(YAxis axis)
		{
			if (!yAxises.Contains(axis)) yAxises.Add(axis);
			axis.Graph = this;
			if (manager != null) manager.OnChanged(true);
		}

		/// <summary>Removes the axis; the graph goes with its last axis unless bRemoveEmptyGraph is false (an axis replaces it).</summary>
		public void RemoveYAxis(YAxis axis, bool bDisposeChannels, bool bRemoveEmptyGraph = true)
		{
			yAxises.Remove(axis);
			axis.OnRemove(bDisposeChannels);
			if (manager == null) return;
			if (yAxises.Count == 0 && bRemoveEmptyGraph)
				manager.RemoveGraph(this, bDisposeChannels);
			else
				manager.OnChanged(true);
		}

		public void GetAllChannelRefs(List<ChannelRef> channels)
		{
			foreach (YAxis y in yAxises) channels.AddRange(y.channelRefs);
		}

		public virtual void GetAllChannels(List<string> channels)
		{
			foreach (YAxis y in yAxises) y.GetAllChannels(channels);
		}

		/// <summary>Gives every channel of the graph its own colour in order.</summary>
		public void AutoColorChannels()
		{
			int nrColors = gdi != null ? gdi.penChannel.Length : 16;
			int i = 0;
			foreach (YAxis y in yAxises)
				foreach (ChannelRef c in y.channelRefs)
					c.ColorIndex = i++ % nrColors;
			UpdateContent(-1);
		}

		internal bool ContainsHdChannel(HdChannel channel)
		{
			List<HdChannel> channels = new List<HdChannel>();
			foreach (YAxis y in yAxises)
				foreach (ChannelRef c in y.channelRefs)
				{
					IHdChannelRef hd = c as IHdChannelRef;
					if (hd == null) continue;
					channels.Clear();
					hd.AddChannels(channels, true);
					if (channels.Contains(channel)) return true;
				}
			return false;
		}

		/// <summary>Requests the data of the HD channels (all, or those with the given ids) for the X range shown.</summary>
		public void UpdateHdChannels(List<string> ids = null)
		{
			if (xAxis == null) return;
			foreach (YAxis y in yAxises)
				foreach (ChannelRef c in y.channelRefs)
				{
					IHdChannelRef hd = c as IHdChannelRef;
					if (hd != null && (ids == null || ids.Contains(c.Id)))
						HdChannelRefHelper.UpdateChannelData(hd, xAxis);
				}
		}
		#endregion

		#region Scaling
		public virtual void AutoScale()
		{
			foreach (YAxis y in yAxises)
			{
				y.ZoomOutAll();
				if (y.AutoScaled) y.AutoScale();
			}
		}

		public virtual void ApplyScaleMode()
		{
			foreach (YAxis y in yAxises) y.ApplyScaleMode();
		}

		public void RestoreManualScale()
		{
			foreach (YAxis y in yAxises) y.RestoreManualScale();
		}

		/// <summary>Rescales the Y axes to new data; true when an axis changed its width.</summary>
		public virtual bool UpdateDynamicScales(long timeRef, bool updateManualScales = true)
		{
			bool changed = false;
			foreach (YAxis y in yAxises)
			{
				if (!updateManualScales && !y.AutoScaled) continue;
				if (y.UpdateDynamicScale(timeRef)) changed = true;
			}
			return changed;
		}

		public bool UpdateManualScales(long timeRef)
		{
			bool changed = false;
			foreach (YAxis y in yAxises)
				if (!y.AutoScaled && y.UpdateDynamicScale(timeRef)) changed = true;
			return changed;
		}

		/// <summary>Zooms to rect (manager coordinates): the X axis to its extent along time, the Y axes to the part of the value range it covers.</summary>
		public void ZoomIn(Rectangle rect)
		{
			rect.Intersect(rectInner);
			if (rect.Width <= 0 || rect.Height <= 0) return;
			bool horizontal = manager.IsLayoutHorizontal;
			if (xAxis != null)
			{
				int p1 = horizontal ? rect.Left - rectInner.Left : rect.Top - rectInner.Top;
				int p2 = horizontal ? rect.Right - rectInner.Left : rect.Bottom - rectInner.Top;
				double x = xAxis.ZoomedScale.X, span = xAxis.ZoomedScale.Y - x;
				if (span > 0)
				{
					double f1 = (xAxis.PixelToTimestamp(p1) - x) / span;
					double f2 = (xAxis.PixelToTimestamp(p2) - x) / span;
					xAxis.ZoomIn(Math.Max(0, Math.Min(f1, f2)), Math.Min(1, Math.Max(f1, f2)));
				}
			}
			double from, to;
			if (horizontal)
			{
				from = (rectInner.Bottom - rect.Bottom) / (double)rectInner.Height;
				to = (rectInner.Bottom - rect.Top) / (double)rectInner.Height;
			}
			else
			{
				from = (rect.Left - rectInner.Left) / (double)rectInner.Width;
				to = (rect.Right - rectInner.Left) / (double)rectInner.Width;
			}
			if (from > 0 || to < 1)
				foreach (YAxis y in yAxises) y.ZoomIn(from, to);
		}

		public void ZoomOut()
		{
			foreach (YAxis y in yAxises) y.ZoomOut();
		}

		public void ZoomOutAll()
		{
			foreach (YAxis y in yAxises) y.ZoomOutAll();
		}
		#endregion

		#region Layout
		/// <summary>Lays the Y axes out on rectGraph; returns their total width and widens barsWidth to the signal bars this graph needs.</summary>
		public virtual int OnLayoutPhase1(Graphics gfx, Rectangle rectGraph, Size sizeFont, ref int barsWidth)
		{
			rectAll = rectGraph;
			rectInner = rectGraph;
			int width = 0;
			foreach (YAxis y in yAxises)
				width += y.OnLayout(gfx, rectAll, rectInner);
			int nrDigital = 0;
			foreach (YAxis y in yAxises) nrDigital += y.NrDigital;
			if (nrDigital > 0)
				barsWidth = Math.Max(barsWidth, sizeFont.Height);
			return width;
		}

		/// <summary>With the widest axis width of all graphs known, places axes, signal bars, plot and X axis strip.</summary>
		public virtual void OnLayoutPhase2(Graphics gfx, int axisWidth, Size sizeFont, int barsWidth)
		{
			bool horizontal = manager.IsLayoutHorizontal;
			bool axesAtStart = manager.LayoutType == LayoutType.LeftToRight || manager.LayoutType == LayoutType.TopToBottom;
			int length = horizontal ? rectAll.Width : rectAll.Height;
			int innerLength = Math.Max(0, length - axisWidth - barsWidth);
			int start = horizontal ? rectAll.Left : rectAll.Top;
			int axisStart, barsStart, innerStart;
			bool barsOutside = SwitchValueAxisAndSignalBarsPosition;
			if (axesAtStart)
			{
				innerStart = start + axisWidth + barsWidth;
				barsStart = barsOutside ? start : start + axisWidth;
				axisStart = barsOutside ? start + barsWidth : start;
			}
			else
			{
				innerStart = start;
				barsStart = barsOutside ? start + innerLength + axisWidth : start + innerLength;
				axisStart = barsOutside ? start + innerLength : start + innerLength + barsWidth;
			}
			if (horizontal)
			{
				rectInner = new Rectangle(innerStart, rectAll.Top, innerLength, rectAll.Height);
				rectBars = new Rectangle(barsStart, rectAll.Top, barsWidth, rectAll.Height);
				rectXAxis = new Rectangle(innerStart, rectAll.Bottom, innerLength, sizeFont.Height);
			}
			else
			{
				rectInner = new Rectangle(rectAll.Left, innerStart, rectAll.Width, innerLength);
				rectBars = new Rectangle(rectAll.Left, barsStart, rectAll.Width, barsWidth);
				rectXAxis = new Rectangle(rectAll.Left - sizeFont.Height, innerStart, sizeFont.Height, innerLength);
			}

			// The Y axes sit side by side in the axis column, the first one next to the plot.
			int pos = axesAtStart ? axisStart + axisWidth : axisStart;
			foreach (YAxis y in yAxises)
			{
				Rectangle r = y.RectAll;
				int size = horizontal ? r.Width : r.Height;
				if (!manager.Config.ShowYAxis) size = 0;
				if (axesAtStart) pos -= size;
				if (horizontal)
					y.RectAll = new Rectangle(pos, rectInner.Top, size, rectInner.Height);
				else
					y.RectAll = new Rectangle(rectInner.Left, pos, rectInner.Width, size);
				if (!axesAtStart) pos += size;
			}
		}

		public virtual void OnEndLayout()
		{
			// The manager lays out the X axis just before; its pixel range is new, so its mapping is too.
			if (xAxis != null) xAxis.RefreshScalingFactors();
			CreateContent();
			foreach (YAxis y in yAxises) y.OnEndLayout();
			if (legend == null) legend = new GraphLegend(this);
			LayoutLegend();
		}

		/// <summary>Creates the content control once and places it on the plot rectangle.</summary>
		protected virtual void CreateContent()
		{
			if (_content == null)
			{
				manager.SuspendLayout();
				_content = new GraphContent(this);
				manager.Controls.Add(_content);
				manager.ResumeLayout(false);
			}
			_content.UpdateLayout();
		}

		public void LayoutLegend()
		{
			if (legend == null) return;
			Rectangle rectLegend = new Rectangle(rectInner.Left, rectInner.Top, 0, 0);
			using (Graphics g = manager.CreateGraphics())
				foreach (YAxis y in yAxises)
					y.LayoutLegend(g, false, ref rectLegend);
			legend.PositionLegend(rectLegend.Size);
		}

		/// <summary>Keeps the content control on the plot rectangle after the layout moved it.</summary>
		public void UpdateTransform()
		{
			if (_content != null && _content.Bounds != rectInner)
				_content.UpdateLayout();
		}

		/// <summary>Redraws the channels: all of them (deltaPixels &lt; 0) or the newest deltaPixels after the X axis advanced.</summary>
		public virtual void UpdateContent(int deltaPixels = -1)
		{
			if (_content != null) _content.UpdateContent(deltaPixels);
			if (legend != null) legend.Invalidate(false);
		}

		public virtual void UpdateRange(int pixelBegin, int pixelEnd)
		{
			if (_content != null) _content.InvalidatePixels(pixelBegin, pixelEnd);
		}

		/// <summary>Prints the graph on the page (printGfx in manager coordinates): plot, Y axes and legend.</summary>
		public void Print(Graphics printGfx)
		{
			if (_content != null)
			{
				System.Drawing.Drawing2D.GraphicsState state = printGfx.Save();
				printGfx.TranslateTransform(rectInner.Left, rectInner.Top);
				printGfx.SetClip(new Rectangle(0, 0, rectInner.Width, rectInner.Height));
				_content.PrintContent(printGfx);
				printGfx.Restore(state);
			}
			foreach (YAxis y in yAxises) y.Print(printGfx);
			if (legend != null) legend.Print(printGfx);
		}

		public void UpdateSignalBars()
		{
			if (manager != null && !rectBars.IsEmpty) manager.Invalidate(rectBars);
		}
		#endregion

		#region Remove and copy
		public virtual void OnRemove(bool bDisposeChannels)
		{
			foreach (YAxis y in yAxises.ToArray()) y.OnRemove(bDisposeChannels);
			yAxises.Clear();
			if (xAxis != null) xAxis.RemoveGraph(this);
			if (legend != null) { legend.Dispose(); legend = null; }
			if (_content != null)
			{
				if (_content.Parent != null) _content.Parent.Controls.Remove(_content);
				_content.Dispose();
				_content = null;
			}
		}

		/// <summary>A graph of the same type in newManager showing the same channels.</summary>
		protected virtual Graph CreateCopy(GraphManager newManager, int newPosition)
		{
			Graph newGraph = newManager.CreateGraph(GraphType, newPosition);
			newGraph.GraphConfig = GraphConfig;
			newGraph.titleString = titleString != null ? titleString.Clone() : null;
			newGraph.forcedHeight = forcedHeight;
			foreach (YAxis y in yAxises)
			{
				YAxis newAxis = new YAxis(newGraph, y.Unzoomed.Clone());
				newAxis.Config = y.Config;
				newAxis.AddChannels(y.channelRefs, -1);
				newAxis.ApplyScaleMode();
			}
			return newGraph;
		}
		#endregion

		#region XML
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("Graph");
			InternalSaveToXml(xmlOut);
			xmlOut.WriteEndElement();
		}

		protected virtual void InternalSaveToXml(XmlTextWriter xmlOut)
		{
			XH.AddElement(xmlOut, "Type", (int)graphType);
			XH.AddElement(xmlOut, "ForcedHeight", forcedHeight);
			if (titleString != null) titleString.SaveToXml(xmlOut, "Title");
			XH.AddElement(xmlOut, "Color", graphConfig.Color.ToArgb());
			xmlOut.WriteStartElement("YAxes");
			foreach (YAxis y in yAxises)
			{
				xmlOut.WriteStartElement("YAxis");
				y.SaveToXml(xmlOut);
				xmlOut.WriteEndElement();
			}
			xmlOut.WriteEndElement();
		}

		protected virtual void InternalLoadFromXml(XmlNode graphNode, int version)
		{
			forcedHeight = XH.LoadElementInt(graphNode, "ForcedHeight", forcedHeight);
			if (graphNode["Title"] != null)
			{
				titleString = new qualelia.View.Utility.UserStrings.UI.UserString(string.Empty);
				titleString.LoadFromXml(graphNode["Title"]);
			}
			graphConfig.Color = Color.FromArgb(XH.LoadElementInt(graphNode, "Color", graphConfig.Color.ToArgb()));
			XmlNode axesNode = graphNode["YAxes"];
			if (axesNode != null)
				foreach (XmlNode axisNode in axesNode.ChildNodes)
					Axis.LoadFromXml(axisNode, manager, this, version);
		}

		/// <summary>Creates the graph saved under graphNode in manager (it adds itself) and loads it.</summary>
		public static Graph LoadFromXml(GraphManager manager, XmlNode graphNode, int version)
		{
			GraphType type = (GraphType)XH.LoadElementInt(graphNode, "Type", (int)GraphType.YT);
			Graph graph = manager.CreateGraph(type, -1);
			graph.InternalLoadFromXml(graphNode, version);
			return graph;
		}
		#endregion
	}
}
