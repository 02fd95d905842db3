/*
 * Shows one line of text in a label control. The text can be static, a formatted time, host system
 * info, or the current value of one bound data channel: text, or a number with a unit. Settings
 * come from XML or from the properties dialog, and ApplySettings pushes them into the label, binds
 * or releases the channel and sets up transparency. AdvanceTime calls drive the text while
 * realtime is on. A transparent look is made by painting a bitmap of what lies beneath the label,
 * refreshed after layout events, on a timer, or when underlying controls repaint. Dropping a
 * channel onto the label binds it, and dragging the label starts a drag of the bound channel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors.Controls;
using qualelia.Client.Data;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.Utilities;
using static qualelia.Client.View.Plr.Utilities.TransparencyHelper;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings;

namespace qualelia.Client.View.Plr.ViewObjects.Label
{
    internal partial class LabelViewObject : IMultiSourceView, IViewWithEnable, ITransparencyView
    {
        public static readonly string PluginViewType = "Label";
        /// <summary>
        /// Holds every configurable value. Changes show on the label only after ApplySettings runs,
        /// as LoadFromXml and the properties dialog's Save handler do.
        /// </summary>
        public LabelViewObjectSettings Settings;
        private bool locked;
        /// <summary>
        /// Set by HandleBeginDrag and HandleEndDrag. While it is true, AdvanceTime skips text
        /// updates.
        /// </summary>
        private bool bDragging;
        private readonly ToolStripItem propertyMenu;
        private readonly IViewHost3 viewHost3;
        private readonly IHostCommand commander;
        private readonly IServerConnectedProvider2 serverConnProvider;
        /// <summary>
        /// Returned as MainControl. This object owns it and disposes it in Dispose.
        /// </summary>
        private readonly PrintableLabel label;
        private readonly ContextMenuStrip contextMenu;
        /// <summary>
        /// The single bound channel in Dynamic mode, or null. Only AddChannel sets it, and only
        /// RemoveChannelReference clears it after releasing its data reference.
        /// </summary>
        private IChannelInfo2 channel;
        private bool enabled = true;
        /// <summary>
        /// When false, AdvanceTime(AdvanceInfo[]) returns at once, so the text stays frozen.
        /// </summary>
        private bool realTime = true;
        /// <summary>
        /// Mouse-down position that label_MouseMove compares with the system drag threshold before
        /// starting a drag.
        /// </summary>
        private Point startPoint;
        /// <summary>
        /// Bitmap currently shown as the label's BackgroundImage. It is owned here and is replaced
        /// and disposed only through ReplaceBackground or Dispose.
        /// </summary>
        private Bitmap background;
        /// <summary>
        /// Mirrors the designer's mode and affects GetBorderSize.
        /// </summary>
        private bool inDesignMode;
        /// <summary>
        /// Exists only while both UseTransparentBackground and UseAutoUpdateBackground are set, and
        /// is null otherwise.
        /// </summary>
        private Timer transparencyTimer;
        /// <summary>
        /// Batches move, focus and resize events: the first event starts it, and the first tick
        /// stops it and refreshes the background once.
        /// </summary>
        private readonly Timer redrawTimer;
        /// <summary>
        /// Tracks the controls under the label and whether they have painted, used by the automatic
        /// background mode.
        /// </summary>
        private TransparencyHelper.TransparencyControlDictionary transparencyControlDictionary;

        public Control MainControl => label;

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;

        public string ViewName { get; set; } = Resources.Label_DisplayName;

        /// <summary>
        /// Wires the label's mouse and drag events, the context menu, host services and design-mode
        /// tracking before the first ApplySettings.
        /// </summary>
        public LabelViewObject(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;

            label = new PrintableLabel(this)
            {
                AllowDrop = true
            };
            label.DragOver += label_DragOver;
            label.DragDrop += label_DragDrop;
            label.MouseDown += label_MouseDown;
            label.MouseMove += label_MouseMove;

            contextMenu = new ContextMenuStrip();
            // Kept so the Locked setter can enable or disable this item.
            propertyMenu = contextMenu.Items.Add(Resources.Properties + "...", Resources.ShowProperties, OnShowProperties);

            label.ContextMenuStrip = contextMenu;

            Settings = new LabelViewObjectSettings();

            // May be null when the host lacks the service, and then SystemInfo mode shows an empty
            // label.
            commander = viewHost3.GetService(typeof(IHostCommand)) as IHostCommand;

            serverConnProvider = viewHost3.GetService(typeof(IServerConnectedProvider2)) as IServerConnectedProvider2;
            // Both connect and disconnect go to one handler, which refreshes only SystemInfo text.
            if (serverConnProvider != null)
            {
                serverConnProvider.ServerConnected += OnServerConnectionChanged;
                serverConnProvider.ServerDisconnected += OnServerConnectionChanged;
            }

            label.LocationChanged += OnUpdateLabelBackground;
            label.GotFocus += OnUpdateLabelBackground;
            label.Resize += OnUpdateLabelBackground;
            redrawTimer = new Timer { Interval = 100 };
            redrawTimer.Tick += RedrawTimer_OnTick;
            var viewContainer = this.viewHost3.GetService(typeof(IViewContainer)) as IViewContainer;
            if (viewContainer != null)
            {
                // Design mode is tracked only when the container is a PlrView; otherwise
                // inDesignMode stays false.
                if (viewContainer is PlrView plrView)
                {
                    plrView.Designer.DesignModeChanged += OnDesignModeChanged;
                    inDesignMode = plrView.Designer.IsInDesignMode;
                }
            }

            // Applies the default settings so colours, font and text are set before any XML is
            // loaded.
            ApplySettings();
        }

        public string ViewType => PluginViewType;

        public bool Locked
        {
            get => locked;
            set
            {
                locked = value;
                // A locked view cannot open its properties from the context menu.
                propertyMenu.Enabled = !locked;
            }
        }
        public bool IsViewEnabled
        {
            get => enabled;
            set
            {
                // Returns early so the context menu is not reassigned when nothing changes.
                if (enabled == value)
                    return;

                enabled = value;
                label.Enabled = value;
                // With no context menu while disabled, right-click cannot open the properties.
                label.ContextMenuStrip = enabled ? contextMenu : null;
            }
        }

        /// <summary>
        /// Always reports visible, and the setter ignores its value.
        /// </summary>
        public bool Hidden { get => false;
            set { }
        }

        public bool Realtime { get => realTime; 
            set => realTime = value;
        }

        public TimeSpan UpdateTime => Settings.UpdateTime;

        public bool AllowChangeSignals
        {
            get
            {
                // Example: an enabled, locked view whose interaction settings forbid changes
                // returns false, so label_DragOver refuses drops.
                if (enabled && (!Locked || Settings.userInteractionSettings.AllowChangeSignals))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Picks the timestamp to show. Time mode uses the first entry, Dynamic mode uses the entry
        /// at the channel's ProviderId, and other modes or an unbound channel pass long.MaxValue,
        /// which UpdateText reads as "now" or "newest".
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // Skipped while a drag is running, to save CPU during the drag.
            if (!realTime || bDragging)
                return;

            long timeStamp;
            switch (Settings.Mode)
            {
                case LabelMode.Time:
                    timeStamp = advanceInfos[0].AdvanceTime;
                    break;
                case LabelMode.Dynamic:
                    timeStamp = channel != null ? advanceInfos[channel.ProviderId].AdvanceTime : long.MaxValue;
                    break;
                default:
                    timeStamp = long.MaxValue;
                    break;
            }
            UpdateText(timeStamp);
        }

        /// <summary>
        /// This overload does nothing; text updates come through the AdvanceInfo[] overload.
        /// </summary>
        public void AdvanceTime(long timeRef, bool bTimeResync)
        { }

        /// <summary>
        /// Method to set the bDragging flag to true for the CPU usage optimization.
        /// </summary>
        public void HandleBeginDrag()
        {
            bDragging = true;
        }

        /// <summary>
        /// Method to set the bDragging flag to false for the CPU usage optimization.
        /// </summary>
        public void HandleEndDrag()
        {
            bDragging = false;
        }


        public event EventHandler BeginDrag;
        public event EventHandler EndDrag;

        protected void OnBeginDrag(EventArgs e)
        {
            BeginDrag?.Invoke(this, e);
        }

        protected void OnEndDrag(EventArgs e)
        {
            EndDrag?.Invoke(this, e);
        }

        public void OnChannelsUpdated()
        {
            // long.MaxValue asks UpdateText for the newest data or the current time.
            UpdateText(long.MaxValue);
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            Settings.SaveToXml(xmlOut);
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            Settings.LoadFromXml(xmlIn);
            ApplySettings();
        }

        /// <summary>
        /// Binds a single channel in place of any earlier one. The same id returns early, so the
        /// reference is not released and taken again. If the provider is missing or returns no
        /// channel, the label has no bound channel afterwards.
        /// </summary>
        public void AddChannel(string id)
        {
            //already added
            if (channel != null && channel.Id == id)
                return;

            // If a channel was bound, its reference is released and the mode reset to Static
            // first, so a failed lookup below leaves the label static.
            RemoveChannel();

            var provider = viewHost3.GetService(typeof(IDataProvider2)) as IDataProvider2;
            if (provider == null)
                return;
            // Only the first returned channel is used; on success the id and Dynamic mode are
            // written back into Settings.
            provider.AddReferencesEx(new []{id}, out var channels2);
            if (channels2 != null && channels2.Length > 0)
            {
                channel = channels2[0];
                Settings.DynamicTextId = id;
                Settings.Mode = LabelMode.Dynamic;
            }
        }

        /// <summary>
        /// Unlike RemoveChannelReference, this also clears the mode and id, so saved settings no
        /// longer name the channel.
        /// </summary>
        private void RemoveChannel()
        {
            if (channel == null)
                return;

            RemoveChannelReference();
            Settings.Mode = LabelMode.Static;
            Settings.DynamicTextId = string.Empty;
        }

        public void GetChannels(List<string> channels)
        {
            // Adds the stored id in Dynamic mode even when no channel is currently bound.
            if (Settings.Mode == LabelMode.Dynamic)
                channels.Add(Settings.DynamicTextId);
        }

        public void Dispose()
        {
            // Timers stop first so no tick runs against controls disposed below. Then the channel
            // is released, host events unhooked, and the menu, bitmap and label disposed.
            redrawTimer?.Stop();
            redrawTimer?.Dispose();
            
            transparencyTimer?.Stop();
            transparencyTimer?.Dispose();
            RemoveChannel();

            if (serverConnProvider != null)
            {
                serverConnProvider.ServerConnected -= OnServerConnectionChanged;
                serverConnProvider.ServerDisconnected -= OnServerConnectionChanged;
            }
            var viewContainer = viewHost3.GetService(typeof(IViewContainer)) as IViewContainer;
            if (viewContainer != null)
            {
                if (viewContainer is PlrView plrView)
                {
                    plrView.Designer.DesignModeChanged -= OnDesignModeChanged;
                }
            }

            propertyMenu?.Dispose();
            contextMenu?.Dispose();
            background?.Dispose();
            label?.Dispose();
        }

        /// <summary>
        /// Clears the transparency timer and dictionary first, so SetupTransparencyTimer builds
        /// them again with the current interval and flags.
        /// </summary>
        private void ApplySettings()
        {
            //remove/dispose current timers and underlying controls
            if (transparencyTimer != null)
            {
                transparencyTimer.Tick -= TransparencyTimerOnTick;
                transparencyTimer.Stop();
                transparencyTimer = null;
            }
            if (transparencyControlDictionary != null)
            {
                transparencyControlDictionary.Dispose();
                transparencyControlDictionary = null;
            }

            label.ForeColor = Settings.ForeColor;
            label.BackColor = Settings.BackColor;
            label.TextAlign = Settings.TextAlign;
            label.Font = Settings.Font;

            // Dynamic mode binds the stored id, with no work if it is already bound. Other modes
            // only drop the reference and leave Settings as loaded.
            if (Settings.Mode == LabelMode.Dynamic)
                AddChannel(Settings.DynamicTextId);
            else
                RemoveChannelReference();
            
            // Derived from the back colour alpha, overriding any loaded value. Alpha 128 turns
            // transparency on, and an opaque colour turns it off.
            if (Settings.BackColor.A != 255)
                Settings.UseTransparentBackground = true;
            else
                Settings.UseTransparentBackground = false;

            // Must follow the flag update above, because the timer is created only when the flag
            // is set.
            SetupTransparencyTimer();

            //update background and padding immediately
            UpdateBackground();
            UpdatePadding();

            // Refreshes the text at once with the newest value, without waiting for AdvanceTime.
            UpdateText(long.MaxValue);

            label.Invalidate();
        }

        private void OnServerConnectionChanged(object sender, EventArgs e)
        {
            // Only SystemInfo text depends on the server connection.
            if (Settings.Mode == LabelMode.SystemInfo)
                UpdateText(long.MaxValue);
        }

        /// <summary>
        /// Releases the data reference and clears the field but leaves Settings alone, so
        /// ApplySettings can rebind from the stored id later.
        /// </summary>
        private void RemoveChannelReference()
        {
            if (channel == null)
                return;
            ((IViewHost) viewHost3).DataProvider.RemoveReferences(new string[] {channel.Id});
            channel = null;
        }

        /// <summary>
        /// Builds the label text for the current mode. long.MaxValue means "now" for Time mode and
        /// "newest sample" for numeric channels. Any mode or channel state not handled leaves the
        /// text empty.
        /// </summary>
        private void UpdateText(long timestamp)
        {
            var s = string.Empty;
            var mode = Settings.Mode;
            if(mode == LabelMode.Static)
            {
                s = Settings.StaticText.Resolve(viewHost3);
            }
            else if (mode == LabelMode.Time)
            {
                // long.MaxValue shows the local clock. Any other value is a sample time, turned
                // into system time by the synchronizer when one is available and used raw
                // otherwise.
                if (timestamp == long.MaxValue)
                    timestamp = DateTime.Now.Ticks;
                else
                {
                    var timeSync = viewHost3.GetService(typeof(ITimeSynchronizer2)) as ITimeSynchronizer2;
                    if (timeSync != null)
                        timestamp = timeSync.SampleToSystem(timestamp);
                }
                // A bad format string or out-of-range ticks throws, and the label then shows the
                // InvalidTimeFormat message instead.
                try
                {
                    s = new DateTime(timestamp).ToString(Settings.TimeFormat);
                }
                catch (Exception)
                {
                    s = Resources.InvalidTimeFormat;
                }
            }
            else if (mode == LabelMode.SystemInfo)
            {
                // The result goes through "as string", so a non-string result gives null here.
                if (commander != null)
                    s = commander.DoCommand(HostCommand.GetInfo, Settings.InfoType) as string;
            }
            else if (channel != null && channel.Valid)
            {
                // Text channels show their string at the timestamp, and a null value becomes
                // empty.
                if (channel is ITextChannelInfo channelInfo && channelInfo.IsTextChannel)
                {
                    var textData = channelInfo.GetTextData();

                    if (textData != null)
                        s = textData.GetValue(timestamp) ?? string.Empty;

                }
                else
                {
                    var data = channel.Data;
                    if (data != null)
                    {
                        // The newest sample is taken one TimebaseL before the end of the available
                        // range.
                        if (timestamp == long.MaxValue)
                            timestamp = data.AvailableTimeRange.End - data.TimebaseL;
                        var d = data.GetDouble(timestamp);
                        // NaN leaves the label empty, with no unit appended.
                        if (!double.IsNaN(d))
                        {
                            s = Settings.numberFormatter.Format(d);
                            // Append display unit
                            var displayUnit = GetDisplayUnit(Settings.unitType, Settings.customUnit.Content, channel.Channel != null ? channel.Channel.Unit : string.Empty);
                            if (!string.IsNullOrEmpty(displayUnit))
                                s += " " + displayUnit;
                        }
                    }
                }
            }

            // Doubles ampersands so they show as literal characters rather than as mnemonic
            // prefixes; "A&B" becomes "A&&B" and displays as "A&B".
            s = s?.Replace("&", "&&");

            // Assigning only on change avoids a repaint on every AdvanceTime tick.
            if (s != label.Text)
                label.Text = s;
        }

        private void OnShowProperties(object sender, EventArgs e)
        {
            ShowProperties(label);
        }

        /// <summary>
        /// Returns the unit from specific or custom unit settings <see cref="LabelViewObjectSettings"/>.
        /// </summary>
        private string GetDisplayUnit(UnitType unitType, string customUnit, string channelUnit)
        {
            // Default and any unknown unit type both fall back to the channel's own unit.
            switch (unitType)
            {
                case UnitType.Default:
                    return channelUnit;
                case UnitType.NoUnit:
                    return string.Empty;
                case UnitType.Custom:
                    return GetCustomUnit(customUnit);
                default:
                    return channelUnit;
            }
        }

        private string GetCustomUnit(string customUnit)
        {
            // The value comes from Settings.customUnit resolved against the host. A string
            // containing "%" is parsed against the bound channel, and an empty result shows no
            // unit.
            var customUnitString = string.Empty;

            if (viewHost3 != null)
            {
                customUnitString = Settings.customUnit.Resolve(viewHost3);
            }
            if (string.IsNullOrEmpty(customUnitString))
                return string.Empty;
            if (customUnitString.Contains("%"))
                return UserStringParser.ParseCustomUnit(customUnitString, channel);
            return customUnitString;
        }

        public void UpdateTransparentBackground()
        {
            // Only the transparent, non-automatic mode is refreshed here; automatic mode is
            // handled by the transparency timer.
            if (Settings.UseTransparentBackground && !Settings.UseAutoUpdateBackground)
                this.UpdateBackgroundNormalMode();
        }

        private void UpdatePadding()
        {
            var borderSize = GetBorderSize();
            // Uses the same size on all four sides so the text clears the border.
            label.Padding = new Padding(borderSize, borderSize, borderSize, borderSize);
        }

        private void OnUpdateLabelBackground(object sender, EventArgs e)
        {
            // Refresh is deferred to redrawTimer so a burst of layout events leads to one
            // background recalculation.
            redrawTimer.Start();
        }

        /// <summary>
        /// Makes sure that the label contains no transparency artefacts and updates it background.
        /// </summary>
        public void UpdateBackground()
        {
            // Automatic mode needs both flags; every other combination, including opaque, goes
            // through normal mode.
            if (Settings.UseTransparentBackground && Settings.UseAutoUpdateBackground)
                this.UpdateBackgroundAutomaticMode();
            else
                this.UpdateBackgroundNormalMode();
        }

        /// <summary>
        /// Makes sure that the <see cref="PrintableLabel"/> is updated with the current transparency settings.
        /// Does not not actively update in realtime.
        /// </summary>
        private void UpdateBackgroundNormalMode()
        {
            label.SuspendLayout();

            // Normal mode recalculates from the host on each call; an opaque label just drops the
            // image and restores BackColor.
            if (Settings.UseTransparentBackground)
            {
                // The new background is compared with the old one; the label is only updated when
                // the pixels differ, which avoids flicker.
                var newBackground = (Bitmap) TransparencyHelper.CalculateBackground(viewHost3, label);
                ReplaceBackground(newBackground);
            }
            else
            {
                SetNonTransparentBackground();
            }

            label.ResumeLayout(true);
        }

        /// <summary>
        /// Makes sure that the <see cref="PrintableLabel"/> is updated with the current transparency settings.
        /// Actively updates in realtime.
        /// </summary>
        private void UpdateBackgroundAutomaticMode()
        {
            // Guard for callers other than UpdateBackground, which checks this flag already.
            if (!Settings.UseTransparentBackground)
                return;

            //update the underlying controls for Realtime modes
            TransparencyHelper.UpdateUnderlyingControls(viewHost3, label, ref transparencyControlDictionary);

            // Skips the recalculation when no tracked control has painted since the last reset.
            if (!transparencyControlDictionary.RepaintRequired())
                return;

            label.SuspendLayout();

            var newBackground = (Bitmap) TransparencyHelper.CalculateBackground(transparencyControlDictionary, label);

            // Reset after capture so only paints after this point trigger the next update.
            transparencyControlDictionary.ResetPaintEventOccured();

            ReplaceBackground(newBackground);

            label.ResumeLayout(true);
        }

        internal int GetBorderSize() 
        {
            // Example: BorderSize 0 in design mode with ShowBorderInDesignMode set gives 1, so the
            // bounds stay visible; BorderSize 2 always stays 2.
            var borderSize = Settings.BorderSize;
            if (inDesignMode && borderSize == 0)
            {
                if (Settings.ShowBorderInDesignMode)
                {
                    borderSize = Settings.BorderSize + 1;
                }
            }
            return borderSize;
        }
        /// <summary>
        /// Shows the new background and disposes the old one when their pixels differ; otherwise
        /// the new one is disposed and the label keeps its background.
        /// </summary>
        private void ReplaceBackground(Bitmap newBackground)
        {
            if (ImagesComparer.AreEqual(background, newBackground))
            {
                newBackground?.Dispose();
                return;
            }
            // The new bitmap is assigned before the old one is disposed, so the label never holds
            // a disposed image.
            var previousBackground = background;
            background = newBackground;
            SetTransparentBackground();
            previousBackground?.Dispose();
        }

        private void SetTransparentBackground()
        {
            label.BackgroundImage = background;
        }

        private void SetNonTransparentBackground()
        {
            // Clears the image so the plain BackColor shows through.
            label.BackgroundImage = null;
            label.BackColor = Settings.BackColor;
        }

        private void SetupTransparencyTimer()
        {
            // Creates the dictionary and timer only when both flags are on. An existing timer is
            // kept, but ApplySettings nulls it first, so a new interval takes effect.
            if (!Settings.UseTransparentBackground || !Settings.UseAutoUpdateBackground)
                return;

            if (transparencyControlDictionary == null)
                transparencyControlDictionary = new TransparencyHelper.TransparencyControlDictionary(UnderlyingControlOnPaint);

            if (transparencyTimer != null)
                return;

            transparencyTimer = new Timer();
            transparencyTimer.Interval = Settings.AutoUpdateInterval;
            transparencyTimer.Tick += TransparencyTimerOnTick;
            transparencyTimer.Start();
        }

        private void TransparencyTimerOnTick(object sender, EventArgs e)
        {
            if (!Settings.UseTransparentBackground && !Settings.UseAutoUpdateBackground)
                return;

            // Stops the timer during the update and restarts it afterwards, so the next tick comes
            // a full interval after the update ends.
            transparencyTimer.Stop();
            UpdateBackgroundNormalMode();
            transparencyTimer.Start();
            label.Invalidate();
        }
        
        private void RedrawTimer_OnTick(object sender, EventArgs e)
        {
            // Stopping on the first tick makes redrawTimer one-shot per started burst.
            redrawTimer.Stop();

            UpdateBackground();
        }

        private void OnDesignModeChanged(object sender, bool value)
        {
            // Stores the new mode, which GetBorderSize reads, and refreshes the background.
            inDesignMode = value;
            UpdateBackground();
        }

        /// <summary>
        /// Paint handler passed to the dictionary. It marks the entry keyed by the sender's hash
        /// code as painted, which RepaintRequired then reports.
        /// </summary>
        private void UnderlyingControlOnPaint(object sender, PaintEventArgs e)
        {
            if (!(sender is Control underlyingControl))
                return;

            if (transparencyControlDictionary == null)
                return;

            var transparencyControlObject = transparencyControlDictionary.GetEntry(underlyingControl.GetHashCode());
            
            if(transparencyControlObject != null)
                transparencyControlObject.PaintEventOccured = true;
        }

        private void label_DragOver(object sender, DragEventArgs e)
        {
            // Offers the allowed effect only when channel changes are permitted and the data holds
            // a supported channel type.
            if (AllowChangeSignals && DragDropHelper.IsDragObjectSupported(e.Data, viewHost3, GetSupportedChannelTypes()))
                e.Effect = e.AllowedEffect;
            else
                e.Effect = DragDropEffects.None;
        }

        private void label_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first id is bound, and a drop with no usable ids is ignored.
            var ids = DragDropHelper.GetIds(e.Data, viewHost3, GetSupportedChannelTypes());
            if (ids.Length == 0)
                return;
            AddChannel(ids[0]);
        }


        private void label_MouseDown(object sender, MouseEventArgs e)
        {
            startPoint = e.Location;
        }

        /// <summary>
        /// Starts a drag of the bound channel id once the left button moves beyond half the system
        /// drag size. For example, with a DragSize of 4x4 the mouse must move more than 2 pixels.
        /// </summary>
        private void label_MouseMove(object sender, MouseEventArgs e)
        {
            if (!enabled)
                return;

            if ((e.Button & MouseButtons.Left) != MouseButtons.Left)
                return;

            if (Math.Abs(e.X - startPoint.X) <= SystemInformation.DragSize.Width / 2 && Math.Abs(e.Y - startPoint.Y) <= SystemInformation.DragSize.Height / 2)
                return;

            if (Settings.Mode != LabelMode.Dynamic || string.IsNullOrEmpty(Settings.DynamicTextId))
                return;

            // Resets the start point so the next drag needs another move past the threshold.
            startPoint = e.Location;
            var dragObj = new ChannelDragObject(Settings.DynamicTextId);
            using (var dragImage = DragImage.CreateDragImage(viewHost3.GetService(typeof(IChannelIdParser)) as IChannelIdParser, Settings.DynamicTextId))
            {
                // DoDragDrop blocks until the drop ends, so BeginDrag and EndDrag bracket the
                // whole operation.
                OnBeginDrag(EventArgs.Empty);
                label.DoDragDrop(dragObj, DragDropEffects.Copy);
                OnEndDrag(EventArgs.Empty);
            }
        }

        #region IViewWithProperties2 Members

        /// <summary>
        /// Builds the properties tree, lets PropertiesShown handlers add to the label node, then
        /// adds interaction and print nodes and shows the form modally. Save applies the settings.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            BeforePropertiesShown?.Invoke(null, this);

            var properties = new GenericViewProperties();
            var node = properties.AddNode(Resources.Label_DisplayName, Resources.label_small, null, () => { return new LabelSettingsControl(Settings, this.viewHost3); });

            PropertiesShown?.Invoke(node, this);

            node.Nodes.Add(new UserInteractionPropertiesNode(Settings.userInteractionSettings));
            node.Nodes.Add(new PrintPropertiesNode(Settings.printSettings));

            properties.Save += OnApplyProperties;

            var form = new ViewPropertiesForm(properties) { Height = 550 };
            form.ShowDialog(parent);
            form.Dispose();

            // Unhooked after the modal dialog closes so later saves from a reused properties
            // object do not reach this view.
            properties.Save -= OnApplyProperties;
        }

        private void OnApplyProperties(object sender, EventArgs e)
        {
            // Settings are applied before PropertiesApplied fires, so handlers see the updated
            // label.
            ApplySettings();

            PropertiesApplied?.Invoke(null, this);
        }

        /// <summary>
        /// Builds a preferences node without a view instance, using a settings control that takes
        /// only the host.
        /// </summary>
        public static IViewPreferencesNode CreatePreferencesNode(IViewHost3 host)
        {
            return new DynamicViewPropertiesNode(Resources.Label_DisplayName, Resources.label_small, () => { return new LabelSettingsControl(host); });
        }

        #endregion
    }
}
