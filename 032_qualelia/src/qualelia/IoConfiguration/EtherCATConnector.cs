// A signal of an EtherCAT connector is a signal of the configuration (iocbao).
global using EtherCATSignal = iocbao;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A Dig512 connector of an EtherCAT slave (the rows of the EtherCAT form of the Dig512 grid):
    /// changing its symbol, direction or address reactivates all its signals.
    /// </summary>
    public partial class EtherCATConnector : CDig512Connector
    {
    }
}
