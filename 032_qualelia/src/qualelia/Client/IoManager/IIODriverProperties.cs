namespace qualelia.Client.IoManager
{
    /// <summary>A page of a driver's settings: it is set to the settings (and the interface they belong to) and saves the edits back.</summary>
    public interface IIODriverProperties
    {
        void OnSet(object prop, object sett);
        void SaveSettings();
    }
}
