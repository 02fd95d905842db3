namespace qualelia.ServerConfig
{
    /// <summary>
    /// The user's settings as the device pages of this namespace keep them (the DPMS page's configuration files folder):
    /// the settings store of qualelia.Utility. The namespace's pages import both qualelia.Utility and qualelia.View.Utility,
    /// which each hold a Profiler; this one names the store they call.
    /// </summary>
    internal static class Profiler
    {
        public static string ReadProfileString(string section, string entry, string def) => qualelia.Utility.Profiler.ReadProfileString(section, entry, def);

        public static void WriteProfileString(string section, string entry, string val) => qualelia.Utility.Profiler.WriteProfileString(section, entry, val);
    }
}
