namespace qualelia.Client.IoManager
{
    /// <summary>Where the configuration file of a link's signals is kept: in the client's folder, in the server's folder ("%serverpath%") or on the device itself.</summary>
    public enum ConfigFileLocation
    {
        Client,
        Server,
        Device
    }
}
