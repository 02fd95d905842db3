/// <summary>The I/O manager's texts by key, the few the pages read as properties, and its images (the texts and embedded images of iomf).</summary>
internal static class Strings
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

    public static string NoMoreFreeSignals => iomf.ioma("NoMoreFreeSignals");
    public static string Connection => iomf.ioma("Connection");
    public static string BrowserOverwiteSignals => iomf.ioma("BrowserOverwiteSignals");
    public static string error => iomf.ioma("error");
    public static string RangeEndLargerThanBegin => iomf.ioma("RangeEndLargerThanBegin");
    public static string PlusControlWrongId => iomf.ioma("PlusControlWrongId");
    public static string PlusControlTimeout => iomf.ioma("PlusControlTimeout");
}
