/*
 * Hosts the slaves control of an AllSlavesManager with a vertical scroll bar that is shown only
 * when the required height exceeds the panel height. The constructor creates a 500 ms timer. Init
 * must then run to attach the manager and create the scroll bar before any layout, scrolling or
 * scroll-bar property is used. Scrolling moves the content by the negative scroll value and calls
 * Pause(8) on the manager until the scroll ends or the timer fires. Legend drag events go to the
 * view's manager. Printing lays the panel out, draws the scroll bar from a bitmap and prints the
 * content.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.Utility;
namespace qualelia.View.FFT.LayoutControls
{
    public class ManualScrollPanel : CustomPrintControlChild, IPrintable
    {
        protected AllSlavesManager allSlavesManager;
        /// <summary>
        /// Created in Init, so DoLayout, RightOffsetNeeded and the scroll-bar properties need Init
        /// to have run first.
        /// </summary>
        protected VScrollBar vScroll;
        /// <summary>
        /// Created in the constructor and set to null by CustomDispose; the scroll and tick
        /// handlers check for null and then do nothing.
        /// </summary>
        protected Timer pauseTimer;

        public ManualScrollPanel(CustomPrintControlBase splitContainer) : base(splitContainer)
        {
            this.pauseTimer = new System.Windows.Forms.Timer();
            // The tick comes 500 ms after the last restart and ends a pause that no EndScroll has
            // ended.
            this.pauseTimer.Interval = 500;
            this.pauseTimer.Tick += new System.EventHandler(pauseTimer_Tick);
        }

        /// <summary>
        /// A second call finds the timer null and does nothing.
        /// </summary>
        public void CustomDispose()
        {
            if (this.pauseTimer != null)
            {
                this.pauseTimer.Stop();
                this.pauseTimer.Dispose();
                this.pauseTimer = null;
            }
        }

        public void Init(AllSlavesManager allSlavesManager)
        {
            this.allSlavesManager = allSlavesManager;

            this.vScroll = new VScrollBar();
            this.vScroll.Visible = false;
            this.vScroll.SmallChange = 1;
            this.vScroll.LargeChange = 20;
            this.vScroll.Scroll += new ScrollEventHandler(HandleScrollEventHandler);

            this.Location = new Point(0, 0);
            this.Size = new Size(640, 300);
            this.AllowDrop = true;
            this.SetStyle(ControlStyles.Selectable, true);

            // Add controls
            this.Controls.AddRange(new Control[] { this.vScroll, this.allSlavesManager.AllSlavesControl });
        }

        public AllSlavesManager AllSlavesManager
        {
            get
            {
                return allSlavesManager;
            }
        }
        public bool VerticalScrollBarVisble
        {
            get
            {
                return this.vScroll.Visible;
            }
        }

        public int VerticalScrollBarWidth
        {
            get
            {
                return this.vScroll.Width;
            }
        }

        public void SubscribeEvents()
        {
            this.ParentChanged += new EventHandler(ManualScrollPanel_ParentChanged);
        }

        /// <summary>
        /// The handler removes itself first, so DoLayoutAllLayoutManagers runs only on the first
        /// parent change after SubscribeEvents.
        /// </summary>
        private void ManualScrollPanel_ParentChanged(object sender, EventArgs e)
        {
            this.ParentChanged -= new EventHandler(ManualScrollPanel_ParentChanged);
            if (this.allSlavesManager != null)
            {
                this.allSlavesManager.DoLayoutAllLayoutManagers();
            }
        }

        /// <summary>
        /// Returns 0 when no slave is active or while printing. Otherwise it returns the collapse
        /// icon width, plus the scroll bar width when the required height exceeds availableHeight.
        /// Example: with an icon width of 16, a bar of 17 and 300 available, needing 450 gives 33,
        /// while needing 250 gives 16.
        /// </summary>
        public int RightOffsetNeeded(int availableHeight, bool printing)
        {
            if (allSlavesManager.GetNumberOfActiveSlaves() == 0 | printing)
                return 0;
            int minHeight;
            Size needed = allSlavesManager.GetRequiredSize(new Size(Width, availableHeight), out minHeight);
            int controlWidth = AllSlavesManager.CollapsIconSize.Width;
            return needed.Height <= availableHeight ? controlWidth : (vScroll.Width + controlWidth);
        }

        public void DoLayout()
        {
           DoLayout(false); 
        }

        /// <summary>
        /// bPreventScrollbar forces the fit-to-panel branch even when the content is taller than
        /// the panel.
        /// </summary>
        public void DoLayout(bool bPreventScrollbar)
        {
            Size size = this.Size;
            // A zero or negative size skips layout and keeps the previous positions.
            if (size.Width <= 0 || size.Height <= 0) return;

            int minHeight;
            Size needed = this.allSlavesManager.GetRequiredSize(size, out minHeight);

            this.allSlavesManager.AllSlavesControl.Left = 0;
            if (size.Height < needed.Height && !bPreventScrollbar)
            {
                // This bottom-aligns the content, but the HandleScroll call below sets Top to
                // -Value, so the scroll bar position decides the final offset.
                this.allSlavesManager.AllSlavesControl.Location = new Point(0, this.Height - needed.Height);
                this.allSlavesManager.AllSlavesControl.Width = size.Width - this.vScroll.Width;
                this.allSlavesManager.AllSlavesControl.Height = needed.Height;

                this.vScroll.Height = size.Height;
                this.vScroll.Left = size.Width - this.vScroll.Width;
                // One page equals the visible height. SmallChange uses minHeight when it exceeds
                // 4; otherwise it is a fifth of the height with a floor of 5, so a height of 300
                // gives 60.
                this.vScroll.LargeChange = size.Height;
                if (minHeight > 4)
                    this.vScroll.SmallChange = minHeight;
                else
                    this.vScroll.SmallChange = Math.Max(5, size.Height / 5);
                this.vScroll.Maximum = needed.Height;

                // Value is clamped to the largest reachable position, Maximum - LargeChange + 1,
                // as the required height may have shrunk. Example: needed 450 and height 300 give
                // 151, so an old Value of 200 becomes 151.
                if (this.vScroll.Value > this.vScroll.Maximum - this.vScroll.LargeChange + 1)
                {
                    this.vScroll.Value = this.vScroll.Maximum - this.vScroll.LargeChange + 1;
                }
                // Setting Value from code does not raise the Scroll event, so HandleScroll is
                // called directly to move the content and notify the manager.
                this.HandleScroll(this, new ScrollEventArgs(ScrollEventType.ThumbPosition, this.vScroll.Value, ScrollOrientation.VerticalScroll));
                this.vScroll.Visible = true;
            }
            else
            {
                this.allSlavesManager.AllSlavesControl.Width = size.Width;
                this.allSlavesManager.AllSlavesControl.Height = size.Height;
                this.vScroll.Visible = false;
                // Clears any earlier scroll offset now that the content fits.
                this.allSlavesManager.AllSlavesControl.Top = 0;
            }
        }

        private void HandleScrollEventHandler(object sender, ScrollEventArgs e)
        {
            // Once the panel is disposed, scroll events are ignored and the content is not moved.
            if (this.pauseTimer == null) return;
            
            // EndScroll ends the pause at once. Every other scroll event pauses the manager and
            // restarts the timer, so without EndScroll the pause ends 500 ms after the last event.
            if (e.Type == ScrollEventType.EndScroll)
            {
                this.allSlavesManager.UnPause(8, true);
                this.pauseTimer.Stop();
            }
            else
            {
                this.allSlavesManager.Pause(8);
                this.pauseTimer.Stop();
                this.pauseTimer.Start();
            }

            this.HandleScroll(sender, e);
        }

        private void HandleScroll(object sender, ScrollEventArgs e)
        {
            // Content moves opposite to the scroll value; for example, a Value of 151 puts its Top
            // at -151.
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                this.allSlavesManager.AllSlavesControl.Left = -e.NewValue;
            else
                this.allSlavesManager.AllSlavesControl.Top = -e.NewValue;
            this.allSlavesManager.OnScroll();
        }

        public void ScrollToBottom()
        {
            if (this.vScroll.Visible)
            {
                // The largest reachable Value is Maximum - LargeChange + 1, which shows the last
                // page; the content is moved to that offset.
                this.vScroll.Value = this.vScroll.Maximum - this.vScroll.LargeChange + 1;
                this.HandleScroll(this, new ScrollEventArgs(ScrollEventType.ThumbPosition, this.vScroll.Value, ScrollOrientation.VerticalScroll));
            }
        }

        public void ScrollIntoView(Control control)
        {
            if (control == null) return;

            // The bounds are shifted by the content offset into panel coordinates and grown by 5
            // pixels on each side as a margin.
            Rectangle bounds = control.Bounds;
            bounds.X += this.allSlavesManager.AllSlavesControl.Left;
            bounds.Y += this.allSlavesManager.AllSlavesControl.Top;
            bounds.Inflate(5, 5);

            if (this.vScroll.Visible)
            {
                int newVal = this.vScroll.Value;
                // Scrolls up by the overhang above the top, or down by the overhang below the
                // client height, clamped to 0..Maximum. Example: Value 100 with an inflated Top of
                // -30 gives 70, and a Bottom of 340 in a 300-pixel client gives 140.
                if (bounds.Top < 0)
                    newVal = Math.Max(0, Math.Min(this.vScroll.Maximum, this.vScroll.Value + bounds.Top));
                else if (bounds.Bottom >= this.ClientSize.Height)
                    newVal = Math.Max(0, Math.Min(this.vScroll.Maximum,
                        this.vScroll.Value + bounds.Bottom - this.ClientSize.Height));

                // HandleScroll runs only when the value actually changes.
                if (newVal != this.vScroll.Value)
                {
                    this.vScroll.Value = newVal;
                    this.HandleScroll(this.vScroll, new ScrollEventArgs(ScrollEventType.ThumbPosition, this.vScroll.Value, ScrollOrientation.VerticalScroll));
                }
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            // A drop on the panel reaches the view manager with no target AxisValue.
            allSlavesManager.View.Manager.OnDragDropFromLegend(drgevent, null);
        }

        protected override void OnDragOver(System.Windows.Forms.DragEventArgs drgEvent)
        {
            base.OnDragOver(drgEvent);
            allSlavesManager.View.Manager.OnDragOverFromLegend(drgEvent);
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            allSlavesManager.View.Manager.OnDragEnterFromLegend(drgevent);
        }



        public Size PixelSize 
        {
            get
            {
                return this.ClientSize; 
            }
        }

        protected override void PrintTo(Graphics printGfx, Rectangle printRect)
        {
            PrintTo(printGfx, printRect, PrintCommand.AllInOnePage, null);
    }

        protected override void PrintTo(System.Drawing.Graphics printGfx, System.Drawing.Rectangle printRect, PrintCommand printCommand, object[] printCommandInfo)
        {
            base.PrintTo(printGfx, printRect);

            // AllInOnePage allows the scroll bar, while every other print command lays out without
            // it.
            DoLayout(printCommand != PrintCommand.AllInOnePage);			// layout in print form
            if (vScroll.Visible)																	// draw scroll bar
            {
                Rectangle vBounds = vScroll.Bounds;
                vBounds.Offset(Location);

                // The scroll bar is rendered into a bitmap of its own size and drawn at its bounds
                // shifted by the panel Location.
                Bitmap bmp = new Bitmap(vBounds.Width, vBounds.Height);
                vScroll.DrawToBitmap(bmp, new Rectangle(new Point(0, 0), vBounds.Size));
                printGfx.DrawImage(bmp, vBounds, new Rectangle(new Point(0, 0), vBounds.Size), GraphicsUnit.Pixel);
            }
            Rectangle rectControl = printRect;
            rectControl.Location = new Point(0, 0);
            // Content is printed at the origin with the size of printRect, and skipped when the
            // width is zero or negative.
            if ((this.allSlavesManager.AllSlavesControl != null) && (printRect.Width > 0))
                allSlavesManager.AllSlavesControl.Print(printGfx, rectControl,
                    printCommand, printCommandInfo);

        }

        private void pauseTimer_Tick(object sender, EventArgs e)
        {
            if (this.pauseTimer == null) return;
            
            // Stopping first makes each start yield a single tick.
            this.pauseTimer.Stop();
            this.allSlavesManager.UnPause(8, true);
        }

        #region IPrintable Members

        void IPrintable.Print(System.Drawing.Graphics printGfx, System.Drawing.Rectangle printRect)
        {
            base.Print(printGfx, printRect);
        }

        #endregion
    }
}
