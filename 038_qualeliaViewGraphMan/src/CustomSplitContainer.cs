/*
 * Hosts a top and a bottom control with a draggable splitter between them, plus a vertical and a
 * horizontal zoom-button bar that start hidden, and handles the graph's keyboard shortcuts. The
 * constructor docks all five children; their add order sets the layout. The splitter's moving and
 * moved events are folded into one BeginDrag and one EndDrag per drag through the shared bMoving
 * flag. ShowBottom hides the splitter and bottom control together, and Print skips the bottom
 * control while it is hidden. Keys go first to the GraphManager's zoom commands, then to time-axis
 * zooming, then to panning along the current layout direction.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using qualelia.View;
using qualelia.View.Utility;

using qualelia.Client.Data;
using qualelia.Client.View;
using Crownwood.DotNetMagic.Common;

namespace qualelia.View.GraphMan
{
    public class CustomSplitContainer : Control, qualelia.Client.View.IPrintable
    {
        #region private member variables
        /// <summary>
        /// Set to MinSize 0 in the constructor so a drag can shrink the bottom control to zero
        /// height.
        /// </summary>
        private CustomSplitter splitter;
        private XAxisZoomButtonsVertical verticalButtons;
        private XAxisZoomButtonsHorizontal horizontalButtons;
        private GraphManager manager;
        Control m_topControl;
        Control m_bottomControl;
        #endregion
        #region properties
        public XAxisZoomButtonsVertical VerticalButtons
        {
            get { return verticalButtons; }
            set { verticalButtons = value; }
        }
        public XAxisZoomButtonsHorizontal HorizontalButtons
        {
            get { return horizontalButtons; }
            set { horizontalButtons = value; }
        }

        public bool ShowPickerButtons {
            set {
                horizontalButtons.btDateTimePicker.Visible = value;
                verticalButtons.btDateTimePicker.Visible = value;
            }
        }

        /// <summary>
        /// The setter passes the same manager to both button bars, so they act on the graph this
        /// container shows.
        /// </summary>
        public GraphManager Manager
        {
            get { return manager; }
            set
            {
                manager = value;
                horizontalButtons.Manager = value;
                verticalButtons.Manager = value;
            }
        }
        #endregion

        /// <summary>
        /// Docking lays out the last-added control first, so the add order below puts bottomControl
        /// at the bottom edge, then the splitter and the horizontal buttons above it, then the
        /// vertical buttons at the left, and topControl fills the rest. The initial size takes the
        /// wider child and stacks the heights: with a 400x300 top, a 380x100 bottom and splitter
        /// height h, the size is 400 x (400 + h).
        /// </summary>
        public CustomSplitContainer(Control topControl, Control bottomControl)
        {
            SetStyle(ControlStyles.ContainerControl, true);

            m_topControl = topControl;
            m_bottomControl = bottomControl;
            splitter = new CustomSplitter();
            splitter.Dock =DockStyle.Bottom;
            splitter.MinSize = 0;
            splitter.SplitterMoving += new SplitterEventHandler(splitter_SplitterMoving);
            splitter.SplitterMoved += new SplitterEventHandler(splitter_SplitterMoved);

            verticalButtons = new XAxisZoomButtonsVertical();
            verticalButtons.Size = new Size(22, topControl.Height);
            verticalButtons.Dock = DockStyle.Left;
            horizontalButtons = new XAxisZoomButtonsHorizontal();
            
            horizontalButtons.Size = new Size(topControl.Width, 22);
            horizontalButtons.Dock = DockStyle.Bottom;
            verticalButtons.Visible = horizontalButtons.Visible = false;
            Size = new Size(Math.Max(topControl.Width, bottomControl.Width), topControl.Height + bottomControl.Height + splitter.Height);
                        
            topControl.Dock = DockStyle.Fill;
            bottomControl.Dock = DockStyle.Bottom;

            Controls.Add(topControl);
            Controls.Add(verticalButtons);
            Controls.Add(horizontalButtons);
            Controls.Add(splitter);
            Controls.Add(bottomControl);

            bShowBottom = true;
        }

        bool bMoving;

        /// <summary>
        /// SplitterMoving fires repeatedly during one drag; bMoving lets only the first call raise
        /// BeginDrag until SplitterMoved clears the flag.
        /// </summary>
        private void splitter_SplitterMoving(object sender, SplitterEventArgs e)
        {
            if (bMoving) return;
            bMoving = true;
            if (BeginDrag != null) BeginDrag(this, EventArgs.Empty);            
        }

        /// <summary>
        /// Focus goes back to the top control after every move, even when no BeginDrag was raised.
        /// EndDrag is raised only if BeginDrag was raised for this drag.
        /// </summary>
        private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            m_topControl.Focus();
            if (!bMoving) return;
            bMoving = false;
            if (EndDrag != null) EndDrag(this, EventArgs.Empty);            
        }

        bool bShowBottom;
        public bool ShowBottom
        {
            get { return bShowBottom; }
            set
            {
                // Returning on an unchanged value avoids a needless relayout. Suspending layout
                // lets the splitter and bottom control change visibility in one layout pass.
                if (bShowBottom == value) return;
                bShowBottom = value;
                SuspendLayout();
                splitter.Visible = bShowBottom;
                m_bottomControl.Visible = bShowBottom;
                ResumeLayout();
                // An extra layout pass runs only when the x-axis shows zoom buttons.
                if (Manager?.XAxis is IZoomButtonAxis) PerformLayout();
            }
        }

        #region IPrintable Members

        public Size PixelSize
        {
            get { return ClientSize; }
        }

        /// <summary>
        /// Each printable child is mapped from its on-screen bounds into printRect in proportion,
        /// and children whose projected area is empty are skipped.
        /// </summary>
        public void Print(Graphics printGfx, Rectangle printRect)
        {
            ProportionalPrintLayout layout = new ProportionalPrintLayout(ClientRectangle, printRect);
            foreach (Control grp in Controls)
            {
                IPrintable printable = grp as IPrintable;
                if (printable != null)
                {
                    Rectangle proj = layout.GetRectangle(grp.Bounds);
                    if (proj.Height <= 0 || proj.Width <= 0) continue;
                    printable.Print(printGfx, proj);
                }
                // Controls are in add order, so when the bottom is hidden the loop stops after the
                // first child (the top control) and never reaches the splitter or bottom control.
                if (!ShowBottom) break; // don't print invisible bottom control
            }
        }
        #endregion

        /// <summary>
        /// F3 to F6 are handled whenever the manager allows interaction. The remaining keys are
        /// left to the focused control when a date picker or the bottom control has focus, so
        /// typing there is not taken for zoom or pan.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (manager == null || !manager.AllowInteraction) return base.ProcessCmdKey(ref msg, keyData);
            switch (keyData)
            {
                case Keys.F3:
                    manager.ZoomOutOneLevel();
                    return true;
                case Keys.F4:
                    manager.ZoomOutAll();
                    return true;
                case Keys.F5:
                    manager.AutoScaleAll();
                    return true;
                case Keys.F6:
                    manager.OnRealtime(null, EventArgs.Empty);
                    return true;
                default:
                    break;
            }

            if ((verticalButtons?.DTPicker?.Focused ?? false) || (horizontalButtons?.DTPicker?.Focused ?? false) || m_bottomControl.ContainsFocus)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }

            bool bProcessed = false;

            // Plus and minus zoom only when the x-axis is a TimeAxis; other axes never get these
            // keys here.
            var timeAxis = manager.XAxis as TimeAxis;
            if (timeAxis != null)
            {
                bProcessed = true;
                switch (keyData)
                {
                    case Keys.Add:
                    case Keys.Oemplus:
                        timeAxis.ButtonZoom(false);
                        break;
                    case Keys.Subtract:
                    case Keys.OemMinus:
                        timeAxis.ButtonZoom(true);
                        break;
                    default:
                        bProcessed = false;
                        break;
                }
            }

            // check for panning
            if (!manager.Realtime && manager.XAxis != null)
            {
                bProcessed = true;
                if (manager.IsLayoutHorizontal)
                {
                    // In a left-to-right layout reverse is true, so Page Up with a time axis calls
                    // ButtonPan(true, false) and Page Down calls ButtonPan(false, false). Without
                    // a time axis Page Up calls Pan(true, true) and Page Down calls Pan(false,
                    // true).
                    bool reverse = manager.LayoutType == LayoutType.LeftToRight;
                    if (keyData == Keys.Left || keyData == Keys.NumPad4)
                        manager.XAxis.Pan(false, false);
                    else if (keyData == Keys.Right || keyData == Keys.NumPad6)
                        manager.XAxis.Pan(true, false);
                    else if (keyData == Keys.Prior)
                    {
                        if (timeAxis == null) manager.XAxis.Pan(true, true);
                        else timeAxis.ButtonPan(reverse, false);
                    }
                    else if (keyData == Keys.Next)
                    {
                        if (timeAxis == null) manager.XAxis.Pan(false, true);
                        else timeAxis.ButtonPan(!reverse, false);
                    }
                    else bProcessed = false;
                }
                else
                {
                    // The vertical layout swaps Page Up and Page Down relative to the horizontal
                    // case. With TopToBottom, Page Up with a time axis calls ButtonPan(false,
                    // false). Without a time axis Page Up calls Pan(false, true).
                    bool reverse = manager.LayoutType == LayoutType.TopToBottom;
                    if (keyData == Keys.Up || keyData == Keys.NumPad8)
                        manager.XAxis.Pan(false, false);
                    else if (keyData == Keys.Down || keyData == Keys.NumPad2)
                        manager.XAxis.Pan(true, false);
                    else if (keyData == Keys.Prior)
                    {
                        if (timeAxis == null) manager.XAxis.Pan(false, true);
                        else timeAxis.ButtonPan(!reverse, false);
                    }
                    else if (keyData == Keys.Next)
                    {
                        if (timeAxis == null) manager.XAxis.Pan(true, true);
                        else timeAxis.ButtonPan(reverse, false);
                    }
                    else bProcessed = false;
                }
                if (bProcessed) return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);

        }

        public event EventHandler BeginDrag;
        public event EventHandler EndDrag;

    }

    /// <summary>
    /// A Splitter that draws a one-pixel line along its bottom edge in the IDE2005 dark base color.
    /// </summary>
    class CustomSplitter : Splitter
    {
        Color borderColor;

        public CustomSplitter()
        {
            ColorDetails cd = new ColorDetails();
            cd.Style = VisualStyle.IDE2005;
            borderColor = cd.DarkBaseColor;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Pen width 0 draws a one-pixel line whatever the graphics transform; the line sits on
            // the last pixel row.
            using (var pen = new Pen(borderColor, 0))
                e.Graphics.DrawLine(pen, 0, Height-1, Width-1, Height-1);
        }
    }
}
