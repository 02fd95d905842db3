namespace qualelia.Client.IoManager
{
    /// <summary>A device that DeviceAddedHandler/DeviceRemovedHandler (TreeModuleNode.cs) report; no file reads it.</summary>
    public class DeviceEntry
    {
    }
}
