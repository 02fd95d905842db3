/*
 * Keeps the settings of a tabbed layout and moves them to and from XML: an ordered list of tabs,
 * each pointing at a layout and optionally at a visibility channel and a selection channel, plus
 * tab-hiding flags, a sub-layout lock and a startup tab index. TabbedLayoutsSettingsControl edits
 * these settings. LoadProperties copies settings.Items into a list bound to the grid, and the
 * buttons and checkboxes then change that copy and a separate startupLayout index. Only
 * SaveProperties writes the edits back into the shared TabbedLayoutsSettings. The constructor must
 * run first, because it fetches the available layouts and the editable-layout map that the
 * sub-layout lock check relies on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using qualelia.Utility;
using qualelia.View.Utility;
using qualelia.View.Utility.UserStrings.UI;
using qualelia.View.Utility.UserStrings.UI.GridEdit;


namespace qualelia.Client.View.Plr.ViewObjects.TabbedLayout
{
    using XmlHelper = qualelia.View.Utility.XmlHelper;

    internal class TabbedLayoutsSettings
    {
        /// <summary>
        /// Marks a Visible or Selected value that has no channel; it is written as an empty Visible
        /// or Selected element and is read back from one.
        /// </summary>
        private const string InvalidId = "unassigned";
        public List<TabbedLayoutsSettingsItem> Items;

        public TabbedLayoutsSettings()
        {
            Items = new List<TabbedLayoutsSettingsItem>();
            HideTabs = false;
            HideTabsSubLayouts = false;
            LockSubLayouts = false;
        }

        public bool HideTabs { get; set; }

        public bool HideTabsSubLayouts { get; set; }

        public bool LockSubLayouts { get; set; }

        /// <summary>
        /// Zero-based index into Items of the tab shown at startup; the control uses -1 to mean
        /// that no startup tab is chosen.
        /// </summary>
        public int StartupLayout { get; set; }

        /// <summary>
        /// Writes one TabbedLayoutsSettings element holding the four flags and a TabbedItems list,
        /// using the element names that LoadFromXml looks up; viewHost3 is not used here.
        /// </summary>
        public void SaveToXml(IViewHost3 viewHost3, XmlTextWriter xmlOut)
        {
            xmlOut.WriteStartElement("TabbedLayoutsSettings");
            XmlHelper.AddElement(xmlOut, "HideTabs", HideTabs);
            XmlHelper.AddElement(xmlOut, "HideTabsSubLayouts", HideTabsSubLayouts);
            XmlHelper.AddElement(xmlOut, "LockSubLayouts", LockSubLayouts);
            XmlHelper.AddElement(xmlOut, "StartupLayout", StartupLayout);

            xmlOut.WriteStartElement("TabbedItems");
            foreach (TabbedLayoutsSettingsItem item in Items)
            {
                xmlOut.WriteStartElement("TabbedItem");

                item.Name.SaveToXml(xmlOut, "Name");                
                // Layouts are stored by Guid, and only a layout with Guid.Empty falls back to its
                // name; for example, a tab whose layout was never picked is written with an empty
                // name.
                XmlHelper.AddElement(xmlOut, "Layout", item.Layout.Guid == Guid.Empty ? item.Layout.Name : item.Layout.Guid.ToString());
                xmlOut.WriteStartElement("Visible");
                // An unassigned channel yields an empty Visible element with no ChannelID child,
                // which LoadFromXml detects through HasChildNodes.
                if (item.Visible != InvalidId)
                {
                    XmlHelper.AddElement(xmlOut, "ChannelID", item.Visible);
                }
                xmlOut.WriteEndElement();
                xmlOut.WriteStartElement("Selected");
                if (item.Selected != InvalidId)
                {
                    XmlHelper.AddElement(xmlOut, "ChannelID", item.Selected);
                }
                xmlOut.WriteEndElement();
                // The item Guid is written for every tab, because LoadFromXml passes it straight
                // to the Guid constructor.
                XmlHelper.AddElement(xmlOut, "Guid", item.Guid.ToString());

                xmlOut.WriteEndElement();
            }
            xmlOut.WriteEndElement();
            
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Expects the parent of a TabbedLayoutsSettings element; if that element is missing, the
        /// current values and Items stay as they are. Otherwise the flags and StartupLayout are
        /// read and Items is rebuilt, and a missing TabbedItems list leaves Items empty.
        /// </summary>
        public void LoadFromXml(XmlNode xmlIn)
        {
            XmlNode tabbedLayoutNode = xmlIn["TabbedLayoutsSettings"];
            if (tabbedLayoutNode == null) return;
            HideTabs = XmlHelper.LoadElementBool(tabbedLayoutNode, "HideTabs", true);
            HideTabsSubLayouts = XmlHelper.LoadElementBool(tabbedLayoutNode, "HideTabsSubLayouts", true);
            LockSubLayouts = XmlHelper.LoadElementBool(tabbedLayoutNode, "LockSubLayouts", false);
            StartupLayout = XmlHelper.LoadElementInt(tabbedLayoutNode, "StartupLayout", -1);
            // Clearing first keeps a second load from appending to the tabs of an earlier one.
            Items.Clear();
            XmlNode tabbedItemsNodes = tabbedLayoutNode["TabbedItems"];
            if (tabbedItemsNodes == null) return;
            foreach (XmlNode itemNode in tabbedItemsNodes.ChildNodes)
            {
                UserString name = UserString.FromString(string.Empty);
                XmlElement userStringNode = itemNode["Name"];
                name.LoadFromXml(userStringNode);
                
                string loadLayout = XmlHelper.LoadElementString(itemNode, "Layout", string.Empty);
                XmlNode runVisibleNode = itemNode["Visible"];
                string visible = InvalidId;
                // An empty element means unassigned, so InvalidId stays; if the element has
                // children but no ChannelID, the value also falls back to InvalidId.
                if (runVisibleNode.HasChildNodes)
                {
                    visible = XmlHelper.LoadElementString(runVisibleNode, "ChannelID", InvalidId);
                }
                XmlNode runNode = itemNode["Selected"];
                string run = InvalidId;
                if (runNode.HasChildNodes)
                {
                    run = XmlHelper.LoadElementString(runNode, "ChannelID", InvalidId);
                }
                // The Guid constructor throws FormatException on an empty or malformed string, so
                // an item without a valid Guid element stops the load partway, after Items was
                // already cleared.
                var guid = new Guid(XmlHelper.LoadElementString(itemNode, "Guid", string.Empty));
                // TryParse leaves layoutGuid as Guid.Empty when the stored text is a name rather
                // than a Guid; the layout name itself is not restored here and stays empty.
                Guid.TryParse(loadLayout, out var layoutGuid);
                // Trigger channels are not part of the XML, so each loaded item gets fresh default
                // ones.
                Items.Add(new TabbedLayoutsSettingsItem(name, new LayoutInfo(string.Empty, layoutGuid), visible, run, new TriggerChannel(),
                    new TriggerChannel(), guid));
            }
        }
    }

    /// <summary>
    /// One tab row: its display name, its target layout, the channel ids for visibility and
    /// selection (or "unassigned"), runtime trigger state, and a Guid for the tab itself. The
    /// parameterless constructor sets both channel ids to empty strings, not InvalidId.
    /// </summary>
    internal class TabbedLayoutsSettingsItem
    {
        public TabbedLayoutsSettingsItem() : this(UserString.FromString(string.Empty), new LayoutInfo(), string.Empty, string.Empty,
            new TriggerChannel(), new TriggerChannel(), Guid.Empty) { }
        
        public TabbedLayoutsSettingsItem(UserString name, LayoutInfo layout, string visible, string selected,
            TriggerChannel triggerSelect, TriggerChannel triggerVisible, Guid guid)
        {
            Name = name;
            Layout = layout;
            Visible = visible;
            Selected = selected;
            TriggerSelect = triggerSelect;
            TriggerVisible = triggerVisible;
            Guid = guid;
        }

        public UserString Name { get; set; }

        public LayoutInfo Layout { get; set; }

        public string Visible { get; set; }

        public string Selected { get; set; }

        public TriggerChannel TriggerSelect { get; set; }
        public TriggerChannel TriggerVisible { get; set; }
        
        public Guid Guid { get; set; }
    }

    /// <summary>
    /// Holds a channel together with its last seen x position and value; the parameterless form has
    /// no channel and both readings at zero.
    /// </summary>
    internal class TriggerChannel
    {
        public TriggerChannel() : this(null, 0, 0) { }

        public TriggerChannel(Data.IChannelInfo2 channel, long currentX, float currentVal)
        {
            Channel = channel;
            CurrentX = currentX;
            CurrentVal = currentVal;
        }

        /// <summary>
        /// Resets both readings to -1, which differs from the zeros set by the constructors.
        /// </summary>
        public void Initialize()
        {
            CurrentX = -1;
            CurrentVal = -1;
        }

        public Data.IChannelInfo2 Channel { get; set; }
        
        public long CurrentX { get; set; }

        public float CurrentVal { get; set; }

        public override string ToString()
        {
            return Channel.Id;
        }
    }

    /// <summary>
    /// Pairs a layout's display name with its Guid; ToString gives the name, which SaveProperties
    /// uses as the fallback name of a tab whose own name is empty.
    /// </summary>
    internal class LayoutInfo
    {
        public LayoutInfo() : this(string.Empty, Guid.Empty)
        {
        }

        public LayoutInfo(string name, Guid guid)
        {
            Name = name;
            Guid = guid;
        }

        public string Name { get; set; }
        public Guid Guid { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    internal partial class TabbedLayoutsSettingsControl : System.Windows.Forms.UserControl, IViewPropertyControl
    {
        private readonly IViewHost3 viewHost3;
        private UserStringRepositoryItem userStringRepositoryItem;
        /// <summary>
        /// Maps each editable layout Guid to the Guids of its sub-layouts, as returned by
        /// GetEditableLayouts; it is empty if the layout manager threw.
        /// </summary>
        private readonly Dictionary<Guid, HashSet<Guid>> editModeLayouts;
        /// <summary>
        /// Scratch set reused by CanEdit to detect any layout Guid that is reached twice; it is
        /// cleared at the start of each check.
        /// </summary>
        private readonly HashSet<Guid> duplicates;
        private readonly TabbedLayoutsSettings settings;
        private readonly IViewLayoutManager viewLayoutManager;
        /// <summary>
        /// True when guidPath has more than two segments; the hide-tab checkboxes are then fixed by
        /// bShowHeader and are never saved.
        /// </summary>
        private readonly bool bNestedTabbedLayout;
        /// <summary>
        /// False while UpdateStartLayoutCheckbox sets ckStartLayout itself, so that
        /// ckStartLayoutChanged does not treat that change as a user choice.
        /// </summary>
        private bool bCheckboxInteractive;
        /// <summary>
        /// Row index in itemsList of the startup tab, or -1 for none; it is kept in step with row
        /// moves and removals, and is copied to settings only on save.
        /// </summary>
        private int startupLayout;
        private const string InvalidId = "unassigned";
        /// <summary>
        /// Working copy bound to the grid; settings.Items is replaced from it only in
        /// SaveProperties.
        /// </summary>
        private BindingList<TabbedLayoutsSettingsItem> itemsList;

        private RepositoryItemChannelTreeEdit comboChannelTree;

        public TabbedLayoutsSettingsControl(TabbedLayoutsSettings settings, IViewHost3 viewHost3, string guidPath, bool bShowHeader)
        {
            InitializeComponent();

            this.viewHost3 = viewHost3;
            this.settings = settings;
            startupLayout = -1;
            ckStartLayout.Enabled = false;
            viewLayoutManager = viewHost3.GetService(typeof(IViewLayoutManager)) as IViewLayoutManager;
            duplicates = new HashSet<Guid>();
            Guid loadLayout = Guid.Empty;
            // guidPath is a '+'-separated chain, and the scan takes the last segment that parses
            // as a Guid. For example, "g1+g2+" trims to "g1+g2", splits into two parts and yields
            // g2; if no part parses, TryParse leaves loadLayout as Guid.Empty.
            var guids = guidPath.TrimEnd('+').Split('+');
            for (int i = guids.Length - 1; i >= 0; i--)
            {
                if (guids[i] != string.Empty)
                {
                    if (Guid.TryParse(guids[i], out loadLayout))
                    {
                        break;
                    }
                }
            }

            // The segments are counted after trimming, so "g1+g2+g3" counts as nested while
            // "g1+g2+" does not.
            bNestedTabbedLayout = guids.Length > 2;
            if (bNestedTabbedLayout)
            {
                ckHideTabs.Enabled = false;
                ckHideTabs.Checked = !bShowHeader;
                ckHideTabsSubLayouts.Enabled = false;
                ckHideTabsSubLayouts.Checked = !bShowHeader;
            }

            Dictionary<Guid, string> layouts;
            // Any exception from the layout manager leaves both collections empty. The layout
            // combo then has no choices, and CanEdit returns false for any tab with an assigned
            // layout, which locks the sub-layouts.
            try
            {
                layouts = viewLayoutManager.GetLayouts(guidPath);
                editModeLayouts = viewLayoutManager.GetEditableLayouts(loadLayout, new HashSet<Guid>(layouts.Keys));
            }
            catch (Exception)
            {
                layouts = new Dictionary<Guid, string>();
                editModeLayouts = new Dictionary<Guid, HashSet<Guid>>();
            }

            foreach (KeyValuePair<Guid, string> layout in layouts)
            {
                repositoryItemComboBox1.Items.Add(new LayoutInfo(layout.Value, layout.Key));
            }

            // One channel-tree editor serves both the Visible and Selected columns; it is limited
            // by the filter and providers below and gets an extra node for the unassigned id.
            comboChannelTree = new RepositoryItemChannelTreeEdit
            {
                ChannelTree = viewHost3.CreateChannelTree()
            };
            comboChannelTree.ChannelTree.Filter = ChannelTreeFilter.RegOnlyChannels | ChannelTreeFilter.MeasurementChannelsOnly | ChannelTreeFilter.DiscreteChannelOnly;
            if (comboChannelTree.ChannelTree is IChannelTree2 chanTree2) chanTree2.Providers = DataProviderType.PlrMeasDataAccess | DataProviderType.MeasFile;
            comboChannelTree.ChannelIdParser = viewHost3.GetService(typeof(Data.IChannelIdParser)) as Data.IChannelIdParser;
            comboChannelTree.AddSpecialNode(InvalidId, qualelia.Client.View.Plr.Properties.Resources.Unassigned, qualelia.Client.View.Plr.Properties.Resources.Delete);
            grid.RepositoryItems.Add(comboChannelTree);
            colTrigger.ColumnEdit = comboChannelTree;
            colVisible.ColumnEdit = comboChannelTree;

            //Name
            userStringRepositoryItem = UserStringRepositoryItem.AttachRepositoryItem(gridView, colName, viewHost3, true);
        }

        /// <summary>
        /// Rebuilds the grid list from settings as new item objects, so grid edits do not reach
        /// settings.Items before SaveProperties. SetLockedCheckbox runs after the list is bound
        /// because CanEdit walks itemsList, and startupLayout is set before
        /// UpdateStartLayoutCheckbox reads it.
        /// </summary>
        public void LoadProperties()
        {
            itemsList = new BindingList<TabbedLayoutsSettingsItem>();
            foreach (TabbedLayoutsSettingsItem item in settings.Items)
            {
                itemsList.Add(new TabbedLayoutsSettingsItem(item.Name, item.Layout, item.Visible, item.Selected, item.TriggerSelect, item.TriggerVisible, item.Guid));
            }

            itemsList.AllowNew = true;
            itemsList.AllowRemove = true;
            grid.DataSource = itemsList;
            btRemove.Enabled = itemsList.Count > 0;
            if (!bNestedTabbedLayout)
            {
                ckHideTabs.Checked = settings.HideTabs;
                ckHideTabsSubLayouts.Checked = settings.HideTabsSubLayouts;
            }

            //lock subLayouts
            SetLockedCheckbox(true);
            startupLayout = settings.StartupLayout;
            UpdateStartLayoutCheckbox();
        }

        /// <summary>
        /// Writes a fresh list into settings. A tab whose name resolves to an empty string takes
        /// the layout's name, and an empty Selected becomes InvalidId, while Visible is copied as
        /// it is. The hide-tab flags are left unchanged for nested layouts.
        /// </summary>
        public void SaveProperties()
        {
            var itemsCopy = new List<TabbedLayoutsSettingsItem>(itemsList.Count);
            foreach (TabbedLayoutsSettingsItem item in itemsList)
            {
                UserString actualName = string.IsNullOrEmpty(item.Name.Resolve(viewHost3)) ? UserString.FromString(item.Layout.ToString()) : item.Name;
                itemsCopy.Add(new TabbedLayoutsSettingsItem(actualName, item.Layout, item.Visible, string.IsNullOrEmpty(item.Selected) ? InvalidId : item.Selected,
                    item.TriggerSelect, item.TriggerVisible, item.Guid));
            }

            settings.Items = itemsCopy;
            if (!bNestedTabbedLayout)
            {
                settings.HideTabs = ckHideTabs.Checked;
                settings.HideTabsSubLayouts = ckHideTabsSubLayouts.Checked;
            }

            //lock subLayouts
            settings.LockSubLayouts = ckLockSublayouts.Checked;
            settings.StartupLayout = startupLayout;
        }

        /// <summary>
        /// There is nothing to undo, because grid edits stay in itemsList and startupLayout until
        /// SaveProperties.
        /// </summary>
        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }
        
        /// <summary>
        /// When sub-layouts may be edited, the checkbox is enabled and takes the saved value only
        /// on the first load, so later calls keep the user's choice. Otherwise it is forced on and
        /// disabled.
        /// </summary>
        private void SetLockedCheckbox(bool bFirstLoad)
        {
            if (CanEdit())
            {
                ckLockSublayouts.Enabled = true;
                if (!bFirstLoad)
                    return;
                ckLockSublayouts.Checked = settings.LockSubLayouts;
            }
            else
            {
                ckLockSublayouts.Enabled = false;
                ckLockSublayouts.Checked = true;
            }
        }

        /// <summary>
        /// Returns true when every tab's assigned layout is in editModeLayouts and no layout or
        /// sub-layout Guid occurs twice across all tabs; tabs with Guid.Empty are skipped. Example:
        /// with tabs on A and B that both list sub-layout C, C is added twice and the result is
        /// false; a tab on A plus a tab on C also gives false.
        /// </summary>
        private bool CanEdit()
        {
            duplicates.Clear();
            foreach (TabbedLayoutsSettingsItem item in itemsList)
            {
                if (item.Layout.Guid != Guid.Empty)
                {
                    if (!editModeLayouts.TryGetValue(item.Layout.Guid, out HashSet<Guid> subLayouts))
                    {
                        return false;
                    }
                    if (!duplicates.Add(item.Layout.Guid))
                    {
                        return false;
                    }
                    if (subLayouts.Any(subLay => !duplicates.Add(subLay)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The new tab gets a fresh Guid and both channels unassigned; then the name cell of the
        /// new last row is focused and opened for editing.
        /// </summary>
        private void btAdd_Click(object sender, EventArgs e)
        {
            itemsList.Add(new TabbedLayoutsSettingsItem(UserString.FromString(string.Empty), new LayoutInfo(), InvalidId, InvalidId,
                new TriggerChannel(), new TriggerChannel(), Guid.NewGuid()));

            gridView.FocusedRowHandle = itemsList.Count - 1;
            gridView.FocusedColumn = colName;
            gridView.ShowEditor();
            SetLockedCheckbox(false);
        }

        private void btRemove_Click(object sender, EventArgs e)
        {
            // The startup index is adjusted before RemoveAt. Unchecking fires
            // ckStartLayoutChanged, which resets startupLayout to -1 only while the row still
            // exists, and a later startup row moves up by one. Example: with startup 3, removing
            // row 1 leaves it at 2.
            if (gridView.FocusedRowHandle >= 0 && gridView.FocusedRowHandle < itemsList.Count)
            {
                //remove check from startup layout if that is the one being removed
                if (startupLayout == gridView.FocusedRowHandle)
                    ckStartLayout.Checked = false;
                else if (startupLayout > gridView.FocusedRowHandle)
                    startupLayout--;

                itemsList.RemoveAt(gridView.FocusedRowHandle);
                UpdateButtons();
                SetLockedCheckbox(false);
            }
        }

        private void btUp_Click(object sender, EventArgs e)
        {
            int iFocused = gridView.FocusedRowHandle;
            if (iFocused <= 0 || iFocused >= itemsList.Count) return;

            // Commits any open cell edit before the rows are swapped, so the edit is not applied
            // to the wrong row.
            gridView.CloseEditor();

            TabbedLayoutsSettingsItem temp = itemsList[iFocused];
            itemsList[iFocused] = itemsList[iFocused - 1];
            itemsList[iFocused - 1] = temp;
            // The startup mark follows the moved row: moving row 2 up gives 1 when the startup is
            // 2, and gives 2 when the startup is 1.
            if (startupLayout == iFocused) startupLayout = iFocused - 1;
            else if (startupLayout == iFocused - 1) startupLayout = iFocused;

            gridView.FocusedRowHandle = iFocused - 1;
            gridView.GridControl.RefreshDataSource();
            UpdateButtons();
        }

        private void btDown_Click(object sender, EventArgs e)
        {
            int iFocused = gridView.FocusedRowHandle;
            // The last row cannot move down, and no focused row means there is nothing to move.
            if (iFocused < 0 || iFocused >= itemsList.Count - 1) return;

            gridView.CloseEditor();

            TabbedLayoutsSettingsItem temp = itemsList[iFocused];
            itemsList[iFocused] = itemsList[iFocused + 1];
            itemsList[iFocused + 1] = temp;
            // The mirror of btUp_Click: moving row 1 down gives 2 when the startup is 1, and gives
            // 1 when the startup is 2.
            if (startupLayout == iFocused) startupLayout = iFocused + 1;
            else if (startupLayout == iFocused + 1) startupLayout = iFocused;

            gridView.FocusedRowHandle = iFocused + 1;
            gridView.GridControl.RefreshDataSource();
            UpdateButtons();
        }
        
        /// <summary>
        /// With no focused row, all three buttons are disabled; Up needs a row above the focused
        /// one, and Down needs a row below it.
        /// </summary>
        private void UpdateButtons()
        {
            if (gridView.FocusedRowHandle < 0)
            {
                btRemove.Enabled = btUp.Enabled = btDown.Enabled = false;
                return;
            }

            btRemove.Enabled = itemsList.Count > 0;
            btUp.Enabled = itemsList.Count > 1 && gridView.FocusedRowHandle > 0;
            btDown.Enabled = itemsList.Count > 1 && gridView.FocusedRowHandle < itemsList.Count - 1;
        }
        private void gridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            UpdateStartLayoutCheckbox();
        }
        
        /// <summary>
        /// bCheckboxInteractive is cleared while Checked is set here, so ckStartLayoutChanged
        /// ignores the change. The checkbox is ticked only on the startup row and is disabled when
        /// no valid row is focused.
        /// </summary>
        private void UpdateStartLayoutCheckbox()
        {
            bCheckboxInteractive = false;
            UpdateButtons();
            if (gridView.FocusedRowHandle < 0 || gridView.FocusedRowHandle >= itemsList.Count)
            {
                ckStartLayout.Checked = false;
                ckStartLayout.Enabled = false;
            }
            else
            {
                ckStartLayout.Enabled = true;
                ckStartLayout.Checked = startupLayout == gridView.FocusedRowHandle;
            }
            bCheckboxInteractive = true;
        }

        /// <summary>
        /// Checking moves the single startup mark to the focused row, and unchecking clears it to
        /// -1.
        /// </summary>
        private void ckStartLayoutChanged(object sender, EventArgs e)
        {
            if (!bCheckboxInteractive) return;
            int i = gridView.FocusedRowHandle;
            if (i < 0 || i >= itemsList.Count) return;
            if (ckStartLayout.Checked) startupLayout = i;
            else startupLayout = -1;
        }
    }
}
