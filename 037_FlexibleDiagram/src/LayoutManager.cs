/*
 * Owns the current layout settings and turns them into pixel geometry for the diagram: the stacked
 * perspective planes and the placement of the axis controls around the chart area. InternalLayout
 * works in a fixed order. It reserves height for the top and bottom axes, derives vertical plane
 * data from the height left, and places the left and right axes. It then derives horizontal plane
 * data from the remaining width and places the top and bottom axes, so each pass measures space
 * the previous one left. The plane fields written by UpdateHorPlaneData and UpdateVertPlaneData
 * are shared state read by the offset and bounds properties, and ApplySettings swaps in an edited
 * copy obtained from CreateSettings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using qualelia.View;

namespace FlexibleDiagram
{
	internal class LayoutManager
	{
		/// <summary>
		/// Pixel margin kept inside the chart bounds on all four sides before any axes are stacked.
		/// </summary>
		private const int SideSpace   = 2;

		/// <summary>
		/// Smallest plane extent; SetBackPlaneCenter keeps the back-plane center at least half of
		/// it away from each chart edge.
		/// </summary>
		private static Size MinPlanePixSize = new Size(20, 20);
		private Manager manager;

		private LayoutSettings settings;

		#region Plane layout variables
		/// <summary>
		/// Size of one perspective plane; with a single plane it is the whole span passed to the
		/// Update methods.
		/// </summary>
		private Size planeSize;
		/// <summary>
		/// Signed step from one plane to the next, back to front, pointing away from the side the
		/// back-plane center sits on.
		/// </summary>
		private SizeF planeOffset;
		/// <summary>
		/// Center and top-left corner of the back plane, measured from the start of the span given
		/// to the Update methods.
		/// </summary>
		private Point backPlaneCenter;
		private Point backPlaneOrigin;
		#endregion Plane layout variables

		public LayoutManager(Manager manager)
		{
			this.manager = manager;
			settings = new LayoutSettings(manager.View.PlrHost, manager.View.PQUView);
		}

		/// <summary>
		/// Returns a copy so a caller can edit it freely; the changes take effect only when passed
		/// to ApplySettings.
		/// </summary>
		public LayoutSettings CreateSettings()
		{
			return settings.Clone();
		}

		public bool ShowPlanes
		{
			get { return settings.showPlanes; }
			set { settings.showPlanes = value; }
		}

		public Alignment BaseAlign
		{
			get { return settings.baseAlign; }
		}

		public Alignment ValueAlign
		{
			get {return settings.ValueAlign;}
		}

		public ContentAlignment LegendPosition
		{
			get { return settings.LegendPosition; }
		}

		public int PlaneCount
		{
			// Collapses to one plane whenever planes are hidden, so all plane math falls back to
			// the flat case.
			get { return settings.showPlanes ? settings.planeCount : 1; }
		}

		public bool LockPerspective
		{
			get { return settings.LockPerspective; }
			set { settings.LockPerspective = value; }
		}

		#region Plane layout properties
		public Size PlaneSize
		{
			get { return planeSize; }
		}

		public Position PerspHorPos
		{
			// Horizontal axes follow the vertical center factor: a back plane in the upper half
			// puts the front plane at the bottom, so axes go bottom/right.
			get { return settings.fctBackPlaneCenterV < 0.5 ? Position.BottomRight : Position.TopLeft; }
		}

		public Position PerspVerPos
		{
			get { return settings.fctBackPlaneCenterH < 0.5 ? Position.BottomRight : Position.TopLeft; }
		}

		/// <summary>
		/// With several planes the preferred position is ignored and the base axis goes to the
		/// front-plane side for its orientation; GetValuePos uses the opposite pairing.
		/// </summary>
		public Position GetBasePos(Position prefPos)
		{
			if (PlaneCount <= 1)   return prefPos;
			return settings.baseAlign == Alignment.Vertical ? PerspVerPos : PerspHorPos;
		}

		public Position GetValuePos(Position prefPos)
		{
			if (PlaneCount <= 1)   return prefPos;
			return settings.baseAlign == Alignment.Vertical ? PerspHorPos : PerspVerPos;
		}

		/// <summary>
		/// Tick axis available for horizontal grid painting.
		/// </summary>
		public DoubleTickList HorTickList
		{
			// With a horizontal base, merges the ticks of every base axis whose settings show it;
			// otherwise the first value axis supplies its list directly, so ValueAxes must not be
			// empty.
			get {
				if (BaseAlign == Alignment.Horizontal) {
					DoubleTickList ticks = new DoubleTickList();
					foreach (AxisBase bAxis in manager.AbManager.Axes.FindAll(p => p.CreateSettings().bShowAxis))
						for (int i = 0; i < bAxis.Layout.TickList.ticks.Count; i++)
							ticks.ticks.Add(bAxis.Layout.TickList.ticks[i]);
					return ticks;
				}
				else
					return manager.AcManager.ValueAxes[0].Layout.TickList;
			}
		}

		/// <summary>
		/// Tick axis available for vertical grid painting.
		/// </summary>
		public DoubleTickList VerTickList
		{
			get {
				// Mirror of HorTickList with the roles of base and value axes swapped.
				if (BaseAlign == Alignment.Horizontal)
					return manager.AcManager.ValueAxes[0].Layout.TickList;
				else {
					DoubleTickList ticks = new DoubleTickList();
					foreach (AxisBase bAxis in manager.AbManager.Axes.FindAll(p => p.CreateSettings().bShowAxis))
						for (int i = 0; i < bAxis.Layout.TickList.ticks.Count; i++)
							ticks.ticks.Add(bAxis.Layout.TickList.ticks[i]);
					return ticks;
				}
			}
		}

		public Point BackPlaneOrigin
		{
			get { return backPlaneOrigin; }
		}

		public Point BackPlaneCenter
		{
			get { return backPlaneCenter; }
		}

		public Size GetPlaneOffset(int iFromBack)
		{
			// Offset of plane iFromBack, where 0 is the back plane; with origin X 200, step -22.2
			// and 10 planes, plane 9 gives 200 + 9 × -22.2 ≈ 0.
			return PlaneCount <= 1 ? Size.Empty : Size.Round(new SizeF(
				backPlaneOrigin.X + iFromBack * planeOffset.Width,
				backPlaneOrigin.Y + iFromBack * planeOffset.Height));
		}

	    public Size FrontPlaneOffset
	    {
	        get { return GetPlaneOffset(PlaneCount - 1); }
	    }

		/// <summary>
		/// Rectangular bounds of perspective plane that is closest to the viewer
		/// </summary>
		public Rectangle FrontPlaneBounds
		{
			get {return new Rectangle(new Point(GetPlaneOffset(PlaneCount - 1)), planeSize);}
		}

		public void SetBackPlaneCenter(Point pChart)
		{
			if (PlaneCount > 1)
			{
				Size size = manager.Chart.Size;
				int iMinHalfWidth  = MinPlanePixSize.Width / 2;
				int iMinHalfHeight = MinPlanePixSize.Height / 2;
				// Clamp keeps the center at least 10 pixels inside the chart; e.g. width 300 and X
				// 295 become 290, giving factor 0.967.
				pChart.X = Math.Min(size.Width - iMinHalfWidth, Math.Max(iMinHalfWidth, pChart.X));
				pChart.Y = Math.Min(size.Height - iMinHalfHeight, Math.Max(iMinHalfHeight, pChart.Y));
				settings.fctBackPlaneCenterH = (double)pChart.X / (double)size.Width;
				settings.fctBackPlaneCenterV = (double)pChart.Y / (double)size.Height;
				// Recomputes plane data against the whole chart size, then lets the manager move
				// axes to the new front side.
				UpdateHorPlaneData(size.Width);
				UpdateVertPlaneData(size.Height);
				manager.UpdateAxisPositions();
			}
		}

		private void UpdateHorPlaneData(int width)
		{
			if (PlaneCount > 1)
			{
				// Example: width 400 and factor 0.75 give center 300, max offset min(300, 100) =
				// 100, origin 200, plane width 200 and step -(400 - 200) / 9 = -22.2 for 10
				// planes, so the front plane starts at 0.
				backPlaneCenter.X = (int)(width * settings.fctBackPlaneCenterH);
				int iMaxOffset = Math.Min(backPlaneCenter.X, width - backPlaneCenter.X);
				backPlaneOrigin.X = backPlaneCenter.X - iMaxOffset;
				planeSize.Width  = iMaxOffset * 2;
				planeOffset.Width = (float)(width - planeSize.Width) / (float)(PlaneCount - 1) * (settings.fctBackPlaneCenterH < 0.5 ? 1 : -1);
			}
			else
			{
				planeSize.Width  = width;
				planeOffset.Width = 0;
				backPlaneOrigin.X = 0;
			}
		}

		private void UpdateVertPlaneData(int height)
		{
			if (PlaneCount > 1)
			{
				// Example: height 300 and factor 0.25 give center 75, origin 0, plane height 150
				// and step +16.7 for 10 planes, so the front plane sits at Y 150 in the lower
				// half.
				backPlaneCenter.Y = (int)(height * settings.fctBackPlaneCenterV);
				int iMaxOffset = Math.Min(backPlaneCenter.Y, height - backPlaneCenter.Y);
				backPlaneOrigin.Y = backPlaneCenter.Y - iMaxOffset;
				planeSize.Height  = iMaxOffset * 2;
				planeOffset.Height = (float)(height - planeSize.Height) / (float)(PlaneCount - 1) * (settings.fctBackPlaneCenterV < 0.5 ? 1 : -1);
			}
			else
			{
				planeSize.Height = height;
				planeOffset.Height = 0;
				backPlaneOrigin.Y = 0;
			}
		}
		#endregion Plane layout properties

		public void DoLayout()
		{
			// Creates its own Graphics for measuring and disposes it when layout is done.
			using (Graphics gfx = manager.View.CreateGraphics())
				InternalLayout(gfx, true, true);
		}

		public void DoLayout(Graphics gfx)
		{
			InternalLayout(gfx, true, true);
		}

		/// <summary>
		/// Only the axes on the given side get their scale and layout recalculated; positions are
		/// still assigned for all axes.
		/// </summary>
		public void DoLayout(Graphics gfx, Alignment calcAlign)
		{
			InternalLayout(gfx, calcAlign == Alignment.Horizontal, calcAlign == Alignment.Vertical);
		}

		private void InternalLayout(Graphics gfx, bool calcHor, bool calcVert)
		{
			// With no items nothing is laid out and every control keeps its previous bounds.
			if (manager.AcManager.Items.Count > 0)
			{
				#region Setup markergrid and harmonictable
				MarkerGrid mGrid = manager.View.MarkerGrid;
				bool bShowMarker = manager.MarkerManager.Enabled;
				// Grids are shown only while the view is active, but their bounds are refreshed
				// whenever the feature is enabled.
				mGrid.Visible = bShowMarker && manager.View.Active;
				if (bShowMarker) {
					mGrid.Bounds = manager.BoundsForMarkerGrid;
				}

				HarmonicGrid hGrid = manager.View.HarmonicGrid;
				bool bShowBWTable = manager.General.ShowHarmonicTable;
				hGrid.Visible = bShowBWTable && manager.View.Active;
				if (bShowBWTable) {
					hGrid.Bounds = manager.BoundsForHarmonicTable;
				}
				#endregion

				Rectangle bounds = manager.BoundsForChart;
				int iTop = bounds.Top + SideSpace;
				int iLeft = bounds.Left + SideSpace;
				int iRight = bounds.Right - SideSpace;
				int iBottom = bounds.Bottom - SideSpace;

				System.Collections.Generic.List<Axis> topAxes = manager.TopAxes;
				System.Collections.Generic.List<Axis> leftAxes = manager.LeftAxes;
				System.Collections.Generic.List<Axis> rightAxes = manager.RightAxes;
				System.Collections.Generic.List<Axis> bottomAxes = manager.BottomAxes;

				//find height of horizontal axis: use common height for all top-bottom axes
				int iHorAxisHeight = manager.HorAxisHeight(gfx);
				// Each visible top or bottom axis reserves the common height; hidden ones take no
				// space.
				int iTopHorAxisY = iTop + topAxes.FindAll((Axis a) => { return a.Control.Visible; }).Count * iHorAxisHeight;
				int iBottomHorAxisY = iBottom - bottomAxes.FindAll((Axis a) => { return a.Control.Visible; }).Count * iHorAxisHeight;

				// Plane heights come from the full span between the horizontal axes, before the
				// front-plane shift below narrows it.
				UpdateVertPlaneData(iBottomHorAxisY - iTopHorAxisY); //set bounds
				if (PlaneCount > 1) //offset to front plane
				{
                    // Narrows the span to the front plane: with the back plane in the upper half
                    // the front plane hugs the bottom, otherwise the top.
                    if (settings.fctBackPlaneCenterV < 0.5)
					    iTopHorAxisY = iBottomHorAxisY - planeSize.Height;
					else
					    iBottomHorAxisY = iTopHorAxisY + planeSize.Height;
				}

				//find height of the bottom-to-top base axis if this is on the left, right: use + and - values
				if (BaseAlign == Alignment.Vertical && calcVert)
				{
					// The first base axis spans exactly the front-plane height, keeping its own
					// left edge and width.
					Axis baseAxis = manager.AbManager.Axes[0];
					baseAxis.Control.Bounds = new Rectangle(baseAxis.Control.Left, iTopHorAxisY,
							baseAxis.Control.Width, iBottomHorAxisY - iTopHorAxisY);
					baseAxis.CurrentScale.UpdatePixelRatio(baseAxis.Control.PixelMin, baseAxis.Control.PixelMax);
				}

				#region layout left and right bases
				foreach (Axis a in leftAxes)
				{
					a.Control.Location = new Point(iLeft, iTopHorAxisY);
					a.Control.Height = iBottomHorAxisY - iTopHorAxisY;
					if (calcVert)
					{
						a.CurrentScale.UpdatePixelRatio(a.Control.PixelMin, a.Control.PixelMax);
						a.Layout.DoLayout(gfx);
					}
					// Hidden axes are still positioned but use no width.
					if (a.Control.Visible) iLeft += a.Control.Width;
				}

				foreach (Axis a in rightAxes)
				{
					a.Control.Top = iTopHorAxisY;
					a.Control.Height = iBottomHorAxisY - iTopHorAxisY;
					if (calcVert)
					{
						a.CurrentScale.UpdatePixelRatio(a.Control.PixelMin, a.Control.PixelMax);
						a.Layout.DoLayout(gfx);
					}
					// Left is set after the layout step so the right edge lands on iRight using
					// the control's width at that point.
					a.Control.Left = iRight - a.Control.Width;
					if (a.Control.Visible) iRight -= a.Control.Width;
				}
				#endregion

				int iLeftVerAxisX = iLeft;
				int iRightVerAxisX = iRight;

				// Width left between the side axes drives the horizontal plane data, which must
				// follow the side-axis pass.
				UpdateHorPlaneData(iRightVerAxisX - iLeftVerAxisX); //set bounds
				if (PlaneCount > 1) //offset to front plane
				{
                    if (settings.fctBackPlaneCenterH < 0.5)
					    iLeftVerAxisX = iRightVerAxisX - planeSize.Width;
					else
					    iRightVerAxisX = iLeftVerAxisX + planeSize.Width;
				}

				//find height of the left-to-right base axis if this is on the top or bottom: use + and - values
				if (BaseAlign == Alignment.Horizontal && calcHor)
				{
					Axis baseAxis = manager.AbManager.Axes[0];
					baseAxis.Control.Bounds = new Rectangle(iLeftVerAxisX, baseAxis.Control.Top,
							iRightVerAxisX - iLeftVerAxisX, baseAxis.Control.Height);
					baseAxis.CurrentScale.UpdatePixelRatio(baseAxis.Control.PixelMin, baseAxis.Control.PixelMax);
				}

				#region layout top and bottom bases
				foreach (Axis a in topAxes)
				{
					a.Control.Location = new Point(iLeftVerAxisX, iTop);
					a.Control.Width = iRightVerAxisX - iLeftVerAxisX;
					if (calcHor)
					{
						a.CurrentScale.UpdatePixelRatio(a.Control.PixelMin, a.Control.PixelMax);
						a.Layout.DoLayout(gfx);
					}
					if (a.Control.Visible) iTop += a.Control.Height;
				}

				foreach (Axis a in bottomAxes)
				{
					// Bottom axes are placed by the common height, while the running bottom edge
					// shrinks by each visible control's own height.
					a.Control.Location = new Point(iLeftVerAxisX, iBottom - iHorAxisHeight);
					a.Control.Width = iRightVerAxisX - iLeftVerAxisX;
					if (calcHor)
					{
						a.CurrentScale.UpdatePixelRatio(a.Control.PixelMin, a.Control.PixelMax);
						a.Layout.DoLayout(gfx);
					}
					if (a.Control.Visible) iBottom -= a.Control.Height;
				}
				#endregion

				// Chart area is what remains inside all visible axes, not the front-plane span, so
				// it covers every plane.
				manager.Chart.Bounds = new Rectangle(iLeft, iTop,
						iRight - iLeft, iBottom - iTop);
			}
		}

		public void ApplySettings(LayoutSettings newSettings, SettingsActions actions)
		{
			LayoutSettings oldSettings = settings;
			settings = newSettings;

			// A base-alignment change re-aligns all base and value axes; value alignment is always
			// the perpendicular one.
			if (oldSettings.baseAlign != settings.baseAlign)
			{
				actions.FullLayout = true;
				foreach (AxisBase bAxis in manager.AbManager.Axes)
					bAxis.Layout.Align = settings.baseAlign;
				foreach (AxisValue vAxis in manager.AcManager.ValueAxes)
					vAxis.Layout.Align = settings.ValueAlign;
				manager.UpdateAxisPositions();
			}
			#region Check Show/Hide Plane changes
			if (oldSettings.showPlanes != settings.showPlanes)
			{
				actions.FullLayout = true;
				manager.UpdateAxisPositions();
			}
			else if(settings.showPlanes && oldSettings.planeCount != settings.planeCount)
			{
				// A new plane count matters only while planes are shown.
				actions.FullLayout = true;
			}
			#endregion

			// Keeps the view's isometry toggle in step with the plane setting.
			manager.View.BtnIsometryChecked = newSettings.showPlanes;
		}

		public void SaveToXml(XmlTextWriter xmlOut)
		{
			settings.SaveToXml(xmlOut);
		}
	}
}
