namespace qualelia.Diagnostics
{
    /// <summary>Connection paths of EtherNet/IP connections: as text (the sniffer tree's hexadecimal bytes) and compared.</summary>
    internal static class ConnPathHelper
    {
        /// <summary>The path as hexadecimal bytes, with blanks between them when <paramref name="separated"/>.</summary>
        public static string PrintConnPath(byte[] path, bool separated)
        {
            return ENetCyclicControl.ioca(path, separated);
        }

        /// <summary>Whether two paths hold the same bytes (null is the empty path).</summary>
        public static bool EqualConnPath(byte[] a, byte[] b)
        {
            a = a ?? new byte[0];
            b = b ?? new byte[0];
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }
    }
}
