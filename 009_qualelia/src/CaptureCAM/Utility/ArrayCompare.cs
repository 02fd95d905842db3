namespace qualelia.CaptureCAM.Utility
{
    public static class ArrayCompare
    {
        /// <summary>True when both are null, or both have the same length and bytes.</summary>
        public static bool CompareArray(byte[] a, byte[] b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (a == null || b == null || a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }
    }
}
