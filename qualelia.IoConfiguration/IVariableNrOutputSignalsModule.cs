namespace qualelia.IoConfiguration
{
    /// <summary>A module whose number of output signals the user sets (symbol and label tables grow in steps).</summary>
    public interface IVariableNrOutputSignalsModule
    {
        int NrAnalogOutputSignals { get; set; }
        int NrDigitalOutputSignals { get; set; }
    }
}
