using qualelia.IoConfiguration;

namespace cytaRio.Shared.Gui.Controls.Tree
{
    /// <summary>
    /// Payload of a drag from the signal tree: the dragged signals (always an array) and the
    /// name of the dragged module or group, if any.
    /// </summary>
    public class SignalDrag
    {
        public CSignal[] Signals;
        public string Name;

        public SignalDrag(CSignal[] signals, string name)
        {
            Signals = signals ?? new CSignal[0];
            Name = name;
        }
    }
}
