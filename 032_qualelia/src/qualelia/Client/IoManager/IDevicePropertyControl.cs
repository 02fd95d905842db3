namespace qualelia.Client.IoManager
{
    /// <summary>A device's page: Init prepares it, SetData hands it the device (sender) it shows.</summary>
    public interface IDevicePropertyControl
    {
        void Init();
        void SetData(object sender, object data);
    }
}
