namespace qualelia.Modules
{
    /// <summary>A signal a device's link delivers (iocals.Params).</summary>
    public interface IInputSignal
    {
        int Address { get; }
    }
}
