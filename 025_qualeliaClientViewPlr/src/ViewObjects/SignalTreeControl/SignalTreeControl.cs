/*
 * Hosts a channel tree and a search control as tabs inside a printable control, and configures the
 * tree from a SignalTreeSettings object. The settings start from the profile values at
 * construction. They can then be replaced from a saved XML layout, or edited in a modal properties
 * dialog that works on a clone and copies it back only on save. Every change of settings goes
 * through ApplySettings, which pushes the providers, the type filter, the id filter and the
 * display mode into the tree. Locked and AllowInteraction together decide whether dragging is
 * allowed, and the search control's drag events are re-raised as this view's own.
 */
namespace qualelia.Client.View.Plr.ViewObjects.SignalTreeControl
{
    using qualelia.Client.View.Plr.Properties;
    using qualelia.View.Utility;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Time-advance, channel-add and channel-list members do nothing, so the view reacts only to
    /// channel updates, settings, and lock and enable state.
    /// </summary>
    internal class SignalTreeControl : IMultiSourceView, IView, IDisposable, IViewWithProperties2, IViewWithProperties, IViewWithEnable, IInteractiveView
    {
        public const string PluginViewType = "SignalTreeControl";
        /// <summary>
        /// Fixed refresh interval in milliseconds reported through UpdateTime; nothing in this
        /// class changes it.
        /// </summary>
        private const double DefaultUpdateTime = 500.0;
        private readonly IViewHost3 viewHost;
        /// <summary>
        /// Active settings shown by the tree; replaced as a whole by a fresh clone when the
        /// properties dialog saves.
        /// </summary>
        private SignalTreeSettings settings;
        private readonly PrintableSignalTreeControl signalTreeControl;
        private readonly SignalTreeSearchControl searchControl;
        private readonly IChannelTree4 channelTree;
        private readonly ContextMenuStrip contextMenu;
        /// <summary>
        /// propertyMenu1 belongs to this control's own context menu, while propertyMenu2 has the
        /// same text and handler and is inserted into the tree's menu each time that menu opens.
        /// </summary>
        private readonly ToolStripItem propertyMenu1;
        private readonly ToolStripItem propertyMenu2;
        private bool locked;
        private bool allowInteraction;
        private bool enabled;
        /// <summary>
        /// Working copy that the properties dialog pages edit; it reaches settings only through
        /// OnApplyProperties.
        /// </summary>
        private SignalTreeSettings propertySettings;
        /// <summary>
        /// Wrapper element name: SaveToXml writes it, and LoadFromXml looks it up as a child of the
        /// node it receives.
        /// </summary>
        private const string RootNodeName = "SignalTreeControlViewObject";

        public SignalTreeControl(IViewHost3 viewHost)
        {
            this.viewHost = viewHost;
            this.settings = new SignalTreeSettings();
            this.locked = false;
            this.allowInteraction = true;
            this.enabled = true;
            // The tree is built first because the search control and the signals tab are both
            // built on it.
            this.channelTree = this.CreateSignalTree();
            this.channelTree.BeforeShowContextMenu += this.SignalTree_OnBeforeShowContextMenu;

            this.signalTreeControl = new PrintableSignalTreeControl();
            this.searchControl = new SignalTreeSearchControl(viewHost, this.channelTree);
            // Drag events from the search control are forwarded with this view as the sender.
            this.searchControl.BeginDrag += delegate (object s, EventArgs e) { BeginDrag?.Invoke(this, e); };
            this.searchControl.EndDrag += delegate (object s, EventArgs e) { EndDrag?.Invoke(this, e); };

            this.signalTreeControl.InitSignalsTab(this.channelTree.Control);
            this.signalTreeControl.InitSearchTab(this.searchControl);

            this.contextMenu = new ContextMenuStrip();
            this.propertyMenu1 = this.contextMenu.Items.Add(Resources.Properties + "...", Resources.ShowProperties, this.OnShowProperties);
            this.signalTreeControl.ContextMenuStrip = this.contextMenu;

            this.propertyMenu2 = new ToolStripMenuItem(Resources.Properties + "...", Resources.ShowProperties, this.OnShowProperties);
            // Pushes the profile-loaded settings into the tree once the tree, tabs and menus are
            // all wired up.
            this.ApplySettings();
        }

        /// <summary>
        /// One item instance is reused on every opening, so the Enabled state that Locked sets on
        /// it is what the user sees.
        /// </summary>
        private void SignalTree_OnBeforeShowContextMenu(object sender, ContextMenuEventArgs e)
        {
            e.ContextMenu.Items.Add(this.propertyMenu2);
        }

        public event EventHandler BeginDrag;

        public event EventHandler EndDrag;

        public string ViewName { get; set; } = Resources.SignalTreeControl_DisplayName;

