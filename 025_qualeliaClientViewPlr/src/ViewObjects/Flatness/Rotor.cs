using System;
using System.Drawing;
using System.Collections.Generic;
using qualelia.View.Utility;
using qualelia.Client.Data;

namespace qualelia.Client.View.Plr.ViewObjects.Flatness
{
    /// <summary>
    /// Represents one rotor in the flatness view
    /// </summary>
    internal class Rotor : IHighlightable
    {
        private int index; // index for this rotor (two-dimensional)
        private FlatnessView view;

        // the points and curves for the point graph, are currently realized as a bar diagram
        private qualelia.Graph.CurveItem innerCurve, outerCurve;
        private qualelia.Graph.PointPairList innerList, outerList;

        // True, if the channel is a sub channel of a vector, false for a scalar channel
        private bool[] usingVector;

        // Channel for the data
        private IChannelInfo2[] channels;

        private double prevY; //!< Last Y value, kept for updating.
        private double prevLimMinY; //!< Last min limit value, kept for updating.
        private double prevLimMaxY; //!< Last max limit value, kept for updating.

        private double colorValue; //!< Value for the color. Is in the unit given by colorChannel.

        private bool highlighted; //!< true: is highlighted; false: normal display

        private double profileValue; //!< Value for the profile

        //! Initializes a rotor.
        public Rotor(FlatnessView view, int index)
        {
            this.view = view;
            this.index = index;

            // Note: We only have a scalar channel as data for the rotors. Also the channel for specifying the color.
            // Therefore using a scalar channel for everithing is fine.

            innerList = new qualelia.Graph.PointPairList(1);
            outerList = new qualelia.Graph.PointPairList(1);
            double yValue = view.CalcRotorStartValue();
            double xPos = view.settings.GetRotorCenter(index);
            Alignment align = view.settings.general.alignment;
            innerList.AddReference(new AlignedPointPair(align, xPos, yValue));
            outerList.AddReference(new AlignedPointPair(align, xPos, yValue));

            usingVector = new bool[3]; // Allocates entries with false
            channels = new IChannelInfo2[3];

            ApplySettings(false);

            innerCurve.Color = view.settings.color.colorNoChannel;
            outerCurve.Color = view.settings.color.colorNoChannel;
        }

        /// <summary>
        /// Frees allocated resources.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < channels.Length; ++i)
                SetChannel(null, false, i);
        }

        /// <summary>
        /// Applies settings from the object.
        /// </summary>
        /// <param name="addGp">True to add the points and curves to the graph in the view.</param>
        /// <remarks>In this case parameter view has to be set.</remarks>
        public void ApplySettings(bool addGp)
        {
            // In lines style the lists hold a second end point at the baseline; drop it first so
            // the switch below can add it again without growing the list to three.
            if (innerList.Count == 2) innerList.RemoveAt(1); // Remove end point
            if (outerList.Count == 2) outerList.RemoveAt(1);

            // Visibility is read from the old curves before they are replaced, so a rebuild keeps
            // what AdvanceValue last decided; on the first call there are no curves yet, so both
            // start visible.
            bool innerVisible = innerCurve == null || innerCurve.IsVisible;
            bool outerVisible = outerCurve == null || outerCurve.IsVisible;

            double yStart = view.CalcRotorStartValue();
            double xPos = view.settings.GetRotorCenter(index);
            Alignment align = view.settings.general.alignment;
            AlignedPointPair aPoint = innerList[0] as AlignedPointPair;
            AlignedPointPair bPoint = outerList[0] as AlignedPointPair;

            // Set yPos only if no channel is present
            if (HasNoChannel)
                aPoint.YAligned = bPoint.YAligned = yStart;

            // these are set in any case
            aPoint.XAligned = bPoint.XAligned = xPos;
            aPoint.Alignment = bPoint.Alignment = align;

            // New curve objects are created on every call, so the caller must take the old ones
            // out of the graph; with addGp false they are only reachable through AddCurves.
            switch (view.settings.general.style)
            {
            case Style.bars:
                qualelia.Graph.BarItem bar = new qualelia.Graph.BarItem(String.Empty);
                bar.Bar.Border.IsVisible = false;
                bar.Bar.Fill.Type = qualelia.Graph.FillType.Solid;
                bar.Bar.Width = (float)view.settings.rotor.entries[index].Width;
                innerCurve = bar;
                bar = new qualelia.Graph.BarItem(String.Empty);
                bar.Bar.Border.IsVisible = false;
                bar.Bar.Fill.Type = qualelia.Graph.FillType.Solid;
                bar.Bar.Width = (float)view.settings.rotor.entries[index].Width;
                outerCurve = bar;
                break;
            case Style.dots:
                qualelia.Graph.LineItem dot = new qualelia.Graph.LineItem(String.Empty);
                dot.Symbol.Type = qualelia.Graph.SymbolType.Circle;
                dot.Symbol.Size = (float)view.settings.general.dotSize;
                dot.Symbol.Fill.Type = qualelia.Graph.FillType.Solid;
                dot.Symbol.Border.IsVisible = false;
                dot.Line.IsVisible = false;
                innerCurve = dot;
                dot = new qualelia.Graph.LineItem(String.Empty);
                dot.Symbol.Type = qualelia.Graph.SymbolType.Circle;
                dot.Symbol.Size = (float)view.settings.general.dotSize;
                dot.Symbol.Fill.Type = qualelia.Graph.FillType.Solid;
                dot.Symbol.Border.IsVisible = false;
                dot.Line.IsVisible = false;
                outerCurve = dot;
                break;
            case Style.lines:
                // A line is drawn from the value point down to a second point at y = 0, giving one
                // segment per rotor.
                innerList.AddReference(new AlignedPointPair(align, xPos, 0.0));
                outerList.AddReference(new AlignedPointPair(align, xPos, 0.0));
                qualelia.Graph.LineItem line = new qualelia.Graph.LineItem(String.Empty);
                line.Symbol.IsVisible = false;
                innerCurve = line;
                line = new qualelia.Graph.LineItem(String.Empty);
                line.Symbol.IsVisible = false;
                outerCurve = line;
                break;
            }
            // Both curves share the point lists, so later writes to YAligned show up without
            // rebuilding the curves.
            innerCurve.Points = innerList;
            outerCurve.Points = outerList;

            if (addGp)
            {
                view.gp.CurveList.Add(innerCurve);
                view.gp.CurveList.Add(outerCurve);
            }

            // make curves visible again
            innerCurve.IsVisible = innerVisible;
            outerCurve.IsVisible = outerVisible;

            // Make this object accessible through the graph object
            innerCurve.Tag = this;
            outerCurve.Tag = this;

            // Runs after the curves are rebuilt, because the new curves start without the rotor
            // colours.
            UpdateColor();
        }

