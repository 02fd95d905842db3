namespace qualelia.Driver
{
    /// <summary>The driver's diagnose requests under the names the device pages cast to DiagnoseRequestType.</summary>
    public enum IRT
    {
        /// <summary>The state of each link of a DGM200E interface (an array of DGM200ELinkStatus).</summary>
        DGM200ELinkStatusRequest = (int)DiagnoseRequestType.DGM200EDiag,
    }
}
