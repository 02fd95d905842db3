namespace qualelia.Client.Plugin
{
    /// <summary>
    /// A validation step that a DLL in the client's Plugins\Client folder may offer: the I/O manager
    /// loads the first type implementing it and, before applying a configuration, hands it the
    /// stored and the edited configuration files.
    /// </summary>
    public interface IIoConfigValidationPlugin
    {
        /// <summary>The plug-in's name; the I/O manager adds it to its window title.</summary>
        string GetName();

        /// <summary>Checks the change from <paramref name="originalFile"/> to <paramref name="modifiedFile"/>; any result but 0 stops the apply.</summary>
        int Validate(string originalFile, string modifiedFile);
    }
}