        /// <summary>
        /// X-Position of the reflection line, the vertial line in the middle of the display.
        /// </summary>
        public double BaseValue { get { return (innerList[0] as AlignedPointPair).XAligned; } }

        #region value functions
        /// <summary>
        /// Active value of the item, is the outer value, if visible, else the inner value.
        /// </summary>
        public double Value
        {
            get
            {
                // Only the inner curve is visible when the value lies inside the limits; otherwise
                // the outer curve carries the real value.
                if (!outerCurve.IsVisible)
                    return (innerList[0] as AlignedPointPair).YAligned;
                return (outerList[0] as AlignedPointPair).YAligned;
            }
        }

        /// <summary>
        /// Outer value, the value for the top bar
        /// </summary>
        public double OuterValue
        {
            get
            {
                return (outerList[0] as AlignedPointPair).YAligned;
            }
            set
            {
                (outerList[0] as AlignedPointPair).YAligned = value;
            }
        }

        /// <summary>
        /// Inner value, the value for the below bar
        /// </summary>
        public double InnerValue
        {
            get
            {
                return (innerList[0] as AlignedPointPair).YAligned;
            }
            set
            {
                (innerList[0] as AlignedPointPair).YAligned = value;
            }
        }

        /// <summary>
        /// Updates the value (adapting the points in outerList and innerList) with the given time.
        /// </summary>
        /// <param name="advanceInfos">The time</param>
        /// <returns>True, iff the values toke some change</returns>
        private bool AdvanceValue(AdvanceInfo[] advanceInfos)
        {
            bool changed = false;
            // Without a value channel both points follow the start value, so a changed start value
            // still shows up as a change.
            if (HasNoChannel)
            {
                // Canto M200-100004 no channel means value is equal to the start value
                double newY = view.CalcRotorStartValue();
                (innerList[0] as AlignedPointPair).YAligned = newY;
                (outerList[0] as AlignedPointPair).YAligned = newY;
                changed = prevY != newY;
                prevY = newY;
            }
            else if (channels[0].Data != null) // value channel was set
            {
                // Get the value
                double newY = channels[0].Data.GetDouble(advanceInfos[channels[0].ProviderId].AdvanceTime);
                // Get the limits
                double minY = view.limits[0].Active && !double.IsNaN(view.limits[0].Value) ? view.limits[0].Value : double.MinValue;
                double maxY = view.limits[1].Active && !double.IsNaN(view.limits[1].Value) ? view.limits[1].Value : double.MaxValue;

                // NaN never equals NaN, so without the extra test a value that stays NaN would
                // redraw on every tick; a limit change also forces a redraw.
                if (prevY != newY && !(double.IsNaN(prevY) && double.IsNaN(newY)) || prevLimMaxY != maxY || prevLimMinY != minY)
                {
                    // Hiding the curves ensures that not two lines will displayed at once. Canto 002191
                    innerCurve.IsVisible = false;
                    outerCurve.IsVisible = false;

                    // Calculate the y position of the point
                    if (!double.IsNaN(newY))
                    {
                        // Canto New B308 Requirement
                        if (newY >= minY && newY <= maxY)
                        { // is the value in the limits?
                            innerCurve.IsVisible = true;
                            (innerList[0] as AlignedPointPair).YAligned = newY;
                        }
                        else if (newY >= 0.0 && maxY > 0.0 && maxY < newY || newY <= 0.0 && minY < 0.0 && minY > newY)
                        { // negative values or in the limit area
                            // The inner value is not visible in dots mode
                            innerCurve.IsVisible = view.settings.general.style != Style.dots;
                            outerCurve.IsVisible = true;
                            (outerList[0] as AlignedPointPair).YAligned = newY;
                            if (newY > maxY)
                                (innerList[0] as AlignedPointPair).YAligned = maxY;
                            else
                                (innerList[0] as AlignedPointPair).YAligned = minY;
                        }
                        else
                        { // all else
                            outerCurve.IsVisible = true;
                            (outerList[0] as AlignedPointPair).YAligned = newY;
                        }
                    }
                    // The previous values are kept only when something changed, so an unchanged
                    // tick does no work.
                    prevY = newY;
                    prevLimMinY = minY;
                    prevLimMaxY = maxY;
                    changed = true;
                }
            }
            return changed;
        }
        #endregion

