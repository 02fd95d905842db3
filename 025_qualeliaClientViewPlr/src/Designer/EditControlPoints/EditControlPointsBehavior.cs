/*
 * Designer behavior that lets the user drag, add and delete control points of the given views.
 * When built, it pushes itself onto the behavior service. It keeps one ViewGlyphs per view and one
 * adorner holding all their glyphs, and rebuilds both when the view list is replaced or a view's
 * point count changes. Mouse events are offered to each ViewGlyphs in order, and the first one
 * that handles an event ends the loop. Stop pops the behavior and removes the adorner, while
 * Dispose only replaces the views with an empty list.
 */
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

namespace qualelia.Client.View.Plr.Designer.EditControlPoints
{
    public class EditControlPointsBehavior : Behavior, IDisposable
    {
        private readonly BehaviorService behaviorService;

        private Adorner adorner;
        /// <summary>
        /// Parallel to views: one entry per view, in the same order.
        /// </summary>
        private List<ViewGlyphs> viewGlyphsList = [];
        private List<IView> views;

        public EditControlPointsBehavior(BehaviorService behaviorService, List<IView> views)
            : base(true, behaviorService)
        {
            this.behaviorService = behaviorService;
            Views = views;
            behaviorService.PushBehavior(this);
        }

        public void Dispose()
        {
            Views = [];
        }

        public IList<IView> Views
        {
            // Callers get a read-only wrapper, so the list changes only by assigning a new one,
            // and every assignment triggers a full rebuild.
            get => views.AsReadOnly();
            set
            {
                // views is null only during construction, so the first assignment has no handlers
                // to detach.
                if (views != null)
                {
                    //Unregister events from old views
                    foreach (IView view in views)
                    {
                        if (view is IHasControlPoints hasControlPointsView)
                        {
                            hasControlPointsView.ControlPointsChanged -= ViewControlPointsChanged;
                        }
                    }
                }

                // Copies the given sequence, so later changes to the caller's list do not reach
                // this behavior.
                views = new List<IView>(value);

                CreateAdornerAndGlyphs();

                //Register events of new views
                foreach (IView view in views)
                {
                    if (view is IHasControlPoints hasControlPointsView)
                    {
                        hasControlPointsView.ControlPointsChanged += ViewControlPointsChanged;
                    }
                }
            }
        }
        private void ViewControlPointsChanged(object sender, EventArgs e)
        {
            Update();
        }
        // Delete the adorner and all glyphs and make a new adorner + glyphs
        private void CreateAdornerAndGlyphs()
        {
            foreach (ViewGlyphs viewGlyphs in viewGlyphsList)
            {
                viewGlyphs.Dispose();
            }

            // ViewGlyphs casts each view to IHasControlPoints while building glyphs, so every view
            // passed in must implement it or the cast throws.
            viewGlyphsList = [.. views.Select(view => new ViewGlyphs(view))];

            // The old adorner leaves the service before a new one is created, so at most one
            // adorner from this behavior is shown at a time.
            if (adorner != null && behaviorService.Adorners.Contains(adorner))
            {
                behaviorService.Adorners.Remove(adorner);
            }
            adorner = new Adorner();

            foreach (ViewGlyphs viewGlyphs in viewGlyphsList)
            {
                foreach (ControlPointGlyph glyph in viewGlyphs.Glyphs)
                {
                    adorner.Glyphs.Add(glyph);
                }
            }

            behaviorService.Adorners.Add(adorner);
        }

        /// <summary>
        /// Runs when a view reports changed points and after a double click that edits points. If
        /// any view's point count differs from its glyph count, everything is rebuilt first. Each
        /// glyph then moves to its point's current location, and the adorner is repainted.
        /// </summary>
        public void Update()
        {
            // Check if the views don't match the glyphViewsList anymore
            // This means someone pressed undo/redo
            if (viewGlyphsList.Any((viewGlyphs) => viewGlyphs.IsNumControlPointsUpdated()))
            {
                CreateAdornerAndGlyphs();
            }

            // Update the glyphs, no need to make new ones
            foreach (ViewGlyphs viewGlyphs in viewGlyphsList)
            {
                viewGlyphs.Update();
            }

            //Update the adorner with new glyphs
            adorner.Invalidate();
        }

        #region Mouse Events
        public override bool OnMouseDown(Glyph glyph, MouseButtons button, Point mouseLoc)
        {
            foreach (ViewGlyphs viewGlyphs in viewGlyphsList)
            {
                // The first ViewGlyphs that takes the press ends the search. The base handler runs
                // only when none of them takes it.
                if (viewGlyphs.OnMouseDown(glyph, button, mouseLoc))
                {
                    return false;
                }
            }

            return base.OnMouseDown(glyph, button, mouseLoc);
        }

        public override bool OnMouseMove(Glyph glyph, MouseButtons button, Point mouseLoc)
        {
            // Drags are tracked only while the left button is held. The adorner is repainted so
            // the moved glyph shows at its new spot.
            if (button == MouseButtons.Left)
            {
                foreach (ViewGlyphs viewGlyphs in viewGlyphsList)
                {
                    if (viewGlyphs.OnMouseMove(glyph, button, mouseLoc))
                    {
                        adorner.Invalidate();

                        return false;
                    }
                }
            }

            return base.OnMouseMove(glyph, button, mouseLoc);
        }

        public override bool OnMouseUp(Glyph glyph, MouseButtons button)
        {
            foreach (ViewGlyphs viewGlyphs in viewGlyphsList)
            {
                if (viewGlyphs.OnMouseUp(glyph, button))
                {
                    return false;
                }
            }

            return base.OnMouseUp(glyph, button);
        }

        public override bool OnMouseDoubleClick(Glyph glyph, MouseButtons button, Point mouseLoc)
        {
            foreach (ViewGlyphs viewGlyphs in viewGlyphsList)
            {
                // A double click that added or removed a point changes the point count, so Update
                // rebuilds every glyph rather than just moving them.
                if (viewGlyphs.OnMouseDoubleClick(glyph, button))
                {
                    Update();
                    return true;
                }
            }

            return base.OnMouseDoubleClick(glyph, button, mouseLoc);
        }
        #endregion Mouse Events

        /// <summary>
        /// Pops only when this behavior is on top. Clearing the views detaches all handlers and
        /// installs an empty adorner, which is then disabled and removed.
        /// </summary>
        public void Stop()
        {
            if (behaviorService.CurrentBehavior == this)
            {
                behaviorService.PopBehavior(this);
            }

            Views = [];

            adorner.Enabled = false;

            if (behaviorService.Adorners.Contains(adorner))
            {
                behaviorService.Adorners.Remove(adorner);
            }
        }
    }
}
