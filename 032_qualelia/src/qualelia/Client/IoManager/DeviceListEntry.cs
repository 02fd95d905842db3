namespace qualelia.Client.IoManager
{
    /// <summary>An entry of a device list view (IDeviceListView.SetItems). No file calls a member of it.</summary>
    public class DeviceListEntry
    {
    }
}
