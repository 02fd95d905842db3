namespace cfgL2B
{
    /// <summary>
    /// The status code of an L2B slave (its control parameter byte): bit 7 only informs (the slave
    /// is ok, with a note), the lower bits report an error. Its text is the resource "L2BStatus" plus
    /// the code in hex, or the code itself when there is none.
    /// </summary>
    internal static class L2BStatus
    {
        public static bool IsOk(uint status)
        {
            return (status & 0x7F) == 0;
        }

        public static string GetText(uint status)
        {
            string key = "L2BStatus" + status.ToString("X2");
            string text = iomf.ioma(key);
            return text == key ? iomf.ioma("L2BStatusCode", status.ToString("X2")) : text;
        }
    }
}
