/*
 * Each named property asks GetString for the key spelled like its own name, anew on every read, so
 * the text follows the resources loaded at that moment. For example, TimeSyncNone returns the text
 * stored under "TimeSyncNone".
 */
namespace cytaRio
{
    /// <summary>Texts of the time sync pages, read from the I/O manager's string resources (an unknown key shows as itself).</summary>
    internal static class Res
    {
        /// <summary>
        /// This is the one path to iomf.ioma. The properties below add no fallback or caching of
        /// their own.
        /// </summary>
        public static string GetString(string key) => iomf.ioma(key);

        public static string Inactive => GetString("Inactive");
        public static string StrActiveLow => GetString("StrActiveLow");
        public static string StrActiveHigh => GetString("StrActiveHigh");
        public static string LocalTime => GetString("LocalTime");
        public static string UtcTime => GetString("UtcTime");
        public static string UtcDstTime => GetString("UtcDstTime");
        public static string DCF77BitStatus => GetString("DCF77BitStatus");
        public static string TimeSyncNone => GetString("TimeSyncNone");
        public static string TimeSyncHPCi => GetString("TimeSyncHPCi");
        public static string TimeSyncQualeliaClock => GetString("TimeSyncQualeliaClock");
        public static string TimeSyncNTPWindows => GetString("TimeSyncNTPWindows");
        public static string qualeliaClockNoFobD => GetString("qualeliaClockNoFobD");
        public static string qualeliaClockCannotMap => GetString("qualeliaClockCannotMap");
    }
}
