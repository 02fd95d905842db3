using System;

namespace qualelia.IoConfiguration
{
    /// <summary>Diagnostics of the Modbus master interface: the number of connections allowed and those the server reports.</summary>
    [Serializable]
    public class CModbusMasterDiag
    {
        public int AllowedConnections { get; set; }
        public CModbusMasterConnectionDiag[] Connections { get; set; } = new CModbusMasterConnectionDiag[0];
    }
}
