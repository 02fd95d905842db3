using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager.TextCreator
{
    /// <summary>
    /// The source of a text creator field: a signal (its id and name) or a fixed text (the name only).
    /// </summary>
    public class CSignalInfo
    {
        public CSignalInfo(string text)
        {
            Name = text;
        }

        public CSignalInfo(SignalId id, string name)
        {
            Guid = id;
            Name = name;
            IsSignal = true;
        }

        public bool IsSignal { get; }
        public SignalId Guid { get; }
        public SignalId Id => Guid;
        public string Name { get; }
    }
}
