using qualelia.IoConfiguration;

// The module page is the content the main window's panel (PanelHW.SetPanel) shows for a module's
// node: the panel hands it the node's object (the module's link, iommg.iopa) and the page shows that
// link's module; the outgoing page is left (iomay) before the panel shows another.
public partial class iomjl : qualelia.Manager.IContentProvider
{
    void qualelia.Manager.IContentProvider.SetObject(object obj, object selectionEvent) => this.iomax(obj, selectionEvent ?? (obj as iocals)?.ioca);

    void qualelia.Manager.IContentProvider.ApplyChangesToObject() => this.iomay();
}
