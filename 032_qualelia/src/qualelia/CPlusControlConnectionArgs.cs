using System;

namespace qualelia
{
    /// <summary>
    /// Arguments of the diagnose command that tests the connection of a FOB PlusControl interface
    /// (DiagCommandType.TestPlusControlConnection): the interface number and the callback the server reports to.
    /// </summary>
    [Serializable]
    public class CPlusControlConnectionArgs
    {
        public CPlusControlConnectionArgs(int interfaceNr, IQualeliaCallback callback)
        {
            InterfaceNr = interfaceNr;
            Callback = callback;
        }

        public int InterfaceNr { get; }
        public IQualeliaCallback Callback { get; }
    }
}
