namespace qualelia.Client.IoManager.DAL
{
    /// <summary>
    /// A row of a PQU signal table: the signal (Id, Name) and the debounce of its digital input (the
    /// filter as shown, DebounceFilterAsString, and the time in ms, DebounceTime).
    /// </summary>
    public class PQUSignal
    {
        public SignalId Id { get; set; }
        public string Name { get; set; }
        public string DebounceFilterAsString { get; set; }
        public int DebounceTime { get; set; }
    }
}
