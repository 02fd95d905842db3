namespace qualelia.ServerConfig
{
    /// <summary>
    /// A command to a DPMS device that a remote access runs (IDpmsDeviceAccess.ExecuteCommand); the device page reaches
    /// the device directly and runs none (it answers false), and no caller reads a member of a command.
    /// </summary>
    internal class DpmsCommand
    {
    }
}
