namespace qualelia.LocalizedStrings
{
    /// <summary>Texts of the grids' column menu (the "Columns" entry and its "Reset" item), from the I/O manager's texts.</summary>
    internal static class IoGridStr
    {
        public static string Columns => iomf.ioma("Columns");

        public static string Reset => iomf.ioma("Reset");
    }
}
