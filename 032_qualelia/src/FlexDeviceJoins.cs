// The flex diagnostics page names the network device it shows (iocvq: a device at an IP address)
// FlexModule, and its owner's storing of the edits (iomid.iomay) ApplyChanges.
global using FlexModule = iocvq;

internal static class FlexDeviceCalls
{
    public static void ApplyChanges(this iomid owner)
    {
        owner.iomay();
    }
}
