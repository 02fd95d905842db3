namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu
{
    /// <summary>The drop-down editor base for a text value of the PQU settings (a measurement profile's name): opened as a drop-down, the value goes through ConvertFrom.</summary>
    public class DynamicBridgeStringConverter : DynamicBridgeEnumConverter
    {
    }
}
