namespace qualelia.Controls
{
    /// <summary>The texts the address selectors share with the other selectors (iocah).</summary>
    internal static class SharedStrings
    {
        public static string Get(string key)
        {
            return iocah.ioca(key);
        }
    }
}
