namespace qualelia.Client.IoManager.ModbusMaster
{
    /// <summary>
    /// The register page of a Modbus master module whose live values the diagnose control shows:
    /// its input registers are asked with an offset 10 above the other page's.
    /// </summary>
    public enum ModbusMasterPage
    {
        HoldingRegisters,
        InputRegisters
    }
}
