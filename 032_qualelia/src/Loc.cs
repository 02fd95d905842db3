/// <summary>The I/O manager's texts as the capture properties panel reads them (the texts of iomf).</summary>
internal static class Loc
{
    public static string GetString(string key)
    {
        return iomf.ioma(key);
    }

    /// <summary>An image strip embedded under the file name; a blank strip of five 16-pixel icons when there is none.</summary>
    public static System.Drawing.Bitmap LoadBitmap(string fileName)
    {
        return iomf.iomb(fileName) ?? new System.Drawing.Bitmap(80, 16);
    }

    /// <summary>The same texts as the MMC VE panel (MmcVeControl) reads them.</summary>
    public static string LoadString(string key, params object[] args)
    {
        return iomf.ioma(key, args);
    }
}
