namespace qualelia.iomanager
{
    /// <summary>
    /// An MMC symbol path: the VE's name, a backslash and the symbol's dotted name with its
    /// array indices, e.g. "VE1\AXIS[2].POS".
    /// </summary>
    internal static class MmcSymbolPath
    {
        public static string Combine(string veName, string symbolName)
        {
            return veName + "\\" + symbolName;
        }

        /// <summary>The VE part of a path; "" when the path names no VE.</summary>
        public static string GetVeName(string path)
        {
            int pos = path == null ? -1 : path.IndexOf('\\');
            return pos < 0 ? "" : path.Substring(0, pos);
        }

        /// <summary>Takes the VE part off the path: veName gets it ("" without), path keeps the symbol's name.</summary>
        public static void Split(ref string path, ref string veName)
        {
            veName = GetVeName(path);
            if (veName.Length > 0 || (path != null && path.StartsWith("\\")))
                path = path.Substring(veName.Length + 1);
        }
    }
}
