/*
 * Shows a slave graph's legend in an overlay window. A subclass's Update fills the entry list and
 * sizes the window, DoPaint draws one text row per entry, and mouse handlers turn a pointer Y into
 * a row index using rText and rowHeight. Pressing on a row starts a drag-drop of that row's curve
 * while the view is paused, and the curve is removed afterwards if the drop reported a pure move.
 * The context menu stores the row in iCurve for its handlers. SpectrumSlaveLegend builds one entry
 * per curve of each value axis from the view's curve metadata and shows the legend only when it is
 * enabled and has entries.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using qualelia.Utility;
using qualelia.Client.View;
using qualelia.TransferProtocol;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    /// <summary>
    /// One legend row. The two colour fields are indices into the resource colour pool; iColorCurve
    /// colours the text.
    /// </summary>
    public class SlaveLegendEntry
    {
        public SlaveLegendEntry() { }
        public int iColorAxis;
        public int iColorCurve;
        public LegendArrow arrow;
        public LegendNode node;
        public string text;
        public SlaveCurve curve;
        public int errorIndex = -1; // index after which the text is supposed to be erroror
    }

    public abstract class SlaveLegend : ILegend
    {
        /// <summary>
        /// Pixel size used as the minimum row height and to centre the drag icon vertically.
        /// </summary>
        protected const int size = 16;

        protected SlaveGraphManager slaveManager;
        protected List<SlaveLegendEntry> entries;

        /// <summary>
        /// Overlay that holds the legend; its visibility and bounds are the legend's own Visible
        /// and Bounds.
        /// </summary>
        protected OverlayWindow olwLegend;

        // text properties
        protected StringFormat textFormat;
        protected int rowHeight; // maximum row height
        /// <summary>
        /// Set by UpdateLocation. rText covers the whole legend and is used for painting and hit
        /// tests.
        /// </summary>
        protected Rectangle rNodes;
        protected Rectangle rText;

        // mouse handling
        protected bool stallVisualUpdates;
        /// <summary>
        /// Remembers whether the view was already paused when the drag started, so only a pause
        /// started here is undone.
        /// </summary>
        private bool wasPaused;

        protected static Image imgErr = Properties.Resources.error_smaller;

        private DragImage dragImage;

        /// <summary>
        /// Row index recorded when the context menu is built and read later by the menu handlers.
        /// </summary>
        protected int iCurve;

        public abstract void Update(Graphics gfx);

        public SlaveLegend(SlaveGraphManager slaveManager)
        {
            this.slaveManager = slaveManager;
            this.entries = new List<SlaveLegendEntry>();
            // Created hidden with empty bounds, and it stays that way until an Update finds
            // entries to show.
            this.olwLegend = slaveManager.OlwManager.CreateOverlayWindow(Rectangle.Empty, new PaintEventHandler(this.Paint), 3);
            this.olwLegend.Visible = false;
            this.olwLegend.Bounds = Rectangle.Empty;

            // Rows are left-aligned and vertically centred within their height.
            this.textFormat = new StringFormat();
            this.textFormat.Trimming = StringTrimming.None;
            this.textFormat.Alignment = StringAlignment.Near;
            this.textFormat.LineAlignment = StringAlignment.Center;
        }

        /// <summary>
        /// Rebuilds the legend and asks for paint data and a chart repaint only if the visibility
        /// or bounds changed.
        /// </summary>
        public void ApplySettings(SettingsActions actions)
        {
            bool wasVisible = Visible;
            Rectangle r = this.Bounds;

            Update();
            if (wasVisible != Visible || r != Bounds)
            {
                actions.calcPaintData = true;
                actions.invalidateChart = true;
            }
        }

        public bool StallVisualUpdates { get { return this.stallVisualUpdates; } }

        public bool Visible { get { return this.olwLegend.Visible; } }

        public Rectangle Bounds { get { return this.olwLegend.Bounds; } }

        /// <summary>
        /// Turning the stall off repaints at once, so updates skipped while stalled are shown.
        /// </summary>
        public void ChangeStallVisualUpdates(bool stall)
        {
            this.stallVisualUpdates = stall;
            if (!this.stallVisualUpdates) this.InvalidateOlwLegend();
        }

        public void InvalidateOlwLegend()
        {
            if (!stallVisualUpdates)
                this.olwLegend.Invalidate();
        }

        public void InvalidateOlwLegend(Rectangle r)
        {
            if (!stallVisualUpdates)
                this.olwLegend.Invalidate(r);
        }

        public void UpdateLocation()
        {
            this.UpdateLocation(this.olwLegend.Bounds.Size);
        }

        /// <summary>
        /// Pins the legend to the chart's top right, 4 px down with a 5 px right margin, clamped at
        /// X 0. For example, chart width 500 and legend width 120 give X 375.
        /// </summary>
        protected void UpdateLocation(Size s)
        {
            Size sChart = this.slaveManager.Chart.Size;
            Rectangle rBounds = new Rectangle(new Point(0, 4), s);

            rBounds.X = Math.Max(0, sChart.Width - rBounds.Width - 5);
            this.olwLegend.Bounds = rBounds;

            rNodes = new Rectangle(rBounds.X, rBounds.Y, size, rBounds.Height);
            rText = new Rectangle(rBounds.X, rBounds.Y, rBounds.Width, rBounds.Height);
        }

        public void Update()
        {
            this.Update(null);
        }

        private void PaintNode(Graphics gfx, Rectangle r, SlaveLegendEntry e)
        {
            Pen p = this.slaveManager.ResourceManager.ManagedPen(this.slaveManager.ResourceSettings.colorPool[e.iColorAxis]);

            if (e.node == LegendNode.NoAxis)
            {
                gfx.DrawLine(p, r.X + 2, r.Y + r.Height / 2, r.Right - 2, r.Y + r.Height / 2);
            }
            else if (e.node == LegendNode.First)
            {
                gfx.DrawLine(p, r.X + 2, r.Y + r.Height / 2, r.Right - 2, r.Y + r.Height / 2);
                gfx.DrawLine(p, r.X + r.Width / 2, r.Y + r.Height / 2, r.X + r.Width / 2, r.Bottom);
            }
            else if (e.node == LegendNode.Last)
            {
                gfx.DrawLine(p, r.X + r.Width / 2, r.Y, r.X + r.Width / 2, r.Y + r.Height / 2);
                gfx.DrawLine(p, r.X + r.Width / 2, r.Y + r.Height / 2, r.Right - 2, r.Y + r.Height / 2);
            }
            else
            {
                gfx.DrawLine(p, r.X + r.Width / 2, r.Y, r.X + r.Width / 2, r.Bottom);
                gfx.DrawLine(p, r.X + r.Width / 2, r.Y + r.Height / 2, r.Right - 2, r.Y + r.Height / 2);
            }

            if (e.arrow != LegendArrow.None)
            {
                // vertical position
                int x0 = r.X + r.Width / 2 + 2;
                int x1 = x0 + r.Width / 4;
                int x2 = r.Right;

                int y0 = r.Top + r.Height / 2 + ((e.arrow == LegendArrow.Top) ? -2 : +2);
                int y1 = y0 + ((e.arrow == LegendArrow.Top) ? -r.Height / 4 : +r.Height / 4);

                gfx.DrawLine(p, x0, y0, x1, y0);
                gfx.DrawLine(p, x0, y0, x0, y1);
                gfx.DrawLine(p, x0, y0, x1, y1);
                gfx.DrawLine(p, x1, y1, x2, y1);
            }
        }

        /// <summary>
        /// Draws one row over a chart-coloured background. With errorIndex set, the text is split
        /// in two: "Signal A err" with index 9 draws "Signal A " in the curve colour and "err" in
        /// red directly after it.
        /// </summary>
        private void PaintText(Graphics gfx, Rectangle r, SlaveLegendEntry e)
        {
            // Empty text draws nothing, not even the background.
            if (e.text.Length <= 0) return;

            Color c = this.slaveManager.ResourceSettings.colorPool[e.iColorCurve];
            Brush background = this.slaveManager.ResourceManager.ManagedBrush(this.slaveManager.ResourceSettings.chartColor, false);
            gfx.FillRectangle(background, r);

            Brush foreground = this.slaveManager.ResourceManager.ManagedBrush(c, false);
            if (e.errorIndex < 0)
            {
                gfx.DrawString(e.text, this.slaveManager.ResourceSettings.fontLegend, foreground, r, this.textFormat);
            }
            else
            {
                // An index at or past the end, or an index of 0 (which makes the normal part
                // empty), returns after only the background is filled.
                if (e.errorIndex >= e.text.Length) return;
                string s = e.text.Substring(e.errorIndex);
                if (e.text.Length - s.Length <= 0) return;
                string c0 = e.text.Substring(0, e.text.Length - s.Length);

                // Rounded up so the red part starts just after the normal part without overlapping
                // it.
                int width = (int)Math.Ceiling(gfx.MeasureString(c0, this.slaveManager.ResourceSettings.fontLegend, r.Width).Width);
                Rectangle r0 = r;
                r0.Width = width;

                gfx.DrawString(c0, this.slaveManager.ResourceSettings.fontLegend, foreground, r0, this.textFormat);


                int widthErr = (int)Math.Ceiling(gfx.MeasureString(s, this.slaveManager.ResourceSettings.fontLegend, r.Width).Width);
                Rectangle r1 = new Rectangle(r0.Right, r0.Top, widthErr, r0.Height);
                if (r1.Width > 0)
                {
                    Brush foregroundError = this.slaveManager.ResourceManager.ManagedBrush(Color.Red, false);
                    gfx.DrawString(s, this.slaveManager.ResourceSettings.fontLegend, foregroundError, r1, this.textFormat);
                }
            }
        }

        public void DoPaint(Graphics gfx, Rectangle clip)
        {
            // Rows are painted only when the clip touches the legend. Row i starts at rText.Y +
            // rowHeight * i, so with rowHeight 16, row 2 starts 32 px down.
            if (this.entries.Count > 0 && clip.IntersectsWith(rText))
            {
                for (int i = 0; i < entries.Count; ++i)
                {
                    Rectangle r = new Rectangle(rText.X, rText.Y + rowHeight * i, rText.Width, rowHeight);
                    this.PaintText(gfx, r, this.entries[i]);
                }
            }
        }

        private void Paint(object sender, PaintEventArgs e)
        {
            DoPaint(e.Graphics, e.ClipRectangle);
        }

        /// <summary>
        /// Only reports whether the pointer is over the visible legend; it keeps no hover state.
        /// </summary>
        public bool MouseMove(MouseEventArgs e)
        {
            if (!this.olwLegend.Visible) return false;
            return this.rText.Contains(e.Location);
        }

        /// <summary>
        /// Works on a copy and replaces pixels whose ARGB exactly equals cFrom, alpha included; the
        /// source bitmap is not changed.
        /// </summary>
        private Bitmap SetImageColor(Bitmap bmp, Color cFrom, Color cTo)
        {
            Bitmap result = new Bitmap(bmp);

            int from = cFrom.ToArgb();
            for (int i = 0; i < result.Width; ++i)
            {
                for (int j = 0; j < result.Height; ++j)
                {
                    if (result.GetPixel(i, j).ToArgb() == from) result.SetPixel(i, j, cTo);
                }
            }
            return result;
        }

        public bool WantsToHandleMouseDown(MouseEventArgs e)
        {
            if (!this.olwLegend.Visible) return false;
            return this.rText.Contains(e.Location);
        }

        public void LeftMouseDown(MouseEventArgs e)
        {
            // The view is paused for the whole drag, and the earlier state is restored at the end.
            wasPaused = slaveManager.View.IsPaused();
            slaveManager.View.Pause();

            slaveManager.View.RaiseBeginDrag();

            // Integer division by the row height gives the row under the mouse.
            int index = (e.Y - rText.Y) / rowHeight;
            // The drag image is one row high and at most 255 px wide.
            Bitmap dragImage = new Bitmap(Math.Min(rText.Width, 255), rowHeight);

            Bitmap b = SetImageColor(Properties.Resources.signal_mag, Color.Black, slaveManager.ResourceSettings.foreColor);

            using (Graphics gfx = Graphics.FromImage(dragImage))
            {
                // Magenta fill is the transparent colour handed to DragImage. Single-bit text
                // keeps glyph edges from blending with that key colour. The icon sits at X 5 and
                // the text at X 21.
                gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
                gfx.FillRectangle(Brushes.Magenta, new Rectangle(Point.Empty, dragImage.Size));
                gfx.DrawImageUnscaled(b, new Point(5, (rowHeight - size) / 2));
                gfx.DrawString(this.entries[index].text,
                    this.slaveManager.ResourceSettings.fontLegend,
                    slaveManager.ResourceManager.ManagedBrush(slaveManager.ResourceSettings.foreColor, false),
                    new PointF(21, 0));
            }

            // real remove at end of drag-drop
            SlaveCurve curveRemove = null;

            // Prefers the curve stored in the entry and falls back to the curve at the same index
            // in AcManager.
            SlaveCurve sc = this.entries[index].curve ?? slaveManager.AcManager.Curves[index];
            SlaveCurveSettings settings = sc.CreateSettings();

            using (DragImage d = this.dragImage = new DragImage(dragImage, Color.Magenta))
            {
                DataObject data = new DataObject();
                LegendDragObject legendDrag = new LegendDragObject();
                legendDrag.CurveId = sc.GetCurveId();
                legendDrag.View = slaveManager.View;
                legendDrag.ComingFromSlave = true;
                // Uses DataId when InspectraId is empty.
                legendDrag.Id = string.IsNullOrEmpty(settings.InspectraId) ? settings.DataId : settings.InspectraId;
                // The drop target can read either format: a channel object or the legend drag
                // object.
                data.SetData(new ChannelDragObject(sc.CreateSettings().DataId));
                data.SetData(legendDrag);
                System.Windows.Forms.DragDropEffects dde = slaveManager.Chart.DoDragDrop(data,
                    DragDropEffects.Copy | DragDropEffects.Move);

                // The curve is removed only when the result contains Move without Copy. Removal
                // waits until the drag has ended and end-drag has been raised.
                if ((dde & DragDropEffects.Move) == DragDropEffects.Move && (dde & DragDropEffects.Copy) != DragDropEffects.Copy)
                {
                    curveRemove = sc;
                }
            }

            slaveManager.View.RaiseEndDrag();
            if (curveRemove != null)
            {
                slaveManager.AcManager.Remove(curveRemove);
            }

            // Resumes only if the view was running before the drag.
            if (!wasPaused)
                slaveManager.View.UnPause();

        }

        public void LeftMouseDrag(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Returns the row index under the pointer, or -1 outside the legend.
        /// </summary>
        public int RightMouseUp(MouseEventArgs e)
        {
            if (!this.rText.Contains(e.Location))
                return -1;

            int index = (e.Y - rText.Y) / rowHeight;
            return index;
        }

        /// <summary>
        /// Records the clicked row in iCurve for OnRemoveCurve. The remove item is enabled only
        /// when the view allows signal changes.
        /// </summary>
        public virtual void AddProperties(ContextMenuStrip menu, MouseEventArgs e)
        {
            if (this.olwLegend.Visible)
            {
                if (this.olwLegend.Bounds.Contains(e.Location))
                {
                    this.iCurve = (e.Y - this.rText.Y) / rowHeight;
                    var curve = slaveManager.AcManager.Curves[this.iCurve];
                    ToolStripMenuItem tsmiRemoveCurve = new ToolStripMenuItem(Properties.Resources.RemoveSignal, Properties.Resources.remove_small, new System.EventHandler(OnRemoveCurve));
                    tsmiRemoveCurve.Enabled = slaveManager.View.AllowChangeSignals;
                    menu.Items.Add(tsmiRemoveCurve);
                    menu.Items.Add(new ToolStripSeparator());
                }
            }
        }

        /// <summary>
        /// The curve id is read before removal so colour bands can still be cleared by id once the
        /// curve is gone. The manager is notified between the two steps.
        /// </summary>
        private void OnRemoveCurve(object sender, EventArgs e)
        {
            SlaveCurve sc = this.entries[this.iCurve].curve ?? slaveManager.AcManager.Curves[this.iCurve];
            Guid curveId = sc.GetCurveId();
            slaveManager.AcManager.Remove(sc);
            slaveManager.AfterCurveRemovedOrAdded();
            slaveManager.View.RemoveAllColorBands(curveId);
        }

        public void VisualizeLegend()
        {
            this.olwLegend.Visible = true;
        }

        public void HideLegend()
        {
            this.olwLegend.Visible = false;
        }
    }

    /// <summary>
    /// Builds entries grouped by value axis, one row per curve that has metadata.
    /// </summary>
    class SpectrumSlaveLegend : SlaveLegend
    {
        public SpectrumSlaveLegend(SlaveGraphManager slaveManager)
        : base(slaveManager)
        {
        }

        public override void Update(Graphics gfx)
        {
            // Rebuilt from scratch on every call. sMax starts at height size, so rows are never
            // shorter than 16 px.
            this.entries.Clear();
            Size sR;
            Size sMax = new Size(0, SlaveLegend.size);
            
            foreach(AxisValue av in this.slaveManager.AcManager.ValueAxes)
            {
                List<SlaveCurve> curves = this.slaveManager.AcManager.GetCurves(av);
                for (int i = 0; i < curves.Count; i++)
                {
                    SlaveLegendEntry e = new SlaveLegendEntry();
                    // The node marks the position within the axis group. It is taken from the
                    // index among all of the axis's curves, so a skipped curve does not change its
                    // neighbours' node.
                    if (curves.Count == 1) e.node = LegendNode.Single;
                    else if (i == 0) // first
                    {
                        e.node = LegendNode.First;
                    }
                    else if (i == curves.Count - 1) // last
                    {
                        e.node = LegendNode.Last;
                    }
                    else
                    {
                        e.node = LegendNode.Center;
                    }

                    List<CurveMetadata> curvesNFO = this.slaveManager.View.GetCurvesMetadata();
                    List<CurveMetadata> foundCurves = curvesNFO.FindAll(cmd => cmd.CurveId.Equals(curves[i].GetCurveId()));

                    // Curves with no metadata entry get no row; if several match, the first is
                    // used.
                    if (foundCurves.Count == 0) continue;

                    CurveMetadata metadata = foundCurves[0];

                    e.iColorCurve = metadata.ColorIndex;
                    e.iColorAxis = av.ColorIndex;
                    e.curve = curves[i];
                    // The text is the description, followed by the unit in parentheses when one
                    // exists, for example "Level (dB)".
                    e.text = $"{metadata.Description}{(!string.IsNullOrEmpty(metadata.SpectrumUnit) ? " (" + metadata.SpectrumUnit + ")" : "")}";
                    this.entries.Add(e);

                    // If measuring fails, Update returns at once. The entry is already added, but
                    // rowHeight, visibility and location keep their old values.
                    try
                    {
                        sR = Utility.MeasureText(gfx, e.text, this.slaveManager.ResourceSettings.fontLegend);
                    }
                    catch (System.Exception)
                    {
                        return;
                    }

                    // Pads the width by at least 4 px or 10 %, whichever is larger: 30 gives 34,
                    // and 100 gives 110.
                    int textWidth = (int)Math.Ceiling(Math.Max(sR.Width + 4, sR.Width * 1.1));
                    sR = new Size(textWidth, sR.Height);
                    sMax.Height = Math.Max(sMax.Height, sR.Height);
                    sMax.Width = Math.Max(sMax.Width, sR.Width);
                }
            }
            this.rowHeight = sMax.Height;

            // Shown only when the settings enable the legend and at least one entry exists.
            this.olwLegend.Visible = ((slaveManager.GeneralSettings as GraphSlaveGeneralSettings).showLegend && this.entries.Count > 0);
            if (this.olwLegend.Visible)
            {
                // The legend is as wide as the widest row and as tall as rowHeight times the entry
                // count.
                this.UpdateLocation(new Size(sMax.Width, sMax.Height * this.entries.Count));
                this.InvalidateOlwLegend();
            }
        }
        
        /// <summary>
        /// Adds the base remove item first. The zoom takeover item appears only when used with the
        /// main window, and it is enabled while the view is unlocked.
        /// </summary>
        public override void AddProperties(ContextMenuStrip menu, MouseEventArgs e)
        {
             base.AddProperties(menu, e);

            if (this.olwLegend.Visible)
            {
                if (this.olwLegend.Bounds.Contains(e.Location))
                {
                    this.iCurve = (e.Y - this.rText.Y) / rowHeight;
                    var curve = slaveManager.AcManager.Curves[this.iCurve];
                    if (!slaveManager.AllSlavesManager.UsedWithoutMainWindow)
                    {
                        ToolStripMenuItem tsmiZoom = new ToolStripMenuItem(Properties.Resources.TakeOverZoomLevel, null, new System.EventHandler(OnTakeZoomLevel));
                        tsmiZoom.Enabled = !slaveManager.View.IsLocked();
                        menu.Items.Add(tsmiZoom);
                        menu.Items.Add(new ToolStripSeparator());
                    }
                }
            }

        }

        /// <summary>
        /// Copies the zoom ranges that the view holds for the clicked curve onto the base axis and
        /// the first value axis. It returns early if both ranges already match exactly.
        /// </summary>
        private void OnTakeZoomLevel(object sender, EventArgs e)
        {
            AxisZoom aZX = slaveManager.AbManager.BaseAxis;
            AxisValue aZY = slaveManager.AcManager.GetFirstValueAxis();

            SlaveCurve aC = slaveManager.AcManager.Curves[this.iCurve];

            double vx0, vx1, vy0, vy1;
            slaveManager.View.GetZoom(aC.GetCurveId(), out vx0, out vx1, out vy0, out vy1);

            if (vx0 == aZX.Scale.Min && vx1 == aZX.Scale.Max && vy0 == aZY.Scale.Min && vy1 == aZY.Scale.Max)
                return;

            using (System.Drawing.Graphics gfx = (slaveManager.View as Control).CreateGraphics())
            {
                // The X axis is zoomed and the base axes recalculated before the Y zoom. After
                // that come layout, scale-dependent updates, paint data and the repaint.
                aZX.ZoomByValues(vx0, vx1, true);
                slaveManager.AbManager.CalcAxes(gfx);
                aZY.ZoomByValues(vy0, vy1, true);

                // Collects the managers that the layout also re-laid, so the view repaints them
                // too.
                HashSet<IGraphManager> managersWithNewLayout = new HashSet<IGraphManager>();
                slaveManager.LayoutManager.DoLayout(managersWithNewLayout);
                slaveManager.UpdateScaleDependentThings();
                slaveManager.CalcPaintData(null, false);
                slaveManager.Invalidate();

                slaveManager.View.Invalidate(managersWithNewLayout);
            }
        }
    }
}
