namespace qualelia.Controls
{
    /// <summary>The memory test of a FOB board (the FobD page's, iomaij.RunMemoryTest) under the name the FOB-SDe/TDCe page calls.</summary>
    internal static class MemoryTestForm
    {
        public static void Run(qualelia.IoConfiguration.PhysId physId, bool allLinks, string caption) => iomaij.RunMemoryTest(physId, allLinks, caption);
    }
}
