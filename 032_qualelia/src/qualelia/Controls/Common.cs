namespace qualelia.Controls
{
    /// <summary>The I/O manager's texts by name (iomf) as the PLC-5 module page of qualelia.Controls reads them.</summary>
    internal static class Common
    {
        public static string Translate(string key) => iomf.ioma(key);

        /// <summary>The open I/O manager window (the S7 PC/CP connection panel's Common.Ape).</summary>
        public static iomjp Ape => iomjp.ape;
    }
}
