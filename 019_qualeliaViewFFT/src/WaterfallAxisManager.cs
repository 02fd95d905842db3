/*
 * Lays out and paints the time axis that runs beside the stacked planes of the waterfall chart.
 * UpdateLocation reads the axis end points, the side and the plane size. UpdateTicks then builds a
 * tick every few planes, labeled with the plane's center time, plus a hook-only tick for the
 * selected plane when that plane has no label. Paint draws only from the stored ticks and
 * locations. Update therefore has to run after any chart or layout change, before Paint, or stale
 * positions are drawn.
 */
using qualelia.Client;
using qualelia.Client.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Holds the axis geometry and tick list between Update and Paint for one manager's chart.
    /// </summary>
    public class WaterfallAxisManager
    {
        /// <summary>
        /// Axis end points and side from the GraphChart. Record 0 is placed at endLocation and the
        /// newest record at startLocation.
        /// </summary>
        Point startLocation;
        Point endLocation;
        Side side;
        /// <summary>
        /// Plane size minus one pixel in each direction; Paint uses these as the grid line lengths.
        /// </summary>
        int planeWidth;
        int planeHeight;

        AcManager acManager;
        LayoutManager layoutManager;
        Manager manager;

        /// <summary>
        /// Rebuilt by each UpdateTicks call. Labeled ticks come first, followed by at most one
        /// hook-only tick.
        /// </summary>
        List<GenericTick> ticks;
        /// <summary>
        /// Converts sample timestamps to system time for the labels.
        /// </summary>
        ITimeSynchronizer timeSynchronizer;

        /// <summary>
        /// How many visible ticks do we want to have?
        /// </summary>
        public const int VisiblityFactor = 3;

        /// <summary>
        /// Keeps the references that the manager holds at construction time, including the host's
        /// time synchronizer.
        /// </summary>
        public WaterfallAxisManager(Manager manager)
        {
            this.manager = manager;
            this.acManager = manager.AcManager;
            this.layoutManager = manager.LayoutManager;
            this.ticks = new List<GenericTick>();
            timeSynchronizer = manager.View.ViewHost3.TimeSynchronizer;
        }

        /// <summary>
        /// distance between 0 and max in vertical direction in pixel
        /// </summary>
        public int AvailableHeight
        {
            get
            {
                // Example: start (300, 40) and end (100, 140) give a height of 100 and a width of
                // 200.
                return Math.Abs(startLocation.Y - endLocation.Y);
            }
        }

        /// <summary>
        /// distance between 0 and max in horizontal direction in pixel
        /// </summary>
        public int AvailableWidth
        {
            get
            {
                return Math.Abs(startLocation.X - endLocation.X);
            }
        }

        /// <summary>
        /// distance between 2 consecutive planes in pixel.
        /// </summary>
        public double VerticalDistanceBetweenPlanes
        {
            get
            {
                // Taken as an absolute value; its sign is reported separately by
                // SwapVerticalDueToPerspective.
                return Math.Abs(layoutManager.GetPlaneOffset().Height);
            }
        }

        public bool SwapVerticalDueToPerspective
        {
            get
            {
                // A negative plane offset makes Paint draw the grid upward instead of downward and
                // keeps labels from being raised by a font height.
                return layoutManager.GetPlaneOffset().Height < 0;
            }
        }

        /// <summary>
        /// Graphs in waterfall view are slightly 3D rendered. This value specifies the rendering in tan.
        /// </summary>
        public double Tan
        {
            get
            {
                // Slope of the axis line, height over width. With the 200 by 100 example it is
                // 0.5. A zero width returns 0, which GetLocation treats as no label offset.
                int width = AvailableWidth;
                if (width == 0)
                    return 0;

                return AvailableHeight / (double)width;
            }
        }

        /// <summary>
        /// Updates internal variables. To call after a chart change or a layout change.
        /// </summary>
        public void Update()
        {
            // Order matters: UpdateTicks positions ticks from the locations that UpdateLocation
            // has just read.
            UpdateLocation();
            UpdateTicks();
        }

        /// <summary>
        /// First step. Needs to be performed first.
        /// Updates: startLocation, endLocation, side.
        /// </summary>
        public void UpdateLocation()
        {
            // When the chart is not a GraphChart, the previous locations and plane size are kept.
            GraphChart graphChart = manager.Chart as GraphChart;
            if (graphChart == null)
                return;

            graphChart.GetWaterfallAxisLocations(out startLocation, out endLocation, out side);
            Size planeSize= layoutManager.PlaneSize;
            // Example: a 200 by 100 plane is stored as width 199 and height 99.
            planeSize -= new Size(1, 1);
            planeWidth = planeSize.Width;
            planeHeight = planeSize.Height;
        }

        /// <summary>
        /// Second step. Needs UpdateLocation to be performed first. 
        /// Updates: ticks.
        /// </summary>
        public void UpdateTicks()
        {
            // Cleared first, so every early return below leaves an empty list and Paint draws
            // nothing.
            ticks.Clear();
            int planeCount = layoutManager.PlaneCount;
            // Also keeps GetLocation from dividing by zero, since it divides by planeCount - 1.
            if (planeCount <= 1)
                return;
            int fontHeight = manager.GetResourceSettings().fontAxis.Height;

            // Label stride in planes, so that labels sit at least three font heights apart.
            // Example: font height 12 and plane distance 8 give ceil(36 / 8.0) = ceil(4.5) = 5.
            int visibilityDistance = (int) Math.Ceiling(VisiblityFactor * fontHeight / this.VerticalDistanceBetweenPlanes);
            Curve curve = acManager.GetSynchronizationCurve();
            if (curve == null)
                return;

            // Guards the loop step below, which would not advance with a stride of zero or less.
            if (visibilityDistance <= 0)
                return;

            int selectedPlaneRecord = acManager.SelectedRecord;
            bool selectedPlaneRecordPaintedAlready = false;

            // Starts at the newest plane, so it is always labeled when its data exists. Example:
            // 20 planes with a stride of 5 label records 19, 14, 9 and 4.
            for (int i = planeCount - 1; i >= 0; i -= visibilityDistance)
            {
                CurveData curveData = curve.GetCurveData(i);
                // Planes without curve data get no tick, but the loop still steps by the full
                // stride.
                if (curveData == null)
                    continue;

                GenericTick tick = new GenericTick();
                long x = curveData.CenterTime;
                tick.Text = ConvertToTime(x);
                GetLocation(i, planeCount, fontHeight, out Point labelLocation, out Point tickLocation);
                tick.LabelLocation = labelLocation;
                tick.TickLocation = tickLocation;
                tick.RecordNumber = i;
                ticks.Add(tick);
                if (i == selectedPlaneRecord)
                    selectedPlaneRecordPaintedAlready = true;
            }
            
            // The selected plane always receives a tick so that Paint can draw its thicker grid
            // line. When it has no label, the tick carries no text and no hook.
            if (!selectedPlaneRecordPaintedAlready)
            {
                GetLocation(selectedPlaneRecord, planeCount, fontHeight, out Point labelLocation, out Point tickLocation);

                GenericTick tick = new GenericTick();
                tick.TickLocation = tickLocation;
                tick.PaintGridHookOnly = true;
                tick.RecordNumber = selectedPlaneRecord;
                ticks.Add(tick);
            }
        }

        private void GetLocation(int recordNumber, int nbPlanes, int fontHeight, out Point labelLocation, out Point tickLocation)
        {
            // Linear interpolation along the axis. Example: with 5 planes, record 2 gives x = 0.5
            // and lands halfway between the end points; record 4 lands on startLocation.
            double x = (double)recordNumber / (double)(nbPlanes - 1);
            double xvalue = (double)startLocation.X * x + (double)endLocation.X * (1 - x);
            double yvalue = (double)startLocation.Y * x + (double)endLocation.Y * (1 - x);
            tickLocation = new Point((int)Math.Round(xvalue), (int)Math.Round(yvalue));
            labelLocation = tickLocation;

            // With a zero slope the label stays on the tick point.
            if (Tan == 0)
                return; // we do not draw

            // Moves the label away from the axis. Example: font height 12 and Tan 0.5 give ceil(12
            // + 24) = 36 pixels.
            int horizontalLabelCorrectionDistance = (int)Math.Ceiling(fontHeight + fontHeight / Tan);
            if (side == Side.Right)
                labelLocation.X += horizontalLabelCorrectionDistance;
            else
                labelLocation.X -= horizontalLabelCorrectionDistance;
            if (!this.SwapVerticalDueToPerspective)
            {
                // Raises the label by one font height, clamped at the top of the control.
                labelLocation.Y -= fontHeight;
                if (labelLocation.Y < 0)
                    labelLocation.Y = 0;
            }
        }

        private string ConvertToTime(long x)
        {
            return ConvertToTime(timeSynchronizer, x);
        }

        /// <summary>
        /// Sample time is converted to system ticks. A result outside the DateTime range falls back
        /// to the default DateTime instead of throwing, and the value is formatted as a long time
        /// string for the current culture.
        /// </summary>
        public static string ConvertToTime(ITimeSynchronizer timeSynchronizer, long x)
        {
            long systemTime = timeSynchronizer.SampleToSystem(x);
            DateTime dateTime = systemTime < DateTime.MinValue.Ticks || systemTime > DateTime.MaxValue.Ticks ? new DateTime() : new DateTime(systemTime);
            return dateTime.ToLongTimeString();
        }

        /// <summary>
        /// Rejects labels that would cross endLocation.X. On the right side the label's rounded
        /// right edge is checked; on the left side its origin is checked.
        /// </summary>
        private bool IsPaintable(SizeF measuredSize, Point labelLocation)
        {
            float width = measuredSize.Width;

            bool ret = true;
            if (side == Side.Right)
            {
                if ((int)Math.Round(labelLocation.X + width) > endLocation.X)
                    ret = false;
            }
            else
            {
                if (labelLocation.X < endLocation.X)
                    ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Draws in two passes: all grid lines and hooks first, then the labels, so text ends up on
        /// top of the lines. lightMode skips the grid lines that follow the plane but keeps hooks
        /// and labels.
        /// </summary>
        public void Paint(Graphics gfx, bool lightMode)
        {
            if (ticks.Count == 0)
                return;
            
            ResourceManager resManager = manager.GetResourceManager();
            ResourceSettings resSettings = manager.GetResourceSettings();
            Color fgColor = resSettings.foreColor;
            Font font = resSettings.fontAxis;
            Brush text = resManager.ManagedBrush(fgColor);
            Pen pen = resManager.ManagedPen(fgColor);
            // The grid pen is a managed pen from the resource manager, and its width is changed
            // temporarily below.
            Pen gridPen = manager.ResourceManager.ManagedPen(manager.Res.gridColor);
            
            // All labeled ticks in one UpdateTicks call share the same offset, so the first tick's
            // offset serves every hook. ticks[0] is hook-only only when no labeled tick exists,
            // and in that case no hook is drawn.
            int horizontalLabelCorrectionDistance = Math.Abs(ticks[0].LabelLocation.X - ticks[0].TickLocation.X);
            int selectedRecord = acManager.SelectedRecord;

            foreach (GenericTick tick in ticks)
            {
                Point headTick = tick.TickLocation;
                Point endTick = tick.TickLocation;
                // endTick runs one plane width from the axis toward the plane, and refPoint then
                // runs one plane height from there, outlining the plane's edge.
                if (side == Side.Right)
                    endTick.X -= planeWidth;
                else
                    endTick.X += planeWidth;

                Point refPoint = endTick;
                if (!this.SwapVerticalDueToPerspective)
                    refPoint.Y -= planeHeight;
                else
                    refPoint.Y += planeHeight;

                // The selected plane's lines are drawn two pixels wider; the width is restored
                // after this tick so later ticks use the normal width.
                if (tick.RecordNumber == selectedRecord)
                    gridPen.Width += 2;
                if (!lightMode)
                {
                    gfx.DrawLine(gridPen, endTick, refPoint);
                    gfx.DrawLine(gridPen, endTick, headTick);
                }
                int hookBackToAxis = horizontalLabelCorrectionDistance;
                Point backHookEnd;
                if (side == Side.Right)
                    backHookEnd = new Point(tick.TickLocation.X + hookBackToAxis, tick.TickLocation.Y);
                else
                    backHookEnd = new Point(tick.TickLocation.X - hookBackToAxis, tick.TickLocation.Y);

                // The hook from the axis toward the label is drawn only for labeled ticks.
                if (!tick.PaintGridHookOnly)
                    gfx.DrawLine(gridPen, tick.TickLocation, backHookEnd);
                
                if (tick.RecordNumber == selectedRecord)
                    gridPen.Width -= 2;
            }
            foreach (GenericTick tick in ticks)
            {
                // The hook-only tick for the selected plane has no text to draw.
                if (tick.PaintGridHookOnly)
                    continue;

                var size = gfx.MeasureString(tick.Text, font);

                Point textOrigin = tick.LabelLocation;
                // On the right side the label location is already the left edge of the text.
                if (side == Side.Right)
                {
                    // no correction needed, because tick.LabelLocation already takes this into account
                }
                else
                    textOrigin.X -= (int)Math.Ceiling(size.Width);


                // Labels that would cross the end of the axis are skipped instead of clipped.
                if (IsPaintable(size, textOrigin))
                    gfx.DrawString(tick.Text, font, text, textOrigin);
            }
        }
    }
}
