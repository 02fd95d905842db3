namespace qualelia
{
    /// <summary>
    /// A diagnostic page of a device (the CP1616 interface page): it is handed the device's configuration
    /// (SetOwner), registers its requests with the diagnose provider (UpdateConfigPage) and shows the answers to
    /// them (DisplayDiagInfo).
    /// </summary>
    public interface IDiagnoseTransactionHost
    {
        void SetOwner(object owner, object args);

        void UpdateConfigPage(IDiagnoseProvider provider);

        void DisplayDiagInfo(string deviceName, int requestId, object[] data);
    }
}
