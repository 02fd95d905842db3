using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.TextCreator
{
    /// <summary>Editor of the custom label parameters of a PVI address book (the PVI connection page shows it).</summary>
    public interface IPviAddresBookCustomLabel
    {
        void ReadConfig(CPVIConfig config);
        void WriteConfig(CPVIConfig config);
        void SetReadOnly(bool readOnly);
    }
}
