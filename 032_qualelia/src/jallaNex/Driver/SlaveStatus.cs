namespace JallaNex.Driver
{
    /// <summary>The status byte of a bus slave in the link's status block.</summary>
    public static class SlaveStatus
    {
        /// <summary>No error bit set.</summary>
        public static bool IsOk(byte status)
        {
            return status == 0;
        }
    }
}
