namespace jallaNex
{
    /// <summary>The module pages asked to load again once the symbols of their request kind were checked.</summary>
    internal static class ModuleControlsReloadRequests
    {
        public static bool SDReqModCtrlReloadRequested;
        public static bool SDCReqModCtrlReloadRequested;
    }
}
