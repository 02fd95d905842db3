namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A PROFINET device kept for diagnostics with the PN master whose TAP saw it (ModuleType.CPNDEVICE; made by
    /// iocagx.CreateIOObject, added by the AR page's "Create diag" of 032 PNDiagARControl): the device by its station
    /// name and the controller of its AR by its MAC address (empty: any controller).
    /// </summary>
    public class CPNDevice
    {
        public string DeviceName { get; set; } = "";

        public string ControllerName { get; set; } = "";
    }
}