        #region color functions
        /// <summary>
        /// Value, used for coloring
        /// </summary>
        public double ColorValue { get { return colorValue; } }

        /// <summary>
        /// Advances the color
        /// </summary>
        /// <param name="advanceInfos">Time</param>
        /// <returns>True, iff the color was changed</returns>
        private bool AdvanceColor(AdvanceInfo[] advanceInfos)
        {
            double oldValue = colorValue;
            // Without a colour channel colorValue keeps its last value and no colour update
            // follows.
            if (channels[1]?.Data != null)
                colorValue = channels[1].Data.GetDouble(advanceInfos[channels[1].ProviderId].AdvanceTime);
            if (oldValue == colorValue) return false;
            UpdateColor();
            return true;
        }

        /// <summary>
        /// Updates the color of the bars.
        /// </summary>
        /// <remarks>High/Low coloring also implemented in SetColor, if newly implemented, do also there</remarks>
        public void UpdateColor()
        {
            innerCurve.Color = view.GetColor(this, true);
            outerCurve.Color = view.GetColor(this, false);
        }

        /// <summary>
        /// Sets the color for this rotor and the individual sensors. 
        /// </summary>
        /// <param name="inner">color of the lower value.</param>
        /// <param name="outer">color of the upper value.</param>
        /// <returns>True iff the color has changed.</returns>
        public bool SetColor(Color inner, Color outer)
        {
            // Both colours are always written; the result only tells the caller whether a redraw
            // is needed.
            bool res = outerCurve.Color != outer || innerCurve.Color != inner;
            innerCurve.Color = inner;
            outerCurve.Color = outer;
            return res;
        }

        /// <summary>
        /// Highlights the rotor. Lines are drawn thicker and the color is updated.
        /// </summary>
        public bool Highlighted
        {
            get { return highlighted; }
            set
            {
                if (highlighted == value) return;
                highlighted = value;
                // Only lines and dots styles use LineItem; bars keep their width and only the
                // colour changes.
                qualelia.Graph.LineItem lineItem = innerCurve as qualelia.Graph.LineItem;
                if (lineItem != null)
                {
                    lineItem.Line.Width = highlighted ? 3 : 1;
                    lineItem = outerCurve as qualelia.Graph.LineItem;
                    lineItem.Line.Width = highlighted ? 3 : 1;
                }
                UpdateColor();
            }
        }
        #endregion

        #region color profile functions
        /// <summary>
        /// Value for the profile, in given unit
        /// </summary>
        public double ProfileValue { get { return profileValue; } }

        /// <summary>
        /// Updates the profile value.
        /// </summary>
        /// <param name="advanceInfos">Time</param>
        /// <returns>True, if profile value was changed.</returns>
        public bool AdvanceProfile(AdvanceInfo[] advanceInfos)
        {
            double oldValue = profileValue;
            if (channels[2]?.Data != null)
                profileValue = channels[2].Data.GetDouble(advanceInfos[channels[2].ProviderId].AdvanceTime);
            else
                profileValue = 0.0; // known values are in [-1,1]
            return oldValue != profileValue;
        }
        #endregion

