namespace qualelia
{
    /// <summary>A CAN unit that watches its COBs for a time-out; DefaultValueOnTimeout: its values then fall back to their defaults.</summary>
    public class IOCanTimeoutUnit : IOCanUnit
    {
        public bool DefaultValueOnTimeout { get; set; }
    }
}
