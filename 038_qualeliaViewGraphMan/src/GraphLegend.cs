/*
 * Draws a graph's legend into a separate overlay window placed inside the graph's inner rectangle,
 * one row per channel, grouped by y axis. Each row can show a visibility icon, the name or value
 * text and an error marker. PositionLegend places the overlay, and the setter of RectLegend
 * creates the overlay on the first non-empty rectangle; Dispose must be called to close it.
 * UpdateLegend stores the two marker positions that InternalPaint turns into value text, and a
 * change in whether a marker is set asks the graph for a new legend layout. The mouse and drag
 * handlers hit-test rows through GetObjectFromPoint to change cursors, show a context menu, toggle
 * visibility and drag channels or axes. During drag-over they also draw an arrow that tells
 * DragDrop whether to insert above or below a row.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data;
using System.Linq;

using qualelia.View.Utility;
using qualelia.View.GraphMan.Common;
using qualelia.Logging;


namespace qualelia.View.GraphMan
{
	public class GraphLegend
	{
		/// <summary>
		/// Gap in pixels between the graph's inner rectangle and the legend border; PositionLegend
		/// and the width growth in InternalPaint both use it as a clamp.
		/// </summary>
		public static readonly int OuterOffset = 5;
		/// <summary>
		/// Right-hand padding added after each row's text when working out the needed legend width
		/// and the room left for the text.
		/// </summary>
		public static readonly int InnerOffset = 5;
		public static readonly int VisibleIconWidth = 11;
        public static readonly int VisibleIconHeight = 11;
		public static readonly int VisibleIconMargin = 2;

        /// <summary>
        /// Set to the dragged channel or axis for the length of the DoDragDrop call in MouseDown,
        /// then reset to null. It is static, so every legend shares it, and GiveFeedback reads it
        /// to choose the axis cursor.
        /// </summary>
        public static object DragSource = null;

		public GraphLegend(Graph graph)
		{
			nr = graph.Nr;
			this.graph = graph;
		}

		/// <summary>
		/// Row height, measured from the legend font as its height plus one, and recomputed on
		/// every paint. Hit-testing, drag images and drop arrows reuse the value from the last
		/// paint, and it is 0 until the first paint.
		/// </summary>
		int widthYAxis;
		int nr;
		private Graph graph;


        protected qualelia.Utility.OverlayWindow overlay;
		protected Rectangle rectLegend;
		public Rectangle RectLegend
		{
			get{return rectLegend;}
			// An equal rectangle returns early, so the overlay bounds are not reset. The overlay
			// is created only once a non-empty rectangle arrives, and later values just move it.
			set
			{
				if (rectLegend == value)
					return;
				rectLegend = value;
				if (overlay == null && !rectLegend.IsEmpty)
					overlay = graph.manager.CreateOverlayWindow(rectLegend, new PaintEventHandler(OnPaint), 0);
				if (overlay != null)
					overlay.Bounds = rectLegend;
			}
		}


		/// <summary>
		/// Closes the overlay and disposes the context menu. Both fields are nulled, so a second
		/// call does nothing.
		/// </summary>
		public void Dispose()
		{
			if (overlay != null)
			{
				overlay.Close();
				overlay = null;
			}
			if(contextMenu!=null)
			{
				contextMenu.Dispose();
				contextMenu = null;
			}
		}

		// Invalidate the legend control
		public void Invalidate(bool bUpdate)
		{
			if (overlay == null)
				return;
			// With bUpdate true, Update paints at once instead of waiting for the next paint
			// message. Drag code uses this so the arrow and highlight show while the mouse is
			// captured.
			overlay.Invalidate();
			if (bUpdate) 
				overlay.Update();
		}


		// positions the legend
		// this method is called when the layout is updated
		public void PositionLegend(Size legendSize)
		{
			// Picks a corner of graph.rectInner from the layout type. For LeftToRight with
			// rectInner.Right 500 and a width of 120, x is 500-5-120=375, the top-right corner.
			// Any layout type not listed keeps position (0,0).
			Point pos = new Point();
			switch (graph.manager.LayoutType)
			{
				case LayoutType.RightToLeft:
				case LayoutType.BottomToTop:
					pos = new Point(graph.rectInner.Left + OuterOffset, 
						graph.rectInner.Top + OuterOffset);
					break;
				case LayoutType.LeftToRight:
					pos = new Point(graph.rectInner.Right - OuterOffset - legendSize.Width,
						graph.rectInner.Top + OuterOffset);
					break;
				case LayoutType.TopToBottom:
					pos = new Point(graph.rectInner.Left + OuterOffset,
						graph.rectInner.Bottom - OuterOffset - legendSize.Height);
					break;
			}
			RectLegend = new Rectangle(pos, legendSize);
			if(overlay!=null)
			{
				overlay.Visible = graph.manager.LegendStyle != LegendStyle.Invisible;
				if(graph.manager.LegendStyle == LegendStyle.Opaque)
					overlay.Alpha = graph.manager.Config.LegendOpacity*255/100;
				else
					overlay.Alpha = 255;
			}
		}


		// called by overlaywindow to paint
		// paints the legend on the Graphics object
		protected void OnPaint(object sender, PaintEventArgs e)
		{
			InternalPaint(e.Graphics);
		}


        /// <summary>
        /// Used for both screen and print painting. Rows are drawn in legend-relative coordinates,
        /// and the legend may grow wider while painting if a row's text does not fit.
        /// </summary>
        protected void InternalPaint(Graphics g)
        {
            if (graph == null || graph.manager.LegendStyle == LegendStyle.Invisible)
                return;

            GdiResources r = graph.gdi;

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Near;
            format.Trimming = StringTrimming.EllipsisCharacter;
            format.FormatFlags |= StringFormatFlags.NoWrap;

            // One row's height in pixels. It also sets the length of the axis bracket and the icon
            // offset below.
            widthYAxis = (int)(g.MeasureString("0", r.fontLegend).Height + 1);
            bool bShowIcons = graph.manager.Config.ShowVisibleIcons;

            // The background and border are drawn only for the opaque style as read from Config.
            // The one-pixel reduction keeps the right and bottom border lines inside the
            // rectangle.
            if (graph.manager.Config.LegendStyle == LegendStyle.Opaque)
            {
                g.FillRectangle(r.brushLegendBack, rectLegend);
                g.DrawRectangle(Pens.Black, rectLegend.X, rectLegend.Y, rectLegend.Width - 1, rectLegend.Height - 1);
            }

            Matrix oldMatrix = g.Transform;
            // Append puts the legend offset after any transform already set, such as the page
            // offset that Print applies, so channel rectangles can stay relative to the legend.
            g.TranslateTransform(rectLegend.X, rectLegend.Y, MatrixOrder.Append);

            bool realtime = graph.manager.Realtime;
            var generator = graph.manager.CustomLegend;

            // A custom generator computes the marker texts once, from both markers, before any row
            // asks it for text.
            if (generator.IsValid)
            {
                generator.GenerateXTexts(currentX, currentScalePos, realtime);
            }

            bool bNamesAndValues = graph.manager.LegendFormat == LegendFormat.NamesAndValues;

            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
            int x = 0, x1 = 0, x2 = 0, y = 0;
            // The first visible channel of an axis draws a short horizontal stub. Each later
            // channel extends a vertical line down one row and draws a tick, forming a bracket
            // that joins the channels sharing that axis. With nHeight 16 and x1 0: x2=12, x=6, and
            // y=top+8.
            foreach (YAxis yAxis in graph.yAxises)
            {
                bool bFirst = true;
                Pen pen = null;
                foreach (ChannelRef channel in yAxis.channelRefs)
                {
                    if (channel.rectLegend.IsEmpty)
                        continue;
                    int nHeight = widthYAxis;

                    if (bFirst)
                    {
                        bFirst = false;
                        pen = r.penChannel[channel.ColorIndex];
                        // The pen is taken from the shared GdiResources array, so its width is
                        // changed on that shared pen object itself.
                        pen.Width = 1.0f;
                        x1 = channel.rectLegend.Left;
                        x2 = x1 + nHeight * 3 / 4;
                        x = (x1 + x2) / 2;
                        y = channel.rectLegend.Top + nHeight / 2;
                        g.DrawLine(pen, x1, y, x2, y);
                    }
                    else
                    {
                        g.DrawLine(pen, x, y, x, y + nHeight);
                        y = y + nHeight;
                        g.DrawLine(pen, x, y, x2, y);
                    }


                    int nIcon = 0;
                    // Draw Visible Icon
                    if (bShowIcons)
                    {
                        // The icon is centred vertically in the row and placed just after the
                        // bracket, nHeight pixels from the row's left edge. nIcon reserves its
                        // width plus the margin, 13 pixels, for the text position.
                        int yImage = (channel.rectLegend.Height - VisibleIconHeight) / 2;
                        nIcon = VisibleIconWidth + VisibleIconMargin;
                        if (channel.IsUsingDynamicVisibility)
                        {
                            g.DrawImageUnscaled(channel.IsVisible ? Properties.Resources.monitor_blue_dynamic : Properties.Resources.monitor_white_dynamic,
                                channel.rectLegend.Left + nHeight, channel.rectLegend.Top + yImage);
                        }
                        else
                        {
                            g.DrawImageUnscaled(channel.IsVisible ? Properties.Resources.monitor_blue : Properties.Resources.monitor_white,
                                channel.rectLegend.Left + nHeight, channel.rectLegend.Top + yImage);
                        }
                    }
                    // Draw "Name: Value" text
                    string text;

                    if (generator.IsValid)
                        text = generator.GenerateText(channel, realtime);
                    else
                    {
                        // A value is asked for only in the names-and-values format, when marker 0
                        // is set, the channel supports values and the channel is visible.
                        // Otherwise long.MinValue is passed, the same value that marks an unset
                        // marker.
                        long x2GenerateX = (bNamesAndValues && currentX[0] != long.MinValue && channel.GetValueIsSupported && channel.IsVisible) ?
                            currentX[0] :
                            long.MinValue;
                        text = channel.GetLegendText(x2GenerateX, currentScalePos[0]);
                    }

                    bool nowError = (channel.Valid == false || channel.ErrorCode != HdErrors.SUCCESS);
                    SizeF size = g.MeasureString(text, r.fontLegend);
                    // Width the row needs, measured from the legend's left edge: row left +
                    // bracket + icon + text, then 3 pixels plus the error image width if the row
                    // is in error, then InnerOffset. Example: left 0, nHeight 16, icon 13, text
                    // 80.2 gives 110, plus 5 gives 115.
                    int nWidth = (int)System.Math.Ceiling(size.Width + channel.rectLegend.Left + nHeight + nIcon);

                    if (nowError)
                    {
                        nWidth += 3 + GdiResources.error.ImageSize.Width;
                    }

                    nWidth += InnerOffset;
                    // Growth is limited to the inner rectangle. For RightToLeft the right edge
                    // stays fixed and the left edge moves out, no further than
                    // rectInner.Left+OuterOffset. Otherwise the left edge stays and the width
                    // stops at rectInner.Right-OuterOffset. Setting RectLegend here also moves the
                    // overlay.
                    if (nWidth > rectLegend.Width)
                    {
                        if (graph.manager.LayoutType == LayoutType.RightToLeft)
                        {
                            int l = System.Math.Max(graph.rectInner.Left + OuterOffset, rectLegend.Right - nWidth);
                            RectLegend = new Rectangle(l, rectLegend.Top, rectLegend.Right - l, rectLegend.Height);
                        }
                        else
                        {
                            int r2 = System.Math.Min(nWidth, graph.rectInner.Right - OuterOffset - rectLegend.Left);
                            RectLegend = new Rectangle(rectLegend.Location, new Size(r2, rectLegend.Height));
                        }
                    }

                    int l2 = channel.rectLegend.Left + nHeight + nIcon;
                    // Room for the text after the bracket, icon, padding and any error image. When
                    // the legend hit its clamp, the NoWrap and ellipsis format cuts off the text.
                    int nTextWidth = rectLegend.Width - l2 - InnerOffset - (nowError ? 3 + GdiResources.error.ImageSize.Width : 0);
                    Brush b = r.brushChannel[channel.ColorIndex];
                    // Digital channels that are not text use the separate digital brush, but only
                    // when one is defined. Otherwise the channel colour brush is used.
                    if (channel.Digital && !channel.IsText && r.BrushLegendDigitalText != null)
                        b = r.BrushLegendDigitalText;

                    g.DrawString(text, r.fontLegend, b, new Rectangle(l2, channel.rectLegend.Top, nTextWidth,
                        r.fontLegend.Height), format);

                    if (nowError)
                    {
                        // The error image sits 3 pixels after the text as drawn, using the
                        // measured width capped at the available width, so it follows a trimmed
                        // text.
                        int xError = (int)(channel.rectLegend.Left + nHeight + nIcon + System.Math.Min(nTextWidth, size.Width) + 3);
                        int yError = channel.rectLegend.Top + (channel.rectLegend.Height - GdiResources.error.ImageSize.Height) / 2;

                        g.DrawImage(GdiResources.error.Images[0], new Rectangle(xError, yError, GdiResources.error.ImageSize.Width, GdiResources.error.ImageSize.Height));
                    }
                }
            }

            // The arrow is drawn after the transform is restored, because UpdateArrowPosition
            // already added the legend offset back into arrowLocation.
            g.Transform = oldMatrix;
            if (arrowIndex >= 0)
                g.DrawImageUnscaled(GdiResources.arrows.Images[arrowIndex], arrowLocation);
        }

        /// <summary>
        /// Timestamps for markers 0 and 1, with long.MinValue meaning unset. currentScalePos holds
        /// the matching scale positions, and both are also passed to custom generators.
        /// </summary>
        protected long[] currentX = new long[] { long.MinValue, long.MinValue };
        protected double[] currentScalePos = new double[2];
        // updates the text of the axis to the given position
        public void UpdateLegend(int markerIndex, long timestamp, double scalePos, bool force)
        {
            // An index outside 0..1 is ignored. When neither value has changed the call returns
            // unless force is set.
            if (markerIndex < 0 || markerIndex >= this.currentX.Length)
                return;

            if (this.currentX[markerIndex] == timestamp && this.currentScalePos[markerIndex] == scalePos && !force)
                return; // no change, do not update

            this.currentScalePos[markerIndex] = scalePos;
            // Moving a marker between unset and set changes whether value text is produced, so the
            // graph lays the legend out again. Moving a marker that is already set only needs a
            // repaint.
            if (this.currentX[markerIndex] == long.MinValue && timestamp != long.MinValue)
            {
                this.currentX[markerIndex] = timestamp;
                graph.LayoutLegend();
            }
            else if (this.currentX[markerIndex] != long.MinValue && timestamp == long.MinValue)
            {
                this.currentX[markerIndex] = timestamp;
                graph.LayoutLegend();
            }
            else
                this.currentX[markerIndex] = timestamp;
            this.Invalidate(false);
        }


		/// <summary>
		/// Replaces the printer transform with a plain translation to the manager's position.
		/// InternalPaint then appends the legend offset, and the original transform is put back
		/// afterwards.
		/// </summary>
		public void Print(Graphics printGfx)
		{
			Matrix oldMatrix = printGfx.Transform;
			Matrix printMatrix = new Matrix();
			printMatrix.Translate(graph.manager.Left, graph.manager.Top);
			printGfx.Transform = printMatrix;

			InternalPaint(printGfx);

			printGfx.Transform = oldMatrix;
		}


		protected object GetObjectFromPoint(Point p)
		{
			return GetObjectFromPoint(p, true);
		}

		// returns the Yas or channelRef containing the point, null if none
		protected virtual object GetObjectFromPoint(Point p, bool bReturnYAxis)
		{
			// Converts to legend-relative coordinates, since axis and channel legend rectangles
			// are stored that way.
			p = new Point(p.X - RectLegend.X, p.Y - RectLegend.Y);

			// Returns the first hit in axis order. An axis rectangle wins over its channels when
			// bReturnYAxis is true, and channels are searched only in axes whose legend bottom is
			// at or below the point.
			foreach (YAxis yAxis in graph.yAxises)
			{
				if (bReturnYAxis)
					if(yAxis.RectLegend.Contains(p))
						return yAxis;

				if( yAxis.RectLegend.Bottom >= p.Y )
				{
					foreach (ChannelRef channel in yAxis.channelRefs)
					{
						if(channel.rectLegend.Contains(p))
							return channel;
					}
				}
			}
			return null;
		}


		// returns true if point x == x position of visibility icon
		protected virtual bool IsOnVisibilityIcon(int x)
		{
			if (!graph.manager.Config.ShowVisibleIcons)
				return false;
			// Works out the icon band as starting widthYAxis+InnerOffset pixels past the legend's
			// left edge and spanning 13 pixels. With Left 300 and widthYAxis 16, x from 321 to 333
			// counts as a hit.
			x = x - rectLegend.Left - widthYAxis - InnerOffset;
			return (x >= 0 && x < VisibleIconWidth + VisibleIconMargin);
		}


		// handle cusror changes
		protected void SetCursor(Cursor newCursor)
		{
			if(graph.content == null)
				return;
			// The cursor is assigned only when it differs, which avoids resetting it on every
			// mouse move.
			if(graph.content.Cursor != newCursor)
				graph.content.Cursor = newCursor;
		}


		// handle mouse move event
		// returns true if event handled
		public bool MouseMove(MouseEventArgs e)
		{
			// Returns false over empty space and over a visibility icon so the caller can handle
			// the event there. Over a channel it also refreshes TooltipText, from the custom
			// tooltip generator if valid or else from the channel comment.
			Point mouseLoc = new Point(e.X, e.Y);
			object obj = GetObjectFromPoint(mouseLoc);
			if (obj == null)    // no object under cursor
			{
				SetCursor(Cursors.Arrow);
				return false;
			}

			// Object is possibly a Yaxis
			if (obj is YAxis)
				SetCursor(GdiResources.cursors[4]);
			else
			{

				// Object is a channelref
				ChannelRef channel = obj as ChannelRef;
				if(channel != null)
				{
					if(IsOnVisibilityIcon(mouseLoc.X))
					{
						SetCursor(Cursors.Arrow);
						return false;
					}
					if (channel.Digital)
					{
						SetCursor(GdiResources.cursors[1]);
					}
					else
					{
						SetCursor(GdiResources.cursors[0]);
					}

                    if (graph.manager.CustomLegendTooltip.IsValid)
                    {
                        graph.manager.CustomLegendTooltip.GenerateXTexts(this.currentX, this.currentScalePos, graph.manager.Realtime);
                        TooltipText = graph.manager.CustomLegendTooltip.GenerateText(channel, graph.manager.Realtime);
                    }
                    else
						TooltipText = channel.GetComment();
				}
			}
			return true;
		}


		// handle mouse up event
		// return true if event handled
		public bool MouseUp(MouseEventArgs e)
		{
			// Only a right click with interaction allowed builds the menu. A single strip is
			// reused and cleared each time, and it returns true even when nothing was hit.
			if (e.Button == MouseButtons.Right && graph.manager.AllowInteraction)
			{
				Point mouseLoc = new Point(e.X, e.Y);
				object obj = GetObjectFromPoint(mouseLoc);

				if(obj == null)
				{
					return true;
				}

				if(contextMenu == null)
					contextMenu = new ContextMenuStrip();
				contextMenu.Items.Clear();

				if(obj is ChannelRef)
				{
					ChannelRef channel = (ChannelRef)obj;
					ToolStripMenuItem menuItem = new ToolStripMenuItem(Properties.Resources.RemoveSignal,
						null, new EventHandler(OnRemoveAxisOrSignal));
					menuItem.Tag = channel;
					// Removing a signal is shown but disabled when signal changes are not allowed.
					// The axis item below is left out entirely in that case.
					menuItem.Enabled = graph.manager.AllowChangeSignals;
					contextMenu.Items.Add(menuItem);
					menuItem = new ToolStripMenuItem(channel.IsVisible ? Properties.Resources.HideSignal : Properties.Resources.ShowSignal,
						channel.IsVisible ? Properties.Resources.monitor_white_big : Properties.Resources.monitor_blue_big, 
						new EventHandler(OnToggleSignalVisibility));
					menuItem.Tag = channel;
					contextMenu.Items.Add(menuItem);
				}
				else if(obj is YAxis && graph.manager.AllowChangeSignals)
				{
					ToolStripMenuItem menuItem = new ToolStripMenuItem(Properties.Resources.Recorder_RemoveYAxis,
						null, new EventHandler(OnRemoveAxisOrSignal));
					menuItem.Tag = (YAxis)obj;
					contextMenu.Items.Add(menuItem);
				}

				if(contextMenu.Items.Count>0)
					contextMenu.Show(graph.manager.PointToScreen(mouseLoc));
			}
			return true;
		}

		/// <summary>
		/// Removal runs with real-time updates suspended and resumes only after the layout and
		/// repaint. A channel is disposed after it is taken off its axis, and an axis goes through
		/// its graph.
		/// </summary>
		protected void OnRemoveAxisOrSignal(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
			if (menuItem == null)
				return;

			ChannelRef channel = menuItem.Tag as ChannelRef;
			if(channel != null)
			{
				GraphManager gm = graph.manager;
				gm.SuspendRealTime();
				channel.yAxis.RemoveChannel(channel);
				channel.Dispose();
				gm.DoLayout();
                Invalidate(false);
				gm.ResumeRealTime();
				return;
			}
			
			YAxis yAxis = menuItem.Tag as YAxis;
			if(yAxis != null)
			{
				GraphManager gm = graph.manager;
				gm.SuspendRealTime();

				yAxis.Graph.RemoveYAxis(yAxis, true);
				gm.DoLayout();
                Invalidate(false);

				gm.ResumeRealTime();
			}
		}

		protected void OnToggleSignalVisibility(object sender, EventArgs e)
		{
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
			if (menuItem != null)
			{
				ChannelRef channel = menuItem.Tag as ChannelRef;
				if (channel != null) channel.ToggleVisibility();
			}
		}


        // fills the dragImage and sets and the hotspot of the image
		protected Bitmap CreateDragImage(Object srcObject, out Point hotSpot)
		{
			// Builds a bitmap of the channel's icon and name for the drag cursor. It returns null
			// for anything that is not a channel, which sends MouseDown down the plain DoDragDrop
			// path.
			hotSpot = new Point(0,0);
			if(!(srcObject is ChannelRef))
				return null;

			ChannelRef channel = (ChannelRef)srcObject;
			int nHeight = Math.Max(widthYAxis, 17);
			Rectangle iconBounds = new Rectangle(0, 0, 20, nHeight);
			Rectangle txtRect = new Rectangle(iconBounds.Right, 0, 
				channel.rectLegend.Width - widthYAxis, nHeight);

			Graphics g1 = Graphics.FromHwnd(IntPtr.Zero);
			// Each side is capped at 255 pixels. The magenta fill is the colour MouseDown passes
			// to DragImage as transparent.
			Bitmap dragImage = new Bitmap(Math.Min(255, txtRect.Right), Math.Min(255, nHeight), g1);
			g1.Dispose();

			Graphics g = Graphics.FromImage(dragImage);
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
			g.FillRectangle(Brushes.Magenta, 0, 0, dragImage.Width , dragImage.Height);

			ImageList il = graph.manager.ViewHost.GetChannelImageList();
			int index = channel.ImageIndex;
			// The icon is drawn only when its index is inside the image list. The hotspot is the
			// left middle of the image, so the image trails the cursor.
			if (index < il.Images.Count)
				il.Draw(g, iconBounds.Location, index);
			g.DrawString(channel.Name, graph.gdi.fontLegend, Brushes.Black, txtRect.X, txtRect.Y);
			g.Dispose();

			hotSpot.Y = dragImage.Height / 2;
			hotSpot.X = 0;
			return dragImage;
		}

		/// <summary>
		/// Left button only. A YAxis2D is replaced by its first channel, and a click on a
		/// visibility icon just toggles visibility and returns true. Otherwise the channel is
		/// selected and, if changes are allowed, highlighted by a wider pen and forced visible
		/// while the modal drag runs. The method returns false after a drag.
		/// </summary>
		public bool MouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Point screenPoint = Cursor.Position;
				Point mouseLoc = new Point(e.X, e.Y);
				object obj = GetObjectFromPoint(mouseLoc);
				if(obj == null)
					return false;

				GraphManager gm = graph.manager;
				YAxis2D am = obj as YAxis2D;
				if (am != null)
					obj = am.channelRefs[0];
				bool wasVisible = true;

				ChannelRef channel = obj as ChannelRef;
				if(channel != null)
				{
					if(IsOnVisibilityIcon(mouseLoc.X))
					{
						channel.ToggleVisibility();
						return true;  // event handled
					}
					gm.SetSelectedChannel(channel, this);
					if(!gm.AllowChangeSignals)
						return false;
					wasVisible = channel.IsVisible;
					// The width and visibility change here are undone after the drag unless the
					// channel is removed.
					channel.PenWidth ++;
					channel.IsVisible = true;
					graph.content.Refresh();
					Invalidate(true);
				}

				if(!gm.AllowChangeSignals)
					return false;

				gm.OnBeginDrag();
				GraphManDragObject dragData = new GraphManDragObject(obj as IDragDropObject, graph.manager.ViewHost);

                // Set before DoDragDrop so GiveFeedback can see it during the modal drag loop.
                DragSource = obj;
				Point hotspot;
				Bitmap dragImage = CreateDragImage(obj, out hotspot);
				DataObject data = new DataObject(dragData);

				ChannelRef chan = obj as ChannelRef;
				if (chan != null)
					data.SetData(new qualelia.Client.View.ChannelDragObject(chan.Id));

				DragDropEffects dropResult = DragDropEffects.Move;
				if (dragImage != null)
				{
					// The drag image is hidden while the tooltip is cleared, then shown again, so
					// the old tooltip is not captured into it.
					DragImage.ShowImage(false);
					graph.content.ShowTooltip(null, new Point(e.X, e.Y));
					DragImage.ShowImage(true);
					using (new DragImage(dragImage, Color.Magenta, hotspot))
						dropResult = graph.content.DoDragDrop(data, DragDropEffects.Move);
				}
				else
					dropResult = graph.content.DoDragDrop(data, DragDropEffects.Move);

                DragSource = null;

				if (channel != null)
				{
					// Dropping with no target after the cursor has moved from where the button
					// went down removes the channel, so dragging it out deletes it. A click
					// without movement only undoes the highlight.
					if (dropResult == DragDropEffects.None && screenPoint != Cursor.Position)
					{
						channel.yAxis.RemoveChannel(channel);
						channel.Dispose();
					}
					else
					{
						channel.PenWidth --;
						channel.IsVisible = wasVisible;
						graph.content?.Refresh();
						Invalidate(true);
					}
				}

				gm.OnEndDrag();
				// this is for geting the layout back when the graph is moved inside
				// the same window and is dropped someplace without a valid target
				if(gm != dragData.CurrentGraphManager || DragDropEffects.None == dropResult)
					gm.DoLayout();
			}
			return false;
		}

		public void GiveFeedback(GiveFeedbackEventArgs e)
		{
			// With no effect, the system cursors are used. Otherwise the cursor shows an axis
			// being dragged, the Ctrl modifier, or a plain arrow.
			if (e.Effect == DragDropEffects.None)
			{
				e.UseDefaultCursors = true;
			}
			else
			{
				e.UseDefaultCursors = false;
				if (DragSource is YAxis)
				{
					Cursor.Current = GdiResources.cursors[4];
				}
				else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
					Cursor.Current = GdiResources.cursors[6];
				else
				{
					Cursor.Current = Cursors.Arrow;
				}
			}
		}


		// draws the arow for where a droptarget is on the legend
		protected void UpdateArrowPosition(object dragOver, Point dropPoint)
		{
			// Index 1 is drawn just below the row's midline when the point is in the lower half of
			// the row, and index 0 just above it otherwise. Anything that is not a channel clears
			// the arrow. It repaints only when the index or location changed.
			dropPoint = new Point(dropPoint.X - RectLegend.X, dropPoint.Y - RectLegend.Y);

			int oldArrowIndex = arrowIndex;
			Point oldArrowLocation = arrowLocation;
			// Item is possibly a ChannelRef
			ChannelRef channel = dragOver as ChannelRef;
			if(channel != null)
			{
				int x1 = channel.rectLegend.Left;
				int x2 = x1 + widthYAxis * 3 /4;
				int x = (x1 + x2)/2;
				int y = channel.rectLegend.Top + channel.rectLegend.Height / 2;
				if(dropPoint.Y > y)
				{
					arrowIndex = 1;
					arrowLocation = new Point(x, y + 1);
				}
				else
				{
					arrowIndex = 0;
					arrowLocation = new Point(x, y - GdiResources.arrows.ImageSize.Height);
				}
				arrowLocation = new Point(arrowLocation.X + RectLegend.X, arrowLocation.Y + RectLegend.Y);
			}
			else
				arrowIndex = -1;
			
			if(oldArrowIndex != arrowIndex || oldArrowLocation != arrowLocation)
				Invalidate(false);

		}


		// handle drag over event
		public bool DragOver(DragEventArgs e)
		{
			// test if point has moved
			Point loc = graph.manager.PointToClient(new Point(e.X, e.Y));
			// Drag-over events that repeat the same client point are skipped early. A point
			// outside the legend clears the arrow and returns false.
			if(prevDropPoint == loc)
				return true;
			prevDropPoint = loc;

			if(!RectLegend.Contains(loc))
			{
				UpdateArrowPosition(null, loc);
				return false;
			}

			if(GraphManDragObject.IsDragObjectSupported(e.Data, graph.manager))
			{
				e.Effect = e.AllowedEffect;
				if(e.Data.GetDataPresent("qualelia.View.GraphMan.GraphManDragObject"))
				{
					GraphManDragObject dragData = (GraphManDragObject)e.Data.GetData("qualelia.View.GraphMan.GraphManDragObject");
					// A whole graph being dragged is handed to the manager instead of getting a
					// row arrow.
					if(dragData.DragObject is Graph)
					{
						graph.manager.OnGraphDragOver(e);
						return true;
					}
				}

				// The drag image is hidden around the synchronous repaint so the arrow is drawn
				// without it getting in the way.
				DragImage.ShowImage(false);
				object obj = GetObjectFromPoint(loc, false);
				UpdateArrowPosition(obj, loc);
				Invalidate(true);
				DragImage.ShowImage(true);
			}
			return true;
		}
		protected Point prevDropPoint = new Point(0,0);

		// delegate of the DropTarget
		public void DragDrop(DragEventArgs e)
		{
			// The drop goes onto the channel under the point, or onto the graph when there is
			// none. arrowIndex tells OnDrop above (0), below (1) or none (-1). Layout is suspended
			// during the drop, then run once, and the arrow is cleared whatever the outcome.
			GraphManDragObject dragData = GraphManDragObject.ExtractDragObjectFromClipboard(
				e.Data, graph.manager.ViewHost, graph.manager.ProviderId);
			if(dragData != null)
			{
				Point loc = graph.manager.PointToClient(new Point(e.X, e.Y));
				object obj = GetObjectFromPoint(loc, false);
				if(obj == null)
					obj = graph;

				GraphManager mgr = graph.manager;
				mgr.SuspendLayout();
				dragData.DragObject.OnDrop(obj, arrowIndex, new Point(e.X, e.Y));
				mgr.ResumeLayout(false);
				mgr.DoLayout();
			}
			arrowIndex = -1;
		}

		/// <summary>
		/// -1 means no drop arrow is drawn. Otherwise it indexes GdiResources.arrows.
		/// </summary>
		protected int arrowIndex = -1;
		protected Point arrowLocation = new Point(0,0);

		// delegate of the DropTarget
		public void DragLeave()
		{
			// Passing null clears the arrow, and the overlay is repainted only if an arrow was
			// showing.
			UpdateArrowPosition(null, new Point(0,0));
		}

		protected ContextMenuStrip contextMenu;

		/// <summary>
		/// Set by MouseMove when the cursor is over a channel row, and left unchanged otherwise.
		/// </summary>
		public string TooltipText;
	}
}
