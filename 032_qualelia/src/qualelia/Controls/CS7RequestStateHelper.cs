namespace qualelia.Controls
{
    /// <summary>
    /// Texts of the state of S7 requests through a DP slave (CS7RequestL2BCompatibleSlaveStatus.s7ReqState), read as
    /// the slave panel colours it: 0x92 (146) exchanges data, 0x90 and 0x91 are the start-up phases in which the
    /// requests are still being configured, every other value is a fault.
    /// </summary>
    internal static class CS7RequestStateHelper
    {
        public static bool IsConfInProgress(uint state)
        {
            return state == 0x90 || state == 0x91;
        }

        public static string GetText(uint state)
        {
            string text = state == 0x92 ? "Data exchange" : IsConfInProgress(state) ? "Configuration in progress" : state == 0 ? "Not started" : "Error";
            return string.Format("{0} (0x{1:X2})", text, state);
        }
    }
}
