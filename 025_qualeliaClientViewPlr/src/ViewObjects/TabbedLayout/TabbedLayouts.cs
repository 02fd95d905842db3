/*
 * Hosts a set of saved sub-layouts, one per tab, each loaded through the layout manager from an
 * item in the settings. ApplySettings is the central rebuild: it disposes every existing page and
 * view, then recreates them from settings.Items. LoadFromXml and the properties dialog both end in
 * that rebuild. Each TabPage carries a LayoutTag that links its view to its settings item, and a
 * page is always in exactly one of tabControl.TabPages or hiddenTabs. AdvanceTime reads each
 * item's trigger channels to hide, show or select tabs, then drives only the selected view. Lock,
 * enable, realtime, licensing, interaction and commands are forwarded to the contained views.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.Data;
using qualelia.Plugins;
using qualelia.View.Utility;
using qualelia.Data;
using qualelia.Utility;
using TabControl = Crownwood.DotNetMagic.Controls.TabControl;
using TabPage = Crownwood.DotNetMagic.Controls.TabPage;

namespace qualelia.Client.View.Plr.ViewObjects.TabbedLayout
{
    using TimeRange = qualelia.Client.Data.TimeRange;

    using XmlHelper = qualelia.View.Utility.XmlHelper;

    class TabbedLayouts : IMultiSourceView, IView, IDisposable, IViewWithProperties2, IViewWithProperties, ILicensedView, ILicensedOptionsView, IInteractiveView, ICommandableView, IViewContainer, IInspectraView, IPrintable, ICommandingView, ITabbedView, IViewWithEnable
    {
        /// <summary>
        /// Pairs a loaded sub-layout view with the settings item it came from. Every page's Tag
        /// holds one, and all page lookups cast back to it. The parameterless constructor leaves
        /// View null and creates a fresh item.
        /// </summary>
        private sealed class LayoutTag
        {
            public LayoutTag() : this(null, new TabbedLayoutsSettingsItem()) { }

            public LayoutTag(IView view, TabbedLayoutsSettingsItem item)
            {
                View = view;
                Item = item;
            }

            public IView View { get; set; }
            public TabbedLayoutsSettingsItem Item { get; set; }
            public override string ToString()
            {
                return View.ViewName;
            }
        }

        /// <summary>
        /// ApplySettings rebuilds every tab from this object. The properties control receives the
        /// same instance and edits it in place.
        /// </summary>
        public TabbedLayoutsSettings settings;
        private readonly IViewHost3 viewHost3;
        private readonly IViewLayoutManager viewLayoutManager;
        private readonly CustomTabControl tabControl;
        /// <summary>
        /// Pages hidden by a visibility trigger are parked here with their views still alive, so
        /// ShowTabByItem can reinsert them. Dispose and ApplySettings dispose the pages in both
        /// collections.
        /// </summary>
        private readonly TabPageCollection hiddenTabs;
        /// <summary>
        /// Holds one entry per tab that loaded, in settings order, including tabs parked in
        /// hiddenTabs. It feeds Locked, IsViewEnabled, sub-tab visibility and the IViewContainer
        /// queries.
        /// </summary>
        private List<ContainedView> containedViews;
        /// <summary>
        /// This index is written to and read from XML. ApplySettings clamps it into range before
        /// selecting.
        /// </summary>
        private int selectedLayout; // only used before/after showing control

        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem tsiHideTabs;
        private ToolStripMenuItem tsiHideSublayoutTabs;

        public const string PluginViewType = "TabbedLayouts";

        private bool bLocked;
        private bool bHidden;
        private bool bRealtime;
        private bool bEnabled = true;
        public string ViewName { get; set; } = Properties.Resources.TabbedLayoutsDisplayName;
        private qualelia.View.Utility.ViewPropertiesForm propForm;
        private bool bLicensed;

        private bool bAllowInteraction;
        private string parentPath = string.Empty;

        /// <summary>
        /// Derived from the depth of ParentGUIDPrefix. When true, the context-menu toggles are
        /// disabled and this view does not push sub-tab visibility down.
        /// </summary>
        private bool bNestedTabbedLayout = false;
        /// <summary>
        /// The host is used as IViewHost3 from the start. Two SelectionChanged handlers are
        /// attached: one swaps which view is unhidden, the other notifies browser views. The final
        /// ApplySettings builds tabs from the fresh settings object.
        /// </summary>
        public TabbedLayouts(IViewHost host)
        {
            viewHost3 = host as IViewHost3;
            viewLayoutManager = viewHost3.GetService(typeof(IViewLayoutManager)) as IViewLayoutManager;

            settings = new TabbedLayoutsSettings();

            containedViews = new List<ContainedView>();
            selectedLayout = 0;

            tabControl = new CustomTabControl();
            hiddenTabs = new TabPageCollection();
            tabControl.Style = VisualStyle.IDE2005;
            tabControl.BoldSelectedPage = true;
            tabControl.Appearance = VisualAppearance.MultiDocument;
            tabControl.SelectionChanged += tc_SelectionChanged;
            tabControl.ShowClose = false;
            tabControl.ShowArrows = true;
            tabControl.AllowDragReorder = false;
            tabControl.IDE2005PixelBorder = false;
            tabControl.SelectionChanged += TabControl_SelectionChanged;
            tabControl.MouseUp += TabControl_OnMouseUp;

            contextMenu = new ContextMenuStrip();
            tsiHideTabs = new ToolStripMenuItem(Resources.HideTabs, null, OnHideTabsClick);
            tsiHideSublayoutTabs = new ToolStripMenuItem(Resources.HideTabsSubLayouts, null, OnHideTabsInSubLayoutsClick);
            contextMenu.Items.Add(tsiHideTabs);
            contextMenu.Items.Add(tsiHideSublayoutTabs);
            contextMenu.Items.Add("-");
            contextMenu.Items.Add(Resources.Properties + @"...", Resources.ShowProperties, OnShowProperties);

            ApplySettings(false);
        }

        private void TabControl_OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ShowContextMenu(e.Location);
            }
        }

        /// <summary>
        /// The menu does nothing while locked or disabled. The checked states are only refreshed
        /// for a top-level layout. In a nested layout both toggles are set to disabled instead.
        /// </summary>
        private void ShowContextMenu(Point location)
        {
            if (bLocked || !bEnabled)
                return;

            if (!bNestedTabbedLayout)
            {
                tsiHideTabs.Checked = settings.HideTabs;
                tsiHideSublayoutTabs.Checked = settings.HideTabsSubLayouts;
            }
            else
            {
                tsiHideSublayoutTabs.Enabled = false;
                tsiHideTabs.Enabled = false;
            }

            contextMenu.Show(tabControl, location);
        }

        /// <summary>
        /// Runs on every tab change. It collects every IBrowserView that
        /// ContainedView.GetAllSubViews returns for this container and calls OnAncestorsChanged on
        /// each.
        /// </summary>
        private void TabControl_SelectionChanged(TabControl sender, TabPage oldPage, TabPage newPage)
        {
            IBrowserView[] browsers =
                ContainedView.GetAllSubViews(null, true, false, this)
                    .Select(x => x.View)
                    .OfType<IBrowserView>().ToArray();

            foreach (IBrowserView browser in browsers)
                browser.OnAncestorsChanged();
        }

        /// <summary>
        /// When bSaveSubLayouts is true, sub-layouts are saved before the rebuild, and any failure
        /// there is ignored. The method then disposes all pages, visible and hidden, and rebuilds
        /// from settings.Items. An item whose layout does not load keeps its place, but its layout
        /// name and Guid are cleared.
        /// </summary>
        private void ApplySettings(bool bSaveSubLayouts)
        {
            if (bSaveSubLayouts)
            {
                try
                {
                    viewLayoutManager.SaveCurrentSubLayouts();
                }
                catch (Exception) { }
            }
            // A StartupLayout of 0 or more overrides the remembered index. For example,
            // StartupLayout 2 always opens the third tab, whatever was saved.
            if (settings.StartupLayout > -1)
                selectedLayout = settings.StartupLayout;

            //Remove old tabpages
            foreach (TabPage tabPage in tabControl.TabPages)
                RemoveTabPage(tabPage);
            foreach (TabPage tabPage in hiddenTabs)
                RemoveTabPage(tabPage);
            hiddenTabs.Clear();
            tabControl.TabPages.Clear();
            containedViews.Clear();

            // Collects the names of layouts that could not be loaded, for the warning shown after
            // the rebuild.
            var lstNotWorking = new List<string>();
            foreach (var settingsItem in settings.Items)
            {
                TabPage tabPage = CreateTabPage(settingsItem);
                if (tabPage == null)
                {
                    lstNotWorking.Add(settingsItem.Layout.Name);
                    settingsItem.Layout.Name = string.Empty;
                    settingsItem.Layout.Guid = Guid.Empty;
                    continue;
                }
                tabControl.TabPages.Add(tabPage);
            }

        // With no tabs at all, the method only warns and returns. Tab visibility and RefreshLayout
        // are then not applied.
        if (tabControl.TabPages.Count < 1)
            {
                if (lstNotWorking.Count > 0)
                {
                    MessageBox.Show(
                        string.Format(Resources.TabbedLayouts_LoadErrorText,
                            string.Join(", ", lstNotWorking)),
                        Resources.TabbedLayouts_LoadErrorCaption,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
                return; // no tabs
            }

            // Set active tab
            if (selectedLayout > tabControl.TabPages.Count - 1)
                selectedLayout = 0;

            // When empty string is passed to selected layout, the value is -1.
            if (tabControl.TabPages.Count > 0 && selectedLayout == -1)
                selectedLayout = 0;

            // The selected view is unhidden and its control attached before SelectedIndex is set.
            // Other pages only get their control when tc_SelectionChanged runs for them. For
            // example, a saved index of 5 with three tabs, or -1, has already become 0 above.
            if (tabControl.TabPages[selectedLayout] != null)
            {
                var tag = (LayoutTag) tabControl.TabPages[selectedLayout].Tag;
                tag.View.Hidden = false;
                tabControl.TabPages[selectedLayout].Control = tag.View.MainControl;
            }

            tabControl.SelectedIndex = selectedLayout;

            //Apply tab visibility
            SetTabVisibility(settings.HideTabs ? TabVisibility.Hidden : TabVisibility.Visible);
            // When sub-tabs are not hidden, sub-layouts get Default rather than Visible. A nested
            // view of this type then falls back to its own HideTabs setting through
            // SetTabVisibility.
            SetSubTabVisibility(containedViews, settings.HideTabsSubLayouts ? TabVisibility.Hidden : TabVisibility.Default);

            try
            {
                viewLayoutManager.RefreshLayout();
            }
            catch (Exception) { }

            // The same warning is shown when some tabs loaded but others failed, after the layout
            // has been refreshed.
            if (lstNotWorking.Count > 0)
            {
                MessageBox.Show(
                    string.Format(Resources.TabbedLayouts_LoadErrorText,
                        string.Join(", ", lstNotWorking)),
                    Resources.TabbedLayouts_LoadErrorCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Returns null when LoadLayout gives no view, and the caller records that item as failed.
        /// If LoadLayout throws, the whole object is disposed and a new exception carrying the
        /// resource message is thrown instead. The view starts hidden, and the page name is the
        /// layout Guid and item Guid joined by "+".
        /// </summary>
        private TabPage CreateTabPage(TabbedLayoutsSettingsItem it)
        {
            IView view = null;
            try
            {
                view = viewLayoutManager.LoadLayout(it.Layout.Guid, it.Guid, viewHost3, settings.LockSubLayouts);
            }
            catch (Exception)
            {
                Dispose();
                throw new Exception(qualelia.Client.View.Plr.Properties.Resources.NotEnoughResources);
            }
            if (view == null) return null;

            TabPage tabPage = new TabPage();
            LayoutTag tag = new LayoutTag(view, it);

            view.Hidden = true;
            view.ViewName = it.Name.Resolve(viewHost3);

            tabPage.Name = it.Layout.Guid + "+" + it.Guid;
            tabPage.Title = it.Name.Resolve(viewHost3);
            // Trigger state is reset before the channels are bound below.
            it.TriggerSelect.Initialize();
            it.TriggerVisible.Initialize();

            // Registered here, so containedViews gains an entry only for views that actually
            // loaded.
            var cvi = new ContainedView(view, it.Guid);
            containedViews.Add(cvi);

            // Only runs when this view already has a prefix. A container child gets the prefix
            // extended with its item Guid and "+". Any other commanding child gets the prefix
            // unchanged.
            if (view is ICommandingView cmView && !string.IsNullOrEmpty(this.ParentGUIDPrefix))
            {
                if (view is IViewContainer)
                    cmView.ParentGUIDPrefix = this.ParentGUIDPrefix + it.Guid.ToString() + "+";
                else
                    cmView.ParentGUIDPrefix = this.ParentGUIDPrefix;
            }

            // Selected and Visible hold the channel ids whose values drive this tab's selection
            // and visibility in AdvanceTime.
            AddReference(it.TriggerSelect, it.Selected);
            AddReference(it.TriggerVisible, it.Visible);

            tabPage.Tag = tag;

            // The event is raised right after attaching, so listeners learn the child's option
            // licenses as soon as the tab exists.
            AttachLicenseEvents(view);
            TriggerLicenseChanged(view);

            return tabPage;
        }

        private void AttachLicenseEvents(IView view)
        {
            var optionsView = view as ILicensedOptionsView;
            if (optionsView != null)
                optionsView.OptionLicensesChanged += OnOptionLicensesChanged;
        }

        private void DetachLicenseEvents(IView view)
        {
            var optionsView = view as ILicensedOptionsView;
            if (optionsView != null)
                optionsView.OptionLicensesChanged -= OnOptionLicensesChanged;
        }

        private void TriggerLicenseChanged(IView view)
        {
            if (view is ILicensedOptionsView)
                OnOptionLicensesChanged(view, EventArgs.Empty);
        }

        /// <summary>
        /// Re-raises a child's license change on this view, keeping the child as sender.
        /// </summary>
        private void OnOptionLicensesChanged(object sender, EventArgs e)
        {
            OptionLicensesChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Releases both trigger channel references, unhooks the license handler, and disposes the
        /// view and the page. It does not touch containedViews, so callers clear that list
        /// themselves.
        /// </summary>
        private void RemoveTabPage(TabPage tabPage)
        {
            LayoutTag tag = (LayoutTag) tabPage.Tag;
            RemoveReference(tag.Item.TriggerSelect);
            RemoveReference(tag.Item.TriggerVisible);
            DetachLicenseEvents(tag.View);
            tag.View.Dispose();
            tabPage.Dispose();
        }

        /// <summary>
        /// Keeps at most one sub-view unhidden. The old page's view is hidden and the new page's
        /// view is shown, with its control attached to the page only at this point.
        /// </summary>
        private void tc_SelectionChanged(TabControl sender, TabPage oldPage, TabPage newPage)
        {
            if (oldPage != null)
            {
                LayoutTag tag = (LayoutTag) oldPage.Tag;
                tag.View.Hidden = true;
            }
            if (newPage == null) return;
            LayoutTag tag2 = (LayoutTag) newPage.Tag;
            tag2.View.Hidden = false;
            newPage.Control = tag2.View.MainControl;
        }

        /// <summary>
        /// Recurses depth-first through every IViewContainer. The visibility is applied to each
        /// ITabbedView at every depth, nested TabbedLayouts included.
        /// </summary>
        private void SetSubTabVisibility(List<ContainedView> viewList, TabVisibility visibility)
        {
            foreach (ContainedView cv in viewList)
            {
                (cv.View as ITabbedView)?.SetTabVisibility(visibility);

                if (cv.View is IViewContainer container)
                {
                    SetSubTabVisibility(container.GetContainedViews(null), visibility);
                }
            }
        }

        /// <summary>
        /// Flips the stored setting and applies it to this control at once. The change persists
        /// only when the settings are next saved to XML.
        /// </summary>
        private void OnHideTabsClick(object sender, EventArgs e)
        {
            settings.HideTabs = !settings.HideTabs;
            tsiHideTabs.Checked = settings.HideTabs;

            SetTabVisibility(settings.HideTabs ? TabVisibility.Hidden : TabVisibility.Visible);
        }

        /// <summary>
        /// Flips the sub-layout setting and pushes it through all nested views. Not hidden maps to
        /// Default, so each nested view falls back to its own setting.
        /// </summary>
        private void OnHideTabsInSubLayoutsClick(object sender, EventArgs e)
        {
            settings.HideTabsSubLayouts = !settings.HideTabsSubLayouts;
            tsiHideSublayoutTabs.Checked = settings.HideTabsSubLayouts;

            SetSubTabVisibility(containedViews, settings.HideTabsSubLayouts ? TabVisibility.Hidden : TabVisibility.Default);
        }

        /// <summary>
        /// Does nothing if the trigger is already bound to this id. Otherwise the old reference is
        /// released first, and the first channel returned by AddReferencesEx is bound. With no
        /// IDataProvider2 service or an empty result, the trigger is left unbound.
        /// </summary>
        private void AddReference(TriggerChannel channel, string id)
        {
            if (null != channel.Channel && id == channel.Channel.Id)
                return;

            if (null != channel.Channel)
                RemoveReference(channel);

            IChannelInfo2[] res;
            IDataProvider2 dp = viewHost3.GetService(typeof(IDataProvider2)) as IDataProvider2;
            if (null == dp) return;
            dp.AddReferencesEx(new string[] {id}, out res);
            if (res != null && res.Length > 0)
                channel.Channel = res[0];
        }

        /// <summary>
        /// Releases the reference through the host's data provider, clears the channel and resets
        /// the trigger state. An unbound trigger is left alone.
        /// </summary>
        private void RemoveReference(TriggerChannel channel)
        {
            if (null == channel.Channel) return;
            viewHost3.DataProvider.RemoveReferences(new string[] {channel.Channel.Id});
            channel.Channel = null;
            channel.Initialize();

        }

        /// <summary>
        /// Searches visible pages only, comparing items by reference. An item whose tab is parked
        /// in hiddenTabs cannot be selected this way.
        /// </summary>
        private void SelectTabByItem(TabbedLayoutsSettingsItem settingsItem)
        {
            TabPage tabPage = null;

            foreach (TabPage tp in tabControl.TabPages)
            {
                if (((LayoutTag) tp.Tag).Item == settingsItem)
                {
                    tabPage = tp;
                    break;
                }
            }

            if (tabPage == null) return;

            tabControl.SelectedTab = tabPage;
        }

        /// <summary>
        /// Searches visible pages only, so hiding an already hidden tab does nothing. The page
        /// moves to hiddenTabs and its view stays alive.
        /// </summary>
        private void HideTabByItem(TabbedLayoutsSettingsItem settingsItem)
        {
            TabPage tabPage = null;

            foreach (TabPage tp in tabControl.TabPages)
            {
                if (((LayoutTag) tp.Tag).Item == settingsItem)
                {
                    tabPage = tp;
                    break;
                }
            }

            if (tabPage == null)
                return;
            hiddenTabs.Add(tabPage);
            if (tabControl.TabPages.Contains(tabPage))
                tabControl.TabPages.Remove(tabPage);
        }

        /// <summary>
        /// The shown tab is inserted right after the nearest earlier settings item that is
        /// currently visible. For items A, B, C, D with B and C hidden, showing C checks B (not
        /// visible), then finds A at index 0, so C goes to index 1.
        /// </summary>
        private void ShowTabByItem(TabbedLayoutsSettingsItem it)
        {
            TabPage tabPage = null;

            foreach (TabPage tp in hiddenTabs)
            {
                if (((tp.Tag as LayoutTag)?.Item) == it)
                {
                    tabPage = tp;
                    break;
                }
            }

            if (tabPage == null)
                return;

            int i = settings.Items.IndexOf(it);

            // laatste tab is altijd failcode
            int nTab = 0;
            bool bIsIn = false;

            // The scan starts from the item just before it. If the item is not in settings,
            // IndexOf returns -1, the loop never runs, and the tab goes to index 0.
            while (--i >= 0)
            {
                if (bIsIn) break;
                for (int t = 0; t < tabControl.TabPages.Count; t++)
                {
                    var tag = (LayoutTag)tabControl.TabPages[t].Tag;
                    if (tag.Item == settings.Items[i])
                    {
                        nTab = t + 1;
                        bIsIn = true;
                        break;
                    }
                }
            }
            tabControl.TabPages.Insert(nTab, tabPage);
            if (hiddenTabs.Contains(tabPage))
                hiddenTabs.Remove(tabPage);
        }

        /// <summary>
        /// Only contained views that are IViewContainers are examined. A match is either the
        /// container itself or one of its direct contained views of the same ViewType as the given
        /// view.
        /// </summary>
        public bool IsViewInOneOfTheTabs(IView view)
        {
            foreach (ContainedView childView in this.containedViews)
            {
                if (childView.View is IViewContainer iViewContainer)
                {
                    if (iViewContainer == view)
                    {
                        // TL view zit in één van zijn views.
                        return true;
                    }

                    foreach (ContainedView subView in iViewContainer.GetContainedViews(view.ViewType))
                    {
                        if (subView.View == view)
                        {
                            // Gegeven view zit in deze TL view.
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #region IView implementation
        public Control MainControl => tabControl;

        public string ViewType => PluginViewType;

        /// <summary>
        /// When LockSubLayouts is set, every sub-view stays locked whatever value this property
        /// gets. For example, Locked = false still leaves the children locked; otherwise they
        /// follow this view.
        /// </summary>
        public bool Locked
        {
            get => bLocked;
            set
            {
                bLocked = value;

                bool bLock = settings.LockSubLayouts ? settings.LockSubLayouts : bLocked;

                // zet alle tabbladen op locked
                foreach (ContainedView cv in this.containedViews)
                {
                    cv.View.Locked = bLock;
                }
            }
        }

        /// <summary>
        /// Pushes the state to the tab control and to every contained view, including tabs parked
        /// in hiddenTabs.
        /// </summary>
        public bool IsViewEnabled
        {
            get => bEnabled;
            set
            {
                bEnabled = value;
                tabControl.Enabled = bEnabled;

                // zet alle subviews op enabled.
                foreach (ContainedView cv in this.containedViews)
                {
                    cv.SetViewEnabled(bEnabled);
                }
            }
        }

        /// <summary>
        /// Hiding hides the view of every visible page. Unhiding shows only the selected page's
        /// view, keeping the one-visible-view rule that tc_SelectionChanged maintains.
        /// </summary>
        public bool Hidden
        {
            get => bHidden;
            set
            {
                bHidden = value;

                if (bHidden)
                {
                    foreach (object tpo in tabControl.TabPages)
                        ((tpo as TabPage)?.Tag as LayoutTag).View.Hidden = bHidden;
                }
                else
                {
                    TabPage tp = tabControl.SelectedTab;
                    if (tp != null)
                        (tp.Tag as LayoutTag).View.Hidden = bHidden;
                }
            }
        }

        /// <summary>
        /// Only the views of pages currently in the tab control receive the new value.
        /// </summary>
        public bool Realtime
        {
            get => bRealtime;
            set
            {
                bRealtime = value;
                foreach (object tpo in tabControl.TabPages)
                    (((TabPage) tpo).Tag as LayoutTag).View.Realtime = bRealtime;
            }
        }

        public TimeSpan UpdateTime
        {
            get { return TimeSpan.FromMilliseconds(50); }
        }

        /// <summary>
        /// Pass 1 handles visibility triggers and pass 0 handles selection triggers, so a tab shown
        /// in this step can be selected in the same step. Each trigger's end time comes from the
        /// advanceInfos entry at its channel's ProviderId. Then only the selected view is advanced.
        /// </summary>
        public void AdvanceTime(AdvanceInfo[] advanceInfos)
        {
            // loop door de tabitems en update de tijden
            TabbedLayoutsSettingsItem itemToSelect = null;
            long tSelectTime = -1;
            for (int pass = 1; pass >= 0; --pass)
            {
                foreach (TabbedLayoutsSettingsItem item in settings.Items)
                {
                    TriggerChannel trigger = pass == 0 ? item.TriggerSelect : item.TriggerVisible;
                    if (trigger == null) continue;
                    IChannelInfo2 ch = trigger.Channel;
                    long oldTime;
                    float oldVal;
                    Int64 endTime;
                    if (ch == null) continue;

                    oldTime = trigger.CurrentX;
                    oldVal = trigger.CurrentVal;

                    var advanceInfo = advanceInfos[ch.ProviderId];
                    endTime = advanceInfo.AdvanceTime;

                    // With no data, the trigger position simply moves to the end time, so no edges
                    // are ever seen.
                    if (ch.Data == null) //set time artificially
                    {
                        trigger.CurrentX = endTime;
                        continue;
                    }
                    // A negative position marks the first update. The trigger takes the end time
                    // and the value at the old position, and no edges are evaluated yet.
                    if (oldTime < 0) //first update
                    {
                        trigger.CurrentX = endTime;
                        trigger.CurrentVal = ch.Data.GetFloat(oldTime);
                        continue;
                    }

                    TimeRange tr = new TimeRange(oldTime, endTime);

                    // Read receives the range by ref and may adjust it. The trigger position later
                    // becomes tr.End.
                    IChannelDataIterator DI = ch.Data.Read(ref tr);
                    if (null == DI || tr.IsEmpty) continue;
                    TabbedLayoutsSettingsItem lastChange = null;
                    TabbedLayoutsSettingsItem lastChange2 = null;
                    // Each sample is compared with the value stored before this read. A change to
                    // 1 from 0 or NaN counts as rising, and a change to 0 from 1 or NaN counts as
                    // falling. For visibility, the last edge of this read wins: rising shows the
                    // tab, falling hides it.
                    while (!DI.IsEob())
                    {
                        float newVal = DI.CurrentFloat;
                        if (!Single.IsNaN(newVal) && newVal != oldVal)
                        {
                            trigger.CurrentX = DI.CurrentX;

                            if (newVal == 1 && (oldVal == 0 || Single.IsNaN(oldVal)))
                            {
                                if (pass != 0)
                                {
                                    lastChange2 = null;
                                    lastChange = item;
                                }
                                else
                                {
                                    // Across all items, the latest rising selection edge wins. For
                                    // example, if A rises at 100 and B rises at 250, B is
                                    // selected.
                                    if (null == itemToSelect || tSelectTime < DI.CurrentX)
                                    {
                                        itemToSelect = item;
                                        tSelectTime = DI.CurrentX;
                                    }
                                }
                            }
                            else if (newVal == 0 && (oldVal == 1 || Single.IsNaN(oldVal)))
                            {
                                if (pass == 1)
                                {
                                    lastChange2 = item;
                                    lastChange = null;
                                }
                            }

                            trigger.CurrentVal = newVal;
                        }
                        DI.Next();
                    }
                    trigger.CurrentX = tr.End;
                    if (pass == 1)
                    {
                        if (null != lastChange2)
                            HideTabByItem(lastChange2);
                        else if (null != lastChange)
                            ShowTabByItem(lastChange);
                    }
                }
            }
            if (null != itemToSelect)
                SelectTabByItem(itemToSelect);


            // Stops when there is no selected page or its tag or view is missing.
            if (tabControl.SelectedTab?.Tag as LayoutTag is var tag02 && tag02?.View == null) return;

            var view = (tabControl.SelectedTab.Tag as LayoutTag)?.View;

            // A multi-source view receives the whole array. Any other view receives only the first
            // source's time and resync flag.
            AdvanceInfo advanceInfo0 = advanceInfos[0];
            if (view is IMultiSourceView multiView)
                multiView.AdvanceTime(advanceInfos);
            else
                view?.AdvanceTime(advanceInfo0.AdvanceTime, advanceInfo0.Resynchronize);
        }

        /// <summary>
        /// Left empty: this view is advanced through the multi-source overload above.
        /// </summary>
        public void AdvanceTime(long timeRef, bool bTimeResync)
        {
        }

        public void HandleBeginDrag()
        {
        }

        public void HandleEndDrag()
        {
        }

        public event EventHandler BeginDrag;
        public event EventHandler EndDrag;

        /// <summary>
        /// The views of visible pages are refreshed and their triggers reset. Then every item is
        /// passed to ShowTabByItem, which reinserts every parked tab in settings order.
        /// </summary>
        public void OnChannelsUpdated()
        {
            foreach (object tpo in tabControl.TabPages)
            {
                LayoutTag tag = (LayoutTag) ((TabPage) tpo).Tag;
                tag.View.OnChannelsUpdated();

                tag.Item.TriggerSelect.Initialize();
                tag.Item.TriggerVisible.Initialize();
            }
            // restore hidden tabs
            foreach (var settingsItem in settings.Items)
            {
                ShowTabByItem(settingsItem);
            }

        }

        protected void OnBeginDrag(EventArgs e)
        {
            BeginDrag?.Invoke(this, e);
        }

        protected void OnEndDrag(EventArgs e)
        {
            EndDrag?.Invoke(this, e);
        }

        /// <summary>
        /// The current tab index is saved first. Unless LockSubLayouts is set, each contained view
        /// writes its own XML after this element closes, as a sibling rather than a child.
        /// </summary>
        public void SaveToXml(XmlTextWriter xmlOut)
        {
            selectedLayout = tabControl.SelectedIndex;

            xmlOut.WriteStartElement("TabbedLayoutsViewObject");

            XmlHelper.AddElement(xmlOut, "SelectedLayout", selectedLayout);
            settings.SaveToXml(viewHost3, xmlOut);

            xmlOut.WriteEndElement();

            // if locked we don't save the sub layouts individually
            if (settings.LockSubLayouts) return;
            foreach (ContainedView cv in this.containedViews)
            {
                cv.View.SaveToXml(xmlOut);
            }
        }

        /// <summary>
        /// Accepts either the parent node or the TabbedLayoutsViewObject element itself. The index
        /// defaults to 0, and loading ends in a full rebuild.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            XmlNode nodeViewObject = xmlIn["TabbedLayoutsViewObject"];
            if (null != nodeViewObject)
                xmlIn = nodeViewObject;

            selectedLayout = XmlHelper.LoadElementInt(xmlIn, "SelectedLayout", 0);
            settings.LoadFromXml(xmlIn);
            CompleteLayoutInfo();

            ApplySettings(false);
        }

        /// <summary>
        /// Iterates backwards so that RemoveAt does not shift items not yet visited. Items whose
        /// layout Guid no longer exists are dropped, and the rest take the current layout name.
        /// </summary>
        private void CompleteLayoutInfo()
        {
            // fill in missing information of layouts after loading
            Dictionary<Guid, string> allExistingLayouts = viewLayoutManager.GetLayouts();
            var items = settings.Items;
            for (int i = items.Count - 1; i >= 0; --i)
            {
                var layout = items[i].Layout;
                string name;
                if (allExistingLayouts.TryGetValue(layout.Guid, out name))
                    layout.Name = name;
                else
                    items.RemoveAt(i);
            }
        }
        #endregion


        /// <summary>
        /// Does nothing: the only channels this view uses are the trigger ids from its settings.
        /// </summary>
        public void AddChannel(string id)
        {

        }

        /// <summary>
        /// Adds the id of each bound trigger. The same id appears twice if two triggers use it.
        /// </summary>
        public void GetChannels(List<string> channels)
        {
            foreach (var tab in settings.Items)
            {
                if (tab.TriggerSelect.Channel != null)
                    channels.Add(tab.TriggerSelect.Channel.Id);
                if (tab.TriggerVisible.Channel != null)
                    channels.Add(tab.TriggerVisible.Channel.Id);
            }
        }

        #region IViewContainer members
        /// <summary>
        /// An empty type returns the live list itself. Any other type returns a new filtered list.
        /// </summary>
        public List<ContainedView> GetContainedViews(string viewType)
        { // returns information about all or selected settings.Items
            return string.IsNullOrEmpty(viewType) ? containedViews : containedViews.FindAll(v => v.View.ViewType == viewType);
        }

        public Image GetContainedImage(string viewType)
        {
            var viewObjTypeInfo = ViewObjectManager.GetViewObjectInfo(viewType);
            return viewObjTypeInfo?.Image;
        }

        public ContainedView GetContainedView(Guid guid)
        {
            return this.containedViews.Find(vi => vi.Guid.Equals(guid));
        }
        #endregion

        #region ITabbedView members
        /// <summary>
        /// Finds the contained view whose Guid equals the selected page's item Guid.
        /// </summary>
        public ContainedView GetActiveView()
        {
            if (tabControl.SelectedTab == null) return null;
            return containedViews.Find(vi => vi.Guid.Equals((tabControl.SelectedTab.Tag as LayoutTag)?.Item.Guid));
        }

        /// <summary>
        /// Looks up by Guid, then selects the visible page holding the same view object. A tab
        /// parked in hiddenTabs cannot be activated this way.
        /// </summary>
        public void SetActiveView(ContainedView view)
        {
            var inContainer = this.containedViews.Find(vi => vi.Guid == view.Guid);

            if (inContainer == null) return;
            foreach(TabPage tabPage in tabControl.TabPages)
            {
                if((tabPage.Tag as LayoutTag).View == inContainer.View)
                {
                    tabControl.SelectedTab = tabPage;
                    break;
                }
            }
        }
        #endregion

        #region IDisposable implementation
        /// <summary>
        /// Also runs from CreateTabPage when a layout fails to load. It disposes every page and
        /// view, hidden ones included, along with the menu, the control and any properties form.
        /// </summary>
        public void Dispose()
        {
            contextMenu?.Dispose();
            foreach (TabPage tabPage in tabControl.TabPages)
                RemoveTabPage(tabPage);
            tabControl.TabPages.Clear();
            foreach (TabPage tabPage in hiddenTabs)
                RemoveTabPage(tabPage);
            hiddenTabs.Clear();

            tsiHideTabs?.Dispose();
            tsiHideSublayoutTabs?.Dispose();

            if (!tabControl.IsDisposed)
                tabControl.Dispose();
            if (propForm != null && !propForm.IsDisposed)
                propForm.Dispose();
        }
        #endregion

        #region IPropertiesView
        /// <summary>
        /// The current index is remembered so that a rebuild on apply reopens the same tab, unless
        /// StartupLayout overrides it. The dialog is modal. Every apply runs OnApplyProperties, and
        /// the handler is removed after the dialog closes.
        /// </summary>
        public void ShowProperties(IWin32Window parent)
        {
            if (bLocked) return;
            BeforePropertiesShown?.Invoke(null, this);

            selectedLayout = tabControl.SelectedIndex;

            GenericViewProperties viewProperties = new GenericViewProperties();
            // The last argument tells the settings control whether tabs are currently shown.
            IViewPreferencesNode mainNode = viewProperties.AddNode(Resources.TabbedLayoutsDisplayName, Resources.tabbedlayouts_small, null, () => new TabbedLayoutsSettingsControl(settings, viewHost3, this.ParentGUIDPrefix, tabControl.HideTabsMode == HideTabsModes.ShowAlways), false);

            PropertiesShown?.Invoke(mainNode, this);
            viewProperties.Save += OnApplyProperties;

            propForm = new ViewPropertiesForm(viewProperties);
            propForm.ShowDialog(parent);

            propForm.Dispose();
            viewProperties.Save -= OnApplyProperties;
        }

        private void OnShowProperties(object sender, EventArgs e)
        {
            ShowProperties(FormHelper.FindForm(tabControl));
        }

        /// <summary>
        /// Saves the sub-layouts and rebuilds all tabs from the edited settings, then notifies
        /// listeners and keeps the properties form on top.
        /// </summary>
        private void OnApplyProperties(object sender, EventArgs e)
        {
            ApplySettings(true);
            PropertiesApplied?.Invoke(null, this);
            propForm.TopMost = true;
        }

        // event raised before the user interface for the properties is shown
        public event DynamicPropertiesEventHandler BeforePropertiesShown;

        // event raised after user interface is shown to add dynamic pages and initialize them
        public event DynamicPropertiesEventHandler PropertiesShown;

        // event raised after properties are applied to add extra properties to be saved
        public event DynamicPropertiesEventHandler PropertiesApplied;
        #endregion

        #region ILicencedView
        public int RequiredLicense => 148;

        /// <summary>
        /// The value is passed on only to child views that require the same license number as this
        /// view.
        /// </summary>
        public bool Licensed
        {
            get => bLicensed;
            set
            {
                bLicensed = value;

                foreach (object tpo in tabControl.TabPages)
                {
                    if ((((tpo as TabPage)?.Tag as LayoutTag).View as ILicensedView) is var licensedView &&
                        licensedView != null && licensedView.RequiredLicense == RequiredLicense)
                        licensedView.Licensed = bLicensed;
                }
            }
        }
        #endregion

        #region ILicensedOptionsView interface
        /// <summary>
        /// Concatenates the option licenses of the visible pages' views in page order, keeping
        /// duplicates.
        /// </summary>
        public int[] GetOptionLicenses()
        {
            var licenses = new List<int>();
            foreach (object tpo in tabControl.TabPages)
            {
                if ((((tpo as TabPage)?.Tag as LayoutTag).View as ILicensedOptionsView) is var ilView &&
                    ilView != null)
                    licenses.AddRange(ilView.GetOptionLicenses());
            }
            return licenses.ToArray();
        }

        /// <summary>
        /// The own license list and childViews are both built by walking the visible pages in the
        /// same order, so the helper can split the values across the children. Parked tabs are not
        /// included.
        /// </summary>
        public void SetOptionLicenseValues(byte[] values)
        {
            var ownLic = GetOptionLicenses();

            // loop door de mogelijke views

            var lstTabPages = new List<TabPage>();

            foreach (object tpo in tabControl.TabPages) lstTabPages.Add(tpo as TabPage);

            var childViews = lstTabPages
                .Select(x => x.Tag as LayoutTag)
                .Where(x => x != null)
                .Cast<LayoutTag>()
                .Select(x => x.View as ILicensedOptionsView)
                .Where(x => x != null)
                .ToList();

            LicensedOptionsHelper.SetOptionLicenseValues(ownLic, values, childViews);
        }

        public event EventHandler OptionLicensesChanged;
        #endregion

        #region IInteractiveView members
        /// <summary>
        /// Only the views of visible pages receive the setting.
        /// </summary>
        public bool AllowInteraction
        {
            get => bAllowInteraction;
            set
            {
                bAllowInteraction = value;

                foreach (object tpo in tabControl.TabPages)
                {
                    if ((((tpo as TabPage)?.Tag as LayoutTag).View as IInteractiveView) is var iView && iView != null)
                        iView.AllowInteraction = bAllowInteraction;
                }
            }
        }
        #endregion

        #region ICommandableView members
        /// <summary>
        /// Combines with bitwise OR the command types of the visible pages' commandable views.
        /// </summary>
        public ViewCommandType SupportedCommandTypes
        {
            get
            {
                ViewCommandType res = ViewCommandType.Unknown;
                foreach (object tpo in tabControl.TabPages)
                {
                    if ((((LayoutTag) ((TabPage) tpo).Tag).View as ICommandableView) is var view && view != null)
                        res |= view.SupportedCommandTypes;
                }
                return res;
            }
        }

        /// <summary>
        /// Each visible child whose supported types overlap the command's type receives the
        /// command.
        /// </summary>
        public void ExecuteCommand(IViewCommand command)
        {
            if (command == null) return;
            foreach (object tpo in tabControl.TabPages)
            {
                if ((((LayoutTag) ((TabPage) tpo).Tag).View as ICommandableView) is var view && view != null && 
                    (view.SupportedCommandTypes & command.Type) != 0)
                    view.ExecuteCommand(command);
            }
        }
        #endregion

        #region ICommandingView members

        /// <summary>
        /// Every visible child gets the prefix extended with its item Guid and "+", whether or not
        /// it is a container. The nested flag comes from the count of "+"-separated parts after
        /// trimming trailing "+": for example, "p1+p2+p3+p4+p5" has 5 parts, and (5 − 2) % 3 == 0,
        /// so it counts as nested. An empty prefix gives 1 part and does not.
        /// </summary>
        public string ParentGUIDPrefix
        {
            get => parentPath;
            set
            {
                parentPath = value;

                foreach (TabPage tp in tabControl.TabPages)
                {
                    var tag = tp.Tag as LayoutTag;
                    if (tag.View is ICommandingView view)
                        view.ParentGUIDPrefix = value + tag.Item.Guid.ToString() + "+";
                }

                string[] split = parentPath.TrimEnd('+').Split('+');
                bNestedTabbedLayout = split.Length > 2 && (split.Length - 2) % 3 == 0;
                if (bNestedTabbedLayout)
                {
                    return;
                }
                SetSubTabVisibility(containedViews, settings.HideTabsSubLayouts ? TabVisibility.Hidden : TabVisibility.Default);
            }
        }
        #endregion

        #region IInspectraView members
        /// <summary>
        /// Forwards the time only to the visible pages' views that implement IInspectraView.
        /// </summary>
        public void AdvanceInspectraTime(long inspectraRefTime)
        {
            foreach (object tpo in tabControl.TabPages)
            {
                (((tpo as TabPage)?.Tag as LayoutTag).View as IInspectraView)
                    ?.AdvanceInspectraTime(inspectraRefTime);
            }
        }
        #endregion

        #region  IPrintable members
        public Size PixelSize => tabControl.ClientSize;
        /// <summary>
        /// Maps the control's client area proportionally onto the print rectangle. The header is
        /// drawn only when tabs are shown, and it returns the remaining area for the content.
        /// Without an IPrintable view, the page control itself is used, or an image of it.
        /// </summary>
        public void Print(Graphics printGfx, Rectangle printRect)
        {
            if (tabControl.SelectedTab == null) return;
            var printLayout = new ProportionalPrintLayout(tabControl.ClientRectangle, printRect);
            Pen pen = Pens.DarkGray;
            Font fontText = new Font("Arial", 8);
            Font fontTextBold = new Font(fontText, FontStyle.Bold);
            Color selectedColorText = Color.White;
            Color selectedColorBackground = Color.FromArgb(230, 230, 230);

            Rectangle tabRect = printLayout.GetRectangle(tabControl.RectangleToClient(tabControl.RectangleToScreen(tabControl.ClientRectangle)));
            printGfx.SetClip(tabRect);

            if (tabControl.HideTabsMode == HideTabsModes.ShowAlways)
            {
                tabRect = TabControlPrinter.PrintHeader(printGfx, tabControl, fontText, fontTextBold, selectedColorText, selectedColorBackground, pen, tabRect);
                printGfx.SetClip(tabRect);
            }

            IPrintable printable = null;
            var tag = tabControl.SelectedTab.Tag as LayoutTag;
            if (tag != null)
                printable = tag.View as IPrintable;

            if (printable == null)
            {
                Control c = tabControl.SelectedTab.Control;
                printable = c as IPrintable ?? new PrintableControlImage(c);
            }
            printable.Print(printGfx, tabRect);

            fontText.Dispose();
            fontTextBold.Dispose();

        }
        #endregion

        #region ITabbedView members
        /// <summary>
        /// Default falls back to this view's own HideTabs setting. Hidden always hides the tabs,
        /// and any other value always shows them.
        /// </summary>
        public void SetTabVisibility(TabVisibility visibility)
        {
            if (visibility == TabVisibility.Default)
            {
                tabControl.HideTabsMode = settings.HideTabs ? HideTabsModes.HideAlways : HideTabsModes.ShowAlways;
            }
            else if (visibility == TabVisibility.Hidden)
            {
                tabControl.HideTabsMode = HideTabsModes.HideAlways;
            }
            else
            {
                tabControl.HideTabsMode = HideTabsModes.ShowAlways;
            }
        }

        #endregion

    }
}
