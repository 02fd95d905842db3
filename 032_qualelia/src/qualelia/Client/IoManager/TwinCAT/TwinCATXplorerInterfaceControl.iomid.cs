namespace qualelia.Client.IoManager.TwinCAT
{
    // The TwinCAT Xplorer interface's page as a page of the main window's panel (iomid): it is handed the
    // interface (its settings) and stores the edits when it is left or the configuration is applied.
    partial class TwinCATXplorerInterfaceControl : iomid
    {
        void iomid.iomax(object data, object context) => OnSet(data, context);

        void iomid.iomay() => SaveSettings();
    }
}
