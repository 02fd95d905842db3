using System.Drawing;

/// <summary>The I/O manager's texts and images as its pages name the lookup (the texts and embedded images of iomf).</summary>
internal static class ResourceHelper
{
    public static string GetString(string key)
    {
        return iomf.ioma(key);
    }

    public static string GetString(string key, params object[] args)
    {
        return iomf.ioma(key, args);
    }

    public static Image GetImage(string fileName)
    {
        return iomf.iomb(fileName);
    }

    public static Bitmap GetBitmap(string fileName)
    {
        return iomf.iomb(fileName);
    }
}
