/// <summary>The I/O manager's texts and images by key (the texts and embedded images of iomf).</summary>
internal static class IOManagerRes
{
    public static string GetString(string key)
    {
        return iomf.ioma(key);
    }

    public static string GetString(string key, params object[] args)
    {
        return iomf.ioma(key, args);
    }

    public static System.Drawing.Bitmap GetBitmap(string fileName)
    {
        return iomf.iomb(fileName);
    }
}
