namespace qualelia.Client.IoManager
{
    /// <summary>How the inputs of a PADU module are used: acquired as signals (Acq) or visualised (Vis).</summary>
    public enum InputTypeMode
    {
        Acq,
        Vis
    }
}
