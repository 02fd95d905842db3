namespace qualelia.Client.IoManager.ModbusMaster
{
    // The Modbus master interface's page as a page of the main window's panel (iomid): it is handed the
    // interface (its settings) and stores the edits when it is left or the configuration is applied.
    partial class ModbusMasterInterfaceControl : iomid
    {
        void iomid.iomax(object data, object context) => handleStartConfigDataExchange(data, context);

        void iomid.iomay() => handleEndConfigDataExchange();
    }
}
