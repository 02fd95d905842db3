using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

using qualelia.Client.Data;
using qualelia.View.Utility;
using System.Windows.Forms;

namespace qualelia.View.selleTro
{
	/// <summary>
	/// Formatting for one curve: source signal, palette colour index, line width and whether the
	/// area under the line is filled.
	/// </summary>
	class CurveSettings
	{
		private string signalId;
		public string SignalId { get { return signalId; } set { signalId = value; } }

		private int colorIndex;
		public int ColorIndex { get { return colorIndex; } set { colorIndex = value; } }
		
		private int width;
		public int Width { get { return width; } set { width = value; } }

		private bool filled;
		public bool Filled { get { return filled; } set { filled = value; } }

		private CurveSettings() { }

		private static string section = "Curve";


		/// <summary>
		/// Width and fill come from the per-type defaults in the profile, so every curve of the
		/// same channel type starts with the same look; any type other than analog or digital
		/// throws.
		/// </summary>
		public static CurveSettings LoadFromRegistry(string signalId, int colorIndex, IChannelIdParser idParser)
		{
			Profiler prof = ScopeViewPlugin.Profiler;
			CurveSettings set = new CurveSettings();
			set.signalId = signalId;
			set.colorIndex = colorIndex;
			ChannelType type = idParser.GetChannelType(signalId);
			if (type == ChannelType.Analog)
			{
				set.width = prof.ReadProfileInt(section, "analogWidth", 1);
				set.filled = prof.ReadProfileBool(section, "analogFilled", false);
			}
			else if (type == ChannelType.Digital)
			{
				set.width = prof.ReadProfileInt(section, "digitalWidth", 1);
				// Digital curves default to filled and analog curves to unfilled; the same
				// defaults appear in LoadDigitalPref and LoadAnalogPref and must stay in step.
				set.filled = prof.ReadProfileBool(section, "digitalFilled", true);
			}
			else throw new NotSupportedException("ScopeView only supports digital and analog signals!");

			return set;
		}

		/// <summary>
		/// The returned object holds only the analog defaults; its signal id is a display label,
		/// not a real channel, and its colour index stays 0.
		/// </summary>
		public static CurveSettings LoadAnalogPref()
		{
			Profiler prof = ScopeViewPlugin.Profiler;
			CurveSettings set = new CurveSettings();
			set.signalId = Properties.Resources.Analog;
			set.width = prof.ReadProfileInt(section, "analogWidth", 1);
			set.filled = prof.ReadProfileBool(section, "analogFilled", false);
			return set;
		}

		public static CurveSettings LoadDigitalPref()
		{
			Profiler prof = ScopeViewPlugin.Profiler;
			CurveSettings set = new CurveSettings();
			set.signalId = Properties.Resources.Digital;
			set.width = prof.ReadProfileInt(section, "digitalWidth", 1);
			set.filled = prof.ReadProfileBool(section, "digitalFilled", true);
			return set;
		}

		public static void SaveAnalogPref(CurveSettings s)
		{
			Profiler prof = ScopeViewPlugin.Profiler;
			prof.WriteProfileInt(section, "analogWidth", s.width);
			prof.WriteProfileBool(section, "analogFilled", s.filled);
		}

		public static void SaveDigitalPref(CurveSettings s)
		{
			Profiler prof = ScopeViewPlugin.Profiler;
			prof.WriteProfileInt(section, "digitalWidth", s.width);
			prof.WriteProfileBool(section, "digitalFilled", s.filled);
		}
		
		/// <summary>
		/// Missing elements fall back to an empty channel id, colour 0, width 1 and unfilled, so a
		/// partial document still loads.
		/// </summary>
		public static CurveSettings LoadFromXml(XmlNode node)
		{
			CurveSettings set = new CurveSettings();
			set.signalId = XmlHelper.LoadElementString(node, "channelId", "");
			set.colorIndex = XmlHelper.LoadElementInt(node, "colorIndex", 0);
			set.width = XmlHelper.LoadElementInt(node, "width", 1);
			set.filled = XmlHelper.LoadElementBool(node, "filled", false);
			return set;
		}

		/// <summary>
		/// Element names must match the ones LoadFromXml reads, or saved curves lose their settings
		/// on reload.
		/// </summary>
		public void SaveToXml(XmlTextWriter XmlOut)
		{
			XmlHelper.AddElement(XmlOut, "channelId", signalId);
			XmlHelper.AddElement(XmlOut, "colorIndex", colorIndex);
			XmlHelper.AddElement(XmlOut, "width", width);
			XmlHelper.AddElement(XmlOut, "filled", filled);
		}

