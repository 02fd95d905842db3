/*
 * Builds a legend of the chart's value-axis items, draws it in an overlay window over the chart,
 * and lets the user drag one entry onto another to reorder items. Update walks each value axis,
 * makes one LegendEntry per item with a bracket shape and colors, measures the text to size the
 * rows, then shows or hides the window and places it through UpdateLocation. Painting goes through
 * DoPaint, which draws a node column and a text column row by row. LeftMouseDown, LeftMouseDrag
 * and LeftMouseUp must run in that order. They share iStart and iPrev, and they hold the manager's
 * Paused flag for the whole drag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.View.Utility;
using System.Drawing.Text;

namespace FlexibleDiagram
{
	/// <summary>
	/// Summary description for Legend.
	/// </summary>
	class Legend
	{
		/// <summary>
		/// Width of the node column and also the minimum row height. The window is 3 * size wider
		/// than the widest text, and rText keeps size plus the text width after the node column.
		/// </summary>
		private const int size = 16;
		private Manager manager;
        /// <summary>
        /// One entry per item in axis order, rebuilt on each Update. A row index in the window is
        /// an index into this list, and each entry's itemIndex points into AcManager.Items.
        /// </summary>
        private System.Collections.Generic.List<LegendEntry> entries;

		//overlay window
		private OverlayWindow olwLegend;

		//rendering resources
		private StringFormat textFormat;
		/// <summary>
		/// Drawn at the right end of the text of any entry whose item is not active.
		/// </summary>
		private static Image imgErr = FlexibleDiagram.Properties.Resources.error_smaller;

		//layout
		private int rowHeight;
		/// <summary>
		/// Set in UpdateLocation in the same coordinates as the overlay's Bounds, which the mouse
		/// handlers compare directly with event locations.
		/// </summary>
		private Rectangle rNodes;
		private Rectangle rText;

		//interaction
        private int iStart, iPrev;
		private DragImage dragImage;
        /// <summary>
        /// Row under the pointer when the context menu was built; OnRemoveCurve reads it later,
        /// when the menu item is clicked.
        /// </summary>
        private int iRemove;

        /// <summary>
        /// The overlay starts with empty bounds and hidden, so nothing shows until Update fills
        /// entries and places the window.
        /// </summary>
        public Legend(Manager manager)
		{
            this.manager = manager;
            this.entries = new System.Collections.Generic.List<LegendEntry>();
            this.olwLegend = manager.OlwManager.CreateOverlayWindow(Rectangle.Empty, new PaintEventHandler(Paint));
            this.olwLegend.Visible = false;
            this.textFormat = new System.Drawing.StringFormat();
            this.textFormat.Trimming = StringTrimming.None;
            // Text is left-aligned and vertically centered inside each row rectangle.
            this.textFormat.Alignment = StringAlignment.Near;
            this.textFormat.LineAlignment = StringAlignment.Center;
		}

		public void Dispose()
		{
            if (this.olwLegend != null)
                this.olwLegend.Close();
		}

		//data
		public void ApplySettings(SettingsActions actions)
		{
            // Rebuilds with no Graphics, so text is measured by TextRenderer. The chart is only
            // flagged for repaint and paint-data recalculation when the legend appeared,
            // disappeared, moved or resized.
            bool visibleBefore = this.Visible;
            Rectangle boundsBefore = this.Bounds;
            this.Update();
            if (visibleBefore != this.Visible || boundsBefore != this.Bounds)
            {
                actions.calcPaintData = true;
                actions.invalidateChart = true;
            }
		}

		public bool Visible
		{
			get { return this.olwLegend.Visible; }
		}

		public Rectangle Bounds
		{
			get { return this.olwLegend.Bounds; }
		}

		//layouting
		public void UpdateLocation()
		{
            this.UpdateLocation(this.olwLegend.Bounds.Size);
		}

        /// <summary>
        /// Places a rectangle of size s in the chart's client area at the configured corner, edge
        /// or center, 4 px from the border. For example, a 200 px wide legend in an 800 px chart
        /// gets X = 596 at TopRight and X = 300 at TopCenter.
        /// </summary>
        private void UpdateLocation(Size s)
        {
            int margin = 4;
            Size clientSize = ((qualelia.View.Utility.CustomPrintControlBase)this.manager.Chart).Size;
            Rectangle r = new Rectangle();
            r.Size = s;
            switch (this.manager.LayoutManager.LegendPosition)
            {
                case ContentAlignment.TopLeft:
                    r.Location = new Point(margin, margin);
                    break;
                case ContentAlignment.TopCenter:
                    r.Location = new Point((clientSize.Width - r.Width) / 2, margin);
                    break;
                case ContentAlignment.TopRight:
                    r.Location = new Point(clientSize.Width - r.Width - margin, margin);
                    break;
                case ContentAlignment.MiddleLeft:
                    r.Location = new Point(margin, (clientSize.Height - r.Height) / 2);
                    break;
                case ContentAlignment.MiddleCenter:
                    r.Location = new Point((clientSize.Width - r.Width) / 2, (clientSize.Height - r.Height) / 2);
                    break;
                case ContentAlignment.MiddleRight:
                    r.Location = new Point(clientSize.Width - r.Width - margin, (clientSize.Height - r.Height) / 2);
                    break;
                case ContentAlignment.BottomLeft:
                    r.Location = new Point(margin, clientSize.Height - r.Height - margin);
                    break;
                case ContentAlignment.BottomCenter:
                    r.Location = new Point((clientSize.Width - r.Width) / 2, clientSize.Height - r.Height - margin);
                    break;
                case ContentAlignment.BottomRight:
                    r.Location = new Point(clientSize.Width - r.Width - margin, clientSize.Height - r.Height - margin);
                    break;
            }

            this.olwLegend.Bounds = r;
            // Node column is the left size pixels for the full height.
            this.rNodes = new Rectangle(r.X, r.Y, size, r.Height);
            // Text column starts after the node column and gives up 2 * size of the total width,
            // leaving size plus the widest text.
            this.rText = new Rectangle(r.X + size, r.Y, r.Width - 2 * size, r.Height);
        }

		/// <summary>
		/// Clears and rebuilds entries from the axes. The node shape brackets the items of one
		/// axis: three items give First, Center, Last, and a lone item gives Single.
		/// </summary>
		public void Update(Graphics gfx)
		{
			//recalc legend contents
            this.entries.Clear();
			Size text;
			// Starts at width 0 and height size, so rows are never shorter than 16 px even for
			// small fonts.
			Size size = new Size(0, Legend.size);
            foreach (AxisValue axisValue in this.manager.AcManager.ValueAxes)
            {
                System.Collections.Generic.List<IItem> axisItems = 
                    new System.Collections.Generic.List<IItem>(this.manager.AcManager.GetItems(axisValue));
                for (int i = 0; i < axisItems.Count; i++)
                {
                    LegendEntry legendEntry = new LegendEntry();
                    if (axisItems.Count == 1)
                        legendEntry.node = LegendNode.Single;
                    else if (i == 0)
                        legendEntry.node = LegendNode.First;
                    else if (i == axisItems.Count - 1)
                        legendEntry.node = LegendNode.Last;
                    else
                        legendEntry.node = LegendNode.Center;
                    IItem item = axisItems[i];
                    // Curves show their configured legend name; other items show their Name.
                    var curve = item as ItemCurve;
                    if (curve != null)
                    {
                        legendEntry.text = curve.Settings.LegendName;
                    }
                    else
                    {
                        legendEntry.text = item.Name;
                    }
                    legendEntry.iColorCurve = item.ColorIndex;
                    legendEntry.iColorAxis = axisValue.ColorIndex;
                    legendEntry.active = item.IsActive();
                    // Position in the full item list, used later to swap or remove the item;
                    // IndexOf gives -1 when the item is not in that list.
                    legendEntry.itemIndex = this.manager.AcManager.Items.IndexOf(item);
                    this.entries.Add(legendEntry);
					// A null gfx makes MeasureText fall back to TextRenderer.
					text = Utility.MeasureText(gfx, legendEntry.text, this.manager.Res.fontLegend);
					size.Height = Math.Max(size.Height, text.Height);
					size.Width = Math.Max(size.Width, text.Width);
				}
			}
			this.rowHeight = size.Height;

			//show/hide legend
            this.olwLegend.Visible = this.manager.General.showLegend && this.entries.Count > 0;

			//locate legend
            if (this.olwLegend.Visible)
            {
                // Width is 3 * 16 plus the widest text, and height is one row per entry. For
                // example, 3 entries with widest text 120x14 give rowHeight 16 and a 168x48
                // window.
                this.UpdateLocation(new Size(3 * Legend.size + size.Width, size.Height * this.entries.Count));
                this.olwLegend.Invalidate();
            }
		}

		public void Update()
		{
            // Measures with TextRenderer instead of a Graphics.
            this.Update(null);
		}

		/// <summary>
		/// Uses the axis color from the pool, or the foreground color when iColorAxis is negative.
		/// Single draws a short horizontal stub. First adds a line down to the row bottom, Last a
		/// line up to the row top, and Center a full vertical line, so consecutive rows join into
		/// one bracket.
		/// </summary>
		private void PaintNode(Graphics gfx, Rectangle r, LegendEntry e)
		{
            Pen pen;
            if (e.iColorAxis >= 0)
                pen = this.manager.ResManager.ManagedPen(this.manager.Res.colorPool[e.iColorAxis]);
            else
                pen = this.manager.ResManager.ManagedPen(this.manager.Res.foreColor);


			switch (e.node)
			{
				case LegendNode.Single:
					gfx.DrawLine(pen, r.X+2, r.Y + r.Height / 2, r.Right-2, r.Y + r.Height / 2);
					break;
				case LegendNode.First:
					gfx.DrawLine(pen, r.X+2, r.Y + r.Height / 2, r.Right-2, r.Y + r.Height / 2);
					gfx.DrawLine(pen, r.X+r.Width/2, r.Y + r.Height / 2, r.X+r.Width/2, r.Bottom);
					break;
				case LegendNode.Last:
					gfx.DrawLine(pen, r.X+r.Width/2, r.Y, r.X+r.Width/2, r.Y + r.Height / 2);
					gfx.DrawLine(pen, r.X+r.Width/2, r.Y + r.Height / 2, r.Right-2, r.Y + r.Height / 2);
					break;
				default:
					gfx.DrawLine(pen, r.X+r.Width/2, r.Y, r.X+r.Width/2, r.Bottom);
					gfx.DrawLine(pen, r.X+r.Width/2, r.Y + r.Height / 2, r.Right - 2, r.Y + r.Height / 2);
					break;
			}

            // Drop marker shown while dragging: a small arrow beside the node pointing up or down,
            // with a tail to the right edge.
            if (e.arrow != LegendArrow.None)
            {
                // For a 16x16 row at 0,0 with a Top arrow: x0 = 10, x1 = 14, x2 = 16, y0 = 6, y1 =
                // 2.
                int x0 = r.X + r.Width / 2 + 2;
                int x1 = x0 + r.Width / 4;
                int x2 = r.Right;
                int y0 = r.Top + r.Height / 2 + (e.arrow == LegendArrow.Top ? -2 : 2);
                int y1 = y0 + (e.arrow == LegendArrow.Top ? -r.Height / 4 : +r.Height / 4);

                gfx.DrawLine(pen, x0, y0, x1, y0);
                gfx.DrawLine(pen, x0, y0, x0, y1);
                gfx.DrawLine(pen, x0, y0, x1, y1);
                gfx.DrawLine(pen, x1, y1, x2, y1);
            }
		}

		private void PaintText(Graphics gfx, Rectangle r, LegendEntry e)
		{
			// Text color comes from the item's own color index, not the axis color.
			Brush brush = this.manager.ResManager.ManagedBrush(this.manager.Res.colorPool[e.iColorCurve], false);

			gfx.DrawString(e.text, this.manager.Res.fontLegend, brush, r, this.textFormat);
			// The error icon is right-aligned in the row and centered vertically using rowHeight.
			if (!e.active)
				gfx.DrawImageUnscaled(imgErr, r.Right - Legend.imgErr.Width,
					r.Y + (this.rowHeight - Legend.imgErr.Height) / 2);
		}

        /// <summary>
        /// Repaints only the columns the clip rectangle touches; within a column, every row is
        /// drawn, stacked downward by rowHeight.
        /// </summary>
        public void DoPaint(Graphics gfx, Rectangle clip)
        {
            if (this.entries.Count > 0)
            {
                Rectangle r1 = new Rectangle();
                if (clip.IntersectsWith(this.rNodes))
                {
                    r1.X = this.rNodes.X;
                    r1.Width = this.rNodes.Width;
                    r1.Y = this.rNodes.Y;
                    r1.Height = this.rowHeight;
                    // Row i is drawn at rNodes.Y + i * rowHeight.
                    for (int i = 0; i < this.entries.Count; i++, r1.Y += this.rowHeight)
                        this.PaintNode(gfx, r1, this.entries[i]);
                }
                if (clip.IntersectsWith(this.rText))
                {
                    r1.Y = this.rText.Y;
                    r1.Width = this.rText.Width;
                    r1.X = this.rText.X;
                    r1.Height = this.rowHeight;
                    for (int i = 0; i < this.entries.Count; i++, r1.Y += this.rowHeight)
                        this.PaintText(gfx, r1, this.entries[i]);
                }
            }
        }

		private void Paint(object sender, PaintEventArgs e)
		{
            this.DoPaint(e.Graphics, e.ClipRectangle);
		}

		//interaction
		public bool MouseMove(MouseEventArgs e)
		{
			// Hit test only; true when the visible legend's text column is under the pointer. It
			// changes no state.
			return this.olwLegend.Visible && this.rText.Contains(e.Location);
		}

		/// <summary>
		/// Works on a copy so the shared resource bitmap stays unchanged. Only pixels whose full
		/// ARGB value, alpha included, equals cFrom are recolored.
		/// </summary>
		private Bitmap SetImageColor(Bitmap bmp, Color cFrom, Color cTo)
		{
            Bitmap copy = new Bitmap(bmp);
            int iFrom = cFrom.ToArgb();
            for (int x = 0; x < copy.Width; x++)
                for (int y = 0; y < copy.Height; y++)
                    if (copy.GetPixel(x, y).ToArgb() == iFrom)
                        copy.SetPixel(x, y, cTo);
            return copy;
		}

        /// <summary>
        /// Starts a drag when the press lands on the text column. It pauses the manager, raises the
        /// begin-drag event and builds a one-row drag image of the pressed entry.
        /// </summary>
        public bool LeftMouseDown(MouseEventArgs e)
        {
            if (this.olwLegend.Visible && this.rText.Contains(e.Location))
            {
                this.manager.Paused = true;
                this.manager.View.RaiseBeginDrag();

                // Integer division maps the pointer to a row: with rText.Y = 100 and rowHeight 16,
                // e.Y = 137 gives row 2.
                this.iStart = this.iPrev = (e.Y - this.rText.Y) / this.rowHeight;
                // The image is one row tall and at most 255 px wide.
                Bitmap bmpDrag = new Bitmap(Math.Min(255, this.rText.Width), this.rowHeight);
                Bitmap bmpSignal = SetImageColor(Properties.Resources.signal_mag, Color.Black, this.manager.Res.foreColor);
                using (Graphics gfx = Graphics.FromImage(bmpDrag))
                {
                    // Single-bit text keeps glyph edges from blending with the magenta background,
                    // so every background pixel stays exactly the color handed to DragImage.
                    gfx.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
                    gfx.FillRectangle(Brushes.Magenta, new Rectangle(Point.Empty, bmpDrag.Size));
                    // Signal icon at x = 5, centered by assuming it is size pixels tall; the text
                    // starts at x = 21, just after it.
                    gfx.DrawImageUnscaled(bmpSignal, new Point(5,
                        (this.rowHeight - Legend.size) / 2));
                    gfx.DrawString(this.entries[this.iStart].text, this.manager.Res.fontLegend, 
                        this.manager.ResManager.ManagedBrush(this.manager.Res.foreColor, false), 21.0f, 0);
                }
                // Hotspot at the left edge, halfway down the image.
                Point p = new Point(0, bmpDrag.Height / 2);
                this.dragImage = new DragImage(bmpDrag, Color.Magenta, p);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tracks the row under the pointer during a drag and sets its arrow by which half of the
        /// row the pointer is in. With rowHeight 16, offsets 0–7 give Top and 8–15 give Bottom.
        /// Only the node column is invalidated, and only when something changed.
        /// </summary>
        public void LeftMouseDrag(MouseEventArgs e)
        {
            int i = this.rText.Contains(e.Location) ? (e.Y - this.rText.Y) / this.rowHeight : -1;
            LegendArrow arrow;
            if (i == -1)
                arrow = LegendArrow.None;
            else if ((e.Y - this.rText.Y - i * this.rowHeight) >= this.rowHeight / 2)
                arrow = LegendArrow.Bottom;
            else
                arrow = LegendArrow.Top;

            if (i != this.iPrev)
            {
                // Clears the marker on the row just left, so at most one entry carries an arrow.
                if (this.iPrev != -1)
                    this.entries[this.iPrev].arrow = LegendArrow.None;
                if (i != -1)
                    this.entries[i].arrow = arrow;
                this.olwLegend.Invalidate(this.rNodes);
            }
            else
            {
                if (i != -1 && this.entries[i].arrow != arrow)
                {
                    this.entries[i].arrow = arrow;
                    this.olwLegend.Invalidate(this.rNodes);
                }
            }
            this.iPrev = i;
        }

        /// <summary>
        /// Swaps the dragged item with the item of the last hovered row. A Top arrow passes before
        /// = true. When the drop row is outside the entries, iRed stays null.
        /// </summary>
        public void LeftMouseUp()
        {
            IItem iRed = null;
            bool before = false;

            System.Collections.Generic.List<IItem> items = this.manager.AcManager.Items;

            if (this.iPrev > -1 && this.iPrev < this.entries.Count)
            {
                LegendEntry p = this.entries[this.iPrev];
                if (p != null)
                {
                    int iPos = p.itemIndex;
                    if (iPos > -1 && iPos < items.Count)
                        iRed = items[iPos];
                    before = (p.arrow == LegendArrow.Top);
                    // Clears the marker before the rebuild below.
                    p.arrow = LegendArrow.None;
                }
            }
            if (this.iStart > -1 && this.iStart < this.entries.Count)
            {
                LegendEntry e = this.entries[this.iStart];
                if (e != null)
                {
                    int iGreen = e.itemIndex;
                    if (iGreen > -1 && iGreen < items.Count)
                        this.manager.AcManager.Swap(items[iGreen], iRed, before);
                }
            }

            // Update comes after Swap so the rebuilt entries follow the new item order; it also
            // discards any leftover arrow state.
            this.dragImage.Dispose();
            this.Update();
            this.manager.View.RaiseEndDrag();
            this.manager.Paused = false;
        }

		/// <summary>
		/// Returns the row under the pointer in the text column, or -1 when outside it.
		/// </summary>
		public int RightMouseUp(MouseEventArgs e)
		{
			return this.rText.Contains(e.Location) ? (e.Y - this.rText.Y) / this.rowHeight : -1;
		}

		//popup menu
		public void AddProperties(ContextMenuStrip menu, MouseEventArgs e)
		{
			// Hit-tests against the whole window, node column included, but computes the row from
			// rText.Y. Both share the same top, so the row index is the same.
			if (this.olwLegend.Visible && this.olwLegend.Bounds.Contains(e.Location))
			{
				this.iRemove = (e.Y - this.rText.Y) / this.rowHeight;
                ToolStripMenuItem remove = new ToolStripMenuItem(Properties.Resources.RemoveItem, Properties.Resources.remove_small,
                    new EventHandler(this.OnRemoveCurve));
                // The item is always added, but disabled when the manager forbids changing
                // signals.
                remove.Enabled = manager.AllowChangeSignals;
                menu.Items.Add(remove);
				menu.Items.Add(new ToolStripSeparator());
			}
		}

		private void OnRemoveCurve(object sender, EventArgs e)
		{
			// Resolves the row stored by AddProperties through entries as they are when the click
			// arrives, then removes that item from AcManager.
			this.manager.AcManager.Remove(this.manager.AcManager.Items[this.entries[this.iRemove].itemIndex]);
		}
	}
}
