// The S7 device a PC/CP connection page (S7Ana200ConfigControl) edits, under the page's name: the S7 request
// device iocayn (CPU name, device number, connection configs by index: GetConnectionConfig = iogs).
global using S7PCCPDeviceItem = iocayn;

using qualelia.IoConfiguration;

internal static class S7PCCPDeviceItemCalls
{
    extension(iocayn device)
    {
        public CS7PCCPConfig GetConnectionConfig(int index) => device.iogs(index);
    }
}
