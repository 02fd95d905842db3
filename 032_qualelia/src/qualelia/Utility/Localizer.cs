using System.Drawing;

/// <summary>
/// The I/O manager's texts and icons under the global name (the S7 Xplorer interface page names it without importing
/// qualelia.Utility, the S7 TCP/IP interface page as global::Localizer): those of qualelia.Utility.Localizer.
/// </summary>
internal static class Localizer
{
    public static string GetString(string key) => qualelia.Utility.Localizer.GetString(key);
    public static string GetString(string key, params object[] args) => qualelia.Utility.Localizer.GetString(key, args);
    public static string Localize(string key) => qualelia.Utility.Localizer.Localize(key);
    public static string Localize(string key, params object[] args) => qualelia.Utility.Localizer.Localize(key, args);
    public static string Translate(string key) => qualelia.Utility.Localizer.Translate(key);
    public static string GetText(string key) => qualelia.Utility.Localizer.GetText(key);
    public static Icon GetIcon(string fileName) => qualelia.Utility.Localizer.GetIcon(fileName);
    public static Image GetImage(string fileName) => qualelia.Utility.Localizer.GetImage(fileName);
    public static Bitmap GetBitmap(string fileName) => iomf.iomb(fileName);
}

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
