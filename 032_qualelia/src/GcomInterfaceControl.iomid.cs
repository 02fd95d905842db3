// The GCOM interface page (GcomInterfaceControl.cs) as a page of the main window's panel: it is handed the interface
// node's interface and selection (iomid.iomax: LoadData) and takes its edits back when it is left or applied
// (iomid.iomay: RefreshData).
public partial class GcomInterfaceControl : iomid
{
    void iomid.iomax(object data, object context) => LoadData(data, context);

    void iomid.iomay() => RefreshData();
}
