namespace qualelia.Client.IoManager.EGD
{
    /// <summary>The EGD exchange module page: the generic module page (iomjl), as the built window shows EGD modules.</summary>
    internal class EgdModuleControl : iomjl
    {
    }
}
