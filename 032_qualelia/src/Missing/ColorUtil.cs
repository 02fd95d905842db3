namespace qualelia.Utility.Controls
{
    /// <summary>Colour helpers of the owner-drawn controls.</summary>
    internal static class ColorUtil
    {
        /// <summary>A Windows COLORREF (0x00bbggrr) of the three components.</summary>
        public static int RGB(int r, int g, int b)
        {
            return (r & 0xFF) | ((g & 0xFF) << 8) | ((b & 0xFF) << 16);
        }
    }
}
