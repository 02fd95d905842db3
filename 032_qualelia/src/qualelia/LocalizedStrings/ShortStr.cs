namespace qualelia.LocalizedStrings
{
    /// <summary>Short texts of the signal pickers, read from the I/O manager's string resources.</summary>
    internal static class ShortStr
    {
        /// <summary>The entry for "no signal assigned".</summary>
        public static string Unassigned => iomf.ioma("Unassigned");
    }
}
