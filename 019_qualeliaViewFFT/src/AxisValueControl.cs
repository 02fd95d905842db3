/*
 * Three axis controls turn menu commands and mouse scaling into changes on the axis they
 * represent. Pan, zoom and, for value axes, autoscale change the parent axis' scale. When the
 * scale reports a change, the parent layout is run again and this control is invalidated. The time
 * axis hands autoscale to its AtManager instead. The caller's layout flag is passed by reference
 * through every operation, so it learns whether a full layout is needed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
    /// <summary>Control representing a value axis; scaling acts on this axis alone and relays it out.</summary>
    public class AxisValueControl : AxisControl
    {
        /// <summary>
        /// Axis whose manager, scale and layout every command acts on; it is fixed for the
        /// control's lifetime.
        /// </summary>
        private readonly AxisValue parent;

        /// <summary>
        /// parent must not be null, because it is dereferenced for the base constructor before the
        /// body runs.
        /// </summary>
        public AxisValueControl(AxisValue parent)
          : base(parent.Manager.GetPrintControl())
        {
            this.parent = parent;
        }

        internal override Axis Parent => parent;

        internal override void PopulateMenu(ContextMenuStrip menu)
        {
            ToolStripMenuItem autoScale = new ToolStripMenuItem(Properties.Resources.AutoScale, Properties.Resources.autoscale_small, this.OnAutoScale);
            // The item is always added but is greyed while the manager is locked or the axis
            // refuses mouse events.
            autoScale.Enabled = !parent.Manager.IsLocked() && parent.AllowMouseEvents();
            menu.Items.Add(autoScale);

            // An axis can be removed only while it is not the only value axis of the graph.
            if (!parent.IsAlone())
            {
                menu.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem removeAxis = new ToolStripMenuItem(Properties.Resources.RemoveAxis, Properties.Resources.remove_small, this.OnRemoveAxis);
                // Removal is offered whenever another value axis exists, but it only works while
                // the manager allows signals to be changed.
                removeAxis.Enabled = parent.Manager.AllowChangeSignals;
                menu.Items.Add(removeAxis);
            }
        }

        private void OnAutoScale(object sender, EventArgs e)
        {
            DoAutoScale();
        }

        private void OnRemoveAxis(object sender, EventArgs e)
        {
            // The manager removes this axis; the control itself keeps no state about the removal.
            parent.Manager.RemoveAxisAc(parent);
        }

        /// <summary>
        /// The bool result tells the caller whether the scale changed; relayout and repaint happen
        /// only in that case.
        /// </summary>
        internal override bool AutoScale(Graphics gfx, ref bool fullLayReq)
        {
            bool done = parent.AutoScale();
            if (done)
                Relayout(gfx, ref fullLayReq);
            return done;
        }

        /// <summary>
        /// The scale receives the two pixel positions of the drag and decides whether the visible
        /// range moves.
        /// </summary>
        internal override bool Pan(int pixFrom, int pixTo, Graphics gfx, ref bool fullLayReq)
        {
            bool done = parent.CurrentScale.Pan(pixFrom, pixTo);
            if (done)
                Relayout(gfx, ref fullLayReq);
            return done;
        }

        /// <summary>
        /// Zooms about a centre given as a factor; a false result leaves layout and display
        /// untouched.
        /// </summary>
        internal override bool Zoom(double fctZoomCenter, float fctZoom, Graphics gfx, ref bool fullLayReq)
        {
            bool done = parent.CurrentScale.Zoom(fctZoomCenter, fctZoom);
            if (done)
                Relayout(gfx, ref fullLayReq);
            return done;
        }

        /// <summary>
        /// Zoom without an explicit centre; it follows the same change-then-relayout path as the
        /// other operations.
        /// </summary>
        internal override bool Zoom(float fctZoom, Graphics gfx, ref bool layReq)
        {
            bool done = parent.CurrentScale.Zoom(fctZoom);
            if (done)
                Relayout(gfx, ref layReq);
            return done;
        }

        // A changed axis width asks the caller for a full layout; the request is never cleared here.
        private void Relayout(Graphics gfx, ref bool fullLayReq)
        {
            // OR keeps a request set earlier in the same pass: fullLayReq true on entry and
            // DoLayout false leaves it true.
            fullLayReq |= parent.Layout.DoLayout(gfx);
            // Repaint follows every successful change, whether or not a full layout was requested.
            Invalidate();
        }
    }

    /// <summary>Value axis drawn as the colour scale of the contour layout; it is never removed on its own.</summary>
    public class AxisColorControl : AxisValueControl
    {
        public AxisColorControl(AxisValue parent)
          : base(parent)
        {
        }

        internal override void PopulateMenu(ContextMenuStrip menu)
        {
            // Only autoscale is offered, so the colour axis gets no separator and no remove entry.
            ToolStripMenuItem autoScale = new ToolStripMenuItem(Properties.Resources.AutoScale, Properties.Resources.autoscale_small, (s, e) => DoAutoScale());
            autoScale.Enabled = !Parent.Manager.IsLocked() && Parent.AllowMouseEvents();
            menu.Items.Add(autoScale);
        }
    }

    /// <summary>Control representing the time axis of the waterfall and contour layouts.</summary>
    public class AxisTimeControl : AxisControl
    {
        /// <summary>
        /// Time axis this control represents; autoscale goes through its AtManager rather than the
        /// scale directly.
        /// </summary>
        private readonly AxisTime parent;

        public AxisTimeControl(AxisTime parent)
          : base(parent.Manager.GetPrintControl())
        {
            this.parent = parent;
        }

        internal override Axis Parent => parent;

        internal override void PopulateMenu(ContextMenuStrip menu)
        {
            ToolStripMenuItem autoScale = new ToolStripMenuItem(Properties.Resources.AutoScale, Properties.Resources.autoscale_small, (s, e) => DoAutoScale());
            autoScale.Enabled = !parent.Manager.IsLocked() && parent.AllowMouseEvents();
            menu.Items.Add(autoScale);
        }

        internal override bool AutoScale(Graphics gfx, ref bool fullLayReq)
        {
            // AtManager does its own layout work through gfx and fullLayReq; this control neither
            // relays out nor invalidates here.
            return parent.AtManager.AutoScale(gfx, ref fullLayReq);
        }

        internal override bool Pan(int pixFrom, int pixTo, Graphics gfx, ref bool fullLayReq)
        {
            bool done = parent.CurrentScale.Pan(pixFrom, pixTo);
            if (done)
            {
                // Same OR rule as the value axis: a pending full-layout request survives a layout
                // that reports none.
                fullLayReq |= parent.Layout.DoLayout(gfx);
                Invalidate();
            }
            return done;
        }

        internal override bool Zoom(double fctZoomCenter, float fctZoom, Graphics gfx, ref bool fullLayReq)
        {
            bool done = parent.CurrentScale.Zoom(fctZoomCenter, fctZoom);
            if (done)
            {
                fullLayReq |= parent.Layout.DoLayout(gfx);
                Invalidate();
            }
            return done;
        }

        internal override bool Zoom(float fctZoom, Graphics gfx, ref bool layReq)
        {
            bool done = parent.CurrentScale.Zoom(fctZoom);
            if (done)
            {
                // Here the layout result is assigned, so layReq ends up equal to what DoLayout
                // returned, whatever its value on entry.
                layReq = parent.Layout.DoLayout(gfx);
                Invalidate();
            }
            return done;
        }
    }
}
