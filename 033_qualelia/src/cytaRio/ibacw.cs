/*
 * Answers layout questions for a client window where layouts can be nested inside one another as
 * tabs. It reports which stored layouts may be inserted at a nesting point, which nested layouts
 * are open and editable, and creates a view for a stored layout. The shared map tabbedLayouts
 * links each layout Guid to the tabbed containers found in it, and through their tab maps to the
 * layout Guids those tabs show. RebuildTabbedLayouts refills that map. GetLayoutTree and
 * GetLayouts call it first, while GetEditableLayouts and the recursive reference checks read the
 * map as the last rebuild left it. Nesting paths are view Guids joined by '+', walked from the
 * client's root view container down through contained views.
 */
using System;
using System.Collections.Generic;
using System.Text;
using qualeliaLogger = qualelia.Logging.qualeliaLogger;
using qualelia;
using qualelia.Client;
using Microsoft.Win32;
using System.Xml;
using qualelia.Client.View;
using qualelia.Client.View.UI;
using System.Linq;
using qualelia.Plugins;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

namespace cytaRio
{
    public class ibacw : IViewLayoutManager
    {
        private ClientInstanceControl clientControl;
        /// <summary>
        /// Layout Guid to the tabbed containers found in that layout; the values of each
        /// container's ibaa map are used as the layout Guids shown in its tabs. Only
        /// RebuildTabbedLayouts refills it, so GetEditableLayouts sees the state from the last
        /// GetLayoutTree or GetLayouts call.
        /// </summary>
        private Dictionary<Guid, List<ibacy>> tabbedLayouts;
        public global::qualelia.Client.View.ILayoutTree GetLayoutTree()  // IViewLayoutManager
        {
            RebuildTabbedLayouts();
            ibacz tree = new ibacz(clientControl, tabbedLayouts);
            tree.Filter = false;
            return tree;
        }
        public Dictionary<Guid, string> GetLayouts()  // IViewLayoutManager
        {
            return GetLayouts("");
        }
        /// <summary>
        /// Returns, as Guid to name, the layouts that may be placed at the nesting point named by
        /// nestedPath. A layout is left out when it is the selected layout or one shown along the
        /// path, when one of its own tabs shows itself, or when its tabs reach any excluded layout
        /// directly or through nested layouts. Layouts with an empty name, or missing from the
        /// controller's list, are left out too.
        /// </summary>
        public Dictionary<Guid, string> GetLayouts(string nestedPath)  // IViewLayoutManager
        {
            // "OWN" skips the rebuild and returns only the selected layout, or null rather than an
            // empty dictionary when none is selected.
            if (nestedPath == "OWN")
            {
                ibaay ownLayout = clientControl.LayoutController.SelectedLayout;
                if (ownLayout == null) return null;
                return new Dictionary<Guid, string> { { ownLayout.Guid, ownLayout.Name } };
            }
            RebuildTabbedLayouts();
            HashSet<Guid> excluded = new HashSet<Guid>();
            string[] pathParts = new string[0];
            // A null path gives no parts, so only the selected layout is excluded; an empty string
            // gives one empty part, which fails to parse and is skipped.
            if (nestedPath != null)
                pathParts = nestedPath.Split(new char[] { '+' });
            IViewContainer container = clientControl.ViewContainer;
            ibacx layoutView = null;
            for (int i = 0; i < pathParts.Length; i++)
            {
                Guid viewGuid;
                if (Guid.TryParse(pathParts[i], out viewGuid))
                {
                    ContainedView contained = container.GetContainedView(viewGuid);
                    // A GUID that names no view in the current container is skipped in the same
                    // way as a part that is not a GUID.
                    if (contained != null)
                    {
                        container = contained.View as IViewContainer;
                        layoutView = contained.View as ibacx;
                    }
                }
                // layoutView is not reset per part, so the last layout view found is added again
                // for later parts; the HashSet ignores repeats.
                if (layoutView != null)
                    excluded.Add(layoutView.LayoutGuid);
                // The walk stops at a view that holds no views, and any remaining parts are
                // ignored.
                if (container == null)
                    break;
            }
            // Example: for "g1+g2", where g1 is a layout view showing L1 and g2 inside it shows
            // L2, excluded becomes {L1, L2, S}, with S the selected layout. A candidate whose tab
            // shows L1 is then dropped.
            excluded.Add(clientControl.LayoutController.SelectedLayout.Guid);
            Dictionary<Guid, string> result = new Dictionary<Guid, string>();
            bool selectable = true;
            foreach (KeyValuePair<Guid, List<ibacy>> entry in tabbedLayouts)
            {
                if (!excluded.Contains(entry.Key))
                {
                    // A tab that shows the candidate itself makes the candidate unselectable at
                    // once.
                    foreach (ibacy tabbed in entry.Value)
                        if (tabbed.ibaa.ContainsValue(entry.Key))
                            selectable = false;
                    foreach (Guid excludedGuid in excluded)
                    {
                        if (!selectable)
                            break;
                        // Stops at the first excluded layout reachable from the candidate's tabs.
                        selectable &= !ReferencesLayout(excludedGuid, entry.Value);
                    }
                    if (selectable)
                    {
                        ibaay layout = clientControl.LayoutController.Layouts.Find(delegate(ibaay candidate) { return candidate.Guid == entry.Key; });
                        if (layout == null)
                            continue;
                        if (layout.Name != string.Empty)
                            result.Add(entry.Key, layout.Name);
                    }
                    // Reset for the next candidate; the continue above skips this only when
                    // selectable is already true.
                    selectable = true;
                }
            }
            return result;
        }
        /// <summary>
        /// Maps each layout view directly inside the container whose Guid is containerGuid to the
        /// layouts open beneath it. For each requested layout not open anywhere else in the live
        /// tree, it then adds every layout reachable through the stored tab data.
        /// </summary>
        public Dictionary<Guid, HashSet<Guid>> GetEditableLayouts(Guid containerGuid, HashSet<Guid> layoutGuids)  // IViewLayoutManager
        {
            Dictionary<Guid, HashSet<Guid>> result = new Dictionary<Guid, HashSet<Guid>>();
            HashSet<Guid> openLayouts = new HashSet<Guid>();
            CollectEditableLayouts(clientControl.ViewContainer, openLayouts, containerGuid, result);
            foreach (Guid layoutGuid in layoutGuids)
            {
                List<ibacy> tabbed;
                // Requested Guids that are open, already mapped, or unknown to tabbedLayouts are
                // dropped silently.
                if (!openLayouts.Contains(layoutGuid) && !result.ContainsKey(layoutGuid) && this.tabbedLayouts.TryGetValue(layoutGuid, out tabbed))
                {
                    HashSet<Guid> referenced = new HashSet<Guid>();
                    CollectReferencedLayouts(referenced, tabbed);
                    result.Add(layoutGuid, referenced);
                }
            }
            return result;
        }
        public IView LoadLayout(Guid layoutGuid, Guid viewGuid)  // IViewLayoutManager
        {
            return LoadLayout(layoutGuid, viewGuid, clientControl.Services, true);
        }
        /// <summary>
        /// Creates a view for a stored layout other than the selected one and fills it from the
        /// layout's XML. It returns null for Guid.Empty, for an unknown or selected layout, and
        /// when loading fails inside the try. A shortage of GUI resources throws instead, because
        /// that check sits outside the try.
        /// </summary>
        public IView LoadLayout(Guid layoutGuid, Guid viewGuid, IViewHost3 host, bool option)  // IViewLayoutManager
        {
            if (layoutGuid == Guid.Empty) return null;
            List<ibaay> layouts = clientControl.LayoutController.Layouts;
            ibaay currentLayout = clientControl.LayoutController.SelectedLayout;
            ibaay layout = null;
            foreach (ibaay candidate in layouts)
            {
                if (candidate.Guid == layoutGuid && candidate != currentLayout)
                {
                    layout = candidate;
                    break;
                }
            }
            if (layout == null) return null;
            ibacx view = new ibacx(clientControl, host, layoutGuid, option);
            // The quota is read from the registry, with 10000 as the default. The view is refused
            // when GetGuiResourceCount exceeds quota minus 1000; with the default, a count of 9001
            // throws while 9000 passes.
            int handleQuota = 10000;
            RegistryKey windowsKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows");
            if (windowsKey != null)
                handleQuota = Convert.ToInt32(windowsKey.GetValue("USERProcessHandleQuota", 10000));
            if (ibacx.GetGuiResourceCount() > handleQuota - 1000)
            {
                throw new Exception(ibalm.ibaa("NotEnoughResources"));
            }
            // SyncIsPointEnd after the try runs only when this Begin call returned true, and it
            // runs whether loading succeeded or failed.
            bool restore = clientControl.DriverInterface.SyncIsPointBegin();
            try
            {
                // This layout's references are added before the view loads; the sync point is
                // ended around AddReferences and begun again afterwards.
                if (layout.OnlyAddSigRefWhenVisible)
                {
                    List<string> references = new List<string>();
                    layout.GetReferences(references, true);
                    if (references.Count > 0)
                    {
                        clientControl.DriverInterface.SyncIsPointEnd();
                        clientControl.DriverInterface.AddReferences(references.ToArray());
                        clientControl.DriverInterface.SyncIsPointBegin();
                    }
                }
                // XmlData is parsed as an element fragment without external resolution and with
                // whitespace dropped. MoveToContent lands on the root and Read steps to its first
                // child, then ReadToNextSibling searches the following siblings for TabbedGroups;
                // if none is found the view is cleared.
                XmlTextReader reader = new XmlTextReader(layout.XmlData, XmlNodeType.Element,
                    new XmlParserContext(null, null, "", XmlSpace.None, Encoding.UTF8));
                reader.XmlResolver = null;
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.MoveToContent();
                reader.Read();
                if (reader.ReadToNextSibling("TabbedGroups"))
                    view.LoadLayout(reader);
                else view.ClearLayout();
                view.LayoutData = layout;
            }
            catch (System.Exception)
            {
                // Any exception here, including one from AddReferences, yields null instead of a
                // partly filled view.
                view = null;
            }
            if (restore) clientControl.DriverInterface.SyncIsPointEnd();
            return view;
        }
        public void RefreshLayout()  // IViewLayoutManager
        {
            RefreshNestedLayouts(clientControl.ViewContainer);
        }
        /// <summary>
        /// Calls UpdateLocked on every layout view at any depth, descending into each view that is
        /// itself a container.
        /// </summary>
        private void RefreshNestedLayouts(IViewContainer container)
        {
            if (container == null) return;
            foreach (ContainedView contained in container.GetContainedViews(null))
            {
                ibacx layoutView = contained.View as ibacx;
                if (layoutView != null) layoutView.UpdateLocked();
                IViewContainer childContainer = contained.View as IViewContainer;
                if (childContainer != null)
                    RefreshNestedLayouts(childContainer);
            }
        }
        public void SaveCurrentSubLayouts()
        {
            // Writes every open layout view at any depth through SaveToXml(null), walking the tree
            // the same way as RefreshNestedLayouts.
            SaveNestedLayouts(clientControl.ViewContainer);
        }
        /// <summary>
        /// Resolves a '+'-joined view path to the layout shown by the last view reached, and to the
        /// same path prefixed with the selected layout's Guid. Example: "g1+g2+" trims to g1 and
        /// g2; if g2 inside g1 shows L, layoutGuid is L and fullPath is "S+g1+g2", with S the
        /// selected layout. Both outputs stay empty for an empty path or when the last view reached
        /// is not a layout view.
        /// </summary>
        public void GetNestedLayoutPath(string nestedPath, out string layoutGuid, out string fullPath)
        {
            layoutGuid = ""; 
            fullPath = "";
            if (string.IsNullOrEmpty(nestedPath)) return;
            string[] pathParts = nestedPath.TrimEnd(new char[] { '+' }).Split(new char[] { '+' });
            Guid rootLayoutGuid = clientControl.LayoutController.SelectedLayout.Guid;
            IViewContainer container = clientControl.ViewContainer;
            ContainedView contained = null;
            for (int i = 0; i < pathParts.Length; i++)
            {
                // Once a found view holds no views, later parts are ignored and that last found
                // view is still used.
                if (container == null)
                    break;
                Guid viewGuid;
                if (Guid.TryParse(pathParts[i], out viewGuid))
                {
                    contained = container.GetContainedView(viewGuid);
                    // Unlike GetLayouts, a GUID that names no view ends the walk and leaves both
                    // outputs empty.
                    if (contained == null)
                        break;
                    container = contained.View as IViewContainer;
                }
            }
            if (contained != null)
            {
                ibacx layoutView = contained.View as ibacx;
                if (layoutView != null)
                {
                    layoutGuid = layoutView.LayoutGuid.ToString();
                    fullPath = rootLayoutGuid.ToString() + "+" + nestedPath.TrimEnd(new char[] { '+' });
                }
            }
        }
        public ibacw(ClientInstanceControl control)
        {
            clientControl = control;
            tabbedLayouts = new Dictionary<Guid, List<ibacy>>();
        }
        /// <summary>
        /// Walks the live tree depth-first, adding each open layout Guid to openLayouts until it
        /// meets the container whose Guid is containerGuid. Nothing below that container reaches
        /// openLayouts. Instead, each direct layout view under it goes into editable, together with
        /// the layouts open beneath it, which the inner call gathers into childLayouts.
        /// </summary>
        private void CollectEditableLayouts(IViewContainer container, HashSet<Guid> openLayouts, Guid containerGuid, Dictionary<Guid, HashSet<Guid>> editable)
        {
            if (container == null) return;
            List<ContainedView> containedViews = container.GetContainedViews(null);
            foreach (ContainedView contained in containedViews)
            {
                ibacx layoutView = contained.View as ibacx;
                if (layoutView != null)
                    openLayouts.Add(layoutView.LayoutGuid);
                IViewContainer childContainer = contained.View as IViewContainer;
                if (childContainer != null)
                {
                    if (contained.Guid != containerGuid)
                    {
                        CollectEditableLayouts(childContainer, openLayouts, containerGuid, editable);
                    }
                    else
                    {
                        List<ContainedView> children = childContainer.GetContainedViews(null);
                        foreach (ContainedView child in children)
                        {
                            HashSet<Guid> childLayouts = new HashSet<Guid>();
                            CollectEditableLayouts(child.View as IViewContainer, childLayouts, Guid.Empty, null);
                            ibacx childLayoutView = child.View as ibacx;
                            // If a layout is shown twice in the target container, it keeps the set
                            // from its first view.
                            if (childLayoutView != null && !editable.ContainsKey(childLayoutView.LayoutGuid))
                                editable.Add(childLayoutView.LayoutGuid, childLayouts);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds every layout Guid shown in the given tabs and, for each one known in tabbedLayouts,
        /// recursively adds the Guids its own tabs show.
        /// </summary>
        private void CollectReferencedLayouts(HashSet<Guid> referenced, List<ibacy> tabbedList)
        {
            foreach (ibacy tabbed in tabbedList)
            {
                List<Guid> layoutGuids = tabbed.ibaa.Values.ToList();
                foreach (Guid layoutGuid in layoutGuids)
                {
                    referenced.Add(layoutGuid);
                    List<ibacy> nested;
                    if (this.tabbedLayouts.TryGetValue(layoutGuid, out nested))
                        CollectReferencedLayouts(referenced, nested);
                }
            }
        }
        /// <summary>
        /// True when layoutGuid is shown in the given tabs or in the tabs of any layout they reach
        /// through tabbedLayouts. Direct hits are checked before descending.
        /// </summary>
        private bool ReferencesLayout(Guid layoutGuid, List<ibacy> tabbedList)
        {
            List<Guid> layoutGuids = new List<Guid>();
            foreach (ibacy tabbed in tabbedList)
                layoutGuids.AddRange(tabbed.ibaa.Values);
            if (layoutGuids.Count == 0)
                return false;
            if (layoutGuids.Contains(layoutGuid))
                return true;
            foreach (Guid nestedGuid in layoutGuids)
            {
                List<ibacy> nested;
                if (this.tabbedLayouts.TryGetValue(nestedGuid, out nested))
                    if (ReferencesLayout(layoutGuid, nested))
                        return true;
            }
            return false;
        }
        /// <summary>
        /// Refills tabbedLayouts in three passes: the selected layout from its live tab pages,
        /// every other layout from its stored XML, then each layout open in the live view tree.
        /// </summary>
        private void RebuildTabbedLayouts()
        {
            tabbedLayouts.Clear();
            List<ibaay> layouts = clientControl.LayoutController.Layouts;
            ibaay currentLayout = clientControl.LayoutController.SelectedLayout;
            List<ibacy> currentTabbed = new List<ibacy>();
            // Only views named "PLR view" and, inside them, "TabbedLayouts" are read. Each tab
            // page name must be layoutGuid+pageGuid, and pages named otherwise are skipped. Tabs
            // are keyed by page Guid, so a repeated page Guid makes Add throw.
            foreach (ContainedView plrView in clientControl.ViewContainer.GetContainedViews("PLR view"))
            {
                foreach (ContainedView tabbedView in (plrView.View as IViewContainer).GetContainedViews("TabbedLayouts"))
                {
                    Dictionary<Guid, Guid> tabs = new Dictionary<Guid, Guid>();
                    Crownwood.DotNetMagic.Controls.TabControl tabControl = tabbedView.View.MainControl as Crownwood.DotNetMagic.Controls.TabControl;
                    foreach (Crownwood.DotNetMagic.Controls.TabPage page in tabControl.TabPages)
                    {
                        Guid pageLayoutGuid, pageGuid;
                        string[] nameParts = ((Control)page).Name.Split(new char[] { '+' });
                        if (nameParts.Length == 2 && Guid.TryParse(nameParts[0], out pageLayoutGuid) && Guid.TryParse(nameParts[1], out pageGuid))
                            tabs.Add(pageGuid, pageLayoutGuid);
                    }
                    currentTabbed.Add(new ibacy(tabbedView.Guid, tabbedView.View.ViewName, plrView.Guid, plrView.View.ViewName, tabs));
                }
            }
            tabbedLayouts.Add(currentLayout.Guid, currentTabbed);
            foreach (ibaay layout in layouts)
            {
                if (currentLayout != layout)
                {
                    XmlDocument document = new XmlDocument();
                    // If XmlData is malformed, LoadXml throws; the rebuild ends with tabbedLayouts
                    // cleared and only partly refilled.
                    document.LoadXml(layout.XmlData);
                    // Selects View elements that have a Guid attribute, a PlrView child with a
                    // Name, and a TabbedLayouts view object below. Each such object with Guid and
                    // Name children gives one entry, and its TabbedItem descendants give its tabs.
                    // Container Guids that fail to parse become Guid.Empty, while items whose
                    // Guids fail to parse are skipped.
                    XmlNodeList viewNodes = document.SelectNodes("descendant::View[descendant::ViewObject[@Type='TabbedLayouts'] and child::PlrView[@Name] and @Guid]");
                    List<ibacy> layoutTabbed = new List<ibacy>();
                    foreach (XmlNode viewNode in viewNodes)
                    {
                        Guid plrGuid;
                        string plrName = string.Empty;
                        Guid.TryParse(viewNode.Attributes["Guid"].Value, out plrGuid);
                        plrName = viewNode["PlrView"].Attributes["Name"].Value;
                        XmlNodeList tabbedNodes = viewNode.SelectNodes("descendant::ViewObject[@Type='TabbedLayouts' and child::Guid and child::Name]");
                        foreach (XmlNode tabbedNode in tabbedNodes)
                        {
                            Guid tabbedGuid;
                            string tabbedName = string.Empty;
                            Guid.TryParse(tabbedNode["Guid"].InnerText, out tabbedGuid);
                            tabbedName = tabbedNode["Name"].InnerText;
                            Dictionary<Guid, Guid> tabs = new Dictionary<Guid, Guid>();
                            XmlNodeList itemNodes = tabbedNode.SelectNodes("descendant::TabbedItem[child::Layout and child::Guid]");
                            foreach (XmlNode itemNode in itemNodes)
                            {
                                Guid itemLayoutGuid, itemGuid;
                                if (Guid.TryParse(itemNode["Layout"].InnerText, out itemLayoutGuid) && Guid.TryParse(itemNode["Guid"].InnerText, out itemGuid))
                                    tabs.Add(itemGuid, itemLayoutGuid);
                            }
                            layoutTabbed.Add(new ibacy(tabbedGuid, tabbedName, plrGuid, plrName, tabs));
                        }
                    }
                    // Layouts with an empty Guid, or a Guid already present, keep no parsed entry.
                    if (layout.Guid != Guid.Empty && !tabbedLayouts.ContainsKey(layout.Guid))
                        tabbedLayouts.Add(layout.Guid, layoutTabbed);
                }
            }
            // Entries found in the live tree overwrite those built above for the same layout Guid.
            Dictionary<Guid, List<ibacy>> openTabbed = new Dictionary<Guid, List<ibacy>>();
            CollectOpenTabbedLayouts(currentLayout.Guid, clientControl.ViewContainer, openTabbed);
            foreach (KeyValuePair<Guid, List<ibacy>> entry in openTabbed)
            {
                if (tabbedLayouts.ContainsKey(entry.Key))
                    tabbedLayouts[entry.Key] = entry.Value;
                else
                    tabbedLayouts.Add(entry.Key, entry.Value);
            }
        }
        private void SaveNestedLayouts(IViewContainer container)
        {
            if (container == null) return;
            List<ContainedView> containedViews = container.GetContainedViews(null);
            foreach (ContainedView contained in containedViews)
            {
                ibacx layoutView = contained.View as ibacx;
                if (layoutView != null)
                    layoutView.SaveToXml(null);
                IViewContainer childContainer = contained.View as IViewContainer;
                if (childContainer != null)
                    SaveNestedLayouts(childContainer);
            }
        }
        /// <summary>
        /// For the layout shown in container, records each container-inside-container pair below it
        /// as one tabbed entry. The outer view gives the PLR Guid and name, the inner view the
        /// tabbed ones, and its layout views become tabs keyed by tab view Guid. Unlike the first
        /// rebuild pass, view names are not checked. Nested layouts are recorded by recursion
        /// before their parent, and the ContainsKey test keeps the first list stored for a Guid.
        /// </summary>
        private void CollectOpenTabbedLayouts(Guid layoutGuid, IViewContainer container, Dictionary<Guid, List<ibacy>> result)
        {
            if (container == null) return;
            List<ibacy> tabbedList = new List<ibacy>();
            List<ContainedView> containedViews = container.GetContainedViews(null);
            foreach (ContainedView contained in containedViews)
            {
                IViewContainer plrContainer = contained.View as IViewContainer;
                if (plrContainer != null)
                {
                    Guid plrGuid = contained.Guid;
                    string plrName = contained.View.ViewName;
                    List<ContainedView> plrChildren = plrContainer.GetContainedViews(null);
                    foreach (ContainedView plrChild in plrChildren)
                    {
                        IViewContainer tabbedContainer = plrChild.View as IViewContainer;
                        if (tabbedContainer != null)
                        {
                            Guid tabbedGuid = plrChild.Guid;
                            string tabbedName = plrChild.View.ViewName;
                            Dictionary<Guid, Guid> tabs = new Dictionary<Guid, Guid>();
                            List<ContainedView> tabViews = tabbedContainer.GetContainedViews(null);
                            foreach (ContainedView tabView in tabViews)
                            {
                                ibacx layoutView = tabView.View as ibacx;
                                if (layoutView != null)
                                {
                                    // A repeated tab view Guid in one container makes Add throw.
                                    tabs.Add(tabView.Guid, layoutView.LayoutGuid);
                                    IViewContainer nestedContainer = tabView.View as IViewContainer;
                                    if (nestedContainer != null)
                                        CollectOpenTabbedLayouts(layoutView.LayoutGuid, nestedContainer, result);
                                }
                            }
                            tabbedList.Add(new ibacy(tabbedGuid, tabbedName, plrGuid, plrName, tabs));
                        }
                    }
                }
            }
            if (!result.ContainsKey(layoutGuid))
                result.Add(layoutGuid, tabbedList);
        }
    }  // ibacw
} // namespace
