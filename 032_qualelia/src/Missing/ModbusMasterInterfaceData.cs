namespace qualelia.Client.IoManager
{
    /// <summary>Settings of the Modbus master interface its page edits: the server's log and reading inaccessible memory.</summary>
    public class ModbusMasterInterfaceData
    {
        public bool ModbusMasterLogEnabled { get; set; }
        public bool ModbusMasterAllowInaccessibleMemory { get; set; }
    }
}
