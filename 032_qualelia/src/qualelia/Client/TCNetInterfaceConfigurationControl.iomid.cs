namespace qualelia.Client
{
    // The TCnet board interface's page as a page of the main window's panel (iomid): it is handed the interface (its
    // settings, CIOManConfigTCNet) and stores the edits when it is left or the configuration is applied.
    internal partial class TCNetInterfaceConfigurationControl : iomid
    {
        void iomid.iomax(object data, object context) => SetCIOManObject(data, null);

        void iomid.iomay() => UpdateCIOMan();
    }
}
