/*
 * Wraps a contained view with runtime dynamics: it moves the main control along X and Y from
 * channel values, and shows or enables it from signal or user conditions. The settings round-trip
 * through a DynamicSettings XML element. SaveDynamicsToXml and GetDynamicSettings write it, and
 * SetDynamicSettings and LoadDynamicsFromXml read it. After the settings change,
 * ApplyDynamicSettings binds the channels through the host's data provider and sets the starting
 * visibility and enable state; RemoveReferences releases those bindings. On each update,
 * AdvanceTime, UpdateVisibility, UpdateEnabled and Move read the AdvanceInfo array.
 * ApplyDynamicSettings, UpdateVisibility and UpdateEnabled also recurse into contained
 * PlrViewInstance views.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Linq;

using qualelia.Client.Data;
using qualelia.Client.View.Plr.QPanelSettings;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr
{
    /// <summary>
    /// Instance of a <see cref="ContainedView"/> associated with a <see cref="IViewHost3"/>.
    /// </summary>
    public class PlrViewInstance : ContainedView
    {
        /// <summary>
        /// Countdown of calls left before AdvanceTime next advances the view; Init starts it at 0,
        /// so the first call advances at once.
        /// </summary>
        public int SubTakt;
        public long subTicks;

        private MoveChannel channelX;
        private MoveChannel channelY;
        private Rectangle dynamicRegion;
        private bool bInvertX;
        private bool bInvertY;

        private readonly IViewHost3 viewHost3;
        private readonly IUserInfoProvider userInfoProvider;

        #region Constructors

        /// <summary>
        /// Creates a <see cref="PlrViewInstance"/> from <see cref="IView"/>.
        /// </summary>
        /// <param name="viewHost3"><see cref="IViewHost3"/> corresponding to the associated <see cref="PlrViewInstance"/>.</param>
        /// <param name="view"><see cref="ContainedView"/> instance to associate with <see cref="IViewHost3"/>.</param>
        /// <remarks>
        /// Creates a new <see cref="Guid"/> for the instance too.
        /// </remarks>
        public PlrViewInstance(IViewHost3 viewHost3, IView view) : this(viewHost3, view, Guid.NewGuid())
        {
        }


        /// <summary>
        /// Each evaluator holds the channel bound for its condition and the static result from
        /// ApplyDynamicSettings; GetDynamicVisible and GetDynamicEnable read them.
        /// </summary>
        private readonly SignalOrUserConditionEvaluator visibleConditionEvaluator = new SignalOrUserConditionEvaluator();
        private readonly SignalOrUserConditionEvaluator enableConditionEvaluator = new SignalOrUserConditionEvaluator();

        /// <summary>
        /// Creates a <see cref="PlrViewInstance"/> from <see cref="IView"/>.
        /// </summary>
        /// <param name="viewHost3"><see cref="IViewHost3"/> corresponding to the associated <see cref="PlrViewInstance"/>.</param>
        /// <param name="view"><see cref="ContainedView"/> instance to associate with <see cref="IViewHost3"/>.</param>
        /// <param name="guid"><see cref="Guid"/> of the associated <see cref="PlrViewInstance"/>.</param>
        public PlrViewInstance(IViewHost3 viewHost3, IView view, Guid guid) : base(view, guid)
        {
            this.viewHost3 = viewHost3;
            // The user info provider is passed to each condition's Evaluate in
            // ApplyDynamicSettings.
            userInfoProvider = viewHost3.GetService<IUserInfoProvider>();

            Init(view);
        }

        public PlrViewInstance(IViewHost3 viewHost3, IView view, Guid guid,
                               string dynamicSettings)
            : base(view, guid)
        {
            this.viewHost3 = viewHost3;
            userInfoProvider = viewHost3.GetService<IUserInfoProvider>();
            // Init must run before the settings load, because loading writes into the move
            // channels and the condition objects that Init creates.
            Init(view);

            // A null settings string keeps the defaults from Init.
            if (dynamicSettings != null)
            {
                SetDynamicSettings(dynamicSettings);
            }
        }

        private void Init(IView view)
        {
            SubTakt = 0;
            channelX = new MoveChannel();
            channelY = new MoveChannel();
            // The region starts as the control's current bounds, so Move keeps the control in
            // place until a larger region is loaded.
            dynamicRegion = new Rectangle(view.MainControl.Location, view.MainControl.Size);

            VisibleCondition = new SignalOrUserCondition();
            EnableCondition = new SignalOrUserCondition();
        }
        #endregion


        #region Accessor properties

        /// <summary>
        /// Gets/Sets X channel for elements movement.
        /// </summary>
        public MoveChannel ChannelX
        {
            get { return channelX; }
            set { channelX = value; }
        }
        /// <summary>
        /// Gets/Sets Y channel for elements movement.
        /// </summary>
        public MoveChannel ChannelY
        {
            get { return channelY; }
            set { channelY = value; }
        }
        /// <summary>
        /// Gets/Sets control boundaries use for dynamic controls during design time.
        /// </summary>
        public Rectangle DynamicRegion
        {
            get { return dynamicRegion; }
            set { dynamicRegion = value; }
        }
        /// <summary>
        /// Gets/Sets X axis position inverting.
        /// </summary>
        public bool InvertX
        {
            get { return bInvertX; }
            set { bInvertX = value; }
        }
        /// <summary>
        /// Gets/Sets Y axis position inverting.
        /// </summary>
        public bool InvertY
        {
            get { return bInvertY; }
            set { bInvertY = value; }
        }
        /// <summary>
        /// Determines whether the associated view is allowed to move dynamically.
        /// </summary>
        public bool UseDynamicMove
        {
            get
            {
                // A view without a main control has nothing to position.
                if (view.MainControl == null)
                {
                    return false;
                }
                // Views placed inside a group control are not moved on their own.
                if (view.MainControl.Parent is ViewObjects.Group.GroupControl)
                {
                    return false;
                }
                return true;
            }
        }

        public SignalOrUserCondition VisibleCondition { get; set; }

        public SignalOrUserCondition EnableCondition { get; set; }

        public bool NeedToEvaluateVisibleDynamicValue => visibleConditionEvaluator.NeedToEvaluateDynamicValue;

        public bool NeedToEvaluateEnableDynamicValue => enableConditionEvaluator.NeedToEvaluateDynamicValue;

        public bool HasDynamicMove
        {
            get
            {
                // True once either axis has a bound channel; ApplyDynamicSettings binds them only
                // when UseDynamicMove holds.
                return ChannelX?.Channel != null || ChannelY?.Channel != null;
            }
        }

        #endregion

        public void ApplyDynamicSettings(bool bUpdateReferences, bool isInDesignerMode, bool surfaceAllowVisible)
        {
            // At runtime the control is visible only when both the default value and the evaluated
            // condition are true; view.Hidden mirrors the result.
            if (!isInDesignerMode)
            {
                visibleConditionEvaluator.StaticValue = VisibleCondition.Evaluate(userInfoProvider, surfaceAllowVisible);
                view.MainControl.Visible = VisibleCondition.DefaultValue && visibleConditionEvaluator.StaticValue;
                view.Hidden = !view.MainControl.Visible;

                enableConditionEvaluator.StaticValue = EnableCondition.Evaluate(userInfoProvider, surfaceAllowVisible);
                SetViewEnabled( EnableCondition.DefaultValue && enableConditionEvaluator.StaticValue);
            }
            else
            {
                // In the designer the view is always shown and enabled, whatever its conditions
                // say.
                view.MainControl.Visible = true;
                view.Hidden = false;
                SetViewEnabled(true);
            }
            // Every binding is released first, so a changed channel ID or a turned-off condition
            // leaves no stale reference.
            if (bUpdateReferences)
            {
                RemoveReference(ChannelX);
                RemoveReference(ChannelY);
                RemoveReference(visibleConditionEvaluator);
                RemoveReference(enableConditionEvaluator);

                if (UseDynamicMove)
                {
                    AddReference(ChannelX);
                    AddReference(ChannelY);
                }

                // Evaluators are bound only when the condition includes the Signal flag. The
                // channel ID is copied in first because AddReference binds by that ID.
                if ((VisibleCondition.Condition & PropertyCondition.Signal) == PropertyCondition.Signal)
                {
                    visibleConditionEvaluator.ChannelId = VisibleCondition.ChannelId;
                    AddReference(visibleConditionEvaluator);
                }
                if ((EnableCondition.Condition & PropertyCondition.Signal) == PropertyCondition.Signal)
                {
                    enableConditionEvaluator.ChannelId = EnableCondition.ChannelId;
                    AddReference(enableConditionEvaluator);
                }

                var provider = viewHost3.GetService(typeof(IDataProvider2)) as IDataProvider2;

                // The min and max sources are detached from the provider on every refresh and
                // reattached only for movable views.
                ChannelX.ChannelMin.Remove(provider);
                ChannelX.ChannelMax.Remove(provider);
                ChannelY.ChannelMin.Remove(provider);
                ChannelY.ChannelMax.Remove(provider);


                if (this.UseDynamicMove)
                {
                    ChannelX.ChannelMin.ApplyConfiguration(ChannelX.ChannelMinSettings, provider);
                    ChannelX.ChannelMax.ApplyConfiguration(ChannelX.ChannelMaxSettings, provider);
                    ChannelY.ChannelMin.ApplyConfiguration(ChannelY.ChannelMinSettings, provider);
                    ChannelY.ChannelMax.ApplyConfiguration(ChannelY.ChannelMaxSettings, provider);
                }
            }
            // Every sub view from GetAllSubViews that is itself a PlrViewInstance gets the same
            // flags.
            if (view is IViewContainer container)
                foreach (var innerView in ContainedView.GetAllSubViews(null, true, container))
                    if (innerView is PlrViewInstance viewInstance)
                        viewInstance.ApplyDynamicSettings(bUpdateReferences, isInDesignerMode, surfaceAllowVisible);
        }

        public string GetDynamicSettings()
        {
            var stringWriter = new System.Text.StringBuilder();
            var xmlWriter = new XmlTextWriter(new System.IO.StringWriter(stringWriter));
            SaveDynamicsToXml(xmlWriter);
            // Flush pushes buffered output into the StringBuilder before it is read.
            xmlWriter.Flush();
            return stringWriter.ToString();
        }

        /// <summary>
        /// Applies specified XML settings for the dynamics of this object.
        /// </summary>
        /// <param name="xmlSettings">XML string with dynamic settings to be applied.</param>
        public void SetDynamicSettings(string xmlSettings)
        {
            if (string.IsNullOrEmpty(xmlSettings))
            {
                return;
            }
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                // If parsing fails, the error is swallowed and the document stays empty. The
                // DynamicSettings lookup then yields null, and LoadDynamicsFromXml returns without
                // changing anything.
                xmlDoc.LoadXml(xmlSettings);
            }
            catch (Exception)
            {
            }
            LoadDynamicsFromXml(xmlDoc["DynamicSettings"]);
        }

        /// <summary>
        /// Saves the dynamics settings into the specified XML writer.
        /// </summary>
        /// <param name="xmlOut"><see cref="XmlTextWriter"/> to save dynamics settings.</param>
        public void SaveDynamicsToXml(XmlTextWriter xmlOut)
        {
            // The layout is DynamicSettings, holding DynamicPosition (RegionSize, X, Y, InvertX,
            // InvertY), DynamicVisible and DynamicEnable; LoadDynamicsFromXml reads the same
            // names.
            xmlOut.WriteStartElement("DynamicSettings");

            xmlOut.WriteStartElement("DynamicPosition");

            // Only the region's size is stored; on load, its location is taken from the control's
            // current location.
            XmlHelper.AddElement(xmlOut, "RegionSize", dynamicRegion.Size);

            xmlOut.WriteStartElement("X");
            channelX.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("Y");
            channelY.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();

            XmlHelper.AddElement(xmlOut, "InvertX", bInvertX);
            XmlHelper.AddElement(xmlOut, "InvertY", bInvertY);

            xmlOut.WriteEndElement();

            xmlOut.WriteStartElement("DynamicVisible");
            this.VisibleCondition.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
            xmlOut.WriteStartElement("DynamicEnable");
            this.EnableCondition.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();



            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Loads dynamics settings from the specified XML node.
        /// </summary>
        /// <param name="xmlIn"><see cref="XmlNode"/> corresponding to the dynamics settings.</param>
        public void LoadDynamicsFromXml(XmlNode xmlIn)
        {
            if (xmlIn == null)
            {
                return;
            }
            XmlElement framesNode = xmlIn["DynamicPosition"];
            // The region is rebuilt even when DynamicPosition is missing; Size.Empty is the
            // default passed for the size.
            dynamicRegion = new Rectangle(view.MainControl.Location, XmlHelper.LoadElementSize(framesNode, "RegionSize", Size.Empty));
            if (framesNode != null)
            {
                channelX.LoadFromXml(framesNode["X"]);
                channelY.LoadFromXml(framesNode["Y"]);

                // A missing invert element keeps the current flag value.
                this.bInvertX = XmlHelper.LoadElementBool(framesNode, "InvertX", bInvertX);
                this.bInvertY = XmlHelper.LoadElementBool(framesNode, "InvertY", bInvertY);
            }

            VisibleCondition.LoadFromXml(xmlIn["DynamicVisible"]);
            EnableCondition.LoadFromXml(xmlIn["DynamicEnable"]);
        }

        public void EnsureAdornerIntegrity()
        {
            // The region only grows, never shrinks. Keeping it at least as large as the control
            // makes the free space that Move scales into zero or more.
            dynamicRegion.Width = Math.Max(view.MainControl.Width, dynamicRegion.Width);
            dynamicRegion.Height = Math.Max(view.MainControl.Height, dynamicRegion.Height);
        }



        private void AddReference(IDynamicObjectChannel channel)
        {
            // A binding that already points at the configured ID is kept as it is.
            if (channel.Channel != null && channel.Channel.Id == channel.ChannelId)
                return;

            if (channel.Channel != null)
                RemoveReference(channel);

            // With no ID set, the channel stays unbound after its old binding is released.
            if (String.IsNullOrEmpty(channel.ChannelId))
                return;

            var provider = viewHost3.GetService(typeof(IDataProvider2)) as IDataProvider2;
            if (provider == null)
                return;

            // Only the first returned channel is bound; if none come back, Channel stays null.
            provider.AddReferencesEx(new string[] { channel.ChannelId }, out var channels);

            if (channels != null && channels.Length > 0)
                channel.Channel = channels[0];
        }

        private void RemoveReference(IDynamicObjectChannel channel)
        {
            if (channel.Channel == null)
                return;

            // The release goes through viewHost3.DataProvider, and Channel is cleared so a second
            // call does nothing.
            viewHost3.DataProvider.RemoveReferences(new string[] { channel.Channel.Id });
            channel.Channel = null;
        }

        public void RemoveReferences()
        {
            RemoveReference(this.ChannelX);
            RemoveReference(this.channelY);
            RemoveReference(this.enableConditionEvaluator);
            RemoveReference(this.visibleConditionEvaluator);
        }

        public void GetChannels(List<string> channels)
        {
            // IDs are appended in order: the view's own, then the X and Y channels, then the bound
            // evaluators; duplicates are not removed.
            base.View.GetChannels(channels);

            ChannelX.GetChannels(channels);
            ChannelY.GetChannels(channels);
            if (visibleConditionEvaluator.Channel != null)
                channels.Add(visibleConditionEvaluator.Channel.Id);
            if (this.enableConditionEvaluator.Channel != null)
                channels.Add(this.enableConditionEvaluator.Channel.Id);
        }

        public bool GetDynamicVisible(AdvanceInfo[] advanceInfos)
        {           
            var result = visibleConditionEvaluator.GetValueAt(advanceInfos);

            // Unknown falls back to the condition's default value; any other result is visible
            // only when it is True.
            if (result == SignalResult.Unknown)
                return VisibleCondition.DefaultValue;

            return result == SignalResult.True;
        }

        public bool GetDynamicEnable(AdvanceInfo[] advanceInfos)
        {
            var result = enableConditionEvaluator.GetValueAt(advanceInfos);

            if (result == SignalResult.Unknown)
                return this.EnableCondition.DefaultValue;

            return result == SignalResult.True;
        }

        public void AdvanceTime(AdvanceInfo[] advanceInfos, TimeSpan updateTime)
        {
            // Example: if the view's UpdateTime is 100 ms and updateTime is 20 ms, SubTakt resets
            // to 5, so the view advances on every fifth call. If the view's update time is shorter
            // than updateTime, the integer division gives 0 and the view advances on every call.
            SubTakt--;

            if (SubTakt <= 0)
            {
                if (view is IMultiSourceView multiSourceView)
                    multiSourceView.AdvanceTime(advanceInfos);
                else
                {
                    // A view that does not take several sources advances with the first source's
                    // time and resync flag only.
                    var advanceInfo = advanceInfos[0];
                    view.AdvanceTime(advanceInfos[0].AdvanceTime, advanceInfo.Resynchronize);
                }

                SubTakt = (int)(view.UpdateTime.Ticks / updateTime.Ticks);
            }
        }

        public void UpdateEnabled(AdvanceInfo[] advanceInfos)
        {
            // The enable state is recomputed only for signal conditions that still need
            // evaluation, and SetViewEnabled is called only when the value changes.
            if(EnableCondition.SignalCondition && NeedToEvaluateEnableDynamicValue)
            {
                var enable = GetDynamicEnable(advanceInfos);
                if (enable != GetViewEnabled())
                    SetViewEnabled(enable);
            }

            if (!(view is IViewContainer container))
                return;

            // Only direct contained views are visited here; each one recurses into its own
            // children.
            foreach (var control in container.GetContainedViews(null).OfType<PlrViewInstance>())
            {
                control.UpdateEnabled(advanceInfos);
            }
        }

        public void UpdateVisibility(AdvanceInfo[] advanceInfos)
        {
            // Visibility is recomputed only for signal conditions that still need evaluation;
            // Hidden is kept equal to the inverse of Visible.
            if (VisibleCondition.SignalCondition && NeedToEvaluateVisibleDynamicValue)
            {
                view.MainControl.Visible = GetDynamicVisible(advanceInfos);
                view.Hidden = !view.MainControl.Visible;
            }

            if (!(view is IViewContainer container))
                return;

            foreach (var control in container.GetContainedViews(null).OfType<PlrViewInstance>())
            {
                control.UpdateVisibility(advanceInfos);
            }
        }

        /// <summary>
        /// Moves the associated view according to the dynamic configuration.
        /// </summary>
        /// <param name="advanceInfos">Array of <see cref="AdvanceInfo"/> with information about all the source providers.</param>
        public void Move(AdvanceInfo[] advanceInfos)
        {
            if (!UseDynamicMove)
            {
                return;
            }
            // With neither axis bound, the control is not moved.
            if (ChannelX.Channel == null && ChannelY.Channel == null)
            {
                return;
            }            

            ChannelX.ChannelMin.UpdateValue(advanceInfos);
            ChannelX.ChannelMax.UpdateValue(advanceInfos);
            ChannelY.ChannelMin.UpdateValue(advanceInfos);
            ChannelY.ChannelMax.UpdateValue(advanceInfos);

            // The position starts at the region's top-left corner, so an axis with no valid data
            // or a near-zero range puts the control at the region's edge on that axis.
            int x = DynamicRegion.Location.X;
            int y = DynamicRegion.Location.Y;             
            
            try
            {
                if (ChannelX.Channel != null && ChannelX.Channel.Valid && ChannelX.Channel.Data != null)
                {
                    // Ranges of 0.000001 or less are skipped, which also avoids dividing by zero.
                    if (ChannelX.ChannelMax.CurrentValue - ChannelX.ChannelMin.CurrentValue > 0.000001)
                    {
                        // Example: with min 0, max 200 and a value of 50, dX is 0.25. With a
                        // region at X 10 that is 300 wide and a control 100 wide, x becomes 10 +
                        // (int)(0.25 × 200) = 60. With InvertX set, dX is 0.75 and x becomes 160.
                        // Values outside the range are clamped to 0 or 1 first.
                        double dX = (ChannelX.Channel.Data.GetFloat(advanceInfos[ChannelX.Channel.ProviderId].AdvanceTime) - ChannelX.ChannelMin.CurrentValue) / (ChannelX.ChannelMax.CurrentValue - ChannelX.ChannelMin.CurrentValue);
                        if (dX < 0.0)
                        {
                            dX = 0.0;
                        }
                        if (dX > 1.0)
                        {
                            dX = 1.0;
                        }
                        if (bInvertX)
                        {
                            dX = 1 - dX;
                        }
                        x = DynamicRegion.Location.X + (int)(dX * (DynamicRegion.Width - view.MainControl.Width));
                    }
                }
                if (ChannelY.Channel != null && ChannelY.Channel.Valid && ChannelY.Channel.Data != null)
                {
                    if (ChannelY.ChannelMax.CurrentValue - ChannelY.ChannelMin.CurrentValue > 0.000001)
                    {
                        // Same scaling as X, using the region's height minus the control's height
                        // and the Y channel's own provider time.
                        double dY = (ChannelY.Channel.Data.GetFloat(advanceInfos[ChannelY.Channel.ProviderId].AdvanceTime) - ChannelY.ChannelMin.CurrentValue) / (ChannelY.ChannelMax.CurrentValue - ChannelY.ChannelMin.CurrentValue);
                        if (dY < 0.0)
                        {
                            dY = 0.0;
                        }
                        if (dY > 1.0)
                        {
                            dY = 1.0;
                        }
                        if (bInvertY)
                        {
                            dY = 1 - dY;
                        }
                        y = DynamicRegion.Location.Y + (int)(dY * (DynamicRegion.Height - view.MainControl.Height));
                    }
                }
            }
            catch (Exception)
            {
            }

            // Any exception is swallowed, and the location is still set from whatever x and y hold
            // at that point.
            view.MainControl.Location = new Point(x, y);
        }
    }

}
