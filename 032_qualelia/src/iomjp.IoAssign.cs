// The main window told by a page what it changed on a configuration entry (IIOManagerPage.ParentForm.OnIoAssignChanged):
// when the mode of a PROFINET device interface of a PN master changed, the master's node is built again (the interface
// nodes' labels follow the mode) and the interface's node is selected again.
public partial class iomjp
{
    internal void OnIoAssignChanged(object entry, IoConfigEntry change, object argument)
    {
        iocash master = entry as iocash;
        if (change != IoConfigEntry.ModeChanged || master == null)
            return;
        iomro shown = apc.SelectedNode == null ? null : apc.SelectedNode.Tag as iomro;
        iombt(master, shown != null ? shown.LinkKind : iocahb.Input, (int)argument);
    }
}
