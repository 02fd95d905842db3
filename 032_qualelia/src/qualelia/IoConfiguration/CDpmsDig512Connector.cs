namespace qualelia.IoConfiguration
{
    /// <summary>
    /// A Dig512 connector of a DPMS module (the rows of jallaNex.DpmsDig512SignalGrid): its signals are
    /// addressed on the PROFIBUS (bus, slave, direction, address, data type); changing one of these
    /// reactivates all of them.
    /// </summary>
    public class CDpmsDig512Connector : CDig512Connector
    {
    }
}
