namespace qualelia.Client.IoManager.Gocator
{
    /// <summary>Settings of the Gocator interface its page edits: clearing the server's log and reading inaccessible data.</summary>
    public class GocatorInterfaceSettings
    {
        public bool Clear { get; set; }
        public bool AllowInaccessible { get; set; }
    }
}