		public CurveSettings Clone()
		{
			CurveSettings copy = new CurveSettings();
			copy.signalId = this.signalId;
			copy.colorIndex = this.colorIndex;
			copy.width = this.width;
			copy.filled = this.filled;
			return copy;
		}

		/// <summary>
		/// Compares all four fields by value; ApplySettings relies on this to skip work when
		/// nothing changed. A null argument throws.
		/// </summary>
		public bool Equals(CurveSettings s)
		{
			return
				true &&
				s.colorIndex == colorIndex &&
				s.filled == filled &&
				s.signalId == signalId &&
				s.width == width 
			;
		}
	}


	/// <summary>
	/// Represents qualeliaAnalyzer signals.
	/// </summary>
	class Curve : CurveBase
	{
		/// <summary>
		/// Curve formatting.
		/// </summary>
		private CurveSettings settings;
		
		/// <summary>
		/// Constants.
		/// </summary>
		private const int DOT_R = 3;
		public static int MIN_SAMPLES = 150;
		public const int MAX_SAMPLES = 150000;

		/// <summary>
		/// Calculated pointlist for drawing curve.
		/// </summary>
		private Point[] points;

		/// <summary>
		/// Chopped of points array.
		/// </summary>
		private List<POINT[]> gdiPoints;

		/// <summary>
		/// Actual range represented by the y data in the target coordinate system.
		/// </summary>
		private double minVisValue;
		private double maxVisValue;

		/// <summary>
		/// If pixelsPerSample >= 2, use linear interpolation.
		/// </summary>
		private int pixelsPerSample;

		/// <summary>
		/// Parser for instantiating pixel data.
		/// </summary>
		private InstantPixelParser iPixParser;

		/// <summary>
		/// Constructor.
		/// </summary>
		public Curve(AvCManager manager, CurveSettings settings, bool createChannel)
			: base(manager, settings.SignalId, false)
		{
			// Assigned again here even though the base constructor also receives the manager.
			this.manager = manager;
			this.settings = settings;

			// The parser reuses one growing point list across repaints, so 1000 is only a starting
			// size.
			iPixParser = new InstantPixelParser(1000);

			if (createChannel)
				UpdateChannelInfo();
		}

		#region Properties

		/// <summary>
		/// Access to formatting settings.
		/// </summary>
		public CurveSettings Settings { get { return settings; } }

		/// <summary>
		/// Could be set after creation, which is handy for digital curves created through Expressions,
		/// but boolean results are detected as analog
		/// </summary>
		public void ApplySettings(CurveSettings newSettings, ScopeSettingsActions actions)
		{
			// When the colour changes, only the first curve on a value axis pushes its colour to
			// that axis, so the axis keeps one owner colour.
			if (!this.settings.Equals(newSettings))
			{
				if (settings.ColorIndex != newSettings.ColorIndex)
				{
					AxisValue av = manager.GetValueAxis(this);
					if (manager.IsFirst(this, av))
					{
						av.ColorIndex = newSettings.ColorIndex;
						av.Control.Invalidate();
					}
				}
				// A different signal may have a different buffer length, so the caller is asked to
				// recheck memory length.
				if (this.settings.SignalId != newSettings.SignalId)
					actions.checkMemLength = true;

				actions.invalidateChart = true;

				// Stores a copy so later edits to the caller's object do not change this curve
				// without going through ApplySettings.
				this.settings = newSettings.Clone();
				UpdateChannelInfo();
			}
		}

		/// <summary>
		/// Signal identification string.
		/// </summary>
		public override string Id
		{
			get
			{
				return settings.SignalId;
			}
			set
			{
				// Keeps the settings id and the base id identical; setting one without the other
				// would leave them out of step.
				base.Id = settings.SignalId = value;
			}
		}

		public long GetTriggerStartOffset(long offset)
		{
			if (!IsActive || buffer.Count == 0)
				return 0;

			long timebase = ((IChannelInfo)channelInfo).Data.Timebase;
			// Index of the first sample after offset. Example: timebase 10, TimeRefOffset 0,
			// offset 25 gives 25/10+1 = 3, the sample at offset 30.
			long eleCount = (offset - buffer.TimeRefOffset) / timebase + 1;

			// Clamped to the last sample so the returned offset always lies inside the buffer.
			if (eleCount >= buffer.Count)
				return (buffer.Count - 1) * timebase + buffer.TimeRefOffset;
			else
				return eleCount * timebase + buffer.TimeRefOffset;
		}

