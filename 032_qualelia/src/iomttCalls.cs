// The X-Pact address book manager's actions under the names the X-Pact advanced request interface page
// (iomto) calls them: ioma(config, out changed) edits and uploads the address book of the interface,
// ebi() imports and iomb() exports the address books (iomtt.ioma is the manager's static instance, so
// these are extension methods).
internal static class iomttCalls
{
    public static void ioma(this iomtt manager, iocblo config, out bool changed) => manager.LaunchConfigEditor(config, out changed);

    public static void ebi(this iomtt manager) => manager.ImportAddressBooks();

    public static void iomb(this iomtt manager) => manager.ExportAddressBooks();
}
