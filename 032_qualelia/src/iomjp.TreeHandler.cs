using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;

// The main window as the tree handler of the groups panel (PanelGroups names it TreeHandler, see
// PanelGroupsJoins.cs): the panel asks it whether a group may be edited, to refresh the
// tree and to select the items its links and signal tree name.
public partial class iomjp
{
    /// <summary>The requests the panels make before they change the tree.</summary>
    public enum ChangeRequest
    {
        SelectionChanged,
    }

    /// <summary>A fixed group, or any group of a configuration opened in simulation mode, is read only.</summary>
    public bool IsSignalGroupReadOnly(iocaaw group) => group == null || group.ioco || arl;

    /// <summary>full: the tree is built anew (keeping collapsed nodes and selection); else the selected group's node takes its new name.</summary>
    public void RefreshTree(bool full)
    {
        if (full)
            RefreshView(true, true);
        else if (apc.SelectedNode?.Tag is iomls item && item.ioma is iocaaw group)
            apc.SelectedNode.Text = group.iocn;
    }

    /// <summary>Selects the node of the first signal of the panel's signal tree that the configuration holds.</summary>
    public void OnSignalDoubleClicked(CSignal[] signals)
    {
        foreach (CSignal signal in signals)
            if (OpenSignalId(apr.iocb(signal.Id)))
                return;
    }

    /// <summary>Before a panel changes the selection, the groups panel's changes are taken over and the group buttons updated.</summary>
    public void OnRequestChange(ChangeRequest request, bool applyChanges, bool updateButtons, bool refresh)
    {
        if (request != ChangeRequest.SelectionChanged)
            return;
        if (applyChanges)
            (aox.Controls.Count > 0 ? aox.Controls[0] as qualelia.Manager.PanelGroups : null)?.ApplyChangesToObject();
        if (updateButtons)
            iomik();
        if (refresh)
            RefreshTree(false);
    }

    /// <summary>Selects the node that shows the item (a module link, signal or group).</summary>
    public void OnTreeSelect(object item) => OpenSignalId(item);
}
