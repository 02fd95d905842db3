namespace qualelia.Maps
{
    /// <summary>The I/O manager's access point to the diagnose provider (ape): the open main window's.</summary>
    public static class IOManagerMap
    {
        public static DiagnoseAccessPoint ape => DiagnoseAccessPoint.LocalDiagAccessPoint;
    }
}
