/// <summary>
/// A settings page of an interface (the GCOM interface page GcomInterfaceControl): LoadData shows the interface's
/// settings (diagProvider: the interface item of the node; motorConfig: the node's selection), RefreshData takes
/// the edits back into it when the page is left. The main window's panel (PanelHW) calls both as the page's
/// iomid (GcomInterfaceControl.iomid.cs).
/// </summary>
public interface IGlobalSettingsControl
{
    void LoadData(object diagProvider, object motorConfig);

    void RefreshData();
}
