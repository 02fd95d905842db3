/// <summary>
/// The PcLink address books as the window's pieces reach them (iomvd.ioma): the manager that keeps the local copy of
/// the server's books (qualelia.Manager.iomvd), registered as the model's manager when first asked for.
/// </summary>
static class PcLinkAddressbookManager
{
    public static qualelia.Manager.iomvd ioma => qualelia.Manager.iomvd.Instance;
}
