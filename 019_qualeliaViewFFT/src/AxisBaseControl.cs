using System;
using System.Drawing;
using System.Windows.Forms;

namespace qualelia.View.FFT
{
    //-----------------------------------------------------------------------------
    /// <summary>Control representing the base-axis.</summary>
    public class AxisBaseControl : AxisControl
    {
        private Axis parent;

        //-----------------------------------------------------------------------------
        /// <summary>Constructor of the control.</summary>
        /// <param name="parent">Axis to which the control belongs.</param>
        public AxisBaseControl(Axis parent)
          : base(parent.Manager.GetPrintControl())
        {
            this.parent = parent;
        }


        //-----------------------------------------------------------------------------
        /// <summary>Axis to which the control belongs (read-only).</summary>
        internal override Axis Parent
        {
            get { return parent; }
        }


        //-----------------------------------------------------------------------------
        /// <summary>Populate context-menu with extra commands.</summary>
        /// <param name="menu">Contect-menu that should be populated.</param>
        internal override void PopulateMenu(ContextMenuStrip menu)
        {
            // The toolbar image list is indexed by position, so undo and clear rely on the order
            // of images in that list.
            ImageList.ImageCollection images = ResourceSettings.ToolbarImages.Images;
            AbManager abManager = this.parent.Manager.AbManager;
            bool isManualScale = abManager != null && abManager.IsManualScale;

            // Undo and clear are offered only on zoomable axes; both are greyed out while the
            // manager is locked or no zoom has been applied.
            if (parent is AxisZoom)
            {
                ToolStripMenuItem zoomUndo = new ToolStripMenuItem(Properties.Resources.ZoomUndo, images[3], new System.EventHandler(this.OnZoomUndo));
                zoomUndo.Enabled = !this.Parent.Manager.IsLocked() && ((AxisZoom)parent).IsZoomed();
                menu.Items.Add(zoomUndo);
            }

            if (parent is AxisZoom)
            {
                ToolStripMenuItem zoomClear = new ToolStripMenuItem(Properties.Resources.ZoomClear, images[4], new System.EventHandler(this.OnZoomClear));
                zoomClear.Enabled = !this.Parent.Manager.IsLocked() && ((AxisZoom)parent).IsZoomed();
                menu.Items.Add(zoomClear);
            }

            // With a manual scale set in the manager, the same entry restores that scale instead
            // of auto-scaling, so the caption follows IsManualScale.
            ToolStripMenuItem autoScale = new ToolStripMenuItem(isManualScale ? Properties.Resources.RestoreManualScale : Properties.Resources.AutoScale, Properties.Resources.autoscale_small, this.OnAutoScale);
            autoScale.Enabled = !this.Parent.Manager.IsLocked();
            menu.Items.Add(autoScale);

            // Removal is offered only for extra axes of a full Manager; the manager's own base
            // axis can never be removed from here.
            if (parent.Manager is Manager && parent.Manager.AbManager.BaseAxis != this.Parent)
            {
                var menuSeparator = new ToolStripSeparator();
                menu.Items.Add(menuSeparator);
                ToolStripMenuItem removeAxis = new ToolStripMenuItem(Properties.Resources.RemoveAxis, Properties.Resources.remove_small, this.OnRemoveAxis);
                removeAxis.Enabled = Parent.Manager.AllowChangeSignals;
                menu.Items.Add(removeAxis);
            }
        }


        //-----------------------------------------------------------------------------
        /// <summary>Event-handler for menu-strip "ZoomUndo" command.</summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Event-arguments.</param>
        private void OnZoomUndo(object sender, System.EventArgs e)
        {
            this.parent.Manager.ZoomUndo(true, false, false);
        }


        //-----------------------------------------------------------------------------
        /// <summary>Event-handler for menu-strip "ZoomClear" command.</summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Event-arguments.</param>
        private void OnZoomClear(object sender, System.EventArgs e)
        {
            this.parent.Manager.ZoomClear(true, true, false, false);
        }

        //-----------------------------------------------------------------------------
        /// <summary>Event-handler for menu-strip "AutoScale" command.</summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Event-arguments.</param>
        private void OnAutoScale(object sender, EventArgs e)
        {
            DoAutoScale();
        }


        //-----------------------------------------------------------------------------
        /// <summary>Event-handler for menu-strip "RemoveAxis" command.</summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e">Event-arguments.</param>
        private void OnRemoveAxis(object sender, System.EventArgs e)
        {
            this.parent.Manager.RemoveAxisAb(this.parent);
        }

        /// <summary>
        /// Auto-scale, pan and centred zoom are delegated to the manager, which handles the base
        /// axis and its linked axes together.
        /// </summary>
        internal override bool AutoScale(Graphics gfx, ref bool fullLayReq)
        {
            return parent.Manager.AutoScaleAb(gfx, ref fullLayReq);
        }

        internal override bool Pan(int pixFrom, int pixTo, Graphics gfx, ref bool fullLayReq)
        {
            return parent.Manager.PanAb(pixFrom, pixTo, gfx, ref fullLayReq);
        }

        internal override bool Zoom(double fctZoomCenter, float fctZoom, Graphics gfx, ref bool fullLayReq)
        {
            return parent.Manager.ZoomAb(fctZoomCenter, fctZoom, gfx, ref fullLayReq);
        }


        //--------------------------------------------------------
        /// <summary>Zoom an axis by specified factor.</summary>
        /// <remarks>
        /// This is necessary to avoid layout problems during mouse wheel zoom, see remarks in
        /// Manager.ZoomAb().
        /// <para/>
        /// The difference with Zoom(double fctZoomCenter, float fct, Graphics gfx, ref bool fullLayReq)/
        /// Axis.Zoom(double fctZoomCenter, float fctZoom, Graphics gfx, ref bool fullLayReq) is that Manager.ZoomAb()
        /// tries to center the axis in the middle of the graph, while this function goes on the current position.
        /// </remarks>
        /// <param name="fctZoom"></param>
        /// <param name="gfx"></param>
        /// <param name="layReq"></param>
        /// <returns></returns>
        internal override bool Zoom(float fctZoom, Graphics gfx, ref bool layReq)
        {
            // Zooms the scale about its current position rather than recentring through the
            // manager, so mouse wheel zoom does not disturb the layout.
            bool zRes = parent.CurrentScale.Zoom(fctZoom);

            // Layout and repaint are needed only when the scale changed; layReq reports whether
            // the axis width changed and a full layout must follow.
            if (zRes)
            {
                layReq = parent.Layout.DoLayout(gfx);
                this.Invalidate();
            }

            return zRes;
        }

    }
}
