/*
 * Builds the context menu and handles navigation for a value axis. Unlike the base axis, auto
 * scale, pan and zoom act on this axis's own scale. When the scale changes, the layout is redone
 * and the control repaints. The caller learns through the ref flag whether the axis width changed
 * and a full layout is needed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using qualeliaShared;
using qualeliaViewUtilities;

namespace FlexibleDiagram
{
    internal class AxisValueControl : AxisControl
    {
        #region Fields, Constructor
        private AxisValue parent;
        public AxisValueControl(AxisValue parent)
            : base(parent.Manager.View)
        {
            this.parent = parent;
        }
        internal override Axis Parent
        {
            get { return parent; }
        }

        #endregion

        #region Overridden Functions
        internal override void PopulateMenu(ContextMenuStrip menu)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(Properties.Resources.AutoScale,
                Properties.Resources.autoscale_small, new EventHandler(OnAutoScale));
            item.Enabled = Parent.Manager.View.AllowInteraction && Parent.AllowMouseEvents();
            menu.Items.Add(item);

            // Removal requires at least two value axes in AcManager, so the last one cannot be
            // removed from this menu. A locked view shows the item disabled.
            if (parent.Manager.AcManager.ValueAxes.Count > 1)
            {
                item = new ToolStripMenuItem(Properties.Resources.RemoveAxis,
                    Properties.Resources.remove_small, new EventHandler(OnRemoveAxis));
                item.Enabled = !Parent.Manager.View.Locked;
                menu.Items.Add(item);
            }
        }
        private void OnAutoScale(object sender, EventArgs e)
        {
            DoAutoScale();
        }
        private void OnRemoveAxis(object sender, EventArgs e)
        {
            parent.Manager.AcManager.Remove(parent);
        }
        internal override bool AutoScale(Graphics gfx, ref bool layReq)
        {
            // Each operation returns false when nothing changed. In that case no layout or repaint
            // happens, and the flag keeps the value passed in.
            bool bDone = parent.AutoScale();
            if (bDone)
            {
                layReq = parent.Layout.DoLayout(gfx);
                Invalidate();
            }
            return bDone;
        }
        internal override bool Pan(int pixFrom, int pixTo, Graphics gfx, ref bool layReq)
        {
            bool bDone = parent.CurrentScale.Pan(pixFrom, pixTo);
            if (bDone)
            {
                // Pan ORs its result into the flag, so a true passed by the caller stays true;
                // AutoScale and Zoom assign the flag instead.
                layReq |= parent.Layout.DoLayout(gfx);
                Invalidate();
            }
            return bDone;
        }
        internal override bool Zoom(double fctZoomCenter, float fctZoom, Graphics gfx, ref bool layReq)
        {
            bool bDone = parent.CurrentScale.Zoom(fctZoomCenter, fctZoom);
            if (bDone)
            {
                layReq = parent.Layout.DoLayout(gfx);
                Invalidate();
            }
            return bDone;
        }

        #endregion
    }
}
