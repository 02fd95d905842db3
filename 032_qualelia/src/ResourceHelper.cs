using System.Drawing;

/// <summary>
/// The I/O manager's texts and images (the texts and embedded images of iomf), under every name and method its
/// pages call the lookup by; the other names are aliases of this class (TextLookupAliases.cs) or, for ResourceStrings, derive from it.
/// </summary>
internal class ResourceHelper
{
    // Only its static members are used; ResourceStrings derives from it.
    protected ResourceHelper() { }

    public static string GetString(string key)
    {
        return iomf.ioma(key);
    }

    /// <summary>The text of a key; false (the text is then the key) when the resources have none.</summary>
    public static bool GetString(string key, out string text)
    {
        text = iomf.ioma(key);
        return text != key;
    }

    /// <summary>The text of a key; false (and no text) when the resources have none.</summary>
    public static bool TryGetString(string key, out string text)
    {
        if (GetString(key, out text))
            return true;
        text = null;
        return false;
    }

    public static string GetString(string key, params object[] args)
    {
        return iomf.ioma(key, args);
    }

    public static string Get(string key) => GetString(key);
    public static string Get(string key, params object[] args) => GetString(key, args);
    public static string GetText(string key) => GetString(key);
    public static string GetText(string key, params object[] args) => GetString(key, args);
    public static string Translate(string key) => GetString(key);
    public static string Localize(string key) => GetString(key);
    public static string LCT(string key) => GetString(key);
    public static string Translate(string key, object[] args) => GetString(key, args);
    public static string Format(string key, params object[] args) => GetString(key, args);
    public static string FormatString(string key, params object[] args) => GetString(key, args);
    /// <summary>The text of a key, filled with the arguments when there are any.</summary>
    public static string ResString(string key, params object[] args) => args.Length == 0 ? GetString(key) : GetString(key, args);

    public static Bitmap GetImage(string fileName)
    {
        return iomf.iomb(fileName);
    }

    public static Bitmap GetBitmap(string fileName)
    {
        return iomf.iomb(fileName);
    }

    public static string NoMoreFreeSignals => iomf.ioma("NoMoreFreeSignals");
    public static string Connection => iomf.ioma("Connection");
    public static string Diagnostics => iomf.ioma("Diagnostics");
    public static string NoMoreFreeSignalsExpand => iomf.ioma("NoMoreFreeSignalsExpand");
    public static string BrowserOverwiteSignals => iomf.ioma("BrowserOverwiteSignals");
    public static string error => iomf.ioma("error");
    public static string None => iomf.ioma("None");
    public static string RangeEndLargerThanBegin => iomf.ioma("RangeEndLargerThanBegin");
    public static string PlusControlWrongId => iomf.ioma("PlusControlWrongId");
    public static string PlusControlTimeout => iomf.ioma("PlusControlTimeout");
    public static string PlusControlNoData => iomf.ioma("PlusControlNoData");
}
