/*
 * Hosts the graph manager control inside a fixed area and moves it by negative offsets as one of
 * two scroll bars is used. DoLayout asks the manager for its required size and stretches it in the
 * scrolling direction. It shows the vertical bar in horizontal layout and the horizontal bar
 * otherwise. HandleScroll applies bar values to the manager's Left or Top and lets single steps
 * snap to graph boundaries the manager supplies, while ScrollIntoView and the mouse wheel change a
 * bar value and reuse HandleScroll. The bScrolling flag keeps DoLayout from running while the
 * manager reacts to a scroll.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;
using System;
using qualelia.Client.View;
using qualelia.View.GraphMan.Common;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
    /// <summary>
    /// Scrolls the lanrilio inside a fixed client area, using only the vertical bar in horizontal
    /// layout and only the horizontal bar otherwise.
    /// </summary>
    class ManualScrollPanel : Control, IPrintable, IMouseWheelHandler
    {
        private GraphManager manager;
        private HScrollBar hScroll;
        private VScrollBar vScroll;
        /// <summary>
        /// Set while manager.OnScroll runs, so a layout requested from there returns at once
        /// instead of resizing in the middle of a scroll.
        /// </summary>
        private bool bScrolling;

        /// <summary>
        /// Creates a new ManualScrollPanel.
        /// </summary>
        /// <param name="manager">The GraphManager containing the graphs that
        /// need to be displayed.</param>
        public ManualScrollPanel(GraphManager manager)
        {
            hScroll = new HScrollBar();
            hScroll.Visible = false;
            hScroll.SmallChange = 1;
            hScroll.LargeChange = 20;
            // Both bars share one handler; the event arguments carry the orientation.
            hScroll.Scroll += HandleScroll;
            // Hovering a bar routes mouse wheel input to this panel, see HandleMouseWheel.
            hScroll.MouseEnter += ScrollBar_MouseEnter;
            hScroll.MouseLeave += ScrollBar_MouseLeave;

            vScroll = new VScrollBar();
            vScroll.Visible = false;
            vScroll.SmallChange = 1;
            vScroll.LargeChange = 20;
            vScroll.Scroll += HandleScroll;
            vScroll.MouseEnter += ScrollBar_MouseEnter;
            vScroll.MouseLeave += ScrollBar_MouseLeave;

            this.Location = new Point(0, 0);
            this.Size = new Size(640, 300);
            this.AllowDrop = true;

            this.manager = manager;
            manager.Location = new Point(0, 0);
            // The manager starts at the panel's size and top-left corner; DoLayout later enlarges
            // it in the scrolling direction.
            manager.Size = this.Size;

            this.SetStyle(ControlStyles.Selectable, true);
            // In WinForms the first controls in the collection are in front, so the bars are drawn
            // over the manager.
            this.Controls.AddRange(new Control[] { hScroll, vScroll, manager });
        }

        void ManualScrollPanel_Resize(object sender, EventArgs e)
        {
            if (manager != null)
                manager.DoLayout();
        }

        public void SubscribeEvents()
        {
            // Resize and ParentChanged are hooked only here, so layout on resize depends on this
            // being called after construction.
            ParentChanged += ManualScrollPanel_ParentChanged;
            Resize += ManualScrollPanel_Resize;
        }

        void ManualScrollPanel_ParentChanged(object sender, EventArgs e)
        {
            // Unsubscribes itself, so only the first parent change triggers a layout and later
            // ones rely on Resize.
            ParentChanged -= new EventHandler(ManualScrollPanel_ParentChanged);
            if (manager != null)
                manager.DoLayout();
        }

        /// <summary>
        /// Forces to layout itself and the manager.
        /// </summary>
        public void DoLayout()
        {
            if (bScrolling)
                return;

            Size newSize = this.Size;
            // A zero-sized panel, such as a minimized one, has nothing to lay out.
            if (newSize.Width <= 0 || newSize.Height <= 0)
                return;

            int heightNonForcedGraph;
            // heightNonForcedGraph is supplied by the manager and only affects the size of the
            // scroll steps.
            Size requiredSize = manager.GetRequiredSize(newSize, out heightNonForcedGraph);
            if (manager.IsLayoutHorizontal)
            {
                hScroll.Visible = false;
                manager.Left = 0;
                // when horizontal, only a vertical scroll bar may be used.
                if (newSize.Height < requiredSize.Height)
                {
                    // The bar takes its width from the manager's side, and the manager grows to
                    // its full required height so that scrolling reveals the rest.
                    manager.Width = newSize.Width - vScroll.Width;
                    manager.Height = requiredSize.Height;
                    vScroll.Height = newSize.Height;
                    vScroll.Left = newSize.Width - vScroll.Width;

                    ChangeScrollSteps(vScroll, newSize, heightNonForcedGraph);
                    vScroll.Maximum = requiredSize.Height;
                    // In WinForms the highest value a user can reach is Maximum - LargeChange + 1,
                    // and clamping keeps the view from passing the end after a resize; a required
                    // height of 1000 and a panel height of 300 give LargeChange 300 and a top
                    // value of 701.
                    if (vScroll.Value > vScroll.Maximum - vScroll.LargeChange + 1)
                        vScroll.Value = vScroll.Maximum - vScroll.LargeChange + 1;

                    // Re-applies the value to manager.Top; because the panel itself is the sender,
                    // the graph snapping in HandleScroll is skipped.
                    HandleScroll(this, new ScrollEventArgs(ScrollEventType.ThumbPosition, vScroll.Value, ScrollOrientation.VerticalScroll));
                    vScroll.Visible = true;
                }
                else
                {
                    manager.Width = newSize.Width;
                    manager.Height = newSize.Height;
                    vScroll.Visible = false;
                    // Everything fits, so any offset left by earlier scrolling is reset.
                    manager.Top = 0;
                }
            }
            else   // also covers the Layout.Fit case ...
            {
                vScroll.Visible = false;
                manager.Top = 0;
                // when not horizontal, only a horizontal scroll bar may be used.
                if (newSize.Width < requiredSize.Width)
                {
                    // The manager grows to its full required width and leaves room for the bar
                    // along the bottom.
                    manager.Width = requiredSize.Width;
                    manager.Height = newSize.Height - hScroll.Height;
                    hScroll.Width = newSize.Width;
                    hScroll.Top = newSize.Height - hScroll.Height;

                    ChangeScrollSteps(hScroll, newSize, heightNonForcedGraph);

                    hScroll.Maximum = requiredSize.Width;
                    // Same clamp as in the vertical case, to the last value a user can reach.
                    if (hScroll.Value > hScroll.Maximum - hScroll.LargeChange + 1)
                        hScroll.Value = hScroll.Maximum - hScroll.LargeChange + 1;

                    HandleScroll(this, new ScrollEventArgs(ScrollEventType.ThumbPosition, hScroll.Value, ScrollOrientation.HorizontalScroll));
                    hScroll.Visible = true;
                }
                else
                {
                    manager.Width = newSize.Width;
                    manager.Height = newSize.Height;
                    hScroll.Visible = false;
                    manager.Left = 0;
                }
            }
        }

        /// <summary>
        /// A page step is the visible extent along the bar. A line step is heightNonForcedGraph
        /// when that exceeds 4 pixels, otherwise a fifth of the visible extent but at least 5; a
        /// visible height of 300 and a heightNonForcedGraph of 0 give SmallChange 60.
        /// </summary>
        private void ChangeScrollSteps(ScrollBar scrollBar, Size newSize, int heightNonForcedGraph)
        {
            //Calculate new scrollbar values
            const int minHeightGraph = 4;
            var heightNonForcedGraphInt = (int) heightNonForcedGraph;
            int sizeVisiblePartGraph = (scrollBar is VScrollBar) ? newSize.Height : newSize.Width;
            scrollBar.LargeChange = sizeVisiblePartGraph;
            if (heightNonForcedGraphInt > minHeightGraph)
                scrollBar.SmallChange = heightNonForcedGraphInt;
            else
                scrollBar.SmallChange = Math.Max(5, sizeVisiblePartGraph / 5);
        }

        private void HandleScroll(object sender, ScrollEventArgs e)
        {
            // Check for special case of quitting/entering a forced graph
            ScrollBar sb = sender as ScrollBar;
            // Only events from a real scroll bar are snapped; calls from DoLayout pass the panel
            // as sender.
            if (sb != null)
            {
                // Int32.MaxValue means the manager offers no graph boundary, so the plain step
                // value is kept.
                int newVal = Int32.MaxValue; 
                switch (e.Type)
                {
                    case ScrollEventType.SmallDecrement:
                        newVal = manager.GetScrollPosForPreviousGraph();
                        break;
                    case ScrollEventType.SmallIncrement:
                        newVal = manager.GetScrollPosForNextGraph(this.ClientSize);
                        break;
                }
                // If the boundary differs from the requested step, it is stored in the arguments
                // and on the bar, and the method returns without moving the manager; if it
                // matches, the normal path below runs.
                if (newVal != e.NewValue && newVal != Int32.MaxValue)
                {
                    e.NewValue = newVal;
                    sb.Value = e.NewValue;
                    return;
                }
            }


            // normal scroll handling
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                manager.Left = -e.NewValue;
            else
                manager.Top = -e.NewValue;

            // The manager is notified after it has moved, and DoLayout ignores calls made while
            // this runs.
            bScrolling = true;
            manager.OnScroll();
            bScrolling = false;
        }

        /// <summary>
        /// Tells the panel that it must scroll the graph only if necessary to ensure 
        /// that the specified control is visible.
        /// </summary>
        /// <param name="control">The control that must be visible.</param>
        public void ScrollIntoView(Control control)
        {
            if (control == null)
                return;
            // The control's bounds are taken relative to the manager and shifted by its current
            // offset into panel coordinates, then grown by 5 pixels on each side as a margin.
            Rectangle cb = control.Bounds;
            cb.X += manager.Left;
            cb.Y += manager.Top;
            cb.Inflate(5, 5);

            // DoLayout keeps at least one bar hidden, so at most one of these branches applies.
            if (hScroll.Visible)
            {
                int newVal = hScroll.Value;
                // The bar moves just far enough to show the overshooting edge, and the result
                // stays between 0 and Maximum; a left edge at -30 with value 100 gives 70.
                if (cb.Left < 0)
                    newVal = Math.Max(0, Math.Min(hScroll.Maximum, hScroll.Value + cb.Left));
                else if (cb.Right >= ClientSize.Width)
                    newVal = Math.Max(0, Math.Min(hScroll.Maximum, hScroll.Value + cb.Right - ClientSize.Width));
                if (newVal != hScroll.Value)
                {
                    hScroll.Value = newVal;
                    // Setting Value alone does not raise Scroll in WinForms, so the new offset is
                    // applied explicitly.
                    HandleScroll(hScroll, new ScrollEventArgs(ScrollEventType.ThumbPosition,
                        hScroll.Value, ScrollOrientation.HorizontalScroll));
                }
            }
            else if (vScroll.Visible)
            {
                int newVal = vScroll.Value;
                if (cb.Top < 0)
                    newVal = Math.Max(0, Math.Min(vScroll.Maximum, vScroll.Value + cb.Top));
                else if (cb.Bottom >= ClientSize.Height)
                    newVal = Math.Max(0, Math.Min(vScroll.Maximum, vScroll.Value + cb.Bottom - ClientSize.Height));
                if (newVal != vScroll.Value)
                {
                    vScroll.Value = newVal;
                    HandleScroll(vScroll, new ScrollEventArgs(ScrollEventType.ThumbPosition,
                        vScroll.Value, ScrollOrientation.VerticalScroll));
                }
            }
        }

        /// <summary>
        /// For printing, the panel reports its client size and hands the drawing to the manager.
        /// </summary>
        public System.Drawing.Size PixelSize { get { return ClientSize; } }
        public void Print(System.Drawing.Graphics printGfx, System.Drawing.Rectangle printRect)
        {
            manager.Print(printGfx, printRect);
        }

        private void ScrollBar_MouseEnter(object sender, EventArgs e)
        {
            // This panel takes over the wheel whenever the pointer enters either bar.
            manager.MouseWheelHandler = this;
        }

        private void ScrollBar_MouseLeave(object sender, EventArgs e)
        {
            // Cleared only if this panel still owns the handler, so a handler installed by someone
            // else in the meantime is kept.
            if (manager.MouseWheelHandler == this)
                manager.MouseWheelHandler = null;
        }

        public void HandleMouseWheel(MouseEventArgs e)
        {
            // A handler is only installed while the mouse is over a scroll bar,
            // so just scroll the visible scroll bar.
            ScrollBar sb = null;
            if (hScroll.Visible)
                sb = hScroll;
            else if (vScroll.Visible)
                sb = vScroll;
            if (sb == null)
                return;

            int newVal = sb.Value;
            // A negative delta, from turning the wheel toward the user, steps to the next graph or
            // falls back to the last reachable value; a positive one steps to the previous graph
            // or to the start.
            if (e.Delta < 0)
            {
                newVal = manager.GetScrollPosForNextGraph(this.ClientSize);
                if (newVal == int.MaxValue)
                    newVal = sb.Maximum - sb.LargeChange + 1;
            }
            else
            {
                newVal = manager.GetScrollPosForPreviousGraph();
                if (newVal == int.MaxValue)
                    newVal = sb.Minimum;
            }
            
            if (newVal != sb.Value)
            {
                sb.Value = newVal;
                // The event type matches the wheel direction, so HandleScroll asks the manager for
                // the same boundary again; when that returns this value or Int32.MaxValue, the
                // normal path moves the manager.
                HandleScroll(sb, new ScrollEventArgs(e.Delta < 0 ? ScrollEventType.SmallIncrement : ScrollEventType.SmallDecrement, newVal,
                    sb == hScroll ? ScrollOrientation.HorizontalScroll : ScrollOrientation.VerticalScroll));

                // Only HandledMouseEventArgs can be marked as handled, which tells WinForms not to
                // pass the wheel event on.
                System.Windows.Forms.HandledMouseEventArgs he = e as System.Windows.Forms.HandledMouseEventArgs;
                if (he != null)
                    he.Handled = true;
            }
        }
    }
}
