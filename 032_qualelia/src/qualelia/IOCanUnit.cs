using System.ComponentModel;

namespace qualelia
{
    /// <summary>A CAN unit: its links (one per module) and the time its start may take (InitTimeout, s).</summary>
    public class IOCanUnit : IOItem
    {
        [Browsable(false)]
        public IOCanLink[] Links { get; set; } = new IOCanLink[] { new IOCanLink() };
        public int InitTimeout { get; set; } = 10;
    }
}
