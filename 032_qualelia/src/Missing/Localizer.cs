// The S7 Xplorer interface page names it without importing qualelia.Utility.
global using Localizer = qualelia.Utility.Localizer;

using System.Drawing;

namespace qualelia.Utility
{
    /// <summary>The I/O manager's texts and icons as the CAN pages read them (the texts and embedded icons of iomf).</summary>
    internal static class Localizer
    {
        public static string GetString(string key)
        {
            return iomf.ioma(key);
        }

        public static string GetString(string key, params object[] args)
        {
            return iomf.ioma(key, args);
        }

        public static string Localize(string key)
        {
            return iomf.ioma(key);
        }

        public static string Localize(string key, params object[] args)
        {
            return iomf.ioma(key, args);
        }

        public static string Translate(string key)
        {
            return iomf.ioma(key);
        }

        public static string GetText(string key)
        {
            return iomf.ioma(key);
        }

        public static Icon GetIcon(string fileName)
        {
            return iomf.dyf(fileName);
        }

        public static Image GetImage(string fileName)
        {
            return ResourceHelper.GetImage(fileName);
        }
    }
}
