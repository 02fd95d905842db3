namespace qualelia.Properties
{
    /// <summary>
    /// Texts of the I/O manager's dialogs under the qualelia.Properties namespace (the PROFINET device name
    /// check, operand sizes); they are kept in Resources/IOManagerResources.resx.
    /// </summary>
    internal class Resources
    {
        static string S(string name) => global::qualelia.Client.IOManagerResources.GetString(name);

        /// <summary>The resource manager of these texts (the generic UDP page translates its column captions with it).</summary>
        internal static System.Resources.ResourceManager ResourceManager => global::qualelia.Client.IOManagerResources.ResourceManager;

        internal static string PNName_InvalidChar => S("PNName_InvalidChar");
        internal static string PNName_InvalidLabelLength => S("PNName_InvalidLabelLength");
        internal static string PNName_InvalidLabelStart => S("PNName_InvalidLabelStart");
        internal static string PNName_InvalidLength => S("PNName_InvalidLength");
        internal static string PNName_LabelEndsWithHyphen => S("PNName_LabelEndsWithHyphen");
        internal static string PNName_LabelIsPortName => S("PNName_LabelIsPortName");
        internal static string PNName_LikeIpAddress => S("PNName_LikeIpAddress");
        internal static string SizeBit => S("SizeBit");
        internal static string SizeByte => S("SizeByte");
        // the general page's Interfaces tab (GeneralInterfacesControl): physical locations and interface visibility
        internal static string PhysicalLocationUnknownMotherboard => S("PhysicalLocationUnknownMotherboard");
        internal static string PhysicalLocationChange => S("PhysicalLocationChange");
        internal static string PhysLocPreview => S("PhysLocPreview");
        internal static string InterfaceVisibleHasModules => S("InterfaceVisibleHasModules");
        internal static string EmptySlot => S("EmptySlot");
        // the custom Codesys connection panel (ConfigCustom): its ini file dialogs
        internal static string IniFileFilter => S("IniFileFilter");
        // the readable Codesys module page (CodesysAnalyzerModuleControl): its link, tabs and message
        internal static string SelectSymbols => S("SelectSymbols");
        internal static string Connection => S("Connection");
        internal static string Diagnostics => S("Diagnostics");
        internal static string NoMoreFreeSignals => S("NoMoreFreeSignals");
        // the Profibus slaves page: its browse links and the question when its grids are full
        internal static string NoMoreFreeSignalsExpand => S("NoMoreFreeSignalsExpand");
        internal static string BrowseProfibus => S("BrowseProfibus");
        internal static string BrowseProfibusSymbols => S("BrowseProfibusSymbols");
        // the delete entry of the SIMADYN D CPU symbol drop-down (SDCpuEditForm)
        internal static string delete => S("delete");
        // the TCnet scan block browser (TCNetSymbolBrowser): its icon, buttons, captions, speeds and map messages
        internal static System.Drawing.Icon TCnet => iomf.dyf("TCnet.ico");
        internal static string DataType => S("DataType");
        internal static string Map => S("Map");
        internal static string TCNetMapTooltip => S("TCNetMapTooltip");
        internal static string TcNetMapScanBlocksSuccess => S("TcNetMapScanBlocksSuccess");
        internal static string TcNetMapScanBlocksError => S("TcNetMapScanBlocksError");
        internal static string TCNetMapModUpdateTime => S("TCNetMapModUpdateTime");
        internal static string Speed => S("Speed");
        internal static string Low => S("Low");
        internal static string Middle => S("Middle");
        internal static string High => S("High");
        internal static string InvalidValue => S("InvalidValue");
        internal static string Add => S("AddText");
        internal static string Cancel => S("Cancel");
        internal static string Close => S("Close");
        internal static string error => S("error");
        internal static string info => S("InfoText");
    }
}
