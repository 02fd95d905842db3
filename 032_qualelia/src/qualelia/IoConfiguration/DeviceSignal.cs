namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A signal of a link of a FLEX unit (UnitLink): Id is its place on the device (the unit's
    /// number and the signal's), SignalId the id of the configured signal whose values it takes,
    /// CurrentValue the last value read (NaN: none).
    /// </summary>
    public class DeviceSignal : IoSignalBase
    {
        public SignalId Id { get; set; } = SignalId.Unassigned;

        public SignalId SignalId { get; set; } = SignalId.Unassigned;

        public double CurrentValue { get; set; } = double.NaN;
    }
}
