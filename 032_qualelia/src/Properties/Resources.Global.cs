namespace Properties
{
    /// <summary>
    /// Texts the module pages of the global namespace read as Properties.Resources (the MQTT module page's
    /// tab titles and its messages when browsed signals don't fit); they are kept in Resources/IOManagerResources.resx.
    /// </summary>
    internal static class Resources
    {
        static string S(string name) => global::qualelia.Client.IOManagerResources.GetString(name);

        internal static string Connection => S("Connection");
        internal static string Diagnostics => S("Diagnostics");
        internal static string BrowserOverwiteSignals => S("BrowserOverwiteSignals");
        internal static string NoMoreFreeSignals => S("NoMoreFreeSignals");
        internal static string NoMoreFreeSignalsExpand => S("NoMoreFreeSignalsExpand");
    }
}
