/*
 * Container control that displays the group's children: its Region is cut to the union of the
 * children's shapes, its size is pinned after each change, and a short timer batches move, focus
 * and resize events into one background refresh. The refresh walks nested groups and asks each
 * transparent child to redraw its background, back-most first.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Designer;

namespace qualelia.Client.View.Plr.ViewObjects.Group
{
    internal class GroupControl : ContainerControl, IHasCustomDesigner
    {
        private IViewHost3 viewHost;
        private readonly Timer redrawTimer;

        public GroupControl(IViewHost3 viewHost)
        {
            this.viewHost = viewHost;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            AutoSize = true;
            BackColor = Color.Transparent;
            LocationChanged += OnUpdateLabelBackground;
            GotFocus += OnUpdateLabelBackground;
            Resize += OnUpdateLabelBackground;

            // Starting a timer that is already running does not restart it, and the tick stops it,
            // so a burst of events within 100 ms leads to one refresh.
            redrawTimer = new Timer { Interval = 100 };
            // Event to redraw the tranparent panel
            redrawTimer.Tick += RedrawTimer_OnTick;
        }

        public System.ComponentModel.Design.IDesigner CreateDesigner()
        {
            return new GenericViewObjectDesigner();
        }

        public void UpdateRegions()
        {
            if (Controls.Count == 0) return;
            var baseCtrl = Controls[0];
            var reg = GetRegionFromControl(baseCtrl);
            // Unions every child's region, shifted into this control's coordinates, so the
            // control's visible and clickable area is only where children are; with no children
            // the old Region stays.
            foreach (Control c in Controls)
            {
                var regc = GetRegionFromControl(c);
                reg.Union(regc);
            }
            Region = reg;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Recomputed on every paint so moved or resized children are reflected.
            UpdateRegions();
            base.OnPaint(e);
        }

        private Region GetRegionFromControl(Control c)
        {
            // A child without its own Region gives its bounds rectangle, already in parent
            // coordinates; a shaped child's region is in its own coordinates and is shifted by its
            // Left and Top.
            if (c.Region == null) return new Region(c.Bounds);
            var reg = c.Region.Clone();
            reg.Translate(c.Left, c.Top);
            return reg;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Pins minimum and maximum to the size just reached, holding the control at that size
            // against later layout.
            MinimumSize = Size;
            MaximumSize = Size;
            base.OnSizeChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            redrawTimer?.Stop();
            redrawTimer?.Dispose();
        }

        public void OnUpdateLabelBackground(object sender, EventArgs e)
        {
            redrawTimer.Start();
        }

        // Event executed when the timer is set on the control.
        private void RedrawTimer_OnTick(object sender, EventArgs e)
        {
            redrawTimer.Stop();
            CalculateBackground();
        }

        public void CalculateBackground()
        {
            CalculateBackground(viewHost, this);
        }

        private void CalculateBackground(IViewHost3 host, Control control, int borderSize = 0)
        {
            switch (control)
            {
                case GroupControl groupControl:
                    // Nested groups are descended into and transparent children refresh
                    // themselves; any other control, or a null slot left by SortControls, matches
                    // no case and is skipped.
                    foreach (Control containedControl in SortControls(groupControl.Controls))
                        CalculateBackground(host, containedControl);
                    break;
                case Utilities.ITransparentControl transparentControl:
                    transparentControl.UpdateBackground();
                    break;
            }
        }

        /// <summary>
        /// Sort all underlying controls based on the z order of the screen.
        /// </summary>
        /// <param name="containedControls">Controls to sort</param>
        /// <returns>A sorted array of controls</returns>
        private static Control[] SortControls(Control.ControlCollection containedControls)
        {
            var sortedControl = new Control[containedControls.Count];
            var max = sortedControl.Length - 1;
            foreach (Control containedControl in containedControls)
            {
                try
                {
                    int childIndex = containedControl.Parent.Controls.GetChildIndex(containedControl);
                    // Index 0 is the front of the z-order, so storing at max minus the index puts
                    // the back-most control first. Example: three children with indexes 0, 1 and 2
                    // land in slots 2, 1 and 0.
                    sortedControl[max - childIndex] = containedControl;
                }

                // Left empty catch to do nothing when the control is not viewable
                catch (Exception) { }
            }

            return sortedControl;
        }
    }
}
