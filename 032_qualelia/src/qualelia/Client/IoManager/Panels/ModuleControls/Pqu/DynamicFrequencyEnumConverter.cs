namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu
{
    /// <summary>The same drop-down editor for a frequency value of the PQU module's based-on information (the cellular monitor's mains frequency).</summary>
    public class DynamicFrequencyEnumConverter : DynamicBridgeEnumConverter
    {
    }
}
