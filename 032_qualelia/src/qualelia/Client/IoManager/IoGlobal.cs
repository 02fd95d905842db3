namespace qualelia.Client.IoManager
{
    /// <summary>The I/O manager's process-wide objects the presenters share: the client services, made on first use.</summary>
    public static class IoGlobal
    {
        public static ClientServices ClientServices { get; set; }
    }
}
