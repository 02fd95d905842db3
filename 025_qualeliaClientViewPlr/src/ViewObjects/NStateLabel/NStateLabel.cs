/*
 * Shows the state of one numeric signal as a box whose colors and text depend on which value range
 * the signal's current value falls into. ApplySettings takes a data-provider reference for the
 * state channel and for the text channel of each dynamic state, then works out the state and text
 * at the latest sample. AdvanceTime repeats that work at the host's per-provider times and
 * repaints only when something changed. NStateLabelSettings holds the ranges, colors, font and
 * alignment and reads and writes them to the profile and to view XML. StateLabelInfo describes one
 * state and owns its border pen.
 */
using qualelia.Client.Data;
using qualelia.View.Utility;
using qualelia.View.Utility.UI;
using qualelia.View.Utility.UserStrings.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.Client.View.Plr.ViewObjects.NStateLabel
{
    /// <summary>
    /// Kept out of the Windows Forms designer toolbox. The control paints itself and handles mouse,
    /// context menu and drag and drop itself; channel data comes through the IViewHost3 passed to
    /// the constructor.
    /// </summary>
    [ToolboxItem(false)]
    class NStateLabel : Control, IMultiSourceView
    {
        #region Declarations

        /// <summary>
        /// Returned by ViewType and used as the element name that wraps the saved XML settings, so
        /// changing it stops earlier XML from loading.
        /// </summary>
        public const string PluginViewType = "NStateLabel";
        /// <summary>
        /// SignalID value meaning no state channel; UpdateStateChannelInfo and the drag start check
        /// treat it like an empty id, so no reference is taken and no drag starts.
        /// </summary>
        public const string UnassignedId = "unassigned";

        private bool bHidden = false;
        /// <summary>
        /// Set by HandleBeginDrag and cleared by HandleEndDrag; while it is true, AdvanceTime
        /// ignores time updates so the display stays frozen.
        /// </summary>
        private bool paused = false;
        private readonly IViewHost3 viewHost3;

        /// <summary>
        /// Mouse position at the last button press, moved forward when a drag starts; OnMouseMove
        /// measures the distance from it against the system drag size.
        /// </summary>
        private Point startPoint;
        /// <summary>
        /// Result of the check in OnDragEnter, kept so that OnDragOver, which fires repeatedly,
        /// does not repeat the check; it is reset on drag leave and on drop.
        /// </summary>
        private bool allowDrop = false;

        /// <summary>
        /// Flags for TextRenderer in OnPaint; the starting value equals the MiddleCenter case, and
        /// UpdateTextAlignment replaces it from settings.TextAlign.
        /// </summary>
        private TextFormatFlags textFormatFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;

        public NStateLabelSettings settings;
        /// <summary>
        /// Referenced channel whose value selects the state; null when no signal is assigned or the
        /// provider returned nothing. UpdateStateChannelInfo takes its reference and
        /// RemoveStateChannelInfo releases it.
        /// </summary>
        private IChannelInfo2 stateChannelInfo;
        /// <summary>
        /// Maps each dynamic state to the channel that supplies its text; values can be null when
        /// no channel info was obtained. Each non-null value holds a provider reference that
        /// RemoveReferences releases.
        /// </summary>
        private Dictionary<StateLabelInfo, IChannelInfo2> stateToChannelMapping;
        /// <summary>
        /// Last computed state and text, drawn by OnPaint and Print. The state is compared by
        /// reference with settings.DefaultState and settings.NoState to choose which colors to use.
        /// </summary>
        private StateLabelInfo paintStateLabel;
        private string paintText;

        private ToolTip toolTip;
        private ContextMenuStrip menu;

        #endregion

        public string ViewName { get; set; } = Properties.Resources.NStateLabel;

        /// <summary>
        /// When false, AdvanceTime with advance infos returns without recomputing anything, so the
        /// display stays as it is.
        /// </summary>
        public bool Realtime { get; set; } = true;

        /// <summary>
        /// Custom painting is set up here and the settings load from the profile in the
        /// NStateLabelSettings constructor. Until ApplySettings or LoadFromXml runs, the label
        /// shows NoState with its plain Source text and holds no channel references.
        /// </summary>
        public NStateLabel(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;

            AllowDrop = true;
            // UserPaint with AllPaintingInWmPaint and DoubleBuffer draws everything in one
            // buffered pass, and ResizeRedraw repaints on resize so the border and aligned text
            // follow the new size.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer | ControlStyles.ResizeRedraw, true);

            toolTip = new ToolTip();
            // Owner drawing sends tooltip painting to toolTip_Draw, which adds an error icon when
            // the state channel is invalid.
            toolTip.OwnerDraw = true;
            toolTip.Draw += toolTip_Draw;

            menu = new ContextMenuStrip();

            stateToChannelMapping = new Dictionary<StateLabelInfo, IChannelInfo2>();
            settings = new NStateLabelSettings();
            UpdateTextAlignment();
            // The UserString of NoState is not resolved here; only the literal Source is shown
            // until ApplySettings recomputes the text.
            paintStateLabel = settings.NoState;
            paintText = settings.NoState.Source;
        }

        public Control MainControl
        {
            get { return this; }
        }

        public string ViewType
        {
            get { return PluginViewType; }
        }

        public bool Locked { get; set; }
        public bool Hidden
        {
            get
            {
                return bHidden;
            }
            set
            {
                bHidden = false;
            }
        }

        /// <summary>
        /// Converts settings.UpdateTime from milliseconds; for example, the profile default of 250
        /// gives a TimeSpan of 0.25 seconds.
        /// </summary>
        public TimeSpan UpdateTime
        {
            get
            {
                return TimeSpan.FromMilliseconds(settings.UpdateTime);
            }
        }

        /// <summary>
        /// Last text passed to SetToolTip. It carries over between mouse moves and is cleared in
        /// OnMouseLeave.
        /// </summary>
        string strPrevToolTip = string.Empty;

        /// <summary>
        /// Picks the state for the value at timeRef. With no channel the result is NoState, and an
        /// invalid channel or one without data gives DefaultState. Otherwise the states are tried
        /// in list order and the first inclusive Min..Max range that contains the value wins, so
        /// where ranges overlap the earlier state is chosen. For example, with ranges [0,0] and
        /// [1,1], a value of 1 gives the second state and 0.5 gives DefaultState.
        /// </summary>
        private StateLabelInfo GetState(long timeRef)
        {
            if (stateChannelInfo == null)
                return settings.NoState;

            if (!stateChannelInfo.Valid || stateChannelInfo.Data == null)
                return settings.DefaultState;

            // long.MaxValue means "latest": it is replaced by the end of the available time range
            // so the newest sample is read. ApplySettings and OnRemoveChannel pass this value.
            if (timeRef == long.MaxValue)
                timeRef = stateChannelInfo.Data.AvailableTimeRange.End;

            // A NaN value fails both comparisons below, so it ends in DefaultState.
            float val = stateChannelInfo.Data.GetFloat(timeRef);
            foreach (StateLabelInfo info in settings.States)
            {
                if (val >= info.Min && val <= info.Max)
                    return info;
            }

            return settings.DefaultState;
        }

        /// <summary>
        /// Static states return their resolved UserString, or the plain Source when SourceName is
        /// not a UserString. Dynamic states read their mapped channel at that channel's own
        /// provider time, or at the latest sample when advanceInfos is null. Text channels return
        /// their string; other channels return the number formatted by settings.NumberFormat. A
        /// missing mapping, channel or data gives an empty string.
        /// </summary>
        private string GetTextValue(StateLabelInfo stateLabel, AdvanceInfo[] advanceInfos)
        {
            if (stateLabel.IsStatic)
            {
                // For Type 0, SourceName returns the stored UserString or one built from Source,
                // so static states normally take this branch.
                if (stateLabel.SourceName is UserString us)
                    return us.Resolve(viewHost3);
                else
                    return stateLabel.Source;
            }

            // TryGetValue leaves chaninfo null for states that are not mapped, for example a
            // dynamic state before ApplySettings has run or one whose channel could not be
            // obtained.
            stateToChannelMapping.TryGetValue(stateLabel, out var chaninfo);
            if (chaninfo == null)
                return string.Empty;

            // advanceInfos is indexed by ProviderId, so each text channel is read at its own
            // provider's time; null means the caller wants the latest value.
            long timeRef = advanceInfos != null ? advanceInfos[chaninfo.ProviderId].AdvanceTime : long.MaxValue;

            // A channel counts as text only if it implements ITextChannelInfo3 and reports
            // IsTextChannel; every other channel is read as numeric data.
            if (chaninfo is ITextChannelInfo3 txtInfo && txtInfo.IsTextChannel)
            {
                var tchdata = txtInfo.GetTextData();
                if (tchdata != null)
                {
                    return tchdata.GetValue(timeRef) ?? string.Empty;
                }
            }
            else
            {
                var chdata = chaninfo.Data;
                if (chdata == null)
                    return string.Empty;

                // The long.MaxValue rule from GetState, applied to numeric data only; the text
                // branch above passes the value to GetValue unchanged.
                if (timeRef == long.MaxValue)
                    timeRef = chdata.AvailableTimeRange.End;

                double val = chdata.GetDouble(timeRef);
                return settings.NumberFormat.Format(val);
            }

            return string.Empty;
        }

        /// <summary>
        /// Recomputes the state from the state channel's provider time and the text from each text
        /// channel's own time. It invalidates only when the state object or the text differs from
        /// what is shown, so unchanged samples cause no repaint. It returns early while paused by a
        /// drag, when Realtime is false, or when no state channel is assigned.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            if (paused || !Realtime)
                return;
            if (stateChannelInfo == null)
                return;

            StateLabelInfo newValue = GetState(advanceInfos[stateChannelInfo.ProviderId].AdvanceTime);
            string newText = GetTextValue(newValue, advanceInfos);

            // The state is compared by reference and the text by value.
            if (newValue == paintStateLabel && newText == paintText)
                return;
            paintStateLabel = newValue;
            paintText = newText;
            Invalidate();
        }

        /// <summary>
        /// Does nothing; the display is updated only through the AdvanceInfo overload.
        /// </summary>
        public void AdvanceTime(long timeRef, bool bResync)
        {
        }

        /// <summary>
        /// Called by the host around its drag operations; pausing stops AdvanceTime, and
        /// HandleEndDrag invalidates so the last computed state is drawn again.
        /// </summary>
        public void HandleBeginDrag()
        {
            paused = true;
        }

        public void HandleEndDrag()
        {
            paused = false;
            Invalidate();
        }

        /// <summary>
        /// Raised just before and just after DoDragDrop in OnMouseMove when the user drags the
        /// assigned channel out of this view.
        /// </summary>
        public event EventHandler BeginDrag;
        public event EventHandler EndDrag;
        protected void OnBeginDrag(EventArgs e)
        {
            if (BeginDrag != null)
                BeginDrag(this, e);
        }
        protected void OnEndDrag(EventArgs e)
        {
            if (EndDrag != null)
                EndDrag(this, e);
        }

        /// <summary>
        /// Rebuilds every channel reference and the displayed state, the same as after a properties
        /// change.
        /// </summary>
        public void OnChannelsUpdated()
        {
            ApplySettings();
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            settings.SaveToXml(xmlOut, this);
        }

        /// <summary>
        /// Settings loading ends by calling ApplySettings on this view, so channel references and
        /// the display are rebuilt after loading.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            settings.LoadFromXml(xmlIn, this);
        }

        /// <summary>
        /// Assigns the state channel unless signal changes are blocked; null becomes UnassignedId,
        /// which releases the current reference without taking a new one. State and text are not
        /// recomputed here; AdvanceTime does that on its next call while a channel is assigned.
        /// </summary>
        public void AddChannel(string id)
        {
            if (!AllowChangeSignals)
                return;

            settings.SignalID = id ?? UnassignedId;
            UpdateStateChannelInfo();
        }

        /// <summary>
        /// Appends the state channel id and the id of each non-null text channel. Ids are not
        /// deduplicated, so a channel used both for the state and for text is added twice.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            if (stateChannelInfo != null)
                channels.Add(stateChannelInfo.Id);

            foreach (var info in stateToChannelMapping.Values)
            {
                if (info != null)
                    channels.Add(info.Id);
            }
        }

        /// <summary>
        /// Builds a properties tree with a settings page bound to this view's settings object and a
        /// user-interaction page, then shows it modally. While the dialog is open, each Save
        /// applies the settings. BeforePropertiesShown fires first; PropertiesShown receives the
        /// settings node before the user-interaction child is added.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            BeforePropertiesShown?.Invoke(null, this);

            var prefs = new GenericViewProperties();
            // The settings control is built through the factory, which wraps this instance's live
            // settings object.
            var node = prefs.AddNode(Properties.Resources.NStateLabel, Properties.Resources.nstate_small, null, () =>
            {
                return new NStateLabelSettingsControl(settings, viewHost3);
            });

            PropertiesShown?.Invoke(node, this);

            node.Nodes.Add(new qualelia.View.Utility.UserInteractionPropertiesNode(settings.UserInteractionSettings));

            // The handler is attached only while the dialog is open. Removing it with a new
            // delegate instance works because delegates compare equal by target and method.
            prefs.Save += new System.EventHandler(OnApplyProperties);
            ViewPropertiesForm propsForm = new ViewPropertiesForm(prefs);
            propsForm.ShowDialog(parent);
            propsForm.Dispose();
            prefs.Save -= new System.EventHandler(OnApplyProperties);
        }

        /// <summary>
        /// Reapplies the settings and then raises PropertiesApplied with a null sender and this
        /// view as the argument.
        /// </summary>
        void OnApplyProperties(object sender, EventArgs e)
        {
            ApplySettings();
            PropertiesApplied?.Invoke(null, this);
        }

        /// <summary>
        /// Static entry for a preferences page that is not tied to any view instance; its settings
        /// control is created with only the host.
        /// </summary>
        public static IViewPreferencesNode CreatePreferencesNode(IViewHost3 host)
        {
            return new DynamicViewPropertiesNode(Properties.Resources.NStateLabel, Properties.Resources.nstate_small, () =>
            {
                return new NStateLabelSettingsControl(host);
            });
        }

        public event DynamicPropertiesEventHandler BeforePropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesShown;
        public event DynamicPropertiesEventHandler PropertiesApplied;

        /// <summary>
        /// The three branches differ only in which StateLabelInfo supplies the colors; DefaultState
        /// and NoState are matched by reference first. The border rectangle is one pixel narrower
        /// and shorter than the client area because DrawRectangle strokes its right and bottom
        /// edges at X+Width and Y+Height.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (paintStateLabel == settings.DefaultState)
            {
                BackColor = settings.DefaultState.Background;
                e.Graphics.DrawRectangle(settings.DefaultState.BorderPen, ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
                TextRenderer.DrawText(e.Graphics, paintText, settings.Font, ClientRectangle, settings.DefaultState.Foreground, textFormatFlags);
            }
            else if (paintStateLabel == settings.NoState)
            {
                BackColor = settings.NoState.Background;
                e.Graphics.DrawRectangle(settings.NoState.BorderPen, ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
                TextRenderer.DrawText(e.Graphics, paintText, settings.Font, ClientRectangle, settings.NoState.Foreground, textFormatFlags);
            }
            else
            {
                BackColor = paintStateLabel.Background;
                e.Graphics.DrawRectangle(paintStateLabel.BorderPen, ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
                TextRenderer.DrawText(e.Graphics, paintText, settings.Font, ClientRectangle, paintStateLabel.Foreground, textFormatFlags);
            }
        }

        /// <summary>
        /// When the state channel exists but is invalid, the text is drawn by hand and an error
        /// icon is placed at the right edge, after the text that OnMouseMove pads with four spaces
        /// for this case. Otherwise the default text drawing is used.
        /// </summary>
        void toolTip_Draw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            if (stateChannelInfo != null && !stateChannelInfo.Valid)
            {
                // Text is indented from the left by half the height left over around the font and
                // placed 2 px down; for example, a 20 px tip with a 14 px font gives a 3 px
                // indent.
                e.Graphics.DrawString(e.ToolTipText, e.Font, SystemBrushes.ControlText, ((e.Bounds.Height - e.Font.Height) / 2), 2);
                e.Graphics.DrawImage(Properties.Resources.error, e.Bounds.Width - Properties.Resources.error.Width - 2, (e.Bounds.Height - Properties.Resources.error.Height) / 2);
            }
            else
            {
                e.DrawText();
            }
        }

        /// <summary>
        /// Taking focus and recording the press position prepare OnMouseMove to detect a drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Focused)
                Focus();

            startPoint = e.Location;

            base.OnMouseDown(e);
        }

        /// <summary>
        /// With the left button held, a channel drag starts once the pointer has moved more than
        /// half the system drag size from startPoint on either axis. It starts only when a channel
        /// is assigned and the view is not locked. For example, with a drag size of 4 by 4, a 3 px
        /// move starts a drag and a 2 px move does not. DoDragDrop blocks until the drop ends, and
        /// BeginDrag and EndDrag wrap it.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (Math.Abs(e.X - startPoint.X) > SystemInformation.DragSize.Width / 2 ||
                    Math.Abs(e.Y - startPoint.Y) > SystemInformation.DragSize.Height / 2)
                {
                    if (!string.IsNullOrEmpty(settings.SignalID) && UnassignedId != settings.SignalID && !Locked)
                    {
                        startPoint = e.Location; // because we didn't receive the mouseup message
                        var info = new ChannelDragObject(settings.SignalID);
                        using (var dragImage = DragImage.CreateDragImage(viewHost3.GetService(typeof(IChannelIdParser)) as IChannelIdParser, settings.SignalID))
                        {
                            OnBeginDrag(EventArgs.Empty);
                            DoDragDrop(info, DragDropEffects.Copy);
                            OnEndDrag(EventArgs.Empty);
                        }
                    }
                }
            }
            //Show tooltip with Textfield.
            string strToolTipColumnAlign = string.Empty;

            // The tooltip shows the channel name when the channel is valid and has a non-empty
            // name, and the id otherwise. The id gets four trailing spaces when the channel is
            // invalid. The tooltip is empty when tooltips are off or no state channel is assigned.
            if (settings.ShowTooltip)
            {
                if (stateChannelInfo == null)
                {
                    strToolTipColumnAlign = string.Empty;
                }
                else if (stateChannelInfo.Valid)
                {
                    if (stateChannelInfo.Channel != null && stateChannelInfo.Channel.Name != string.Empty)
                    {
                        strToolTipColumnAlign = stateChannelInfo.Channel.Name;
                    }
                    else
                    {
                        strToolTipColumnAlign = stateChannelInfo.Id;
                    }
                }
                else
                {
                    strToolTipColumnAlign = stateChannelInfo.Id + "    "; // 4 spaces
                }
            }

            // prevent tooltips from flickering - set tooltip only when the text has changed
            if (strPrevToolTip != strToolTipColumnAlign)
                toolTip.SetToolTip(this, strToolTipColumnAlign);
            strPrevToolTip = strToolTipColumnAlign;

        }

        /// <summary>
        /// Clearing the stored text as well ensures the next move over the control sets the tooltip
        /// again, even if the text is unchanged.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // prevent tooltips from flickering - set tooltip only when the text has changed
            strPrevToolTip = string.Empty;
            toolTip.SetToolTip(this, string.Empty);

        }

        /// <summary>
        /// Only a right click builds the menu, and it is rebuilt from scratch each time. A remove
        /// item with a separator below it appears on top only when a state channel exists, followed
        /// by Properties. Remove is disabled when AllowChangeSignals is false, and Properties is
        /// disabled when the view is locked.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button != MouseButtons.Right)
                return;

            menu.Items.Clear();

            if (stateChannelInfo != null)
            {
                var removeMenu = new ToolStripMenuItem(Properties.Resources.RemoveChannel, Properties.Resources.Delete, this.OnRemoveChannel)
                {
                    Enabled = AllowChangeSignals
                };
                // Inserting the separator at index 0 and then the item at index 0 puts the remove
                // item first with the separator under it.
                menu.Items.Insert(0, new ToolStripSeparator());
                menu.Items.Insert(0, removeMenu);
            }

            var propertiesMenu = new ToolStripMenuItem(Properties.Resources.Properties + "...", Properties.Resources.ShowProperties, OnShowProperties)
            {
                Enabled = !Locked
            };
            menu.Items.Add(propertiesMenu);

            menu.Show(this, new Point(e.X, e.Y));
        }

        protected void OnShowProperties(object sender, EventArgs e)
        {
            ShowProperties(FindForm());
        }

        /// <summary>
        /// Releases the state channel and marks it unassigned, then recomputes at the latest
        /// sample; with no channel, GetState returns NoState, so NoState's text is shown.
        /// Text-channel references of dynamic states stay in the mapping.
        /// </summary>
        protected void OnRemoveChannel(object sender, EventArgs e)
        {
            RemoveStateChannelInfo();
            settings.SignalID = UnassignedId;
            paintStateLabel = GetState(long.MaxValue);
            paintText = GetTextValue(paintStateLabel, null);
            Invalidate();
        }

        /// <summary>
        /// Only analog and digital channels are accepted as the state channel, both when checking a
        /// drag and when reading dropped ids.
        /// </summary>
        private static ChannelType[] GetSupportedChannelTypes()
        {
            return new[] { ChannelType.Analog, ChannelType.Digital };
        }

        /// <summary>
        /// The drop is accepted only when signal changes are allowed and the dragged data holds a
        /// supported channel type.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            allowDrop = AllowChangeSignals && DragDropHelper.IsDragObjectSupported(drgevent.Data, viewHost3, GetSupportedChannelTypes());
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            allowDrop = false;
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);
            if (allowDrop)
                drgevent.Effect = drgevent.AllowedEffect;
            else
                drgevent.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Only the first dropped id is used. ApplySettings then swaps the state channel reference
        /// and rebuilds the text-channel references and the display.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            allowDrop = false;
            string[] ids = DragDropHelper.GetIds(drgevent.Data, viewHost3, GetSupportedChannelTypes());
            if (ids == null || ids.Length == 0)
                return;

            settings.SignalID = ids[0];
            ApplySettings();
        }

        private bool bDisposed = false;
        /// <summary>
        /// A second call does nothing. Channel references and the GDI objects held by settings
        /// (font and state pens) are released whether or not disposing is true; the tooltip and
        /// menu are disposed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (bDisposed)
                return;
            bDisposed = true;

            RemoveStateChannelInfo();
            if (settings != null)
            {
                settings.Font?.Dispose();
                settings.DefaultState?.Dispose();
                settings.NoState?.Dispose();
                settings.States.ForEach(s => s.Dispose());
            }

            // Releases the text-channel references; the state channel was released just above.
            RemoveReferences();

            if (disposing)
            {
                if (toolTip != null)
                {
                    toolTip.Draw -= toolTip_Draw;
                    toolTip.Dispose();
                    toolTip = null;
                }
                if (menu != null)
                {
                    menu.Dispose();
                    menu = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Collects the ids of all non-null mapped channels, releases them in one provider call,
        /// and empties the mapping; the state channel is not touched.
        /// </summary>
        private void RemoveReferences()
        {
            List<string> ids = new List<string>(stateToChannelMapping.Values.Count);
            foreach (var info in stateToChannelMapping.Values)
            {
                if (info != null)
                    ids.Add(info.Id);
            }
            if (ids.Count > 0)
            {
                viewHost3.DataProvider.RemoveReferences(ids.ToArray());
            }
            stateToChannelMapping.Clear();
        }

        /// <summary>
        /// Refreshes the state channel, then builds a new text-channel mapping and only afterwards
        /// releases the old one, so a channel present in both mappings gets its new reference
        /// before the old one is released. It ends by recomputing state and text at the latest
        /// sample, updating the alignment flags and repainting.
        /// </summary>
        public void ApplySettings()
        {
            UpdateStateChannelInfo();

            var newMapping = new Dictionary<StateLabelInfo, IChannelInfo2>(settings.States.Count + 1);
            // DefaultState needs Type 1 to get a text channel, while list states use IsDynamic
            // (any nonzero Type); NoState never gets one.
            if (settings.DefaultState.Type == 1)
            {
                var info = GetChannelInfo(settings.DefaultState.Source);
                newMapping.Add(settings.DefaultState, info);
            }

            foreach (var s in settings.States)
            {
                if (s.IsDynamic)
                {
                    var info = GetChannelInfo(s.Source);
                    // StateLabelInfo does not override equality, so keys are compared by reference
                    // and each state object gets its own entry.
                    newMapping.Add(s, info);
                }
            }
            RemoveReferences();
            stateToChannelMapping = newMapping;
            paintStateLabel = GetState(long.MaxValue);
            paintText = GetTextValue(paintStateLabel, null);
            UpdateTextAlignment();
            Invalidate();
        }

        /// <summary>
        /// Maps the nine ContentAlignment values to TextFormatFlags; TopLeft maps to Default
        /// because the Left and Top flags are zero. Any other value leaves the current flags
        /// unchanged.
        /// </summary>
        private void UpdateTextAlignment()
        {
            switch (settings.TextAlign)
            {
                case ContentAlignment.TopLeft:
                    textFormatFlags = TextFormatFlags.Default;
                    break;
                case ContentAlignment.TopCenter:
                    textFormatFlags = TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopRight:
                    textFormatFlags = TextFormatFlags.Right;
                    break;
                case ContentAlignment.MiddleLeft:
                    textFormatFlags = TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleCenter:
                    textFormatFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.MiddleRight:
                    textFormatFlags = TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                    textFormatFlags = TextFormatFlags.Bottom;
                    break;
                case ContentAlignment.BottomCenter:
                    textFormatFlags = TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.BottomRight:
                    textFormatFlags = TextFormatFlags.Bottom | TextFormatFlags.Right;
                    break;
            }
        }

        /// <summary>
        /// Keeps the current reference when its id already matches SignalID, so reapplying the same
        /// signal takes no new reference; otherwise the old one is released first. The method
        /// returns with no channel for an empty or unassigned id, when the host has no
        /// IDataProvider2, or when the provider returns no info.
        /// </summary>
        public void UpdateStateChannelInfo()
        {
            string id = settings.SignalID ?? UnassignedId;

            if (stateChannelInfo != null)
            {
                if (stateChannelInfo.Id == id)
                    return;
                RemoveStateChannelInfo();
            }

            if (string.IsNullOrEmpty(id) || UnassignedId == id)
                return;

            // The provider is looked up as a service for adding references, while releases go
            // through viewHost3.DataProvider.
            IDataProvider2 dataProvider = viewHost3.GetService(typeof(IDataProvider2)) as IDataProvider2;
            if (dataProvider == null)
                return;

            // Takes a reference for the id; only the first returned info is kept.
            dataProvider.AddReferencesEx(new[] { id }, out IChannelInfo2[] infos);
            if (infos == null || infos.Length == 0)
                return;

            stateChannelInfo = infos[0];
        }

        public void RemoveStateChannelInfo()
        {
            if (stateChannelInfo == null)
                return;

            viewHost3.DataProvider.RemoveReferences(new[] { stateChannelInfo.Id });
            stateChannelInfo = null;
        }

        /// <summary>
        /// Each non-null result carries a provider reference that the caller must release.
        /// ApplySettings stores these results in the mapping, where RemoveReferences finds them.
        /// </summary>
        public IChannelInfo2 GetChannelInfo(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;

            IDataProvider2 dataProvider = viewHost3.GetService(typeof(IDataProvider2)) as IDataProvider2;
            if (dataProvider == null)
                return null;

            dataProvider.AddReferencesEx(new[] { id }, out IChannelInfo2[] infos);
            if (infos == null || infos.Length == 0)
                return null;

            return infos[0];
        }

        /// <summary>
        /// A disabled control never allows signal changes. An enabled one allows them when
        /// unlocked, or when locked but the user-interaction settings permit changes.
        /// </summary>
        public bool AllowChangeSignals
        {
            get { return Enabled && (!Locked || settings.UserInteractionSettings.AllowChangeSignals); }
        }

        public Size PixelSize => ClientSize;

        /// <summary>
        /// Draws the current state into printRect: it fills the background, strokes the border
        /// inset by half the pen width so the stroke stays inside, and draws the text inside the
        /// border. The border color is passed through PrintHelper.EnsureVisibility against the
        /// parent's background. Text is drawn only when both the print area and the control's own
        /// size leave room inside the border, and the clip rectangle comes from the control size.
        /// The brushes and pen created here are disposed at the end.
        /// </summary>
        public void Print(Graphics printGfx, Rectangle printRect)
        {
            Brush bckColor, foreColor;
            Pen borderPen;

            if (paintStateLabel == settings.DefaultState)
            {
                bckColor = new SolidBrush(settings.DefaultState.Background);
                foreColor = new SolidBrush(settings.DefaultState.Foreground);
                borderPen = new Pen(PrintHelper.EnsureVisibility(settings.DefaultState.Border, Parent.BackColor));
            }
            else if (paintStateLabel == settings.NoState)
            {
                bckColor = new SolidBrush(settings.NoState.Background);
                foreColor = new SolidBrush(settings.NoState.Foreground);
                borderPen = new Pen(PrintHelper.EnsureVisibility(settings.NoState.Border, Parent.BackColor));
            }
            else
            {
                bckColor = new SolidBrush(paintStateLabel.Background);
                foreColor = new SolidBrush(paintStateLabel.Foreground);
                borderPen = new Pen(PrintHelper.EnsureVisibility(paintStateLabel.Border, Parent.BackColor));
            }

            // background
            printGfx.FillRectangle(bckColor, printRect);
            // border
            printGfx.DrawRectangle(borderPen, borderPen.Width / 2 + printRect.X, borderPen.Width / 2 + printRect.Y, printRect.Width - borderPen.Width, printRect.Height - borderPen.Width);
            // text
            
            float textWidth = printRect.Width - 2 * borderPen.Width;
            float textHeight = printRect.Height - 2 * borderPen.Width;
            int clipWidth = (int)(Width - 2 * borderPen.Width);
            int clipHeight = (int)(Height - 2 * borderPen.Width);

            if (textWidth > 0 && textHeight > 0 && clipWidth > 0 && clipHeight > 0)
            {
                // For example, with a 1 px pen and a 100 by 20 print area at the origin, the
                // border is stroked at (0.5, 0.5) with size 99 by 19, and the text box starts at
                // (1, 1) with size 98 by 18.
                RectangleF b = new RectangleF(printRect.X + borderPen.Width, printRect.Y + borderPen.Width, textWidth, textHeight);
                PrintHelper.PrintText(printGfx, paintText, settings.Font, foreColor, settings.TextAlign, b, new Rectangle(0, 0, clipWidth, clipHeight));
            }

            bckColor.Dispose();
            foreColor.Dispose();
            borderPen.Dispose();
        }


        /// <summary>
        /// One state: an inclusive value range, three colors and a text source. The source is
        /// static text (Type 0, Source plus an optional UserString) or a channel id (any other
        /// Type). The border pen is created lazily and owned by this object.
        /// </summary>
        internal class StateLabelInfo : IDisposable
        {
            private Color foreground, background, border;
            private Pen borderPen;
            private string source;
            private UserString sourceUserString;
            private float min, max;

            /// <summary>
            /// Creates a static state whose text is the Value resource.
            /// </summary>
            public StateLabelInfo(float min, float max, Color foreColor, Color backColor, Color borderColor) :
                this(min, max, foreColor, backColor, borderColor, 0, Properties.Resources.Value, UserString.FromString(Properties.Resources.Value))
            { }

            /// <summary>
            /// Copies the values but not the pen, which the copy creates on first use; the
            /// UserString object is shared, not copied.
            /// </summary>
            public StateLabelInfo(StateLabelInfo s) :
                this(s.min, s.max, s.foreground, s.background, s.border, s.Type, s.source, s.sourceUserString)
            { }

            public StateLabelInfo(float min, float max, Color foreground, Color background, Color border, int type, string source, UserString sourceUserString)
            {
                this.min = min;
                this.max = max;
                this.foreground = foreground;
                this.background = background;
                this.border = border;
                Type = type;
                this.source = source;
                this.sourceUserString = sourceUserString;
            }

            /// <summary>
            /// Copies every value, including Type, and shares the UserString. An existing pen is
            /// recolored rather than replaced, so code already holding BorderPen keeps a live
            /// object.
            /// </summary>
            public void CopyFrom(StateLabelInfo s)
            {
                min = s.min;
                max = s.max;
                source = s.source;
                foreground = s.foreground;
                background = s.background;
                border = s.border;
                Type = s.Type;
                sourceUserString = s.sourceUserString;

                if (borderPen == null)
                    borderPen = new Pen(s.border);
                else
                    borderPen.Color = border;
            }

            #region Properties

            public float Min
            {
                get { return min; }
                set { min = value; }
            }

            public float Max
            {
                get { return max; }
                set { max = value; }
            }

            public Color Background
            {
                get { return background; }
                set { background = value; }
            }
            public Color Foreground
            {
                get { return foreground; }
                set { foreground = value; }
            }
            /// <summary>
            /// The setter disposes and replaces the pen, so a pen obtained from BorderPen before
            /// the change must not be used afterwards.
            /// </summary>
            public Color Border
            {
                get { return border; }
                set
                {
                    border = value;
                    borderPen?.Dispose();
                    borderPen = new Pen(border);
                }
            }

            /// <summary>
            /// Source for the text value displayed
            /// </summary>
            public string Source
            {
                get { return source; }
                set { source = value; }
            }

            /// <summary>
            /// Source for the text value displayed
            /// This is can be a UserString or the internal id of a selected signal
            /// </summary>
            public object SourceName
            {
                // For static states the getter returns a UserString; otherwise Source is a channel
                // id and the display name from the channel id parser is returned when a parser is
                // available, else the raw id.
                get
                {
                    if (Type == 0)
                        return sourceUserString ?? UserString.FromString(source);

                    var parser = PlrViewPlugin.GetChannelIdParser();
                    if (parser != null)
                        return parser.GetDisplayName(source);
                    return source;
                }
                // A string sets Source and a UserString sets the stored UserString; values of any
                // other type are ignored.
                set
                {
                    if (value is string str)
                        source = str;
                    if (value is UserString usr)
                        sourceUserString = usr;
                }
            }

            /// <summary>
            /// The type of the SourceName: 0 => static text, 1 => text channel
            /// </summary>
            public int Type { get; set; }

            public bool IsStatic => Type == 0;

            public bool IsDynamic => Type != 0;

            public Pen BorderPen
            {
                get
                {
                    if (borderPen == null)
                        borderPen = new Pen(border);
                    return borderPen;
                }
            }
            #endregion
            /// <summary>
            /// Only the pen is released; a later BorderPen access creates a new one.
            /// </summary>
            public void Dispose()
            {
                if (borderPen == null)
                    return;

                borderPen.Dispose();
                borderPen = null;
            }
        }

        /// <summary>
        /// The constructor loads from the profile, so every settings object starts from the stored
        /// preferences, and XML loading then overrides them.
        /// </summary>
        public class NStateLabelSettings
        {
            #region Settings

            const string RegistrySection = "Preferences\\NStateLabel";

            public int UpdateTime
            {
                get;
                set;
            }
            public Font Font
            {
                get;
                set;
            }

            public StateLabelInfo DefaultState
            {
                get;
                set;
            }
            public StateLabelInfo NoState
            {
                get;
                set;
            }
            public List<StateLabelInfo> States
            {
                get;
                set;
            }
            /// <summary>
            /// Number of entries in States that are persisted. The save loops index States by this
            /// count, so States must hold at least StateCount entries.
            /// </summary>
            public int StateCount
            {
                get;
                set;
            }
            public ContentAlignment TextAlign
            {
                get;
                set;
            }
            public string SignalID
            {
                get;
                set;
            } = UnassignedId;

            public bool ShowTooltip
            {
                get;
                set;
            }
            public NumberFormatter NumberFormat
            {
                get;
                set;
            }

            public UserInteractionSettings UserInteractionSettings
            {
                get;
                set;
            }

            /// <summary>
            /// NumberFormat and UserInteractionSettings are created before LoadFromRegistry because
            /// that method loads into both existing objects.
            /// </summary>
            public NStateLabelSettings()
            {
                NumberFormat = new NumberFormatter(1, 2, string.Empty);
                UserInteractionSettings = new UserInteractionSettings(PlrViewPlugin.Profiler);
                LoadFromRegistry();
            }

            /// <summary>
            /// Returns new copies in the order NoState, DefaultState, then each list state, so
            /// edits to the copies leave the live settings unchanged; the UserString objects are
            /// still shared.
            /// </summary>
            public List<StateLabelInfo> CloneStates()
            {
                var states = new List<StateLabelInfo>(States.Count + 2);
                states.Add(new StateLabelInfo(NoState));
                states.Add(new StateLabelInfo(DefaultState));
                States.ForEach(s => states.Add(new StateLabelInfo(s)));
                return states;
            }
            #endregion

            #region Methods

            /// <summary>
            /// Profile defaults: two states where state i has the range [i, i], black text on green
            /// and the text "Value = i"; a default state in white on black; a NoState in black on
            /// dark gray; and Arial 8. List states and NoState are always static, while the default
            /// state's type comes from the profile.
            /// </summary>
            public void LoadFromRegistry()
            {
                Profiler profiler = PlrViewPlugin.Profiler;
                StateCount = profiler.ReadProfileInt(RegistrySection, "stateCount", 2);
                UpdateTime = profiler.ReadProfileInt(RegistrySection, "updateTime", 250);
                States = new List<StateLabelInfo>(StateCount);
                for (int i = 0; i < StateCount; i++)
                {
                    States.Add(new StateLabelInfo(
                        (float)profiler.ReadProfileDouble(RegistrySection, "min_" + i, i),
                        (float)profiler.ReadProfileDouble(RegistrySection, "max_" + i, i),
                        profiler.ReadProfileColor(RegistrySection, "fColor_" + i, Color.Black),
                        profiler.ReadProfileColor(RegistrySection, "bColor_" + i, Color.Green),
                        profiler.ReadProfileColor(RegistrySection, "borColor_" + i, Color.Black),
                        0,
                        profiler.ReadProfileString(RegistrySection, "text_" + i, Properties.Resources.Value + " = " + i),
                        null
                        ));
                }
                DefaultState = new StateLabelInfo(
                    -1,  // these two values are not valid, but they will show the default colors
                    -1,
                    profiler.ReadProfileColor(RegistrySection, "fColor_def", Color.White),
                    profiler.ReadProfileColor(RegistrySection, "bColor_def", Color.Black),
                    profiler.ReadProfileColor(RegistrySection, "borColor_def", Color.White),
                    profiler.ReadProfileInt(RegistrySection, "type_def", 0),
                    profiler.ReadProfileString(RegistrySection, "text_def", Properties.Resources.Default),
                    null
                    );
                NoState = new StateLabelInfo(
                    -1,
                    -1,
                    profiler.ReadProfileColor(RegistrySection, "fColor_none", Color.Black),
                    profiler.ReadProfileColor(RegistrySection, "bColor_none", Color.DarkGray),
                    profiler.ReadProfileColor(RegistrySection, "borColor_none", Color.Black),
                    0,
                    profiler.ReadProfileString(RegistrySection, "text_none", Properties.Resources.NoChannel),
                    null
                    );

                Font = profiler.ReadProfileFont(RegistrySection, "font", new Font("arial", 8));
                TextAlign = (ContentAlignment)profiler.ReadProfileInt(RegistrySection, "textAlign", (int)ContentAlignment.MiddleCenter);
                ShowTooltip = profiler.ReadProfileBool(RegistrySection, "showTooltip", true);
                NumberFormat.LoadFromRegistry(profiler, RegistrySection);
                UserInteractionSettings.LoadFromRegistry();
            }

            /// <summary>
            /// Mirrors LoadFromRegistry, writing one set of keys per state for the first StateCount
            /// entries of States.
            /// </summary>
            public void SaveToRegistry()
            {
                var profiler = PlrViewPlugin.Profiler;
                profiler.WriteProfileInt(RegistrySection, "stateCount", StateCount);
                profiler.WriteProfileInt(RegistrySection, "updateTime", UpdateTime);
                for (int i = 0; i < StateCount; i++)
                {
                    StateLabelInfo s = States[i];
                    profiler.WriteProfileDouble(RegistrySection, "min_" + i, s.Min);
                    profiler.WriteProfileDouble(RegistrySection, "max_" + i, s.Max);
                    profiler.WriteProfileColor(RegistrySection, "fColor_" + i, s.Foreground);
                    profiler.WriteProfileColor(RegistrySection, "bColor_" + i, s.Background);
                    profiler.WriteProfileColor(RegistrySection, "borColor_" + i, s.Border);
                    profiler.WriteProfileString(RegistrySection, "text_" + i, s.Source);
                }
                profiler.WriteProfileColor(RegistrySection, "fColor_def", DefaultState.Foreground);
                profiler.WriteProfileColor(RegistrySection, "bColor_def", DefaultState.Background);
                profiler.WriteProfileString(RegistrySection, "text_def", DefaultState.Source);
                profiler.WriteProfileInt(RegistrySection, "type_def", DefaultState.Type);

                profiler.WriteProfileColor(RegistrySection, "fColor_none", NoState.Foreground);
                profiler.WriteProfileColor(RegistrySection, "bColor_none", NoState.Background);
                profiler.WriteProfileString(RegistrySection, "text_none", NoState.Source);

                profiler.WriteProfileFont(RegistrySection, "font", Font);
                profiler.WriteProfileInt(RegistrySection, "textAlign", (int)TextAlign);
                profiler.WriteProfileBool(RegistrySection, "showTooltip", ShowTooltip);

                NumberFormat.SaveToRegistry(profiler, RegistrySection);
                UserInteractionSettings.SaveToRegistry();
            }

            /// <summary>
            /// Walks the children in document order instead of looking them up by name. For each
            /// state index and finally "_def", it skips forward to the first child whose name ends
            /// in that suffix, then reads consecutive children with the suffix. The order written
            /// by SaveToXml therefore matters. Defaults per state are the range [i, i], black on
            /// green, type 0 and the text "state". NoState is not part of the XML.
            /// </summary>
            public void LoadFromXml(XmlNode xmlIn, NStateLabel view)
            {
                XmlNode xmlNode = xmlIn[NStateLabel.PluginViewType];
                UpdateTime = XmlHelper.LoadElementInt(xmlNode, "updateTime", 250);

                SignalID = XmlHelper.LoadElementString(xmlNode, "channelID", UnassignedId);
                StateCount = XmlHelper.LoadElementInt(xmlNode, "stateCount", 2);
                States = new List<StateLabelInfo>(StateCount);

                var tmpNode = xmlNode.FirstChild;
                string prefix = string.Empty;
                for (int i = 0; i <= StateCount; i++)
                {
                    string suffix = i < StateCount ? "_" + i : "_def";
                    // The suffix must end the name, so "_1" matches "min_1" but not "min_11",
                    // whose last two characters are "11".
                    while (!tmpNode.Name.EndsWith(suffix))
                    {
                        tmpNode = tmpNode.NextSibling;
                        if (tmpNode == null)
                            break;
                    }
                    // When no child has this suffix, the loop stops, and later states, including
                    // the default, are not read from this node.
                    if (tmpNode == null)
                        break;

                    float min = i, max = i;
                    Color foreColor = Color.Black, backColor = Color.Green, borderColor = Color.Black;
                    int type = 0;
                    string text = "state";
                    UserString sourceName = null; // only for static text

                    do
                    {
                        // Removing the suffix leaves the field name; for example, "fColor_3" with
                        // suffix "_3" gives "fColor".
                        string tmpName = tmpNode.Name.Substring(0, tmpNode.Name.Length - suffix.Length);
                        switch (tmpName)
                        {
                            case "min":
                                min = (float)XmlHelper.LoadElementDouble(tmpNode, prefix, min);
                                break;
                            case "max":
                                max = (float)XmlHelper.LoadElementDouble(tmpNode, prefix, max);
                                break;
                            case "state":
                                // The "state" element sets both bounds to one integer, so the
                                // range matches exactly that value.
                                min = max = XmlHelper.LoadElementInt(tmpNode, prefix, (int)min);
                                break;
                            case "fColor":
                                foreColor = XmlHelper.LoadElementColor(tmpNode, prefix, foreColor);
                                break;
                            case "bColor":
                                backColor = XmlHelper.LoadElementColor(tmpNode, prefix, backColor);
                                break;
                            case "borColor":
                                borderColor = XmlHelper.LoadElementColor(tmpNode, prefix, borderColor);
                                break;
                            case "type":
                                type = XmlHelper.LoadElementInt(tmpNode, prefix, type);
                                break;
                            case "text":
                                text = XmlHelper.LoadElementString(tmpNode, prefix, text);
                                break;
                            case "userstring":
                                sourceName = UserString.FromString(string.Empty);
                                sourceName.LoadFromXml(tmpNode);
                                break;
                        }
                        tmpNode = tmpNode.NextSibling;
                    }
                    while (tmpNode != null && tmpNode.Name.EndsWith(suffix));

                    if (i < StateCount)
                    {
                        States.Add(new StateLabelInfo(min, max, foreColor, backColor, borderColor, type, text, sourceName));
                    }
                    else
                    {
                        DefaultState = new StateLabelInfo(min, max, foreColor, backColor, borderColor, type, text, sourceName);
                    }
                }

                // The children after the default state's run are matched by their full names;
                // unknown names are skipped.
                while (tmpNode != null)
                {
                    switch (tmpNode.Name)
                    {
                        case "font":
                            Font = XmlHelper.LoadElementFont(tmpNode, prefix, Font);
                            break;
                        case "textAlign":
                            TextAlign = (ContentAlignment)XmlHelper.LoadElementInt(tmpNode, prefix, (int)TextAlign);
                            break;
                        case "showTooltip":
                            ShowTooltip = XmlHelper.LoadElementBool(tmpNode, prefix, ShowTooltip);
                            break;
                        case "NumberFormat":
                            NumberFormat.LoadFromXml(tmpNode);
                            break;
                    }
                    tmpNode = tmpNode.NextSibling;
                }

                // The display is reset to NoState before ApplySettings recomputes it from the new
                // channels.
                view.paintStateLabel = NoState;
                view.paintText = NoState.Source;

                UserInteractionSettings.LoadFromXml(xmlNode);

                view.ApplySettings();
            }

            /// <summary>
            /// Writes the count, the update time and the channel first, then each state's elements
            /// with suffix "_i", the default state with "_def", then font, alignment, tooltip,
            /// number format and user interaction. LoadFromXml reads these children in order.
            /// Colors are written as eight hex ARGB digits; for example, opaque red becomes
            /// FFFF0000.
            /// </summary>
            public void SaveToXml(XmlTextWriter xmlOut, NStateLabel view)
            {
                const string Format = "X8";
                xmlOut.WriteStartElement(NStateLabel.PluginViewType);
                xmlOut.WriteElementString("stateCount", StateCount.ToString());
                xmlOut.WriteElementString("updateTime", UpdateTime.ToString());
                xmlOut.WriteElementString("channelID", SignalID);

                for (int i = 0; i < StateCount; i++)
                {
                    StateLabelInfo s = States[i];
                    XmlHelper.AddElement(xmlOut, "min_" + i, (double)s.Min);
                    XmlHelper.AddElement(xmlOut, "max_" + i, (double)s.Max);
                    xmlOut.WriteElementString("fColor_" + i, s.Foreground.ToArgb().ToString(Format));
                    xmlOut.WriteElementString("bColor_" + i, s.Background.ToArgb().ToString(Format));
                    xmlOut.WriteElementString("borColor_" + i, s.Border.ToArgb().ToString(Format));
                    xmlOut.WriteElementString("type_" + i, s.Type.ToString());
                    xmlOut.WriteElementString("text_" + i, s.Source);
                    // For static states SourceName is a UserString, so a "userstring_i" element
                    // follows the text.
                    if (s.SourceName is UserString us)
                        us.SaveToXml(xmlOut, "userstring_" + i);
                    if (s.Type == 1)
                    {
                        // This nested element ends in "_channel", not in the state suffix, so it
                        // ends that state's run in LoadFromXml and the search for the next suffix
                        // skips it.
                        xmlOut.WriteStartElement("text_" + i + "_channel");
                        XmlHelper.AddElement(xmlOut, "ChannelID", s.Source);
                        xmlOut.WriteEndElement();
                    }
                }
                xmlOut.WriteElementString("fColor_def", DefaultState.Foreground.ToArgb().ToString(Format));
                xmlOut.WriteElementString("bColor_def", DefaultState.Background.ToArgb().ToString(Format));
                xmlOut.WriteElementString("borColor_def", DefaultState.Border.ToArgb().ToString(Format));
                xmlOut.WriteElementString("type_def", DefaultState.Type.ToString());
                xmlOut.WriteElementString("text_def", DefaultState.Source);
                if (DefaultState.SourceName is UserString dus)
                    dus.SaveToXml(xmlOut, "userstring_def");
                if (DefaultState.Type == 1)
                {
                    xmlOut.WriteStartElement("text_def_channel");
                    XmlHelper.AddElement(xmlOut, "ChannelID", DefaultState.Source);
                    xmlOut.WriteEndElement();
                }

                XmlHelper.AddElement(xmlOut, "font", Font);
                XmlHelper.AddElement(xmlOut, "textAlign", (int)TextAlign);
                XmlHelper.AddElement(xmlOut, "showTooltip", ShowTooltip);

                xmlOut.WriteStartElement("NumberFormat");
                NumberFormat.SaveToXml(xmlOut);
                xmlOut.WriteEndElement();

                UserInteractionSettings.SaveToXml(xmlOut);

                xmlOut.WriteEndElement();
            }
            #endregion
        }
    }
}
