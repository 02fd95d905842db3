/*
 * Draws and edits one control's movable region on the designer's movable adorner. The constructor
 * adds an outline glyph and a grip glyph to that adorner, and Dispose removes them. Both glyphs
 * take their bounds from RegionBounds, which maps the control's location into adorner window
 * coordinates and pairs it with the stored region size. Dragging the grip resizes the region live
 * through MovableRegion, whose setter clamps it to the control's size. On mouse up the result is
 * written to the PlrView as the view's dynamic region. The designer reports control property
 * changes through OnControlTransaction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace qualelia.Client.View.Plr.Designer
{
    /// <summary>
    /// The glyphs showing one control's movable (dynamic) region on the designer's movable adorner:
    /// a dashed outline starting at the control's location, and a grip at its lower right corner that
    /// drags the region's size. The region never gets smaller than the control.
    /// </summary>
    public class MovableGlyphSet : IDisposable
    {
        private const int GripSize = 7;

        private readonly PlrDesigner designer;
        private readonly RegionGlyph regionGlyph;
        private readonly GripGlyph gripGlyph;
        private Size movableRegion;

        public MovableGlyphSet(PlrDesigner designer, Control control)
        {
            this.designer = designer;
            Control = control;
            // The region starts equal to the control, so the minimum-size rule holds from the
            // start.
            movableRegion = control.Size;

            regionGlyph = new RegionGlyph(this);
            gripGlyph = new GripGlyph(this);
            designer.MovableAdorner.Glyphs.Add(regionGlyph);
            designer.MovableAdorner.Glyphs.Add(gripGlyph);
        }

        public Control Control { get; }

        /// <summary>Size of the region the control may be moved in, from the control's location.</summary>
        public Size MovableRegion
        {
            get { return movableRegion; }
            set
            {
                // Each side is clamped separately: a 40x30 control given a requested 20x80 region
                // gets 40x80.
                movableRegion = new Size(Math.Max(value.Width, Control.Width), Math.Max(value.Height, Control.Height));
                Invalidate();
            }
        }

        /// <summary>The region grows with the control, so it always holds it.</summary>
        public void CheckAdornersValidity()
        {
            // Reassigning through the setter re-clamps the stored size against the control's
            // current size and repaints. A control grown to 60x30 lifts a 40x80 region to 60x80.
            MovableRegion = movableRegion;
        }

        /// <summary>A property of the control was changed in a designer transaction.</summary>
        public void OnControlTransaction(string memberName)
        {
            // Only size changes can break the minimum. Other members just need a repaint, because
            // the outline follows the control's location.
            if (memberName == "Size" || memberName == "Bounds")
                CheckAdornersValidity();
            else
                Invalidate();
        }

        public void Dispose()
        {
            Adorner adorner = designer.MovableAdorner;
            // With no adorner there is nothing to remove the glyphs from or repaint.
            if (adorner == null)
                return;
            adorner.Glyphs.Remove(regionGlyph);
            adorner.Glyphs.Remove(gripGlyph);
            adorner.Invalidate();
        }

        private void Invalidate()
        {
            designer.MovableAdorner?.Invalidate();
        }

        private bool Visible
        {
            get
            {
                return designer.MovableAdorner?.BehaviorService != null && Control.Parent != null && Control.Visible
                    && (!designer.OnlyDisplaySelectedAdorners || designer.IsControlSelected(Control));
            }
        }

        /// <summary>The region in adorner window coordinates.</summary>
        private Rectangle RegionBounds
        {
            get
            {
                BehaviorService behaviorService = designer.MovableAdorner?.BehaviorService;
                // An empty rectangle makes the grip's Bounds empty, so its hit test fails and
                // nothing can be dragged.
                if (behaviorService == null || Control.Parent == null)
                    return Rectangle.Empty;
                Point origin = behaviorService.ControlToAdornerWindow(Control);
                return new Rectangle(origin, movableRegion);
            }
        }

        private class RegionGlyph : Glyph
        {
            private readonly MovableGlyphSet set;

            public RegionGlyph(MovableGlyphSet set) : base(null)
            {
                this.set = set;
            }

            public override Rectangle Bounds => set.RegionBounds;

            // The outline takes no clicks: the control below it stays selectable.
            public override Cursor GetHitTest(Point p) => null;

            public override void Paint(PaintEventArgs pe)
            {
                if (!set.Visible)
                    return;
                // Width and height are reduced by one because DrawRectangle covers one pixel more
                // than the given size; this keeps the right and bottom edges inside Bounds.
                Rectangle r = Bounds;
                using (Pen pen = new Pen(Color.Blue) { DashStyle = DashStyle.Dash })
                    pe.Graphics.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
            }
        }

        private class GripGlyph : Glyph
        {
            private readonly MovableGlyphSet set;

            public GripGlyph(MovableGlyphSet set) : base(new GripBehavior(set))
            {
                this.set = set;
            }

            public override Rectangle Bounds
            {
                get
                {
                    Rectangle r = set.RegionBounds;
                    // The grip is a GripSize square set flush inside the region's lower right
                    // corner. A region at (10,20) of 100x50 puts it at (103,63).
                    return r.IsEmpty ? r : new Rectangle(r.Right - GripSize, r.Bottom - GripSize, GripSize, GripSize);
                }
            }

            public override Cursor GetHitTest(Point p)
            {
                // Outside the grip, or while hidden, a null cursor means this glyph does not take
                // the mouse.
                return set.Visible && Bounds.Contains(p) ? Cursors.SizeNWSE : null;
            }

            public override void Paint(PaintEventArgs pe)
            {
                if (!set.Visible)
                    return;
                pe.Graphics.FillRectangle(Brushes.Blue, Bounds);
                pe.Graphics.DrawRectangle(Pens.White, Bounds);
            }
        }

        /// <summary>Dragging the grip sets the region's lower right corner.</summary>
        private class GripBehavior : Behavior
        {
            private readonly MovableGlyphSet set;
            private bool dragging;

            public GripBehavior(MovableGlyphSet set)
            {
                this.set = set;
            }

            public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
            {
                if (button != MouseButtons.Left)
                    return false;
                // Only the left button starts a drag. The flag makes move and up events ignore
                // mouse traffic that did not begin on the grip.
                dragging = true;
                return true;
            }

            public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
            {
                if (!dragging)
                    return false;
                Rectangle r = set.RegionBounds;
                // The mouse becomes the region's lower right corner relative to the control's
                // adorner origin. With origin (10,20) and mouse (150,90) the request is 140x70,
                // which the setter then clamps to the control's size.
                set.MovableRegion = new Size(mouseLoc.X - r.X, mouseLoc.Y - r.Y);
                return true;
            }

            public override bool OnMouseUp(Glyph g, MouseButtons button)
            {
                if (!dragging)
                    return false;
                dragging = false;
                PlrView plrView = set.designer.PlrView;
                IView view = PlrSurface.GetViewFromControl(set.Control);
                // The region is stored from the control's Location, which is in its parent's
                // coordinates. It is stored only when the control maps to a view; otherwise the
                // drag changes the glyphs alone.
                if (view != null)
                    plrView.SetDynamicRegion(view, new Rectangle(set.Control.Location, set.MovableRegion));
                return true;
            }
        }
    }
}
