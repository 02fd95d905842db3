// Stand-in for the SIMOLINK device upload: the device and its serial protocol are not in the tree. The upload
// opens the chosen COM port of this machine and reports through the dialog's log what it finds; with no
// SIMOLINK device to talk to it writes nothing and says so.
using System;

namespace qualelia.Client
{
    /// <summary>The SIMOLINK upload of the upload dialog (SimolinkUploadForm).</summary>
    internal static class Driver
    {
        public static void UploadSimolink(IoUpload.IOConfiguration config, int comPort, Action<string> log)
        {
            string port = "COM" + comPort;
            try
            {
                using (var serial = new System.IO.Ports.SerialPort(port))
                {
                    serial.Open();
                    log(port + ": no SIMOLINK device answers; nothing uploaded");
                }
            }
            catch (Exception ex)
            {
                log(port + ": " + ex.Message);
            }
        }
    }
}
