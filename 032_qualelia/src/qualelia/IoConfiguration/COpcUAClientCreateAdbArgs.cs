using System;
using qualelia;

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// Arguments of the diagnose command that creates the address book of an OPC UA server
    /// (DiagCommandType.CreateAdbForOpcUAServer): the client module whose connection is browsed and
    /// the callback the server reports to, as for the connection test.
    /// </summary>
    [Serializable]
    public class COpcUAClientCreateAdbArgs : COpcUAClientConnectionArgs
    {
        public COpcUAClientCreateAdbArgs(iocanq module, IQualeliaCallback callback)
            : base(module, callback)
        {
        }
    }
}