        /// <summary>
        /// Advances the time for the channels.
        /// </summary>
        /// <param name="advanceInfos">The time. Used and final when changed.</param>
        /// <returns>True, iff the color or the value changed.</returns>
        public bool AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            bool res = AdvanceValue(advanceInfos);
            // The colour is advanced even when the value changed, so both channels stay on the
            // same time.
            res |= AdvanceColor(advanceInfos);
            return res;
        }

        #region channel functions
        private void RemoveChannel(int i)
        {
            if (channels[i] == null) return;
            // This set might be called from the vector set, which in turn handles this already.
            if (!usingVector[i])
                view.provider.RemoveReferences(new string[] { channels[i].Id });
            
            channels[i] = null;
        }

        /// <summary>
        /// Directly sets the channel for this rotor without releasing the old one and 
        /// </summary>
        /// <param name="channel">New channel</param>
        /// <param name="subVector">True: A channel of a channel vector. Thus it does not need to be released.</param>
        /// <param name="i">0: Value; 1: Color; 2: Profile</param>
        private void InternalSetChannel(IChannelInfo2 channel, bool subVector, int i)
        {
            channels[i] = channel;
            usingVector[i] = subVector;
            // Clearing the value channel puts both bars back to the start value so no old reading
            // stays on screen.
            if (i == 0 && channel == null)
            { // reset value, if we do not have a value
                OuterValue = view.CalcRotorStartValue();
                InnerValue = view.CalcRotorStartValue();
            }
        }

        /// <summary>
        /// Sets a channel for the rotor and releases the old one. 
        /// </summary>
        /// <param name="channel">Channel to add, must be provided.</param>
        /// <param name="subVector">True, if the subchannels of an existing vector are used. No own references are hold.</param>
        /// <param name="index">Channel identifier: 0 for value, 1 for color, and 2 for profile</param>
        public void SetChannel(IChannelInfo2 channel, bool subVector, int index)
        {
            RemoveChannel(index);
            InternalSetChannel(channel, subVector, index);
        }

        /// <summary>
        /// Checks if this rotor has no channel attached.
        /// </summary>
        public bool HasNoChannel { get { return channels[0] == null; } }

        /// <summary>
        /// Returns true, iff the rotor has color channel
        /// </summary>
        public bool HasColorChannel { get { return channels[1] != null; } }

        /// <summary>
        /// Returns true, iff the rotor has a profile channel.
        /// </summary>
        public bool HasProfileChannel { get { return channels[2] != null; } }

        /// <summary>
        /// True, iff the channel for the value is valid. Is also true, if there are no channels connected
        /// </summary>
        public bool Valid { get { return channels[0] == null || channels[0].Valid; } }
        
        /// <summary>
        /// True iff the channel for the profile is valid. Also true, if no channel exists at all.
        /// </summary>
        public bool ValidProfile { get { return channels[2] == null || channels[2].Valid; } }

        public string ChannelName { get { return channels[0] != null ? view.idParser.GetDisplayName(channels[0].Id) : string.Empty; } }

        /// <summary>
        /// Updates the given list with all referenced channels. Channels are added with AddDependSensor, if OK is pressed.
        /// </summary>
        /// <param name="list">List with channel identifiers that will be updated.</param>
        public void GetChannels(List<string> list)
        {
            // Vector subchannels are left out, because the vector reports its own id.
            for (int i = 0; i < 3; ++i)
                if (channels[i] != null && !usingVector[i])
                    list.Add(channels[i].Id);
        }
        #endregion

        /// <summary>
        /// Adds the curves for the rotor to the last.
        /// </summary>
        /// <param name="list">List to add the curves.</param>
        public void AddCurves(qualelia.Graph.CurveList list)
        {
            list.Add(this.innerCurve);
            list.Add(this.outerCurve);
        }

        /// <summary>
        /// Makes the curves visible, in order that all rotors are visible. 
        /// Usefull in combination with unit for NOC channel, where all rotors should be visible.
        /// </summary>
        /// <remarks>Only the inner curve is made visible.</remarks>
        public void MakeVisible()
        {
            if (innerCurve.IsVisible) return; // do nothing already visible
            // The flag is cleared by the next ResetVisibility call, so the inner curve is hidden
            // only once.
            resetVisibility = true; // visibility must be reset later.
            innerCurve.IsVisible = true; 
        }

        private bool resetVisibility; //!< True iff the visibility was reset and must be reset again.

        /// <summary>
        /// Resets the visibility to false, if needed.
        /// </summary>
        public void ResetVisibility()
        {
            // Hides the inner curve even if AdvanceValue showed it again in the meantime.
            if (resetVisibility)
                innerCurve.IsVisible = false;
            resetVisibility = false;
        }
    }
}
