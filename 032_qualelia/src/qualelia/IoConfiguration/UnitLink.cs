using System.Linq;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A link of a FLEX unit (a FlexUnitLink holds them: the analog link first, the binary link
    /// second): a device link whose signals are DeviceSignals. The arrays are kept in the link's own
    /// signal arrays, in their element type.
    /// </summary>
    public class UnitLink : Link
    {
        public new DeviceSignal[] AnalogSignals
        {
            get { return base.AnalogSignals as DeviceSignal[] ?? base.AnalogSignals.OfType<DeviceSignal>().ToArray(); }
            set { base.AnalogSignals = value ?? new DeviceSignal[0]; }
        }

        public new DeviceSignal[] DigitalSignals
        {
            get { return base.DigitalSignals as DeviceSignal[] ?? base.DigitalSignals.OfType<DeviceSignal>().ToArray(); }
            set { base.DigitalSignals = value ?? new DeviceSignal[0]; }
        }
    }
}
