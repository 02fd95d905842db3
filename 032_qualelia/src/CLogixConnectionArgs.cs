using System;

/// <summary>Arguments of the Logix connection test: the module's connection settings and the callback the server reports to.</summary>
[Serializable]
public class CLogixConnectionArgs
{
    public CLogixConnectionArgs(iocaji parameters, qualelia.IQualeliaCallback callback)
    {
        Parameters = parameters;
        Callback = callback;
    }

    public iocaji Parameters { get; }
    public qualelia.IQualeliaCallback Callback { get; }
}
