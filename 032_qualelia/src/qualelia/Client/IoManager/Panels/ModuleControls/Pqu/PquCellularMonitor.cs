using System.ComponentModel;

namespace qualelia.Client.IoManager.Panels.ModuleControls.Pqu
{
    /// <summary>Mains frequency a cellular monitor signal group watches; Fifty is only kept for old configurations.</summary>
    public enum CellularMonitorFrequency
    {
        [Description("Off")] Off,
        [Description("50 Hz")] Fifty,
        [Description("60 Hz")] Sixty
    }

    /// <summary>Measurement bridge of a cellular monitor signal group.</summary>
    public enum CellularMonitorBridge
    {
        [Description("Bridge 1")] One,
        [Description("Bridge 2")] Two,
        [Description("Bridge 3")] Three
    }
}