        public Control MainControl
        {
            get { return this.signalTreeControl; }
        }

        public string ViewType
        {
            get { return PluginViewType; }
        }

        /// <summary>
        /// Locking disables both property entries. Dragging stays on while AllowInteraction is
        /// true: locked with interaction true still drags, locked with interaction false does not,
        /// and unlocked always drags.
        /// </summary>
        public bool Locked
        {
            get
            {
                return this.locked;
            }
            set
            {
                this.locked = value;
                this.propertyMenu1.Enabled = !this.locked;
                this.propertyMenu2.Enabled = !this.locked;

                this.channelTree.AllowDrag = !this.locked || this.AllowInteraction;
                this.searchControl.AllowDrag = !this.locked || this.AllowInteraction;
            }
        }

        /// <summary>
        /// Recomputes drag permission with the same formula as Locked, so whichever setter runs
        /// last leaves the tree and the search control in agreement.
        /// </summary>
        public bool AllowInteraction
        {
            get
            {
                return this.allowInteraction;
            }
            set
            {
                this.allowInteraction = value;

                this.channelTree.AllowDrag = !this.locked || this.AllowInteraction;
                this.searchControl.AllowDrag = !this.locked || this.AllowInteraction;
            }
        }

        /// <summary>
        /// Fixed value; assignments are discarded.
        /// </summary>
        public bool Hidden
        {
            get
            {
                return false;
            }
            set
            {
                // ignored
            }
        }

        public bool Realtime
        {
            get
            {
                return true;
            }
            set
            {
                // ignored
            }
        }