		public CurvePairIterator GetTriggerPairIterator(long oFrom, long oTo)
		{
			if (!IsActive)
				return null;
			
			long timebase = ((IChannelInfo)channelInfo).Data.Timebase;
			// The iterator walks downward from iStart, so it is only useful when iStart lies above
			// iStop.
			int iStart = (int)((oFrom - buffer.TimeRefOffset) / timebase);
			int iStop = (int)((oTo - buffer.TimeRefOffset) / timebase) + 1;

			if (iStart - iStop < 1)
				return null;

			return new CurvePairIterator(
				iStart, 
				iStop, 
				buffer, 
				timebase);
		}

		public double GetDrawValueAt(long offset)
		{
			if (IsActive == false || 
				drawBuffer == null || 
				drawBuffer.Count == 0)
				return double.NaN;

			long timebase = ((IChannelInfo)channelInfo).Data.Timebase;
			int iTo = (int)((offset - drawBuffer.TimeRefOffset) / timebase) + 1;
			
			if (iTo >= drawBuffer.Count)
				return double.NaN; //leave

			// With at least two pixels per sample the line is drawn interpolated, so the value is
			// interpolated between the two neighbouring samples to match what is on screen;
			// otherwise the raw sample is returned.
			if (pixelsPerSample >= 2)
			{
				double yTo = drawBuffer[iTo];
				double yFrom = drawBuffer[iTo - 1];
				long oTo = iTo * timebase + drawBuffer.TimeRefOffset;

				// Example: timebase 10, offset 25, iTo 3 at offset 30, yTo 4, yFrom 2 gives 4 +
				// 5/10*(2-4) = 3.
				return yTo + (double)(oTo - offset) / timebase * (yFrom - yTo);
			}
			else
				return drawBuffer[iTo];
		}

		public IChannelIdParser ChannelParser
		{
			get
			{
				return manager.ScopeManager.ChannelParser;
			}
		}

		/// <summary>
		/// Color index of signal.
		/// </summary>
		public int ColorIndex { get { return settings.ColorIndex; } set { settings.ColorIndex = value; } }

		/// <summary>
		/// Actual range represented by the y data in the target coordinate system.
		/// </summary>
		public double MinVisValue { get { return minVisValue; } }
		public double MaxVisValue { get { return maxVisValue; } }

		/// <summary>
		/// Line width.
		/// </summary>
		public int Width { get { return settings.Width; } }

		#endregion

