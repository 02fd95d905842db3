/// <summary>The texts of the I/O manager by key under the name some pages use: iomf.ioma (an unknown key comes back as it is).</summary>
internal static class TranslationManager
{
    public static string GetTranslation(string key)
    {
        return iomf.ioma(key);
    }
}
