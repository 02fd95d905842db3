/// <summary>
/// Maintenance commands for an OPC module that the server runs (DiagCommandType.DIAG_OPC_MODULE_COMMAND,
/// code in the high 16 bits of the argument): none (a forced read), refresh the items, switch the
/// acquisition group active/inactive, switch COM tracing, reconnect to the OPC server.
/// </summary>
public enum OpcModuleCommand
{
    CMD_NONE = 0,
    CMD_REFRESH = 1,
    CMD_TOGGLE_ACTIVATION = 2,
    CMD_TOGGLE_TRACE_ENABLE = 3,
    CMD_RECONNECT = 4,
}
