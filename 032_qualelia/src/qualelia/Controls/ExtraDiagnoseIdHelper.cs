namespace qualelia.Controls
{
    /// <summary>The diagnose id the server gives a bus device at an address (the DPMS pages' GetDeviceDiagIndex, which keeps the ids).</summary>
    internal static class ExtraDiagnoseIdHelper
    {
        public static int ToIdRightRamle(string ipAddress, qualelia.Client.IoManager.Dpms.DpDiagDeviceType deviceType, IDiagnoseProvider3 provider)
        {
            return qualelia.ServerConfig.DpmsDeviceControl.GetDeviceDiagIndex(ipAddress ?? "", deviceType, provider);
        }
    }
}
