using System.Drawing;

namespace qualelia.Controls
{
    /// <summary>The I/O manager's text and image lookup (iomf) under the names the board pages call it by.</summary>
    internal static class StaticHelper
    {
        public static string ExtractString(string key) => iomf.ioma(key);

        public static Image GetWhiteImage(string fileName) => iomf.dye(fileName);
    }
}
