namespace qualelia.Client.IoManager
{
    /// <summary>A settings page of an interface: it loads the settings (and the interface they belong to) and applies the edits back.</summary>
    public interface IIoSettingsControl
    {
        void LoadData(object mSettings, object mInterface);
        void ApplyData();
    }
}
