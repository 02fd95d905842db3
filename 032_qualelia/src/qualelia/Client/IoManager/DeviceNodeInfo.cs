namespace qualelia.Client.IoManager
{
    /// <summary>The device node a diagnose or detail page shows (IDiagnosePage.Device, IDetailPage.ShowDevice). No file calls a member of it.</summary>
    public class DeviceNodeInfo
    {
    }
}
