namespace qualelia.HD.Client.Interfaces
{
    /// <summary>
    /// The limits of the HD client's sample buffers: samples kept per signal and entries kept per text
    /// signal (the client sets them from its channel buffer preferences).
    /// </summary>
    public static class HdBufferOptions
    {
        public static int MaxBufferSamples { get; set; } = 500000;
        public static int MaxBufferTextSamples { get; set; } = 100;
    }
}
