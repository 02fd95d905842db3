using System;
using System.Collections.Generic;
using Crownwood.DotNetMagic.Controls;
using qualelia.Client;
using qualelia.Client.View;

/// <summary>
/// A "TabbedLayouts" view inside a PLR view of a layout: its GUID and name, the PLR view's GUID
/// and name, and its tabs (ibaa: tab GUID to the GUID of the layout the tab shows).
/// </summary>
internal class ibacy
{
    public readonly Guid TabbedGuid;
    public readonly string TabbedName;
    public readonly Guid PlrGuid;
    public readonly string PlrName;

    public ibacy(Guid tabbedGuid, string tabbedName, Guid plrGuid, string plrName, Dictionary<Guid, Guid> tabs)
    {
        TabbedGuid = tabbedGuid;
        TabbedName = tabbedName;
        PlrGuid = plrGuid;
        PlrName = plrName;
        ibaa = tabs;
    }

    public Dictionary<Guid, Guid> ibaa { get; }
}

/// <summary>
/// Tree of the client's layouts for the layout views (IViewLayoutManager.GetLayoutTree): each
/// layout, below it its PLR views with tabbed layout views, below these the tabs with the layouts
/// they show, again expanded. A node's key is the '+' separated GUID path from its layout. With
/// Filter only the layouts themselves are listed.
/// </summary>
internal class ibacz : ILayoutTree
{
    private readonly TreeControl tree = new TreeControl { LabelEdit = false };
    private readonly ClientInstanceControl clientControl;
    private readonly Dictionary<Guid, List<ibacy>> tabbedLayouts;
    private bool filter;

    public ibacz(ClientInstanceControl clientControl, Dictionary<Guid, List<ibacy>> tabbedLayouts)
    {
        this.clientControl = clientControl;
        this.tabbedLayouts = tabbedLayouts;
        tree.AfterSelect += (tc, e) => { if (tree.SelectedNode != null) AfterSelect?.Invoke(this, tree.SelectedNode.Key as string); };
        tree.AfterSelectionChanged += (s, e) => AfterSelectionChanged?.Invoke(s, e);
        tree.DoubleClick += (s, e) => { string key = SelectedGuidPath; if (key.Length != 0) DoubleClick?.Invoke(this, key); };
        Fill();
    }

    private string LayoutName(Guid layoutGuid)
    {
        // The client's saved layouts, as cytaRio/ibacw.cs reaches them.
        ibaay layout = clientControl.LayoutController.Layouts.Find(delegate (ibaay candidate) { return candidate.Guid == layoutGuid; });
        return layout != null ? layout.Name : layoutGuid.ToString();
    }

    private void Fill()
    {
        tree.Nodes.Clear();
        foreach (KeyValuePair<Guid, List<ibacy>> entry in tabbedLayouts)
        {
            Node layoutNode = new Node(LayoutName(entry.Key)) { Key = entry.Key.ToString() };
            if (!filter)
                AddTabbed(layoutNode, entry.Value, new HashSet<Guid> { entry.Key });
            tree.Nodes.Add(layoutNode);
        }
    }

    /// <summary>Adds the PLR views, their tabbed views and tabs below parent; open holds the layouts on the path (no endless nesting).</summary>
    private void AddTabbed(Node parent, List<ibacy> tabbedList, HashSet<Guid> open)
    {
        string parentKey = parent.Key as string;
        foreach (ibacy tabbed in tabbedList)
        {
            string plrKey = parentKey + "+" + tabbed.PlrGuid;
            Node plrNode = tree.GetNodeFromKey(plrKey);
            if (plrNode == null || plrNode.Parent != parent)
            {
                plrNode = new Node(tabbed.PlrName) { Key = plrKey };
                parent.Nodes.Add(plrNode);
            }
            Node tabbedNode = new Node(tabbed.TabbedName) { Key = plrKey + "+" + tabbed.TabbedGuid };
            plrNode.Nodes.Add(tabbedNode);
            foreach (KeyValuePair<Guid, Guid> tab in tabbed.ibaa)
            {
                Node tabNode = new Node(LayoutName(tab.Value)) { Key = tabbedNode.Key + "+" + tab.Key };
                tabbedNode.Nodes.Add(tabNode);
                List<ibacy> nested;
                if (!open.Contains(tab.Value) && tabbedLayouts.TryGetValue(tab.Value, out nested))
                {
                    open.Add(tab.Value);
                    AddTabbed(tabNode, nested, open);
                    open.Remove(tab.Value);
                }
            }
        }
    }

    public System.Windows.Forms.Control Control => tree;

    /// <summary>Every assignment rebuilds the tree.</summary>
    public bool Filter
    {
        get { return filter; }
        set
        {
            filter = value;
            Fill();
        }
    }

    public string SelectedGuidPath
    {
        get { return tree.SelectedNode != null ? (string)tree.SelectedNode.Key : string.Empty; }
        set
        {
            Node node = tree.GetNodeFromKey(value);
            if (node != null)
                tree.SelectNode(node);
        }
    }

    public string SelectedName => tree.SelectedNode != null ? tree.SelectedNode.FullPath : string.Empty;

    public event LayoutNodeEventHandler AfterSelect;

    public event EventHandler AfterSelectionChanged;

    public event LayoutNodeEventHandler DoubleClick;
}