		/// <summary>
		/// Clears the calculated drawing data.
		/// </summary>
		public void ClearPaintData()
		{
			points = null;
			gdiPoints = null;
		}
		/// <summary>
		/// Variant for callers that already supply x pixels; the parser does not derive x from time
		/// here.
		/// </summary>
		public void CalcPaintData(FastList<int> xPixList, FastList<int> yPixList, int iStart, int iStop)
		{
			ClearPaintData();

			// Fewer than two samples after iStart leaves nothing to draw, so the curve is cleared
			// and pixelsPerSample reset.
			if (!IsDrawable || iStart >= drawBuffer.Count - 1)
			{
				pixelsPerSample = 0;
				return;
			}
			
			// The stop index is clamped to the last sample so the transform never reads past the
			// buffer.
			if (iStop >= drawBuffer.Count)
				iStop = drawBuffer.Count - 1;

			AxisValue av = manager.GetValueAxis(this);
			AxisBase ab = manager.ScopeManager.BaseAxis;
			
			//transform values to pixel coords and store in yPixed
			av.TransformToPixelValue(yPixList, drawBuffer, iStart, iStop, 1, out minVisValue, out maxVisValue);

			//calc points
			iPixParser.CalcLineData(
				xPixList,
				yPixList,
				ab.Layout.Align == Alignment.Horizontal,
				false //don't let parser figure out xPixes
			);

			//get drawing data
			iPixParser.GetLineData(
				out this.points, 
				out this.gdiPoints, 
				av.TransformToPixelValue(0d)
			);

			// Integer average pixels per point; Paint uses it to decide whether to draw sample
			// dots.
			pixelsPerSample = points != null ? manager.ScopeManager.BaseAxis.Control.PixelRange / points.Length : 0;
		}
		/// <summary>
		/// Calculates points array for the signal.
		/// </summary>
		/// <param name="oFirst">X-Offset (not yet adjusted for screen ordriver)</param>
		/// <param name="oLast">X-Offset (not yet adjusted for screen ordriver)</param>
		/// <param name="tbBase">Base pixels driving the screen (in timebase resolution)</param>
		public void CalcPaintData(
			FastList<int> xPixList, 
			FastList<int> yPixList, 
			long oFirst,
			long oLast,
			long tbBase)
		{
			ClearPaintData();

			if (!IsDrawable)
			{
				pixelsPerSample = 0;
				return;
			}

			long timebase = ((IChannelInfo)channelInfo).Data.Timebase;
			AxisValue av = manager.GetValueAxis(this);

			int iStart = (int)((oFirst - DrawTimeRefOffset) / timebase);
			int iStop = (int)((oLast - DrawTimeRefOffset) / timebase);

			if (iStart >= drawBuffer.Count - 1)
			{
				pixelsPerSample = 0;
				return; //leave
			}

			int iOldStop = iStop;
			if (iStop >= drawBuffer.Count)
				iStop = drawBuffer.Count - 1;

			// When the base tick is a whole multiple of the sample timebase the samples can be
			// stepped by index; otherwise the slower offset-based transform is used.
			if (tbBase % timebase == 0) //hyper coarse display..
			{
				// Example: tbBase 50 and timebase 10 give a step of 5 samples per base tick.
				int iBase = (int)(tbBase / timebase);
				
				//transform values to pixel coords and store in yPixed
				av.TransformToPixelValue(yPixList, drawBuffer, iStart, iStop, iBase, 
					out this.minVisValue, out this.maxVisValue);
			}
			else //rather slow but rare display...
			{
				//if oLast was too big, so we'll have to adjust it, so the number of points stays the same.
				//otherwise the buffer overflows
				if (iStop < iOldStop)
					oLast -= timebase * (iOldStop - iStop);

				//transform values to pixel coords and store in yPixed
				av.TransformToPixelValue(yPixList, drawBuffer, oFirst, oLast, tbBase, timebase, 
					out this.minVisValue, out this.maxVisValue);
			}

			//calc points
			iPixParser.CalcLineData(
				xPixList,
				yPixList,
				manager.ScopeManager.BaseAxis.Layout.Align == Alignment.Horizontal,
				true //let the parser calc xPixels based on time information
			);

			//get drawing data
			iPixParser.GetLineData(
				out this.points, 
				out this.gdiPoints, 
				av.TransformToPixelValue(0d)
			);

			pixelsPerSample = points != null ? manager.ScopeManager.BaseAxis.Control.PixelRange / points.Length : 0;
		}

		/// <summary>
		/// Paints a line through the measuredata and additional ellipse objects at the measurepoints.
		/// Normal paint.
		/// </summary>
		/// <param name="g">The target graphics object.</param>
		public void Paint(Graphics g)
		{
			//analog signals could be drawn using points
			//they will also be filled with a different color (bmp brush?)
			if (points == null)
				return;

			// Filling only happens on a time base axis; the polygon uses the two closing points
			// the parser appended.
			if (manager.ScopeManager.BaseAxis.Mode == AxisBaseMode.Time && settings.Filled)
				g.FillPolygon(manager.Res.curveFillBrushes[ColorIndex], points);

			// The HDC does not inherit the Graphics clip, so the clip bounds are reapplied before
			// raw GDI drawing.
			Rectangle rc = Rectangle.Round(g.ClipBounds);
			IntPtr hDC = g.GetHdc();
			int savedState = Gdi32.SaveDC(hDC);
			Gdi32.IntersectClipRect(hDC, rc.Left, rc.Top, rc.Right, rc.Bottom);
			Color color = manager.Res.CurveColors[ColorIndex];
			// Builds a GDI COLORREF, which stores red in the low byte and blue in the high byte;
			// alpha is dropped.
			int colorref = color.R + (color.G << 8) + (color.B << 16);
			IntPtr hPen = Gdi32.CreatePen(0, settings.Width, colorref);
			IntPtr hOldPen = Gdi32.SelectObject(hDC, hPen);
			IntPtr hBrush = Gdi32.CreateSolidBrush(colorref);
			IntPtr hOldBrush = Gdi32.SelectObject(hDC, hBrush);

			// Lines are drawn in chunks of at most 250 points, as cut by
			// InstantPixelParser.GetLineData.
			foreach (POINT[] gdiPoint in gdiPoints)
				Gdi32.Polyline(hDC, gdiPoint, gdiPoint.Length);

			// Dots at the sample points only appear when samples are more than 18 pixels apart, so
			// they never merge into a smear.
			if (pixelsPerSample > 18)
				foreach(POINT[] gdipts in gdiPoints)
					foreach(POINT gdipt in gdipts)
				    Gdi32.Ellipse(hDC, gdipt.x - DOT_R + 1, 
				                   gdipt.y - DOT_R + 1, 
				                   gdipt.x + DOT_R, 
				                   gdipt.y + DOT_R);

			// Old objects are selected back before deleting the pen and brush, and the DC is
			// restored before ReleaseHdc; GDI objects cannot be deleted while still selected.
			Gdi32.SelectObject(hDC, hOldPen);
			Gdi32.DeleteObject(hPen);
			Gdi32.SelectObject(hDC, hOldBrush);
			Gdi32.DeleteObject(hBrush);
			Gdi32.RestoreDC(hDC, savedState);
			g.ReleaseHdc(hDC);
		}

