/// <summary>The I/O manager's texts under the name the TwinCAT Xplorer module page and the NC variable browser ask for them.</summary>
internal static class LanguageManager
{
    public static string GetString(string key) => iomf.ioma(key);

    /// <summary>The same text, as the NC variable browser asks for it.</summary>
    public static string GetText(string key) => iomf.ioma(key);
}
