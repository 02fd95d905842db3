/*
 * Builds and draws the chart legend in an overlay window, one row per curve, grouped under the
 * value axis it belongs to. Update walks every value axis and its curves into a list of entries,
 * measures the text, then sizes the overlay and places it in a chart corner. Each row paints three
 * columns: a connector in the axis colour, a fill-level bar or profile image, and the text. A 200
 * ms timer refreshes the fill levels. Dragging a text row runs a drag-and-drop that can reorder or
 * remove curves. The context menu reads the clicked row from the same row geometry. Row indices
 * are used directly as indices into AcManager.Curves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using cytaRio.Shared;
using qualelia.View.FFT.Properties;
using qualelia.Utility;
using qualelia.View.Utility;

namespace qualelia.View.FFT
{
    public class Legend : ILegend
    {
        /// <summary>
        /// Width in pixels of the node and buffer columns, and the smallest row height, since
        /// Update starts its maximum height at this value.
        /// </summary>
        private const int size = 16;

        private Manager manager;
        private List<LegendEntry> entries;

        /// <summary>
        /// Overlay that hosts the legend; its Visible and Bounds are what the Visible and Bounds
        /// properties report.
        /// </summary>
        private OverlayWindow olwLegend;
        /// <summary>
        /// WinForms timer, so Tick runs on the UI thread; Update enables it only while the legend
        /// is shown.
        /// </summary>
        private System.Windows.Forms.Timer bufferTimer;

        private StringFormat textFormat;

        /// <summary>
        /// Height shared by all rows: the tallest measured entry text, never below 16. Hit tests
        /// turn a pixel offset into a row by integer division by this value.
        /// </summary>
        private int rowHeight;

        /// <summary>
        /// Node, buffer and text columns in chart coordinates, without the contour border. They are
        /// set in UpdateLocation and read by painting and hit tests.
        /// </summary>
        private Rectangle rNodes, rBuffers, rText;
        /// <summary>
        /// While true, LeftMouseDrag shows no drop arrows and LeftMouseUp performs no swap.
        /// </summary>
        private bool swappingDisabled;
        private bool dragging = false;
        private Bitmap inspectraTeachImage = new Bitmap(qualelia.View.FFT.Properties.Resources.inspectrateach);
        private Bitmap inspectraExpertImage = new Bitmap(qualelia.View.FFT.Properties.Resources.inspectraexpert);
        private Bitmap cycleExpertImage = new Bitmap(qualelia.View.FFT.Properties.Resources.cycleexpert);
        private Bitmap cycleTeachImage = new Bitmap(qualelia.View.FFT.Properties.Resources.cycleteach);

        /// <summary>
        /// Width of the framed border drawn around the legend in contour layout.
        /// </summary>
        private const int InnerOuterDistance = 4;
        private const int LegendOffset = 6; //distance of legend to chart border

        /// <summary>
        /// While true, both InvalidateOlwLegend overloads do nothing, so a batch of changes causes
        /// no repaints.
        /// </summary>
        private bool stallVisualUpdates = false;

        /// <summary>
        /// Pause state of the manager when a drag starts, so that ending the drag unpauses only if
        /// the view was running before.
        /// </summary>
        private bool wasPaused = false;

        public Legend(Manager manager)
        {
            this.manager = manager;

            entries = new List<LegendEntry>();
            // Starts hidden with empty bounds; Update shows it once there is at least one entry.
            olwLegend = manager.OlwManager.CreateOverlayWindow(Rectangle.Empty, Paint, 3);
            olwLegend.Visible = false;
            olwLegend.Bounds = Rectangle.Empty;

            bufferTimer = new System.Windows.Forms.Timer();
            bufferTimer.Interval = 200;
            bufferTimer.Enabled = false;
            bufferTimer.Tick += bufferTimer_Tick;

            textFormat = new StringFormat();
            textFormat.Trimming = StringTrimming.None;
            textFormat.Alignment = StringAlignment.Near;
            textFormat.LineAlignment = StringAlignment.Center;

            swappingDisabled = false;
        }

        public void CustomDispose()
        {
            bufferTimer.Stop();
            bufferTimer.Tick -= bufferTimer_Tick;
            bufferTimer.Dispose();
        }

        /// <summary>
        /// Rebuilds the entries. A change in visibility or bounds moves the free chart area, so
        /// paint data must be recalculated and the chart repainted.
        /// </summary>
        public void ApplySettings(SettingsActions actions)
        {
            bool oldVisibility = Visible;
            Rectangle oldBounds = Bounds;
            Update();
            if (oldVisibility != Visible || oldBounds != Bounds)
            {
                actions.calcPaintData = true;
                actions.invalidateChart = true;
            }

            // Paint data of every inactive curve that still exists is cleared, and a recalculation
            // is requested.
            foreach (LegendEntry e in entries)
            {
                if (!e.active)
                {
                    Curve curve = manager.AcManager.GetCurveWithCurveId(e.CurveGuid);
                    if (curve != null)
                    {
                        curve.ClearPaintData();
                        actions.calcPaintData = true;
                        actions.invalidateChart = true;
                    }
                }
            }
        }

        public bool Visible
        {
            get
            {
                return olwLegend.Visible;
            }
        }
        public bool Dragging
        {
            get { return dragging; }
        }

        public Rectangle Bounds
        {
            get
            {
                return olwLegend.Bounds;
            }
        }

        /// <summary>
        /// Bounds shrunk by the border in contour layout, e.g. 208x56 at (590,2) becomes 200x48 at
        /// (594,6); otherwise the same as Bounds.
        /// </summary>
        public Rectangle InnerBounds
        {
            get
            {
                Rectangle r = Bounds;
                if (PaintRectangle)
                {
                    r.Inflate(-InnerOuterDistance, -InnerOuterDistance);
                }
                return r;
            }
        }

        public bool PaintRectangle
        {
            get
            {
                return manager.LayoutManager.LayoutMode == LayoutMode.Contour;
            }
        }

        /// <summary>
        /// Subtracts the 4-pixel border in contour layout (y 30 gives 26) and leaves y unchanged
        /// otherwise, before row arithmetic against rText.
        /// </summary>
        public int ConvertYPixelToInnerBounds(int y)
        {
            if (PaintRectangle)
            {
                return y - InnerOuterDistance;
            }

            return y;
        }

        /// <summary>
        /// Lifting the stall sets the flag before invalidating, so the single catch-up repaint goes
        /// through.
        /// </summary>
        public void StallVisualUpdates(bool stall)
        {
            stallVisualUpdates = stall;
            if (!stallVisualUpdates)
                InvalidateOlwLegend();
        }
        public void InvalidateOlwLegend()
        {
            if (!stallVisualUpdates)
                olwLegend.Invalidate();
        }
        public void InvalidateOlwLegend(Rectangle r)
        {
            if (!stallVisualUpdates)
                olwLegend.Invalidate(r);
        }

        public void UpdateLocation()
        {
            UpdateLocation(olwLegend.Bounds.Size);
        }

        /// <summary>
        /// Places a legend of size s at the corner chosen by layout. The default is 6 px from the
        /// top-left, and it moves to the right edge unless horizontally flipped. In contour layout
        /// it moves to the bottom when the axis layout is not flipped; in other layouts, when
        /// vertically flipped. E.g. chart 800x600, s 168x48, not flipped: X = 800-168-6 = 626.
        /// </summary>
        private void UpdateLocation(Size s)
        {
            Size szChart = manager.Chart.Size;

            Rectangle r = new Rectangle(new Point(LegendOffset, LegendOffset), s);
            if (!manager.LayoutManager.HorFlipped)
                r.X = szChart.Width - r.Width - LegendOffset;
            if (manager.LayoutManager.Contour ? !manager.AtManager.Axis.Layout.Flipped : manager.LayoutManager.VerFlipped)
                r.Y = szChart.Height - r.Height - LegendOffset;

            // In contour layout the window grows by the border on each side, while the column
            // rectangles below keep the uninflated r.
            Rectangle rOlw = r;
            if (PaintRectangle)
            {
                rOlw.Inflate(InnerOuterDistance, InnerOuterDistance);
            }
            // Bounds are assigned only on a real change, and only then is the additional legend
            // updated.
            if (olwLegend.Bounds != rOlw)
            {
                olwLegend.Bounds = rOlw;
                if (manager.AdditionalLegend != null)
                    manager.AdditionalLegend.Update();
            }

            rNodes = new Rectangle(r.X, r.Y, size, r.Height);
            rBuffers = new Rectangle(r.X + size, r.Y, size, r.Height);
            // Text starts after the two 16-pixel columns.
            rText = new Rectangle(r.X + 32, r.Y, r.Width - 32, r.Height);
        }

        /// <summary>
        /// Clears and rebuilds every entry from the value axes and their curves, in axis order.
        /// While doing so it tracks the widest and tallest entry text, which then set the row
        /// height and the legend size.
        /// </summary>
        public void Update(Graphics gfx)
        {
            entries.Clear();

            Size s, sMax = new Size(0, size);
            qualelia.Client.Data.IChannelIdParser parser = manager.View.ChannelParser;

            foreach (AxisValue a in manager.AcManager.ValueAxes)
            {
                List<Curve> cs = manager.AcManager.GetCurves(a);
                for (int i = 0; i < cs.Count; i++)
                {
                    LegendEntry e = new LegendEntry();
                    e.CurveGuid = (cs[i]).GetCurveId();
                    e.inspectraProfileType = cs[i].LastProfileType;
                    // Node shape places the row in its axis group: 3 curves give First, Center,
                    // Last; a lone curve gives Single.
                    if (cs.Count == 1)
                        e.node = LegendNode.Single;
                    else if (i == 0)
                        e.node = LegendNode.First;
                    else if (i == cs.Count - 1)
                        e.node = LegendNode.Last;
                    else
                        e.node = LegendNode.Center;

                    string hidden = cs[i].Hidden ? "(" + qualelia.View.FFT.Properties.Resources.Hidden + ") " : "";

                    // A decibel scale overrides the curve's own unit. When GetValueUnit returns
                    // false, the unit stays empty and no bracketed unit is added to the text.
                    string valueUnit;
                    if (a.Scale.Type == ScaleType.DecibelAmpl)
                        valueUnit = Resources.Decibel;
                    else if(!cs[i].GetValueUnit(out valueUnit))
                        valueUnit = "";

                    e.text = hidden + cs[i].GetDescription() + (!String.IsNullOrEmpty(valueUnit) ? " (" + valueUnit + ")" : "");
                    e.iColorCurve = cs[i].ColorIndex;
                    e.buffer = cs[i].FillFactor;
                    e.iColorAxis = a.ColorIndex;
                    e.active = cs[i].IsActive();
                    e.hidden = cs[i].Hidden;
                    e.inspectra = cs[i].IsInspectraCurve;
                    entries.Add(e);

                    s = Utility.MeasureText(gfx, e.text, manager.Res.fontLegend);
                    sMax.Height = Math.Max(sMax.Height, s.Height);
                    sMax.Width = Math.Max(sMax.Width, s.Width);
                }
            }
            rowHeight = sMax.Height;

            // Overlay and timer switch together, and only when the legend is enabled in the
            // general settings and has entries.
            olwLegend.Visible = bufferTimer.Enabled = manager.General.showLegend && entries.Count > 0;
            if (olwLegend.Visible)
            {
                // Width is 48 plus the widest text, leaving the text column 16 pixels wider than
                // the text. E.g. widest 120 px and 3 rows of height 15 give 168x48, with rows
                // raised to 16.
                UpdateLocation(new Size(48 + sMax.Width, sMax.Height * entries.Count));
                InvalidateOlwLegend();
            }
        }

        public void Update()
        {
            Update(null);
        }

        /// <summary>
        /// Copies fill factors by position from AcManager.Curves into the entries, up to the
        /// shorter list, and repaints only the buffer column. It is skipped while the view is being
        /// dragged.
        /// </summary>
        private void bufferTimer_Tick(object s, EventArgs e)
        {
            if (olwLegend.Visible && !manager.View.Dragging)
            {
                List<Curve> cs = manager.AcManager.Curves;
                for (int x = 0; x < cs.Count && x < entries.Count; x++)
                    entries[x].buffer = cs[x].FillFactor;
                InvalidateOlwLegend(rBuffers);
            }
        }
        /// <summary>
        /// Warning icon drawn at the right end of the text for inactive curves.
        /// </summary>
        private static Image imgErr = qualelia.View.FFT.Properties.Resources.error_smaller;
        /// <summary>
        /// Draws the connector in the axis colour. Single is a dash; First is a dash with a line
        /// down; Last is a line from the top to the middle with a dash; Center is a full vertical
        /// with a dash. Consecutive rows of one axis therefore join into a bracket.
        /// </summary>
        private void PaintNode(Graphics gfx, Rectangle r, LegendEntry e)
        {
            Pen p = manager.ResourceManager.ManagedPen(manager.Res.colorPool[e.iColorAxis]);
            if (e.node == LegendNode.Single)
                gfx.DrawLine(p, r.X + 2, r.Y + r.Height / 2, r.Right - 2, r.Y + r.Height / 2);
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
                // Drop arrow shown while dragging. For a 16x16 cell at (0,0) with Top: xs=10,
                // xm=14, xe=16, ys=6, ym=2, giving a corner, a diagonal and a tail toward the row
                // edge.
                int xs = r.X + r.Width / 2 + 2, xm = xs + r.Width / 4, xe = r.Right;
                int ys = r.Top + r.Height / 2 + (e.arrow == LegendArrow.Top ? -2 : 2), ym = ys + (e.arrow == LegendArrow.Top ? -r.Height / 4 : r.Height / 4);
                gfx.DrawLine(p, xs, ys, xm, ys);
                gfx.DrawLine(p, xs, ys, xs, ym);
                gfx.DrawLine(p, xs, ys, xm, ym);
                gfx.DrawLine(p, xm, ym, xe, ym);
            }
        }
        
        /// <summary>
        /// Fill level as a bar rising from the bottom of an outline open at the top. A 16x16 cell
        /// at (2,2) shrinks to 12x12 at (4,4); buffer 0.5 gives h=6, filled from y 10 to 16.
        /// </summary>
        private void PaintBuffer(Graphics gfx, Rectangle r, LegendEntry e)
        {
            r.Inflate(-2, -2);

            Pen p = manager.ResourceManager.ManagedPen(manager.Res.foreColor);
            Brush b = manager.ResourceManager.ManagedBrush(manager.Res.colorPool[e.iColorCurve], false);

            int h = (int)(e.buffer * r.Height);
            gfx.FillRectangle(b, r.X + 1, r.Bottom - h, r.Width - 1, h);

            gfx.DrawLine(p, r.X, r.Y, r.X, r.Bottom);
            gfx.DrawLine(p, r.X, r.Bottom, r.Right, r.Bottom);
            gfx.DrawLine(p, r.Right, r.Y, r.Right, r.Bottom);
        }

        /// <summary>
        /// Chooses one of four images by profile type and draws nothing for any other type. The
        /// cell shrinks by 2 on each side and then grows by 1, so a 16x16 cell draws at 13x13.
        /// </summary>
        private void PaintInspectraImage(Graphics gfx, Rectangle r, LegendEntry e)
        {
            r.Inflate(-2, -2);
            r.Width += 1;
            r.Height += 1;

            if (e.inspectraProfileType == (ProfileBaseType)3)
            {
                gfx.DrawImage(inspectraTeachImage, r);
            }
            else if (e.inspectraProfileType == (ProfileBaseType)1)
            {
                gfx.DrawImage(inspectraExpertImage, r);
            }
            else if(e.inspectraProfileType == (ProfileBaseType)5)
            {
                gfx.DrawImage(cycleExpertImage, r);
            }
            else if (e.inspectraProfileType == (ProfileBaseType)6)
            {
                gfx.DrawImage(cycleTeachImage, r);
            }
        }

        /// <summary>
        /// Hidden curves use a lightened curve colour. The synchronization curve is underlined with
        /// a temporary font, which is disposed right after drawing.
        /// </summary>
        private void PaintText(Graphics gfx, Rectangle r, LegendEntry e)
        {
            Color cCurve = manager.Res.colorPool[e.iColorCurve];
            Color foreColor = e.hidden ? manager.ResourceManager.Lighten(cCurve) : cCurve;
            Brush b = manager.ResourceManager.ManagedBrush(foreColor, false);

            Font f = manager.Res.fontLegend;
            bool isSynchronizationCurve = manager.AcManager.SynchronizationCurveId == e.CurveGuid;
            Font fToUse = isSynchronizationCurve? new Font(f, FontStyle.Underline) : f;
            gfx.DrawString(e.text, fToUse, b, r, textFormat);
            if (isSynchronizationCurve)
                fToUse.Dispose();

            // Error icon is right-aligned and vertically centred in the row.
            if (!e.active)
                gfx.DrawImageUnscaled(imgErr, r.Right - imgErr.Width, r.Y + (rowHeight - imgErr.Height) / 2);
        }
        private void PaintBackgroundRectangle(Graphics gfx, Rectangle r)
        {
            gfx.FillRectangle(manager.GetResourceManager().ManagedBrush(Color.Lavender, false), r);
            gfx.DrawRectangle(Pens.Black, r.X, r.Y, r.Width - 1, r.Height - 1);
        }

        /// <summary>
        /// Paints nothing when there are no entries, and skips any column that does not meet
        /// innerBounds. Row i of each column starts i*rowHeight below the column top.
        /// </summary>
        public void DoPaint(Graphics gfx, Rectangle innerBounds, Rectangle outerBounds)
        {
            if (entries.Count > 0)
            {
                if (PaintRectangle)
                {
                    PaintBackgroundRectangle(gfx, outerBounds);
                }
                if (innerBounds.IntersectsWith(rNodes))
                    for (int i = 0; i < entries.Count; i++)
                        PaintNode(gfx, new Rectangle(rNodes.X, rNodes.Y + i * rowHeight, rNodes.Width, rowHeight), entries[i]);
                if (innerBounds.IntersectsWith(rBuffers))
                    for (int i = 0; i < entries.Count; i++)
                        if (!entries[i].inspectra)
                            PaintBuffer(gfx, new Rectangle(rBuffers.X, rBuffers.Y + i * rowHeight, rBuffers.Width, rowHeight), entries[i]);
                        else
                            PaintInspectraImage(gfx, new Rectangle(rBuffers.X, rBuffers.Y + i * rowHeight, rBuffers.Width, rowHeight), entries[i]);
                if (innerBounds.IntersectsWith(rText))
                    for (int i = 0; i < entries.Count; i++)
                        PaintText(gfx, new Rectangle(rText.X, rText.Y + i * rowHeight, rText.Width, rowHeight), entries[i]);
            }
        }
        private void Paint(object src, PaintEventArgs e)
        {
            DoPaint(e.Graphics, InnerBounds, Bounds);
        }

        /// <summary>
        /// True only over the text column of a visible legend.
        /// </summary>
        public bool MouseMove(MouseEventArgs e)
        {
            return olwLegend.Visible && rText.Contains(e.Location);
        }

        /// <summary>
        /// Returns a new bitmap in which every pixel whose ARGB exactly equals cFrom becomes cTo;
        /// the source bitmap is left unchanged.
        /// </summary>
        private System.Drawing.Bitmap SetImageColor(System.Drawing.Bitmap bmp, System.Drawing.Color cFrom, System.Drawing.Color cTo)
        {
            // Copy the bitmap to make it editable
            System.Drawing.Bitmap clone = new System.Drawing.Bitmap(bmp);

            // Set all cFrom pixels to cTo
            int cFromArgb = cFrom.ToArgb();
            for (int x = 0; x < clone.Width; x++)
            {
                for (int y = 0; y < clone.Height; y++)
                {
                    if (clone.GetPixel(x, y).ToArgb() == cFromArgb)
                    {
                        clone.SetPixel(x, y, cTo);
                    }
                }
            }
            return clone;
        }

        public bool WantsToHandleMouseDown(MouseEventArgs e)
        {
            return olwLegend.Visible && rText.Contains(e.Location);
        }

        /// <summary>
        /// Runs the whole drag synchronously, because DoDragDrop returns only after the drop. It
        /// pauses the view, builds a row image keyed on magenta, and offers the curve as channel
        /// and legend data. A pure Move result removes the curve afterwards. A Scroll result keeps
        /// swapping enabled, so LeftMouseUp reorders; any other result disables it.
        /// </summary>
        public void LeftMouseDown(MouseEventArgs e)
        {
            dragging = true;
            wasPaused = manager.Paused;
            manager.Pause();

            manager.View.RaiseBeginDrag();

            // Row under the pointer, e.g. e.Y 40, rText.Y 6, rowHeight 16 outside contour layout:
            // (40-6)/16 = 2.
            iStart = iPrev = (ConvertYPixelToInnerBounds(e.Y) - rText.Y) / rowHeight;
            // Drag image is at most 255 px wide and one row high.
            Bitmap bmp = new Bitmap(Math.Min(255, rText.Width), rowHeight);

            Bitmap signalImage = SetImageColor(Resources.signal_mag, Color.Black, manager.Res.foreColor);

            Point cursor = new Point(0, bmp.Height / 2);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
                // Magenta background is the colour passed to DragImage below.
                g.FillRectangle(Brushes.Magenta, new Rectangle(Point.Empty, bmp.Size));
                // Signal icon is vertically centred, and the text starts 20 px in.
                g.DrawImageUnscaled(signalImage, new Point(0, (rowHeight - size) / 2));
                g.DrawString(entries[iStart].text, manager.Res.fontLegend,
                    manager.ResourceManager.ManagedBrush(manager.Res.foreColor, false), 20, 0);
            }

            Curve c1 = manager.AcManager.Curves[iStart];
            Curve c2 = null;
            using (DragImage di = dragImage = new DragImage(bmp, Color.Magenta, cursor))
            {
                DataObject dataObject = new DataObject();
                qualelia.Client.View.ChannelDragObject cdo = new Client.View.ChannelDragObject(c1.DataId);
                LegendDragObject dobj = new LegendDragObject();
                dobj.CurveId = (c1).GetCurveId();
                dobj.View = manager.View;
                dobj.ComingFromSlave = false;
                dobj.Id = c1.IsInspectraCurve? c1.InspectraId: c1.DataId;
                dataObject.SetData(cdo);
                dataObject.SetData(dobj);

                // Swapping is enabled before the drag so LeftMouseDrag draws drop arrows while
                // DoDragDrop runs.
                EnableSwapping();
                DragDropEffects ddeResult = manager.Chart.DoDragDrop(dataObject, DragDropEffects.Copy | DragDropEffects.Move);

                // Move without Copy marks the dragged curve for removal after the drag ends.
                if ((ddeResult & DragDropEffects.Move) == DragDropEffects.Move &&
                    (ddeResult & DragDropEffects.Copy) != DragDropEffects.Copy)
                {
                    c2 = c1;
                }

                if (ddeResult == DragDropEffects.Scroll)
                    EnableSwapping();
                else
                    DisableSwapping();
            }

            manager.View.RaiseEndDrag();
            LeftMouseUp();
            // Re-enabled after LeftMouseUp so the next drag starts with swapping on.
            EnableSwapping();

            if (!wasPaused)
                manager.UnPause(false);

            // remove curve after mouse up for correct locking of the curve manager
            if (c2 != null)
                manager.AcManager.Remove(c2);
            dragging = false;
        }

        /// <summary>
        /// Finds the hovered row, or -1 outside the text column, and whether the pointer is in its
        /// upper or lower half. E.g. rowHeight 16 and an offset of 5 into the row gives Top. Only
        /// the node column is repainted, and only when the row or arrow changed.
        /// </summary>
        public void LeftMouseDrag(Point p)
        {
            // !swappingDisabled detects dragging outside of the application
            if (!swappingDisabled)
            {
                int iCurr = rText.Contains(p) ? (ConvertYPixelToInnerBounds(p.Y) - rText.Y) / rowHeight : -1;

                LegendArrow arrow;
                if (iCurr == -1)
                    arrow = LegendArrow.None;
                else if (ConvertYPixelToInnerBounds(p.Y) - rText.Y - (iCurr * rowHeight) < rowHeight / 2)
                    arrow = LegendArrow.Top;
                else
                    arrow = LegendArrow.Bottom;

                if (iCurr != iPrev)
                {
                    if (iPrev != -1 && iPrev < entries.Count)
                        entries[iPrev].arrow = LegendArrow.None;
                    if (iCurr != -1 && iCurr < entries.Count)
                        entries[iCurr].arrow = arrow;
                    InvalidateOlwLegend(rNodes);
                }
                else if (iCurr != -1 && iCurr < entries.Count && entries[iCurr].arrow != arrow)
                {
                    entries[iCurr].arrow = arrow;
                    InvalidateOlwLegend(rNodes);
                }

                iPrev = iCurr;
            }
        }

        /// <summary>
        /// iStart is the dragged row; iPrev is the row last hovered during the drag, or -1.
        /// </summary>
        private int iStart, iPrev;
        /// <summary>
        /// Set for the duration of a drag; the using block in LeftMouseDown disposes it.
        /// </summary>
        private DragImage dragImage;

        public void DisableSwapping()
        {
            swappingDisabled = true;
        }

        public void EnableSwapping()
        {
            swappingDisabled = false;
        }

        public bool SwappingEnabled
        {
            get
            {
                return !swappingDisabled;
            }
        }

        /// <summary>
        /// With swapping enabled, swaps the dragged curve with the hovered one, placing it before
        /// that curve when the arrow pointed up. With no hovered row it passes null. Afterwards it
        /// always rebuilds the entries, unpauses if the view was running, and refreshes the pause
        /// buttons.
        /// </summary>
        public void LeftMouseUp()
        {
            if (!swappingDisabled)
            {
                Curve c2 = null;
                bool beforeC2 = false;
                if (iPrev != -1)
                {
                    c2 = manager.AcManager.Curves[iPrev];
                    beforeC2 = entries[iPrev].arrow == LegendArrow.Top;
                    entries[iPrev].arrow = LegendArrow.None;
                }
                manager.AcManager.Swap(manager.AcManager.Curves[iStart], c2, beforeC2);
            }
            Update();

            if (!wasPaused)
                manager.UnPause(false);

            manager.View.UpdatePausePlayButtons();
        }

        /// <summary>
        /// Row index under a right click inside the text column, otherwise -1.
        /// </summary>
        public int RightMouseUp(MouseEventArgs e)
        {
            if (rText.Contains(e.Location))
                return (ConvertYPixelToInnerBounds(e.Y) - rText.Y) / rowHeight;
            return -1;
        }

        /// <summary>
        /// Row picked when the context menu was built; the menu handlers read it later as an index
        /// into AcManager.Curves.
        /// </summary>
        private int iCurve;
        /// <summary>
        /// Adds items only for clicks inside the legend window. Remove is offered unless the host
        /// is offline with a single curve. Hide or show, show-only and main-curve items need more
        /// than one curve, and main-curve is left out for the current synchronization curve. A
        /// separator follows only if items were added.
        /// </summary>
        public void AddProperties(ContextMenuStrip menu, MouseEventArgs e)
        {
            if (olwLegend.Visible)
                if (olwLegend.Bounds.Contains(e.Location))
                {
                    iCurve = (ConvertYPixelToInnerBounds(e.Y) - rText.Y) / rowHeight;
                    Curve c = manager.AcManager.Curves[iCurve];
                    bool manyCurves = manager.AcManager.Curves.Count > 1;
                    int itemCount = menu.Items.Count;

                    if(!manager.View.OfflineHost || manyCurves)
                    {
                        ToolStripMenuItem itemRemove = new ToolStripMenuItem(Resources.RemoveSignal, Resources.remove_small, OnRemoveCurve);
                        itemRemove.Enabled = manager.View.AllowChangeSignals;
                        menu.Items.Add(itemRemove);
                    }

                    if (manyCurves)
                    {
                        string sVHText = c.Hidden ? Resources.VisualizeSignal : Resources.HideSignal;
                        Image monitorPicture = c.Hidden ? Resources.monitor_blue : Resources.monitor_white;
                        ToolStripMenuItem itemHideOrVisualize = new ToolStripMenuItem(sVHText, monitorPicture, OnHideOrVisualizeCurve);
                        itemHideOrVisualize.Enabled = !manager.View.Locked;
                        menu.Items.Add(itemHideOrVisualize);

                        Image monitorPictureVisualizeOnly = Resources.monitor_blue_1;
                        ToolStripMenuItem itemVisualizeOnly = new ToolStripMenuItem(Resources.VisualizeOnly, monitorPictureVisualizeOnly, OnVisualizeOnly);
                        itemVisualizeOnly.Enabled = !manager.View.Locked;
                        menu.Items.Add(itemVisualizeOnly);
                        if (!ReferenceEquals(c, manager.AcManager.GetSynchronizationCurve()))
                        {
                            ToolStripMenuItem itemChangeMainCurve = new ToolStripMenuItem(manager.View.Mode == FFTView.ViewMode.FFT
                                                                        ? Resources.ChangeMainSpectrum : Resources.ChangeMainCurve
                                                                        , null, OnSetMainCurve);
                            itemChangeMainCurve.Enabled = !manager.View.Locked;
                            menu.Items.Add(itemChangeMainCurve);
                        }
                    }

                    if (itemCount != menu.Items.Count)
                        menu.Items.Add(new ToolStripSeparator());
                }
        }

        private void OnRemoveCurve(object sender, EventArgs e)
        {
            Curve c = manager.AcManager.Curves[iCurve];
            manager.AcManager.Remove(c);
        }

        private void OnHideOrVisualizeCurve(object sender, EventArgs e)
        {
            Curve c = manager.AcManager.Curves[iCurve];
            manager.AcManager.HideOrVisualizeCurve(c);
        }

        private void OnVisualizeOnly(object sender, EventArgs e)
        {
            Curve c = manager.AcManager.Curves[iCurve];
            manager.AcManager.VisualizeOnly(c);
        }

        /// <summary>
        /// Changes the synchronization curve through a settings snapshot applied by the manager,
        /// rather than by setting it directly.
        /// </summary>
        private void OnSetMainCurve(object sender, EventArgs e)
        {
            Curve c = manager.AcManager.Curves[iCurve];

            ManagerSettings ms = manager.CreateSettings();
            ms.acSettings.SynchronizationCurveId = c.GetCurveId();
            manager.ApplySettings(ms);
        }
    }
}
