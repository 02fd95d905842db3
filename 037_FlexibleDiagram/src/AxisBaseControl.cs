/*
 * Builds the context menu and handles navigation for a base axis control. The menu offers auto
 * scaling, and offers removal of this axis when more than one base axis exists. Auto scale, pan
 * and zoom are not applied to this axis alone. They are handed to the AbManager of the parent's
 * Manager, which returns whether anything changed and sets fullLayReq when a full relayout is
 * needed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using qualeliaShared;
using qualeliaViewUtilities;

namespace FlexibleDiagram
{
    internal class AxisBaseControl : AxisControl
    {
        #region Fields, Constructor
        private Axis parent;
        public AxisBaseControl(Axis parent)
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
            // Auto scale is shown greyed out unless the view allows interaction and the axis
            // accepts mouse events.
            item.Enabled = Parent.Manager.View.AllowInteraction && Parent.AllowMouseEvents();
            menu.Items.Add(item);

            // Removal is offered only while at least two axes exist, so the last base axis cannot
            // be removed from this menu. A locked view shows the item disabled.
            if (parent.Manager.AbManager.Axes.Count > 1)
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
            parent.Manager.AbManager.Remove(parent as AxisBase);
        }
        internal override bool AutoScale(Graphics gfx, ref bool fullLayReq)
        {
            return parent.Manager.AbManager.AutoScale(gfx, ref fullLayReq);
        }
        internal override bool Pan(int pixFrom, int pixTo, Graphics gfx, ref bool fullLayReq)
        {
            return parent.Manager.AbManager.Pan(pixFrom, pixTo, gfx, ref fullLayReq);
        }
        internal override bool Zoom(double fctZoomCenter, float fctZoom, Graphics gfx, ref bool fullLayReq)
        {
            return parent.Manager.AbManager.Zoom(fctZoomCenter, fctZoom, gfx, ref fullLayReq);
        }

        #endregion
    }
    
}
