namespace qualelia
{
    /// <summary>
    /// The I/O manager's texts as qualelia.Resources: the same texts as qualelia.Properties.Resources
    /// (derived, so code of namespace qualelia that names Resources still finds those), with the S7 PC/CP
    /// connection panel's (PCCPConfigControl) texts as Resources.Res, read from the I/O manager's string
    /// resources (iomf; an unknown key shows as itself).
    /// </summary>
    internal class Resources : qualelia.Properties.Resources
    {
        internal static class Res
        {
            public static System.Resources.ResourceManager ResourceManager => qualelia.Client.IOManagerResources.ResourceManager;
            public static string StrScan => iomf.ioma("StrScan");
            public static string S7PCCPBtnProxy => iomf.ioma("S7PCCPBtnProxy");
            public static string S7PCCPBtnLocal => iomf.ioma("S7PCCPBtnLocal");
            public static string Invalid => iomf.ioma("Invalid");

            public static string Format(string key, params object[] args)
            {
                return string.Format(iomf.ioma(key), args);
            }
        }
    }
}
