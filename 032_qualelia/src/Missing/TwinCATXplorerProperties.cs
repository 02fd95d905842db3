namespace qualelia.Client.IoManager
{
    /// <summary>
    /// Settings of the TwinCAT Xplorer interface its page edits: clearing the server's log, reading
    /// inaccessible properties and constants, checking the address books at start and writing outputs.
    /// </summary>
    public class TwinCATXplorerProperties
    {
        public bool ClearData { get; set; }
        public bool AllowInaccessibleProperties { get; set; }
        public bool AllowInaccessibleConstants { get; set; }
        public bool CheckAdbAtStart { get; set; }
        public bool EnableOutputs { get; set; }
    }
}
