/*
 * Shows one picture picked by the current value of a single assigned data channel. AdvanceTime
 * reads the channel's value at its provider's advance time and caches it in currentValue.
 * UpdatePicture then shows the image of the first configured state whose range holds that value,
 * the default image if none does, or the no-state image when no channel is bound. UpdateChannelRef
 * is the only place that binds or releases the channel reference on the host data provider;
 * settings, XML loading, drag and drop and the context menu all reach it. Mouse handlers manage
 * the tooltip, dragging the channel id out of the view, and a right-click menu.
 */
using qualelia.Client.Data;
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.View.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace qualelia.Client.View.Plr.ViewObjects.NStatePicture
{
    class NStatePicture : IMultiSourceView, IView, IDisposable, IViewWithProperties2, IViewWithProperties
    {
        #region Members

        public const string PluginViewType = "NStatePicture";

        /// <summary>
        /// The explicit cast in the constructor throws if the supplied host does not implement
        /// IViewHost3.
        /// </summary>
        private readonly IViewHost3 host;
        /// <summary>
        /// Created on the first right click and rebuilt on every later one.
        /// </summary>
        private ContextMenuStrip contextMenu;
        private PrintPictureBox pictureBox;
        private ToolTip tooltip;
        /// <summary>
        /// Null while no channel is bound, and also when the provider returned no info for the
        /// requested id.
        /// </summary>
        private IChannelInfo2 channelInfo;
        /// <summary>
        /// NaN means no sample has been taken yet. It is reset to NaN on every channel change, so
        /// the first sample of a new channel always redraws.
        /// </summary>
        private double currentValue = double.NaN;
        /// <summary>
        /// The last text handed to the tooltip, kept so mouse moves only call SetToolTip when the
        /// text changes.
        /// </summary>
        private string toolTipText = string.Empty;
        /// <summary>
        /// Decided once in DragEnter and read on every DragOver for the same drag.
        /// </summary>
        private bool allowDrop = false;
        /// <summary>
        /// Where the last mouse-down happened, or where the last outgoing drag started.
        /// </summary>
        private Point startPoint = new Point();
        /// <summary>
        /// Sentinel channel id meaning "no channel". UpdateChannelRef and OnDragChannel treat it
        /// like an empty id.
        /// </summary>
        public const string UnassignedId = "unassigned";

        #endregion


        #region Constructors

        public NStatePicture(IViewHost host)
        {
            // The picture box must exist before ApplySettings runs, because that call sets its
            // background and image.
            this.host = (IViewHost3)host;
            this.Settings = new NStatePictureSettings();
            this.pictureBox = new PrintPictureBox(NStatePictureSettings.RegistrySection);
            this.ViewName = Properties.Resources.NStatePicture;

            this.tooltip = new ToolTip();
            this.tooltip.OwnerDraw = true;
            this.tooltip.Draw += OnToolTipDraw;

            this.pictureBox.MouseDown += OnPictureBoxMouseDown;
            this.pictureBox.MouseUp += OnPictureBoxMouseUp;
            this.pictureBox.MouseMove += OnPictureBoxMouseMove;
            this.pictureBox.MouseLeave += OnPictureBoxMouseLeave;
            this.pictureBox.DragEnter += OnPictureBoxDragEnter;
            this.pictureBox.DragDrop += OnPictureBoxDragDrop;
            this.pictureBox.DragOver += OnPictureBoxDragOver;

            this.Realtime = true;
            // Applies the default settings, so a fresh view shows the no-state image until a
            // channel is assigned.
            ApplySettings();
        }

        #endregion

        #region Properties

        ChannelType[] SupportedChannelTypes
        {
            // A new array is built on every read and passed to the drag-drop helper as the
            // accepted channel types.
            get { return new ChannelType[] { ChannelType.Analog, ChannelType.Digital }; }
        }

        public NStatePictureSettings Settings { get; set; }
        public bool Hidden { get; set; }
        public bool Locked { get; set; }
        public Control MainControl { get { return pictureBox; } }
        public bool Realtime { get; set; }
        /// <summary>
        /// The setting is in milliseconds; for example, 250 gives a quarter-second update interval.
        /// </summary>
        public TimeSpan UpdateTime { get { return TimeSpan.FromMilliseconds(Settings.updateTime); } }
        public string ViewName { get; set; }
        public string ViewType { get { return PluginViewType; } }
        /// <summary>
        /// An unlocked view always allows signal changes; a locked one allows them only when its
        /// user-interaction settings say so.
        /// </summary>
        public bool AllowChangeSignals { get { return !this.Locked || this.Settings.userInteractionSettings.AllowChangeSignals; } }

        #endregion

        #region Static functions

        public static PrintColorSettings GetDefaultPrintSettings()
        {
            return new PicturePrintSettings(NStatePictureSettings.RegistrySection);
        }

        #endregion

        #region IView implmentation

        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // Updates happen only while Realtime is set and a bound channel has data.
            // HandleBeginDrag clears Realtime, which pauses this method.
            if (null != channelInfo && null != channelInfo.Data && this.Realtime)
            {
                // The advance info is looked up by the channel's ProviderId, so the array must
                // have an entry at that index.
                double value = channelInfo.Data.GetDouble(advanceInfos[channelInfo.ProviderId].AdvanceTime);

                // A NaN sample leaves the current picture and cached value as they are.
                if (double.IsNaN(value))
                    return;
                // Repeated values skip the redraw. For samples 3, 3, NaN, 4, the picture updates
                // only at the first 3 and at 4.
                if (!double.IsNaN(currentValue) && currentValue == value)
                    return;
                currentValue = value;
                UpdatePicture();
            }
        }

        public void AdvanceTime(long timeRef, bool bTimeResync) { }

        public void Dispose()
        {
            // An empty id makes UpdateChannelRef release any bound channel on the data provider
            // and then bind nothing.
            UpdateChannelRef(string.Empty);

            // Each part is nulled after disposal, so a second call skips what is already released.
            if (null != this.tooltip)
            {
                this.tooltip.Draw -= OnToolTipDraw;
                this.tooltip.Dispose();
                this.tooltip = null;
            }

            if (null != this.pictureBox)
            {
                this.pictureBox.MouseDown -= OnPictureBoxMouseDown;
                this.pictureBox.MouseUp -= OnPictureBoxMouseUp;
                this.pictureBox.MouseMove -= OnPictureBoxMouseMove;
                this.pictureBox.MouseLeave -= OnPictureBoxMouseLeave;
                this.pictureBox.DragEnter -= OnPictureBoxDragEnter;
                this.pictureBox.DragDrop -= OnPictureBoxDragDrop;
                this.pictureBox.DragOver -= OnPictureBoxDragOver;
                this.pictureBox.Dispose();
                this.pictureBox = null;
            }

            if (null == this.contextMenu)
                return;

            this.contextMenu.Dispose();
            this.contextMenu = null;
        }

        public void LoadFromXml(XmlNode xmlIn)
        {
            // Switches to the child element SaveToXml writes under the view type name.
            xmlIn = xmlIn[PluginViewType];
            this.Settings.LoadFromXml(host, xmlIn);
            this.pictureBox.PrintSettings.LoadFromXml(xmlIn);
            // Rebinds the channel named in the loaded settings and redraws the picture.
            this.ApplySettings();
        }

        public void SaveToXml(XmlTextWriter xmlOut)
        {
            // Settings and print settings are written inside one element named after the view
            // type, the element LoadFromXml looks for.
            xmlOut.WriteStartElement(PluginViewType);
            this.Settings.SaveToXml(host, xmlOut);
            this.pictureBox.PrintSettings.SaveToXml(xmlOut);
            xmlOut.WriteEndElement();
        }

        #endregion IView implmentation

        #region Functions

        private void ApplySettings()
        {
            this.pictureBox.BackColor = Settings.back;
            // Binding the same id again is a no-op inside UpdateChannelRef; a different id
            // releases the old channel first.
            UpdateChannelRef(Settings.channelId);
            UpdatePicture();
        }

        private void UpdatePicture()
        {
            if (null == channelInfo)
            {
                // no signal assigned
                SetNoState();
                return;
            }

            foreach (var state in this.Settings.states)
            {
                // Bounds are inclusive, and list order decides overlaps. With states [0,10] and
                // [5,20], a value of 7 picks the first. A NaN value fails every comparison and
                // falls through to the default state.
                if (state.min <= currentValue && currentValue <= state.max)
                {
                    // set this state
                    SetState(state);
                    return;
                }
            }

            SetDefaultState();
        }

        private void SetNoState()
        {
            this.pictureBox.Image = this.Settings.noState.image;
            this.SetPictureSizeMode(this.Settings.noState.mode);
        }

        private void SetDefaultState()
        {
            this.pictureBox.Image = this.Settings.defaultState.image;
            this.SetPictureSizeMode(this.Settings.defaultState.mode);
        }

        private void SetState(NStatePictureState state)
        {
            this.pictureBox.Image = state.image;
            this.SetPictureSizeMode(state.mode);
        }

        private void SetPictureSizeMode(SizeMode mode)
        {
            // Any mode other than Center or Fit stretches the image to the box.
            switch (mode)
            {
                case SizeMode.Center: this.pictureBox.SizeMode = PictureBoxSizeMode.CenterImage; break;
                case SizeMode.Fit: this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom; break;
                default: this.pictureBox.SizeMode = PictureBoxSizeMode.StretchImage; break;
            }
        }

        #endregion

        #region IViewWithDynamicProperties implement

        /// <summary>
        /// Raised before the properties form is show
        /// </summary>
        public event DynamicPropertiesEventHandler BeforePropertiesShown;

        /// <summary>
        /// Raised after properties a applied
        /// </summary>
        public event DynamicPropertiesEventHandler PropertiesApplied;

        /// <summary>
        /// Raised after the properties are set
        /// </summary>
        public event DynamicPropertiesEventHandler PropertiesShown;

        /// <summary>
        /// Creates the preferences node.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <returns></returns>
        public static IViewPreferencesNode CreatePreferencesNode(IViewHost host)
        {
            // Builds the settings control over a fresh settings object, unlike ShowProperties,
            // which edits this view's live settings.
            return new DynamicViewPropertiesNode(Properties.Resources.NStatePicture, Properties.Resources.npic_small, () => new NStatePictureSettingsControl(new NStatePictureSettings(), true, host), false);
        }

        /// <summary>
        /// Shows the properties form for this view
        /// </summary>
        /// <param name="parent"></param>
        public void ShowProperties(IWin32Window parent)
        {
            if (null != this.BeforePropertiesShown) this.BeforePropertiesShown(null, this);

            GenericViewProperties props = new GenericViewProperties();

            // The control edits this.Settings directly, and changes take effect when the dialog's
            // Save event runs OnApplyProperties.
            IViewPreferencesNode me = props.AddNode(Properties.Resources.NStatePicture, Properties.Resources.npic_small, null, () => new NStatePictureSettingsControl(this.Settings, false, host), false);

            // Subscribers receive the node before the user-interaction and print child nodes are
            // added.
            if (null != this.PropertiesShown) this.PropertiesShown(me, this);

            me.Nodes.Add(new UserInteractionPropertiesNode(this.Settings.userInteractionSettings));
            me.Nodes.Add(new PrintPropertiesNode(this.pictureBox.PrintSettings));

            // The Save handler is attached only while the modal dialog is open and removed after
            // it closes.
            props.Save += OnApplyProperties;

            // show the properties form
            ViewPropertiesForm cIBAS = new ViewPropertiesForm(props);
            cIBAS.ShowDialog(parent);
            cIBAS.Dispose();

            props.Save -= OnApplyProperties;
        }

        private void OnShowProperties(object sender, EventArgs e)
        {
            // Uses the form hosting the picture box as the dialog owner.
            ShowProperties(this.pictureBox.FindForm());
        }

        private void OnApplyProperties(object sender, EventArgs e)
        {
            // Reapplies all settings, so a changed channel id is rebound before subscribers are
            // told.
            this.ApplySettings();

            if (null != this.PropertiesApplied) this.PropertiesApplied(null, this);
        }

        #endregion

        #region Channel handling

        public void GetChannels(List<string> channels)
        {
            // Reports nothing when no channel is bound; at most one id is ever added.
            if (null != this.channelInfo)
                channels.Add(this.channelInfo.Id);
        }

        public void AddChannel(string id)
        {
            // Replaces any existing channel, since the view holds only one.
            this.Settings.channelId = id;
            OnChannelsUpdated();
        }

        public void OnChannelsUpdated()
        {
            UpdateChannelRef(this.Settings.channelId);
            UpdatePicture();
        }

        private void OnRemoveChannel(object sender, EventArgs e)
        {
            // The sentinel makes UpdateChannelRef release the channel without binding a new one,
            // so the no-state image appears.
            this.Settings.channelId = UnassignedId;
            OnChannelsUpdated();
        }

        private void UpdateChannelRef(string id)
        {
            // A different id releases the old channel through host.DataProvider and clears the
            // cached value. For example, going from "A" to "B" removes A, sets NaN, then adds B
            // below.
            if (null != this.channelInfo && this.channelInfo.Id != id)
            {
                this.host.DataProvider.RemoveReferences(new string[] { channelInfo.Id });
                this.channelInfo = null;
                this.currentValue = double.NaN;
            }

            // Stops when the same channel is still bound, or when the id is empty or the sentinel.
            if (null != this.channelInfo || string.IsNullOrEmpty(id) || UnassignedId == id)
                return;

            IDataProvider2 provider = this.host.GetService(typeof(IDataProvider2)) as IDataProvider2;
            // Without a provider service the view stays unbound, and a later call retries.
            if (null == provider)
                return;

            IChannelInfo2[] info;
            provider.AddReferencesEx(new string[] { id }, out info);
            // An empty result leaves channelInfo null through a one-slot array, so the view
            // behaves as unbound.
            if (null == info || info.Length == 0)
                info = new IChannelInfo2[1];
            this.channelInfo = info[0];
        }

        #endregion

        #region IMultiSourceView implementation

        /// <summary>
        /// Raised when the user begins a drag operation over this view.
        /// </summary>
        public event EventHandler BeginDrag;

        /// <summary>
        /// Raised after a drag operation has ended.
        /// </summary>
        public event EventHandler EndDrag;

        /// <summary>
        /// Handles the beginning of a long runnning operation, such as drag-dropping a file over this view.
        /// </summary>
        public void HandleBeginDrag()
        {
            // Clears Realtime, pausing AdvanceTime updates until HandleEndDrag sets it again.
            this.Realtime = false;
        }

        /// <summary>
        /// Handles the end of a long runnning operation, such as drag-dropping a file over this view.
        /// </summary>
        public void HandleEndDrag()
        {
            this.Realtime = true;
        }

        /// <summary>
        /// Both raisers are called around DoDragDrop in OnDragChannel, bracketing a drag started
        /// from this view.
        /// </summary>
        private void OnBeginDrag(EventArgs e) { if (null != this.BeginDrag) this.BeginDrag(this, e); }
        private void OnEndDrag(EventArgs e) { if (null != this.EndDrag) this.EndDrag(this, e); }
        #endregion

        #region Drag and Drop

        private void OnPictureBoxDragDrop(object sender, DragEventArgs e)
        {
            // Only the first supported id is used, because the view shows one channel.
            string[] ids = DragDropHelper.GetIds(e.Data, host, this.SupportedChannelTypes);
            if (null == ids || ids.Length == 0)
                return;

            // Replaces the current channel the same way AddChannel does.
            this.Settings.channelId = ids[0];
            OnChannelsUpdated();
        }

        private void OnPictureBoxDragEnter(object sender, DragEventArgs e)
        {
            // A locked view accepts drops only when its user-interaction settings allow signal
            // changes.
            this.allowDrop = this.AllowChangeSignals
                        && DragDropHelper.IsDragObjectSupported(e.Data, host, this.SupportedChannelTypes);
        }

        private void OnPictureBoxDragOver(object sender, DragEventArgs e)
        {
            // Returning None refuses the drop, and Windows Forms then raises no DragDrop.
            e.Effect = this.allowDrop ? e.AllowedEffect : DragDropEffects.None;
        }

        #endregion

        #region Tooltip

        private void OnToolTipDraw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();

            // Unbound or valid channels get the standard tooltip rendering; only invalid channels
            // get the custom layout below.
            if (null == channelInfo || channelInfo.Valid)
            {
                e.DrawText();
                return;
            }

            // The left offset uses integer division before the cast. A 20-pixel-high tip with a
            // 13-pixel font gives x = 3.
            e.Graphics.DrawString(e.ToolTipText, e.Font, SystemBrushes.ControlText,
                (float)((e.Bounds.Height - e.Font.Height) / 2), 2.0f);
            // The error icon sits 2 pixels in from the right edge and is centred vertically.
            e.Graphics.DrawImage(Properties.Resources.error,
                e.Bounds.Width - Properties.Resources.error.Width - 2,
                (e.Bounds.Height - Properties.Resources.error.Height) / 2);
        }

        private void OnPictureBoxMouseDown(object sender, MouseEventArgs e)
        {
            this.startPoint = e.Location;
        }

        private void OnPictureBoxMouseLeave(object sender, EventArgs e)
        {
            // Clearing the cached text too makes the tooltip rebuild when the pointer comes back.
            this.toolTipText = string.Empty;
            this.tooltip.SetToolTip(this.pictureBox, string.Empty);
        }

        private void OnPictureBoxMouseMove(object sender, MouseEventArgs e)
        {
            // Holding the left button while moving may start a channel drag; the tooltip is
            // refreshed either way.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                OnDragChannel(e);
            }
            ShowTooltip();
        }

        private void ShowTooltip()
        {
            string text = this.BuildTooltip();
            // Skips SetToolTip when the text is unchanged, so the tooltip is not reset on every
            // mouse move.
            if (this.toolTipText != text)
            {
                this.tooltip.SetToolTip(this.pictureBox, text);
            }
            this.toolTipText = text;
        }

        private string BuildTooltip()
        {
            // Empty text is returned when tooltips are turned off in settings or no channel is
            // bound.
            if (!this.Settings.showTooltip || null == this.channelInfo)
                return string.Empty;

            if (this.channelInfo.Valid)
            {
                if (null != this.channelInfo.Channel)
                    return this.channelInfo.Id + " " + this.channelInfo.Channel.Name;
                else
                    return this.channelInfo.Id;
            }

            return this.channelInfo.Id + "    ";   // add space to avoid clipping
        }

        private void OnDragChannel(MouseEventArgs e)
        {
            // Moves within half the system drag size on both axes are ignored. With a 4-by-4 drag
            // size, moves of 2 pixels or less start no drag.
            if (Math.Abs(e.X - this.startPoint.X) <= SystemInformation.DragSize.Width / 2 &&
                Math.Abs(e.Y - this.startPoint.Y) <= SystemInformation.DragSize.Height / 2)
                return;

            // Only a locked view blocks dragging out; AllowChangeSignals is not consulted here.
            if (string.IsNullOrEmpty(this.Settings.channelId) || UnassignedId == this.Settings.channelId || this.Locked)
                return;

            // Resetting the start point means further movement after the drag must pass the
            // threshold again.
            this.startPoint = e.Location;

            ChannelDragObject obj = new ChannelDragObject(this.Settings.channelId);

            IChannelIdParser parser = null;
            IViewHost3 host = this.host;
            if (null != host)
                parser = host.GetService(typeof(IChannelIdParser)) as IChannelIdParser;

            // The drag image is disposed only after DoDragDrop returns, which is when the drag
            // ends, so it lasts for the whole drag.
            using (DragImage.CreateDragImage(parser, this.Settings.channelId))
            {
                this.OnBeginDrag(EventArgs.Empty);
                this.pictureBox.DoDragDrop(obj, DragDropEffects.Copy);
                this.OnEndDrag(EventArgs.Empty);
            }
        }

        private void OnPictureBoxMouseUp(object sender, MouseEventArgs e)
        {
            // check which button was pressed - we want right click
            if (e.Button != MouseButtons.Right)
                return;

            // Items are cleared and rebuilt each time, so the menu matches the current binding and
            // lock state.
            if (contextMenu == null) contextMenu = new ContextMenuStrip();
            contextMenu.Items.Clear();
            ToolStripMenuItem menuItem;
            if (null != channelInfo)
            {
                menuItem = new ToolStripMenuItem(Properties.Resources.RemoveChannel, Properties.Resources.Delete, OnRemoveChannel);
                menuItem.Enabled = this.AllowChangeSignals;
                // Inserting both at index 0 puts the Remove item first and the separator under it,
                // both above Properties.
                contextMenu.Items.Insert(0, new ToolStripSeparator());
                contextMenu.Items.Insert(0, menuItem);
            }
            menuItem = new ToolStripMenuItem(Properties.Resources.Properties + "...", Properties.Resources.ShowProperties, OnShowProperties);
            // Properties is disabled for locked views, whatever the user-interaction settings say.
            menuItem.Enabled = !this.Locked;
            contextMenu.Items.Add(menuItem);
            contextMenu.Show(pictureBox, new Point(e.X, e.Y));
        }

        #endregion

    }
}
