using System.Drawing;

namespace qualelia.Managers
{
    /// <summary>The I/O manager's text and image lookup (iomf) under the names the FOB PlusControl page calls it by.</summary>
    internal static class LocalResources
    {
        public static string GetText(string key) => iomf.ioma(key);

        public static Image GetImage(string fileName) => iomf.dye(fileName);
    }
}
