/// <summary>The I/O manager's texts as the Melsec operand dialog reads them (the texts of iomf).</summary>
internal static class StringLocalizer
{
    public static string Localize(string key)
    {
        return iomf.ioma(key);
    }
}