        /// <summary>
        /// Always 500 ms, taken from DefaultUpdateTime.
        /// </summary>
        public TimeSpan UpdateTime
        {
            get
            {
                return TimeSpan.FromMilliseconds(DefaultUpdateTime);
            }
        }

        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
            // ignored    
        }

        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // ignored    
        }

        public void HandleBeginDrag()
        {
            // ignored    
        }

        public void HandleEndDrag()
        {
            // ignored    
        }

        /// <summary>
        /// Only the search control is notified of channel changes.
        /// </summary>
        public void OnChannelsUpdated()
        {
            this.searchControl.ChannelsUpdated();
        }

        /// <summary>
        /// Writes the tree settings and then the search state inside one wrapper element;
        /// LoadFromXml reads them back in the same order.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement(RootNodeName);

            this.settings.SaveToXml(this.viewHost, xmlOut);
            this.searchControl.SaveToXml(xmlOut);

            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Tree settings are loaded and applied before the search control loads and applies its own
        /// state from the same wrapper element.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            var root = xmlIn[RootNodeName];
            this.settings.LoadFromXml(this.viewHost, root);
            this.ApplySettings();
            this.searchControl.LoadFromXml(root);
            this.searchControl.ApplySettings();
        }

        public void AddChannel(string id)
        {
            // ignored    
        }

        public void GetChannels(List<string> channels)
        {
            // ignored    
        }

        /// <summary>
        /// propertyMenu2 is disposed on its own because it is not one of contextMenu's items.
        /// </summary>
        public void Dispose()
        {
            this.propertyMenu1?.Dispose();
            this.propertyMenu2?.Dispose();
            this.contextMenu?.Dispose();
            this.signalTreeControl?.Dispose();
        }

        public bool IsViewEnabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                // Setting the same value returns early, so repeated sets leave the control
                // untouched.
                if (this.enabled == value)
                    return;

                this.enabled = value;

                this.signalTreeControl.Enabled = value;
                // Removing the menu while disabled means a right-click cannot reach the properties
                // entry.
                this.signalTreeControl.ContextMenuStrip = this.enabled ? this.contextMenu : null;
            }
        }

        public event DynamicPropertiesEventHandler BeforePropertiesShown;

        public event DynamicPropertiesEventHandler PropertiesShown;

        public event DynamicPropertiesEventHandler PropertiesApplied;

        /// <summary>
        /// The dialog edits propertySettings, a clone, so closing without saving leaves settings
        /// and the tree unchanged. The signal-selection page is added as a child of the tree page,
        /// and PropertiesShown receives that tree page node.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            this.BeforePropertiesShown?.Invoke(null, this);

            var viewPreferences = new GenericViewProperties();
            this.propertySettings = this.settings.Clone();

            var signalTree = viewPreferences.AddNode(Resources.SignalTreeControl_DisplayName, Resources.signalTree, null,
                () => new SignalTreeSettingsControl(this.propertySettings, this.viewHost));

            viewPreferences.AddNode(Resources.SignalSelection, Resources.Signals, signalTree,
                () => new SignalSelectionControl(this.propertySettings, this.viewHost, false));

            this.PropertiesShown?.Invoke(signalTree, this);

            // The save handler is attached only for the lifetime of this modal dialog and removed
            // once ShowDialog returns.
            viewPreferences.Save += this.OnApplyProperties;

            using (var viewPreferencesForm = new ViewPropertiesForm(viewPreferences) { Height = 700 })
                viewPreferencesForm.ShowDialog(parent);

            viewPreferences.Save -= this.OnApplyProperties;
        }

        /// <summary>
        /// The working copy is cloned again so that later edits to propertySettings cannot reach
        /// the active settings. The tree and the search control are refreshed before
        /// PropertiesApplied is raised.
        /// </summary>
        private void OnApplyProperties(object sender, EventArgs e)
        {
            this.settings = this.propertySettings.Clone();
            this.ApplySettings();
            this.searchControl.ApplySettings();

            this.PropertiesApplied?.Invoke(null, this);
        }

        private void OnShowProperties(object sender, EventArgs e)
        {
            this.ShowProperties(this.signalTreeControl);
        }

        /// <summary>
        /// Builds a settings control without a settings object, which puts it in preferences mode,
        /// where saving writes to the profile.
        /// </summary>
        public static IViewPreferencesNode CreatePreferencesNode(IViewHost3 viewHost)
        {
            return new DynamicViewPropertiesNode(
                caption: Resources.SignalTreeControl_DisplayName,
                icon: Resources.signalTree,
                createControl: () => new SignalTreeSettingsControl(viewHost));
        }

        /// <summary>
        /// The host's tree is used as IChannelTree4, so it must implement that interface.
        /// Multi-selection is turned on, and the tree's own node context menu and registry storage
        /// are turned off.
        /// </summary>
        private IChannelTree4 CreateSignalTree()
        {
            var tree = this.viewHost.CreateChannelTree() as IChannelTree4;
            tree.MultiSelect = true;
            tree.AllowContextMenuNode = false;
            tree.SaveInRegistry = false;
            tree.SetBorderStyle(Crownwood.DotNetMagic.Controls.TreeBorderStyle.None);

            return tree;
        }

        /// <summary>
        /// All tree changes are made between BeginStateChange and EndStateChange(true). With signal
        /// selection off, passing null clears the id filter of both providers. The single display
        /// mode setting is applied to both providers.
        /// </summary>
        private void ApplySettings()
        {
            this.channelTree.BeginStateChange();
            this.SetDataProvider(this.settings, this.channelTree);
            this.SetFilter(this.settings, this.channelTree);

            if (this.settings.UseSignalSelection)
            {
                this.channelTree.SetSignalIdFilter(DataProviderType.Pda, this.settings.SelectedPdaIds);
                this.channelTree.SetSignalIdFilter(DataProviderType.Hd, this.settings.SelectedHdIds);
            }
            else
            {
                this.channelTree.SetSignalIdFilter(DataProviderType.Pda, null);
                this.channelTree.SetSignalIdFilter(DataProviderType.Hd, null);
            }

            this.channelTree.SetSignalTreeDisplayMode(DataProviderType.Pda, this.settings.SignalTreeDisplayMode);
            this.channelTree.SetSignalTreeDisplayMode(DataProviderType.Hd, this.settings.SignalTreeDisplayMode);
            this.channelTree.EndStateChange(true);
        }

        /// <summary>
        /// Builds provider flags from the two source switches: both on gives Pda | Hd, and both off
        /// gives None.
        /// </summary>
        private void SetDataProvider(SignalTreeSettings settings, IChannelTree3 channelTree)
        {
            var dataProviders = DataProviderType.None;
            if (settings.UseSourcePda)
                dataProviders |= DataProviderType.Pda;
            if (settings.UseSourceHd)
                dataProviders |= DataProviderType.Hd;
            channelTree.Providers = dataProviders;
        }

        /// <summary>
        /// Each enabled signal type adds one Show flag; for example, only analog and event on gives
        /// ShowSignalsAnalog | ShowSignalsEvent.
        /// </summary>
        private void SetFilter(SignalTreeSettings settings, IChannelTree3 channelTree)
        {
            var filter = ChannelTreeFilter.None;
            if (settings.UseSignalAnalog)
                filter |= ChannelTreeFilter.ShowSignalsAnalog;
            if (settings.UseSignalDigital)
                filter |= ChannelTreeFilter.ShowSignalsDigital;
            if (settings.UseSignalTechnostring)
                filter |= ChannelTreeFilter.ShowSignalsTechnostring;
            if (settings.UseSignalVector)
                filter |= ChannelTreeFilter.ShowSignalsVector;
            if (settings.UseSignalCamera)
                filter |= ChannelTreeFilter.ShowSignalsCamera;
            if (settings.UseSignalEvent)
                filter |= ChannelTreeFilter.ShowSignalsEvent;
            channelTree.Filter = filter;
        }
    }
}
