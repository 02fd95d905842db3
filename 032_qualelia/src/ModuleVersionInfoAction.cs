// The flex diagnostics page's actions on a device are those of iomhr (the device's menu actions):
// RequestFactory the factory reset (iomb), RequestBoot the firmware update through the boot loader (eaj).
global using ModuleVersionInfoAction = iomhr;

internal static class ModuleVersionInfoActionCalls
{
    public static void RequestFactory(this iomhr action)
    {
        action.iomb();
    }

    public static void RequestBoot(this iomhr action)
    {
        action.eaj();
    }
}
