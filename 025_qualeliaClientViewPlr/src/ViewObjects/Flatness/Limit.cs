using System;

using qualelia.View.Utility;
using qualelia.Client.Data;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    /// <summary>
    /// Single limit of the view
    /// </summary>
    class Limit: IHighlightable
    {
        int index;
        DynValue dynValue;
        FlatnessView view;
        qualelia.Graph.LineItem curve;
        qualelia.Graph.PointPairList points;
        bool highlighted;

        /// <summary>
        /// Initializes a limit object.
        /// </summary>
        /// <param name="view">View to be references.</param>
        /// <param name="index">0 for lower limit, 1 for upper limit.</param>
        public Limit(FlatnessView view, int index)
        {
            this.view = view;
            this.index = index;

            dynValue = new DynValue();
            curve = new qualelia.Graph.LineItem(String.Empty);
            curve.Line.Width = 1;
            curve.IsVisible = false;
            curve.Line.IsSmooth = false;
            // The limit is a flat line across the display and is drawn without smoothing or
            // antialiasing.
            curve.Line.IsAntiAlias = false; // Canto 001944
            curve.Symbol.IsVisible = false;
            curve.Line.IsOptimizedDraw = false;
            points = new qualelia.Graph.PointPairList(2);
            // The two points are the left and right ends of the line; their positions are set in
            // ApplySettings.
            points.AddReference(new AlignedPointPair(Alignment.horizontal));
            points.AddReference(new AlignedPointPair(Alignment.horizontal));
            curve.Tag = this;
            curve.Points = points;
        }

        /// <summary>
        /// Frees allocated resources.
        /// </summary>
        public void Dispose()
        {
            // Default settings with 0.0 make the dynamic value let go of its channel reference
            // through the provider.
            dynValue.ApplyConfiguration(new DynValueSettings(0.0), view.provider, null);
        }

        /// <summary>
        /// Applies the settings to the internal object. Channel is only referend, but not released!
        /// </summary>
        /// <param name="s">Settings for the dynami value.</param>
        /// <remarks>Calls ApplySettings for vector, so references remain the same. It is done here to avoid unnecassary releases in view.</remarks>
        public void ApplySettings(qualelia.View.Utility.DynValueSettings s)
        {
            dynValue.ApplyConfiguration(s, view.provider, null);
            AlignedPointPair p1 = points[0] as AlignedPointPair;
            AlignedPointPair p2 = points[1] as AlignedPointPair;
            p1.Alignment = p2.Alignment = view.settings.general.alignment;
            // The line spans from the lowest to the highest base position, so it runs across all
            // rotors.
            p1.XAligned = view.settings.GetBaseMin();
            p2.XAligned = view.settings.GetBaseMax();

            if (s.IsDisabled())
            { // channel not set
                curve.IsVisible = false;
                // Without a channel the limit takes the start value of its index and stays hidden.
                Value = view.CalcLimitStartValue(index);
                curve.Color = view.settings.color.colorNoChannel;
            }
            else
            {
                Value = dynValue.CurrentValue;
                curve.Color = view.settings.color.entries[0].Nok;
                // The showLimits setting decides whether a configured limit is drawn at all.
                curve.IsVisible = view.settings.features.showLimits;
            }
            // The curve is added on every call; the caller must clear the graph's curve list first
            // or the line is drawn twice.
            view.gp.CurveList.Add(curve);
        }

        /// <summary>
        /// Updates the value using the given advance info
        /// </summary>
        /// <param name="advanceInfos">Time to update.</param>
        /// <returns>True iff value was changed.</returns>
        public bool UpdateValue(AdvanceInfo[] advanceInfos)
        {
            if (dynValue.UpdateValue(advanceInfos))
            {
                // Both end points get the same y so the line stays flat.
                foreach (qualelia.Graph.PointPair p in points)
                    (p as AlignedPointPair).YAligned = dynValue.CurrentValue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Is the limit visible.
        /// </summary>
        public bool Visible { get { return curve.IsVisible; } set { curve.IsVisible = value; } }
        /// <summary>
        /// The limit value.
        /// </summary>
        public double Value
        {
            get
            {
                return (points[0] as AlignedPointPair).YAligned;
            }
            set
            {
                (points[0] as AlignedPointPair).YAligned = value;
                (points[1] as AlignedPointPair).YAligned = value;
            }
        }
        /// <summary>
        /// Has the limit a channel attached?
        /// </summary>
        public bool HasChannel() { return !String.IsNullOrEmpty(dynValue.ChannelId); }

        /// <summary>
        /// Highlight the curve, if available.
        /// </summary>
        public bool Highlighted
        {
            get { return highlighted; }
            set
            {
                if (highlighted == value) return;
                highlighted = value;
                var lineItem = curve;
                if (value)
                {
                    lineItem.Line.Width = 3;
                    // A highlighted limit uses the foreground colour; the normal colour comes back
                    // when the highlight is removed.
                    lineItem.Line.Color = view.settings.color.colorFore;
                }
                else
                {
                    lineItem.Line.Width = 1;
                    // Active depends on the current value being a number, not on whether a channel
                    // is attached.
                    lineItem.Line.Color = Active ? view.settings.color.entries[0].Nok : view.settings.color.colorNoChannel;
                }
            }
        }

        /// <summary>
        /// Returns true, iff the limit is existent (its value is a number).
        /// </summary>
        public bool Active { get { return !Double.IsNaN(dynValue.CurrentValue); } }

        /// <summary>
        /// Returns true, if the channel is valid
        /// </summary>
        public bool Valid { get { return true; } }
        public string ChannelName { get { return view.idParser.GetDisplayName(dynValue.ChannelId); } }

        public void GetChannels(System.Collections.Generic.List<string> list)
        {
            if (!String.IsNullOrEmpty(dynValue.ChannelId))
                list.Add(dynValue.ChannelId);
        }

        /// <summary>
        /// Adds the curve to the given list.
        /// </summary>
        /// <param name="list">List to add.</param>
        public void AddCurve(qualelia.Graph.CurveList list)
        {
            list.Add(this.curve);
        }
    }
}
