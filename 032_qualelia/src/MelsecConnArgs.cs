using System;
using qualelia;

/// <summary>Arguments of the Melsec connection test (DiagCommandType.MELSEC): the module's connection and the callback that gets its reports.</summary>
[Serializable]
public class MelsecConnArgs
{
    public MelsecConnArgs(iocakb.ConnectionSettings connection, IQualeliaCallback callback)
    {
        Connection = connection;
        Callback = callback;
    }

    public iocakb.ConnectionSettings Connection { get; private set; }
    public IQualeliaCallback Callback { get; private set; }
}
