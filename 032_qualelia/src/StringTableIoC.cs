/// <summary>The I/O manager's texts by key (iomf.ioma) under the name the Codesys connection panels use; args fill the text's placeholders.</summary>
internal static class StringTableIoC
{
    public static string GetString(string key, params object[] args)
    {
        return args == null || args.Length == 0 ? iomf.ioma(key) : iomf.ioma(key, args);
    }
}
