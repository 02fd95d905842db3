/*
 * Draws band overlays for the spectrum curves of one chart and handles mouse interaction with
 * them: band rectangles or band lines, peak, RMS and peak-frequency lines, alert/alarm limit
 * lines, limit curves, collapsed-band triangles, and text labels placed where they overlap as
 * little as possible. UpdateBandMetadata keeps one ChartBandMetadata per curve band. PaintBands
 * fills that object's hit rectangles during paint, and OnMouseMove later tests the cursor against
 * those rectangles to set highlight flags and invalidate, so hover always depends on the previous
 * paint. PaintBands makes three passes over the bands and collects labels in a list that it draws
 * at the end; FindFreeRectangle and FindFreeLabelLocation search grids of candidate positions
 * against earlier labels and forbidden rectangles. Label texts come from templates whose
 * %-placeholders GetSomeLabelHelp replaces, and dragging a sideband or harmonic marker runs
 * through a timer between mouse down and mouse up.
 */
using qualelia.FFT.Managed;
using qualelia.FFT.View.ContentConfig;
using qualelia.View.FFT.Placeholders;
using qualelia.View;
using qualelia.View.FFT;
using qualelia.View.FFT.Properties;
using qualelia.View.Interfaces;
using qualelia.View.Utility;
using DoubleEx = qualelia.View.Utility.DoubleEx;
using qualelia.View.Utility.Overlay;
using qualeliaDataCommon;
using cytaRio.Shared.Inspectra;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
    /// <summary>
    /// Band, limit and label layer on top of the base slave chart. Per-band state lives in the
    /// bandMetadata dictionary, and per-paint layout state lives in labels, forbiddenRectangles,
    /// indexedRectangles and indexedBandsByLeftBound, which PaintBands rebuilds on every call.
    /// </summary>
    public class SpectrumSlaveChart: SlaveChart
    {
        /// <summary>
        /// General tooltip, shown either for the hovered collapsed marker or for the band whose
        /// collapse triangle is under the cursor; hidden when neither is set.
        /// </summary>
        private ToolTip tooltip = new ToolTip();
        /// <summary>
        /// Separate tooltip for a sideband marker under the cursor or being dragged, so its text
        /// can change without disturbing the general tooltip.
        /// </summary>
        private ToolTip tooltipForSidebandMarker = new ToolTip();
        /// <summary>
        /// Last position and text shown in the sideband tooltip; UpdateSidebandTooltip re-shows the
        /// tooltip only when one of the two differs.
        /// </summary>
        private Point tooltipForSidebandMarkerLocation = Point.Empty;
        private String tooltipForSidebandMarkerText;

        /// <summary>
        /// Placeholder table filled by the static constructor; each entry's index equals its array
        /// position and selects the matching case in GetSomeLabelHelp.
        /// </summary>
        static public Placeholder[] Placeholders;
        /// <summary>
        /// Colours for alert, alarm, lower and upper limits, used both for single limit lines
        /// (GetColor) and for limit curves (GetEventNumberColor).
        /// </summary>
        public static Color AlertColor = Color.FromArgb(255, 255, 188, 00);
        public static Color AlarmColor = Color.FromArgb(255, 255, 0, 0);
        public static Color LowerColor = Color.Green;
        public static Color UpperColor = Color.Blue;
        /// <summary>
        /// Half-width in pixels of the diamond path built in the constructor; the diamond spans 2 *
        /// diamondSize in each direction around its centre.
        /// </summary>
        protected const int diamondSize = 4;
        /// <summary>
        /// Diamond path kept in chart coordinates; MoveDiamondTo shifts it in place, so it must be
        /// moved before each FillPath/DrawPath.
        /// </summary>
        protected GraphicsPath diamond;

        /// <summary>
        /// Sideband or harmonic marker under the cursor when no button is pressed; during a drag
        /// (leftMouseMode 5) it is the marker being moved, and it is passed by ref so the marker
        /// manager can replace it.
        /// </summary>
        protected SlaveMarker movingSidebandOrHarmonicMarker = null;

        /// <summary>
        /// Random source for the jittered nearest-point attempts in the four-argument
        /// GetNearestPointOnLine.
        /// </summary>
        private Random r = new Random();

        /// <summary>
        /// Identifies which part of a band a label or highlight refers to; None means only the band
        /// as a whole.
        /// </summary>
        public enum BandPar { Peak = 0, PeakFreq = 1, RMS = 2, Lower = 3, Upper = 4, PeakAlert = 5, RMSAlert = 6, PeakAlarm = 7, RMSAlarm = 8, None = 9 };

        /// <summary>
        /// Chart-side state for one band of one curve: the view's metadata, hover flags, and the
        /// hit rectangles that the last PaintBands produced.
        /// </summary>
        public class ChartBandMetadata
        {
            /// <summary>
            /// Replaced in place by UpdateBandMetadata when curve settings change, so highlight
            /// flags and hit rectangles survive a settings refresh for the same band number.
            /// </summary>
            public ViewBandMetadata bandMetadata;

            /// <summary>
            /// Hover flags, set by OnMouseMove from the hit rectangles below and by HighlightBand
            /// from outside; PaintBands reads them to thicken lines, lighten shading and add hover
            /// labels.
            /// </summary>
            public bool HighlightCross;
            public bool HighlightPeakFreq;
            public bool HighlightPeak;
            public bool HighlightRMS;
            public bool HighlightLower;
            public bool HighlightUpper;
            public bool HighlightPeakAlert;
            public bool HighlightPeakAlarm;
            public bool HighlightRMSAlert;
            public bool HighlightRMSAlarm;
            public bool HighlightBand;
            /// <summary>
            /// Not a hover flag: when set on a curve that supports collapsed bands, a line band is
            /// drawn as a rectangle and a collapsed band as a thin strip; it is cleared only by
            /// ResetVisualizingBandsBetter.
            /// </summary>
            public bool VisualizeBandBetter;

            /// <summary>
            /// True when any hover flag is set; VisualizeBandBetter is deliberately not part of it.
            /// PaintBands' third pass skips bands for which this is false.
            /// </summary>
            public bool HighlightAnything
            {
                get
                {
                    return HighlightCross || HighlightPeakFreq || HighlightPeak || HighlightRMS || HighlightLower || HighlightUpper || HighlightPeakAlert || HighlightPeakAlarm || HighlightRMSAlert || HighlightRMSAlarm || HighlightBand;
                }
            }

            /// <summary>
            /// Hit rectangles in client pixels written by PaintBands (Peak, PeakFreq, RMS, Lower,
            /// Upper, Band and Triangle reset in pass 0; the alert/alarm ones assigned in pass 1).
            /// Empty rectangles never contain a point, so an unset feature cannot be hovered.
            /// </summary>
            public Rectangle MouseRectangleCross = Rectangle.Empty;
            public Rectangle MouseRectanglePeakFreq = Rectangle.Empty;
            public Rectangle MouseRectanglePeak = Rectangle.Empty;
            public Rectangle MouseRectangleRMS = Rectangle.Empty;
            public Rectangle MouseRectangleLower = Rectangle.Empty;
            public Rectangle MouseRectangleUpper = Rectangle.Empty;
            public Rectangle MouseRectanglePeakAlert = Rectangle.Empty;
            public Rectangle MouseRectanglePeakAlarm = Rectangle.Empty;
            public Rectangle MouseRectangleRMSAlert = Rectangle.Empty;
            public Rectangle MouseRectangleRMSAlarm = Rectangle.Empty;
            public Rectangle MouseRectangleBand = Rectangle.Empty;
            /// <summary>
            /// Bounding rectangle of the collapse triangle; OnMouseMove and OnMouseUp first test
            /// against it and then call PointIsInTriangle for the finer test.
            /// </summary>
            public Rectangle MouseRectangleTriangle = Rectangle.Empty;
        }

        /// <summary>
        /// Connector from a label box to the point on the band or limit line it belongs to;
        /// StartPoint is on the band side, EndPoint on the label box.
        /// </summary>
        private class LabelLine
        {
            public Point StartPoint;
            public Point EndPoint;
        }

        /// <summary>
        /// One label placed by PaintBands; all labels are collected during the passes and painted
        /// after them, lines first and boxes second.
        /// </summary>
        private class BandLabel
        {
            public Rectangle Rect;
            /// <summary>
            /// Only drawn when it differs from Point.Empty, in which case the diamond is moved
            /// there and filled with the curve colour.
            /// </summary>
            public Point DiamondLocation = Point.Empty;
            public LabelLine Line;
            public List<BandPar> BandParameters;
            /// <summary>
            /// Lines of label text; the paint step joins them with newline characters into one
            /// string.
            /// </summary>
            public List<String> Texts;
            public bool Highlight;
            public List<int> BandNumbers;
            public Guid CurveId;
            /// <summary>
            /// Default to double.MaxValue; event labels store the limit value in Y.
            /// </summary>
            public double X = double.MaxValue;
            public double Y = double.MaxValue;
            public int CurveColorIndex;
            /// <summary>
            /// Offset polygon of Line, computed lazily by FindFreeRectangle and cached so later
            /// searches in the same paint reuse it.
            /// </summary>
            public List<ClipperLib.IntPoint> PolygonOfLabelLine;
            public Color BandColor;
            /// <summary>
            /// Set for labels placed with FindFreeLabelLocation; a small filled circle is then
            /// drawn at the line start.
            /// </summary>
            public bool UseLabelStartCircle;
        }

        /// <summary>
        /// Per curve id, the chart-side metadata of each band; kept in step with the active curves
        /// by UpdateBandMetadata and read by painting, hover testing and the public highlight
        /// methods.
        /// </summary>
        Dictionary<Guid, List<SpectrumSlaveChart.ChartBandMetadata>> bandMetadata = new Dictionary<Guid, List<ChartBandMetadata>>();

        /// <summary>
        /// Groups a band's chart metadata, its computed result and its curve.
        /// </summary>
        private class BandAndCurve
        {
            public SpectrumSlaveChart.ChartBandMetadata ChartBandMetadata;
            public BandInformation BandInformation;
            public SpectrumSlaveCurve Curve;

            public BandAndCurve(SpectrumSlaveChart.ChartBandMetadata chartBandMetadata, BandInformation bandInformation, SpectrumSlaveCurve curve)
            {
                this.ChartBandMetadata = chartBandMetadata;
                this.BandInformation = bandInformation;
                this.Curve = curve;
            }

            /// <summary>
            /// Comparison delegate; when its first comparison returns 0, bands with an active peak
            /// sort before bands without one, and two active peaks sort by ascending peak value.
            /// </summary>
            public static int CompareBandAndCurve(BandAndCurve first, BandAndCurve second)
            {
                double firstX = first.BandInformation.Result.Lower;
                double firstY = first.BandInformation.Result.Upper;
                int result = firstX.CompareTo(firstY);
                if (result == 0)
                {
                    if (first.BandInformation.Result.PeakActive && second.BandInformation.Result.PeakActive)
                    {
                        return first.BandInformation.Result.Peak.CompareTo(second.BandInformation.Result.Peak);
                    }
                    else if (!first.BandInformation.Result.PeakActive && second.BandInformation.Result.PeakActive)
                    {
                        return 1;
                    }
                    else if (first.BandInformation.Result.PeakActive && !second.BandInformation.Result.PeakActive)
                    {
                        return -1;
                    }
                    return 0;
                }
                return result;
            }
        }

        /// <summary>
        /// Band result, chart metadata and curve bundled together; the mini rectangles and
        /// indexedBandsByLeftBound hold these triples.
        /// </summary>
        private class SpecificBand
        {
            public SpectrumSlaveChart.ChartBandMetadata ChartBandMetadata;
            public BandInformation BandInformation;
            public SpectrumSlaveCurve Curve;
            public SpecificBand(SpectrumSlaveChart.ChartBandMetadata chartBandMetadata, BandInformation bandInformation, SpectrumSlaveCurve curve)
            {
                this.ChartBandMetadata = chartBandMetadata;
                this.BandInformation = bandInformation;
                this.Curve = curve;
            }
        }

        /// <summary>
        /// Pixel rectangle of one band, or, through BandMiniRectangle, a slice of overlapping
        /// bands; Center is cached whenever PixelRect is assigned.
        /// </summary>
        private class BandRectangle
        {
            public List<SpecificBand> SpecificBands;
            Rectangle pixelRect;
            Point center;

            /// <summary>
            /// Used by BandMiniRectangle and Clone; the list is stored as given, and PixelRect
            /// starts empty until the caller assigns it.
            /// </summary>
            protected BandRectangle(List<SpecificBand> specificBands)
            {
                this.SpecificBands = specificBands;
                this.PixelRect = Rectangle.Empty;
            }

            /// <summary>
            /// Helper for the public constructor: wraps a single band into a one-element
            /// SpecificBands list.
            /// </summary>
            private BandRectangle(ChartBandMetadata chartBandMetadata, BandInformation bandInformation, SpectrumSlaveCurve curve)
            {
                this.SpecificBands = new List<SpecificBand>();
                this.SpecificBands.Add(new SpecificBand(chartBandMetadata, bandInformation, curve));
                this.PixelRect = Rectangle.Empty;
            }

            /// <summary>
            /// Computes the band's screen rectangle from its frequency range and from the height
            /// setting in endsAt. Collapsed bands, and bands whose chosen peak or RMS is inactive,
            /// use 0 as the top value; the bottom is the axis minimum when collapsedBandsEnabled is
            /// true (the caller passes BandStartsAtBottom) and value 0 otherwise.
            /// </summary>
            public BandRectangle(ChartBandMetadata chartBandMetadata, BandInformation bandInformation, SpectrumSlaveCurve curve, ScaleDouble baseScale, ScaleDouble valueScale, BandEndsAt endsAt, bool collapsedBandsEnabled, Size offset) : this(chartBandMetadata, bandInformation, curve)
            {
                bool collapsed = chartBandMetadata.bandMetadata.ShowCollapsed;
                double upPos;
                // Picks the value for the top edge. For example, with BandEndsAt.Peak, an active
                // peak of 2.5 and the band not collapsed, the top is at 2.5; if the peak is
                // inactive, the top falls through to 0.
                if (endsAt == BandEndsAt.Peak && bandInformation.Result.PeakActive && !collapsed)
                {
                    upPos = bandInformation.Result.Peak;
                }
                else if (endsAt == BandEndsAt.RMS && bandInformation.Result.RMSActive && !collapsed)
                {
                    upPos = bandInformation.Result.RMS;
                }
                else if (endsAt == BandEndsAt.MaximumLine && !collapsed)
                {
                    upPos = valueScale.Max;
                }
                else
                {
                    upPos = 0;
                }
                // Pixel rows grow downwards, so zeroPixel minus upPosPixel is the height; e.g.
                // zero at row 300 and top at row 120 give a height of 180.
                int upPosPixel = valueScale.TransformToPixel(upPos) + offset.Height;
                int zeroPixel = offset.Height + (collapsedBandsEnabled ? valueScale.TransformToPixel(valueScale.Min) : valueScale.TransformToPixel(0));
                // Horizontal extent from Lower to Upper on the base axis, shifted by the client
                // offset like the vertical values.
                int lowerLeft = baseScale.TransformToPixel(bandInformation.Result.Lower) + offset.Width;
                int width = (baseScale.TransformToPixel(bandInformation.Result.Upper) + offset.Width) - lowerLeft;
                int height = zeroPixel - upPosPixel;

                // RectangleExt.Create receives width and height that may be negative when the axes
                // run the other way; this code does not normalise them.
                this.PixelRect = RectangleExt.Create(lowerLeft, upPosPixel, width, height);
            }

            /// <summary>
            /// Setting the rectangle recomputes Center, so it stays consistent with PixelRect as
            /// long as the rectangle is only changed through this setter.
            /// </summary>
            public System.Drawing.Rectangle PixelRect
            {
                get
                {
                    return pixelRect;
                }
                set
                {
                    pixelRect = value;
                    // Integer midpoint; e.g. left 10, right 30, top 40, bottom 100 give a centre
                    // of (20, 70).
                    center = new Point((pixelRect.Left + pixelRect.Right) / 2, (pixelRect.Bottom + pixelRect.Top) / 2);
                }
            }

            public Point Center
            {
                get
                {
                    return center;
                }
            }

            /// <summary>
            /// Manhattan distance from the cached centre, used to rank mini rectangles by closeness
            /// to a label proposal.
            /// </summary>
            public int GetManhatDistanceTo(Point location)
            {
                return Math.Abs(this.center.X - location.X) + Math.Abs(this.center.Y - location.Y);
            }

            /// <summary>
            /// Orders rectangles left to right and, at equal left edges, top to bottom; PaintBands
            /// sorts with this before indexing them.
            /// </summary>
            public static int CompareWithPixels(BandRectangle first, BandRectangle second)
            {
                int result = first.PixelRect.Left.CompareTo(second.PixelRect.Left);
                if (result == 0)
                {
                    result = first.PixelRect.Top.CompareTo(second.PixelRect.Top);
                }
                return result;
            }

            /// <summary>
            /// Orders by top edge only, with smaller pixel rows (higher on screen) first.
            /// </summary>
            public static int CompareWithPixelsHeightOnly(BandRectangle first, BandRectangle second)
            {
                return first.PixelRect.Top.CompareTo(second.PixelRect.Top);
            }

            /// <summary>
            /// Copy with a new horizontal span but the same top and height; the clone gets its own
            /// list holding the same SpecificBand objects.
            /// </summary>
            public BandRectangle Clone(int newLeft, int newRight)
            {
                BandRectangle clone = new BandRectangle(new List<SpecificBand>(this.SpecificBands));
                Rectangle correctBounds = this.PixelRect;
                correctBounds.Location = new Point(newLeft, correctBounds.Top);
                correctBounds.Width = newRight - newLeft;
                clone.PixelRect = correctBounds;
                return clone;
            }
        }

        /// <summary>
        /// Vertical slice of one or more overlapping band rectangles between two consecutive x
        /// boundaries, produced by FillBandMiniRectangles.
        /// </summary>
        private class BandMiniRectangle : BandRectangle
        {
            public BandMiniRectangle(List<SpecificBand> specificBands, Rectangle pixelRect)
                : base(specificBands)
            {
                this.PixelRect = pixelRect;
            }
        }

        /// <summary>
        /// Sweep event for FillBandMiniRectangles: the x position where a band rectangle starts
        /// (true) or ends (false).
        /// </summary>
        private class StartOrEndBandRectangle
        {
            public bool StartTrueEndFalse;
            public BandRectangle BandRectangle;

            public StartOrEndBandRectangle(bool startTrueEndFalse, BandRectangle bandRectangle)
            {
                this.StartTrueEndFalse = startTrueEndFalse;
                this.BandRectangle = bandRectangle;
            }

            /// <summary>
            /// Sorts active rectangles by ascending top edge, so the highest rectangle on screen
            /// comes first.
            /// </summary>
            public static int CompareWithPixelsHeightOnlyInverse(StartOrEndBandRectangle first, StartOrEndBandRectangle second)
            {
                return first.BandRectangle.PixelRect.Top.CompareTo(second.BandRectangle.PixelRect.Top);
            }
        }

        /// <summary>
        /// Carries the reference point for the comparison delegate below, since List.Sort cannot
        /// pass it otherwise.
        /// </summary>
        private class BandMiniRectangleSorter
        {
            public Point Point;

            /// <summary>
            /// Prefers slices shared by fewer bands; among equal counts, the slice whose centre is
            /// closest in Manhattan distance to Point comes first.
            /// </summary>
            public int CompareWithDistanceToPointAndNbSpecificBands(BandMiniRectangle first, BandMiniRectangle second)
            {
                int result = first.SpecificBands.Count.CompareTo(second.SpecificBands.Count);

                if (result != 0)
                {
                    return result;
                }
                else
                {
                    return first.GetManhatDistanceTo(this.Point).CompareTo(second.GetManhatDistanceTo(this.Point));
                }
            }
        }

        /// <summary>
        /// Candidate label rectangle with its squared distance from the search start; implementing
        /// IComparable lets FindFreeRectangle sort candidates by distance with the plain
        /// List.Sort().
        /// </summary>
        public class RectWithMetadata : IComparable
        {
            public Rectangle Rect;
            public double Distance;

            /// <summary>
            /// Compares by Distance only; the argument is expected to be another RectWithMetadata.
            /// </summary>
            public int CompareTo(object obj)
            {
                RectWithMetadata otherRectWithMetadata = obj as RectWithMetadata;
                return this.Distance.CompareTo(otherRectWithMetadata.Distance);
            }
        }

        /// <summary>
        /// Curve id and band number pair returned by GetHighlightedBands.
        /// </summary>
        public class BandAndGuid
        {
            public Guid Guid;
            public int BandNumber;
            public BandAndGuid(Guid guid, int bandNumber)
            {
                this.Guid = guid;
                this.BandNumber = bandNumber;
            }
        }

        /// <summary>
        /// Whether the manager was already paused when a marker drag started, so OnMouseUp unpauses
        /// only when the drag itself paused it.
        /// </summary>
        private bool bWasPaused = false;

        public enum TriangleKind { Band, Marker };

        /// <summary>
        /// Builds the diamond path around the origin and attaches a second tick handler to the base
        /// class timer, which drives sideband and harmonic marker dragging.
        /// </summary>
        public SpectrumSlaveChart(SlaveGraphManager slaveManager)
            : base(slaveManager)
        {
            var center = new Point(0, 0);

            // Five points tracing the diamond, with the last repeating the first so AddLines
            // closes the outline; with diamondSize 4 the corners are at (-4,0), (0,4), (4,0) and
            // (0,-4).
            var points = new Point[]
            {
                new Point(center.X - diamondSize, center.Y),
                new Point(center.X, center.Y + diamondSize),
                new Point(center.X + diamondSize, center.Y),
                new Point(center.X, center.Y - diamondSize),
                new Point(center.X - diamondSize, center.Y)
            };

            this.diamond = new GraphicsPath();
            this.diamond.AddLines(points);

            // The base markersUpdateTimer gets this extra handler; it does nothing unless
            // leftMouseMode is 5.
            this.markersUpdateTimer.Tick += new EventHandler(this.markersUpdateTimer_Tick2);
        }

        /// <summary>
        /// Disposes the two tooltips and nulls them before the base dispose; later calls that touch
        /// the tooltips assume they still exist.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (tooltip != null)
                {
                    tooltip.Dispose();
                    tooltip = null;
                }
                if (this.tooltipForSidebandMarker != null)
                {
                    this.tooltipForSidebandMarker.Dispose();
                    this.tooltipForSidebandMarker = null;
                }
            }
            base.Dispose(disposing);      // base.Dispose should be last in this method.
        }

        /// <summary>
        /// Rectangles of all labels from the last PaintBands call, so other layers can avoid
        /// placing things over them; a new list is built on each access.
        /// </summary>
        public List<Rectangle> ReallyForbiddenRectanglesExternally
        {
            get
            {
                List<Rectangle> result = new List<Rectangle>();
                foreach (var label in this.labels)
                {
                    result.Add(label.Rect);
                }
                return result;
            }
        }

        /// <summary>
        /// The live dictionary, not a copy; callers that change it affect painting and hover
        /// directly.
        /// </summary>
        public Dictionary<Guid, List<ChartBandMetadata>> BandMetadata
        {
            get
            {
                return bandMetadata;
            }
        }

        /// <summary>
        /// Adds the sideband-markers command and a separator only when the view reports it can
        /// create such markers.
        /// </summary>
        protected override void AddOtherToContextMenuStrip()
        {
            base.AddOtherToContextMenuStrip();
            if (slaveManager.View.CanDoMarkersInSidebands())
            {
                ToolStripMenuItem markersInSidebands = new ToolStripMenuItem(qualelia.View.FFT.Properties.Resources.MarkersInSidebands, qualelia.View.FFT.Properties.Resources.marker1, DoMarkersInSidebands);
                menu.Items.Add(markersInSidebands);
                menu.Items.Add(new ToolStripSeparator());
            }
        }

        /// <summary>
        /// Menu handler that hands the request to the view.
        /// </summary>
        private void DoMarkersInSidebands(object sender, EventArgs e)
        {
            slaveManager.View.DoMarkersInSidebands();
        }

        /// <summary>
        /// Menu handler that toggles a curve: the item's Tag must hold the CurveMetadata; an
        /// existing curve is removed and the manager notified, a missing one is added. Other
        /// senders or tags are ignored.
        /// </summary>
        public void AddOrRemoveCurve(object sender, EventArgs args)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                CurveMetadata cmd = item.Tag as CurveMetadata;
                if (cmd != null)
                {
                    if (slaveManager.AcManager.HasCurveWithCurveId(cmd.CurveId))
                    {
                        slaveManager.AcManager.Remove(slaveManager.AcManager.GetCurveWithId(cmd.CurveId));
                        this.slaveManager.AfterCurveRemovedOrAdded();
                    }
                    else
                    {
                        this.slaveManager.AddCurve(cmd.CurveId);
                    }
                }
            }
        }

        /// <summary>
        /// The four drag-and-drop overrides only call the base implementations.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
        }

        protected override void OnDragOver(DragEventArgs drgevenOndragOvert)
        {
            base.OnDragOver(drgevenOndragOvert);
        }

        /// <summary>
        /// Timer tick while a sideband or harmonic marker is being dragged. The timer is stopped
        /// during the work and restarted at the end, so one tick's work finishes before the next
        /// interval begins; it is also called directly from OnMouseMove to react at once.
        /// </summary>
        private void markersUpdateTimer_Tick2(object sender, EventArgs e)
        {
            this.markersUpdateTimer.Stop();
            // Mode 5 is entered in OnMouseDown when the cursor is a split cursor and left in
            // OnMouseLeave; in any other mode the tick only restarts the timer.
            if (this.leftMouseMode == 5)
            {
                // Uses the current cursor position rather than a stored event location, because
                // ticks arrive without mouse event data.
                Point currentMouseLocation = this.PointToClient(Cursor.Position);
                if (this.movingSidebandOrHarmonicMarker != null)
                {
                    bool upperOrLower;
                    (this.slaveManager.MarkerManager as SpectrumSlaveMarkerManager).MoveSidebandOrHarmonicMarker(currentMouseLocation, ref movingSidebandOrHarmonicMarker, out upperOrLower);
                    this.UpdateSidebandTooltip(currentMouseLocation, upperOrLower);
                    // Multipliers between -1 and 1 are treated as sidebands and report a new
                    // offset; larger multipliers are harmonics and report a new tick frequency.
                    if (movingSidebandOrHarmonicMarker.HarmonicMultiplier >= -1 && movingSidebandOrHarmonicMarker.HarmonicMultiplier <= 1)
                    {
                        this.MarkerSidebandOffsetChanged(movingSidebandOrHarmonicMarker.Id, this.slaveManager.MarkerManager.GetSidebandOffsetWithId(movingSidebandOrHarmonicMarker.Id));
                    }
                    else
                    {
                        this.slaveManager.View.FrequencyMarkerMoved(movingSidebandOrHarmonicMarker.Id, this.slaveManager.MarkerManager.GetTickFreq(movingSidebandOrHarmonicMarker.Id));
                    }
                }
            }
            // Restarts unconditionally, so the timer keeps ticking until OnMouseUp stops it.
            this.markersUpdateTimer.Start();
        }

        /// <summary>
        /// With collapsed markers enabled, disables the last entry of the view's highlighted-marker
        /// list and returns true; returns false when the feature is off or nothing is highlighted.
        /// </summary>
        public bool DisableFirstHighlightedMarker()
        {
            if (this.slaveManager.MarkerManager.EnableCollapsedMarkers)
            {
                List<Guid> markersOnHover = this.slaveManager.View.GetHighlightedMarkers();
                if (markersOnHover.Count > 0)
                {
                    Guid guid = markersOnHover[markersOnHover.Count - 1];
                    this.slaveManager.View.ChangeMarkerEnabledState(guid, false);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Toggles the visibility of one highlighted band and returns true, or returns false when
        /// no highlighted band belongs to an existing curve. Despite the name, the band is toggled
        /// through VisualizeBand, not removed.
        /// </summary>
        public bool DeleteFirstHighlightedBand()
        {
            List<ChartBandMetadata> candidateChartBandMetadata = new List<ChartBandMetadata>();
            List<Guid> candidateChartBandMetadataCurveGuid = new List<Guid>();
            List<SpecificBand> currentSpecificBands = new List<SpecificBand>();
            // Passing true includes curves that do not support collapsed bands, unlike the click
            // handling in OnMouseUp.
            this.DeterminedOrderedHighlightedBands(ref candidateChartBandMetadata, ref candidateChartBandMetadataCurveGuid, ref currentSpecificBands, true);
            // currentSpecificBands is ordered by ascending left bound, so walking from the end
            // picks the highlighted band with the largest base position first.
            for (int i = currentSpecificBands.Count - 1; i >= 0; i--)
            {
                SpecificBand specificBand = currentSpecificBands[i];
                int index = candidateChartBandMetadata.IndexOf(specificBand.ChartBandMetadata);
                if (index >= 0)
                {
                    Guid curveGuid = candidateChartBandMetadataCurveGuid[index];
                    var currCurve = this.slaveManager.AcManager.GetCurveWithId(curveGuid) as SpectrumSlaveCurve;
                    if (currCurve != null)
                    {
                        int bandNumber = specificBand.ChartBandMetadata.bandMetadata.BandNumber;
                        bool visible = this.slaveManager.View.BandIsVisible(curveGuid, bandNumber);
                        // The visibility change alters the layout, so the hover state is refreshed
                        // once the next paint has rebuilt the hit rectangles.
                        slaveManager.View.VisualizeBand(curveGuid, !visible ,bandNumber);
                        CallOnMouseMoveAfterPaint = true;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the band-wide flag and, unless the parameter is None, one feature flag of the first
        /// matching band, then repaints. Cross has no BandPar, so it is never set here. Nothing
        /// happens when the curve or band number is unknown.
        /// </summary>
        public void HighlightBand(Guid curveGuid, int bandNumber, bool highlightBand, BandPar highlightBandPar)
        {
            foreach (var key in this.bandMetadata.Keys)
            {
                if (key == curveGuid)
                {
                    // Find returns the first band with that number, or null.
                    ChartBandMetadata curMetadata = this.bandMetadata[key].Find(x => x.bandMetadata.BandNumber == bandNumber);
                    if (curMetadata != null)
                    {
                        curMetadata.HighlightBand = highlightBand;
                        if (highlightBandPar != BandPar.None)
                        {
                            if (highlightBandPar == BandPar.Lower)
                            {
                                curMetadata.HighlightLower = highlightBand;
                            }
                            else if (highlightBandPar == BandPar.Upper)
                            {
                                curMetadata.HighlightUpper = highlightBand;
                            }
                            else if (highlightBandPar == BandPar.Peak)
                            {
                                curMetadata.HighlightPeak = highlightBand;
                            }
                            else if (highlightBandPar == BandPar.RMS)
                            {
                                curMetadata.HighlightRMS = highlightBand;
                            }
                            else if (highlightBandPar == BandPar.PeakFreq)
                            {
                                curMetadata.HighlightPeakFreq = highlightBand;
                            }
                            else if (highlightBandPar == BandPar.PeakAlarm)
                            {
                                curMetadata.HighlightPeakAlarm = highlightBand;
                            }
                            else if (highlightBandPar == BandPar.PeakAlert)
                            {
                                curMetadata.HighlightPeakAlert = highlightBand;
                            }
                            else if (highlightBandPar == BandPar.RMSAlarm)
                            {
                                curMetadata.HighlightRMSAlarm = highlightBand;
                            }
                            else if (highlightBandPar == BandPar.RMSAlert)
                            {
                                curMetadata.HighlightRMSAlert = highlightBand;
                            }
                        }
                        // Returning right away keeps the loop from continuing over a dictionary
                        // already handled; only one curve id can match.
                        this.Invalidate();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Clears every hover flag of each band on curves that still exist, and requests a repaint
        /// if any flag actually changed.
        /// </summary>
        protected void ClearBandHighlighting()
        {
            foreach (var key in this.bandMetadata.Keys)
            {
                var currCurve = this.slaveManager.AcManager.GetCurveWithId(key) as SpectrumSlaveCurve;
                if (currCurve != null)
                {
                    foreach (var chartBandMetadata in this.bandMetadata[key])
                    {
                        bool orig0 = chartBandMetadata.HighlightCross;
                        bool orig1 = chartBandMetadata.HighlightPeak;
                        bool orig2 = chartBandMetadata.HighlightPeakFreq;
                        bool orig3 = chartBandMetadata.HighlightRMS;
                        bool orig4 = chartBandMetadata.HighlightLower;
                        bool orig5 = chartBandMetadata.HighlightUpper;
                        bool orig6 = chartBandMetadata.HighlightPeakAlert;
                        bool orig7 = chartBandMetadata.HighlightPeakAlarm;
                        bool orig8 = chartBandMetadata.HighlightRMSAlarm;
                        bool orig9 = chartBandMetadata.HighlightRMSAlert;
                        bool orig10 = chartBandMetadata.HighlightBand;
                        chartBandMetadata.HighlightCross = false;
                        chartBandMetadata.HighlightPeak = false;
                        chartBandMetadata.HighlightPeakFreq = false;
                        chartBandMetadata.HighlightRMS = false;
                        chartBandMetadata.HighlightLower = false;
                        chartBandMetadata.HighlightUpper = false;
                        chartBandMetadata.HighlightPeakAlarm = false;
                        chartBandMetadata.HighlightPeakAlert = false;
                        chartBandMetadata.HighlightRMSAlarm = false;
                        chartBandMetadata.HighlightRMSAlert = false;
                        chartBandMetadata.HighlightBand = false;
                        // Comparing before and after limits repaints to bands that had something
                        // highlighted; repeated Invalidate calls only mark the control dirty
                        // again.
                        if (orig0 != chartBandMetadata.HighlightCross ||
                            orig1 != chartBandMetadata.HighlightPeak ||
                            orig2 != chartBandMetadata.HighlightPeakFreq ||
                            orig3 != chartBandMetadata.HighlightRMS ||
                            orig4 != chartBandMetadata.HighlightLower ||
                            orig5 != chartBandMetadata.HighlightUpper ||
                            orig6 != chartBandMetadata.HighlightPeakAlert ||
                            orig7 != chartBandMetadata.HighlightPeakAlarm ||
                            orig8 != chartBandMetadata.HighlightRMSAlarm ||
                            orig9 != chartBandMetadata.HighlightRMSAlert ||
                            orig10 != chartBandMetadata.HighlightBand)
                        {
                            this.Invalidate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Areas that labels must not cover, rebuilt in PaintBands pass 0: the legend bounds plus
        /// padded strips around band edges, peak, RMS and limit lines, peak-frequency lines and
        /// collapse triangles.
        /// </summary>
        List<Rectangle> forbiddenRectangles = new List<Rectangle>();

        /// <summary>
        /// Read-only views of the current tooltip targets, for callers outside this chart.
        /// </summary>
        public SlaveMarker TooltipMarker { get { return tooltipMarker; } }
        public ChartBandMetadata TooltipChartBandMetadata { get { return tooltipCbm; } }
        public Guid TooltipChartBandMetadataCurveGuid { get { return tooltipChartBandMetadataCurveGuid; } }

        /// <summary>
        /// Remember the current tooltip targets so a tooltip is only re-shown when the target
        /// changes.
        /// </summary>
        private SlaveMarker tooltipMarker = null;
        private ChartBandMetadata tooltipCbm = null;
        private Guid tooltipChartBandMetadataCurveGuid = Guid.Empty;
        /// <summary>
        /// Mouse location recorded when a band or feature was hovered with hover highlighting
        /// enabled; PaintBands anchors hover labels here and resets it to Point.Empty when nothing
        /// is hovered.
        /// </summary>
        Point HoverPoint = Point.Empty;
        /// <summary>
        /// Cursor-sized rectangle at HoverPoint; label searches asked not to sit behind the cursor
        /// reject candidates that overlap it.
        /// </summary>
        System.Drawing.Rectangle MousePointerRectangleWhenHover = Rectangle.Empty;

        /// <summary>
        /// Set when a band change will move the hit rectangles; the next non-printing PaintBands
        /// clears it and replays a mouse move so the highlights match the new layout.
        /// </summary>
        public bool CallOnMouseMoveAfterPaint = false;

        /// <summary>
        /// Hover handling in a fixed order: legend, base behaviour, drag-line early exit,
        /// sideband/harmonic marker hover, collapsed-marker hover, marker drag, and finally band
        /// hit testing. Each earlier stage that claims the mouse returns before the band flags are
        /// touched.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e, ref Cursor newCursor)
        {
            // The legend is given the event first; its result only decides whether the cursor may
            // later be reset to an arrow.
            bool legendCursor = this.slaveManager.Legend.MouseMove(e);

            // e.location seems incorrect when the track bar is visible???, so we use the code below instead
            // The offset is to fix wrong tooltip location in some scenarios
            Point point = new Point(this.PointToClient(Control.MousePosition).X, (int)(this.PointToClient(Control.MousePosition).Y + 0.5 * this.Cursor.Size.Height));

            // e.location seems incorrect when the track bar is visible???, so required point is used in the code below
            base.OnMouseMove(e, ref newCursor);

            // While a drag line is moved, band highlights and tooltips are left as they were.
            if (this.slaveManager.View.IsDraggingDragLine())
            {
                return;
            }

            // Marker hover is only checked with no button down; a hit shows the split cursor and
            // the sideband tooltip and remembers the marker so OnMouseDown can start dragging it.
            if (e.Button == MouseButtons.None)
            {
                bool upperOrLower;
                // The manager reports through upperOrLower which side of the marker the cursor is
                // on, which selects the tooltip text.
                var marker = (this.slaveManager.MarkerManager as SpectrumSlaveMarkerManager).MouseOverSidebandOrHarmonic(e, out upperOrLower);
                if (marker != null)
                {
                    newCursor = Cursors.VSplit;
                    this.movingSidebandOrHarmonicMarker = marker;
                    this.UpdateSidebandTooltip(e.Location, upperOrLower);
                    return;
                }
                this.movingSidebandOrHarmonicMarker = null;
            }

            // When a collapsed marker is hovered, band highlights are cleared and the marker
            // tooltip takes over; the method ends there so bands are not highlighted under a
            // marker.
            if (e.Button == MouseButtons.None && this.slaveManager.MarkerManager.EnableCollapsedMarkers)
            {
                bool anyHighlighted, disabledHighlights;
                // Returns true when the mouse is over a collapsed marker; the two out flags are
                // not used here.
                if (this.slaveManager.MarkerManager.UpdateHighlightedMarkers(e, out anyHighlighted, out disabledHighlights))
                {
                    newCursor = System.Windows.Forms.Cursors.Arrow;
                    this.ClearBandHighlighting();
                    SlaveMarker tooltipMarker = null;
                    // The tooltip uses the first highlighted marker, and it is only shown again
                    // when that marker differs from the one shown before.
                    var markersOnHover = this.slaveManager.View.GetHighlightedMarkers();
                    if (markersOnHover.Count > 0)
                    {
                        tooltipMarker = this.slaveManager.MarkerManager.GetCurrentMarkerWithId(markersOnHover[0]);
                    }
                    if (tooltipMarker != null && this.tooltipMarker != tooltipMarker)
                    {
                        tooltip.Show(slaveManager.View.GetMarkerTooltip(tooltipMarker.Id), this, point);
                    }
                    this.tooltipMarker = tooltipMarker;
                    return;
                }
                // No collapsed marker is hovered, so the marker tooltip target is forgotten; the
                // tooltip itself is hidden further down if no band needs it.
                this.tooltipMarker = null;
            }

            // While dragging with the left button, the timer does the work. Starting it here and
            // calling the tick once moves the marker immediately; later moves during the drag only
            // return.
            if (this.leftMouseMode == 5 && e.Button == MouseButtons.Left)
            {
                if (!this.markersUpdateTimer.Enabled)
                {
                    UpdateMarkerUpdateTimerInterval(-1);
                    this.markersUpdateTimer.Start();
                    this.markersUpdateTimer_Tick2(null, null);
                }
                return;
            }

            // The base class or the legend may have chosen a resize or split cursor; in that case
            // the cursor is not reset to an arrow below.
            bool changed = newCursor == Cursors.SizeWE || newCursor == Cursors.SizeNS || newCursor == Cursors.VSplit || legendCursor;
            bool bandFeaturesHighlighted = false;
            bool somethingChanged = false;
            bool somethingHighLightedStrongly = false;

            // save current tooltipCbm for comparison later on
            ChartBandMetadata origTooltipCbm = tooltipCbm;
            // Cleared before the loop and set again only if a collapse triangle is hit, so leaving
            // the triangle hides the band-name tooltip.
            tooltipCbm = null;

            // Global hover settings decide whether a hit counts as a highlighted feature, which in
            // turn decides whether HoverPoint is recorded.
            BandsAndEventsSettings settings = slaveManager.View.GetBandsAndEventsSettings();

            // For every band of every existing curve, all flags are reset and then set again from
            // the hit rectangles of the last paint; bands of curves with ShowBands off end up with
            // no flags.
            foreach (var key in this.bandMetadata.Keys)
            {
                var currCurve = this.slaveManager.AcManager.GetCurveWithId(key) as SpectrumSlaveCurve;
                if (currCurve != null)
                {
                    bool collapsedBandSupported = currCurve.CollapsedBandSupported;
                    foreach (var chartBandMetadata in this.bandMetadata[key])
                    {
                        // A band counts as hovered for labelling only when the matching hover
                        // option is on; somethingHighLightedStrongly records a hit regardless of
                        // settings.
                        bool bandsEnabledMost = settings.HighlightBandOnHover;
                        bool bandFeaturesEnabledMost = settings.HighlightFeatureOnHover;
                        bool orig0 = chartBandMetadata.HighlightCross;
                        bool orig1 = chartBandMetadata.HighlightPeak;
                        bool orig2 = chartBandMetadata.HighlightPeakFreq;
                        bool orig3 = chartBandMetadata.HighlightRMS;
                        bool orig4 = chartBandMetadata.HighlightLower;
                        bool orig5 = chartBandMetadata.HighlightUpper;
                        bool orig6 = chartBandMetadata.HighlightPeakAlert;
                        bool orig7 = chartBandMetadata.HighlightPeakAlarm;
                        bool orig8 = chartBandMetadata.HighlightRMSAlarm;
                        bool orig9 = chartBandMetadata.HighlightRMSAlert;
                        bool orig10 = chartBandMetadata.HighlightBand;
                        chartBandMetadata.HighlightCross = false;
                        chartBandMetadata.HighlightPeak = false;
                        chartBandMetadata.HighlightPeakFreq = false;
                        chartBandMetadata.HighlightRMS = false;
                        chartBandMetadata.HighlightLower = false;
                        chartBandMetadata.HighlightUpper = false;
                        chartBandMetadata.HighlightPeakAlarm = false;
                        chartBandMetadata.HighlightPeakAlert = false;
                        chartBandMetadata.HighlightRMSAlarm = false;
                        chartBandMetadata.HighlightRMSAlert = false;
                        chartBandMetadata.HighlightBand = false;

                        // Several rectangles can contain the point at once, e.g. a peak line
                        // inside the band rectangle, so each test runs independently and can set
                        // its own flag.
                        if (currCurve.ShowBands)
                        {
                            // Uses e.Location here, while the tooltip uses the point computed from
                            // Control.MousePosition.
                            if (chartBandMetadata.MouseRectanglePeak.Contains(e.Location))
                            {
                                somethingHighLightedStrongly = true;
                                chartBandMetadata.HighlightPeak = true;
                                bandFeaturesHighlighted = bandFeaturesHighlighted || bandFeaturesEnabledMost;
                            }
                            if (chartBandMetadata.MouseRectanglePeakFreq.Contains(e.Location))
                            {
                                somethingHighLightedStrongly = true;
                                chartBandMetadata.HighlightPeakFreq = true;
                                bandFeaturesHighlighted = bandFeaturesHighlighted || bandFeaturesEnabledMost;
                            }
                            if (chartBandMetadata.MouseRectangleRMS.Contains(e.Location))
                            {
                                somethingHighLightedStrongly = true;
                                chartBandMetadata.HighlightRMS = true;
                                bandFeaturesHighlighted = bandFeaturesHighlighted || bandFeaturesEnabledMost;
                            }
                            if (chartBandMetadata.MouseRectangleLower.Contains(e.Location))
                            {
                                somethingHighLightedStrongly = true;
                                chartBandMetadata.HighlightLower = true;
                                bandFeaturesHighlighted = bandFeaturesHighlighted || bandFeaturesEnabledMost;
                            }
                            if (chartBandMetadata.MouseRectangleUpper.Contains(e.Location))
                            {
                                somethingHighLightedStrongly = true;
                                chartBandMetadata.HighlightUpper = true;
                                bandFeaturesHighlighted = bandFeaturesHighlighted || bandFeaturesEnabledMost;
                            }
                            // Alert and alarm hits only count as highlighted features when the
                            // band has metadata for that event and event hover highlighting is
                            // enabled.
                            if (chartBandMetadata.MouseRectangleRMSAlarm.Contains(e.Location))
                            {
                                somethingHighLightedStrongly = true;
                                chartBandMetadata.HighlightRMSAlarm = true;
                                if (chartBandMetadata.bandMetadata.BandEventMetadata.Find(x => x.EventNumber == TeachEventNumbers.RMSAlarm) != null)
                                {
                                    bandFeaturesHighlighted = bandFeaturesHighlighted || settings.HighlightEventOnHover;
                                }
                            }
                            if (chartBandMetadata.MouseRectangleRMSAlert.Contains(e.Location))
                            {
                                somethingHighLightedStrongly = true;
                                chartBandMetadata.HighlightRMSAlert = true;
                                if (chartBandMetadata.bandMetadata.BandEventMetadata.Find(x => x.EventNumber == TeachEventNumbers.RMSAlert) != null)
                                {
                                    bandFeaturesHighlighted = bandFeaturesHighlighted || settings.HighlightEventOnHover;
                                }
                            }
                            if (chartBandMetadata.MouseRectanglePeakAlert.Contains(e.Location))
                            {
                                somethingHighLightedStrongly = true;
                                chartBandMetadata.HighlightPeakAlert = true;
                                if (chartBandMetadata.bandMetadata.BandEventMetadata.Find(x => x.EventNumber == TeachEventNumbers.PeakAlert) != null)
                                {
                                    bandFeaturesHighlighted = bandFeaturesHighlighted || settings.HighlightEventOnHover;
                                }
                            }
                            if (chartBandMetadata.MouseRectanglePeakAlarm.Contains(e.Location))
                            {
                                somethingHighLightedStrongly = true;
                                chartBandMetadata.HighlightPeakAlarm = true;
                                if (chartBandMetadata.bandMetadata.BandEventMetadata.Find(x => x.EventNumber == TeachEventNumbers.PeakAlarm) != null)
                                {
                                    bandFeaturesHighlighted = bandFeaturesHighlighted || settings.HighlightEventOnHover;
                                }
                            }

                            // Any point inside the band area highlights the band as a whole;
                            // HighlightBandOnHover decides whether that counts for labels.
                            if (chartBandMetadata.MouseRectangleBand.Contains(e.Location))
                            {
                                somethingHighLightedStrongly = true;
                                chartBandMetadata.HighlightBand = true;
                                bandFeaturesHighlighted = bandFeaturesHighlighted || bandsEnabledMost;
                            }

                            // The triangle is tested only on curves that support collapsed bands;
                            // the cheap rectangle test runs before the exact triangle check, and a
                            // hit also makes this band the tooltip target.
                            if (collapsedBandSupported && chartBandMetadata.MouseRectangleTriangle.Contains(e.Location))
                            {
                                if (this.PointIsInTriangle(chartBandMetadata, e.Location))
                                {
                                    somethingHighLightedStrongly = true;
                                    chartBandMetadata.HighlightBand = true;
                                    bandFeaturesHighlighted = bandFeaturesHighlighted || bandsEnabledMost;
                                    this.tooltipCbm = chartBandMetadata;
                                    this.tooltipChartBandMetadataCurveGuid = key;
                                }
                            }
                        }

                        // Any flag that differs from its value before this move marks the chart
                        // for a repaint.
                        if (orig0 != chartBandMetadata.HighlightCross ||
                            orig1 != chartBandMetadata.HighlightPeak ||
                            orig2 != chartBandMetadata.HighlightPeakFreq ||
                            orig3 != chartBandMetadata.HighlightRMS ||
                            orig4 != chartBandMetadata.HighlightLower ||
                            orig5 != chartBandMetadata.HighlightUpper ||
                            orig6 != chartBandMetadata.HighlightPeakAlert ||
                            orig7 != chartBandMetadata.HighlightPeakAlarm ||
                            orig8 != chartBandMetadata.HighlightRMSAlarm ||
                            orig9 != chartBandMetadata.HighlightRMSAlert ||
                            orig10 != chartBandMetadata.HighlightBand)
                        {
                            somethingChanged = true;
                        }
                    }
                }
            }
            if (somethingChanged)
            {
                this.Invalidate();
            }

            // The band-name tooltip is shown only when the hovered triangle belongs to a different
            // band than before, so moving within the same triangle leaves it in place.
            if (this.tooltipCbm != null && origTooltipCbm != this.tooltipCbm)
            {
                tooltip.Show(this.tooltipCbm.bandMetadata.Name, this, point);
            }

            // The band table is told to highlight whenever hover flags changed, including when
            // they were all cleared.
            var bandTableManager = (this.slaveManager as SpectrumManager).BandTableManager;
            if (somethingChanged && bandTableManager != null)
            {
                bandTableManager.EnableBandHighlighting(true);
            }

            // HoverPoint is only updated when something was hit and the hit counts under the hover
            // settings; when nothing was hit at all, it is cleared so labels return to their
            // default positions.
            if (somethingHighLightedStrongly)
            {
                if (bandFeaturesHighlighted)
                {
                    if (!changed)
                    {
                        newCursor = Cursors.Arrow;
                    }
                    // A location of (0,0) is not stored, because Point.Empty means "no hover
                    // point" throughout PaintBands.
                    if (e.Location != Point.Empty)
                    {
                        HoverPoint = e.Location;
                        MousePointerRectangleWhenHover = new Rectangle(e.Location, Cursor.Size);
                    }
                }
            }
            else
            {
                // Clearing it also disables the behind-cursor avoidance in the label searches,
                // which needs a non-empty HoverPoint.
                HoverPoint = Point.Empty;
            }

            // Hidden only when neither a marker nor a triangle tooltip is active after this move.
            if (tooltipMarker == null && tooltipCbm == null)
            {
                tooltip.Hide(this);
            }

            // The sideband tooltip stays while a sideband marker is hovered or dragged.
            if (movingSidebandOrHarmonicMarker == null)
            {
                this.tooltipForSidebandMarker.Hide(this);
            }
        }

        /// <summary>
        /// Shows the sideband tooltip for the current marker, or hides it for harmonics
        /// (multipliers outside -1..1); does nothing when no marker is set.
        /// </summary>
        private void UpdateSidebandTooltip(Point location, bool upperTrueLowerFalse)
        {
            if (movingSidebandOrHarmonicMarker != null)
            {
                var harmMultiplier = this.movingSidebandOrHarmonicMarker.HarmonicMultiplier;
                // Same sideband range as in the timer tick and OnMouseUp, so only sideband markers
                // get this tooltip.
                if (harmMultiplier <= 1 && harmMultiplier >= -1)
                {
                    // The offset is to fix wrong tooltip location in some scenarios
                    Point point = new Point(location.X, (int)(location.Y + 0.5 * Cursor.Size.Height));
                    // The offset point is remembered for comparison, so the tooltip is only hidden
                    // and re-shown when its position or text really changes.
                    var locationOfTooltip = point;
                    var s = (this.slaveManager.MarkerManager as SpectrumSlaveMarkerManager).GetSidebandTooltip(movingSidebandOrHarmonicMarker.Id, upperTrueLowerFalse);
                    if (this.tooltipForSidebandMarkerLocation != locationOfTooltip || s != tooltipForSidebandMarkerText)
                    {
                        this.tooltipForSidebandMarker.Hide(this);
                        this.tooltipForSidebandMarker.Show(s, this, point);
                        this.tooltipForSidebandMarkerLocation = locationOfTooltip;
                        tooltipForSidebandMarkerText = s;
                    }
                }
                else
                {
                    // Harmonic markers get no sideband tooltip, so any previous one is hidden.
                    this.tooltipForSidebandMarker.Hide(this);
                }
            }
        }

        /// <summary>
        /// Leaving the chart drops every hover state: marker highlights, tooltips, the tracked
        /// marker, band flags, HoverPoint and band table highlighting; it also ends any drag mode
        /// by setting leftMouseMode to -1.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Clears marker highlighting in the manager before the chart's own state is reset.
            this.slaveManager.MarkerManager.ClearMarkersToHighlight();
            tooltip.Hide(this);
            this.tooltipCbm = null;
            this.tooltipMarker = null;
            this.tooltipForSidebandMarker.Hide(this);
            this.movingSidebandOrHarmonicMarker = null;

            // A repaint is needed only if at least one band had any flag set before clearing.
            bool somethingChanged = false;
            foreach (var key in this.bandMetadata.Keys)
            {
                foreach (var chartBandMetadata in this.bandMetadata[key])
                {
                    if (chartBandMetadata.HighlightAnything)
                    {
                        somethingChanged = true;
                    }
                    chartBandMetadata.HighlightCross = false;
                    chartBandMetadata.HighlightPeak = false;
                    chartBandMetadata.HighlightPeakFreq = false;
                    chartBandMetadata.HighlightRMS = false;
                    chartBandMetadata.HighlightLower = false;
                    chartBandMetadata.HighlightUpper = false;
                    chartBandMetadata.HighlightPeakAlarm = false;
                    chartBandMetadata.HighlightPeakAlert = false;
                    chartBandMetadata.HighlightRMSAlarm = false;
                    chartBandMetadata.HighlightRMSAlert = false;
                    chartBandMetadata.HighlightBand = false;
                }
            }
            if (somethingChanged)
            {
                this.Invalidate();
            }
            HoverPoint = Point.Empty;

            // The band table is told to stop highlighting even if no band was highlighted.
            var bandTableManager = (this.slaveManager as SpectrumManager).BandTableManager;
            if (bandTableManager != null)
            {
                bandTableManager.EnableBandHighlighting(false);
            }
            // Ends a possible drag; the timer tick checks this mode and stops moving the marker.
            this.leftMouseMode = -1;
        }

        /// <summary>
        /// A press while the hover code has set a split cursor starts a marker drag: mode 5,
        /// remembering the earlier pause state and pausing the manager with code 2 so data updates
        /// do not move the markers during the drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (this.Cursor == Cursors.HSplit || this.Cursor == Cursors.VSplit)
            {
                this.leftMouseMode = 5;
                bWasPaused = this.slaveManager.Paused;
                this.slaveManager.Pause(2);
            }
        }

        /// <summary>
        /// Finishes a marker drag with a final move and report, or, for a click without movement in
        /// mode 2, toggles a collapsed marker or a collapsed band. The base handler runs last,
        /// after the mode has been used.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The final move uses the event location, then reports the result exactly as the timer
            // tick does, so the last position is not lost if no tick ran after the last mouse
            // move.
            if (this.leftMouseMode == 5 && e.Button == MouseButtons.Left)
            {
                // Stopped before the final move so a pending tick cannot move the marker again.
                this.markersUpdateTimer.Stop();
                if (this.movingSidebandOrHarmonicMarker != null)
                {
                    bool upperOrLower;
                    (this.slaveManager.MarkerManager as SpectrumSlaveMarkerManager).MoveSidebandOrHarmonicMarker(e, ref movingSidebandOrHarmonicMarker, out upperOrLower);
                    if (movingSidebandOrHarmonicMarker.HarmonicMultiplier >= -1 && movingSidebandOrHarmonicMarker.HarmonicMultiplier <= 1)
                    {
                        this.MarkerSidebandOffsetChanged(movingSidebandOrHarmonicMarker.Id, this.slaveManager.MarkerManager.GetSidebandOffsetWithId(movingSidebandOrHarmonicMarker.Id));
                    }
                    else
                    {
                        this.slaveManager.View.FrequencyMarkerMoved(movingSidebandOrHarmonicMarker.Id, this.slaveManager.MarkerManager.GetTickFreq(movingSidebandOrHarmonicMarker.Id));
                    }
                    this.UpdateSidebandTooltip(e.Location, upperOrLower);
                }
                // Unpauses only when the manager was running before the drag started.
                if (!bWasPaused)
                {
                    this.slaveManager.UnPause(2, false);
                }
            }
            else if (this.leftMouseMode == 2 && this.pMouseDown == e.Location)
            {
                // Clicks on collapsed markers take precedence over band triangles at the same
                // location.
                bool markerCollapseToggled = false;
                if (this.slaveManager.MarkerManager.EnableCollapsedMarkers)
                {
                    List<Guid> hoveredMarkers = new List<Guid>();
                    // GetHoveredMarkers fills the list; the last hovered marker has its collapsed
                    // state toggled.
                    this.slaveManager.MarkerManager.GetHoveredMarkers(e.Location, hoveredMarkers, true, true);
                    if (hoveredMarkers.Count > 0)
                    {
                        this.slaveManager.View.ChangeMarkerCollapsedState(hoveredMarkers[hoveredMarkers.Count - 1]);
                        markerCollapseToggled = true;
                    }
                }
                // Passing false limits the candidates to curves that support collapsed bands; the
                // band with the largest base position whose triangle contains the click is
                // toggled, and only one band changes per click.
                if (!markerCollapseToggled)
                {
                    List<ChartBandMetadata> candidateChartBandMetadata = new List<ChartBandMetadata>();
                    List<Guid> candidateChartBandMetadataCurveGuid = new List<Guid>();
                    List<SpecificBand> currentSpecificBands = new List<SpecificBand>();
                    this.DeterminedOrderedHighlightedBands(ref candidateChartBandMetadata, ref candidateChartBandMetadataCurveGuid, ref currentSpecificBands, false);
                    for (int i = currentSpecificBands.Count - 1; i >= 0; i--)
                    {
                        SpecificBand specificBand = currentSpecificBands[i];
                        int index = candidateChartBandMetadata.IndexOf(specificBand.ChartBandMetadata);
                        // The index comes from the candidate list, so PointIsInTriangle tests that
                        // candidate's triangle rectangle from the last paint.
                        if (index >= 0 && this.PointIsInTriangle(candidateChartBandMetadata[index], e.Location))
                        {
                            Guid curveGuid = candidateChartBandMetadataCurveGuid[index];
                            int bandNumber = specificBand.ChartBandMetadata.bandMetadata.BandNumber;
                            // Toggles the current collapsed state and asks for a hover refresh
                            // after the next paint, because the band's rectangles change.
                            bool collapsed = this.slaveManager.View.BandIsCollapsed(curveGuid, bandNumber);
                            this.slaveManager.View.CollapseBand(curveGuid, !collapsed, bandNumber);
                            CallOnMouseMoveAfterPaint = true;
                            break;
                        }
                    }
                }
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Fills two parallel lists (candidate metadata and its curve id at the same index) with
        /// highlighted bands, and a third with every band known to the last paint in ascending base
        /// position. A band qualifies when band hover is enabled on its curve and the band is
        /// highlighted, or feature hover is enabled and its Lower, Upper or Peak is highlighted.
        /// </summary>
        private void DeterminedOrderedHighlightedBands(ref List<ChartBandMetadata> candidateChartBandMetadata, ref List<Guid> candidateChartBandMetadataCurveGuid, ref List<SpecificBand> currentSpecificBands, bool allowEnableCollapsedToBeDisabled)
        {
            foreach (var kvp in this.bandMetadata)
            {
                var currCurve = this.slaveManager.AcManager.GetCurveWithId(kvp.Key) as SpectrumSlaveCurve;
                // With allowEnableCollapsedToBeDisabled false, curves without collapsed-band
                // support are skipped.
                if (currCurve != null && (allowEnableCollapsedToBeDisabled || currCurve.CollapsedBandSupported))
                {
                    bool bandsEnabled = currCurve.HighlightBandOnHover;
                    bool bandFeaturesEnabled = currCurve.HighlightFeatureOnHover;
                    if (bandsEnabled || bandFeaturesEnabled)
                    {
                        foreach (var chartBandMetadata in kvp.Value)
                        {
                            if ((bandsEnabled && chartBandMetadata.HighlightBand) || (bandFeaturesEnabled && (chartBandMetadata.HighlightLower || chartBandMetadata.HighlightUpper || chartBandMetadata.HighlightPeak)))
                            {
                                candidateChartBandMetadata.Add(chartBandMetadata);
                                candidateChartBandMetadataCurveGuid.Add(kvp.Key);
                            }
                        }
                    }
                }
            }
            // indexedBandsByLeftBound is null until the first PaintBands; its SortedDictionary
            // keys give the ascending order.
            if (this.indexedBandsByLeftBound != null)
            {
                foreach (var kvp in this.indexedBandsByLeftBound)
                {
                    currentSpecificBands.AddRange(kvp.Value);
                }
            }
        }

        /// <summary>
        /// Forwards the interactive marker's tick value to the view unless the manager reports NaN,
        /// meaning no value.
        /// </summary>
        protected override void InteractiveMarkerWasMoved()
        {
            double tickValue = this.slaveManager.MarkerManager.GetInteractiveMarkerTickValue();
            if (!double.IsNaN(tickValue))
            {
                this.slaveManager.View.FrequencyMarkerMoved(tickValue);
            }
        }

        /// <summary>
        /// Reports a sideband offset to the view divided by the unit factor of the marker being
        /// dragged; both callers pass that marker's id. NaN offsets are not reported.
        /// </summary>
        protected void MarkerSidebandOffsetChanged(Guid id, double sidebandOffset)
        {
            if (!double.IsNaN(sidebandOffset))
            {
                // E.g. an offset of 50 with a unit factor of 10 is reported as 5.
                double unitFactor = this.slaveManager.View.GetSidebandUnitFactor(this.movingSidebandOrHarmonicMarker.Id);
                this.slaveManager.View.MarkerSidebandOffsetChanged(id, sidebandOffset / unitFactor);
            }
        }

        /// <summary>
        /// Paints the base chart, then, if the manager is active, limit curves and bands (when data
        /// painting is on) and finally markers. Graphics settings are saved and restored around
        /// this.
        /// </summary>
        public override void DoPaint(Graphics gfx)
        {
            try
            {
                base.DoPaint(gfx);
                // The saved state is restored after the band and marker painting so the changed
                // smoothing and compositing settings do not leak to later painting.
                GraphicsState state = gfx.Save();
                gfx.SmoothingMode = SmoothingMode.None;
                gfx.CompositingQuality = CompositingQuality.HighSpeed;
                // Overflow errors during band or marker painting are logged and swallowed so the
                // rest of the paint still runs; any other exception is logged and rethrown wrapped
                // in a new Exception.
                if (this.slaveManager.Active)
                {
                    try
                    {
                        SlaveMarkerManager markerManager = this.slaveManager.MarkerManager;
                        if (this.paintData)
                        {
                            // Limit curves are drawn before bands, so band lines and labels end up
                            // on top of them.
                            if (this.slaveManager.View.GetBandsAndEventsSettings().DisplayLimitCurves)
                            {
                                PaintLimitCurves(gfx);
                            }
                            PaintBands(gfx);
                        }
                        // Markers drawn here are clipped to the front plane; when the manager uses
                        // an overlay, markers are not painted here.
                        if (markerManager.Enabled && !markerManager.UseOverlay)
                        {
                            // The previous clip is cloned so it can be restored after the markers.
                            Region oldClip = gfx.Clip.Clone();
                            gfx.SetClip(this.slaveManager.LayoutManager.FrontPlaneBounds, CombineMode.Intersect);
                            markerManager.PaintMarkers(gfx);
                            gfx.Clip = oldClip;
                        }
                    }
                    catch (OverflowException ex)
                    {
                        Logging.qualeliaLogger.Log(Logging.Level.Debug, "FFTView: Chart.DoPaint -> OverflowException");
                        Logging.qualeliaLogger.Log(Logging.Level.Debug, ex.StackTrace);
                    }
                }
                gfx.Restore(state);
            }
            catch (Exception ex)
            {
                // The wrapped exception repeats the message and the current stack trace.
                Logging.qualeliaLogger.DebugFormat("Exception in paint of this spectrum slave chart " + ex.Message + "  Stack trace = " + Environment.StackTrace);
                throw new Exception("Exception in paint of this spectrum slave chart " + ex.Message + "  Stack trace = " + Environment.StackTrace);
            }
        }

        /// <summary>
        /// Synchronises bandMetadata with the current curves and their settings: entries of removed
        /// curves are dropped, every curve gets a list, bands in the settings are updated or added
        /// by band number, and bands no longer in the settings are removed. Curves without settings
        /// keep their lists unchanged.
        /// </summary>
        protected void UpdateBandMetadata()
        {
            List<Guid> removedCurveIds = new List<Guid>();
            // Ids are collected first and removed afterwards, because removing from a Dictionary
            // while enumerating its keys throws.
            foreach (var key in this.bandMetadata.Keys)
            {
                if (!this.slaveManager.AcManager.HasCurveWithCurveId(key))
                {
                    removedCurveIds.Add(key);
                }
            }
            foreach (var curveId in removedCurveIds)
            {
                this.bandMetadata.Remove(curveId);
            }

            // Every curve gets an entry even when it has no settings, so later lookups such as
            // bandMetadata[id] in PaintBands find a list.
            foreach (SlaveCurve curve in this.slaveManager.AcManager.Curves)
            {
                List<ChartBandMetadata> chartBandMetadataList;
                if (!this.bandMetadata.TryGetValue(curve.GetCurveId(), out chartBandMetadataList))
                {
                    chartBandMetadataList = new List<ChartBandMetadata>();
                    this.bandMetadata.Add(curve.GetCurveId(), chartBandMetadataList);
                }
                CurveSettings curveSettings = this.slaveManager.View.GetCurveSettings(curve.GetCurveId());
                if (curveSettings != null)
                {
                    List<int> bandNumbers = new List<int>();
                    foreach (ViewBandMetadata viewBandMetadata in curveSettings.BandMetadata)
                    {
                        // Existing objects are reused so their hover flags and hit rectangles stay
                        // valid when only the metadata is refreshed.
                        ChartBandMetadata existing = GetChartBandMetadataWithBandNumber(viewBandMetadata.BandNumber, chartBandMetadataList);
                        if (existing != null)
                        {
                            existing.bandMetadata = viewBandMetadata;
                        }
                        else
                        {
                            chartBandMetadataList.Add(new ChartBandMetadata() { bandMetadata = viewBandMetadata });
                        }
                        bandNumbers.Add(viewBandMetadata.BandNumber);
                    }
                    // E.g. settings with bands 1 and 3 and a list holding 1, 2 and 3 leave 1 and
                    // 3, both updated.
                    chartBandMetadataList.RemoveAll(x => !bandNumbers.Contains(x.bandMetadata.BandNumber));
                }
            }
        }

        /// <summary>
        /// Returns null when the curve has no entry or the band number is missing.
        /// </summary>
        public ChartBandMetadata GetChartBandMetadata(Guid curveGuid, int bandNumber)
        {
            List<ChartBandMetadata> chartBandMetadataList;
            this.bandMetadata.TryGetValue(curveGuid, out chartBandMetadataList);
            if (chartBandMetadataList != null)
            {
                return chartBandMetadataList.Find(x => x.bandMetadata.BandNumber == bandNumber);
            }
            return null;
        }

        /// <summary>
        /// Linear search by band number returning the first match, or null.
        /// </summary>
        protected ChartBandMetadata GetChartBandMetadataWithBandNumber(int bandNumber, List<ChartBandMetadata> bandMetadataList)
        {
            foreach (var chartBandMetadata in bandMetadataList)
            {
                if (chartBandMetadata.bandMetadata.BandNumber == bandNumber)
                {
                    return chartBandMetadata;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the placeholder table and the upward triangle path. Static field initializers run
        /// before this body, so triangleGraphicsPathUp already exists here.
        /// </summary>
        static SpectrumSlaveChart()
        {
            // The array length must match the highest index used in GetSomeLabelHelp's switch plus
            // one; each Placeholder's first argument equals its slot.
            Placeholders = new Placeholder[47];
            Placeholders[0] = new Placeholder(0, "n", qualelia.View.FFT.Properties.Resources.BandNameComment);
            Placeholders[1] = new Placeholder(1, "nb", qualelia.View.FFT.Properties.Resources.BandNumberComment);
            Placeholders[2] = new Placeholder(2, "r", qualelia.View.FFT.Properties.Resources.RMSComment);
            Placeholders[3] = new Placeholder(3, "p", qualelia.View.FFT.Properties.Resources.PeakComment);
            Placeholders[4] = new Placeholder(4, "pf", qualelia.View.FFT.Properties.Resources.PeakFreqComment);
            Placeholders[5] = new Placeholder(5, "c", qualelia.View.FFT.Properties.Resources.CenterFrequencyComment);
            Placeholders[6] = new Placeholder(6, "d", qualelia.View.FFT.Properties.Resources.DeltaFrequencyComment);
            Placeholders[7] = new Placeholder(7, "l", qualelia.View.FFT.Properties.Resources.LowerFrequencyComment);
            Placeholders[8] = new Placeholder(8, "u", qualelia.View.FFT.Properties.Resources.UpperFrequencyComment);

            Placeholders[9] = new Placeholder(9, "ats", qualelia.View.FFT.Properties.Resources.AlertStatusStringComment);
            Placeholders[10] = new Placeholder(10, "ams", qualelia.View.FFT.Properties.Resources.AlarmStatusStringComment);
            Placeholders[11] = new Placeholder(11, "events", qualelia.View.FFT.Properties.Resources.AlertAndAlarmStatusStringComment);

            Placeholders[12] = new Placeholder(12, "atrmsl", Resources.LimitRMSAlertComment);
            Placeholders[13] = new Placeholder(13, "atpeakl", Resources.LimitPeakAlertComment);
            Placeholders[14] = new Placeholder(14, "amrmsl", Resources.LimitRMSAlarmComment);
            Placeholders[15] = new Placeholder(15, "ampeakl", Resources.LimitPeakAlarmComment);
            Placeholders[16] = new Placeholder(16, "atrmspc", Resources.PercentageRMSAlertComment);
            Placeholders[17] = new Placeholder(17, "atpeakpc", Resources.PercentagePeakAlertComment);
            Placeholders[18] = new Placeholder(18, "amrmspc", Resources.PercentageRMSAlarmComment);
            Placeholders[19] = new Placeholder(19, "ampeakpc", Resources.PercentagePeakAlarmComment);
            Placeholders[20] = new Placeholder(20, "v", Resources.MonitoredValueComment);
            Placeholders[21] = new Placeholder(21, "mtype", Resources.MonitoredTypeComment);
            Placeholders[22] = new Placeholder(22, "etype", Resources.EventTypeComment);
            Placeholders[23] = new Placeholder(23, "s", Resources.EventStatusComment);
            Placeholders[24] = new Placeholder(24, "lim", Resources.EventLimitComment);
            Placeholders[25] = new Placeholder(25, "pc", Resources.PercentageLimitComment);

            Placeholders[26] = new Placeholder(26, "sn", qualelia.View.FFT.Properties.Resources.SignalNameComment);
            Placeholders[27] = new Placeholder(27, "iu", qualelia.View.FFT.Properties.Resources.InputUnitComment);
            Placeholders[28] = new Placeholder(28, "su", qualelia.View.FFT.Properties.Resources.SpectrumUnitComment);
            Placeholders[29] = new Placeholder(29, "c1", qualelia.View.FFT.Properties.Resources.FirstComment);
            Placeholders[30] = new Placeholder(30, "c2", qualelia.View.FFT.Properties.Resources.SecondComment);
            Placeholders[31] = new Placeholder(31, "sp", qualelia.View.FFT.Properties.Resources.SamplingPeriodComment);
            Placeholders[32] = new Placeholder(32, "x", qualelia.View.FFT.Properties.Resources.XInteractiveMarkerComment);
            Placeholders[33] = new Placeholder(33, "y", qualelia.View.FFT.Properties.Resources.YInteractiveMarkerComment);

            Placeholders[34] = new Placeholder(34, "min", Resources.MinimumComment);
            Placeholders[35] = new Placeholder(35, "max", Resources.MaximumComment);
            Placeholders[36] = new Placeholder(36, "avg", qualelia.View.FFT.Properties.Resources.AverageComment);
            Placeholders[37] = new Placeholder(37, "rms", qualelia.View.FFT.Properties.Resources.RMSTimeComment);
            Placeholders[38] = new Placeholder(38, "crest", Resources.CrestComment);
            Placeholders[39] = new Placeholder(39, "imn", qualelia.View.FFT.Properties.Resources.InSpectraModuleNameComment);

            Placeholders[40] = new Placeholder(40, "xmouse", qualelia.View.FFT.Properties.Resources.XMouseComment);
            Placeholders[41] = new Placeholder(41, "ymouse", qualelia.View.FFT.Properties.Resources.YMouseComment);
            Placeholders[42] = new Placeholder(42, "tmouse", Resources.TMouseComment);
            Placeholders[43] = new Placeholder(43, "xmv", qualelia.View.FFT.Properties.Resources.XMarkerValueComment);
            Placeholders[44] = new Placeholder(44, "ymv", qualelia.View.FFT.Properties.Resources.YMarkerValueComment);
            Placeholders[45] = new Placeholder(45, "tmv", Resources.TMarkerValueComment);
            Placeholders[46] = new Placeholder(46, "nmv", qualelia.View.FFT.Properties.Resources.NMarkerValueComment);

            // The triangle is as high as it is wide, so with the size 10 the height is also 10.
            TrianglePixelHeight = TrianglePizelSize;
            // Base from (-5, 0) to (5, 0) and apex at (0, -10) for size 10: an upward triangle
            // whose base sits on the origin's row.
            Point ptTopLeft = new Point(-(TrianglePizelSize / 2), 0);
            Point ptTopRight = new Point(TrianglePizelSize / 2, 0);
            Point ptTopBot = new Point(0, -TrianglePixelHeight);
            triangleGraphicsPathUp.AddLine(ptTopLeft, ptTopRight);
            triangleGraphicsPathUp.AddLine(ptTopRight, ptTopBot);
            triangleGraphicsPathUp.AddLine(ptTopBot, ptTopLeft);
        }

        /// <summary>
        /// Band label from the BandLabel template in the current settings, with event placeholders
        /// disabled (event number -1) and missing values left empty instead of "?".
        /// </summary>
        private String GetBandLabel(ChartBandMetadata chartBandMetadata, BandInformation bandInformation)
        {
            String label = this.slaveManager.View.GetBandsAndEventsSettings().BandLabel;
            // Placeholders in the template are marked with the '%' character.
            List<PlaceholderInstance> list = PlaceholderInstance.ParseStringWithPlaceholders(label, Placeholders, '%');
            return GetSomeLabelHelp(chartBandMetadata, bandInformation, -1, this.slaveManager, label, list, false);
        }

        /// <summary>
        /// Overload for labels that are not tied to a band: no band or event, and missing values
        /// become "?".
        /// </summary>
        public string GetSomeLabelHelp(string label, IGraphManager manager, List<PlaceholderInstance> placeholderInstances)
        {
            return GetSomeLabelHelp(null, null, -1, manager, label, placeholderInstances, true);
        }

        /// <summary>
        /// Replaces each parsed placeholder in label with its value and returns the result.
        /// Placeholders are handled from last to first, so removing and inserting text at one
        /// StartIndex does not shift the indices of the ones still to come; e.g. with placeholders
        /// at 0 and 5, the one at 5 is replaced first and index 0 stays valid.
        /// </summary>
        public string GetSomeLabelHelp(ChartBandMetadata chartBandMetadata, BandInformation bandInformation, int eventNumber, IGraphManager manager, string label, List<PlaceholderInstance> placeholderInstances, bool useNotAvailableString)
        {
            String resultLabel = label;
            for (int i = placeholderInstances.Count - 1; i >= 0; i--)
            {
                var placeholderInstance = placeholderInstances[i];
                // FFT view instances carry their own curve, band, metadata and event number, which
                // override the method arguments for this and later iterations; when such an
                // instance has no curve, it is skipped and its text stays in the label.
                FFTViewPlaceholderInstance ffPlaceholderInstance = placeholderInstance as FFTViewPlaceholderInstance;
                ICurve curve = null;
                if (ffPlaceholderInstance != null)
                {
                    ffPlaceholderInstance.GetAdditionalInformation(manager, out curve, out bandInformation, out chartBandMetadata, out eventNumber);
                    if (curve == null)
                    {
                        continue;
                    }
                }

                try
                {
                    // The placeholder text is removed first; the value is inserted at the same
                    // index at the end of the iteration.
                    resultLabel = resultLabel.Remove(placeholderInstance.StartIndex, placeholderInstance.Length);
                }
                catch (Exception)
                {
                    throw;
                }
                // Missing values start as "?" or null; after the switch, null becomes "?" or an
                // empty string depending on useNotAvailableString.
                String stringThisTime = useNotAvailableString ? notAvailableString : null;
                Placeholder placeholder = placeholderInstance.Placeholder;
                int precision = placeholderInstance.Precision;
                int width = placeholderInstance.Width;

                // Cases are chosen by the placeholder's table index; an index with no case leaves
                // the default value.
                switch (placeholder.Index)
                {
                    case 0: // "n"
                        if (chartBandMetadata != null)
                        {
                            stringThisTime = chartBandMetadata.bandMetadata.Name;
                        }
                        break;
                    case 1: // "nb"
                        if (chartBandMetadata != null)
                        {
                            stringThisTime = chartBandMetadata.bandMetadata.BandNumber.ToString();
                        }
                        break;

                    // Measured values use FormatDouble with the placeholder's width and precision;
                    // inactive values produce null.
                    case 2: // "r"
                        if (bandInformation != null)
                        {
                            stringThisTime = bandInformation.Result.RMSActive ? FormatDouble(bandInformation.Result.RMS, width, precision) : null;
                        }
                        break;
                    case 3: // "p"
                        if (bandInformation != null)
                        {
                            stringThisTime = bandInformation.Result.PeakActive ? FormatDouble(bandInformation.Result.Peak, width, precision) : null;
                        }
                        break;
                    case 4: // "pf"
                        if (bandInformation != null)
                        {
                            stringThisTime = bandInformation.Result.PeakPositionActive ? FormatDouble(bandInformation.Result.PeakPosition, width, precision) : null;
                        }
                        break;
                    case 5: // "c"
                        if (bandInformation != null)
                        {
                            stringThisTime = FormatDouble(bandInformation.Result.Center, width, precision);
                        }
                        break;
                    case 6: // "d"
                        if (bandInformation != null)
                        {
                            stringThisTime = FormatDouble(bandInformation.Result.Delta, width, precision);
                        }
                        break;
                    case 7: // "l"
                        if (bandInformation != null)
                        {
                            stringThisTime = FormatDouble(bandInformation.Result.Lower, width, precision);
                        }
                        break;
                    case 8: // "u"
                        if (bandInformation != null)
                        {
                            stringThisTime = FormatDouble(bandInformation.Result.Upper, width, precision);
                        }
                        break;
                    // Status placeholders need band data and an event number from 0 to 3, so band
                    // labels (event -1) never fill them.
                    case 9: // "ats"
                        if (bandInformation != null && eventNumber >= 0 && eventNumber < 4)
                        {
                            int status;
                            stringThisTime = this.GetAlertOrAlarmStatusString(bandInformation, true, notAvailableString, out status);
                        }
                        break;
                    case 10: // "ams"
                        if (bandInformation != null && eventNumber >= 0 && eventNumber < 4)
                        {
                            int status;
                            stringThisTime = this.GetAlertOrAlarmStatusString(bandInformation, false, notAvailableString, out status);
                        }
                        break;
                    case 11: // "events"
                        if (bandInformation != null && eventNumber >= 0 && eventNumber < 4)
                        {
                            stringThisTime = this.GetAlertAndAlarmStatusString(bandInformation, notAvailableString);
                        }
                        break;
                    // Limit placeholders look up the event result by its number; a missing event
                    // yields null.
                    case 12: // "atrmsl"
                        if (bandInformation != null)
                        {
                            EventResult rmsAlertIs = bandInformation.Result.EventResults.Find(x => x.EventNumber == TeachEventNumbers.RMSAlert);
                            stringThisTime = rmsAlertIs != null ? FormatDouble(rmsAlertIs.Limit, width, precision) : null;
                        }
                        break;
                    case 13: // "atpeakl"
                        if (bandInformation != null)
                        {
                            EventResult peakAlertIs = bandInformation.Result.EventResults.Find(x => x.EventNumber == TeachEventNumbers.PeakAlert);
                            stringThisTime = peakAlertIs != null ? FormatDouble(peakAlertIs.Limit, width, precision) : null;
                        }
                        break;
                    case 14: // "amrmsl"
                        if (bandInformation != null)
                        {
                            EventResult rmsAlarmIs = bandInformation.Result.EventResults.Find(x => x.EventNumber == TeachEventNumbers.RMSAlarm);
                            stringThisTime = rmsAlarmIs != null ? FormatDouble(rmsAlarmIs.Limit, width, precision) : null;
                        }
                        break;
                    case 15: // "ampeakl"
                        if (bandInformation != null)
                        {
                            EventResult peakAlarmIs = bandInformation.Result.EventResults.Find(x => x.EventNumber == TeachEventNumbers.PeakAlarm);
                            stringThisTime = peakAlarmIs != null ? FormatDouble(peakAlarmIs.Limit, width, precision) : null;
                        }
                        break;
                    // Percentage of the limit, e.g. RMS 3 with an RMS alert limit of 4 gives 75;
                    // requires the measured value to be active.
                    case 16: // "atrmspc"
                        if (bandInformation != null)
                        {
                            EventResult rmsAlertIsPerc = bandInformation.Result.EventResults.Find(x => x.EventNumber == TeachEventNumbers.RMSAlert);
                            stringThisTime = bandInformation.Result.RMSActive && rmsAlertIsPerc != null ? FormatDouble(100 * bandInformation.Result.RMS / rmsAlertIsPerc.Limit, width, precision) : null;
                        }
                        break;
                    case 17: // "atpeakpc"
                        if (bandInformation != null)
                        {
                            EventResult peakAlertIsPerc = bandInformation.Result.EventResults.Find(x => x.EventNumber == TeachEventNumbers.PeakAlert);
                            stringThisTime = bandInformation.Result.PeakActive && peakAlertIsPerc != null ? FormatDouble(100 * bandInformation.Result.Peak / peakAlertIsPerc.Limit, width, precision) : null;
                        }
                        break;
                    case 18: // "amrmspc"
                        if (bandInformation != null)
                        {
                            EventResult rmsAlarmIsPerc = bandInformation.Result.EventResults.Find(x => x.EventNumber == TeachEventNumbers.RMSAlarm);
                            stringThisTime = bandInformation.Result.RMSActive && rmsAlarmIsPerc != null ? FormatDouble(100 * bandInformation.Result.RMS / rmsAlarmIsPerc.Limit, width, precision) : null;
                        }
                        break;
                    case 19: // "ampeakpc"
                        if (bandInformation != null)
                        {
                            EventResult peakAlarmIsPerc = bandInformation.Result.EventResults.Find(x => x.EventNumber == TeachEventNumbers.PeakAlarm);
                            stringThisTime = bandInformation.Result.PeakActive && peakAlarmIsPerc != null ? FormatDouble(100 * bandInformation.Result.Peak / peakAlarmIsPerc.Limit, width, precision) : null;
                        }
                        break;
                    // Monitored value of the current event: events numbered below RMSAlert show
                    // the peak, others the RMS; it needs band metadata for that event.
                    case 20: // "v"
                        if (bandInformation != null && chartBandMetadata != null)
                        {
                            ViewBandEventMetadata viewBandEventMetadata = chartBandMetadata.bandMetadata.BandEventMetadata.Find(x => x.EventNumber == eventNumber);
                            if (viewBandEventMetadata != null)
                            {
                                // This comparison treats numbers from 0 up to RMSAlert as peak
                                // events.
                                if (eventNumber < TeachEventNumbers.RMSAlert && eventNumber >= 0)
                                {
                                    stringThisTime = FormatDouble(bandInformation.Result.Peak, width, precision);
                                }
                                else if (eventNumber >= 0)
                                {
                                    stringThisTime = FormatDouble(bandInformation.Result.RMS, width, precision);
                                }
                            }
                        }
                        break;
                    // Monitored type name; only event numbers 0 to 3 give a text.
                    case 21: // "mtype"
                        if (eventNumber < TeachEventNumbers.RMSAlert && eventNumber >= 0)
                        {
                            stringThisTime = Resources.Peak;
                        }
                        else if (eventNumber >= 0 && eventNumber < 4)
                        {
                            stringThisTime = qualelia.View.FFT.Properties.Resources.RMS;
                        }
                        break;
                    // Event type from the number: at or above the lower/upper offset, even numbers
                    // are Lower and odd are Upper; below it, even are Alert and odd are Alarm.
                    case 22: // "etype"
                        // The offset depends on whether the view is in cycle mode.
                        int lowerUpperEventNumberOffset = TeachEventNumbers.GetLowerUpperEventNumberOffset((slaveManager.View.Mode == FFTView.ViewMode.Cycle));
                        if (eventNumber >= lowerUpperEventNumberOffset)
                        {
                            if (eventNumber % 2 == 0)
                            {
                                stringThisTime = qualelia.View.FFT.Properties.Resources.Lower;
                            }
                            else
                            {
                                stringThisTime = qualelia.View.FFT.Properties.Resources.Upper;
                            }
                        }
                        else
                        {
                            if (eventNumber % 2 == 0)
                            {
                                stringThisTime = qualelia.View.FFT.Properties.Resources.Alert;
                            }
                            else
                            {
                                stringThisTime = qualelia.View.FFT.Properties.Resources.Alarm;
                            }
                        }
                        break;
                    // For events 0 to 3, even numbers are alerts and numbers below 2 are peak
                    // events; e.g. 3 is an RMS alarm.
                    case 23: // "s"
                        if (eventNumber >= 0 && eventNumber < 4 && bandInformation != null)
                        {
                            bool alertTrueAlarmFalse = (eventNumber % 2 == 0);
                            bool peakTrueRMSFalse = (eventNumber < 2);
                            int status;
                            stringThisTime = this.GetSpecificEventStatusString(bandInformation, alertTrueAlarmFalse, peakTrueRMSFalse, notAvailableString, precision, width, out status);
                        }
                        break;
                    // Limit of the exact event number; a band without that event yields null.
                    case 24: // "lim"
                        if (eventNumber >= 0 && bandInformation != null)
                        {
                            var eventResult = bandInformation.Result.EventResults.Find(x => x.EventNumber == eventNumber);
                            if (eventResult != null)
                            {
                                stringThisTime = FormatDouble(eventResult.Limit, width, precision);
                            }
                            else
                            {
                                stringThisTime = null;
                            }
                        }
                        break;
                    // Value as a percentage of its limit, using the peak for events below RMSAlert
                    // and the RMS otherwise; e.g. peak 6 with limit 8 gives 75.
                    case 25: // "pc"
                        if (eventNumber >= 0 && bandInformation != null)
                        {
                            var eventResult = bandInformation.Result.EventResults.Find(x => x.EventNumber == eventNumber);
                            if (eventResult != null)
                            {

                                double value;
                                // Unlike the percentage cases above, this does not check whether
                                // the peak or RMS is active.
                                if (eventNumber < TeachEventNumbers.RMSAlert)
                                {
                                    value = bandInformation.Result.Peak;
                                }
                                else
                                {
                                    value = bandInformation.Result.RMS;
                                }
                                stringThisTime = FormatDouble((value / eventResult.Limit) * 100, width, precision);
                            }
                            else
                            {
                                stringThisTime = null;
                            }
                        }
                        break;
                    // Curve metadata placeholders need a curve, which only FFT view placeholder
                    // instances provide.
                    case 26: // "sn"
                        List<CurveMetadata> curvesMetadataSn = this.slaveManager.View.GetCurvesMetadata();
                        if (curvesMetadataSn != null && curve != null)
                        {

                            CurveMetadata curveMetadataFound = curvesMetadataSn.Find(cmd => cmd.CurveId.Equals(curve.GetCurveId()));
                            if (curveMetadataFound != null)
                            {
                                stringThisTime = curveMetadataFound.SignalName;
                            }
                        }
                        break;
                    case 27: // "iu"
                        List<CurveMetadata> curvesMetadataIu = this.slaveManager.View.GetCurvesMetadata();
                        if (curvesMetadataIu != null && curve != null)
                        {

                            CurveMetadata curveMetadataFound = curvesMetadataIu.Find(cmd => cmd.CurveId.Equals(curve.GetCurveId()));
                            if (curveMetadataFound != null)
                            {
                                stringThisTime = curveMetadataFound.InputUnit;
                            }
                        }
                        break;
                    case 28: // "su"
                        List<CurveMetadata> curvesMetadataSu = this.slaveManager.View.GetCurvesMetadata();
                        if (curve != null)
                        {
                            CurveMetadata curveMetadataFound = curvesMetadataSu.Find(cmd => cmd.CurveId.Equals(curve.GetCurveId()));
                            stringThisTime = curveMetadataFound.SpectrumUnit;
                        }
                        break;
                    case 29: // "c1"
                        List<CurveMetadata> curvesMetadataC1 = this.slaveManager.View.GetCurvesMetadata();
                        if (curve != null)
                        {
                            CurveMetadata curveMetadataFound = curvesMetadataC1.Find(cmd => cmd.CurveId.Equals(curve.GetCurveId()));
                            stringThisTime = curveMetadataFound.Comment1;
                        }
                        break;
                    case 30: // "c2"
                        List<CurveMetadata> curvesMetadataC2 = this.slaveManager.View.GetCurvesMetadata();
                        if (curve != null)
                        {
                            CurveMetadata curveMetadataFound = curvesMetadataC2.Find(cmd => cmd.CurveId.Equals(curve.GetCurveId()));
                            stringThisTime = curveMetadataFound.Comment2;
                        }
                        break;
                    // Sampling period from the curve metadata's TimeBaseData.
                    case 31: // "sp"
                        List<CurveMetadata> curvesMetadataSp = this.slaveManager.View.GetCurvesMetadata();
                        if (curve != null)
                        {
                            var cmd = curvesMetadataSp.Find(c => c.CurveId.Equals(curve.GetCurveId()));
                            // Divided by 1.0E07 and shown with the seconds abbreviation; e.g.
                            // 5,000,000 becomes 0.5.
                            double secs = cmd.TimeBaseData / 1.0E07;
                            stringThisTime = secs.ToString() + " " + Resources.SecondsAbbreviation;
                        }
                        break;
                    // Interactive marker values come from the manager; the X value is the same for
                    // every curve, while Y is read for this curve.
                    case 32: // "x"
                        List<CurveMetadata> curvesMetadataX = this.slaveManager.View.GetCurvesMetadata();
                        if (curve != null)
                        {
                            CurveMetadata curveMetadataFound = curvesMetadataX.Find(cmd => cmd.CurveId.Equals(curve.GetCurveId()));
                            double value;
                            if (manager.GetInteractiveMarkerX(out value))
                            {
                                stringThisTime = FormatDouble(value, width, precision);
                            }
                        }
                        break;
                    case 33: // "y"
                        List<CurveMetadata> curvesMetadataY = this.slaveManager.View.GetCurvesMetadata();
                        if (curve != null)
                        {
                            CurveMetadata curveMetadataFound = curvesMetadataY.Find(cmd => cmd.CurveId.Equals(curve.GetCurveId()));
                            double value;
                            if (manager.GetInteractiveMarkerY(curve.GetCurveId(), out value))
                            {
                                stringThisTime = FormatDouble(value, width, precision);
                            }
                        }
                        break;
                    // Time statistics for the selected record; the code takes the last entry of
                    // TimeInformations and shows the value only when its active flag is set.
                    case 34: // "min" Time* time to frequency view only !!!
                        {
                            int selectedRecordIndex = this.slaveManager.View.GetSelectedRecord();
                            if (curve != null)
                            {
                                var result = this.slaveManager.View.GetFFTInformation(selectedRecordIndex, curve.GetCurveId(), curve.BandCurveFunction);
                                if (result != null && result.TimeInformations.Count > 0)
                                {
                                    // The last element of the list is used, despite the variable
                                    // name.
                                    TimeInformation firstInformation = result.TimeInformations[result.TimeInformations.Count - 1];
                                    if (firstInformation != null && firstInformation.minActive)
                                    {
                                        stringThisTime = FormatDouble(firstInformation.min, width, precision);
                                    }
                                }
                            }
                        }
                        break;
                    case 35: // "max" Time* time to frequency view only !!!
                        {
                            int selectedRecordIndex = this.slaveManager.View.GetSelectedRecord();
                            if (curve != null)
                            {
                                var result = this.slaveManager.View.GetFFTInformation(selectedRecordIndex, curve.GetCurveId(), curve.BandCurveFunction);
                                if (result != null && result.TimeInformations.Count > 0)
                                {
                                    TimeInformation firstInformation = result.TimeInformations[result.TimeInformations.Count - 1];
                                    if (firstInformation != null && firstInformation.maxActive)
                                    {
                                        stringThisTime = FormatDouble(firstInformation.max, width, precision);
                                    }
                                }
                            }
                        }
                        break;
                    case 36: // "avg" Time* time to frequency view only !!!
                        {
                            int selectedRecordIndex = this.slaveManager.View.GetSelectedRecord();
                            if (curve != null)
                            {
                                var result = this.slaveManager.View.GetFFTInformation(selectedRecordIndex, curve.GetCurveId(), curve.BandCurveFunction);
                                if (result != null && result.TimeInformations.Count > 0)
                                {
                                    TimeInformation firstInformation = result.TimeInformations[result.TimeInformations.Count - 1];
                                    if (firstInformation != null && firstInformation.averageActive)
                                    {
                                        stringThisTime = FormatDouble(firstInformation.average, width, precision);
                                    }
                                }
                            }
                        }
                        break;
                    case 37: // "rms" Time* time to frequency view only !!!
                        {
                            int selectedRecordIndex = this.slaveManager.View.GetSelectedRecord();
                            if (curve != null)
                            {
                                var result = this.slaveManager.View.GetFFTInformation(selectedRecordIndex, curve.GetCurveId(), curve.BandCurveFunction);
                                if (result != null && result.TimeInformations.Count > 0)
                                {
                                    TimeInformation firstInformation = result.TimeInformations[result.TimeInformations.Count - 1];
                                    if (firstInformation != null && firstInformation.rmsActive)
                                    {
                                        stringThisTime = FormatDouble(firstInformation.rms, width, precision);
                                    }
                                }
                            }
                        }
                        break;
                    case 38: // "crest" Time* time to frequency view only !!!
                        {
                            int selectedRecordIndex = this.slaveManager.View.GetSelectedRecord();
                            if (curve != null)
                            {
                                var result = this.slaveManager.View.GetFFTInformation(selectedRecordIndex, curve.GetCurveId(), curve.BandCurveFunction);
                                if (result != null && result.TimeInformations.Count > 0)
                                {
                                    TimeInformation firstInformation = result.TimeInformations[result.TimeInformations.Count - 1];
                                    if (firstInformation != null && firstInformation.crestActive)
                                    {
                                        stringThisTime = FormatDouble(firstInformation.crest, width, precision);
                                    }
                                }
                            }
                        }
                        break;
                    case 39: // "imn"
                        List<CurveMetadata> curvesMetadata = this.slaveManager.View.GetCurvesMetadata();
                        if (curve != null)
                        {
                            var cmd = curvesMetadata.Find(c => c.CurveId.Equals(curve.GetCurveId()));
                            stringThisTime = cmd.InSpectraModuleName;
                        }
                        break;
                    // Mouse and marker values come straight from the manager; NaN or infinity
                    // means no value.
                    case 40: // "xmouse"
                        var xMouse = manager.GetXMouse();
                        if (!DoubleEx.IsNaNOrInfinity(xMouse))
                        {
                            stringThisTime = FormatDouble(xMouse, width, precision);
                        }
                        break;
                    case 41: // "ymouse"
                        var yMouse = manager.GetYMouse();
                        if (!DoubleEx.IsNaNOrInfinity(yMouse))
                        {
                            stringThisTime = FormatDouble(yMouse, width, precision);
                        }
                        break;
                    // Int64.MinValue means no time; otherwise the ticks are converted through the
                    // view's time synchronizer.
                    case 42: // "tmouse"
                        var tMouse = manager.GetTMouse();
                        // The same sentinel is used for the marker time below.
                        if (tMouse != Int64.MinValue)
                        {
                            stringThisTime = WaterfallAxisManager.ConvertToTime((manager.GetView().ViewHost3).TimeSynchronizer, tMouse);
                        }
                        break;
                    case 43: // "xmv"
                        double xMarker = manager.GetXMarkerValue();
                        if (!DoubleEx.IsNaNOrInfinity(xMarker))
                        {
                            stringThisTime = FormatDouble(xMarker, width, precision);
                        }
                        break;
                    case 44: // "ymv"
                        double yMarker = manager.GetYMarkerValue();
                        if (!DoubleEx.IsNaNOrInfinity(yMarker))
                        {
                            stringThisTime = FormatDouble(yMarker, width, precision);
                        }
                        break;
                    case 45: // "tmv"
                        var tMarker = manager.GetTMarkerValue();
                        if (tMarker != Int64.MinValue)
                        {
                            stringThisTime = WaterfallAxisManager.ConvertToTime((manager.GetView().ViewHost3).TimeSynchronizer, tMarker);
                        }
                        break;
                    // Marker description text; an empty or null name keeps the default.
                    case 46: // "nmv"
                        string name = manager.GetMarkerDescriptionOfMarkerValue();
                        if (!string.IsNullOrEmpty(name))
                        {
                            stringThisTime = name;
                        }
                        break;
                }
                // useNotAvailableString is false for band and event labels, so their missing
                // values disappear instead of showing "?".
                if (useNotAvailableString && stringThisTime == null)
                {
                    stringThisTime = notAvailableString;
                }
                else if (stringThisTime == null)
                {
                    stringThisTime = String.Empty;
                }
                // Inserted where the placeholder text was removed.
                resultLabel = resultLabel.Insert(placeholderInstance.StartIndex, stringThisTime);
            }
            return resultLabel;
        }

        /// <summary>
        /// Text and status code for either the alerts or the alarms of one band. Status 0 means
        /// neither peak nor RMS event exists, 1 all defined ones are within limit, 2 peak exceeded,
        /// 3 RMS exceeded, 4 both. An exceeded event shows as name, value, "&gt;" and limit.
        /// </summary>
        private String GetAlertOrAlarmStatusString(BandInformation bandInformation, bool alertTrueAlarmFalse, String notAvailableString, out int status)
        {
            string result = String.Empty;
            status = -1;
            // Chooses the peak and RMS event numbers for alerts or for alarms.
            int peakEventNumber = alertTrueAlarmFalse ? TeachEventNumbers.PeakAlert : TeachEventNumbers.PeakAlarm;
            int rmsNumber = alertTrueAlarmFalse ? TeachEventNumbers.RMSAlert : TeachEventNumbers.RMSAlarm;
            EventResult evPeak = bandInformation.Result.EventResults.Find(x => x.EventNumber == peakEventNumber);
            EventResult evRMS = bandInformation.Result.EventResults.Find(x => x.EventNumber == rmsNumber);
            // With no event of that severity, the result is the given not-available text.
            if (evPeak == null && evRMS == null)
            {
                result = notAvailableString;
                status = AlertOrAlarmStatusStringStatusNotDefined;
            }
            else
            {
                // An event counts as exceeded when its Value flag is true; missing events count as
                // not exceeded.
                if (!((evPeak != null && evPeak.Value) || (evRMS != null && evRMS.Value)))
                {
                    if (alertTrueAlarmFalse)
                    {
                        result = qualelia.View.FFT.Properties.Resources.AlertsOk;
                    }
                    else
                    {
                        result = qualelia.View.FFT.Properties.Resources.AlarmsOk;
                    }
                    status = AlertOrAlarmStatusStringStatusOk;
                }
                else
                {
                    // Peak text comes first; the RMS text is appended after ", " when the peak was
                    // also exceeded, and the status becomes 4.
                    if (evPeak != null && evPeak.Value)
                    {
                        result = (alertTrueAlarmFalse ? qualelia.View.FFT.Properties.Resources.PeakAlert : qualelia.View.FFT.Properties.Resources.PeakAlarm) + ": " + FormatDouble(bandInformation.Result.Peak, false) + " > " + FormatDouble(evPeak.Limit, false);
                        status = AlertOrAlarmStatusStringStatusNotOkPeak;
                    }
                    // With only the RMS exceeded, the status is 3; with both, the peak status 2 is
                    // upgraded to 4.
                    if (evRMS != null && evRMS.Value)
                    {
                        if (!String.IsNullOrEmpty(result))
                        {
                            result += ", ";
                        }
                        result += (alertTrueAlarmFalse ? qualelia.View.FFT.Properties.Resources.RMSAlert : qualelia.View.FFT.Properties.Resources.RMSAlarm) + ": " + FormatDouble(bandInformation.Result.RMS, false) + " > " + FormatDouble(evRMS.Limit, false);
                        // Distinguishes the two RMS cases by the status the peak check left
                        // behind.
                        if (status == AlertOrAlarmStatusStringStatusNotOkPeak)
                        {
                            status = AlertOrAlarmStatusStringStatusNotOkBoth;
                        }
                        else
                        {
                            status = AlertOrAlarmStatusStringStatusNotOkRMS;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Combined text for alerts and alarms. Each status is computed separately; for a peak or
        /// RMS that exceeds its alert, the alarm text is shown if the alarm is also exceeded,
        /// otherwise the alert text. Entries are joined with ", ".
        /// </summary>
        private String GetAlertAndAlarmStatusString(BandInformation bandInformation, String notAvailableString)
        {
            String result = String.Empty;
            int alertResult;
            GetAlertOrAlarmStatusString(bandInformation, true, notAvailableString, out alertResult);
            int alarmResult;
            GetAlertOrAlarmStatusString(bandInformation, false, notAvailableString, out alarmResult);
            // Only when both severities have no events at all is the not-available text returned.
            if (alertResult == AlertOrAlarmStatusStringStatusNotDefined && alarmResult == AlertOrAlarmStatusStringStatusNotDefined)
            {
                return notAvailableString;
            }
            else if (alertResult <= AlertOrAlarmStatusStringStatusOk && alarmResult <= AlertOrAlarmStatusStringStatusOk)
            {
                // Status values 0 and 1 both count as fine here, so "no alarms defined" plus
                // "alerts ok" still gives the all-ok text.
                return qualelia.View.FFT.Properties.Resources.AlertsAndAlarmsOk;
            }
            else
            {
                // The peak part is only added when the alert check reported a peak exceedance.
                if (alertResult == AlertOrAlarmStatusStringStatusNotOkPeak || alertResult == AlertOrAlarmStatusStringStatusNotOkBoth)
                {
                    if (alarmResult == AlertOrAlarmStatusStringStatusNotOkPeak || alarmResult == AlertOrAlarmStatusStringStatusNotOkBoth)
                    {
                        if (!String.IsNullOrEmpty(result))
                        {
                            result += ", ";
                        }
                        EventResult er = bandInformation.Result.EventResults.Find(x => x.EventNumber == TeachEventNumbers.PeakAlarm);
                        if (er != null)
                        {
                            result += qualelia.View.FFT.Properties.Resources.PeakAlarm + ": " + FormatDouble(bandInformation.Result.Peak, false) + " > " + FormatDouble(er.Limit, false);
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(result))
                        {
                            result += ", ";
                        }
                        EventResult er = bandInformation.Result.EventResults.Find(x => x.EventNumber == TeachEventNumbers.PeakAlert);
                        if (er != null)
                        {
                            result += qualelia.View.FFT.Properties.Resources.PeakAlert + ": " + FormatDouble(bandInformation.Result.Peak, false) + " > " + FormatDouble(er.Limit, false);
                        }
                    }
                }
                // Same choice for the RMS part, using GetEventResult instead of Find.
                if (alertResult == AlertOrAlarmStatusStringStatusNotOkRMS || alertResult == AlertOrAlarmStatusStringStatusNotOkBoth)
                {
                    if (alarmResult == AlertOrAlarmStatusStringStatusNotOkRMS || alarmResult == AlertOrAlarmStatusStringStatusNotOkBoth)
                    {
                        if (!String.IsNullOrEmpty(result))
                        {
                            result += ", ";
                        }
                        EventResult er = bandInformation.Result.GetEventResult(TeachEventNumbers.RMSAlarm);
                        result += qualelia.View.FFT.Properties.Resources.RMSAlarm + ": " + FormatDouble(bandInformation.Result.RMS, false) + " > " + FormatDouble(er.Limit, false);
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(result))
                        {
                            result += ", ";
                        }
                        EventResult er = bandInformation.Result.GetEventResult(TeachEventNumbers.RMSAlert);
                        result += qualelia.View.FFT.Properties.Resources.RMSAlert + ": " + FormatDouble(bandInformation.Result.RMS, false) + " > " + FormatDouble(er.Limit, false);
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Short label for a hovered feature: abbreviation, ": ", the compact value and, for Lower,
        /// Upper and PeakFreq, a Hz unit. Any other feature gives an empty string, which the caller
        /// treats as no label.
        /// </summary>
        private String GetFeatureLabel(ChartBandMetadata chartBandMetadata, BandInformation bandInformation, BandPar feature)
        {
            if (feature == BandPar.Lower)
            {
                return qualelia.View.FFT.Properties.Resources.LowerAbbrev + ": " + FormatDouble(bandInformation.Result.Lower, false) + " " + qualelia.View.FFT.Properties.Resources.Hz;
            }
            else if (feature == BandPar.Upper)
            {
                return qualelia.View.FFT.Properties.Resources.UpperAbbrev + ": " + FormatDouble(bandInformation.Result.Upper, false) + " " + qualelia.View.FFT.Properties.Resources.Hz;
            }
            else if (feature == BandPar.Peak)
            {
                return qualelia.View.FFT.Properties.Resources.PeakAbbrev + ": " + FormatDouble(bandInformation.Result.Peak, false);
            }
            else if (feature == BandPar.RMS)
            {
                return qualelia.View.FFT.Properties.Resources.RMS + ": " + FormatDouble(bandInformation.Result.RMS, false);
            }
            else if (feature == BandPar.PeakFreq)
            {
                return qualelia.View.FFT.Properties.Resources.PeakFreq + ": " + FormatDouble(bandInformation.Result.PeakPosition, false) + " " + qualelia.View.FFT.Properties.Resources.Hz;
            }
            return String.Empty;
        }
        /// <summary>
        /// Event label from the EventLabel template, with the event number available to the event
        /// placeholders and missing values left empty.
        /// </summary>
        private String GetEventLabel(ChartBandMetadata chartBandMetadata, BandInformation bandInformation, int eventNumber)
        {
            String label = this.slaveManager.View.GetBandsAndEventsSettings().EventLabel;
            List<PlaceholderInstance> list = PlaceholderInstance.ParseStringWithPlaceholders(label, Placeholders, '%');
            return GetSomeLabelHelp(chartBandMetadata, bandInformation, eventNumber, this.slaveManager, label, list, false);
        }

        /// <summary>
        /// Status text for one specific event: "?" when the band lacks it, an ok text when its
        /// Value flag is false, otherwise name, value, "&gt;" and limit. The status codes match
        /// GetAlertOrAlarmStatusString.
        /// </summary>
        private String GetSpecificEventStatusString(BandInformation bandInformation, bool alertTrueAlarmFalse, bool peakTrueRMSFalse, String notAvailableString, int precision, int width, out int status)
        {
            string result = String.Empty;
            status = -1;
            // The two flags select one of four event numbers: peak or RMS, alert or alarm.
            int eventNumber = peakTrueRMSFalse ? (alertTrueAlarmFalse ? TeachEventNumbers.PeakAlert : TeachEventNumbers.PeakAlarm) : (alertTrueAlarmFalse ? TeachEventNumbers.RMSAlert : TeachEventNumbers.RMSAlarm);
            EventResult eventResult = bandInformation.Result.GetEventResult(eventNumber);
            if (eventResult == null)
            {
                result = notAvailableString;
                status = AlertOrAlarmStatusStringStatusNotDefined;
            }
            else
            {
                // eventResult is not null here, so this is true exactly when the event is not
                // exceeded.
                if (!(eventResult != null && eventResult.Value))
                {
                    if (alertTrueAlarmFalse)
                    {
                        if (peakTrueRMSFalse)
                        {
                            result = qualelia.View.FFT.Properties.Resources.PeakAlertOk;
                        }
                        else
                        {
                            result = qualelia.View.FFT.Properties.Resources.RMSAlertOk;
                        }
                    }
                    else
                    {
                        if (peakTrueRMSFalse)
                        {
                            result = qualelia.View.FFT.Properties.Resources.PeakAlarmOk;
                        }
                        else
                        {
                            result = qualelia.View.FFT.Properties.Resources.RMSAlarmOk;
                        }
                    }
                    status = AlertOrAlarmStatusStringStatusOk;
                }
                else
                {
                    // Picks the name, measured value and status for the exceeded case.
                    String str;
                    double d;
                    if (peakTrueRMSFalse)
                    {
                        str = alertTrueAlarmFalse ? qualelia.View.FFT.Properties.Resources.PeakAlert : qualelia.View.FFT.Properties.Resources.PeakAlarm;
                        d = bandInformation.Result.Peak;
                        status = AlertOrAlarmStatusStringStatusNotOkPeak;
                    }
                    else
                    {
                        str = alertTrueAlarmFalse ? qualelia.View.FFT.Properties.Resources.RMSAlert : qualelia.View.FFT.Properties.Resources.RMSAlarm;
                        d = bandInformation.Result.RMS;
                        status = AlertOrAlarmStatusStringStatusNotOkRMS;
                    }
                    result = str + ": " + FormatDouble(d, false) + " > " + FormatDouble(eventResult.Limit, false);
                }
            }
            return result;
        }

        /// <summary>
        /// Places a feature label near labelPointLocationProposal with its connector on the feature
        /// line mainRight1–mainRight2, and adds it to labels when a free spot is found. Highlighted
        /// bands use mode 1, which retries without overlap checks when no free spot exists.
        /// </summary>
        private void CalculateAndAddLabel(Point labelPointLocationProposal, SizeF textSize, Graphics gfx, Point mainRight1, Point mainRight2, bool thisTakesTooLong, BandInformation bandInfo, SpectrumSlaveCurve c, String labelBand, SpectrumSlaveChart.ChartBandMetadata chartBandMetadata, BandPar feature, bool highlightBand)
        {
            // Mode 1 allows the fallback search in FindFreeRectangle; mode 0 gives up when nothing
            // is free.
            int stupidMode = highlightBand ? 1 : 0;
            Rectangle newRect = Rectangle.Empty;
            bool goodResult;
            Point newLabelLineConnectionPoint, newLabelPoint;
            // Searches the whole client area, avoids the cursor and always uses the thorough
            // check, whatever thisTakesTooLong says.
            FindFreeRectangle(ref newRect, labelPointLocationProposal, this.ClientRectangle, Size.Ceiling(textSize), out goodResult, gfx, mainRight1, mainRight2, out newLabelLineConnectionPoint, out newLabelPoint, true, true, stupidMode);
            // Without a free rectangle the feature label is not drawn at all.
            if (goodResult)
            {
                LabelLine labelLine = new LabelLine()
                {
                    StartPoint = newLabelPoint,
                    EndPoint = newLabelLineConnectionPoint
                };
                BandLabel bandLabel = new BandLabel()
                {
                    Line = labelLine,
                    BandNumbers = new List<int>() { bandInfo.Result.BandNumber },
                    BandParameters = new List<BandPar>() { feature },
                    CurveId = c.GetCurveId(),
                    Rect = newRect,
                    Texts = new List<string>() { labelBand },
                    Highlight = true,
                    CurveColorIndex = c.ColorIndex,
                    BandColor = chartBandMetadata.bandMetadata.Color
                };
                labels.Add(bandLabel);
            }
        }

        /// <summary>
        /// Highest limit among the events that can be shown as limits for the current bands, or
        /// double.MinValue if there is none. With a curve's difference configuration enabled, only
        /// events below the lower/upper offset count, and each value becomes limit minus the limit
        /// of its odd partner event.
        /// </summary>
        public double GetMaximumEventValue()
        {
            // Refreshes the metadata first, so bandMetadata[curveId] below exists for every
            // current curve.
            this.UpdateBandMetadata();
            double result = double.MinValue;
            foreach (var key in this.bandMetadata.Keys)
            {
                var currCurve = this.slaveManager.AcManager.GetCurveWithId(key) as SpectrumSlaveCurve;
                if (currCurve != null)
                {
                    DifferenceConfig diffConfig = currCurve.BandFunctionDifferenceConfig;
                    var currData = currCurve.PaintData as SpectrumSlaveCurveData;
                    if (currData != null)
                    {
                        var bandsInformations = currData.GetBandsInformations();
                        if (bandsInformations != null && bandsInformations.Count > 0)
                        {
                            // The lower/upper offset depends on whether the curve has cycle
                            // settings.
                            int lowerUpperEventNumberOffset = TeachEventNumbers.GetLowerUpperEventNumberOffset(currCurve.CycleSettings != null);
                            // Only event numbers the view offers for limit display are considered.
                            List<int> candidateEvenNumbers = this.slaveManager.View.GetCandidateEventNumbersForShowingLimits(currCurve.GetCurveId(), currCurve.RealBandCurveFunction);
                            var chartBandMetadataList = this.bandMetadata[currCurve.GetCurveId()];
                            foreach (var bandInfo in bandsInformations)
                            {
                                // Bands without results and without held values are skipped.
                                if (!bandInfo.NoResultAndNotHoldingValues)
                                {
                                    var chartBandMetadata = chartBandMetadataList.Find(x => x.bandMetadata.BandNumber == bandInfo.Result.BandNumber);
                                    if (chartBandMetadata != null)
                                    {
                                        foreach (var evInfo in bandInfo.Result.EventResults)
                                        {
                                            if (candidateEvenNumbers.Contains(evInfo.EventNumber))
                                            {
                                                // In difference mode lower/upper events are
                                                // excluded.
                                                if (!diffConfig.Enable || evInfo.EventNumber < lowerUpperEventNumberOffset)
                                                {
                                                    // An event also needs metadata in the band's
                                                    // settings to count.
                                                    if (chartBandMetadata.bandMetadata.BandEventMetadata.Find(x => x.EventNumber == evInfo.EventNumber) != null)
                                                    {
                                                        var value = evInfo.Limit;
                                                        // Difference mode: an even event is compared with
                                                        // the next number, an odd one with itself. E.g.
                                                        // alert limit 4 (event 0) and alarm limit 6 (event
                                                        // 1) give 4 - 6 = -2 and 6 - 6 = 0.
                                                        if (diffConfig.Enable)
                                                        {
                                                            EventResult evInfoCorresponding;
                                                            if (evInfo.EventNumber % 2 == 1)
                                                            {
                                                                evInfoCorresponding = evInfo;
                                                            }
                                                            else
                                                            {
                                                                evInfoCorresponding = bandInfo.Result.GetEventResult(evInfo.EventNumber + 1);
                                                            }
                                                            // Without a partner event this event is skipped.
                                                            if (evInfoCorresponding == null)
                                                            {
                                                                continue;
                                                            }
                                                            value -= evInfoCorresponding.Limit;
                                                        }
                                                        if (value > result)
                                                        {
                                                            result = value;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Mirror of GetMaximumEventValue returning the lowest limit, or double.MaxValue when no
        /// event qualifies; same filters and same difference rule.
        /// </summary>
        public double GetMinimumEventValue()
        {
            this.UpdateBandMetadata();
            double result = double.MaxValue;
            foreach (var key in this.bandMetadata.Keys)
            {
                var currCurve = this.slaveManager.AcManager.GetCurveWithId(key) as SpectrumSlaveCurve;
                if (currCurve != null)
                {
                    DifferenceConfig diffConfig = currCurve.BandFunctionDifferenceConfig;
                    var currData = currCurve.PaintData as SpectrumSlaveCurveData;
                    if (currData != null)
                    {
                        var bandsInformations = currData.GetBandsInformations();
                        if (bandsInformations != null && bandsInformations.Count > 0)
                        {
                            int lowerUpperEventNumberOffset = TeachEventNumbers.GetLowerUpperEventNumberOffset(currCurve.CycleSettings != null);
                            List<int> candidateEvenNumbers = this.slaveManager.View.GetCandidateEventNumbersForShowingLimits(currCurve.GetCurveId(), currCurve.RealBandCurveFunction);
                            var chartBandMetadataList = this.bandMetadata[currCurve.GetCurveId()];
                            foreach (var bandInfo in bandsInformations)
                            {
                                if (!bandInfo.NoResultAndNotHoldingValues)
                                {
                                    var chartBandMetadata = chartBandMetadataList.Find(x => x.bandMetadata.BandNumber == bandInfo.Result.BandNumber);
                                    if (chartBandMetadata != null)
                                    {
                                        foreach (var evInfo in bandInfo.Result.EventResults)
                                        {
                                            if (candidateEvenNumbers.Contains(evInfo.EventNumber))
                                            {
                                                if (!diffConfig.Enable || evInfo.EventNumber < lowerUpperEventNumberOffset)
                                                {
                                                    if (chartBandMetadata.bandMetadata.BandEventMetadata.Find(x => x.EventNumber == evInfo.EventNumber) != null)
                                                    {
                                                        var value = evInfo.Limit;
                                                        // Same partner rule as in the maximum: even events
                                                        // subtract the next event's limit, odd events give
                                                        // 0.
                                                        if (diffConfig.Enable)
                                                        {
                                                            EventResult evInfoCorresponding;
                                                            if (evInfo.EventNumber % 2 == 1)
                                                            {
                                                                evInfoCorresponding = evInfo;
                                                            }
                                                            else
                                                            {
                                                                evInfoCorresponding = bandInfo.Result.GetEventResult(evInfo.EventNumber + 1);
                                                            }
                                                            if (evInfoCorresponding == null)
                                                            {
                                                                continue;
                                                            }
                                                            value -= evInfoCorresponding.Limit;
                                                        }
                                                        if (value < result)
                                                        {
                                                            result = value;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// labelLines is cleared with labels in PaintBands; labels holds every label placed in the
        /// current paint, read by the search methods and by ReallyForbiddenRectanglesExternally.
        /// </summary>
        private List<LabelLine> labelLines = new List<LabelLine>();
        private List<BandLabel> labels = new List<BandLabel>();


        /// <summary>
        /// Draws all bands and their labels in three passes over the curves. Pass 0 resets hit
        /// rectangles, shades bands, draws line bands and collects band rectangles and forbidden
        /// areas; pass 1 builds mini rectangles, draws edges, RMS, peak, peak-frequency and limit
        /// lines, assigns the remaining hit rectangles and places permanent labels; pass 2 handles
        /// highlighted bands only and adds hover labels. The collected labels are drawn at the end.
        /// </summary>
        public void PaintBands(Graphics gfx)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            // Pixel sizes scale with 96 / DpiX; at 96 dpi the circle sizes are 3 and 5, and at 192
            // dpi the factor 0.5 gives round(1.5) = 2 and max(3, round(2.5)) = 3.
            double dpiXFactor = (96.0 / gfx.DpiX);
            int smallCircleSize = Math.Max(1, (int)Math.Round(3 * dpiXFactor));
            int smallCircleSizeTimes2 = 2 * smallCircleSize;
            int fullCircleSize = Math.Max(3, (int)Math.Round(5 * dpiXFactor));

            // Labels and forbidden areas from the previous paint are discarded; the legend is
            // always forbidden.
            labels.Clear();
            labelLines.Clear();
            this.forbiddenRectangles.Clear();
            this.forbiddenRectangles.Add(this.slaveManager.Legend.Bounds);
            // Start of the time budget in DateTime ticks (100 ns each); once
            // maxNumberOfTickOfPaintBands (750,000 ticks, 75 ms) has passed, the later label
            // searches switch to the faster, less thorough checks.
            long t1 = DateTime.Now.Ticks;
            bool taken = false;

            string eventTemplate = String.Empty;

            // Refreshes metadata so bandMetadata holds a list for every curve read below.
            this.UpdateBandMetadata();

            if (slaveManager.AllSlavesManager.View.GetInputMode() == FFTInputMode.TimeDomain)
            {
                eventTemplate = qualelia.View.FFT.Properties.Resources.Hz;
            }

            StringFormat stringFormat = new StringFormat()
            {
                LineAlignment = StringAlignment.Center,
                Alignment = StringAlignment.Center
            };
            Brush brush = slaveManager.ResourceManager.ManagedBrush(slaveManager.ResourceSettings.chartColor, false);
            Font fontLabel = slaveManager.ResourceSettings.fontLabel;

            List<SpectrumSlaveCurve> curves = new List<SpectrumSlaveCurve>();
            foreach (SlaveCurve slaveCurve in this.slaveManager.AcManager.Curves)
            {
                curves.Add(slaveCurve as SpectrumSlaveCurve);
            }
            // Holding Ctrl while not printing lets hover labels appear even when the corresponding
            // label settings are off.
            bool allowPositioningOverflow = !this.Printing && ((Control.ModifierKeys & Keys.Control) == Keys.Control);
            bool featureLabelOrEventHighlighted = false;

            bool spaceIsDown = (slaveManager as SpectrumManager).SpaceIsDown;
            // True when the tick axis layout position is TopLeft; it decides on which side the
            // collapse triangles' forbidden areas are placed.
            bool tickAxisIsSouth = this.slaveManager.AbManager.TickAxis.Layout.Position == Position.TopLeft;

            // Band rectangles collected in pass 0 and the mini rectangles derived from them at the
            // start of pass 1.
            List<BandRectangle> bandRectangleList = new List<BandRectangle>();
            List<BandMiniRectangle> bandMiniRectangleList = new List<BandMiniRectangle>();
            // Rebuilt on every paint; DeterminedOrderedHighlightedBands reads it later for click
            // and keyboard handling.
            indexedBandsByLeftBound = new SortedDictionary<double, List<SpecificBand>>();
            // Bands with nothing visible after pass 0; passes 1 and 2 skip them.
            List<BandInformation> otherThingsToPaint = new List<BandInformation>();

            // Casting -0.5f to int truncates to 0, so the offset equals the client rectangle's
            // top-left corner.
            int correction = (int)-0.5f;
            Size offset = new Size(this.ClientRectangle.Left + correction, this.ClientRectangle.Top + correction);

            // Layer that adjusts the end points of stacked line bands and provides triangle
            // rectangles.
            var bandStackLayer = (this.slaveManager.AcManager as SpectrumSlaveAcManager).BandStackLayer;

            BandsAndEventsSettings settings = slaveManager.View.GetBandsAndEventsSettings();
            // loop: first determine the potential diamond positions for labels, then determine where to put the labels, based on the number of diamond's overlapping the label, fewer is better, then on the distance between the diamonds and the label
            for (int jj = 0; jj < 3; jj++)
            {
                // Pass 1 starts by turning the rectangles from pass 0 into sorted sweep events and
                // mini rectangles, which the label placement in passes 1 and 2 uses.
                if (jj == 1)
                {
                    bandRectangleList.Sort(BandRectangle.CompareWithPixels);
                    indexedRectangles = GetIndexedBandRectangles(bandRectangleList);
                    FillBandMiniRectangles(bandMiniRectangleList, indexedRectangles);
                }
                // Curves that are not spectrum curves become null in the list; only curves with
                // ShowBands are drawn.
                foreach (SpectrumSlaveCurve c in curves)
                {
                    if (c.ShowBands)
                    {
                        SpectrumSlaveCurveData data = c.PaintData as SpectrumSlaveCurveData;
                        if (data != null)
                        {

                            List<BandInformation> bis = data.GetBandsInformations();

                            if (bis != null && bis.Count > 0)
                            {
                                // Bands are sorted once in pass 0 using BandInformation's default
                                // ordering.
                                if (jj == 0)
                                {
                                    bis.Sort();
                                }

                                // The managed pen call here only obtains the pen from the resource
                                // manager; its result is not used.
                                Color colorResult = slaveManager.ResourceSettings.colorPool[c.ColorIndex];
                                slaveManager.ResourceManager.ManagedSpecialPen(colorResult, 2, false);

                                // Both scales are read inside the loop for each curve.
                                ScaleDouble baseScale = (slaveManager.AbManager).BaseAxis.CurrentScale;
                                ScaleDouble valueScale = slaveManager.AcManager.GetFirstValueAxis().CurrentScale;

                                // maxValuePixel is the row of the value axis maximum and
                                // minValuePixel that of the minimum, both shifted by the client
                                // offset.
                                int maxValuePixel = valueScale.TransformToPixel(valueScale.Max) + offset.Height;
                                int minValuePixel = valueScale.TransformToPixel(valueScale.Min) + offset.Height;
                                // Collapsed bands drawn "better" are thin strips at the bottom:
                                // e.g. minimum at row 400 and maximum at row 100 give 400 - 0.05 *
                                // 300 = 385, a 15-pixel strip.
                                int visibleMinValuePixel = (int)(minValuePixel - (SpectrumSlaveChart.wideBandsCollapsedVisualFraction * (minValuePixel - maxValuePixel)));
                                // The baseline is value 0, clamped to the axis range: an
                                // all-negative axis uses its maximum, an all-positive one its
                                // minimum.
                                int valuePixelZero = valueScale.TransformToPixel(0) + offset.Height;
                                if (valueScale.Max < 0)
                                {
                                    valuePixelZero = valueScale.TransformToPixel(valueScale.Max) + offset.Height;
                                }
                                else if (valueScale.Min > 0)
                                {
                                    valuePixelZero = valueScale.TransformToPixel(valueScale.Min) + offset.Height;
                                }
                                // Real parts of complex spectra can be negative, so their bands
                                // start at the axis minimum.
                                if (c.FFTSettings != null && c.FFTSettings.CalculationSettings.Component == FFTComponent.ComplexReal)
                                {
                                    valuePixelZero = valueScale.TransformToPixel(valueScale.Min) + offset.Height;
                                }

                                // The left edge is kept at or right of 0, and the right edge stops
                                // at the curve's real maximum base value if that is below the axis
                                // maximum.
                                int minBasePixel = Math.Max(0, baseScale.TransformToPixel(baseScale.Min) + offset.Width);
                                int maxBasePixel = baseScale.TransformToPixel(Math.Min(baseScale.Max, c.GetRealMaxBase())) + offset.Width; // take the min!! otherwise we get if the base axis starts at a higher value than the start of the spectrum, things like a band line from e.g. 200kHz (first 250kHz) to 300 kHz, before the top of the spectrum

                                int minValuePixelAbs = valueScale.TransformToPixel(valueScale.Min) + offset.Height;
                                int maxValuePixelAbs = Math.Max(0, valueScale.TransformToPixel(valueScale.Max)) + offset.Height;

                                // Visible plot area of this curve, used to decide whether a band
                                // or its label is visible at all.
                                var correctRectangle = RectangleExt.Create(minBasePixel, maxValuePixelAbs, maxBasePixel - minBasePixel, (minValuePixelAbs - maxValuePixelAbs));
                                Point location = correctRectangle.Location;
                                location.Offset(this.ClientRectangle.Location);

                                // Per-curve drawing modes: line bands draw a single vertical line
                                // at the centre; hideBands suppresses the band edges and permanent
                                // rectangle labels.
                                bool lineBandMode = c.LineBandMode;
                                bool hideBands = c.HideBands;

                                bool collapsedBandSupported = c.CollapsedBandSupported;

                                // Direct indexing is safe because UpdateBandMetadata added a list
                                // for every curve.
                                var chartBandMetadataList = bandMetadata[c.GetCurveId()];

                                // A band without results and without held values, or found
                                // invisible in pass 0, is not processed in this pass.
                                foreach (var bandInfo in bis)
                                {
                                    if (!bandInfo.NoResultAndNotHoldingValues && !otherThingsToPaint.Contains(bandInfo))
                                    {
                                        bool limitLineShown = false;
                                        bool labelAdded = false;
                                        bool bandRectVisible = false;
                                        bool bandEdgeVisible = false;
                                        ChartBandMetadata chartBandMetadata = null;
                                        // If several metadata entries share the band number, the
                                        // last one wins.
                                        foreach (var chartBandMetadataInList in chartBandMetadataList)
                                        {
                                            if (chartBandMetadataInList.bandMetadata.BandNumber == bandInfo.Result.BandNumber)
                                            {
                                                chartBandMetadata = chartBandMetadataInList;
                                            }
                                        }
                                        if (chartBandMetadata != null)
                                        {
                                            // Pass 2 only repeats the work for highlighted bands,
                                            // to add their hover labels.
                                            if (jj == 2 && !chartBandMetadata.HighlightAnything)
                                            {
                                                continue;
                                            }

                                            // Hit rectangles are cleared at the start of each
                                            // paint and filled again below, so features that are
                                            // not drawn cannot be hovered.
                                            if (jj == 0)
                                            {
                                                chartBandMetadata.MouseRectanglePeak = Rectangle.Empty;
                                                chartBandMetadata.MouseRectanglePeakFreq = Rectangle.Empty;
                                                chartBandMetadata.MouseRectangleRMS = Rectangle.Empty;
                                                chartBandMetadata.MouseRectangleCross = Rectangle.Empty;
                                                chartBandMetadata.MouseRectangleLower = Rectangle.Empty;
                                                chartBandMetadata.MouseRectangleUpper = Rectangle.Empty;
                                                chartBandMetadata.MouseRectangleBand = Rectangle.Empty;
                                                chartBandMetadata.MouseRectangleTriangle = Rectangle.Empty;
                                            }

                                            var currentBandMetadata = chartBandMetadata.bandMetadata;
                                            if (currentBandMetadata != null)
                                            {
                                                if (currentBandMetadata.ShowBand)
                                                {
                                                    // Only meaningful on curves with collapsed-band
                                                    // support.
                                                    bool visualizeBandBetterThanBeforeByVisualizingAsLine = chartBandMetadata.VisualizeBandBetter;

                                                    // A line band becomes a rectangle band when its
                                                    // curve supports collapsing and the band is marked
                                                    // to be visualised better.
                                                    bool lineBand = lineBandMode && (!collapsedBandSupported || !visualizeBandBetterThanBeforeByVisualizingAsLine);

                                                    // Pass 0 collects the band rectangles for the mini
                                                    // rectangle sweep and indexes every band by its left
                                                    // bound.
                                                    if (jj == 0)
                                                    {
                                                        if (!lineBand)
                                                        {
                                                            // Rectangles outside the client area are not
                                                            // collected, so they never produce mini rectangles.
                                                            BandRectangle newBandRectangle = new BandRectangle(chartBandMetadata, bandInfo, c, baseScale, valueScale, settings.BandEndsAt, settings.BandStartsAtBottom, offset);
                                                            if (this.ClientRectangle.IntersectsWith(newBandRectangle.PixelRect))
                                                            {
                                                                bandRectangleList.Add(newBandRectangle);
                                                            }
                                                        }

                                                        // Line bands are keyed by their centre and rectangle
                                                        // bands by their lower bound; bands at the same
                                                        // position share one list.
                                                        double basePos = lineBand ? bandInfo.Result.Center : bandInfo.Result.Lower;
                                                        SpecificBand specificBand = new SpecificBand(chartBandMetadata, bandInfo, c);
                                                        List<SpecificBand> l;
                                                        if (!indexedBandsByLeftBound.TryGetValue(basePos, out l))
                                                        {
                                                            l = new List<SpecificBand>();
                                                            indexedBandsByLeftBound.Add(basePos, l);
                                                        }
                                                        l.Add(specificBand);
                                                    }

                                                    // Band colour from the settings; color is a copy
                                                    // that the shading may lighten.
                                                    Color bandColor = chartBandMetadata.bandMetadata.Color;
                                                    Color color = bandColor;
                                                    double bandPos = bandInfo.Result.Center;

                                                    // Collapsed mode needs both the band's own setting
                                                    // and the curve's support.
                                                    bool collapsedBandMode = chartBandMetadata.bandMetadata.ShowCollapsed && collapsedBandSupported;
                                                    // Bands entirely outside the base axis range are
                                                    // skipped for this pass; line bands use their
                                                    // centre, rectangle bands their Lower and Upper.
                                                    if (!lineBand)
                                                    {
                                                        if (bandInfo.Result.Lower > baseScale.Max)
                                                        {
                                                            continue;
                                                        }
                                                        if (bandInfo.Result.Upper < baseScale.Min) // for data where in a band the encoder gets close to tacho times, those bands often get screwed up
                                                        {
                                                            continue;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (bandPos > baseScale.Max || bandPos < baseScale.Min)
                                                        {
                                                            continue;
                                                        }
                                                    }
                                                    // Pixel positions of the band's values; every
                                                    // drawing and hit rectangle below is built from
                                                    // these.
                                                    int leftSide = baseScale.TransformToPixel(bandInfo.Result.Lower) + offset.Width;
                                                    int rightSide = baseScale.TransformToPixel(bandInfo.Result.Upper) + offset.Width;
                                                    int centerPixel = baseScale.TransformToPixel(bandInfo.Result.Center) + offset.Width;
                                                    int peakPixelValue = valueScale.TransformToPixel(bandInfo.Result.Peak) + offset.Height;
                                                    int rmsPixelValue = valueScale.TransformToPixel(bandInfo.Result.RMS) + offset.Height;
                                                    int peakPixelPosition = baseScale.TransformToPixel(bandInfo.Result.PeakPosition) + offset.Height;
                                                    slaveManager.ResourceManager.ManagedBrush(bandColor, true);
                                                    Pen oldPen = slaveManager.ResourceManager.ManagedSpecialPen(bandColor, 1, false);
                                                    Pen newPenHighLighted = slaveManager.ResourceManager.ManagedSpecialPen(bandColor, 2, false);

                                                    // In this method rectLeft holds the top row and
                                                    // rectWidth the height of the band's vertical
                                                    // extent; both stay -1 when nothing sets them.
                                                    int rectLeft = -1;
                                                    int rectWidth = -1;
                                                    // Rectangle bands: collapsed ones only get the thin
                                                    // bottom strip when visualised better, others run
                                                    // from the baseline up to the peak, the RMS or the
                                                    // axis maximum depending on BandEndsAt.
                                                    if (!lineBand)
                                                    {
                                                        Rectangle bandRect = Rectangle.Empty;
                                                        // A collapsed band that is not visualised better
                                                        // keeps an empty rectangle and no vertical extent.
                                                        if (collapsedBandMode)
                                                        {
                                                            if (visualizeBandBetterThanBeforeByVisualizingAsLine)
                                                            {
                                                                rectLeft = visibleMinValuePixel;
                                                                rectWidth = minValuePixel - visibleMinValuePixel;
                                                                bandRect = RectangleExt.Create(leftSide, rectLeft, rightSide - leftSide, rectWidth);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Bands start either at the bottom of the axis or at
                                                            // the clamped zero row.
                                                            int valuePixelType2 = settings.BandStartsAtBottom ? minValuePixel : valuePixelZero;

                                                            if (bandInfo.Result.PeakActive && settings.BandEndsAt == BandEndsAt.Peak)
                                                            {
                                                                rectLeft = peakPixelValue;
                                                                rectWidth = valuePixelType2 - peakPixelValue;
                                                                bandRect = RectangleExt.Create(leftSide, rectLeft, rightSide - leftSide, rectWidth);
                                                            }
                                                            else if (bandInfo.Result.RMSActive && settings.BandEndsAt == BandEndsAt.RMS)
                                                            {
                                                                rectLeft = rmsPixelValue;
                                                                rectWidth = valuePixelType2 - rmsPixelValue;
                                                                bandRect = RectangleExt.Create(leftSide, rectLeft, rightSide - leftSide, rectWidth);
                                                            }
                                                            else
                                                            {
                                                                rectLeft = maxValuePixel;
                                                                rectWidth = valuePixelType2 - maxValuePixel;
                                                                bandRect = RectangleExt.Create(leftSide, rectLeft, rightSide - leftSide, rectWidth);
                                                            }
                                                        }

                                                        // Shading and visibility checks happen only once, in
                                                        // pass 0.
                                                        if (jj == 0)
                                                        {
                                                            if (bandRect != Rectangle.Empty && bandRect.IntersectsWith(correctRectangle))
                                                            {
                                                                bandRectVisible = true;
                                                            }
                                                            // A band edge within the axis range counts as
                                                            // visible even if the shaded rectangle is not.
                                                            if (!collapsedBandMode)
                                                            {
                                                                if ((bandInfo.Result.Lower >= baseScale.Min && bandInfo.Result.Lower < baseScale.Max) ||
                                                                    bandInfo.Result.Upper >= baseScale.Min && bandInfo.Result.Upper < baseScale.Max)
                                                                {
                                                                    bandEdgeVisible = true;
                                                                }
                                                            }

                                                            // Shading is drawn when enabled and the band is not
                                                            // collapsed, or is collapsed but visualised better.
                                                            if (settings.ShowBandShading && (!collapsedBandMode || visualizeBandBetterThanBeforeByVisualizingAsLine))
                                                            {
                                                                // Hovered bands get a lighter shade when band hover
                                                                // highlighting is on.
                                                                Color backColorOfRect = chartBandMetadata.HighlightBand && settings.HighlightBandOnHover ? GetHighlightedColor(color) : color;

                                                                Brush brushTweaked = slaveManager.ResourceManager.ManagedBrush(backColorOfRect, true);
                                                                Brush brushOrig = slaveManager.ResourceManager.ManagedBrush(backColorOfRect, false);

                                                                // A negative height is normalised before filling;
                                                                // e.g. top 100 with height -20 becomes top 80 with
                                                                // height 20. Only the Width check is done here.
                                                                if (bandRect.Width < 0)
                                                                {
                                                                    int left = bandRect.Left + bandRect.Width;
                                                                    int width = -bandRect.Width;
                                                                    bandRect = RectangleExt.Create(left, bandRect.Top, width, bandRect.Height);
                                                                }
                                                                gfx.FillRectangle(brushTweaked, bandRect);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Line bands compute the same vertical extent as
                                                        // rectangle bands, but without building a rectangle.
                                                        if (!collapsedBandMode)
                                                        {
                                                            int valuePixelType2 = settings.BandStartsAtBottom ? minValuePixel : valuePixelZero;
                                                            if (bandInfo.Result.PeakActive && settings.BandEndsAt == BandEndsAt.Peak)
                                                            {
                                                                rectLeft = peakPixelValue;
                                                                rectWidth = valuePixelType2 - peakPixelValue;
                                                            }
                                                            else if (bandInfo.Result.RMSActive && settings.BandEndsAt == BandEndsAt.RMS)
                                                            {
                                                                rectLeft = rmsPixelValue;
                                                                rectWidth = valuePixelType2 - rmsPixelValue;
                                                            }
                                                            else
                                                            {
                                                                rectLeft = maxValuePixel;
                                                                rectWidth = valuePixelType2  - maxValuePixel;
                                                            }
                                                        }
                                                        if (jj == 0)
                                                        {
                                                            // Visible when the line's vertical extent overlaps
                                                            // the curve's plot area.
                                                            bandRectVisible = rectLeft < correctRectangle.Bottom && rectLeft + rectWidth >= correctRectangle.Top;
                                                            Pen linePen;
                                                            if (chartBandMetadata.HighlightBand && settings.HighlightBandOnHover)
                                                            {
                                                                linePen = newPenHighLighted;
                                                            }
                                                            else
                                                            {
                                                                linePen = oldPen;
                                                            }

                                                            // Collapsed line bands draw no line; the stack layer
                                                            // may move both end points so stacked bands do not
                                                            // overlap.
                                                            if (!collapsedBandMode)
                                                            {
                                                                Point pt0 = new Point(centerPixel, rectLeft);
                                                                Point pt1 = new Point(centerPixel, rectLeft + rectWidth);
                                                                // Note the argument order: the bottom point is
                                                                // passed first, then the top point.
                                                                bandStackLayer.GetLineBandsPoints(bandInfo.Result.BandNumber, c, ref pt1, ref pt0);
                                                                gfx.DrawLine(linePen, pt1, pt0);
                                                            }
                                                        }
                                                    }

                                                    // In event mode the band ends at an active peak or
                                                    // RMS value, and dashed extensions continue the
                                                    // edges up to the axis maximum.
                                                    bool eventMode = ((settings.BandEndsAt == BandEndsAt.Peak && bandInfo.Result.PeakActive) || (settings.BandEndsAt == BandEndsAt.RMS && bandInfo.Result.RMSActive)) && !collapsedBandMode;

                                                    // Hit areas for the edges then span from the axis
                                                    // maximum down: e.g. maximum at row 100, peak at 160
                                                    // and bottom at 400 give a height of 240 + 60 = 300
                                                    // starting at row 100.
                                                    int peakPixelValueOrRMS = eventMode ? maxValuePixel : rectLeft;
                                                    int peakOrRMSHeight = (rectWidth + ((eventMode && (rectLeft - maxValuePixel > 0)) ? rectLeft - maxValuePixel : 0));

                                                    // below: code for mouse hovering above band
                                                    if (jj == 0)
                                                    {
                                                        // Pass 0 forbids labels around the band's vertical
                                                        // lines, padded by smallCircleSize.
                                                        if (lineBand)
                                                        {
                                                            forbiddenRectangles.Add(new Rectangle(centerPixel - smallCircleSize, rectLeft - smallCircleSize, smallCircleSizeTimes2, rectWidth + smallCircleSizeTimes2));
                                                        }
                                                        else
                                                        {
                                                            forbiddenRectangles.Add(new Rectangle(leftSide - smallCircleSize, rectLeft - smallCircleSize, smallCircleSizeTimes2, rectWidth + smallCircleSizeTimes2));
                                                            forbiddenRectangles.Add(new Rectangle(rightSide - smallCircleSize, rectLeft - smallCircleSize, smallCircleSizeTimes2, rectWidth + smallCircleSizeTimes2));
                                                        }
                                                    }
                                                    // above: code for mouse hovering above band

                                                    if (jj == 1 && !lineBand && !hideBands)
                                                    {
                                                        // Pass 1 draws the two band edges, thick when that
                                                        // edge is hovered with feature highlighting on.
                                                        Point upperLeftPt = new Point(leftSide, rectLeft);
                                                        Point upperRightPt = new Point(rightSide, rectLeft);
                                                        Point lowerLeftPt = new Point(leftSide, rectLeft + rectWidth);
                                                        Point lowerRightPt = new Point(rightSide, rectLeft + rectWidth);
                                                        Pen lowerBandPen;
                                                        if (chartBandMetadata.HighlightLower && settings.HighlightFeatureOnHover)
                                                        {
                                                            lowerBandPen = newPenHighLighted;
                                                        }
                                                        else
                                                        {
                                                            lowerBandPen = oldPen;
                                                        }
                                                        Pen upperBandPen;
                                                        if (chartBandMetadata.HighlightUpper && settings.HighlightFeatureOnHover)
                                                        {
                                                            upperBandPen = newPenHighLighted;
                                                        }
                                                        else
                                                        {
                                                            upperBandPen = oldPen;
                                                        }

                                                        gfx.DrawLine(lowerBandPen, upperLeftPt, lowerLeftPt);
                                                        gfx.DrawLine(upperBandPen, upperRightPt, lowerRightPt);

                                                        // The dashed extensions temporarily change the pens'
                                                        // dash style and restore it, because the same pen
                                                        // objects are used again later in this paint.
                                                        if (eventMode)
                                                        {
                                                            Point upperLeftPt2 = new Point(leftSide, maxValuePixel);
                                                            Point upperRightPt2 = new Point(rightSide, maxValuePixel);
                                                            var hereDashStyle = lowerBandPen.DashStyle;
                                                            var hereDashStyleUpper = upperBandPen.DashStyle;
                                                            lowerBandPen.DashStyle = DashStyle.Dash;
                                                            upperBandPen.DashStyle = DashStyle.Dash;
                                                            gfx.DrawLine(lowerBandPen, upperLeftPt, upperLeftPt2);
                                                            gfx.DrawLine(upperBandPen, upperRightPt, upperRightPt2);
                                                            lowerBandPen.DashStyle = hereDashStyle;
                                                            upperBandPen.DashStyle = hereDashStyleUpper;
                                                        }

                                                        // Thin 4-pixel hit strips around each edge, covering
                                                        // the extended height in event mode.
                                                        chartBandMetadata.MouseRectangleLower = new Rectangle(leftSide - 2, peakPixelValueOrRMS - 1, 4, peakOrRMSHeight + 2);
                                                        chartBandMetadata.MouseRectangleUpper = new Rectangle(rightSide - 2, peakPixelValueOrRMS - 1, 4, peakOrRMSHeight + 2);
                                                    }
                                                    // The RMS line is only shown for uncollapsed
                                                    // rectangle bands with an active RMS and ShowRMS on.
                                                    if (!lineBand && !collapsedBandMode && bandInfo.Result.RMSActive && settings.ShowRMS)
                                                    {
                                                        if (jj == 0)
                                                        {
                                                            {
                                                                // Pass 0 forbids labels on the RMS line and sets its
                                                                // hit rectangle, inflated by 1 horizontally and 2
                                                                // vertically.
                                                                forbiddenRectangles.Add(RectangleExt.CreateWithInflate(leftSide, rmsPixelValue, rightSide - leftSide, 0, smallCircleSize, smallCircleSize));
                                                                chartBandMetadata.MouseRectangleRMS = RectangleExt.CreateWithInflate(leftSide, rmsPixelValue, rightSide - leftSide, 0, 1, 2);
                                                                // labelAdded here only records that the RMS row is
                                                                // on screen, which counts as visible for the
                                                                // otherThingsToPaint test.
                                                                labelAdded = rmsPixelValue >= 0 && rmsPixelValue < minValuePixel;
                                                            }
                                                        }
                                                        else if (jj == 1)
                                                        {
                                                            // Pass 1 draws the RMS line dashed and then restores
                                                            // the pen's style.
                                                            Point lowerLeftPt = new Point(leftSide, rmsPixelValue);
                                                            Point lowerRightPt = new Point(rightSide, rmsPixelValue);
                                                            Pen rmsLinePen;
                                                            if (chartBandMetadata.HighlightRMS && settings.HighlightFeatureOnHover)
                                                            {
                                                                rmsLinePen = newPenHighLighted;
                                                            }
                                                            else
                                                            {
                                                                rmsLinePen = oldPen;
                                                            }
                                                            var hereDashStyle = rmsLinePen.DashStyle;
                                                            rmsLinePen.DashStyle = DashStyle.Dash;
                                                            gfx.DrawLine(rmsLinePen, lowerLeftPt, lowerRightPt);
                                                            rmsLinePen.DashStyle = hereDashStyle;
                                                        }
                                                    }
                                                    // Band-wide and triangle hit rectangles are set in
                                                    // pass 1; collapsed line bands get no band hit
                                                    // rectangle.
                                                    if (jj == 1)
                                                    {
                                                        if (!lineBand)
                                                        {
                                                            chartBandMetadata.MouseRectangleBand = RectangleExt.CreateWithInflate(leftSide, rectLeft, rightSide - leftSide, rectWidth, 1, 2);
                                                        }
                                                        else if (!collapsedBandMode)
                                                        {
                                                            chartBandMetadata.MouseRectangleBand = new Rectangle(centerPixel - 2, rectLeft - 1, 4, rectWidth + 2);
                                                        }
                                                        // The triangle rectangle comes from the stack layer,
                                                        // which knows where the band's triangle is drawn.
                                                        if (collapsedBandSupported)
                                                        {
                                                            chartBandMetadata.MouseRectangleTriangle = bandStackLayer.GetMouseRectangleTriangle(bandInfo.Result.BandNumber, c, minValuePixel, maxValuePixel);
                                                        }
                                                    }

                                                    // Pass 0 forbids the triangle area at the top or
                                                    // bottom depending on the tick axis position.
                                                    if (jj == 0 & collapsedBandSupported)
                                                    {
                                                        if (tickAxisIsSouth)
                                                        {
                                                            forbiddenRectangles.Add(new Rectangle(centerPixel - SpectrumSlaveChart.TrianglePizelSize / 2, maxValuePixel - triangleTranslationPixel, SpectrumSlaveChart.TrianglePizelSize, SpectrumSlaveChart.TrianglePixelHeight));
                                                        }
                                                        else
                                                        {
                                                            forbiddenRectangles.Add(new Rectangle(centerPixel - SpectrumSlaveChart.TrianglePizelSize / 2, minValuePixel - SpectrumSlaveChart.TrianglePixelHeight + triangleTranslationPixel, SpectrumSlaveChart.TrianglePizelSize, SpectrumSlaveChart.TrianglePixelHeight));
                                                        }
                                                    }

                                                    // Peak and RMS only count when active, enabled in
                                                    // settings and the band is not collapsed.
                                                    bool peakActiveAndShowPeak = bandInfo.Result.PeakActive && settings.ShowPeak && !collapsedBandMode;
                                                    bool rmsActiveAndShowRMS = bandInfo.Result.RMSActive && settings.ShowRMS && !collapsedBandMode;

                                                    // Labels are placed in passes 1 and 2 for
                                                    // uncollapsed bands that have permanent labels or
                                                    // any relevant highlight.
                                                    if (!collapsedBandMode)
                                                    {
                                                        if (jj == 1 || jj == 2)
                                                        {
                                                            // Pass 1 only gets here with ShowBandLabels on or a
                                                            // highlighted feature; pass 2 only for highlighted
                                                            // bands.
                                                            if (settings.ShowBandLabels || (chartBandMetadata.HighlightPeak && peakActiveAndShowPeak) || (chartBandMetadata.HighlightRMS && rmsActiveAndShowRMS) || chartBandMetadata.HighlightLower || chartBandMetadata.HighlightUpper || chartBandMetadata.HighlightBand || chartBandMetadata.HighlightPeakFreq)
                                                            {
                                                                string labelBand = String.Empty;
                                                                // Size of an empty string, replaced once a real
                                                                // label text is known.
                                                                SizeF textSize = this.Printing ? gfx.MeasureString(labelBand, fontLabel) : (SizeF)TextRenderer.MeasureText(labelBand, fontLabel);

                                                                Point featureLinePoint1 = Point.Empty;
                                                                Point featureLinePoint2 = Point.Empty;
                                                                Point labelPointLocationProposal;
                                                                // Without a hover point, labels aim at the middle of
                                                                // the band between its top (peak or axis maximum)
                                                                // and bottom; with one, they aim at the mouse.
                                                                if (HoverPoint == Point.Empty)
                                                                {
                                                                    labelPointLocationProposal = GetCenterOfBandLabelPointLocationProposal(chartBandMetadata, bandInfo.Result.PeakActive, peakPixelValue, maxValuePixel, rectLeft + rectWidth, rightSide, leftSide);
                                                                }
                                                                else
                                                                {
                                                                    labelPointLocationProposal = HoverPoint;
                                                                }
                                                                // Set when the feature label already shows the band
                                                                // label, so the band label is not added a second
                                                                // time.
                                                                bool featureLabelAdded = false;
                                                                // Feature labels only appear in pass 2, need feature
                                                                // hover highlighting, and need either
                                                                // ShowFeatureLabels or Ctrl.
                                                                if (settings.HighlightFeatureOnHover && (settings.ShowFeatureLabels || allowPositioningOverflow) && jj == 2)
                                                                {
                                                                    if (chartBandMetadata.HighlightLower || chartBandMetadata.HighlightUpper || chartBandMetadata.HighlightPeakFreq || (chartBandMetadata.HighlightPeak && peakActiveAndShowPeak) || (chartBandMetadata.HighlightRMS && rmsActiveAndShowRMS))
                                                                    {
                                                                        // Only one feature is labelled per band, in the
                                                                        // order Lower, Upper, Peak, PeakFreq, RMS; the
                                                                        // chosen feature line becomes the label's connector
                                                                        // target.
                                                                        BandPar feature = BandPar.Lower;
                                                                        bool continueFlag = false;
                                                                        if (chartBandMetadata.HighlightLower)
                                                                        {
                                                                            feature = BandPar.Lower;
                                                                            featureLinePoint1 = new Point(leftSide, peakPixelValueOrRMS + peakOrRMSHeight);
                                                                            featureLinePoint2 = new Point(leftSide, peakPixelValueOrRMS);
                                                                        }
                                                                        else if (chartBandMetadata.HighlightUpper)
                                                                        {
                                                                            feature = BandPar.Upper;
                                                                            featureLinePoint1 = new Point(rightSide, peakPixelValueOrRMS + peakOrRMSHeight);
                                                                            featureLinePoint2 = new Point(rightSide, peakPixelValueOrRMS);
                                                                        }
                                                                        else if (chartBandMetadata.HighlightPeak && peakActiveAndShowPeak && !collapsedBandMode)
                                                                        {
                                                                            feature = BandPar.Peak;
                                                                            featureLinePoint1 = new Point(leftSide, peakPixelValue);
                                                                            featureLinePoint2 = new Point(rightSide, peakPixelValue);
                                                                        }
                                                                        else if (chartBandMetadata.HighlightPeakFreq && !collapsedBandMode)
                                                                        {
                                                                            feature = BandPar.PeakFreq;
                                                                            featureLinePoint1 = new Point(peakPixelPosition, rectLeft + rectWidth);
                                                                            featureLinePoint2 = new Point(peakPixelPosition, rectLeft);
                                                                        }
                                                                        else if (chartBandMetadata.HighlightRMS && rmsActiveAndShowRMS && !collapsedBandMode)
                                                                        {
                                                                            feature = BandPar.RMS;
                                                                            featureLinePoint1 = new Point(leftSide, rmsPixelValue);
                                                                            featureLinePoint2 = new Point(rightSide, rmsPixelValue);
                                                                        }
                                                                        else
                                                                        {
                                                                            continueFlag = true;
                                                                        }

                                                                        if (!continueFlag)
                                                                        {
                                                                            // The setting decides whether a hovered feature
                                                                            // shows the full band label or the short feature
                                                                            // label.
                                                                            if (settings.FeatureLabelIsBandLabel)
                                                                            {
                                                                                labelBand = GetBandLabel(chartBandMetadata, bandInfo);
                                                                                featureLabelAdded = true;
                                                                            }
                                                                            else
                                                                            {
                                                                                labelBand = GetFeatureLabel(chartBandMetadata, bandInfo, feature);
                                                                                featureLabelOrEventHighlighted = true;
                                                                            }
                                                                            // An empty template or an unsupported feature gives
                                                                            // no label.
                                                                            if (!String.IsNullOrEmpty(labelBand))
                                                                            {
                                                                                textSize = this.Printing ? gfx.MeasureString(labelBand, fontLabel) : (SizeF)TextRenderer.MeasureText(labelBand, fontLabel);

                                                                                // Peak and RMS labels first try to attach to the top
                                                                                // of the band's own slice; other features, or a
                                                                                // failed attempt, fall back to a label connected to
                                                                                // the feature line.
                                                                                bool labelShown = false;
                                                                                bool highlightBand = chartBandMetadata.HighlightBand && settings.HighlightBandOnHover;
                                                                                // isHighlighted here means the band's top is that
                                                                                // feature, which makes ShowBandLabelSomewhere look
                                                                                // for the topmost slice.
                                                                                if (feature == BandPar.Peak)
                                                                                {
                                                                                    bool isHighlighted = (peakActiveAndShowPeak && settings.BandEndsAt == BandEndsAt.Peak);
                                                                                    labelShown = ShowBandLabelSomewhere(bandMiniRectangleList, chartBandMetadata, bandInfo, labelBand, labelPointLocationProposal, true, taken, highlightBand, c.GetCurveId(), gfx, fontLabel, isHighlighted, leftSide, rightSide, correctRectangle, true);
                                                                                }
                                                                                else if (feature == BandPar.RMS)
                                                                                {
                                                                                    bool isHighlighted = (rmsActiveAndShowRMS && settings.BandEndsAt == BandEndsAt.RMS);
                                                                                    labelShown = ShowBandLabelSomewhere(bandMiniRectangleList, chartBandMetadata, bandInfo, labelBand, labelPointLocationProposal, true, taken, highlightBand, c.GetCurveId(), gfx, fontLabel, isHighlighted, leftSide, rightSide, correctRectangle, true);
                                                                                }
                                                                                // onlyPeak = true makes ShowBandLabelSomewhere give
                                                                                // up instead of using side edges, so the fallback
                                                                                // below runs.
                                                                                if (!labelShown)
                                                                                {
                                                                                    CalculateAndAddLabel(labelPointLocationProposal, textSize, gfx, featureLinePoint1, featureLinePoint2, thisTakesTooLong: taken, bandInfo: bandInfo, c: c, labelBand: labelBand, chartBandMetadata: chartBandMetadata, feature: feature, highlightBand: highlightBand);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                // Band labels for hover (pass 2) and permanent band
                                                                // labels (pass 1) are only added when no feature
                                                                // label already shows the band label.
                                                                if (!featureLabelAdded)
                                                                {
                                                                    bool highlightBand = chartBandMetadata.HighlightBand && settings.HighlightBandOnHover;
                                                                    // A hover band label needs ShowBandLabelsOnHover
                                                                    // without permanent labels, or Ctrl with no feature
                                                                    // or event label highlighted and either a collapsed
                                                                    // band or no permanent labels.
                                                                    if (jj == 2 && chartBandMetadata.HighlightBand)
                                                                    {
                                                                        if ((settings.ShowBandLabelsOnHover && !settings.ShowBandLabels) || (allowPositioningOverflow && !featureLabelOrEventHighlighted && (collapsedBandMode || !settings.ShowBandLabels)))
                                                                        {
                                                                            labelBand = GetBandLabel(chartBandMetadata, bandInfo);
                                                                            if (!String.IsNullOrEmpty(labelBand))
                                                                            {
                                                                                // Decides whether the label may attach to the band's
                                                                                // top edge.
                                                                                bool peakOrRMSEventChosen = (peakActiveAndShowPeak && settings.BandEndsAt == BandEndsAt.Peak) || (rmsActiveAndShowRMS && settings.BandEndsAt == BandEndsAt.RMS);
                                                                                if (!lineBand)
                                                                                {
                                                                                    ShowBandLabelSomewhere(bandMiniRectangleList, chartBandMetadata, bandInfo, labelBand, labelPointLocationProposal, true, taken, highlightBand, c.GetCurveId(), gfx, fontLabel, peakOrRMSEventChosen, leftSide, rightSide, correctRectangle);
                                                                                }
                                                                                else
                                                                                {
                                                                                    // Line bands anchor the label on their own vertical
                                                                                    // line, so the line's column and extent are passed.
                                                                                    int lineBandCenterPixel = baseScale.TransformToPixel(bandInfo.Result.Center) + offset.Width;
                                                                                    int topOfLineBand = rectLeft;
                                                                                    int bottomOfLineBand = rectLeft + rectWidth;
                                                                                    ShowBandLabelSomewhere(bandMiniRectangleList, chartBandMetadata, bandInfo, labelBand, labelPointLocationProposal, true, taken, highlightBand, c.GetCurveId(), gfx, fontLabel, peakOrRMSEventChosen, leftSide, rightSide, correctRectangle, false, true, lineBandCenterPixel, bottomOfLineBand, topOfLineBand);
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    // Permanent band labels in pass 1 for uncollapsed
                                                                    // bands.
                                                                    if (jj == 1)
                                                                    {
                                                                        if (settings.ShowBandLabels && !collapsedBandMode)
                                                                        {
                                                                            // Permanent labels ignore the hover point and aim at
                                                                            // the band's middle again.
                                                                            if (HoverPoint != Point.Empty)
                                                                            {
                                                                                labelPointLocationProposal = GetCenterOfBandLabelPointLocationProposal(chartBandMetadata, bandInfo.Result.PeakActive, peakPixelValue, maxValuePixel, rectLeft + rectWidth, rightSide, leftSide);
                                                                            }
                                                                            labelBand = GetBandLabel(chartBandMetadata, bandInfo);
                                                                            if (!String.IsNullOrEmpty(labelBand))
                                                                            {
                                                                                if (!lineBand)
                                                                                {
                                                                                    if (!hideBands)
                                                                                    {
                                                                                        ShowBandLabelSomewhere(bandMiniRectangleList, chartBandMetadata, bandInfo, labelBand, labelPointLocationProposal, false, taken, highlightBand, c.GetCurveId(), gfx, fontLabel, peakActiveAndShowPeak, leftSide, rightSide, correctRectangle);
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    int lineBandCenterPixel = baseScale.TransformToPixel(bandInfo.Result.Center) + offset.Width;
                                                                                    int topOfLineBand = rectLeft;
                                                                                    int bottomOfLineBand = rectLeft + rectWidth;
                                                                                    ShowBandLabelSomewhere(bandMiniRectangleList, chartBandMetadata, bandInfo, labelBand, labelPointLocationProposal, false, taken, highlightBand, c.GetCurveId(), gfx, fontLabel, peakActiveAndShowPeak, leftSide, rightSide, correctRectangle, false, true, lineBandCenterPixel, bottomOfLineBand, topOfLineBand);
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Peak and peak-frequency lines apply only to
                                                    // uncollapsed rectangle bands.
                                                    if (!lineBand && !collapsedBandMode)
                                                    {
                                                        if (bandInfo.Result.PeakPositionActive || bandInfo.Result.PeakActive)
                                                        {
                                                            // Pass 0 sets the peak hit rectangle and forbidden
                                                            // strip; pass 1 draws the peak line, thick when
                                                            // hovered.
                                                            if (bandInfo.Result.PeakActive && settings.ShowPeak)
                                                            {
                                                                if (jj == 0)
                                                                {
                                                                    chartBandMetadata.MouseRectanglePeak = RectangleExt.CreateWithInflate(leftSide, peakPixelValue, rightSide - leftSide, 0, 1, 2);
                                                                    forbiddenRectangles.Add(RectangleExt.CreateWithInflate(leftSide, peakPixelValue, rightSide - leftSide, 0, smallCircleSize, smallCircleSize));
                                                                }
                                                                else if (jj == 1)
                                                                {
                                                                    Point pt0 = new Point(leftSide, peakPixelValue);
                                                                    Point pt1 = new Point(rightSide, peakPixelValue);

                                                                    Pen penPeak;
                                                                    if (chartBandMetadata.HighlightPeak && settings.HighlightFeatureOnHover)
                                                                    {
                                                                        penPeak = newPenHighLighted;
                                                                    }
                                                                    else
                                                                    {
                                                                        penPeak = oldPen;
                                                                    }
                                                                    gfx.DrawLine(penPeak, pt0, pt1);
                                                                }
                                                            }
                                                            // Peak frequency is drawn as a vertical line at the
                                                            // peak position, from the baseline to the peak or,
                                                            // with no peak shown, to the axis maximum.
                                                            if (bandInfo.Result.PeakPositionActive && settings.ShowPeakFreq)
                                                            {
                                                                var tupl = new Tuple<double, double>(Math.Round(bandInfo.Result.PeakPosition, SpectrumSlaveChart.peakFreqRoundingNumber), Math.Round(bandInfo.Result.PeakActive && settings.ShowPeak ? bandInfo.Result.Peak : -1, SpectrumSlaveChart.peakFreqRoundingNumber));

                                                                // The hit and forbidden rectangles cover the whole
                                                                // vertical line.
                                                                if (jj == 0)
                                                                {
                                                                    if (bandInfo.Result.PeakActive && settings.ShowPeak)
                                                                    {
                                                                        // The height runs from the peak row down to the
                                                                        // baseline, plus 2 pixels.
                                                                        chartBandMetadata.MouseRectanglePeakFreq = new Rectangle(peakPixelPosition - 2, peakPixelValue - 1, 4, valuePixelZero - peakPixelValue + 2);
                                                                        forbiddenRectangles.Add(new Rectangle(peakPixelPosition - smallCircleSize, peakPixelValue - smallCircleSize, smallCircleSizeTimes2, valuePixelZero - peakPixelValue + smallCircleSizeTimes2));
                                                                    }
                                                                    else
                                                                    {
                                                                        // Without a shown peak the line starts at the axis
                                                                        // maximum.
                                                                        chartBandMetadata.MouseRectanglePeakFreq = new Rectangle(peakPixelPosition - 2, maxValuePixel, 4, valuePixelZero - maxValuePixel + 2 - 1);
                                                                        forbiddenRectangles.Add(new Rectangle(peakPixelPosition - smallCircleSize, maxValuePixel, smallCircleSizeTimes2, valuePixelZero - maxValuePixel + smallCircleSize));
                                                                    }
                                                                }
                                                                else if (jj == 1)
                                                                {
                                                                    // Drawn from the baseline up, so the end cap appears
                                                                    // at the top.
                                                                    Point pt0 = new Point(peakPixelPosition, bandInfo.Result.PeakActive ? peakPixelValue : maxValuePixel);
                                                                    Point pt1 = new Point(peakPixelPosition, valuePixelZero);

                                                                    Pen peakFreqPen;
                                                                    if (chartBandMetadata.HighlightPeakFreq && settings.HighlightFeatureOnHover)
                                                                    {
                                                                        // The pen is cloned because its dash style and end
                                                                        // cap are changed; the clone is disposed after
                                                                        // drawing, leaving the managed pens as they were.
                                                                        peakFreqPen = (Pen)newPenHighLighted.Clone();
                                                                    }
                                                                    else
                                                                    {
                                                                        peakFreqPen = (Pen)oldPen.Clone();
                                                                    }

                                                                    peakFreqPen.DashStyle = DashStyle.Dot;
                                                                    // The arrow cap is only added when the line is
                                                                    // taller than 25 scaled pixels and a peak is active;
                                                                    // e.g. at 96 dpi, baseline at 300 and peak at 260
                                                                    // give 40, enough for the cap.
                                                                    if (((valuePixelZero - peakPixelValue) > 25 * dpiXFactor) && bandInfo.Result.PeakActive)
                                                                    {
                                                                        peakFreqPen.CustomEndCap = new AdjustableArrowCap(fullCircleSize, fullCircleSize);
                                                                    }
                                                                    gfx.DrawLine(peakFreqPen, pt1, pt0);
                                                                    peakFreqPen.Dispose();
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (!lineBand && !collapsedBandMode)
                                                    {
                                                        if (jj == 0 || jj == 1 || jj == 2)
                                                        {
                                                            // Every pass visits each event of the band; each
                                                            // pass uses only its own parts below (forbidden
                                                            // strips in pass 0, drawing and hit rectangles in
                                                            // pass 1, hover labels in pass 2).
                                                            foreach (EventResult evInfo in bandInfo.Result.EventResults)
                                                            {
                                                                int eventNumber = evInfo.EventNumber;
                                                                ViewBandEventMetadata viewBandEventMetadata = null;

                                                                // If several event metadata entries share the
                                                                // number, the last one wins.
                                                                foreach (ViewBandEventMetadata viewBandEventMetadataTemp in chartBandMetadata.bandMetadata.BandEventMetadata)
                                                                {
                                                                    if (viewBandEventMetadataTemp.EventNumber == eventNumber)
                                                                    {
                                                                        viewBandEventMetadata = viewBandEventMetadataTemp;
                                                                    }
                                                                }
                                                                if (viewBandEventMetadata != null)
                                                                {
                                                                    // Alert and lower events need ShowAlertsOrLower;
                                                                    // alarm and upper events need ShowAlarmsOrUpper.
                                                                    if ((viewBandEventMetadata.Type != BandEventType.Alert && viewBandEventMetadata.Type != BandEventType.LOW) || settings.ShowAlertsOrLower)
                                                                    {
                                                                        if ((viewBandEventMetadata.Type != BandEventType.ALARM && viewBandEventMetadata.Type != BandEventType.UPP) || settings.ShowAlarmsOrUpper)
                                                                        {
                                                                            // Limits below zero or outside the value axis are
                                                                            // not drawn, labelled or hit-tested.
                                                                            double limit = evInfo.Limit;
                                                                            int valuePixelType2 = valueScale.TransformToPixel(limit) + offset.Height;
                                                                            // limitLineShown keeps the band out of
                                                                            // otherThingsToPaint in pass 0.
                                                                            if (!(limit < 0) && !(limit > valueScale.Max) && !(limit < valueScale.Min))
                                                                            {
                                                                                limitLineShown = true;
                                                                                Point left = new Point(leftSide, valuePixelType2);
                                                                                Point right = new Point(rightSide, valuePixelType2);

                                                                                // Pass 0 forbids labels on the limit line.
                                                                                if (jj == 0)
                                                                                {
                                                                                    forbiddenRectangles.Add(RectangleExt.CreateWithInflate(leftSide, valuePixelType2, rightSide - leftSide, 0, smallCircleSize, smallCircleSize));
                                                                                }
                                                                                bool highlight = false;
                                                                                bool showOnHover = false;
                                                                                BandPar bandPar = BandPar.Lower;
                                                                                // The severity and the monitored value pick the
                                                                                // highlight flag, the hover visibility and the
                                                                                // BandPar for this event; hit rectangles are set in
                                                                                // pass 1.
                                                                                bool alarmOrUpper = viewBandEventMetadata.Type == BandEventType.ALARM || viewBandEventMetadata.Type == BandEventType.UPP;
                                                                                // Peak events use the Peak flags; everything else
                                                                                // uses the RMS flags.
                                                                                if (viewBandEventMetadata.ToMonitor == InspectraToMonitor.Peak)
                                                                                {
                                                                                    if (alarmOrUpper)
                                                                                    {
                                                                                        highlight = chartBandMetadata.HighlightPeakAlarm && settings.HighlightEventOnHover;
                                                                                        showOnHover = (settings.ShowAlarmsOrUpperLabels || (chartBandMetadata.HighlightPeakAlarm && settings.HighlightEventOnHover && (settings.ShowAlarmsOrUpperOnHover || allowPositioningOverflow)));
                                                                                        bandPar = BandPar.PeakAlarm;
                                                                                        if (jj == 1)
                                                                                        {
                                                                                            chartBandMetadata.MouseRectanglePeakAlarm = RectangleExt.CreateWithInflate(leftSide, valuePixelType2, rightSide - leftSide, 0, 2, 2);
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        highlight = chartBandMetadata.HighlightPeakAlert && settings.HighlightEventOnHover;
                                                                                        showOnHover = (settings.ShowAlertsOrLowerLabels || (chartBandMetadata.HighlightPeakAlert && settings.HighlightEventOnHover && (settings.ShowAlertsOrLowerOnHover || allowPositioningOverflow)));
                                                                                        bandPar = BandPar.PeakAlert;
                                                                                        if (jj == 1)
                                                                                        {
                                                                                            chartBandMetadata.MouseRectanglePeakAlert = RectangleExt.CreateWithInflate(leftSide, valuePixelType2, rightSide - leftSide, 0, 2, 2);
                                                                                        }
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (alarmOrUpper)
                                                                                    {
                                                                                        highlight = chartBandMetadata.HighlightRMSAlarm && settings.HighlightEventOnHover;
                                                                                        showOnHover = (settings.ShowAlarmsOrUpperLabels || (chartBandMetadata.HighlightRMSAlarm && settings.HighlightEventOnHover && (settings.ShowAlarmsOrUpperOnHover || allowPositioningOverflow)));
                                                                                        bandPar = BandPar.RMSAlarm;
                                                                                        if (jj == 1)
                                                                                        {
                                                                                            chartBandMetadata.MouseRectangleRMSAlarm = RectangleExt.CreateWithInflate(leftSide, valuePixelType2, rightSide - leftSide, 0, 2, 2);
                                                                                        }
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        highlight = chartBandMetadata.HighlightRMSAlert && settings.HighlightEventOnHover;
                                                                                        showOnHover = (settings.ShowAlertsOrLowerLabels || (chartBandMetadata.HighlightRMSAlert && settings.HighlightEventOnHover && (settings.ShowAlertsOrLowerOnHover || allowPositioningOverflow)));
                                                                                        bandPar = BandPar.RMSAlert;
                                                                                        if (jj == 1)
                                                                                        {
                                                                                            chartBandMetadata.MouseRectangleRMSAlert = RectangleExt.CreateWithInflate(leftSide, valuePixelType2, rightSide - leftSide, 0, 2, 2);
                                                                                        }
                                                                                    }
                                                                                }
                                                                                // A highlighted event shown because of Ctrl keeps
                                                                                // band hover labels from being added for later bands
                                                                                // in this paint.
                                                                                if (highlight && allowPositioningOverflow && showOnHover)
                                                                                {
                                                                                    featureLabelOrEventHighlighted = true;
                                                                                }

                                                                                if (jj == 1)
                                                                                {
                                                                                    // Colour by event type, 2 pixels wide when
                                                                                    // highlighted.
                                                                                    Pen severityPen = slaveManager.ResourceManager.ManagedSpecialPen(GetColor(viewBandEventMetadata.Type), (highlight ? 2 : 1), false);

                                                                                    gfx.DrawLine(severityPen, left, right);
                                                                                }

                                                                                // Permanent event labels are placed in pass 1;
                                                                                // hover-only labels are placed in pass 2 and only
                                                                                // when permanent ones are off, so an event never
                                                                                // gets both.
                                                                                bool showEventLabel = alarmOrUpper ? settings.ShowAlarmsOrUpperLabels : settings.ShowAlertsOrLowerLabels;
                                                                                bool highlightEventLabel = (jj == 1) && showEventLabel;
                                                                                bool highlightEventLabelHover = (jj == 2) && showOnHover && !showEventLabel;
                                                                                if (highlightEventLabel || highlightEventLabelHover)
                                                                                {
                                                                                    String eventLabel = GetEventLabel(chartBandMetadata, bandInfo, eventNumber);
                                                                                    if (!String.IsNullOrEmpty(eventLabel))
                                                                                    {
                                                                                        SizeF eventTextSize = this.Printing ? gfx.MeasureString(eventLabel, fontLabel) : (SizeF)TextRenderer.MeasureText(eventLabel, fontLabel);
                                                                                        Point eventLabelPointLocationProposal;

                                                                                        // Permanent labels aim at the band's centre on the
                                                                                        // limit line; hover labels aim at the point of the
                                                                                        // line nearest to the mouse.
                                                                                        if (HoverPoint == Point.Empty || highlightEventLabel)
                                                                                        {
                                                                                            eventLabelPointLocationProposal = new Point(centerPixel, valuePixelType2);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            eventLabelPointLocationProposal = GetNearestPointOnLine(HoverPoint, left, right);
                                                                                        }
                                                                                        // Highlighted event labels may use the fallback
                                                                                        // search that ignores overlaps.
                                                                                        int stupidMode = highlight ? 1 : 0;
                                                                                        Rectangle newRect = Rectangle.Empty;
                                                                                        bool goodResult;
                                                                                        Point newLabelLineConnectionPoint, newLabelPoint;
                                                                                        // Only hover labels avoid the cursor; the thorough
                                                                                        // overlap check runs until the time budget is
                                                                                        // exceeded.
                                                                                        FindFreeRectangle(ref newRect, eventLabelPointLocationProposal, this.ClientRectangle, Size.Ceiling(eventTextSize), out goodResult, gfx, left, right, out newLabelLineConnectionPoint, out newLabelPoint, highlightEventLabelHover, !taken, stupidMode);
                                                                                        if (goodResult)
                                                                                        {
                                                                                            LabelLine labelLine = new LabelLine()
                                                                                            {
                                                                                                StartPoint = newLabelPoint,
                                                                                                EndPoint = newLabelLineConnectionPoint
                                                                                            };
                                                                                            BandLabel bandLabel = new BandLabel()
                                                                                            {
                                                                                                Line = labelLine,
                                                                                                BandNumbers = new List<int>() { bandInfo.Result.BandNumber },
                                                                                                CurveId = c.GetCurveId(),
                                                                                                Rect = newRect,
                                                                                                Texts = new List<string>() { eventLabel },
                                                                                                BandParameters = new List<BandPar>() { bandPar },
                                                                                                Highlight = highlight,
                                                                                                Y = evInfo.Limit,
                                                                                                BandColor = chartBandMetadata.bandMetadata.Color
                                                                                            };
                                                                                            labels.Add(bandLabel);
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // The time budget only applies on screen; printing
                                                    // always uses the thorough checks.
                                                    if (!this.Printing)
                                                    {
                                                        long now = DateTime.Now.Ticks;
                                                        // Once taken is set, the label searches pass
                                                        // doNotLimitTime = false for the rest of this paint.
                                                        if (now - t1 > maxNumberOfTickOfPaintBands)
                                                        {
                                                            taken = true;
                                                        }
                                                    }

                                                    if (jj == 0)
                                                    {
                                                        // A band with nothing visible in pass 0 is skipped
                                                        // in passes 1 and 2; collapsed and line bands are
                                                        // never skipped this way.
                                                        if (!(bandRectVisible || labelAdded || limitLineShown || bandEdgeVisible || collapsedBandMode || lineBand))
                                                        {
                                                            otherThingsToPaint.Add(bandInfo);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Connector lines are drawn before all label boxes, so the boxes cover any line that
            // runs under them.
            foreach (BandLabel labelParams in labels)
            {
                // A line starting at (0,0) counts as not placed and is not drawn.
                if (labelParams.Line.StartPoint.X != 0 || labelParams.Line.StartPoint.Y != 0) // if it has been added again, but was not used
                {

                    // Very bright band colours are darkened so lines and text stay readable.
                    Color color = labelParams.BandColor;
                    MakeColorDarkEnough(ref color);
                    Pen oldPen = slaveManager.ResourceManager.ManagedSpecialPen(color, labelParams.Highlight ? 1 : 1, false);
                    var hereDashStyle = oldPen.DashStyle;
                    // The line is drawn solid and the pen's style is restored afterwards.
                    oldPen.DashStyle = DashStyle.Solid;
                    gfx.DrawLine(oldPen, labelParams.Line.StartPoint, labelParams.Line.EndPoint);
                    // Labels placed by FindFreeLabelLocation get a small filled circle where their
                    // line starts inside the band.
                    if (labelParams.UseLabelStartCircle)
                    {
                        Brush brush0 = slaveManager.ResourceManager.ManagedBrush(color, false);
                        const int radius = 3;
                        Rectangle r = new Rectangle(labelParams.Line.StartPoint.X - radius, labelParams.Line.StartPoint.Y - radius, 2 * radius, 2 * radius);
                        gfx.FillEllipse(brush0, r);
                    }
                    oldPen.DashStyle = hereDashStyle;
                }
            }

            // Printing uses GDI+ DrawString with centred alignment, while the screen uses
            // TextRenderer with centring flags.
            StringFormat stringFormat0 = null;
            if (this.Printing)
            {
                stringFormat0 = new StringFormat()
                {
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Center
                };
            }
            // Each label box is filled with the chart colour, so it hides what lies beneath, then
            // gets its text and a border.
            foreach (BandLabel labelParams in labels)
            {
                // The fill uses the chart background brush fetched at the start.
                gfx.FillRectangle(brush, labelParams.Rect);
                // Highlighted labels use a lighter version of the band colour, darkened again if
                // too bright.
                Color color = labelParams.Highlight ? GetHighlightedColor(labelParams.BandColor) : labelParams.BandColor;
                MakeColorDarkEnough(ref color);
                Brush brush0 = slaveManager.ResourceManager.ManagedBrush(color, false);
                int bandWidth = labelParams.Highlight ? 1 : 1;
                Pen pen = slaveManager.ResourceManager.ManagedSpecialPen(color, bandWidth, false);
                String fullText = "";
                // Multiple texts become lines of one string.
                for (int kk = 0; kk < labelParams.Texts.Count; kk++)
                {
                    if (kk!=0)
                    {
                        fullText += "\n";
                    }
                    fullText += labelParams.Texts[kk];
                }
                if (!this.Printing)
                {
                    TextRenderer.DrawText(gfx, fullText, fontLabel, labelParams.Rect, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                else
                {
                    gfx.DrawString(fullText, fontLabel, slaveManager.ResourceManager.ManagedBrush(color, false), labelParams.Rect, stringFormat0);
                }
                gfx.DrawRectangle(pen, labelParams.Rect);
                // The diamond is only drawn for labels with a diamond location.
                if (labelParams.DiamondLocation != Point.Empty)
                {
                    this.MoveDiamondTo(labelParams.DiamondLocation);
                    gfx.FillPath(slaveManager.ResourceManager.ManagedBrush(slaveManager.ResourceSettings.colorPool[labelParams.CurveColorIndex], false), this.diamond);
                    gfx.DrawPath(pen, this.diamond);
                }
            }
            // After painting on screen, a pending hover refresh replays a mouse move at the
            // current cursor position so highlights use the new hit rectangles.
            if (!this.Printing)
            {
                // Cleared before the replay, so the mouse move's own handling can set it again
                // without looping within this paint.
                if (CallOnMouseMoveAfterPaint)
                {
                    CallOnMouseMoveAfterPaint = false;

                    // update label and feature line again if mousepointer hovers over that area
                    var mouseLocation = this.PointToClient(Control.MousePosition);
                    // The replay happens only when the cursor is inside the chart.
                    if (this.ClientRectangle.Contains(mouseLocation))
                    {
                        MouseEventArgs eVar = new MouseEventArgs(Control.MouseButtons, 0, mouseLocation.X, mouseLocation.Y, 0);
                        this.ForceOnMouseMove(eVar);
                    }
                }
                // Paints longer than 100 ms are logged as warnings.
                if (stopwatch.ElapsedMilliseconds > 100)
                {
                    var elapsed = stopwatch.ElapsedMilliseconds;
                    Logging.qualeliaLogger.Log(Logging.Level.Warning, "Painting bands in fft view spectrum slave took a lot of ms = " + elapsed);
                }
            }
        }

        /// <summary>
        /// Labels and connectors whose perceived brightness exceeds this are scaled down to it.
        /// </summary>
        const float maxBrightnessOfLabels = 220f;

        /// <summary>
        /// Perceived brightness with weights 299, 587 and 114 per thousand. The sum is computed in
        /// integers and divided by 1000 before the conversion to double; white gives 255000 / 1000
        /// = 255.
        /// </summary>
        private double GetW3CBrightness(Color color)
        {
            return ((299 * color.R) + (587 * color.G) + (color.B * 114)) / 1000;
        }

        /// <summary>
        /// Scales all three channels by the same factor so the brightness drops to the limit, and
        /// makes the colour opaque. E.g. white has brightness 255, the quotient is 255 / 220 ≈
        /// 1.159, and each channel becomes 220.
        /// </summary>
        private void MakeColorDarkEnough(ref Color color)
        {
            double brightness = GetW3CBrightness(color);
            if (brightness > maxBrightnessOfLabels)
            {
                var quotient = brightness / maxBrightnessOfLabels;
                color = Color.FromArgb(255, (int)(color.R / quotient), (int)(color.G / quotient), (int)(color.B / quotient));
            }
        }

        /// <summary>
        /// Blends two colours with the weight clamped to [0, 1] and darkens the result with
        /// ControlPaint.Dark; e.g. weight 0.25 with red channels 200 and 40 gives 50 + 30 = 80
        /// before darkening.
        /// </summary>
        public Color AverageColors(Color c1, Color c2, double weightFirstColor)
        {
            if (weightFirstColor < 0)
            {
                weightFirstColor = 0;
            }
            if (weightFirstColor > 1)
            {
                weightFirstColor = 1;
            }
            const float minBrightnessComponent = 0.35f;
            int colorA = (int)(c1.A * weightFirstColor + (1.0 - weightFirstColor) * c2.A);
            int colorR = (int)(c1.R * weightFirstColor + (1.0 - weightFirstColor) * c2.R);
            int colorG = (int)(c1.G * weightFirstColor + (1.0 - weightFirstColor) * c2.G);
            int colorB = (int)(c1.B * weightFirstColor + (1.0 - weightFirstColor) * c2.B);
            return ControlPaint.Dark(Color.FromArgb(colorA, colorR, colorG, colorB), minBrightnessComponent);
        }

        /// <summary>
        /// Sweep events keyed by x pixel, built in pass 1 of PaintBands from the collected band
        /// rectangles.
        /// </summary>
        SortedDictionary<int, List<StartOrEndBandRectangle>> indexedRectangles;
        /// <summary>
        /// Fraction of the plot height that a collapsed band uses when drawn as a strip.
        /// </summary>
        public static double wideBandsCollapsedVisualFraction = (0.05);

        /// <summary>
        /// Indexes each band rectangle by its left and right pixel columns as start and end events,
        /// so a sweep over the sorted keys visits every column where the set of overlapping bands
        /// changes. Rectangles with zero width are left out.
        /// </summary>
        private SortedDictionary<int, List<StartOrEndBandRectangle>> GetIndexedBandRectangles(List<BandRectangle> bandRectangleList)
        {
            SortedDictionary<int, List<StartOrEndBandRectangle>> sortedDictionary = new SortedDictionary<int, List<StartOrEndBandRectangle>>();
            foreach (var rect in bandRectangleList)
            {
                int left = rect.PixelRect.Left;
                int right = rect.PixelRect.Right;
                // Both events of the same rectangle may share a key with events of other
                // rectangles; lists hold all of them.
                if (left != right)
                {
                    if (sortedDictionary.ContainsKey(left))
                    {
                        sortedDictionary[left].Add(new StartOrEndBandRectangle(true, rect));
                    }
                    else
                    {
                        List<StartOrEndBandRectangle> l = new List<StartOrEndBandRectangle>();
                        l.Add(new StartOrEndBandRectangle(true, rect));
                        sortedDictionary.Add(left, l);
                    }

                    if (sortedDictionary.ContainsKey(right))
                    {
                        sortedDictionary[right].Add(new StartOrEndBandRectangle(false, rect));
                    }
                    else
                    {
                        List<StartOrEndBandRectangle> l = new List<StartOrEndBandRectangle>();
                        l.Add(new StartOrEndBandRectangle(false, rect));
                        sortedDictionary.Add(right, l);
                    }
                }
            }
            return sortedDictionary;
        }

        /// <summary>
        /// Sweeps the sorted boundaries from left to right and, between two consecutive boundaries,
        /// cuts the active rectangles (sorted by top) into vertical slices. The slice for the i-th
        /// active rectangle runs from its top to the next rectangle's top, or to its own bottom for
        /// the last one, and lists the first i+1 bands. E.g. A (top 100, bottom 400) and B (top
        /// 250) between x 50 and 80 give [A] from 100 to 250 and [A, B] from 250 to 400.
        /// </summary>
        private void FillBandMiniRectangles(List<BandMiniRectangle> bandMiniRectangleList, SortedDictionary<int, List<StartOrEndBandRectangle>> indexedBandRectangles)
        {
            if (indexedBandRectangles.Count == 0)
            {
                return;
            }
            // Rectangles whose start has been passed and whose end has not, kept sorted by top
            // edge.
            List<StartOrEndBandRectangle> yetToCome = new List<StartOrEndBandRectangle>();
            // Stays -1 only before the first boundary, when yetToCome is still empty.
            int lastValue = -1;
            foreach (var kvp in indexedBandRectangles)
            {
                List<SpecificBand> newSpecificBands = new List<SpecificBand>();
                // Slices are emitted for the span from the previous boundary to this one, before
                // this boundary's events change the active set.
                for (int i = 0; i < yetToCome.Count; i++)
                {
                    StartOrEndBandRectangle truefalsebandrect = yetToCome[i];
                    var bandRect = truefalsebandrect.BandRectangle.PixelRect;

                    // SpecificBands[0] is the rectangle's own band, since band rectangles are
                    // built with a single band.
                    newSpecificBands.Add(truefalsebandrect.BandRectangle.SpecificBands[0]);
                    Rectangle checkForMiniRect = new Rectangle();
                    checkForMiniRect.Location = new Point(lastValue, truefalsebandrect.BandRectangle.PixelRect.Top);
                    checkForMiniRect.Width = kvp.Key - lastValue;
                    // The height reaches the next active rectangle's top, so slices of one column
                    // stack without gaps.
                    checkForMiniRect.Height = (i < yetToCome.Count - 1 ? yetToCome[i + 1].BandRectangle.PixelRect.Top : bandRect.Bottom) - bandRect.Top;
                    // Slices are clipped to the client area; a slice left with no width after
                    // clipping is dropped.
                    checkForMiniRect.Intersect(this.ClientRectangle);
                    if (checkForMiniRect.Width > 0)
                    {
                        BandMiniRectangle bandMiniRectangle = new BandMiniRectangle(new List<SpecificBand>(newSpecificBands), checkForMiniRect);
                        bandMiniRectangleList.Add(bandMiniRectangle);
                    }
                }
                // Rectangles ending at or before this boundary leave the active set; the loop runs
                // backwards so RemoveAt does not skip entries.
                for (int i = yetToCome.Count - 1; i >= 0; i--)
                {
                    StartOrEndBandRectangle truefalsebandrect = yetToCome[i];
                    if (truefalsebandrect.BandRectangle.PixelRect.Right <= kvp.Key)
                    {
                        yetToCome.RemoveAt(i);
                    }
                }
                // Start events at this boundary join the active set, which is then re-sorted by
                // top edge.
                foreach (var newBandRect in kvp.Value)
                {
                    if (newBandRect.StartTrueEndFalse)
                    {
                        yetToCome.Add(newBandRect);
                    }
                }
                yetToCome.Sort(StartOrEndBandRectangle.CompareWithPixelsHeightOnlyInverse);
                lastValue = kvp.Key;
            }
        }

        /// <summary>
        /// Every drawn band grouped by its base position (centre for line bands, lower bound
        /// otherwise), rebuilt in PaintBands pass 0.
        /// </summary>
        private SortedDictionary<double, List<SpecificBand>> indexedBandsByLeftBound = null;

        /// <summary>
        /// Finds a segment of the band's outline to connect a label to, then asks FindFreeRectangle
        /// for a free box near it; if no segment suits, it searches a free point inside the band
        /// with FindFreeLabelLocation. Returns true and adds the label when a box was found.
        /// </summary>
        private bool ShowBandLabelSomewhere(List<BandMiniRectangle> bandMiniRectangleList, ChartBandMetadata chartBandMetadata, BandInformation bandInfo, String labelText, Point labelPointLocationProposal, bool notBehindMouseCursor, bool thisTakesTooLong, bool highlight, Guid curveId, Graphics gfx, Font fontLabel, bool topLimited, int lowFreqPixelX, int upperFreqPixelX, Rectangle improvedClientRectangle, bool onlyPeak = false, bool onlyCenter = false, int centerXPixel = 0, int centerBottom = 0, int centerTop = 0) // botttom and top are different in the sense that one is probably higher than the other, top is always the one with the smallest value AFAIK
        {
            // The label size is measured the same way it will be drawn, with GDI+ when printing
            // and TextRenderer otherwise.
            SizeF textSize = this.Printing ? gfx.MeasureString(labelText, fontLabel) : (SizeF)TextRenderer.MeasureText(labelText, fontLabel);
            Rectangle clientRectangle = improvedClientRectangle;

            bool labelAdded = false;
            Point beginMiniRectangle = Point.Empty;
            Point endMiniRectangle = Point.Empty;

            double dpiXFactor = (96.0 / gfx.DpiX);
            // At 96 dpi this is 5 pixels; at 192 dpi round(2.5) = 2, which is also the lower
            // bound.
            int smallCircleSize = Math.Max(2, (int)Math.Round(dpiXFactor * 5)); // so, either the same amount as the circles, or slightly bigger, in order not to get a label line end exactly on the edge of a rectangle. We also support not behind mouse cursor

            // Line bands connect the label to their own vertical line, but only when the line is
            // taller than smallCircleSize; shorter ones get no label.
            if (onlyCenter)
            {
                if ((centerBottom - centerTop) > smallCircleSize)
                {
                    labelAdded = true;
                    beginMiniRectangle = new Point(centerXPixel, centerTop);
                    endMiniRectangle = new Point(centerXPixel, centerBottom);
                }
                else
                {
                    return false;
                }
            }
            // Only slices that contain this band are considered, ordered by fewest bands and then
            // by closeness to the proposal.
            List<BandMiniRectangle> bandMiniRectangleList2 = new List<BandMiniRectangle>();
            if (!labelAdded)
            {
                var bandMiniRectangleSorter = new BandMiniRectangleSorter();
                bandMiniRectangleSorter.Point = labelPointLocationProposal;
                bandMiniRectangleList2 = new List<BandMiniRectangle>(bandMiniRectangleList);
                bandMiniRectangleList2.RemoveAll(x => x.SpecificBands.Find(y => y.BandInformation == bandInfo) == null);
                bandMiniRectangleList2.Sort(bandMiniRectangleSorter.CompareWithDistanceToPointAndNbSpecificBands);
                // When the band ends at its peak or RMS, or is collapsed, the label goes on the
                // top edge of the band's topmost suitable slice.
                if (!labelAdded && topLimited || chartBandMetadata.bandMetadata.ShowCollapsed)
                {
                    foreach (BandMiniRectangle bandMiniRectangle in bandMiniRectangleList2)
                    {
                        Rectangle checkForMiniRect = bandMiniRectangle.PixelRect;
                        // The slice's top must lie strictly inside the client area vertically.
                        if (checkForMiniRect.Top > clientRectangle.Top && checkForMiniRect.Top < clientRectangle.Bottom)
                        {
                            SpecificBand bandInfoAndCurveToCheck = bandMiniRectangle.SpecificBands.Find(x => x.BandInformation == bandInfo);
                            // In shared slices, this band must be the top one: no slice directly
                            // above in the same column may contain it, and the other bands left in
                            // this slice must cover this band's whole frequency range.
                            if (bandMiniRectangle.SpecificBands.Count > 1)
                            {
                                // Starts with all other bands in this slice.
                                List<SpecificBand> alternativeBandInfoAndCurveToCheck = bandMiniRectangle.SpecificBands.FindAll(x => x.BandInformation != bandInfo);
                                bool isTopRect = true;
                                // Slices in the same column that lie higher either contain this
                                // band, which rules out this slice, or take their bands off the
                                // list of others.
                                foreach (var bMiniRectangleTemp in bandMiniRectangleList)
                                {
                                    if (bMiniRectangleTemp != bandMiniRectangle)
                                    {
                                        if (bMiniRectangleTemp.PixelRect.X == checkForMiniRect.X)
                                        {

                                            int otherTop = bMiniRectangleTemp.PixelRect.Top;
                                            if (otherTop < checkForMiniRect.Top && bMiniRectangleTemp.SpecificBands.Contains(bandInfoAndCurveToCheck))
                                            {
                                                isTopRect = false;
                                                break;
                                            }
                                            else if (otherTop < checkForMiniRect.Top)
                                            {
                                                // Bands that also reach higher are no longer
                                                // compared below.
                                                alternativeBandInfoAndCurveToCheck.RemoveAll(x => bMiniRectangleTemp.SpecificBands.Contains(x));
                                            }
                                        }
                                    }
                                }
                                if (!isTopRect)
                                {
                                    continue;
                                }
                                // A remaining band that does not fully enclose this band's range
                                // rules out this slice.
                                foreach (var otherbandInfo in alternativeBandInfoAndCurveToCheck)
                                {
                                    if (otherbandInfo.BandInformation.Result.Lower > bandInfoAndCurveToCheck.BandInformation.Result.Lower || otherbandInfo.BandInformation.Result.Upper < bandInfoAndCurveToCheck.BandInformation.Result.Upper)
                                    {
                                        isTopRect = false;
                                        break;
                                    }
                                }
                                if (!isTopRect)
                                {
                                    continue;
                                }
                            }
                            // The top edge of the chosen slice becomes the connector segment.
                            beginMiniRectangle = checkForMiniRect.Location;
                            endMiniRectangle = new Point(checkForMiniRect.Right, checkForMiniRect.Top);

                            labelAdded = true;
                            break;
                        }
                    }
                }
                // Callers that only want the top edge get false here and fall back to their own
                // placement.
                if (onlyPeak && !labelAdded)
                {
                    return false;
                }
                // Otherwise the label attaches to the left edge of the band's leftmost slice
                // inside the client area, or else to the right edge of its rightmost one.
                if (!labelAdded)
                {
                    foreach (var bandMiniRectangle in bandMiniRectangleList2)
                    {
                        Rectangle checkForMiniRect = bandMiniRectangle.PixelRect;
                        // Slices with no height are skipped.
                        if (checkForMiniRect.Height != 0) // smaller is just one pixel wide
                        {
                            int bottom = bandMiniRectangle.PixelRect.Bottom;
                            int top = bandMiniRectangle.PixelRect.Bottom;
                            SpecificBand bandInfoAndCurveToCheck = bandMiniRectangle.SpecificBands.Find(x => x.BandInformation == bandInfo);
                            bool isLeftRect = true;
                            // A slice is the band's leftmost when no other slice containing the
                            // band ends exactly at its left edge.
                            if (checkForMiniRect.Left > improvedClientRectangle.Left && checkForMiniRect.Left < improvedClientRectangle.Right)
                            {
                                foreach (var bMiniRectangleTemp in bandMiniRectangleList)
                                {
                                    // A neighbouring slice of the same band to the left means this
                                    // is not its left edge.
                                    if (checkForMiniRect.Left == bMiniRectangleTemp.PixelRect.Right && bMiniRectangleTemp.SpecificBands.Contains(bandInfoAndCurveToCheck))
                                    {
                                        isLeftRect = false;
                                        break;
                                    }
                                }
                                if (isLeftRect)
                                {
                                    beginMiniRectangle = checkForMiniRect.Location;
                                    endMiniRectangle = new Point(checkForMiniRect.Left, bottom);
                                    labelAdded = true;
                                    break;
                                }
                            }
                            // Falls back to the right edge, with the mirrored neighbour test.
                            if (!labelAdded)
                            {
                                if (checkForMiniRect.Right < improvedClientRectangle.Right && checkForMiniRect.Right > improvedClientRectangle.Left)
                                {
                                    isLeftRect = true;
                                    foreach (var bMiniRectangleTemp in bandMiniRectangleList)
                                    {
                                        // A neighbouring slice of the same band starting at this
                                        // right edge means this is not the band's right edge.
                                        if (checkForMiniRect.Right == bMiniRectangleTemp.PixelRect.Left && bMiniRectangleTemp.SpecificBands.Contains(bandInfoAndCurveToCheck))
                                        {
                                            isLeftRect = false;
                                            break;
                                        }
                                    }
                                    if (isLeftRect)
                                    {
                                        beginMiniRectangle = new Point(checkForMiniRect.Right, checkForMiniRect.Top);
                                        endMiniRectangle = new Point(checkForMiniRect.Right, top);
                                        labelAdded = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // goodResult stays false unless one of the searches below finds a rectangle.
            bool goodResult = false;
            Rectangle resultRect = Rectangle.Empty;
            Point connectionLinePoint = labelPointLocationProposal;
            Point resultConnectionLinePoint;
            bool usedAutoMethod = false;
            int stupidModeTemp = highlight ? 1 : 0;
            // The chosen segment is shortened by 20% at each end so connectors do not end in a
            // corner; e.g. a vertical segment from y 100 to 300 becomes 140 to 260.
            if (labelAdded)
            {
                Point beginMiniRectangleTemp = beginMiniRectangle;
                // Each end moves towards the other by 20% of the segment length.
                beginMiniRectangle = new Point((int)(0.8 * beginMiniRectangle.X + 0.2 * endMiniRectangle.X), (int)(0.8 * beginMiniRectangle.Y + 0.2 * endMiniRectangle.Y));
                endMiniRectangle = new Point((int)((0.8 * endMiniRectangle.X) + (0.2 * beginMiniRectangleTemp.X)), (int)((0.8 * endMiniRectangle.Y) + (0.2 * beginMiniRectangleTemp.Y)));
                // The proposal is moved to the nearest point on the shortened segment, which
                // becomes the search centre.
                connectionLinePoint = GetNearestPointOnLine(connectionLinePoint, beginMiniRectangle, endMiniRectangle);
                // The segment is also passed as the line the connector must end on.
                FindFreeRectangle(ref resultRect, connectionLinePoint, this.ClientRectangle, Size.Ceiling(textSize), out goodResult, gfx, beginMiniRectangle, endMiniRectangle, out resultConnectionLinePoint, out connectionLinePoint, notBehindMouseCursor, !thisTakesTooLong, stupidModeTemp);
            }
            else
            {
                // Without a suitable edge, a free point inside one of the band's slices serves as
                // the connector's start.
                connectionLinePoint = FindFreeLabelLocation(gfx, bandMiniRectangleList2, chartBandMetadata, bandInfo, labelPointLocationProposal, !thisTakesTooLong, notBehindMouseCursor);
                if (connectionLinePoint != Point.Empty)
                {
                    // No line is given, so the connector ends at that point, and candidates closer
                    // than 20 pixels (Manhattan) to it are rejected.
                    FindFreeRectangle(ref resultRect, connectionLinePoint, this.ClientRectangle, Size.Ceiling(textSize), out goodResult, gfx, Point.Empty, Point.Empty, out resultConnectionLinePoint, out connectionLinePoint, notBehindMouseCursor, !thisTakesTooLong, stupidModeTemp, 20);
                    // Marks the label for the start circle drawn in PaintBands.
                    usedAutoMethod = true;
                }
                else
                {
                    resultConnectionLinePoint = Point.Empty;
                    goodResult = false;
                }
            }
            // The connector runs from the point on the band to the attach point on the label box.
            if (goodResult)
            {
                LabelLine labelLine = new LabelLine()
                {
                    StartPoint = connectionLinePoint,
                    EndPoint = resultConnectionLinePoint
                };
                BandLabel bandLabel = new BandLabel()
                {
                    Line = labelLine,
                    BandNumbers = new List<int>() { bandInfo.Result.BandNumber },
                    BandParameters = new List<BandPar>(),
                    CurveId = curveId,
                    Rect = resultRect,
                    Texts = new List<string>() { labelText },
                    Highlight = highlight,
                    BandColor = chartBandMetadata.bandMetadata.Color,
                    UseLabelStartCircle = usedAutoMethod
                };
                labels.Add(bandLabel);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Searches for a point inside one of the band's slices that is not inside or near existing
        /// labels, their connector lines or start points, forbidden rectangles or the cursor area.
        /// Returns the first acceptable point, or Point.Empty.
        /// </summary>
        private Point FindFreeLabelLocation(Graphics gfx, List<BandMiniRectangle> bandMiniRectangleList, ChartBandMetadata chartBandMetadata, BandInformation bandInfo, Point labelPointLocationProposal, bool doNotLimitTime, bool notBehindMouseCursor)
        {
            // Printing always uses the finer search.
            if (this.Printing)
            {
                doNotLimitTime = true;
            }
            double dpiXFactor = (96.0 / gfx.DpiX);
            // Size of the square around each label's start point that candidates must avoid; at 96
            // dpi 6 pixels, offset by 3.
            int labelDistance = Math.Max(2, (int)Math.Round(dpiXFactor * 6));
            int labelLineCircleDistance = Math.Max(2, (int)Math.Round(dpiXFactor * 3));
            Size labelSize = new Size(labelDistance, labelDistance);
            foreach (var miniRect in bandMiniRectangleList)
            {
                // Each slice is clipped to the client area and shrunk by a seventh of its size on
                // each side, so points stay away from the band edges; e.g. a width of 70 becomes
                // 70 - 2 * 10 = 50.
                Rectangle checkRectangle = miniRect.PixelRect;
                checkRectangle = Rectangle.Intersect(this.ClientRectangle, checkRectangle);
                checkRectangle.Inflate(-checkRectangle.Width / 7, -checkRectangle.Height / 7);
                // The grid is centred on the point of the shrunk slice nearest the proposal.
                Point nearestPointOnRect = GetNearestPointOnRectangle(checkRectangle, labelPointLocationProposal);
                // Distance from that point to the farthest corner of the shrunk slice; it bounds
                // how many rings are needed.
                int distance = (int)(Math.Sqrt(Math.Pow(Math.Max(Math.Abs(nearestPointOnRect.X - checkRectangle.Left), Math.Abs(nearestPointOnRect.X - checkRectangle.Right)), 2) + Math.Pow(Math.Max(Math.Abs(nearestPointOnRect.Y - checkRectangle.Top), Math.Abs(nearestPointOnRect.Y - checkRectangle.Bottom)), 2)));
                int start = (this.Printing ? 3 : 15);
                int extraXY = (this.Printing ? 3 : 15);
                int extraInterval = (this.Printing ? 3 : (doNotLimitTime ? 10 : 30));
                // Number of rings n with interval * n² + start * n ≥ distance; e.g. start 15,
                // interval 10 and distance 200 give (-15 + sqrt(8225)) / 20 ≈ 3.78, so 4.
                int minimumAttempts = (int)Math.Ceiling((-start + Math.Sqrt(start * start + 4 * extraInterval * distance)) / (2 * extraInterval));
                // At most 6 rings per slice; ring i uses grid steps that grow by the interval each
                // ring.
                for (int i = 1; i < Math.Min(minimumAttempts, 7); i++)
                {
                    // The allowed closeness to other connector lines shrinks for outer rings,
                    // never below 2 scaled pixels.
                    int labelLineProximDelta = (int)Math.Round(dpiXFactor * Math.Max(2, 16 - i));
                    start += extraInterval;
                    extraXY += extraInterval;
                    // xCounter steps vertically and yCounter horizontally; rows above the slice's
                    // top are skipped.
                    for (int xCounter = -i; xCounter <= i; xCounter++)
                    {
                        if (nearestPointOnRect.Y + extraXY * xCounter >= checkRectangle.Y)
                        {

                            // Stops this ring when the centre lies below the slice.
                            if (nearestPointOnRect.Y > checkRectangle.Bottom)
                            {
                                break;
                            }

                            for (int yCounter = -i; yCounter <= i; yCounter++)
                            {
                                // Candidate at (yCounter, xCounter) grid steps from the centre.
                                Point potentialPoint = new Point(nearestPointOnRect.X + start * yCounter, nearestPointOnRect.Y + extraXY * xCounter);
                                if (checkRectangle.Contains(potentialPoint))
                                {
                                    bool isTooClose = false;
                                    // A candidate inside a label box, in the square around a label
                                    // start, or within the Manhattan delta of a connector line is
                                    // rejected.
                                    foreach (var bandLabel in labels)
                                    {
                                        if (bandLabel.Rect.Contains(potentialPoint))
                                        {
                                            isTooClose = true;
                                            break;
                                        }
                                        // The square sits at the line start, moved up and left by
                                        // labelLineCircleDistance.
                                        Point labelDiamondLocation = bandLabel.Line.StartPoint;
                                        labelDiamondLocation.Offset(-labelLineCircleDistance, -labelLineCircleDistance);
                                        if (new Rectangle(labelDiamondLocation, labelSize).Contains(potentialPoint))
                                        {
                                            isTooClose = true;
                                            break;
                                        }
                                        // Distance to each existing connector, measured to its
                                        // nearest point.
                                        var nearestPointOnLine = GetNearestPointOnLine(potentialPoint, bandLabel.Line.StartPoint, bandLabel.Line.EndPoint);
                                        if (Math.Abs(nearestPointOnLine.X - potentialPoint.X) + Math.Abs(nearestPointOnLine.Y - potentialPoint.Y) < labelLineProximDelta)
                                        {
                                            isTooClose = true;
                                            break;
                                        }
                                    }

                                    if (!isTooClose)
                                    {
                                        // Forbidden areas from pass 0 are checked only after label
                                        // conflicts.
                                        foreach (var forbidRec in forbiddenRectangles)
                                        {

                                            if (forbidRec.Contains(potentialPoint))
                                            {
                                                isTooClose = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (!isTooClose)
                                    {
                                        // The cursor area only counts when a hover point is set.
                                        if (notBehindMouseCursor)
                                        {
                                            if (!this.MousePointerRectangleWhenHover.IsEmpty && !this.HoverPoint.IsEmpty)
                                            {
                                                if (this.MousePointerRectangleWhenHover.Contains(potentialPoint))
                                                {
                                                    isTooClose = true;
                                                }
                                            }
                                        }
                                    }

                                    if (!isTooClose)
                                    {
                                        return potentialPoint;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // No slice produced a free point.
            return Point.Empty;
        }

        /// <summary>
        /// Draws one polyline per limit event across the visible bands, with points at the band
        /// centres (or at band indexes when BandSpectrum is set) and heights at their limits. With
        /// the difference configuration on in index mode, limits are made relative to the partner
        /// alert limit or to a reference value, and some events are left out. Exceptions are
        /// logged, not rethrown.
        /// </summary>
        private void PaintLimitCurves(Graphics gfx)
        {
            try
            {
                // In band-spectrum mode the base axis counts bands, so positions are indexes.
                var useIndexes = (slaveManager as SpectrumManager).BandSpectrum;

                ScaleDouble baseScale = (slaveManager.AbManager).BaseAxis.CurrentScale;
                ScaleDouble valueScale = slaveManager.AcManager.GetFirstValueAxis().CurrentScale;

                // The base class client rectangle gives the pixel offsets for both axes.
                var baseScaleOffset = base.ClientRectangle.Left;
                var valueScaleOffset = base.ClientRectangle.Top;

                foreach (var c in slaveManager.AcManager.Curves)
                {
                    var curve = c as SpectrumSlaveCurve;
                    var diffConfig = curve.BandFunctionDifferenceConfig;
                    bool isCycle = curve.CycleSettings != null;
                    var currData = curve.PaintData as SpectrumSlaveCurveData;
                    if (currData != null)
                    {
                        var bandsInformations = currData.GetBandsInformations();
                        if (bandsInformations != null && bandsInformations.Count > 0)
                        {
                            // Sorting by centre makes index order match position order, which the
                            // visible-range search relies on.
                            bandsInformations.Sort(BandInformation.CompareByCenter);
                            int ind0 = -1;
                            int ind1 = -1;
                            // ind0 becomes the first band at or beyond the axis minimum and ind1
                            // the last at or below the maximum.
                            for (int i = 0; i < bandsInformations.Count; i++)
                            {
                                var bandInfo = bandsInformations[i];
                                double position = useIndexes ? i : bandInfo.Result.Center;
                                if ((ind0 < 0) && (position >= baseScale.Min))
                                {
                                    ind0 = i;
                                }
                                if (position <= baseScale.Max)
                                {
                                    ind1 = i;
                                }
                            }
                            // One band to the left is included so the curve starts from outside
                            // the view; e.g. centres 10, 20, 30, 40 with the axis from 25 to 35
                            // give ind0 = 2 - 1 = 1 and ind1 = 2.
                            ind0 = Math.Max(0, ind0 - 1);
                            // A range of fewer than two bands draws no limit curves.
                            if (ind0 < ind1)
                            {
                                var eventNumbers = slaveManager.View.GetCandidateEventNumbersForShowingLimits(curve.GetCurveId(), curve.RealBandCurveFunction);
                                var lowerUpperEventNumberOffset = TeachEventNumbers.GetLowerUpperEventNumberOffset(isCycle);
                                foreach (var eventNumber in eventNumbers)
                                {
                                    // In index mode, event numbers at or above the offset are
                                    // lower/upper events.
                                    bool visualizeLowerUpperInsteadOfAlertAlarm = useIndexes && eventNumber >= lowerUpperEventNumberOffset;
                                    // if not in IntTime mode, we don't want mountains for the combined events (intruders)
                                    if (useIndexes && diffConfig.Enable)
                                    {
                                        // Lower/upper events are skipped in index difference mode.
                                        if (visualizeLowerUpperInsteadOfAlertAlarm)
                                        {
                                            continue;
                                        }
                                        else if (diffConfig.Reference == DifferenceReference.AlarmLimit)
                                        {
                                            // With the alarm limit as reference, alarm events are
                                            // skipped because their difference to themselves
                                            // carries no information.
                                            if (TeachEventNumbers.GetEventType(isCycle, eventNumber) == BandEventType.ALARM) // extra important limit is maximum
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                    // Points are gathered only from bands that have this event;
                                    // bands without it leave no point.
                                    var points = new List<Point>();
                                    for (int i = ind0; i <= ind1; i++)
                                    {
                                        BandInformation bandInfo = bandsInformations[i];
                                        if (!bandInfo.NoResultAndNotHoldingValues)
                                        {
                                            EventResult eventResult = bandInfo.Result.GetEventResult(eventNumber);
                                            if (eventResult != null)
                                            {
                                                double limit = eventResult.Limit;
                                                // In index difference mode the limit is made
                                                // relative before it is plotted.
                                                if (useIndexes && diffConfig.Enable)
                                                {
                                                    // Alarm-limit reference: the limit minus the limit
                                                    // of the next event number; bands without that event
                                                    // are left out.
                                                    if (diffConfig.Reference == DifferenceReference.AlarmLimit)
                                                    {
                                                        EventResult correspondingAlertEventResult = bandInfo.Result.GetEventResult(eventNumber + 1);
                                                        if (correspondingAlertEventResult == null)
                                                        {
                                                            continue; // alarm without alert
                                                        }
                                                        limit -= correspondingAlertEventResult.Limit;
                                                    }
                                                    else if (diffConfig.Reference == DifferenceReference.ReferenceBand)
                                                    {
                                                        // Reference-band mode subtracts the band's reference
                                                        // maximum or average, depending on the teach
                                                        // settings, when that reference value is active.
                                                        var teachCalculationInformation = curve.TeachCalculationInformation;
                                                        if (teachCalculationInformation != null)
                                                        {
                                                            var teachBandresult = bandInfo.Result as ITeachBandresult;
                                                            if (teachCalculationInformation.ReferenceForLimits == InspectraTeachReferenceForLimits.MinMax)
                                                            {
                                                                if (teachBandresult != null && teachBandresult.ReferenceMaxActive)
                                                                {
                                                                    limit -= teachBandresult.ReferenceMax;
                                                                }
                                                            }
                                                            else if (teachCalculationInformation.ReferenceForLimits == InspectraTeachReferenceForLimits.Average)
                                                            {
                                                                if (teachBandresult != null && teachBandresult.ReferenceAvgActive)
                                                                {
                                                                    limit -= teachBandresult.ReferenceAvg;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // Same positioning rule as for the visible-range
                                                // search.
                                                double basePos = useIndexes ? i : bandInfo.Result.Center;

                                                points.Add(new Point(baseScale.TransformToPixel(basePos) + baseScaleOffset, valueScale.TransformToPixel(limit) + valueScaleOffset));
                                            }
                                        }
                                    }
                                    // A single point cannot form a line, so at least two are
                                    // needed; the lines are 3 pixels wide.
                                    if (points.Count > 1)
                                    {
                                        Color clr = GetEventNumberColor(eventNumber);
                                        Pen pen = slaveManager.ResourceManager.ManagedSpecialPen(clr, 3, false);
                                        gfx.DrawLines(pen, points.ToArray());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors while drawing limit curves do not interrupt the paint.
                Logging.qualeliaLogger.Log(e);
            }
        }

        /// <summary>
        /// Colour for an event number: below the lower/upper offset even numbers are alerts and odd
        /// ones alarms; from the offset on, even numbers are lower and odd ones upper limits.
        /// </summary>
        private Color GetEventNumberColor(int eventNumber)
        {
            int lowerUpperEventNumberOffset = TeachEventNumbers.GetLowerUpperEventNumberOffset((slaveManager.View.Mode == FFTView.ViewMode.Cycle));
            // The offset depends on whether the view is in cycle mode.
            if (eventNumber < lowerUpperEventNumberOffset)
            {
                if (eventNumber % 2 == 0)
                {
                    // alert
                    return SpectrumSlaveChart.AlertColor;
                }
                else
                {
                    // alarm
                    return SpectrumSlaveChart.AlarmColor;
                }
            }
            else
            {
                if (eventNumber % 2 == 0)
                {
                    // lower
                    return SpectrumSlaveChart.LowerColor;
                }
                else
                {
                    // upper
                    return SpectrumSlaveChart.UpperColor;
                }
            }
        }

        /// <summary>
        /// Colour for an event type; any type other than alarm, alert or lower gets the upper
        /// colour.
        /// </summary>
        private Color GetColor(BandEventType t)
        {
            if (t == BandEventType.ALARM)
            {
                return SpectrumSlaveChart.AlarmColor;
            }
            else if (t == BandEventType.Alert)
            {
                return SpectrumSlaveChart.AlertColor;
            }
            else if (t == BandEventType.LOW)
            {
                return SpectrumSlaveChart.LowerColor;
            }
            else
            {
                return SpectrumSlaveChart.UpperColor;
            }
        }


        /// <summary>
        /// Extra vertical shift of the triangles; with 0 the hit test and drawing use the plain
        /// triangle height.
        /// </summary>
        const int triangleTranslationPixel = 0;
        /// <summary>
        /// Triangle width in pixels; TrianglePixelHeight is set equal to it in the static
        /// constructor.
        /// </summary>
        public static int TrianglePizelSize = 10;
        public static int TrianglePixelHeight;
        /// <summary>
        /// Upward triangle with its base on the origin row and apex above, drawn by PaintTriangle
        /// with rotations.
        /// </summary>
        private static GraphicsPath triangleGraphicsPathUp = new GraphicsPath();
        /// <summary>
        /// Tests the point relative to triangleLocation after rotating it into the upward
        /// orientation, against the triangle's bounding box rather than its slanted sides. For size
        /// 10, the rotated point must have x in [-5, 5] and y in [-10, 0].
        /// </summary>
        public static bool PointIsInTriangle(Point mouseLocation, Point triangleLocation, int direction) // directions: 0 up, 1 left, 2 down, 3 right
        {
            // Offset of the mouse from the triangle's base centre.
            Point point00 = new Point(mouseLocation.X - triangleLocation.X, mouseLocation.Y - triangleLocation.Y);
            Point point0 = point00;
            // Left rotates (x, y) to (-y, x), down mirrors y, and right rotates (x, y) to (y, -x);
            // up needs no change.
            if (direction == 1) // left
            {
                point0.Y = point00.X;
                point0.X = -point00.Y;
            }
            else if (direction == 2) // down
            {
                point0.Y = -point00.Y;
            }
            else if (direction == 3) // right
            {
                point0.Y = -point00.X;
                point0.X = point00.Y;
            }
            // In the upward orientation the triangle occupies rows from -height up to 0.
            if (point0.Y < -TrianglePixelHeight || point0.Y > 0)
            {
                return false;
            }
            // Integer division gives half the width, e.g. 5 for size 10.
            if (point0.X < -TrianglePizelSize / 2 || point0.X > TrianglePizelSize / 2)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hit test against the band's collapse triangle from the last paint: up when the tick axis
        /// is TopLeft, down otherwise, anchored at the centre column of MouseRectangleTriangle.
        /// </summary>
        public bool PointIsInTriangle(ChartBandMetadata cbm, Point mouseLocation)
        {
            bool tickAxisIsSouth = this.slaveManager.AbManager.TickAxis.Layout.Position == Position.TopLeft;
            int direction = (tickAxisIsSouth) ? 0 : 2;
            // The anchor row is the rectangle's top for up triangles and its bottom for down ones.
            int height = tickAxisIsSouth ? cbm.MouseRectangleTriangle.Top : cbm.MouseRectangleTriangle.Bottom;
            // Moves the anchor by one triangle height, the same shift PaintTriangle applies with
            // addOffset; e.g. top row 20 and height 10 give an anchor at 30, which accepts rows 20
            // to 30.
            int heightTranslation = direction == 0 ? (TrianglePixelHeight - 2 * triangleTranslationPixel) : (-TrianglePixelHeight + 2 * triangleTranslationPixel);
            // Horizontal centre of the triangle's rectangle combined with the shifted row.
            Point triangleLocation = new Point(cbm.MouseRectangleTriangle.X + cbm.MouseRectangleTriangle.Width / 2, height + heightTranslation); // translation necessary to check in point what we are seeing in drawing
            return PointIsInTriangle(mouseLocation, triangleLocation, direction);
        }

        /// <summary>
        /// Draws a marker's triangle at the position and direction computed by the marker manager;
        /// heightLevel times the triangle height moves it further along its direction.
        /// </summary>
        public static void PaintMarkerTriangle(Graphics gfx, int trianglePixelSize, Color color, ResourceManager resourceManager, bool flipVertical, bool horizontalOrientation, bool tickaxisOnOtherSide, bool showPlanes, Point markerPoint1, Point markerPoint2, int heightLevel)
        {
            int direction;
            Point triangleLocation;
            // The marker manager derives the direction and anchor from the marker's end points and
            // the chart orientation.
            MarkerManager.GetMarkerTriangleDirection(ref markerPoint1, ref markerPoint2, flipVertical, horizontalOrientation, tickaxisOnOtherSide, showPlanes, heightLevel * TrianglePixelHeight, out direction, out triangleLocation);
            PaintTriangle(gfx, color, resourceManager, triangleLocation, direction);
        }

        /// <summary>
        /// Draws a band's collapse triangle at the band centre column, at the top or bottom edge of
        /// the chart moved inwards by heightOffset, pointing up (0) or down (2).
        /// </summary>
        public static void PaintBandTriangle(Graphics gfx, int centerPixelFreq, SlaveChart slaveChart, Color color, ResourceManager resourceManager, bool tickaxisOnOtherSide, int heightOffset)
        {
            int axesPosition0or2 = tickaxisOnOtherSide ? 0 : 2;
            // With the tick axis on the other side, the triangle hangs from the top edge;
            // otherwise it sits on the bottom edge.
            Point triangleLocation = new Point(centerPixelFreq, (tickaxisOnOtherSide ? (slaveChart.ClientRectangle.Top + heightOffset) : (slaveChart.ClientRectangle.Bottom - heightOffset)));
            PaintTriangle(gfx, color, resourceManager, triangleLocation, axesPosition0or2, true);
        }

        /// <summary>
        /// Fills the upward triangle path after translating to triangleLocation and rotating by
        /// direction * 90 degrees counter-clockwise; the graphics state is saved and restored, so
        /// the transform does not stay in effect.
        /// </summary>
        public static void PaintTriangle(Graphics gfx, Color color, ResourceManager resourceManager, Point triangleLocation, int direction, bool addOffset = false)
        {
            Brush brush = resourceManager.ManagedBrush(color, false);
            var state = gfx.Save();
            // Directions 0 to 3 give 0, 90, 180 and 270 degrees.
            int rotation = direction * 90;
            gfx.TranslateTransform(triangleLocation.X, triangleLocation.Y);
            // The optional shift moves the base by one triangle height, so for direction 0 the
            // apex lands on triangleLocation; the instance PointIsInTriangle applies the same
            // shift.
            if (addOffset)
            {
                if (direction == 0)
                {
                    gfx.TranslateTransform(0, TrianglePixelHeight - 2 * triangleTranslationPixel);
                }
                else if (direction == 2)
                {
                    gfx.TranslateTransform(0, -TrianglePixelHeight + 2 * triangleTranslationPixel);
                }
            }
            // Negative angles rotate counter-clockwise on screen, matching the rotation in the
            // static PointIsInTriangle.
            if (rotation > 0)
            {
                gfx.RotateTransform(-rotation);
            }
            // The path is shared and not modified; only the graphics transform changes.
            gfx.FillPath(brush, triangleGraphicsPathUp);
            gfx.Restore(state);
        }


        /// <summary>
        /// Middle of the band's visible part as the default label target: horizontally between the
        /// edges clamped to the client area, vertically between the top (peak or axis maximum) and
        /// the given bottom row.
        /// </summary>
        private Point GetCenterOfBandLabelPointLocationProposal(ChartBandMetadata chartBandMetadata, bool bPeakActive, int peakPixelValue, int valuePixelMax, int valuePixelZeroAdapted, int upperFreqPixelX, int lowFreqPixelX)
        {
            // With an active peak the top is the peak row, otherwise the axis maximum.
            int usedValuePixel = bPeakActive ? peakPixelValue : valuePixelMax;
            int setValuePixel = valuePixelZeroAdapted;
            int rightLabelLinePixelX = upperFreqPixelX;
            int leftLabelLinePixelX = lowFreqPixelX;
            if (leftLabelLinePixelX < this.ClientRectangle.Left)
            {
                leftLabelLinePixelX = this.ClientRectangle.Left;
            }
            if (rightLabelLinePixelX > this.ClientRectangle.Right)
            {
                rightLabelLinePixelX = this.ClientRectangle.Right;
            }
            // The top is clamped to the client top, or otherwise the bottom to the client bottom;
            // e.g. top -20 and bottom 300 in a client area from 0 to 250 give a centre row of (0 +
            // 300) / 2 = 150.
            if (usedValuePixel < this.ClientRectangle.Top)
            {
                usedValuePixel = this.ClientRectangle.Top;
            }
            else if (setValuePixel > this.ClientRectangle.Bottom)
            {
                setValuePixel = this.ClientRectangle.Bottom;
            }
            // Integer midpoints of the clamped values.
            return new Point((leftLabelLinePixelX + rightLabelLinePixelX) / 2, (usedValuePixel + setValuePixel) / 2);
        }

        /// <summary>
        /// Shown for missing values in placeholder labels that use it and in status texts.
        /// </summary>
        private static String notAvailableString = "?";

        /// <summary>
        /// Status codes returned by the status-text helpers: not defined, ok, peak exceeded, RMS
        /// exceeded, both exceeded. GetAlertAndAlarmStatusString relies on not defined being lower
        /// than ok.
        /// </summary>
        private static int AlertOrAlarmStatusStringStatusNotDefined = 0;
        private static int AlertOrAlarmStatusStringStatusOk = 1;
        private static int AlertOrAlarmStatusStringStatusNotOkPeak = 2;
        private static int AlertOrAlarmStatusStringStatusNotOkRMS = 3;
        private static int AlertOrAlarmStatusStringStatusNotOkBoth = 4;

        /// <summary>
        /// Number of jittered attempts when checking a candidate's connector against existing lines
        /// in FindFreeRectangle.
        /// </summary>
        private static int nbAttempts = 5;

        /// <summary>
        /// Offset radius used by GetPolygonOfLabelLine; FindFreeRectangle uses its own DPI-scaled
        /// local value of the same name.
        /// </summary>
        private static int labelLineProximDelta = 4;
        /// <summary>
        /// Base factor of the overlap area allowed between a new connector and existing ones.
        /// </summary>
        private static int areaRelatedMaxAllowed = 2;

        /// <summary>
        /// Clamps the point into the rectangle, giving the nearest point inside or on its edge.
        /// </summary>
        private Point GetNearestPointOnRectangle(Rectangle rectangle, Point point)
        {
            int x = point.X;
            int y = point.Y;
            if (point.X > rectangle.Right)
            {
                x = rectangle.Right;
            }
            else if (point.X < rectangle.Left)
            {
                x = rectangle.Left;
            }
            if (point.Y > rectangle.Bottom)
            {
                y = rectangle.Bottom;
            }
            else if (point.Y < rectangle.Top)
            {
                y = rectangle.Top;
            }
            return new Point(x, y);
        }

        /// <summary>
        /// Connector target on an axis-aligned line for a label box: for a vertical line, the
        /// middle of the box's side facing the line; for a horizontal line, the middle of the
        /// facing top or bottom edge; that point is then projected onto the line. Slanted lines
        /// give Point.Empty.
        /// </summary>
        private Point GetNearestPointOnLine(Rectangle labelRectangle, Point linePoint1, Point linePoint2)
        {
            // Boxes fully left of a vertical line use their right side; all others use their left
            // side.
            if (linePoint1.X == linePoint2.X)
            {
                if (labelRectangle.Right < linePoint1.X)
                {
                    return GetNearestPointOnLine(new Point(labelRectangle.Right, labelRectangle.Top + labelRectangle.Height / 2), linePoint1, linePoint2);
                }
                else
                {
                    return GetNearestPointOnLine(new Point(labelRectangle.Left, labelRectangle.Top + labelRectangle.Height / 2), linePoint1, linePoint2);
                }
            }
            else if (linePoint1.Y == linePoint2.Y)
            {
                // Boxes fully above a horizontal line use their bottom edge; all others their top
                // edge.
                if (labelRectangle.Bottom < linePoint1.Y)
                {
                    return GetNearestPointOnLine(new Point(labelRectangle.Left + labelRectangle.Width / 2, labelRectangle.Bottom), linePoint1, linePoint2);
                }
                else
                {
                    return GetNearestPointOnLine(new Point(labelRectangle.Left + labelRectangle.Width / 2, labelRectangle.Top), linePoint1, linePoint2);
                }
            }
            else
            {
                // a line in 2 dimension, not an option now for labels
                return Point.Empty;
            }
        }

        /// <summary>
        /// Projects a point onto an axis-aligned segment by clamping its coordinate along the
        /// segment; e.g. (5, 70) on the vertical segment from (20, 10) to (20, 50) gives (20, 50).
        /// Slanted segments give Point.Empty.
        /// </summary>
        private Point GetNearestPointOnLine(Point somePoint, Point linePoint1, Point linePoint2)
        {
            // Vertical segment: x is the line's column and y is clamped between the two ends, in
            // either order.
            if (linePoint1.X == linePoint2.X)
            {
                int trueY = somePoint.Y;
                if (linePoint1.Y < linePoint2.Y)
                {
                    if (trueY < linePoint1.Y)
                    {
                        trueY = linePoint1.Y;
                    }
                    else if (trueY > linePoint2.Y)
                    {
                        trueY = linePoint2.Y;
                    }
                }
                else
                {
                    if (trueY < linePoint2.Y)
                    {
                        trueY = linePoint2.Y;
                    }
                    else if (trueY > linePoint1.Y)
                    {
                        trueY = linePoint1.Y;
                    }
                }
                return new Point(linePoint1.X, trueY);
            }
            else if (linePoint1.Y == linePoint2.Y)
            {
                // Horizontal segment: y is the line's row and x is clamped between the two ends.
                int trueX = somePoint.X;
                if (linePoint1.X < linePoint2.X)
                {
                    if (trueX < linePoint1.X)
                    {
                        trueX = linePoint1.X;
                    }
                    else if (trueX > linePoint2.X)
                    {
                        trueX = linePoint2.X;
                    }
                }
                else
                {
                    if (trueX < linePoint2.X)
                    {
                        trueX = linePoint2.X;
                    }
                    else if (trueX > linePoint1.X)
                    {
                        trueX = linePoint1.X;
                    }
                }
                return new Point(trueX, linePoint1.Y);
            }
            else
            {
                return Point.Empty;
            }
        }

        /// <summary>
        /// Attempt 0 returns the plain projection; later attempts return a randomly scaled
        /// projection offset from one of the two end points, chosen at random, giving
        /// FindFreeRectangle different test points on retries.
        /// </summary>
        private Point GetNearestPointOnLine(Point somePoint, Point linePoint1, Point linePoint2, int attemptNumber)
        {
            var resultPoint0 = GetNearestPointOnLine(somePoint, linePoint1, linePoint2);
            if (attemptNumber > 0)
            {
                // alpha = r * (attempt + 1) / 500 with r from 0 to 99; for attempt 1 it lies
                // between 0 and 0.396.
                double alpha = ((double)r.Next(0, 100) * ((double)attemptNumber + 1)) / (100 * nbAttempts);
                if (r.Next(0, 2) == 1)
                {
                    return new Point((int)(alpha * resultPoint0.X + linePoint1.X), (int)(alpha * resultPoint0.Y + linePoint1.Y));
                }
                else
                {
                    return new Point((int)(alpha * resultPoint0.X + linePoint2.X), (int)(alpha * resultPoint0.Y + linePoint2.Y));
                }
            }
            else
            {
                return resultPoint0;
            }
        }

        /// <summary>
        /// Chooses where a connector meets the label box, depending on which side of the box centre
        /// the other point lies and on the connector's slope. Slopes outside [0, 1.5] use the
        /// middle of the top or bottom edge, below 2/3 the middle of the near side, otherwise a
        /// corner. E.g. box (100, 50, 40, 20) and point (60, 100) give slope 40 / 40 = 1, so the
        /// corner (100, 70).
        /// </summary>
        private Point GetBestPlaceForConnectionLine(Rectangle r, Point otherPoint)
        {
            // Other point left of or level with the centre and at or below its middle row.
            if (r.Left + 0.5 * r.Width >= otherPoint.X && r.Top + 0.5 * r.Height <= otherPoint.Y)
            {
                // right bottom corner
                Point resultOption1 = new Point(r.Left, r.Top + r.Height / 2);
                // 1000 stands for a vertical connector when the x difference is zero, which makes
                // the slope test choose the edge middle.
                double option1Slope = 1000;
                if (resultOption1.X - otherPoint.X != 0)
                {
                    option1Slope = ((double)otherPoint.Y - resultOption1.Y) / (resultOption1.X - otherPoint.X);
                }
                // Steep or reversed connectors attach to the middle of the bottom edge.
                if (option1Slope < 0 || option1Slope > 1.5)
                {
                    return new Point(r.X + r.Width / 2, r.Bottom);
                }
                else
                {
                    // Shallow connectors attach to the middle of the left side; those in between
                    // use the bottom-left corner.
                    if (option1Slope < 0.666666666666666666666666666666666666)
                    {
                        return resultOption1;
                    }
                    else
                    {
                        return new Point(r.Left, r.Bottom);
                    }
                }
            }
            else if (r.Left + 0.5 * r.Width >= otherPoint.X && r.Top + 0.5 * r.Height > otherPoint.Y)
            {
                // right top corner
                Point resultOption1 = new Point(r.Left, r.Top + r.Height / 2);
                // Point left of or level with the centre and above it: same rules with the top
                // edge and the top-left corner.
                double option1Slope = 1000;
                if (resultOption1.X - otherPoint.X != 0)
                {
                    option1Slope = ((double)resultOption1.Y - otherPoint.Y) / (resultOption1.X - otherPoint.X);
                }
                if (option1Slope < 0 || option1Slope > 1.5)
                {
                    return new Point(r.X + r.Width / 2, r.Top);
                }
                else
                {
                    if (option1Slope < 0.666666666666666666666666666666666666)
                    {
                        return resultOption1;
                    }
                    else
                    {
                        return new Point(r.Left, r.Top);
                    }
                }
            }
            else if (r.Left + 0.5 * r.Width < otherPoint.X && r.Top + 0.5 * r.Height >= otherPoint.Y)
            {
                // left bottom corner
                Point resultOption1 = new Point(r.Right, r.Top + r.Height / 2);
                // Point right of the centre and at or above it: attaches on the right side, the
                // top edge or the top-right corner.
                double option1Slope = 1000;
                if (otherPoint.X - resultOption1.X != 0)
                {
                    option1Slope = ((double)(resultOption1.Y) - otherPoint.Y) / (otherPoint.X - resultOption1.X);
                }
                if (option1Slope < 0 || option1Slope > 1.5)
                {
                    return new Point(r.X + r.Width / 2, r.Top);
                }
                else
                {
                    if (option1Slope < 0.666666666666666666666666666666666666)
                    {
                        return resultOption1;
                    }
                    else
                    {
                        return new Point(r.Right, r.Top);
                    }
                }
            }
            else
            {
                // left top corner
                Point resultOption1 = new Point(r.Right, r.Top + r.Height / 2);
                // Remaining case, point right of the centre and below it: right side, bottom edge
                // or bottom-right corner.
                double option1Slope = 1000;
                if (otherPoint.X - resultOption1.X != 0)
                {
                    option1Slope = ((double)otherPoint.Y - resultOption1.Y) / (otherPoint.X - resultOption1.X);
                }
                if (option1Slope < 0 || option1Slope > 1.5)
                {
                    return new Point(r.X + r.Width / 2, r.Bottom);
                }
                else
                {
                    if (option1Slope < 0.666666666666666666666666666666666666)
                    {
                        return resultOption1;
                    }
                    else
                    {
                        return new Point(r.Right, r.Bottom);
                    }
                }
            }
        }

        /// <summary>
        /// Searches rings of candidate boxes around labelPointLocation and returns in result the
        /// nearest box that stays inside containingRect and clears earlier labels, forbidden areas,
        /// label start squares and, if requested, the cursor area. With doNotLimitTime, connectors
        /// crossing existing ones are also checked. found tells whether a box was found; the
        /// connector end points are returned alongside.
        /// </summary>
        protected void FindFreeRectangle(ref Rectangle result, Point labelPointLocation, Rectangle containingRect, Size textSize, out bool found, Graphics gfx, Point linePoint1, Point linePoint2, out Point correctLabelConnectionPoint, out Point correctLabelPoint, bool notBehindMouseCursor, bool doNotLimitTime, int stupidMode, int minimumLabelLineDistance = -1)
        {
            found = false;
            // Mode 2, reached only through the mode 1 fallback below, skips every overlap check
            // and the thorough connector test.
            var dontShowMountain = stupidMode == 2;
            if (dontShowMountain)
            {
                doNotLimitTime = false;
            }
            // Printing restores the thorough test even in mode 2, because this check comes after
            // it.
            if (this.Printing)
            {
                doNotLimitTime = true;
            }
            // DPI-scaled sizes; at 96 dpi the start-square padding is 3 and the label margin 4
            // pixels.
            double dpiXFactor = (96.0 / gfx.DpiX);
            int smallCircleSize = Math.Max(2, (int)Math.Round(dpiXFactor * 3));
            int smallCircleSizeTimes2 = smallCircleSize * 2;
            // Local margin that shadows the static field of the same name.
            int labelLineProximDelta = Math.Max(2, (int)Math.Round(dpiXFactor * 4));
            var dpiXFactorPower2 = Math.Pow(dpiXFactor, 2);
            correctLabelConnectionPoint = Point.Empty;
            correctLabelPoint = Point.Empty;
            // Boxes are searched with a margin on every side, e.g. text 60 by 14 becomes 68 by 22
            // at 96 dpi; the margin is removed from the accepted box again below.
            textSize.Height += 2 * labelLineProximDelta;
            textSize.Width += 2 * labelLineProximDelta;
            // The grid starts with the padded box centred on the target point.
            Point checkStartingPoint = new Point(labelPointLocation.X - textSize.Width / 2, labelPointLocation.Y - textSize.Height / 2);

            // Connector polygons of all existing labels, needed only for the thorough test.
            List<List<ClipperLib.IntPoint>> alreadyCheckedPolygons = new List<List<ClipperLib.IntPoint>>();

            // Polygons are cached on the labels, so each one is computed once per paint.
            if (doNotLimitTime)
            {
                foreach (var label in labels)
                {
                    if (label.PolygonOfLabelLine == null)
                    {
                        var poly = GetPolygonOfLabelLine(label.Line.StartPoint, label.Line.EndPoint);
                        label.PolygonOfLabelLine = poly;
                    }
                    alreadyCheckedPolygons.Add(label.PolygonOfLabelLine);
                }
            }

            // Grid steps start at 40% of the padded box size (1 pixel when printing) and grow by
            // locationIncrement each ring.
            int horizontalIncrement = this.Printing ? 1 : (int)(textSize.Width / 2.5);
            int verticalIncrement = this.Printing ? 1 : (int)(textSize.Height / 2.5);
            int locationIncrement;
            // The thorough mode uses finer growth (2 pixels) than the time-limited mode (6
            // pixels).
            if (doNotLimitTime)
            {
                locationIncrement = this.Printing ? 1 : 2;
            }
            else
            {
                locationIncrement = this.Printing ? 1 : 6;
            }

            // Distance from the start to the farthest client corner.
            int distance = (int)(Math.Sqrt(Math.Pow(Math.Max(Math.Abs(checkStartingPoint.X - this.ClientRectangle.Left), Math.Abs(checkStartingPoint.X - this.ClientRectangle.Right)), 2) + Math.Pow(Math.Max(Math.Abs(checkStartingPoint.Y - this.ClientRectangle.Top), Math.Abs(checkStartingPoint.Y - this.ClientRectangle.Bottom)), 2)));
            // Rings needed so the growing steps cover that distance; the same quadratic bound as
            // in FindFreeLabelLocation.
            int minimumAttempts = (int)Math.Ceiling((-horizontalIncrement + Math.Sqrt(horizontalIncrement * horizontalIncrement + 4 * locationIncrement * distance)) / (2 * locationIncrement));
            // Screen searches stop after 9 rings, printing after 39.
            int maxTries = this.Printing ? 40 : 10;
            Size newSize = new Size(smallCircleSizeTimes2, smallCircleSizeTimes2);
            // Ring i checks a (2i+1) by (2i+1) grid; the first ring whose candidates include an
            // acceptable box ends the search.
            for (int i = 1; i < Math.Min(minimumAttempts, maxTries); i++)
            {
                // Allowed closeness to existing connectors shrinks for outer rings; e.g. ring 1 on
                // screen at 96 dpi gives max(2, 10 + 6 - 1) = 15.
                int labelLineProximDeltaThisTry = (int)Math.Max(2d, dpiXFactor * Math.Max(2, maxTries + 6 - i));
                horizontalIncrement += locationIncrement;
                verticalIncrement += locationIncrement;
                // Candidates of this ring, later sorted by squared distance from the start.
                List<RectWithMetadata> allPointsResult = new List<RectWithMetadata>();
                for (int xCounter = -i; xCounter <= i; xCounter++)
                {
                    // xCounter steps vertically and yCounter horizontally; rows starting above the
                    // containing area are skipped.
                    if (checkStartingPoint.Y + verticalIncrement * xCounter >= containingRect.Y)
                    {
                        // Rows whose box would reach below the containing area end this ring.
                        if (checkStartingPoint.Y + verticalIncrement * xCounter + textSize.Height > containingRect.Bottom)
                        {
                            break;
                        }

                        for (int yCounter = -i; yCounter <= i; yCounter++)
                        {
                            // Candidate box at the current grid position.
                            Point potentialPoint = new Point(checkStartingPoint.X + horizontalIncrement * yCounter, checkStartingPoint.Y + verticalIncrement * xCounter);
                            Rectangle pRect = new Rectangle(potentialPoint, new Size(textSize.Width, textSize.Height));
                            // The whole padded box must lie inside the containing area.
                            if (containingRect.Contains(pRect))
                            {
                                // Boxes nearer than the requested Manhattan distance to the target
                                // point are rejected.
                                if (minimumLabelLineDistance >= 0)
                                {
                                    Point p1 = GetNearestPointOnRectangle(pRect, labelPointLocation);
                                    if (minimumLabelLineDistance > (Math.Abs(p1.X - labelPointLocation.X) + Math.Abs(p1.Y - labelPointLocation.Y)))
                                    {
                                        continue;
                                    }
                                }
                                // Rejects overlap with existing label boxes and then with
                                // forbidden areas, unless in mode 2.
                                bool isTooClose = false;
                                if (!dontShowMountain)
                                {
                                    foreach (var bandLabel in labels)
                                    {
                                        if (bandLabel.Rect.IntersectsWith(pRect))
                                        {
                                            isTooClose = true;
                                            break;
                                        }
                                    }
                                    if (isTooClose)
                                    {
                                        continue;
                                    }

                                    // Forbidden areas come from PaintBands pass 0.
                                    foreach (var forbidRec in forbiddenRectangles)
                                    {
                                        if (forbidRec.IntersectsWith(pRect))
                                        {
                                            isTooClose = true;
                                            break;
                                        }
                                    }
                                    if (isTooClose)
                                    {
                                        continue;
                                    }
                                }

                                // Boxes under the cursor area are rejected only when asked and
                                // when a hover point is set; remaining boxes must also miss the
                                // squares around existing label starts.
                                if (!(notBehindMouseCursor && !this.MousePointerRectangleWhenHover.IsEmpty && !this.HoverPoint.IsEmpty && this.MousePointerRectangleWhenHover.IntersectsWith(pRect)))
                                {
                                    // isTooClose keeps its value once set in this loop.
                                    if (!dontShowMountain)
                                    {
                                        foreach (var bandLabel in labels)
                                        {
                                            Point labelDiamondLocation = bandLabel.Line.StartPoint;
                                            labelDiamondLocation.Offset(-smallCircleSize, -smallCircleSize);
                                            if (pRect.IntersectsWith(new Rectangle(labelDiamondLocation, newSize)))
                                            {
                                                isTooClose = true;
                                            }
                                        }
                                    }

                                    // Accepted candidates are ranked by squared distance; e.g. a
                                    // box 3 columns and 4 rows away scores 25.
                                    if (!isTooClose)
                                    {
                                        var foundRectWithMetadata = new RectWithMetadata();
                                        // Distance uses the box's corner, which moves with the
                                        // same steps as the grid.
                                        foundRectWithMetadata.Distance = (Math.Pow((pRect.X - checkStartingPoint.X), 2) + Math.Pow((pRect.Y - checkStartingPoint.Y), 2));
                                        foundRectWithMetadata.Rect = pRect;
                                        allPointsResult.Add(foundRectWithMetadata);
                                    }
                                }
                            }
                        }
                    }
                }
                // Candidates are tried nearest first; the first one passing the remaining tests is
                // taken.
                if (allPointsResult.Count > 0)
                {
                    // Uses RectWithMetadata.CompareTo, i.e. ascending distance.
                    allPointsResult.Sort();
                    for (int ii = 0; ii < allPointsResult.Count; ii++)
                    {
                        var resultR = allPointsResult[ii].Rect;
                        // The margin added before the search is removed, so the returned box fits
                        // the text.
                        resultR.Offset(labelLineProximDelta, labelLineProximDelta);
                        resultR.Width -= labelLineProximDelta * 2;
                        resultR.Height -= labelLineProximDelta * 2;
                        Point nearestPointOnRect;
                        // With a line given, the connector ends on that line; otherwise it ends at
                        // the target point.
                        if (!linePoint1.IsEmpty && !linePoint2.IsEmpty)
                        {
                            nearestPointOnRect = GetNearestPointOnLine(resultR, linePoint1, linePoint2);
                        }
                        else
                        {
                            nearestPointOnRect = labelPointLocation;
                        }

                        // Attach point on the box for a connector from that end.
                        Point bestPlaceForConnectionLine = GetBestPlaceForConnectionLine(resultR, nearestPointOnRect);
                        var distanceLabelAndConnectionPoint = Math.Sqrt(Math.Pow(nearestPointOnRect.X - bestPlaceForConnectionLine.X, 2) + Math.Pow(nearestPointOnRect.Y - bestPlaceForConnectionLine.Y, 2));

                        // Both connector ends must be inside the client area extended by one row
                        // at the bottom.
                        var resultC = this.ClientRectangle;
                        resultC.Height = resultC.Height + 1;
                        if (resultC.Contains(nearestPointOnRect) && resultC.Contains(bestPlaceForConnectionLine)) // we don't want height + 1, just because we need the last pixel to paint the rectangle
                        {
                            var mainResult = true;
                            // Thorough test: the connector end must not lie near existing
                            // connectors at any of up to nbAttempts jittered test points, and its
                            // offset polygon may overlap existing connector polygons only up to a
                            // small area.
                            if (doNotLimitTime)
                            {
                                int attempts = 0;
                                var notTooClose = true;
                                // Retries while a conflict is found; the loop ends at the first
                                // attempt without conflict or after nbAttempts.
                                while (attempts < nbAttempts && notTooClose)
                                {

                                    mainResult = true;

                                    foreach (var bandLabel in labels)
                                    {
                                        Point testPoint0 = GetNearestPointOnLine(nearestPointOnRect, bandLabel.Line.StartPoint, bandLabel.Line.EndPoint, attempts);
                                        if (Math.Abs(testPoint0.X - nearestPointOnRect.X) + Math.Abs(testPoint0.Y - nearestPointOnRect.Y) < labelLineProximDeltaThisTry)
                                        {
                                            mainResult = false;
                                            break;
                                        }
                                    }
                                    attempts++;
                                    notTooClose = !mainResult;
                                }
                                // The overlap area is computed with Clipper as the intersection of
                                // the new connector's polygon with all existing ones.
                                if (mainResult)
                                {
                                    List<ClipperLib.IntPoint> newPolygon = GetPolygonOfLabelLine(nearestPointOnRect, bestPlaceForConnectionLine);
                                    List<List<ClipperLib.IntPoint>> listContainingNewPolygon = new List<List<ClipperLib.IntPoint>>();
                                    listContainingNewPolygon.Add(newPolygon);
                                    // Existing connectors form the subject polygons and the new
                                    // one the clip polygon.
                                    ClipperLib.Clipper clipper = new ClipperLib.Clipper();
                                    clipper.AddPolygons(alreadyCheckedPolygons, ClipperLib.PolyType.ptSubject);
                                    clipper.AddPolygons(listContainingNewPolygon, ClipperLib.PolyType.ptClip);
                                    List<List<ClipperLib.IntPoint>> testSolution = new List<List<ClipperLib.IntPoint>>();
                                    clipper.Execute(ClipperLib.ClipType.ctIntersection, testSolution);
                                    // Allowed overlap grows with the ring number and the connector
                                    // length; e.g. at 96 dpi, ring 2 and length 25 give 2 * 1 * 2
                                    // * 5 = 20, while connectors shorter than 10 use the factor
                                    // 3.5.
                                    double maxAreaAllowed = areaRelatedMaxAllowed * dpiXFactorPower2 * i * (
                                        distanceLabelAndConnectionPoint < 10 ? 3.5 : Math.Sqrt(distanceLabelAndConnectionPoint));
                                    foreach (var polygon2 in testSolution)
                                    {
                                        var currentArea = ClipperLib.Clipper.Area(polygon2);
                                        if (currentArea > maxAreaAllowed)
                                        {
                                            mainResult = false;
                                            // Counts rejections caused by overlapping connectors.
                                            testcounter++;
                                            break;
                                        }
                                    }
                                }
                            }
                            // An accepted candidate sets the outputs and stops both the candidate
                            // loop and the ring loop.
                            if (mainResult)
                            {
                                found = true;
                                result = resultR;
                                correctLabelConnectionPoint = bestPlaceForConnectionLine;
                                correctLabelPoint = nearestPointOnRect;
                                break;
                            }
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
            }
            // Mode 1 tries once more in mode 2 with the original text size and the time-limited
            // setting, which places the label even where it overlaps others.
            if (!found && stupidMode == 1)
            {
                textSize.Height -= 2 * labelLineProximDelta;
                textSize.Width -= 2 * labelLineProximDelta;
                // The recursive call itself cannot recurse again, because it runs in mode 2.
                FindFreeRectangle(ref result, labelPointLocation, containingRect, textSize, out found, gfx, linePoint1, linePoint2, out correctLabelConnectionPoint, out correctLabelPoint, notBehindMouseCursor, false, 2, minimumLabelLineDistance);
            }
        }

        /// <summary>
        /// Decimals used when rounding peak positions and values in PaintBands.
        /// </summary>
        public static int peakFreqRoundingNumber = 7;

        /// <summary>
        /// Counter of candidates rejected by the connector overlap test.
        /// </summary>
        public static int testcounter = 0;
        /// <summary>
        /// Time budget of PaintBands in DateTime ticks; 750,000 ticks are 75 ms.
        /// </summary>
        public static int maxNumberOfTickOfPaintBands = 750000;

        /// <summary>
        /// Turns the segment p1–p2 into a Clipper polygon by offsetting it by labelLineProximDelta,
        /// giving a thin band around the line whose overlap with other connectors can be measured.
        /// Only the first resulting polygon is returned.
        /// </summary>
        private List<ClipperLib.IntPoint> GetPolygonOfLabelLine(Point p1, Point p2)
        {
            List<ClipperLib.IntPoint> newLine = new List<ClipperLib.IntPoint>();
            newLine.Add(new ClipperLib.IntPoint(p1.X, p1.Y));
            newLine.Add(new ClipperLib.IntPoint(p2.X, p2.Y));
            // Offsetting an open two-point path yields a closed shape around it.
            var result = ClipperLib.Clipper.OffsetPolygons(new List<List<ClipperLib.IntPoint>> { newLine }, (double)labelLineProximDelta);
            return result[0];
        }
        /// <summary>
        /// Translation currently applied to the diamond path; MoveDiamondTo undoes it before
        /// applying a new one.
        /// </summary>
        private System.Drawing.Drawing2D.Matrix oldTransform;

        /// <summary>
        /// Lighter version of a colour: same hue, saturation and alpha, with the brightness moved
        /// halfway to 1; e.g. 0.4 becomes 0.7.
        /// </summary>
        public Color GetHighlightedColor(Color color)
        {
            float brightness = color.GetBrightness();
            // GetBrightness returns HSL lightness from 0 to 1, so the result stays in that range.
            double lighterBrightness = (1f + brightness) / 2;
            return FromHSLA(color.GetHue() / 360f, color.GetSaturation(), lighterBrightness, ((float)color.A / 255));
        }
        /// <summary>
        /// Converts hue, saturation and lightness in [0, 1] plus alpha to a Color; alpha above 1 is
        /// clamped. E.g. H 0, S 1, L 0.5 gives Q 1 and Temp1 0, so pure red (255, 0, 0).
        /// </summary>
        public static Color FromHSLA(double H, double S, double L, double A)
        {
            // Only the upper bound of alpha is clamped.
            if (A > 1)
            {
                A = 1.0;
            }
            double MaxColours = 255;
            double Q, R, G, B;
            double Temp1, Temp2;
            Q = 0;
            // Q is the largest channel value, depending on whether the lightness is below one
            // half.
            if (L < 0.5)
            {
                Q = L * (1 + S);
            }
            else
            {
                Q = (L + S) - (L * S);
            }
            R = L;
            G = L;
            B = L;
            // A zero Q means black; the channels stay at L.
            if (Q > 0)
            {
                // Temp1 is the smallest channel value, 2L - Q.
                Temp1 = L + L - Q;
                double tQ = (Q - Temp1) / Q;
                const int ModByColor = 6;
                H = H * ModByColor;
                int I = (int)H;
                double Temp3 = H - I;
                double Temp4 = Q * tQ * Temp3;
                Temp2 = Temp1 + Temp4;
                double Temp5 = Q - Temp4;
                // Each sector sets one channel to Q, one to Temp1 and interpolates the third
                // rising (Temp2) or falling (Temp5). A hue of exactly 1 gives sector 6, which
                // matches no case, so the channels stay at L.
                switch (I)
                {
                    case 0:
                        R = Q;
                        G = Temp2;
                        B = Temp1;
                        break;
                    case 1:
                        R = Temp5;
                        G = Q;
                        B = Temp1;
                        break;
                    case 2:
                        R = Temp1;
                        G = Q;
                        B = Temp2;
                        break;
                    case 3:
                        R = Temp1;
                        G = Temp5;
                        B = Q;
                        break;
                    case 4:
                        R = Temp2;
                        G = Temp1;
                        B = Q;
                        break;
                    case 5:
                        R = Q;
                        G = Temp1;
                        B = Temp5;
                        break;
                }
            }
            // Channels are scaled to 0–255 and truncated.
            return Color.FromArgb((int)(A * MaxColours), (int)(R * MaxColours), (int)(G * MaxColours), (int)(B * MaxColours));
        }

        /// <summary>
        /// Delegates to the resource manager.
        /// </summary>
        public Color GetColorVariation(Color color, double percentageLighter)
        {
            return slaveManager.ResourceManager.GetColorVariation(color, percentageLighter);
        }

        /// <summary>
        /// Formats with a fixed number of decimals when precision is 0 or more, otherwise with the
        /// compact FormatDouble, then pads on the left with spaces to minWidth. E.g. 3.14159 with
        /// width 6 and precision 2 gives "  3.14".
        /// </summary>
        public static String FormatDouble(double d, int minWidth, int precision)
        {
            String returnValue = d.ToString();
            // Builds a fixed-point format string, e.g. "f2" for two decimals.
            if (precision >= 0)
            {
                returnValue = d.ToString("f" + precision.ToString());
            }
            else
            {
                returnValue = FormatDouble(d, false);
            }
            // Longer strings are left as they are.
            if (returnValue.Length < minWidth)
            {
                int extra = minWidth - returnValue.Length;
                returnValue = new String(' ', extra) + returnValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Compact number formatting: zero is "0"; very small or large magnitudes use scientific
        /// notation, with 2 decimals normally and 4 in high precision; other values get a digit
        /// count that shrinks as the integer part grows.
        /// </summary>
        public static String FormatDouble(double d, bool highPrecision = false)
        {
            // Handled first because Log10 of zero is negative infinity.
            if (d == 0)
            {
                return "0";
            }
            if (!highPrecision)
            {
                // Scientific below 0.01 and from 1000 up.
                if (Math.Abs(d) < 0.01)
                {
                    return ScaleDouble.FormatScientific(d, 2);
                }
                else if (Math.Abs(d) >= 1e3)
                {
                    return ScaleDouble.FormatScientific(d, 2);
                }
                else
                {
                    // digits is the number of integer digits (0 for values below 1); e.g. 12.5
                    // gives ceil(1.097) = 2, so FormatStandard receives 2, and 0.5 gives 0, so it
                    // receives 4.
                    int digits = Math.Max(0, (int)Math.Ceiling(Math.Log10(Math.Abs(d))));
                    return ScaleDouble.FormatStandard(d, 4 - digits);
                }
            }
            else
            {
                // High precision switches to scientific only below 0.0001 or from 1000, and allows
                // 6 minus the integer digits.
                if (Math.Abs(d) < 0.0001)
                {
                    return ScaleDouble.FormatScientific(d, 4);
                }
                else if (Math.Abs(d) >= 1e3)
                {
                    return ScaleDouble.FormatScientific(d, 4);
                }
                else
                {
                    int digits = Math.Max(0, (int)Math.Ceiling(Math.Log10(Math.Abs(d))));
                    return ScaleDouble.FormatStandard(d, 6 - digits);
                }
            }
        }

        /// <summary>
        /// Moves the diamond path so its centre is at p: the previous translation is inverted and
        /// applied first, returning the path to its origin shape, then the new translation is
        /// applied. E.g. from (10, 20) to (30, 5) the path moves by (-10, -20) and then by (30, 5).
        /// </summary>
        protected void MoveDiamondTo(Point p)
        {
            // Invert changes the stored matrix in place; it is replaced right after.
            if (this.oldTransform != null)
            {
                this.oldTransform.Invert();
                diamond.Transform(this.oldTransform);
            }

            // The new matrix is kept so the next move can undo it.
            var newOldTransform = new System.Drawing.Drawing2D.Matrix();
            newOldTransform.Translate(((float)p.X), ((float)p.Y));
            this.oldTransform = newOldTransform;

            diamond.Transform(newOldTransform);
        }

        /// <summary>
        /// Lists every band with any hover flag set, as curve id and band number, in dictionary
        /// order.
        /// </summary>
        public List<BandAndGuid> GetHighlightedBands()
        {
            List<BandAndGuid> result = new List<BandAndGuid>();
            foreach (var key in this.bandMetadata.Keys)
            {
                foreach (var chartBandMetadata in this.bandMetadata[key])
                {
                    if (chartBandMetadata.HighlightAnything)
                    {
                        result.Add(new BandAndGuid(key, chartBandMetadata.bandMetadata.BandNumber));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Clears VisualizeBandBetter on all bands of existing curves and repaints only if any band
        /// had it set.
        /// </summary>
        public void ResetVisualizingBandsBetter()
        {
            bool changed = false;
            foreach (var key in this.bandMetadata.Keys)
            {
                var currCurve = this.slaveManager.AcManager.GetCurveWithId(key) as SpectrumSlaveCurve;
                if (currCurve != null)
                {
                    bool collapsedBandSupported = currCurve.CollapsedBandSupported;
                    foreach (var chartBandMetadata in this.bandMetadata[key])
                    {
                        // Only set flags count as a change.
                        if (chartBandMetadata.VisualizeBandBetter)
                        {
                            chartBandMetadata.VisualizeBandBetter = false;
                            changed = true;
                        }
                    }
                }
            }
            if (changed)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Marks every band of one curve to be visualised better and always repaints; the flag only
        /// changes drawing on curves with collapsed-band support.
        /// </summary>
        public void VisualizeBandsBetter(Guid curveGuid)
        {
            foreach (var key in this.bandMetadata.Keys)
            {
                if (key == curveGuid)
                {
                    var currCurve = this.slaveManager.AcManager.GetCurveWithId(key) as SpectrumSlaveCurve;
                    if (currCurve != null)
                    {
                        bool collapsedBandSupported = currCurve.CollapsedBandSupported;
                        foreach (var chartBandMetadata in this.bandMetadata[key])
                        {
                            // Set on every band of that curve regardless of its current state.
                            chartBandMetadata.VisualizeBandBetter = true;
                        }
                    }
                }
            }
            // Invalidates even when the curve id is unknown.
            this.Invalidate();
        }

        /// <summary>
        /// Marks a single band of one curve to be visualised better and repaints; the first band
        /// with that number is changed.
        /// </summary>
        public void VisualizeBandBetter(Guid curveGuid, int bandNumber)
        {
            foreach (var key in this.bandMetadata.Keys)
            {
                if (key == curveGuid)
                {
                    var currCurve = this.slaveManager.AcManager.GetCurveWithId(key) as SpectrumSlaveCurve;
                    if (currCurve != null)
                    {
                        bool collapsedBandSupported = currCurve.CollapsedBandSupported;
                        foreach (var chartBandMetadata in this.bandMetadata[key])
                        {
                            if (chartBandMetadata.bandMetadata.BandNumber == bandNumber)
                            {
                                chartBandMetadata.VisualizeBandBetter = true;
                                break;
                            }
                        }
                    }
                }
            }
            this.Invalidate();
        }
    }
}
