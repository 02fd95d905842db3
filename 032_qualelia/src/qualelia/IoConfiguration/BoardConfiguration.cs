namespace qualelia.IoConfiguration
{
    /// <summary>The device numbers of the board's PC interfaces, as the server's commands take them.</summary>
    public static class BoardConfiguration
    {
        /// <summary>The device number of the PC interface of that type and index: its physical id.</summary>
        public static PhysId CalculatePCIFDevNumber(PcInterfaceType type, int index)
        {
            return new PhysId(type, index);
        }
    }
}
