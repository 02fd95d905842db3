namespace qualelia.IoManagement
{
    /// <summary>The pages' way to the I/O manager's window (Win: the open iomjp, owner of their dialogs and of the wait cursor).</summary>
    internal static class Helpers
    {
        public static iomjp Win => iomjp.ape;
    }
}
