namespace qualelia.View.qualeliaLiveCam
{
    /// <summary>Who hosts the plug-in, chosen from the host name given to the plug-in constructor.</summary>
    public enum HostType
    {
        Pda,
        Qpanel,
        Manager,
    }
}
