/// <summary>The I/O manager's texts under the name the TwinCAT Xplorer module page asks for them.</summary>
internal static class LanguageManager
{
    public static string GetString(string key) => iomf.ioma(key);
}
