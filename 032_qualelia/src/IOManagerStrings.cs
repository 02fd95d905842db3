/// <summary>The I/O manager's texts by key (iomf.ioma), formatted with the arguments.</summary>
internal static class IOManagerStrings
{
    public static string Get(string key, params object[] args)
    {
        return args == null || args.Length == 0 ? global::iomf.ioma(key) : global::iomf.ioma(key, args);
    }
}