		/// <summary>
		/// Paints a line through the measuredata and additional ellipse objects at the measurepoints.
		/// Enhanced paint for printing with most settings.
		/// </summary>
		/// <param name="g">The target graphics object.</param>
		public void PaintPlus(Graphics g)
		{
			if (points == null)
				return;

			if (manager.ScopeManager.BaseAxis.Mode == AxisBaseMode.Time && settings.Filled)
				g.FillPolygon(manager.Res.curveFillBrushes[ColorIndex], points);

			// Moves the last closing point onto the one before it, so DrawLines does not draw the
			// closing edge back to the first x.
			if (points.Length > 1)
				points[points.Length - 1] = points[points.Length - 2];

			Pen pen = manager.Res.curvePens[ColorIndex];
			// Changes the shared pen from the resources for every curve with this colour index.
			pen.Width = settings.Width; //for Coordinate systems with weird scaling
			g.DrawLines(pen, points);

			// Also dots the closing points of the polygon, unlike Paint.
			if (pixelsPerSample > 18)
				foreach (Point p in points)
					g.FillEllipse(manager.Res.curveFillBrushes[ColorIndex], 
					            p.X - DOT_R + 1, p.Y - DOT_R + 1, DOT_R * 2 - 2, DOT_R * 2 - 2);
		}

		#region Load / Save
		/// <summary>
		/// Loads the signal from a xml document.
		/// </summary>
		/// <param name="node">The target xml node.</param>
		public static Curve LoadFromXml(AvCManager manager, XmlNode node)
		{
			Curve c = new Curve(manager,
				CurveSettings.LoadFromXml(node),
				false);
			return c;
		}

		/// <summary>
		/// Saves the signal dependent properties to a xml document.
		/// </summary>
		/// <param name="xmlOut">The target xml writer.</param>
		public void SaveToXml(XmlTextWriter xmlOut)
		{
			xmlOut.WriteStartElement("Curve");
			settings.SaveToXml(xmlOut);
			xmlOut.WriteEndElement();
		}
		#endregion
	}
	
	/// <summary>
	/// Walks sample pairs downward from a higher index to a lower one; the "from" value is the
	/// later sample and the "to" value the earlier one.
	/// </summary>
	class CurvePairIterator
	{
		private SampleBuffer buffer;
		private int curIndex;
		private int endIndex;
		private long timebase;

		private long curOffset;
		private long beginOffset;
		private long endOffset;

		public CurvePairIterator(int beginIndex, int endIndex, SampleBuffer buffer, long timebase)
		{
			this.buffer = buffer;
			this.curIndex = beginIndex;
			this.endIndex = endIndex;
			this.timebase = timebase;

			this.curOffset = beginOffset = beginIndex * timebase + buffer.TimeRefOffset;
			endOffset = endIndex * timebase + buffer.TimeRefOffset;
		}

		public long oFirst { get { return this.beginOffset; } }
		
		/// <summary>
		/// Higher offset
		/// </summary>
		public long oFrom { get { return this.curOffset; } }

		/// <summary>
		/// Lower offset
		/// </summary>
		public long oTo { get { return this.curOffset - timebase; } }

		public long oLast { get { return this.endOffset; } } 
		

		/// <summary>
		/// Higher value
		/// </summary>
		public double vFrom { get { return buffer[curIndex]; } }

		/// <summary>
		/// Lower value
		/// </summary>
		public double vTo { get { return buffer[curIndex - 1]; } }


		public bool HasNext()
		{
			// True while at least one more pair lies above endIndex; vTo reads the sample below
			// curIndex.
			return curIndex > endIndex;
		}

		public void Next()
		{
			--curIndex;
			curOffset -= timebase;
		}

		public void Skip(long ticksForward)
		{
			// Ticks are truncated to whole samples; Skip does not check that curIndex stays above
			// endIndex.
			int steps = (int)(ticksForward / timebase);
			curIndex -= steps;
			curOffset -= steps * timebase;
		}

		public long Timebase { get { return timebase; } }
	}
}
