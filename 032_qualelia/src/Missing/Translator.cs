/// <summary>Translates a text key of the I/O manager (the texts of iomf).</summary>
internal static class Translator
{
    public static string Translate(string key)
    {
        return iomf.ioma(key);
    }

    public static string Translate(string key, object[] args)
    {
        return iomf.ioma(key, args);
    }
}
