namespace qualelia.IoConfiguration
{
    /// <summary>
    /// Commands to a PROFINET device interface of a PN master (CPNDiagCommand, sent with DiagCommandType.DpmsSpecific):
    /// give it a station name, switch its mode, reboot or reset the board, read its firmware version.
    /// </summary>
    public enum PNDiagCommandType
    {
        SetName,
        SetMode,
        Reboot,
        Reset,
        GetVersion,
    }
}
